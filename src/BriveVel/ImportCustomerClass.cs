/*
 * Builds a CustomerQBEntryCollection of customer records from the rows of a mapped DataTable. Each
 * column is checked against a length or format limit. When a value fails,
 * CommonUtilities.ShowMessage lets the user drop the row, end the import with null, truncate the
 * value, or set isIgnoreAll so that every later failing value is kept untouched without asking.
 * Progress and cancellation run through the background worker of the open TransactionImporter
 * form. A second pass sends qbXML through the shared CommonUtilities session to query each level
 * of every ParentFullName path and to add the levels QuickBooks reports missing. The LOGS folder
 * is then resolved and its TI_Request files are deleted before the collection is returned.
 */
using System;
using Streams;
using System.Xml;
using QuickBookEntities;
using System.Windows.Forms;
using System.Data;
using System.Configuration;
using EDI.Constant;

namespace BriveVel
{
    /// <summary>
    /// Holds the prompt state for one customer import together with the import routine. GetInstance
    /// hands out one cached instance. The constructor is public, so separate instances with their
    /// own flags can also exist.
    /// </summary>
    public class ImportCustomerClass
    {
        /// <summary>
        /// Lazily created shared instance returned by GetInstance. It stays null until the first
        /// call and nothing here clears it, so flag values left by one import remain on it until
        /// the next import resets them.
        /// </summary>
        private static ImportCustomerClass m_ImportCustomerClass;

        /// <summary>
        /// Set when the user answers Abort to any prompt. While it is true, every later value that
        /// breaks a limit, in this row and all remaining rows, is stored whole with no prompt and
        /// no truncation. ImportCustomerData resets it on entry, so the choice lasts for one call.
        /// </summary>
        public bool isIgnoreAll;
        /// <summary>
        /// Public flag that ImportCustomerData resets to false at the start of each call, alongside
        /// isIgnoreAll.
        /// </summary>
        public bool isQuit;

        /// <summary>
        /// Leaves both public flags at their default false. GetInstance uses this constructor for
        /// the cached copy.
        /// </summary>
        public ImportCustomerClass()
        {
        }

        /// <summary>
        /// Returns the cached instance and creates it on the first call. Every later call gets the
        /// same object, and with it the same isIgnoreAll and isQuit fields.
        /// </summary>
        public static ImportCustomerClass GetInstance()
        {
            if (m_ImportCustomerClass == null)
            {
                m_ImportCustomerClass = new ImportCustomerClass();
            }
            return m_ImportCustomerClass;
        }

        /// <summary>
        /// Returns one CustomerQBEntry per kept row, in table order. It returns null when the user
        /// answers No to any prompt, when the worker is cancelled during the first pass, or when
        /// defaultSettings is null and a row reaches the tax section. QBFileName is used only by
        /// the gross-to-net tax lookups. logDirectory is overwritten with the resolved log folder
        /// on the normal return path only, so every early null return leaves the caller's value as
        /// it was.
        /// </summary>
        public CustomerQBEntryCollection ImportCustomerData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries are added in row order. Rows skipped as empty or dropped by a Cancel answer
            // never reach it, and the whole collection is thrown away whenever the method returns
            // null.
            CustomerQBEntryCollection coll = new CustomerQBEntryCollection();
            // Both flags start false on every call, so an Abort answered in an earlier import does
            // not carry over and the first oversized value of this import always prompts.
            isIgnoreAll = false;
            isQuit = false;
            // One-based row counter for the status text. It advances before the empty-row check,
            // so empty rows still take a number. For a 10-row table the text runs from row 1 of 10
            // to row 10 of 10.
            int i = 1;
            // Requires a form registered in Application.OpenForms under the name
            // TransactionImporter. If none is open, the lookup gives null and reading its worker
            // on the next line throws NullReferenceException before any row is read.
            TransactionImporter.TransactionImporter objPro = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used only for cancellation checks and progress reports. ReportProgress
            // throws InvalidOperationException unless this worker has WorkerReportsProgress
            // enabled, so the form must configure it that way.
            System.ComponentModel.BackgroundWorker bgWorker = objPro.backgroundWorkerProcessLoader;
            // First pass: builds one entry per row. Every continue inside the field blocks below
            // targets this loop, so it drops the current row and moves to the next.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before any work on that row. A pending
                // cancel sends control to the else branch at the foot of the loop, which returns
                // null and discards every entry built so far.
                if (!bgWorker.CancellationPending)
                {
                    // Pauses for 100 ms on every row, empty ones included, so a 600-row table
                    // spends at least 60 seconds sleeping in this pass alone, on top of any time
                    // the user spends answering prompts.
                    System.Threading.Thread.Sleep(100);
                    // Always reports 0 percent. The row position travels through
                    // CommonUtilities.ValidateRowCount instead, so a ProgressChanged handler has
                    // to read that property to show where the import is.
                    bgWorker.ReportProgress(0);
                    // Example: on the third row of a 250-row table this sets the text to
                    // Validating row 3 of 250... and leaves i at 4. The count includes empty rows,
                    // which are skipped only afterwards.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + i++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // emptyRow counts DBNull cells in this row. isNull stays true only when
                        // that count reaches the number of columns, which can happen only while
                        // the last column is being checked.
                        int emptyRow = 0;
                        bool isNull = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Only DBNull counts as empty. A cell holding an empty string or
                            // spaces is not null, so a row of blank strings is not skipped here,
                            // although each blank field is later passed over by the !=
                            // string.Empty tests.
                            isNull = dr.IsNull(dt.Columns[j]);
                            if (isNull == true)
                            {
                                emptyRow += 1;
                                // Trace for three columns that are all DBNull: emptyRow becomes 1
                                // and then 2, with isNull reset to false each time, and then 3
                                // with isNull left true, so the test below skips the row. If only
                                // the middle cell holds data, emptyRow ends at 2 and the row is
                                // kept.
                                if (emptyRow != dt.Columns.Count)
                                {
                                    isNull = false;
                                }
                            }
                        }
                        // Skips a wholly empty row without adding an entry. A table with no
                        // columns never enters the inner loop, leaves isNull false, and so keeps
                        // every row. Any exception in this check is swallowed by the empty catch
                        // and the row is then processed normally.
                        if ((isNull == true) && (emptyRow == dt.Columns.Count))
                            continue;
                    }
                    catch
                    {
                    }
                    // Receives the parsed value of each date field in turn. OpenBalanceDate and
                    // the three job dates of a row share it, and each parse overwrites the one
                    // before.
                    DateTime result = new DateTime();
                    string error = string.Empty;
                    // A fresh entry for each row. A continue from any prompt below abandons it
                    // together with the fields already filled, so a Cancel on a late field such as
                    // Notes drops the whole customer.
                    CustomerQBEntry customerEntriy = new CustomerQBEntry();

                    #region Validation for customer Fields

                    // Pattern used by most text fields below: an absent column, or an empty or
                    // DBNull cell, leaves the property unset, because DBNull.ToString gives an
                    // empty string. A value within the limit is stored as it is. An overlong value
                    // prompts, unless isIgnoreAll is already true, in which case it is stored
                    // whole.
                    if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                    {
                        // The Name limit is 100 characters, so a 101-character name is the
                        // shortest one that prompts.
                        if (dr["Name"].ToString().Length > 100)
                        {
                            if (!isIgnoreAll)
                            {
                                // The prompt quotes the whole offending value, so a very long name
                                // makes a very long dialog.
                                string strError = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                // The answer is matched by the enum name that Convert.ToString
                                // gives. Only Cancel, No, Ignore and Abort are handled. Any other
                                // answer leaves Name unset and the row carries on without it.
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    // Drops this row: the entry and the fields filled so far are
                                    // abandoned, and processing moves to the next row of the
                                    // table.
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    // Ends the whole import at once. The collection is discarded,
                                    // the parent pass and the log cleanup are skipped, and
                                    // logDirectory is left unchanged.
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the first 100 characters, so a 130-character
                                    // name is stored as characters 0 through 99.
                                    customerEntriy.Name = dr["Name"].ToString().Substring(0, 100);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    // Abort does not stop the import. It sets isIgnoreAll and
                                    // keeps the full-length name, and from here on every failing
                                    // field in this and later rows is stored without a prompt.
                                    isIgnoreAll = true;
                                    customerEntriy.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                // isIgnoreAll is already on, so the overlong name is stored
                                // untruncated, the same value an Abort answer would store.
                                customerEntriy.Name = dr["Name"].ToString();
                            }
                        }
                        else
                        {
                            // Name is within 100 characters and is stored exactly as read,
                            // including any leading or trailing spaces.
                            customerEntriy.Name = dr["Name"].ToString();
                        }
                    }
                    // IsActive only requires the column to exist. Both the literal text <None> and
                    // an empty cell leave the property unset.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int number = 0;
                            // Numeric input is tried first, and any value int.TryParse accepts is
                            // mapped by its sign: 1 or 7 becomes true, and 0 or -3 becomes false.
                            // Text such as 1.5 or Yes fails this parse and falls through to the
                            // word check.
                            if (int.TryParse(dr["IsActive"].ToString(), out number))
                            {
                                if (Convert.ToInt32(dr["IsActive"].ToString()) > 0)
                                    customerEntriy.IsActive = "true";
                                else
                                    customerEntriy.IsActive = "false";
                            }
                            else
                            {
                                string strError = string.Empty;
                                // The words are compared without regard to case and stored
                                // lower-cased, so TRUE or True is stored as true. Anything else
                                // marks the value invalid through strError.
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    customerEntriy.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    customerEntriy.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    strError = "invalid";
                                }
                                // strError serves as a flag here. It is non-empty only when
                                // neither the number check nor the word check matched, and it is
                                // then replaced by the prompt text.
                                if (strError != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        strError = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            // Cancel drops this row even when Name and the other
                                            // earlier fields were valid.
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {

                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            // Ignore and Abort both store the unrecognised text
                                            // exactly as written, so Yes stays Yes. Unlike the
                                            // length checks, there is nothing to truncate here.
                                            customerEntriy.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            customerEntriy.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll on, the invalid text is stored without
                                        // a prompt, unchanged from the cell.
                                        customerEntriy.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    // ParentFullName fills the entry's ParentRef. The parent pass after this loop
                    // reads the same column again and splits it on colons to create any missing
                    // levels.
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        // ParentFullName allows 100 characters, the same limit as Name.
                        if (dr["ParentFullName"].ToString().Length > 100)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Parent Full Name (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore first builds a ParentRef from the full text. When
                                    // that ref's FullName is non-null, it is replaced by one built
                                    // from the first 100 characters, so a 140-character path is
                                    // sent cut at 100.
                                    customerEntriy.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                    if (customerEntriy.ParentRef.FullName == null)
                                    {
                                        customerEntriy.ParentRef.FullName = null;
                                    }
                                    else
                                    {
                                        customerEntriy.ParentRef = new ParentRef(dr["ParentFullName"].ToString().Substring(0, 100));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    // Abort keeps the full path in ParentRef and turns on
                                    // isIgnoreAll for the rest of the import.
                                    isIgnoreAll = true;
                                    customerEntriy.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                    if (customerEntriy.ParentRef.FullName == null)
                                    {
                                        customerEntriy.ParentRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                // isIgnoreAll is on, so the ParentRef is built from the uncut
                                // path.
                                customerEntriy.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                if (customerEntriy.ParentRef.FullName == null)
                                {
                                    customerEntriy.ParentRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            // A path of up to 100 characters goes into the ParentRef unchanged,
                            // colons included.
                            customerEntriy.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                            if (customerEntriy.ParentRef.FullName == null)
                            {
                                customerEntriy.ParentRef.FullName = null;
                            }
                        }
                    }
                    // CompanyName allows 41 characters.
                    if (dt.Columns.Contains("CompanyName") && dr["CompanyName"].ToString() != string.Empty)
                    {
                        if (dr["CompanyName"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This CompanyName (" + dr["CompanyName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps characters 0 to 40, so a 50-character company
                                    // name loses its last 9.
                                    customerEntriy.CompanyName = dr["CompanyName"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.CompanyName = dr["CompanyName"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.CompanyName = dr["CompanyName"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.CompanyName = dr["CompanyName"].ToString();
                        }
                    }
                    // Salutation allows only 15 characters.
                    if (dt.Columns.Contains("Salutation") && dr["Salutation"].ToString() != string.Empty)
                    {
                        if (dr["Salutation"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Salutation (" + dr["Salutation"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore on a 20-character salutation keeps its first 15.
                                    customerEntriy.Salutation = dr["Salutation"].ToString().Substring(0, 15);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Salutation = dr["Salutation"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Salutation = dr["Salutation"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Salutation = dr["Salutation"].ToString();
                        }
                    }
                    // FirstName allows 25 characters. LastName below uses the same limit.
                    if (dt.Columns.Contains("FirstName") && dr["FirstName"].ToString() != string.Empty)
                    {
                        if (dr["FirstName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This FirstName (" + dr["FirstName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps 25 characters, so a 30-character first name
                                    // loses its last 5.
                                    customerEntriy.FirstName = dr["FirstName"].ToString().Substring(0, 25);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.FirstName = dr["FirstName"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.FirstName = dr["FirstName"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.FirstName = dr["FirstName"].ToString();
                        }
                    }
                    // MiddleName allows only 5 characters, so a 9-character middle name such as
                    // Alexander prompts.
                    if (dt.Columns.Contains("MiddleName") && dr["MiddleName"].ToString() != string.Empty)
                    {
                        if (dr["MiddleName"].ToString().Length > 5)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This MiddleName (" + dr["MiddleName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore cuts the name to 5 characters, so Alexander is stored
                                    // as Alexa.
                                    customerEntriy.MiddleName = dr["MiddleName"].ToString().Substring(0, 5);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.MiddleName = dr["MiddleName"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.MiddleName = dr["MiddleName"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.MiddleName = dr["MiddleName"].ToString();
                        }
                    }
                    // LastName is checked against 25 characters, like FirstName.
                    if (dt.Columns.Contains("LastName") && dr["LastName"].ToString() != string.Empty)
                    {
                        if (dr["LastName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This LastName (" + dr["LastName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps characters 0 to 24 of the last name.
                                    customerEntriy.LastName = dr["LastName"].ToString().Substring(0, 25);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.LastName = dr["LastName"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.LastName = dr["LastName"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.LastName = dr["LastName"].ToString();
                        }
                    }
                    #region Billing Address
                    // The billing fields are collected in one BillAddress, which is attached to
                    // the entry after the ten blocks below, and only if at least one of its
                    // properties is then non-null.
                    BillAddress objBill = new BillAddress();
                    // BillAddr1 through BillAddr5 each allow 41 characters.
                    if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                    {
                        if (dr["BillAddr1"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Add1 (" + dr["BillAddr1"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the first 41 characters of this address line.
                                    objBill.Addr1 = dr["BillAddr1"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Addr1 = dr["BillAddr1"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Addr1 = dr["BillAddr1"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Addr1 = dr["BillAddr1"].ToString();
                        }
                    }
                    // The second billing line uses the same 41-character limit as the first.
                    if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                    {
                        if (dr["BillAddr2"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Add2 (" + dr["BillAddr2"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Addr2 = dr["BillAddr2"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Addr2 = dr["BillAddr2"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Addr2 = dr["BillAddr2"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Addr2 = dr["BillAddr2"].ToString();
                        }
                    }
                    // The third billing line, also limited to 41 characters.
                    if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                    {
                        if (dr["BillAddr3"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Add3 (" + dr["BillAddr3"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Addr3 = dr["BillAddr3"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Addr3 = dr["BillAddr3"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Addr3 = dr["BillAddr3"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Addr3 = dr["BillAddr3"].ToString();
                        }
                    }
                    // The fourth billing line, limited to 41 characters.
                    if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                    {
                        if (dr["BillAddr4"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Add4 (" + dr["BillAddr4"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Addr4 = dr["BillAddr4"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Addr4 = dr["BillAddr4"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Addr4 = dr["BillAddr4"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Addr4 = dr["BillAddr4"].ToString();
                        }
                    }
                    // The fifth and last billing line, limited to 41 characters.
                    if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                    {
                        if (dr["BillAddr5"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Add5 (" + dr["BillAddr5"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Addr5 = dr["BillAddr5"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Addr5 = dr["BillAddr5"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Addr5 = dr["BillAddr5"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Addr5 = dr["BillAddr5"].ToString();
                        }
                    }
                    // BillCity uses QBLengthConstants.MAXLENGTH_31 both for the test and for the
                    // Ignore cut, so changing that constant moves both together.
                    if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                    {
                        if (dr["BillCity"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill City (" + dr["BillCity"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.City = dr["BillCity"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.City = dr["BillCity"].ToString();
                                }
                            }
                            else
                            {
                                objBill.City = dr["BillCity"].ToString();
                            }
                        }
                        else
                        {
                            objBill.City = dr["BillCity"].ToString();
                        }
                    }
                    // BillState is checked against QBLengthConstants.MAXLENGTH_21, which the
                    // Ignore branch also uses to truncate.
                    if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                    {
                        if (dr["BillState"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill State (" + dr["BillState"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.State = dr["BillState"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.State = dr["BillState"].ToString();
                                }
                            }
                            else
                            {
                                objBill.State = dr["BillState"].ToString();
                            }
                        }
                        else
                        {
                            objBill.State = dr["BillState"].ToString();
                        }
                    }
                    // BillPostalCode allows 13 characters.
                    if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                    {
                        if (dr["BillPostalCode"].ToString().Length > 13)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Postal Code (" + dr["BillPostalCode"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the first 13 characters, so a 15-character code
                                    // loses its last 2.
                                    objBill.PostalCode = dr["BillPostalCode"].ToString().Substring(0, 13);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.PostalCode = dr["BillPostalCode"].ToString();
                                }
                            }
                            else
                            {
                                objBill.PostalCode = dr["BillPostalCode"].ToString();
                            }
                        }
                        else
                        {
                            objBill.PostalCode = dr["BillPostalCode"].ToString();
                        }
                    }
                    // BillCountry shares the MAXLENGTH_31 limit with BillCity.
                    if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                    {
                        if (dr["BillCountry"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Country (" + dr["BillCountry"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Country = dr["BillCountry"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Country = dr["BillCountry"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Country = dr["BillCountry"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Country = dr["BillCountry"].ToString();
                        }
                    }
                    // BillNote allows 41 characters, like the address lines.
                    if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                    {
                        if (dr["BillNote"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Bill Note (" + dr["BillNote"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objBill.Note = dr["BillNote"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objBill.Note = dr["BillNote"].ToString();
                                }
                            }
                            else
                            {
                                objBill.Note = dr["BillNote"].ToString();
                            }
                        }
                        else
                        {
                            objBill.Note = dr["BillNote"].ToString();
                        }
                    }
                    // Attaches the billing address only when some field was stored. A row with no
                    // billing columns, or with only blank billing cells, adds nothing to
                    // BillAddress. A Cancel in any billing block has already left the row before
                    // this point.
                    if (objBill.Addr1 != null || objBill.Addr2 != null || objBill.Addr3 != null || objBill.Addr4 != null || objBill.Addr5 != null ||
                       objBill.City != null || objBill.Country != null || objBill.PostalCode != null || objBill.State != null || objBill.Note != null)
                    {
                        customerEntriy.BillAddress.Add(objBill);
                    }
                    #endregion
                    #region Ship To Address

                    // The shipping fields mirror the billing ones, with the same limits, into a
                    // separate ShipAddress object.
                    ShipAddress objShip = new ShipAddress();
                    // ShipAddr1 allows 41 characters.
                    if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                    {
                        if (dr["ShipAddr1"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Add1 (" + dr["ShipAddr1"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the first 41 characters of the shipping line.
                                    objShip.Addr1 = dr["ShipAddr1"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Addr1 = dr["ShipAddr1"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Addr1 = dr["ShipAddr1"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Addr1 = dr["ShipAddr1"].ToString();
                        }
                    }
                    // The second shipping line, limited to 41 characters.
                    if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                    {
                        if (dr["ShipAddr2"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Add2 (" + dr["ShipAddr2"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Addr2 = dr["ShipAddr2"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Addr2 = dr["ShipAddr2"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Addr2 = dr["ShipAddr2"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Addr2 = dr["ShipAddr2"].ToString();
                        }
                    }
                    // The third shipping line, limited to 41 characters.
                    if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                    {
                        if (dr["ShipAddr3"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Add3 (" + dr["ShipAddr3"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Addr3 = dr["ShipAddr3"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Addr3 = dr["ShipAddr3"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Addr3 = dr["ShipAddr3"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Addr3 = dr["ShipAddr3"].ToString();
                        }
                    }
                    // The fourth shipping line, limited to 41 characters.
                    if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                    {
                        if (dr["ShipAddr4"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Add4 (" + dr["ShipAddr4"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Addr4 = dr["ShipAddr4"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Addr4 = dr["ShipAddr4"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Addr4 = dr["ShipAddr4"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Addr4 = dr["ShipAddr4"].ToString();
                        }
                    }
                    // The fifth shipping line, limited to 41 characters.
                    if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                    {
                        if (dr["ShipAddr5"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Add5 (" + dr["ShipAddr5"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Addr5 = dr["ShipAddr5"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Addr5 = dr["ShipAddr5"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Addr5 = dr["ShipAddr5"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Addr5 = dr["ShipAddr5"].ToString();
                        }
                    }
                    // ShipCity is checked and cut with QBLengthConstants.MAXLENGTH_31, as BillCity
                    // is.
                    if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                    {
                        if (dr["ShipCity"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship City (" + dr["ShipCity"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.City = dr["ShipCity"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.City = dr["ShipCity"].ToString();
                                }
                            }
                            else
                            {
                                objShip.City = dr["ShipCity"].ToString();
                            }
                        }
                        else
                        {
                            objShip.City = dr["ShipCity"].ToString();
                        }
                    }
                    // ShipState uses QBLengthConstants.MAXLENGTH_21 for the test and for the
                    // Ignore cut.
                    if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                    {
                        if (dr["ShipState"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship State (" + dr["ShipState"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.State = dr["ShipState"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.State = dr["ShipState"].ToString();
                                }
                            }
                            else
                            {
                                objShip.State = dr["ShipState"].ToString();
                            }
                        }
                        else
                        {
                            objShip.State = dr["ShipState"].ToString();
                        }
                    }
                    // ShipPostalCode allows 13 characters, the same as the billing code.
                    if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                    {
                        if (dr["ShipPostalCode"].ToString().Length > 13)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Postal Code (" + dr["ShipPostalCode"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.PostalCode = dr["ShipPostalCode"].ToString().Substring(0, 13);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.PostalCode = dr["ShipPostalCode"].ToString();
                                }
                            }
                            else
                            {
                                objShip.PostalCode = dr["ShipPostalCode"].ToString();
                            }
                        }
                        else
                        {
                            objShip.PostalCode = dr["ShipPostalCode"].ToString();
                        }
                    }
                    // ShipCountry is limited by QBLengthConstants.MAXLENGTH_31.
                    if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                    {
                        if (dr["ShipCountry"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Country (" + dr["ShipCountry"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Country = dr["ShipCountry"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Country = dr["ShipCountry"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Country = dr["ShipCountry"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Country = dr["ShipCountry"].ToString();
                        }
                    }
                    // ShipNote allows 41 characters.
                    if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                    {
                        if (dr["ShipNote"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Ship Note (" + dr["ShipNote"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objShip.Note = dr["ShipNote"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objShip.Note = dr["ShipNote"].ToString();
                                }
                            }
                            else
                            {
                                objShip.Note = dr["ShipNote"].ToString();
                            }
                        }
                        else
                        {
                            objShip.Note = dr["ShipNote"].ToString();
                        }
                    }
                    // Attaches the shipping address only when at least one of its ten properties
                    // was stored, independently of whether a billing address was attached.
                    if (objShip.Addr1 != null || objShip.Addr2 != null || objShip.Addr3 != null || objShip.Addr4 != null || objShip.Addr5 != null ||
                       objShip.City != null || objShip.Country != null || objShip.PostalCode != null || objShip.State != null || objShip.Note != null)
                    {
                        customerEntriy.ShipAddress.Add(objShip);
                    }
                    #endregion

                    // Phone is limited by QBLengthConstants.MAXLENGTH_21. AltPhone and Fax below
                    // use the same constant. Only length is checked, so any characters are
                    // accepted.
                    if (dt.Columns.Contains("Phone") && dr["Phone"].ToString() != string.Empty)
                    {
                        if (dr["Phone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Phone (" + dr["Phone"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the leading MAXLENGTH_21 characters of the
                                    // phone text.
                                    customerEntriy.Phone = dr["Phone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Phone = dr["Phone"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Phone = dr["Phone"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Phone = dr["Phone"].ToString();
                        }
                    }
                    // AltPhone is checked the same way as Phone.
                    if (dt.Columns.Contains("AltPhone") && dr["AltPhone"].ToString() != string.Empty)
                    {
                        if (dr["AltPhone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This AltPhone (" + dr["AltPhone"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.AltPhone = dr["AltPhone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.AltPhone = dr["AltPhone"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.AltPhone = dr["AltPhone"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.AltPhone = dr["AltPhone"].ToString();
                        }
                    }
                    // Fax is checked against the same MAXLENGTH_21 limit.
                    if (dt.Columns.Contains("Fax") && dr["Fax"].ToString() != string.Empty)
                    {
                        if (dr["Fax"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Fax (" + dr["Fax"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.Fax = dr["Fax"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Fax = dr["Fax"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Fax = dr["Fax"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Fax = dr["Fax"].ToString();
                        }
                    }
                    // Email allows up to 1023 characters, and its format is not checked.
                    if (dt.Columns.Contains("Email") && dr["Email"].ToString() != string.Empty)
                    {
                        if (dr["Email"].ToString().Length > 1023)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Email (" + dr["Email"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore on a 1100-character value keeps the first 1023
                                    // characters.
                                    customerEntriy.Email = dr["Email"].ToString().Substring(0, 1023);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Email = dr["Email"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Email = dr["Email"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Email = dr["Email"].ToString();
                        }
                    }
                    // Contact allows 41 characters.
                    if (dt.Columns.Contains("Contact") && dr["Contact"].ToString() != string.Empty)
                    {
                        if (dr["Contact"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Contact (" + dr["Contact"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.Contact = dr["Contact"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Contact = dr["Contact"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Contact = dr["Contact"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Contact = dr["Contact"].ToString();
                        }
                    }
                    // AltContact allows 41 characters, the same as Contact.
                    if (dt.Columns.Contains("AltContact") && dr["AltContact"].ToString() != string.Empty)
                    {
                        if (dr["AltContact"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This AltContact (" + dr["AltContact"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.AltContact = dr["AltContact"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.AltContact = dr["AltContact"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.AltContact = dr["AltContact"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.AltContact = dr["AltContact"].ToString();
                        }
                    }

                    // CustomerTypeFullName allows 159 characters and is stored through a
                    // CustomerTypeRef.
                    if (dt.Columns.Contains("CustomerTypeFullName") && dr["CustomerTypeFullName"].ToString() != string.Empty)
                    {
                        if (dr["CustomerTypeFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This CustomerType FullName (" + dr["CustomerTypeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // As with ParentRef, the ref is rebuilt from the first 159
                                    // characters when the first ref's FullName is non-null, so a
                                    // 200-character type name is sent cut at 159.
                                    customerEntriy.CustomerTypeRef = new CustomerTypeRef(dr["CustomerTypeFullName"].ToString());
                                    if (customerEntriy.CustomerTypeRef.FullName == null)
                                    {
                                        customerEntriy.CustomerTypeRef.FullName = null;
                                    }
                                    else
                                    {
                                        customerEntriy.CustomerTypeRef = new CustomerTypeRef(dr["CustomerTypeFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.CustomerTypeRef = new CustomerTypeRef(dr["CustomerTypeFullName"].ToString());
                                    if (customerEntriy.CustomerTypeRef.FullName == null)
                                    {
                                        customerEntriy.CustomerTypeRef.FullName = null;
                                    }

                                }
                            }
                            else
                            {
                                customerEntriy.CustomerTypeRef = new CustomerTypeRef(dr["CustomerTypeFullName"].ToString());
                                if (customerEntriy.CustomerTypeRef.FullName == null)
                                {
                                    customerEntriy.CustomerTypeRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            // A type name within 159 characters goes into the ref unchanged.
                            customerEntriy.CustomerTypeRef = new CustomerTypeRef(dr["CustomerTypeFullName"].ToString());
                            if (customerEntriy.CustomerTypeRef.FullName == null)
                            {
                                customerEntriy.CustomerTypeRef.FullName = null;
                            }
                        }
                    }
                    // TermFullName is limited by QBLengthConstants.MAXLENGTH_31 and stored as a
                    // TermsRef.
                    if (dt.Columns.Contains("TermFullName") && dr["TermFullName"].ToString() != string.Empty)
                    {
                        if (dr["TermFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This TermRef FullName  (" + dr["TermFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore rebuilds the TermsRef from the leading MAXLENGTH_31
                                    // characters whenever the first ref has a non-null FullName.
                                    customerEntriy.TermsRef = new TermsRef(dr["TermFullName"].ToString());
                                    if (customerEntriy.TermsRef.FullName == null)
                                    {
                                        customerEntriy.TermsRef.FullName = null;
                                    }
                                    else
                                    {
                                        customerEntriy.TermsRef = new TermsRef(dr["TermFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.TermsRef = new TermsRef(dr["TermFullName"].ToString());
                                    if (customerEntriy.TermsRef.FullName == null)
                                    {
                                        customerEntriy.TermsRef.FullName = null;
                                    }

                                }
                            }
                            else
                            {
                                customerEntriy.TermsRef = new TermsRef(dr["TermFullName"].ToString());
                                if (customerEntriy.TermsRef.FullName == null)
                                {
                                    customerEntriy.TermsRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.TermsRef = new TermsRef(dr["TermFullName"].ToString());
                            if (customerEntriy.TermsRef.FullName == null)
                            {
                                customerEntriy.TermsRef.FullName = null;
                            }
                        }
                    }
                    // SalesRepFullName allows only 5 characters, so a value such as ABCDEF
                    // prompts.
                    if (dt.Columns.Contains("SalesRepFullName") && dr["SalesRepFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesRepFullName"].ToString().Length > 5)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This SalesRep FullName  (" + dr["SalesRepFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.SalesRepRef = new SalesRepRef(dr["SalesRepFullName"].ToString());
                                    if (customerEntriy.SalesRepRef.FullName == null)
                                    {
                                        customerEntriy.SalesRepRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the SalesRepRef from the first 5
                                        // characters, so ABCDEF is sent as ABCDE.
                                        customerEntriy.SalesRepRef = new SalesRepRef(dr["SalesRepFullName"].ToString().Substring(0, 5));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.SalesRepRef = new SalesRepRef(dr["SalesRepFullName"].ToString());
                                    if (customerEntriy.SalesRepRef.FullName == null)
                                    {
                                        customerEntriy.SalesRepRef.FullName = null;
                                    }

                                }
                            }
                            else
                            {
                                customerEntriy.SalesRepRef = new SalesRepRef(dr["SalesRepFullName"].ToString());
                                if (customerEntriy.SalesRepRef.FullName == null)
                                {
                                    customerEntriy.SalesRepRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.SalesRepRef = new SalesRepRef(dr["SalesRepFullName"].ToString());
                            if (customerEntriy.SalesRepRef.FullName == null)
                            {
                                customerEntriy.SalesRepRef.FullName = null;
                            }
                        }
                    }
                    // OpenBalance is checked as a number, not by length. decimal.TryParse under
                    // the current culture decides whether it is valid.
                    if (dt.Columns.Contains("OpenBalance") && dr["OpenBalance"].ToString() != string.Empty)
                    {

                        // This result1 is a decimal that lives only in this block, apart from the
                        // DialogResult result1 used elsewhere. The prompt answer here is held in
                        // result2.
                        decimal result1 = 0;
                        if (!decimal.TryParse(dr["OpenBalance"].ToString(), out result1))
                        {

                            if (!isIgnoreAll)
                            {
                                string strError = "This OpenBalance ( " + dr["OpenBalance"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result2 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result2) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result2) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result2) == "Ignore")
                                {
                                    // Ignore stores the text that failed to parse, exactly as it
                                    // was typed.
                                    customerEntriy.OpenBalance = dr["OpenBalance"].ToString();
                                }
                                else if (Convert.ToString(result2) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.OpenBalance = dr["OpenBalance"].ToString();
                                }
                            }
                            else
                            {
                                // With isIgnoreAll on, the unparsable balance text is stored
                                // without a prompt.
                                customerEntriy.OpenBalance = dr["OpenBalance"].ToString();
                            }

                        }
                        else
                        {

                            // A valid amount is converted to double and formatted with at least
                            // eight integer digits and two decimals. So 1234.5 becomes
                            // 00001234.50, -7 becomes -00000007.00, and 3.456 is rounded to
                            // 00000003.46. The decimal separator comes from the current culture.
                            customerEntriy.OpenBalance = string.Format("{0:00000000.00}", Convert.ToDouble(dr["OpenBalance"].ToString()));

                        }

                    }
                    // Dates are accepted in two forms: anything DateTime.TryParse reads under the
                    // current culture, or, failing that, the exact invariant pattern dd/MM/yyyy.
                    // Either way the date is stored as yyyy-MM-dd.
                    if (dt.Columns.Contains("OpenBalanceDate") && dr["OpenBalanceDate"].ToString() != string.Empty)
                    {
                        string strDate = dr["OpenBalanceDate"].ToString();

                        if (!DateTime.TryParse(strDate, out result))
                        {
                            DateTime outDate = new DateTime();
                            // Records whether the exact day-first parse succeeded, so the prompt
                            // below is shown only when both parses fail.
                            bool boolProductionTime = false;
                            try
                            {
                                // Example: under a culture that reads the month first, a value
                                // whose first part is 25 fails TryParse, because no month is 25,
                                // but parses here with 25 as the day.
                                outDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                boolProductionTime = true;
                            }
                            catch
                            {
                                boolProductionTime = false;
                            }

                            if (!boolProductionTime)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strError = "This OpenBalanceDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result1) == "No")
                                    {

                                        return null;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {

                                        // Ignore stores the unparsed text as typed, not in
                                        // yyyy-MM-dd form.
                                        customerEntriy.OpenBalanceDate = strDate;
                                    }
                                    else if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        customerEntriy.OpenBalanceDate = strDate;
                                    }
                                }
                                else
                                {

                                    customerEntriy.OpenBalanceDate = strDate;
                                }
                            }
                            else
                            {
                                result = outDate;

                                // A day-first date is written out as year-month-day, with no time
                                // part.
                                customerEntriy.OpenBalanceDate = outDate.ToString("yyyy-MM-dd");

                            }
                        }
                        else
                        {
                            result = Convert.ToDateTime(strDate);

                            // TryParse has already succeeded, so this parse of the same string
                            // under the same culture also succeeds. The stored text keeps only the
                            // date and drops any time of day.
                            customerEntriy.OpenBalanceDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");

                        }
                    }
                    // SalesTaxCodeFullName is limited by QBLengthConstants.TAXCODE3. The same
                    // column also triggers the gross-to-net lookup further down.
                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This SalesTaxCode FullName  (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (customerEntriy.SalesTaxCodeRef.FullName == null)
                                    {
                                        customerEntriy.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the SalesTaxCodeRef from the first
                                        // TAXCODE3 characters when the first ref's FullName is
                                        // non-null.
                                        customerEntriy.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (customerEntriy.SalesTaxCodeRef.FullName == null)
                                    {
                                        customerEntriy.SalesTaxCodeRef.FullName = null;
                                    }

                                }
                            }
                            else
                            {
                                customerEntriy.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (customerEntriy.SalesTaxCodeRef.FullName == null)
                                {
                                    customerEntriy.SalesTaxCodeRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                            if (customerEntriy.SalesTaxCodeRef.FullName == null)
                            {
                                customerEntriy.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }
                    // This check sits inside the row loop, after every field above has been
                    // validated and prompted for. With a null defaultSettings, the first row that
                    // gets this far logs and shows the MSG098 text looked up through MessageCodes,
                    // and the method returns null. A table whose rows are all empty or cancelled
                    // never reaches it.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return null;
                    }
                    string taxCode = string.Empty;
                    // Starts empty for each row and receives the tax item name found in the
                    // gross-to-net case below.
                    string TaxItemFullName = string.Empty;

                    #region Sales Tax Info

                    // Only when GrossToNet is the exact string 1 and the row has a sales tax code
                    // does the code query the company file named by QBFileName: first for the
                    // sales tax item behind the code, then for that item's rate. Any other
                    // GrossToNet text skips both lookups.
                    if (defaultSettings.GrossToNet == "1" && dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        string strItemFUllname = dr["SalesTaxCodeFullName"].ToString();

                        TaxItemFullName = Streams.QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, strItemFUllname);

                        Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, TaxItemFullName);
                    }

                    // ItemSalesTaxFullName is limited by QBLengthConstants.MAXLENGTH_31. Each
                    // ItemSalesTaxRef here is built with an empty string first and the name
                    // second.
                    if (dt.Columns.Contains("ItemSalesTaxFullName") && dr["ItemSalesTaxFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemSalesTaxFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This ItemSalesTax FullName  (" + dr["ItemSalesTaxFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.ItemSalesTaxRef = new ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                    if (customerEntriy.ItemSalesTaxRef.FullName == null)
                                    {
                                        customerEntriy.ItemSalesTaxRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the ItemSalesTaxRef, with the same empty
                                        // first argument, from the leading MAXLENGTH_31
                                        // characters.
                                        customerEntriy.ItemSalesTaxRef = new ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.ItemSalesTaxRef = new ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                    if (customerEntriy.ItemSalesTaxRef.FullName == null)
                                    {
                                        customerEntriy.ItemSalesTaxRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                customerEntriy.ItemSalesTaxRef = new ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                if (customerEntriy.ItemSalesTaxRef.FullName == null)
                                {
                                    customerEntriy.ItemSalesTaxRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            customerEntriy.ItemSalesTaxRef = new ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                            if (customerEntriy.ItemSalesTaxRef.FullName == null)
                            {
                                customerEntriy.ItemSalesTaxRef.FullName = null;
                            }
                        }
                    }

                    #endregion

                    #region Sales Tax Country

                    // SalesTaxCountry is limited by QBLengthConstants.MAXLENGTH_31 and stored as
                    // plain text.
                    if (dt.Columns.Contains("SalesTaxCountry") && dr["SalesTaxCountry"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCountry"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This SalesTax Country (" + dr["SalesTaxCountry"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.SalesTaxCountry = dr["SalesTaxCountry"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                        }
                    }

                    #endregion

                    // The column is ReSaleNumber and the property is ResaleNumber. Both the check
                    // and the Ignore cut use 15 characters.
                    if (dt.Columns.Contains("ReSaleNumber") && dr["ReSaleNumber"].ToString() != string.Empty)
                    {
                        if (dr["ReSaleNumber"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This ReSale Number (" + dr["ReSaleNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.ResaleNumber = dr["ReSaleNumber"].ToString().Substring(0, 15);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.ResaleNumber = dr["ReSaleNumber"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.ResaleNumber = dr["ReSaleNumber"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.ResaleNumber = dr["ReSaleNumber"].ToString();
                        }
                    }

                    // AccountNumber allows 99 characters, and Ignore keeps characters 0 to 98.
                    if (dt.Columns.Contains("AccountNumber") && dr["AccountNumber"].ToString() != string.Empty)
                    {
                        if (dr["AccountNumber"].ToString().Length > 99)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Account Number (" + dr["AccountNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.AccountNumber = dr["AccountNumber"].ToString().Substring(0, 99);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.AccountNumber = dr["AccountNumber"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.AccountNumber = dr["AccountNumber"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.AccountNumber = dr["AccountNumber"].ToString();
                        }
                    }


                    // CreditLimit follows the same rules as OpenBalance: a decimal.TryParse check,
                    // a prompt on failure, and eight-digit formatting on success.
                    if (dt.Columns.Contains("CreditLimit") && dr["CreditLimit"].ToString() != string.Empty)
                    {

                        decimal result1 = 0;
                        if (!decimal.TryParse(dr["CreditLimit"].ToString(), out result1))
                        {

                            if (!isIgnoreAll)
                            {
                                string strError = "This CreditLimit ( " + dr["CreditLimit"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result2 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result2) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result2) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result2) == "Ignore")
                                {
                                    // Ignore stores the credit limit text that failed to parse,
                                    // unchanged.
                                    customerEntriy.CreditLimit = dr["CreditLimit"].ToString();
                                }
                                else if (Convert.ToString(result2) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.CreditLimit = dr["CreditLimit"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.CreditLimit = dr["CreditLimit"].ToString();
                            }

                        }
                        else
                        {

                            // For example, 2500 becomes 00002500.00. Values with more than eight
                            // integer digits simply print all of them, so 123456789 becomes
                            // 123456789.00.
                            customerEntriy.CreditLimit = string.Format("{0:00000000.00}", Convert.ToDouble(dr["CreditLimit"].ToString()));

                        }
                    }

                    // PreferredPaymentMethodFullName is limited by QBLengthConstants.MAXLENGTH_31
                    // and stored as a PreferredPaymentMethodRef.
                    if (dt.Columns.Contains("PreferredPaymentMethodFullName") && dr["PreferredPaymentMethodFullName"].ToString() != string.Empty)
                    {
                        if (dr["PreferredPaymentMethodFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This PreferredPaymentMethodFullName FullName  (" + dr["PreferredPaymentMethodFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.PreferredPaymentMethodRef = new PreferredPaymentMethodRef(dr["PreferredPaymentMethodFullName"].ToString());
                                    if (customerEntriy.PreferredPaymentMethodRef.FullName == null)
                                    {
                                        customerEntriy.PreferredPaymentMethodRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the payment method ref from the leading
                                        // MAXLENGTH_31 characters when the first ref's FullName is
                                        // non-null.
                                        customerEntriy.PreferredPaymentMethodRef = new PreferredPaymentMethodRef(dr["PreferredPaymentMethodFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.PreferredPaymentMethodRef = new PreferredPaymentMethodRef(dr["PreferredPaymentMethodFullName"].ToString());
                                    if (customerEntriy.PreferredPaymentMethodRef.FullName == null)
                                    {
                                        customerEntriy.PreferredPaymentMethodRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                customerEntriy.PreferredPaymentMethodRef = new PreferredPaymentMethodRef(dr["PreferredPaymentMethodFullName"].ToString());
                                if (customerEntriy.PreferredPaymentMethodRef.FullName == null)
                                {
                                    customerEntriy.PreferredPaymentMethodRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.PreferredPaymentMethodRef = new PreferredPaymentMethodRef(dr["PreferredPaymentMethodFullName"].ToString());
                            if (customerEntriy.PreferredPaymentMethodRef.FullName == null)
                            {
                                customerEntriy.PreferredPaymentMethodRef.FullName = null;
                            }
                        }
                    }


                    #region CReditCardInfo

                    // The card fields go into one CreditCardInfo, which is attached only if at
                    // least one of its six properties is non-null after the blocks below.
                    CreditCardInfo objCredit = new CreditCardInfo();
                    // The card number allows 25 characters. Only length is checked, so digits,
                    // spaces or dashes all pass.
                    if (dt.Columns.Contains("CreditCardInfoCreditCardNumber") && dr["CreditCardInfoCreditCardNumber"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoCreditCardNumber"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This CreditCardNumber (" + dr["CreditCardInfoCreditCardNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.CreditCardNumber = dr["CreditCardInfoCreditCardNumber"].ToString().Substring(0, 25);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.CreditCardNumber = dr["CreditCardInfoCreditCardNumber"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.CreditCardNumber = dr["CreditCardInfoCreditCardNumber"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.CreditCardNumber = dr["CreditCardInfoCreditCardNumber"].ToString();
                        }
                    }
                    // ExpirationMonth allows 12 characters and is checked only for length, so a
                    // value such as 13 is accepted unchanged.
                    if (dt.Columns.Contains("CreditCardInfoExpirationMonth") && dr["CreditCardInfoExpirationMonth"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoExpirationMonth"].ToString().Length > 12)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This ExpirationMonth (" + dr["CreditCardInfoExpirationMonth"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.ExpirationMonth = dr["CreditCardInfoExpirationMonth"].ToString().Substring(0, 12);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.ExpirationMonth = dr["CreditCardInfoExpirationMonth"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.ExpirationMonth = dr["CreditCardInfoExpirationMonth"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.ExpirationMonth = dr["CreditCardInfoExpirationMonth"].ToString();
                        }
                    }
                    // ExpirationYear allows 20 characters, again with no numeric or range check.
                    if (dt.Columns.Contains("CreditCardInfoExpirationYear") && dr["CreditCardInfoExpirationYear"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoExpirationYear"].ToString().Length > 20)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This ExpirationYear (" + dr["CreditCardInfoExpirationYear"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.ExpirationYear = dr["CreditCardInfoExpirationYear"].ToString().Substring(0, 20);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.ExpirationYear = dr["CreditCardInfoExpirationYear"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.ExpirationYear = dr["CreditCardInfoExpirationYear"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.ExpirationYear = dr["CreditCardInfoExpirationYear"].ToString();
                        }
                    }
                    // NameOnCard allows 41 characters.
                    if (dt.Columns.Contains("CreditCardInfoNameOnCard") && dr["CreditCardInfoNameOnCard"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoNameOnCard"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This NameOnCard (" + dr["CreditCardInfoNameOnCard"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.NameOnCard = dr["CreditCardInfoNameOnCard"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.NameOnCard = dr["CreditCardInfoNameOnCard"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.NameOnCard = dr["CreditCardInfoNameOnCard"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.NameOnCard = dr["CreditCardInfoNameOnCard"].ToString();
                        }
                    }
                    // The card address allows 41 characters.
                    if (dt.Columns.Contains("CreditCardInfoCreditCardAddress") && dr["CreditCardInfoCreditCardAddress"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoCreditCardAddress"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This CreditCardAddress (" + dr["CreditCardInfoCreditCardAddress"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.CreditCardAddress = dr["CreditCardInfoCreditCardAddress"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.CreditCardAddress = dr["CreditCardInfoCreditCardAddress"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.CreditCardAddress = dr["CreditCardInfoCreditCardAddress"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.CreditCardAddress = dr["CreditCardInfoCreditCardAddress"].ToString();
                        }
                    }
                    // The card postal code allows 41 characters, unlike the 13 used for the
                    // billing and shipping postal codes.
                    if (dt.Columns.Contains("CreditCardInfoCreditCardPostalCode") && dr["CreditCardInfoCreditCardPostalCode"].ToString() != string.Empty)
                    {
                        if (dr["CreditCardInfoCreditCardPostalCode"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This CreditCardPostalCode (" + dr["CreditCardInfoCreditCardPostalCode"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    objCredit.CreditCardPostalCode = dr["CreditCardInfoCreditCardPostalCode"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    objCredit.CreditCardPostalCode = dr["CreditCardInfoCreditCardPostalCode"].ToString();
                                }
                            }
                            else
                            {
                                objCredit.CreditCardPostalCode = dr["CreditCardInfoCreditCardPostalCode"].ToString();
                            }
                        }
                        else
                        {
                            objCredit.CreditCardPostalCode = dr["CreditCardInfoCreditCardPostalCode"].ToString();
                        }
                    }
                    // Attaches the card record when any of the six card fields was stored.
                    if (objCredit.CreditCardNumber != null || objCredit.ExpirationMonth != null || objCredit.ExpirationYear != null ||
                       objCredit.CreditCardAddress != null || objCredit.CreditCardPostalCode != null || objCredit.NameOnCard != null)
                    {
                        customerEntriy.CreditCardInfo.Add(objCredit);
                    }

                    #endregion

                    #region For JobInfo

                    // JobStatus is never prompted for. It is either normalised through the
                    // JobStatus enum or stored raw.
                    if (dt.Columns.Contains("JobStatus") && dr["JobStatus"].ToString() != String.Empty)
                    {
                        try
                        {
                            // Enum.Parse ignores case, and the member's ToString gives its
                            // declared spelling, so text matching a member in any casing is stored
                            // in the enum's own casing. Numeric text is also accepted and gives
                            // the member with that value, or the number itself if no member has
                            // it.
                            customerEntriy.JobStatus = Convert.ToString((JobStatus)Enum.Parse(typeof(JobStatus), dr["JobStatus"].ToString(), true));
                        }
                        catch
                        {
                            // Text that matches no member makes Enum.Parse throw, and the raw cell
                            // text is stored instead.
                            customerEntriy.JobStatus = dr["JobStatus"].ToString();
                        }
                    }
                    // JobStartDate uses the same two-step date handling as OpenBalanceDate:
                    // current-culture parse first, then exact dd/MM/yyyy, and a prompt only when
                    // both fail.
                    if (dt.Columns.Contains("JobStartDate") && dr["JobStartDate"].ToString() != string.Empty)
                    {
                        string strDate = dr["JobStartDate"].ToString();

                        if (!DateTime.TryParse(strDate, out result))
                        {
                            DateTime outDate = new DateTime();
                            bool boolProductionTime = false;
                            try
                            {
                                outDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                boolProductionTime = true;
                            }
                            catch
                            {
                                boolProductionTime = false;
                            }

                            if (!boolProductionTime)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strError = "This JobStartDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result1) == "No")
                                    {

                                        return null;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {

                                        // Ignore keeps the unparsed start date text as typed.
                                        customerEntriy.JobStartDate = strDate;
                                    }
                                    else if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        customerEntriy.JobStartDate = strDate;
                                    }
                                }
                                else
                                {

                                    customerEntriy.JobStartDate = strDate;
                                }
                            }
                            else
                            {
                                result = outDate;

                                // A day-first start date is stored as yyyy-MM-dd.
                                customerEntriy.JobStartDate = outDate.ToString("yyyy-MM-dd");

                            }
                        }
                        else
                        {
                            result = Convert.ToDateTime(strDate);

                            customerEntriy.JobStartDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");

                        }

                    }
                    // JobProjectedEndDate is parsed the same way. Nothing here compares it with
                    // JobStartDate, so an end before the start is passed on as is.
                    if (dt.Columns.Contains("JobProjectedEndDate") && dr["JobProjectedEndDate"].ToString() != string.Empty)
                    {
                        string strDate = dr["JobProjectedEndDate"].ToString();

                        if (!DateTime.TryParse(strDate, out result))
                        {
                            DateTime outDate = new DateTime();
                            bool boolProductionTime = false;
                            try
                            {
                                outDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                boolProductionTime = true;
                            }
                            catch
                            {
                                boolProductionTime = false;
                            }

                            if (!boolProductionTime)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strError = "This JobProjectedEndDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result1) == "No")
                                    {

                                        return null;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {

                                        // Ignore stores the raw projected end date text.
                                        customerEntriy.JobProjectedEndDate = strDate;
                                    }
                                    else if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        customerEntriy.JobProjectedEndDate = strDate;
                                    }
                                }
                                else
                                {

                                    customerEntriy.JobProjectedEndDate = strDate;
                                }
                            }
                            else
                            {
                                result = outDate;

                                customerEntriy.JobProjectedEndDate = outDate.ToString("yyyy-MM-dd");

                            }
                        }
                        else
                        {
                            result = Convert.ToDateTime(strDate);

                            customerEntriy.JobProjectedEndDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");

                        }

                    }
                    // JobEndDate follows the same parse, prompt and yyyy-MM-dd rules as the other
                    // job dates.
                    if (dt.Columns.Contains("JobEndDate") && dr["JobEndDate"].ToString() != string.Empty)
                    {
                        string strDate = dr["JobEndDate"].ToString();

                        if (!DateTime.TryParse(strDate, out result))
                        {
                            DateTime outDate = new DateTime();
                            bool boolProductionTime = false;
                            try
                            {
                                outDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                boolProductionTime = true;
                            }
                            catch
                            {
                                boolProductionTime = false;
                            }

                            if (!boolProductionTime)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strError = "This JobEndDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result1) == "No")
                                    {

                                        return null;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {

                                        // Ignore stores the raw end date text.
                                        customerEntriy.JobEndDate = strDate;
                                    }
                                    else if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        customerEntriy.JobEndDate = strDate;
                                    }
                                }
                                else
                                {

                                    customerEntriy.JobEndDate = strDate;
                                }
                            }
                            else
                            {
                                result = outDate;

                                customerEntriy.JobEndDate = outDate.ToString("yyyy-MM-dd");

                            }
                        }
                        else
                        {
                            result = Convert.ToDateTime(strDate);

                            customerEntriy.JobEndDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");

                        }
                    }

                    // JobDesc allows 99 characters, and Ignore keeps characters 0 to 98.
                    if (dt.Columns.Contains("JobDesc") && dr["JobDesc"].ToString() != string.Empty)
                    {
                        if (dr["JobDesc"].ToString().Length > 99)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This JobDesc (" + dr["JobDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.JobDesc = dr["JobDesc"].ToString().Substring(0, 99);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.JobDesc = dr["JobDesc"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.JobDesc = dr["JobDesc"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.JobDesc = dr["JobDesc"].ToString();
                        }
                    }

                    // JobTypeFullName allows 159 characters and is stored through a JobTypeRef.
                    if (dt.Columns.Contains("JobTypeFullName") && dr["JobTypeFullName"].ToString() != string.Empty)
                    {
                        if (dr["JobTypeFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This JobType FullName  (" + dr["JobTypeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.JobTypeRef = new JobTypeRef(dr["JobTypeFullName"].ToString());
                                    if (customerEntriy.JobTypeRef.FullName == null)
                                    {
                                        customerEntriy.JobTypeRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the JobTypeRef from the first 159
                                        // characters when the first ref's FullName is non-null.
                                        customerEntriy.JobTypeRef = new JobTypeRef(dr["JobTypeFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.JobTypeRef = new JobTypeRef(dr["JobTypeFullName"].ToString());
                                    if (customerEntriy.JobTypeRef.FullName == null)
                                    {
                                        customerEntriy.JobTypeRef.FullName = null;
                                    }

                                }
                            }
                            else
                            {
                                customerEntriy.JobTypeRef = new JobTypeRef(dr["JobTypeFullName"].ToString());
                                if (customerEntriy.JobTypeRef.FullName == null)
                                {
                                    customerEntriy.JobTypeRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.JobTypeRef = new JobTypeRef(dr["JobTypeFullName"].ToString());
                            if (customerEntriy.JobTypeRef.FullName == null)
                            {
                                customerEntriy.JobTypeRef.FullName = null;
                            }
                        }
                    }

                    #endregion

                    // Notes allows the longest text of any field, 4095 characters.
                    if (dt.Columns.Contains("Notes") && dr["Notes"].ToString() != string.Empty)
                    {
                        if (dr["Notes"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Notes (" + dr["Notes"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore on a 5000-character note keeps the first 4095.
                                    customerEntriy.Notes = dr["Notes"].ToString().Substring(0, 4095);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.Notes = dr["Notes"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.Notes = dr["Notes"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.Notes = dr["Notes"].ToString();
                        }
                    }

                    // PriceLevelFullName allows 159 characters and is stored through a
                    // PriceLevelRef.
                    if (dt.Columns.Contains("PriceLevelFullName") && dr["PriceLevelFullName"].ToString() != string.Empty)
                    {
                        if (dr["PriceLevelFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This PriceLevel FullName   (" + dr["PriceLevelFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.PriceLevelRef = new PriceLevelRef(dr["PriceLevelFullName"].ToString());
                                    if (customerEntriy.PriceLevelRef.FullName == null)
                                    {
                                        customerEntriy.PriceLevelRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the PriceLevelRef from the first 159
                                        // characters.
                                        customerEntriy.PriceLevelRef = new PriceLevelRef(dr["PriceLevelFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.PriceLevelRef = new PriceLevelRef(dr["PriceLevelFullName"].ToString());
                                    if (customerEntriy.PriceLevelRef.FullName == null)
                                    {
                                        customerEntriy.PriceLevelRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                customerEntriy.PriceLevelRef = new PriceLevelRef(dr["PriceLevelFullName"].ToString());
                                if (customerEntriy.PriceLevelRef.FullName == null)
                                {
                                    customerEntriy.PriceLevelRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.PriceLevelRef = new PriceLevelRef(dr["PriceLevelFullName"].ToString());
                            if (customerEntriy.PriceLevelRef.FullName == null)
                            {
                                customerEntriy.PriceLevelRef.FullName = null;
                            }
                        }
                    }
                    // ExternalGUID is checked only for length, against 41 characters, and its
                    // format is not verified.
                    if (dt.Columns.Contains("ExternalGUID") && dr["ExternalGUID"].ToString() != string.Empty)
                    {
                        if (dr["ExternalGUID"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This ExternalGUID (" + dr["ExternalGUID"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore keeps the first 41 characters of the GUID text.
                                    customerEntriy.ExternalGUID = dr["ExternalGUID"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.ExternalGUID = dr["ExternalGUID"].ToString();
                                }
                            }
                            else
                            {
                                customerEntriy.ExternalGUID = dr["ExternalGUID"].ToString();
                            }
                        }
                        else
                        {
                            customerEntriy.ExternalGUID = dr["ExternalGUID"].ToString();
                        }
                    }

                    // CurrencyFullName allows 159 characters and is stored through a CurrencyRef.
                    if (dt.Columns.Contains("CurrencyFullName") && dr["CurrencyFullName"].ToString() != string.Empty)
                    {
                        if (dr["CurrencyFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strError = "This Currency FullName   (" + dr["CurrencyFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strError, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {

                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    customerEntriy.CurrencyRef = new CurrencyRef(dr["CurrencyFullName"].ToString());
                                    if (customerEntriy.CurrencyRef.FullName == null)
                                    {
                                        customerEntriy.CurrencyRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the CurrencyRef from the first 159
                                        // characters when the first ref's FullName is non-null.
                                        customerEntriy.CurrencyRef = new CurrencyRef(dr["CurrencyFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    customerEntriy.CurrencyRef = new CurrencyRef(dr["CurrencyFullName"].ToString());
                                    if (customerEntriy.CurrencyRef.FullName == null)
                                    {
                                        customerEntriy.CurrencyRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                customerEntriy.CurrencyRef = new CurrencyRef(dr["CurrencyFullName"].ToString());
                                if (customerEntriy.CurrencyRef.FullName == null)
                                {
                                    customerEntriy.CurrencyRef.FullName = null;
                                }

                            }
                        }
                        else
                        {
                            customerEntriy.CurrencyRef = new CurrencyRef(dr["CurrencyFullName"].ToString());
                            if (customerEntriy.CurrencyRef.FullName == null)
                            {
                                customerEntriy.CurrencyRef.FullName = null;
                            }
                        }
                    }

                    #endregion

                    // Only rows that got through every block without Cancel, No or a null
                    // defaultSettings arrive here. Their fields hold whatever the prompts decided.
                    coll.Add(customerEntriy);
                }
                else
                {
                    // A cancel during the first pass returns null rather than a partial
                    // collection, and it also skips the parent pass and the log cleanup.
                    return null;
                }
            }

            #region SubFee Logic For Set Nased in Account Hirearchy

            // Second pass over every row of the table, including rows the first pass skipped as
            // empty or dropped on Cancel, so a dropped row's ParentFullName can still create
            // customers in QuickBooks. It runs only after the first pass has finished without
            // returning null.
            foreach (DataRow dr1 in dt.Rows)
            {

                // A cancel here only skips rows. The loop still runs to the end, and the method
                // still returns the collection.
                if (!bgWorker.CancellationPending)
                {
                    if (dt.Columns.Contains("ParentFullName") && dr1["ParentFullName"].ToString() != string.Empty)
                    {
                        string accname = dr1["ParentFullName"].ToString();
                        // Holds the path's levels. A path with colons is split, so
                        // Region:Area:Site gives three entries. A path without a colon goes into
                        // slot 0 of this 15-slot array, and its other slots stay null and are
                        // passed over below, so only one level is handled.
                        string[] strAccountName = new string[15]; ;
                        if (accname.Contains(":"))
                        {
                            strAccountName = accname.Split(':');
                        }
                        else
                        {
                            strAccountName[0] = dr1["ParentFullName"].ToString();
                        }
                        // Levels are handled from the top down, so each parent is queried and, if
                        // needed, added before the child that refers to it.
                        for (int index = 0; index < strAccountName.Length; index++)
                        {
                            int count = 0;
                            int name = 0;

                            // Empty segments, such as the middle of A::B, are skipped, and so are
                            // the null slots of the 15-slot array.
                            if (strAccountName[index] != null && strAccountName[index] != string.Empty)
                            {

                                // Each level gets its own qbXML CustomerQueryRq. It carries the
                                // version from CommonUtilities.SuportedVersion, is set to stop on
                                // error, and asks for the customer by full name.
                                XmlDocument doc = new XmlDocument();
                                doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
                                doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML = doc.CreateElement("QBXML");
                                doc.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement CustomerQueryRq = doc.CreateElement("CustomerQueryRq");
                                qbXMLMsgsRq.AppendChild(CustomerQueryRq);
                                CustomerQueryRq.SetAttribute("requestID", "1");
                                // Below the top level, the FullName joins all trimmed non-blank
                                // segments up to and including this one, each followed by a colon.
                                // For A:B:C at index 2 it becomes A:B:C:, and for A::B at index 2
                                // it becomes A:B:.
                                if (index > 0)
                                {
                                    if (strAccountName[index] != null && strAccountName[index] != string.Empty)
                                    {
                                        XmlElement FullName = doc.CreateElement("FullName");

                                        name = 0;
                                        for (; name <= index; name++)
                                        {
                                            if (strAccountName[name].Trim() != string.Empty)
                                            {
                                                FullName.InnerText = FullName.InnerText + strAccountName[name].Trim() + ":";
                                            }
                                        }
                                        if (FullName.InnerText != string.Empty)
                                        {
                                            CustomerQueryRq.AppendChild(FullName);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top level is queried by its segment as written, with no
                                    // trimming and no trailing colon.
                                    XmlElement FullName = doc.CreateElement("FullName");
                                    FullName.InnerText = strAccountName[index];
                                    CustomerQueryRq.AppendChild(FullName);

                                }

                                string check = doc.OuterXml;

                                string nameResponse = string.Empty;
                                try
                                {
                                    // Sent through the request processor and session ticket held
                                    // by CommonUtilities, so a QuickBooks session must already be
                                    // open. A failed call is logged and leaves nameResponse empty.
                                    nameResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, check);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // The response is examined in finally, but only when some text
                                    // came back. An exception above leaves it empty, and that
                                    // level is passed over without an add.
                                    if (nameResponse != string.Empty)
                                    {
                                        XmlDocument outputXMLDoc = new XmlDocument();
                                        outputXMLDoc.LoadXml(nameResponse);
                                        string statusSeverity = string.Empty;
                                        // statusSeverity ends up holding the attribute of the last
                                        // CustomerQueryRs node. With no such node it stays empty,
                                        // and no add is tried.
                                        foreach (System.Xml.XmlNode myNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                        {
                                            statusSeverity = myNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDoc.RemoveAll();
                                        // Error or Warn from the query is treated as meaning the
                                        // customer at this level is missing, and an add is sent.
                                        // Any other severity sends nothing.
                                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                                        {
                                            XmlDocument docSubAccount = new XmlDocument();
                                            docSubAccount.AppendChild(docSubAccount.CreateXmlDeclaration("1.0", null, null));
                                            docSubAccount.AppendChild(docSubAccount.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXMLSOR = docSubAccount.CreateElement("QBXML");
                                            docSubAccount.AppendChild(qbXMLSOR);
                                            XmlElement qbXMLMsgsRqSub = docSubAccount.CreateElement("QBXMLMsgsRq");
                                            qbXMLSOR.AppendChild(qbXMLMsgsRqSub);
                                            qbXMLMsgsRqSub.SetAttribute("onError", "stopOnError");

                                            // The add request is also set to stop on error, and it
                                            // names the new customer with this segment as written,
                                            // untrimmed.
                                            XmlElement ItemAdd = docSubAccount.CreateElement("CustomerAddRq");
                                            qbXMLMsgsRqSub.AppendChild(ItemAdd);
                                            ItemAdd.SetAttribute("requestID", "1");
                                            XmlElement CustomerAdd = docSubAccount.CreateElement("CustomerAdd");
                                            ItemAdd.AppendChild(CustomerAdd);

                                            XmlElement NameElement = docSubAccount.CreateElement("Name");
                                            NameElement.InnerText = strAccountName[index];
                                            CustomerAdd.AppendChild(NameElement);

                                            // Below the top level a ParentRef is attached whose
                                            // FullName joins the trimmed non-blank segments before
                                            // this one, each with a trailing colon. For A:B:C at
                                            // index 2 the add is Name C with ParentRef A:B:. At
                                            // index 0 no ParentRef is added, so that customer is
                                            // created at the top level.
                                            if (index > 0)
                                            {
                                                if (strAccountName[index] != null && strAccountName[index] != string.Empty)
                                                {
                                                    XmlElement FullName = docSubAccount.CreateElement("FullName");

                                                    count = 0;
                                                    for (; count <= index - 1; count++)
                                                    {
                                                        if (strAccountName[count].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + strAccountName[count].Trim() + ":";
                                                        }
                                                    }
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = docSubAccount.CreateElement("ParentRef");
                                                        CustomerAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(FullName);
                                                    }
                                                }
                                            }

                                            string input = docSubAccount.OuterXml;

                                            string output = string.Empty;
                                            try
                                            {
                                                // The add goes through the same processor and
                                                // ticket. Failures are logged and leave output
                                                // empty, so nothing is reported for that level.
                                                output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                            finally
                                            {
                                                if (output != string.Empty)
                                                {
                                                    XmlDocument outputXMLDoc1 = new XmlDocument();
                                                    outputXMLDoc1.LoadXml(output);
                                                    foreach (System.Xml.XmlNode myNode in outputXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        string statusSeverity1 = myNode.Attributes["statusSeverity"].Value.ToString();
                                                        // Only an Error severity is shown to the user, in a
                                                        // modal ErrorSummary dialog that includes the
                                                        // QuickBooks status message. A Warn or Info result
                                                        // passes silently, and either way the pass moves on
                                                        // to the next level.
                                                        if (statusSeverity1 == "Error")
                                                        {
                                                            string message = "New Customer could not be created into QuickBooks \n ";
                                                            message += myNode.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            ErrorSummary error1 = new ErrorSummary(message);
                                                            error1.ShowDialog();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


            }

            #endregion
            // The folder comes from the LOGS appSetting and replaces whatever the caller passed
            // in. The key must exist, because a missing key gives null and StartsWith then throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is taken as relative to the
            // application folder. StartupPath is put in front, and a Program Files segment is
            // swapped for a shared documents folder: the Documents and Settings layout when OSName
            // contains XP, and Users\Public otherwise.
            if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                // An exception while reading OSName or replacing the text is swallowed, and the
                // path keeps its StartupPath-prefixed form.
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {
                }
            }
            // When the folder does not exist, the same Program Files swap is applied again, which
            // also reaches absolute LOGS values, and the folder is then created. For a path
            // already swapped above, this second replace finds nothing to change.
            if (!System.IO.Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {
                }
                // CreateDirectory also creates any missing parent folders along the resolved path.
                System.IO.Directory.CreateDirectory(logDirectory);
            }
            // Every file in the folder whose full path contains TI_Request is deleted. The test
            // runs on the whole path GetFiles returns, not only the file name, and subfolders are
            // not searched.
            string[] Filelist = System.IO.Directory.GetFiles(logDirectory);
            foreach (string file in Filelist)
            {
                if (file.Contains("TI_Request"))
                {
                    System.IO.File.Delete(file);
                }
            }
            // Reached only on the normal path. When every row was empty or dropped, the caller
            // gets an empty collection, not null.
            return coll;
        }

    }
}
