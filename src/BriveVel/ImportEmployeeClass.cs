/*
 * Turns each row of a column-mapped DataTable into an EmployeeQBEntry after checking its values,
 * and gathers the entries into an EmployeeQBEntryCollection. For each row, ImportEmployeeData
 * reports progress through the background worker of the open TransactionImporter form and skips
 * rows where every cell is DBNull. It then fills the entry, an optional address and a payroll
 * block holding earnings, sick hours and vacation hours. Most failed checks raise a warning dialog
 * whose answer drops the row, stops the import, keeps the value, or keeps every later bad value
 * through the shared isIgnoreAll flag. Finally it resolves the log folder and deletes files whose
 * path contains TI_Request.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Interop.QBXMLRP2;
using EDI.Constant;
using Excel = Microsoft.Office.Interop.Excel;
using BriveVel;
using QuickBookEntities;
using System.Configuration;
using System.IO;
using System.Globalization;
using System.ComponentModel;
namespace BriveVel
{
    /// <summary>
    /// Holds the prompt state for one import, isIgnoreAll and isQuit, next to the import method.
    /// The state lives on the instance, so every caller that goes through GetInstance shares it.
    /// Each ImportEmployeeData call resets both flags before it reads the first row.
    /// </summary>
    public class ImportEmployeeClass
    {
        /// <summary>
        /// Backing field for GetInstance. It stays null until the first GetInstance call and then
        /// keeps that one instance, because nothing in this class clears it afterwards.
        /// </summary>
        private static ImportEmployeeClass m_ImportEmployeeClass;
        /// <summary>
        /// Becomes true when the user answers Abort to any warning. From then on, every later
        /// failed check in the same call keeps the raw cell text without a dialog. For over-long
        /// text this means the full, untruncated value is stored. ImportEmployeeData sets it back
        /// to false at the start of every call.
        /// </summary>
        public Boolean isIgnoreAll = false;
        /// <summary>
        /// Public flag that ImportEmployeeData resets to false at the start of each call, together
        /// with isIgnoreAll.
        /// </summary>
        public bool isQuit = false;

        /// <summary>
        /// The constructor is public, so code can also build separate instances whose isIgnoreAll
        /// state is independent of the shared one that GetInstance returns.
        /// </summary>
        public ImportEmployeeClass()
        {
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call. Its public flags are therefore seen by all code that obtains it this way.
        /// </summary>
        public static ImportEmployeeClass GetInstance()
        {
            if (m_ImportEmployeeClass == null)
                m_ImportEmployeeClass = new ImportEmployeeClass();

            return m_ImportEmployeeClass;
        }

        /// <summary>
        /// Builds one EmployeeQBEntry for each row of dt that is not entirely DBNull. It reads only
        /// columns whose names it knows and, for almost every field, only non-empty cells. Returns
        /// the filled collection, or null when the worker is cancelled or the user answers No to a
        /// warning. In both null cases the entries built so far are discarded and logDirectory
        /// keeps its incoming value. On normal completion logDirectory is overwritten with the
        /// resolved log folder path.
        /// </summary>
        public EmployeeQBEntryCollection ImportEmployeeData(string QBFileName, DataTable dt,ref string logDirectory,DefaultAccountSettings defaultSettings)
        {

            // Entries are added only at the very end of a row's processing. A row left early
            // through Cancel or a blank-row skip therefore never reaches this collection.
            EmployeeQBEntryCollection Coll = new EmployeeQBEntryCollection();
            // Both flags are cleared first, so an Abort answered during an earlier import on the
            // shared instance does not silence this import's warnings.
            isIgnoreAll = false;
            isQuit = false;
            // The counter is post-incremented inside the status text, so the first row shows 1. A
            // table of 40 rows shows "Validating row 1 of 40..." through "Validating row 40 of
            // 40...". Blank rows are counted too, because the text is set before the blank-row
            // test runs.
            int currentRow = 1;
            // Looks the form up by the name TransactionImporter in Application.OpenForms. The
            // as-cast yields null when no such form is open or when the form is of another type.
            // The next line then throws NullReferenceException, so the form must be open before
            // this method is called.
            TransactionImporter.TransactionImporter objTransactionImporter = System.Windows.Forms.Application.OpenForms["TransactionImporter"] as TransactionImporter.TransactionImporter;
            // This method only reads the worker: it polls CancellationPending and calls
            // ReportProgress. It never starts or stops the worker.
            BackgroundWorker worker = objTransactionImporter.backgroundWorkerProcessLoader;
            // Rows are visited in table order. Each pass ends in one of four ways: it skips the
            // row, adds one entry, returns null, or moves on through continue from a warning.
            foreach (DataRow drBill in dt.Rows)
            {
                // Cancellation is checked once per row, before any work on that row. When a cancel
                // is pending, the else branch at the bottom returns null and drops the whole
                // collection, including entries that were already complete.
                if (worker.CancellationPending == false)
                {
                    // Pauses 100 ms for every row, blank ones included, so a 200-row table spends
                    // at least 20 seconds here before any conversion work.
                    System.Threading.Thread.Sleep(100);
                    // Always reports 0 percent. BackgroundWorker.ReportProgress raises
                    // ProgressChanged, and it throws InvalidOperationException if the worker was
                    // not created with WorkerReportsProgress enabled.
                    worker.ReportProgress(0);
                    // The status string is stored on the shared CommonUtilities instance rather
                    // than passed through ReportProgress. Whatever reads ValidateRowCount sees the
                    // text for the row currently being checked.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + currentRow++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Blank-row test: dd counts DBNull cells, and tt stays true only when the
                        // last cell is DBNull and dd has reached the column count. That happens
                        // exactly when every cell is DBNull. With three columns all null, dd runs
                        // 1, 2, 3 and the row is skipped. Empty strings are not DBNull, so a row
                        // of empty strings is not skipped; it still yields an entry whose checked
                        // fields all stay unset.
                        int dd = 0;
                        bool tt = false;
                        for (int co = 0; co < dt.Columns.Count; co++)
                        {
                            tt = drBill.IsNull(dt.Columns[co]);
                            if (tt)
                            {
                                dd = dd + 1;
                                // tt is cleared unless this null cell completes the count. A
                                // single DBNull in the last column therefore does not mark the row
                                // blank when earlier cells hold data.
                                if (dd != dt.Columns.Count)
                                    tt = false;
                            }
                        }
                        // Skips the row without adding anything. The catch below swallows any
                        // exception raised by this test, and the row is then processed as if it
                        // were not blank.
                        if (tt == true && dd == dt.Columns.Count)
                            continue;
                    }
                    catch { }
                    // Shared out target for the date TryParse calls below. Each date field
                    // overwrites it, and none of its values is copied into the entry.
                    DateTime EntryDateTime = new DateTime();
                    // Holds the raw text of whichever date field is being checked. It is used both
                    // in the warning message and as the stored value when the user chooses to keep
                    // an unparseable date.
                    String ErrMsg = String.Empty;
                    // A fresh entry is made for each row. Its fields are filled only from columns
                    // present in dt, so any field with no mapped column keeps the entry's own
                    // default.
                    EmployeeQBEntry empEntry = new EmployeeQBEntry();
                    // Boolean rules, repeated for every true/false column below. "<None>" and
                    // empty mean no value. An integer maps by sign, so "1" or "7" give "true" and
                    // "0" or "-3" give "false". "True", "FALSE" and other casings of true or false
                    // are lowercased. Anything else is invalid and raises a warning.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        // For the boolean columns the empty test sits inside the column test. A
                        // present column holding "<None>" is treated exactly like an empty cell
                        // and leaves IsActive unset.
                        if (drBill["IsActive"].ToString() != "<None>" && drBill["IsActive"].ToString() != string.Empty)
                        {

                            int res = 0;

                            // TryParse picks the branch, and Convert.ToInt32 then re-reads the
                            // same text, so only values that fit in an int take the numeric path.
                            // Text such as "99999999999" fails TryParse, falls to the text
                            // comparison, and is marked invalid.
                            if (int.TryParse(drBill["IsActive"].ToString(), out res))
                                empEntry.IsActive = Convert.ToInt32(drBill["IsActive"].ToString()) > 0 ? "true" : "false";
                            else
                            {
                                // Becomes non-empty only when the text is neither true nor false
                                // in any casing. The warning below is shown only when this flag is
                                // set.
                                string MsgBoxEntry = string.Empty;
                                if (drBill["IsActive"].ToString().ToLower() == "true")
                                    empEntry.IsActive = drBill["IsActive"].ToString().ToLower();

                                else if (drBill["IsActive"].ToString().ToLower() == "false")
                                    empEntry.IsActive = drBill["IsActive"].ToString().ToLower();

                                else
                                    MsgBoxEntry = "invalid";

                                if (MsgBoxEntry != string.Empty)
                                {
                                    // Once isIgnoreAll is set, invalid booleans are stored
                                    // verbatim with no dialog, so "yes" would be stored as "yes"
                                    // rather than converted.
                                    if (!isIgnoreAll)
                                    {
                                        string Msg = "This IsActive" + " (" + drBill["IsActive"].ToString() +
                                            ") is invalid for this mapping." + "If you press cancel this record " +
                                            "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result;
                                        // ShowMessage returns a DialogResult, and each branch
                                        // compares its name as text. A result other than the four
                                        // names handled below leaves IsActive unset, and the row
                                        // carries on to the next column.
                                        result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                        // Answer handling used by every warning in this method.
                                        // Cancel continues the foreach, dropping this row and
                                        // whatever was already set on empEntry. No returns null at
                                        // once, abandoning all rows and skipping the log cleanup.
                                        // Ignore keeps the value. Abort keeps the value and sets
                                        // isIgnoreAll, so later warnings are skipped.
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;

                                        else if (Convert.ToString(result) == "Ignore")
                                            empEntry.IsActive = drBill["IsActive"].ToString();

                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            // Abort keeps the raw value, as Ignore does, and also
                                            // turns off prompting for the rest of this call. That
                                            // covers the later fields of this row and every
                                            // following row.
                                            isIgnoreAll = true;
                                            empEntry.IsActive = drBill["IsActive"].ToString();
                                        }
                                    }
                                    else
                                        empEntry.IsActive = drBill["IsActive"].ToString();
                                }
                            }
                        }
                    }
                    // Length pattern, repeated for most string fields. A cell longer than the
                    // limit raises a warning. Ignore truncates it to the limit with Substring,
                    // while Abort and the ignore-all path keep the full text. For Salutation the
                    // limit is 15: an 18-character value becomes its first 15 characters on Ignore
                    // but stays 18 characters long after Abort.
                    if (dt.Columns.Contains("Salutation") && drBill["Salutation"].ToString() != string.Empty)
                    {
                        // Length counts UTF-16 code units, so a value exactly 15 long passes
                        // without a warning; only 16 or more triggers one.
                        if (drBill["Salutation"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Salutation" + " (" + drBill["Salutation"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Salutation = drBill["Salutation"].ToString().Substring(0, 15);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // Unlike Ignore just above, Abort stores the whole value, so a
                                    // salutation accepted this way can be longer than 15
                                    // characters.
                                    isIgnoreAll = true;
                                    empEntry.Salutation = drBill["Salutation"].ToString();
                                }
                            }
                            else
                                empEntry.Salutation = drBill["Salutation"].ToString();

                        }

                        else
                            empEntry.Salutation = drBill["Salutation"].ToString();

                    }
                    // FirstName has a limit of 25. A 30-character name is cut to its first 25
                    // characters on Ignore, and kept whole after Abort or when isIgnoreAll is
                    // already set.
                    if (dt.Columns.Contains("FirstName") && drBill["FirstName"].ToString() != string.Empty)
                    {
                        if (drBill["FirstName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This FirstName" + " (" + drBill["FirstName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                // A Cancel here drops the row even though IsActive and Salutation
                                // may already have been accepted, because empEntry is discarded
                                // with the skipped iteration.
                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.FirstName = drBill["FirstName"].ToString().Substring(0, 25);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.FirstName = drBill["FirstName"].ToString();
                                }
                            }
                            else
                                empEntry.FirstName = drBill["FirstName"].ToString();

                        }

                        else
                            empEntry.FirstName = drBill["FirstName"].ToString();

                    }
                    // MiddleName allows only 5 characters, the tightest limit among the name
                    // fields. A 9-character middle name stores only its first 5 characters on
                    // Ignore.
                    if (dt.Columns.Contains("MiddleName") && drBill["MiddleName"].ToString() != string.Empty)
                    {
                        if (drBill["MiddleName"].ToString().Length > 5)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This MiddleName" + " (" + drBill["MiddleName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.MiddleName = drBill["MiddleName"].ToString().Substring(0, 5);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // After Abort the full middle name is kept, so later rows with
                                    // long middle names are also kept whole without any dialog.
                                    isIgnoreAll = true;
                                    empEntry.MiddleName = drBill["MiddleName"].ToString();
                                }
                            }
                            else
                                empEntry.MiddleName = drBill["MiddleName"].ToString();

                        }

                        else
                            empEntry.MiddleName = drBill["MiddleName"].ToString();

                    }
                    // LastName shares FirstName's limit of 25. A cell of exactly 25 characters is
                    // stored unchanged, and 26 or more triggers the warning.
                    if (dt.Columns.Contains("LastName") && drBill["LastName"].ToString() != string.Empty)
                    {
                        if (drBill["LastName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This LastName" + " (" + drBill["LastName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.LastName = drBill["LastName"].ToString().Substring(0, 25);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.LastName = drBill["LastName"].ToString();
                                }
                            }
                            else
                                empEntry.LastName = drBill["LastName"].ToString();


                        }

                        else
                            empEntry.LastName = drBill["LastName"].ToString();

                    }
                    // Collects up to five address parts for this row. It is attached to the entry
                    // only after all five are checked, so a Cancel on a later part drops the
                    // earlier parts along with the row.
                    EmployeeAddress address = new EmployeeAddress();
                    // Addr1 has a limit of 41: a 50-character line is stored as its first 41
                    // characters on Ignore.
                    if (dt.Columns.Contains("EmployeeAddr1") && drBill["EmployeeAddr1"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeeAddr1"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Employee Add1" + " (" + drBill["EmployeeAddr1"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                // address is local to this iteration, so the continue on Cancel
                                // discards it together with the row's entry.
                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    address.Addr1 = drBill["EmployeeAddr1"].ToString().Substring(0, 41);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    address.Addr1 = drBill["EmployeeAddr1"].ToString();


                                }
                            }
                            else
                                address.Addr1 = drBill["EmployeeAddr1"].ToString();
                        }

                        else
                            address.Addr1 = drBill["EmployeeAddr1"].ToString();

                    }
                    // Addr2 follows Addr1 with the same 41-character limit and writes to
                    // address.Addr2.
                    if (dt.Columns.Contains("EmployeeAddr2") && drBill["EmployeeAddr2"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeeAddr2"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Employee Add2" + " (" + drBill["EmployeeAddr2"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    address.Addr2 = drBill["EmployeeAddr2"].ToString().Substring(0, 41);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    address.Addr2 = drBill["EmployeeAddr2"].ToString();


                                }
                            }
                            else
                                address.Addr2 = drBill["EmployeeAddr2"].ToString();

                        }

                        else
                            address.Addr2 = drBill["EmployeeAddr2"].ToString();

                    }
                    // City uses the QBLengthConstants.MAXLENGTH_31 constant both for the test and
                    // for the Substring length. Changing that constant moves both together.
                    if (dt.Columns.Contains("EmployeeCity") && drBill["EmployeeCity"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeeCity"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Employee City" + " (" + drBill["EmployeeCity"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    address.City = drBill["EmployeeCity"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    address.City = drBill["EmployeeCity"].ToString();


                                }
                            }
                            else
                                address.City = drBill["EmployeeCity"].ToString();

                        }

                        else
                            address.City = drBill["EmployeeCity"].ToString();

                    }
                    // State also uses a single constant, QBLengthConstants.MAXLENGTH_21, for both
                    // the check and the truncation.
                    if (dt.Columns.Contains("EmployeeState") && drBill["EmployeeState"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeeState"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Employee State" + " (" + drBill["EmployeeState"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    address.State = drBill["EmployeeState"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    address.State = drBill["EmployeeState"].ToString();


                                }
                            }
                            else
                                address.State = drBill["EmployeeState"].ToString();

                        }

                        else
                            address.State = drBill["EmployeeState"].ToString();

                    }
                    // PostalCode allows 13 characters, and only the length is checked. A
                    // 15-character value is cut to 13 on Ignore whatever its content.
                    if (dt.Columns.Contains("EmployeePostalCode") && drBill["EmployeePostalCode"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeePostalCode"].ToString().Length > 13)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Employee Postal Code" + " (" + drBill["EmployeePostalCode"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    address.PostalCode = drBill["EmployeePostalCode"].ToString().Substring(0, 13);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    address.PostalCode = drBill["EmployeePostalCode"].ToString();


                                }
                            }
                            else
                                address.PostalCode = drBill["EmployeePostalCode"].ToString();

                        }

                        else
                            address.PostalCode = drBill["EmployeePostalCode"].ToString();

                    }
                    // The address is added only when at least one of its five parts is non-null. A
                    // row with no address columns, or only empty address cells, adds none. A
                    // single filled part, such as State alone, is enough to attach it.
                    if (address.Addr1 != null || address.Addr2 != null || address.City != null || address.PostalCode != null || address.State != null)
                        empEntry.EmployeeAddress.Add(address);
                    // PrintAs shares the 41-character limit of the address lines and is stored on
                    // the entry itself.
                    if (dt.Columns.Contains("PrintAs") && drBill["PrintAs"].ToString() != string.Empty)
                    {
                        if (drBill["PrintAs"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This PrintAs" + " (" + drBill["PrintAs"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.PrintAs = drBill["PrintAs"].ToString().Substring(0, 41);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.PrintAs = drBill["PrintAs"].ToString();
                                }
                            }
                            else
                                empEntry.PrintAs = drBill["PrintAs"].ToString();

                        }

                        else
                            empEntry.PrintAs = drBill["PrintAs"].ToString();

                    }
                    // Phone and the next phone-like fields (Mobile, Pager, AltPhone and Fax) all
                    // use QBLengthConstants.MAXLENGTH_21. Only the length is checked, not which
                    // characters are used.
                    if (dt.Columns.Contains("Phone") && drBill["Phone"].ToString() != string.Empty)
                    {
                        if (drBill["Phone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Phone" + " (" + drBill["Phone"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                // Cancel on an over-long phone drops the row even if every field
                                // before it was valid, since nothing from the row has been added
                                // to Coll yet.
                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Phone = drBill["Phone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Phone = drBill["Phone"].ToString();
                                }
                            }
                            else
                                empEntry.Phone = drBill["Phone"].ToString();

                        }

                        else
                            empEntry.Phone = drBill["Phone"].ToString();

                    }
                    // Mobile follows the Phone rules exactly, including truncation to MAXLENGTH_21
                    // on Ignore.
                    if (dt.Columns.Contains("Mobile") && drBill["Mobile"].ToString() != string.Empty)
                    {
                        if (drBill["Mobile"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Mobile" + " (" + drBill["Mobile"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Mobile = drBill["Mobile"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Mobile = drBill["Mobile"].ToString();
                                }
                            }
                            else
                                empEntry.Mobile = drBill["Mobile"].ToString();

                        }

                        else
                            empEntry.Mobile = drBill["Mobile"].ToString();

                    }
                    // Pager follows the same rules as Phone, with the same MAXLENGTH_21 limit.
                    if (dt.Columns.Contains("Pager") && drBill["Pager"].ToString() != string.Empty)
                    {
                        if (drBill["Pager"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Pager" + " (" + drBill["Pager"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Pager = drBill["Pager"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Pager = drBill["Pager"].ToString();
                                }
                            }
                            else
                                empEntry.Pager = drBill["Pager"].ToString();

                        }

                        else
                            empEntry.Pager = drBill["Pager"].ToString();

                    }
                    // PagerPIN allows 10 characters: a 12-character PIN keeps its first 10
                    // characters on Ignore.
                    if (dt.Columns.Contains("PagerPIN") && drBill["PagerPIN"].ToString() != string.Empty)
                    {
                        if (drBill["PagerPIN"].ToString().Length > 10)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This PagerPIN" + " (" + drBill["PagerPIN"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.PagerPIN = drBill["PagerPIN"].ToString().Substring(0, 10);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.PagerPIN = drBill["PagerPIN"].ToString();


                                }
                            }
                            else
                                empEntry.PagerPIN = drBill["PagerPIN"].ToString();

                        }

                        else
                            empEntry.PagerPIN = drBill["PagerPIN"].ToString();

                    }
                    // AltPhone follows the Phone rules, with the same MAXLENGTH_21 limit and
                    // truncation.
                    if (dt.Columns.Contains("AltPhone") && drBill["AltPhone"].ToString() != string.Empty)
                    {
                        if (drBill["AltPhone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This AltPhone" + " (" + drBill["AltPhone"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.AltPhone = drBill["AltPhone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.AltPhone = drBill["AltPhone"].ToString();
                                }
                            }
                            else
                                empEntry.AltPhone = drBill["AltPhone"].ToString();

                        }

                        else
                            empEntry.AltPhone = drBill["AltPhone"].ToString();

                    }
                    // Fax follows the Phone rules, with the same MAXLENGTH_21 limit and
                    // truncation.
                    if (dt.Columns.Contains("Fax") && drBill["Fax"].ToString() != string.Empty)
                    {
                        if (drBill["Fax"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Fax" + " (" + drBill["Fax"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Fax = drBill["Fax"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Fax = drBill["Fax"].ToString();
                                }
                            }
                            else
                                empEntry.Fax = drBill["Fax"].ToString();

                        }

                        else
                            empEntry.Fax = drBill["Fax"].ToString();

                    }
                    // SSN allows 15 characters and is checked only for length. No check is made on
                    // digits or pattern, so any text of 15 characters or fewer is stored
                    // unchanged.
                    if (dt.Columns.Contains("SSN") && drBill["SSN"].ToString() != string.Empty)
                    {
                        if (drBill["SSN"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This SSN" + " (" + drBill["SSN"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.SSN = drBill["SSN"].ToString().Substring(0, 15);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.SSN = drBill["SSN"].ToString();
                                }
                            }
                            else
                                empEntry.SSN = drBill["SSN"].ToString();

                        }

                        else
                            empEntry.SSN = drBill["SSN"].ToString();

                    }
                    // Email allows up to 1023 characters. An over-long value is placed in full
                    // inside the warning text before the user chooses an answer.
                    if (dt.Columns.Contains("Email") && drBill["Email"].ToString() != string.Empty)
                    {
                        if (drBill["Email"].ToString().Length > 1023)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Email" + " (" + drBill["Email"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Email = drBill["Email"].ToString().Substring(0, 1023);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Email = drBill["Email"].ToString();
                                }
                            }
                            else
                                empEntry.Email = drBill["Email"].ToString();

                        }

                        else
                            empEntry.Email = drBill["Email"].ToString();

                    }
                    // Enum pattern, used for EmployeeType and later enum columns. Enum.Parse
                    // ignores case, so any casing of a member name is stored in its declared
                    // casing. It also accepts integer text, which prints as the matching member's
                    // name, or as the number when no member has that value. Parse failures fall
                    // back to the raw text without a dialog, even when isIgnoreAll is false.
                    if (dt.Columns.Contains("EmployeeType") && drBill["EmployeeType"].ToString() != string.Empty)
                    {

                        try
                        {
                            empEntry.EmployeeType = Convert.ToString((EmployeeType)Enum.Parse(typeof(EmployeeType), drBill["EmployeeType"].ToString(), true));
                        }
                        catch
                        {
                            empEntry.EmployeeType = drBill["EmployeeType"].ToString();
                        }
                    }
                    // Gender follows the same parse-or-keep rule with the Gender enum. Unlike the
                    // length checks, a bad value here never raises a warning.
                    if (dt.Columns.Contains("Gender") && drBill["Gender"].ToString() != string.Empty)
                    {

                        try
                        {
                            empEntry.Gender = Convert.ToString((Gender)Enum.Parse(typeof(Gender), drBill["Gender"].ToString(), true));
                        }
                        catch
                        {
                            empEntry.Gender = drBill["Gender"].ToString();
                        }
                    }
                    // Date pattern, shared by every date column. DateTime.TryParse with the
                    // current culture is tried first, then ParseExact with "dd/MM/yyyy" in the
                    // invariant culture. Either success stores the date as "yyyy-MM-dd". Text
                    // matching neither raises a warning, and Ignore, Abort or ignore-all keep the
                    // text unchanged.
                    if (dt.Columns.Contains("HiredDate") && drBill["HiredDate"].ToString() != string.Empty)
                    {
                        ErrMsg = drBill["HiredDate"].ToString();
                        // Under a month-first culture, a day-first value whose day is above 12
                        // fails here and is rescued by the exact format. A day of 12 or less is
                        // instead read month-first by this TryParse.
                        if (!DateTime.TryParse(ErrMsg, out EntryDateTime))
                        {
                            DateTime Result = new DateTime();
                            bool success = false;
                            try
                            {
                                // ParseExact needs slash-separated parts with two-digit day and
                                // month, so text with a single-digit day or month fails and leads
                                // to the warning.
                                Result = DateTime.ParseExact(ErrMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                success = true;
                            }
                            catch
                            {
                                success = false;
                            }
                            // success stays false only when ParseExact threw, which is the one
                            // path that reaches the dialog for this field.
                            if (success == false)
                            {
                                if (!isIgnoreAll)
                                {
                                    string Msg = "This HiredDate" + " (" + ErrMsg +
                                        ") is not valid for this mapping." + "If you press cancel this record " +
                                        "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                    if (Convert.ToString(result) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        empEntry.HiredDate = ErrMsg;
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        empEntry.HiredDate = ErrMsg;
                                    }
                                }
                                else
                                    empEntry.HiredDate = ErrMsg;

                            }
                            else
                            {
                                // The exact-format result is written year first, whatever order
                                // the input used.
                                EntryDateTime = Result;
                                empEntry.HiredDate = Result.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            // Convert.ToDateTime and DateTime.Parse re-read, with the current
                            // culture, the same text that TryParse just accepted. They yield the
                            // same date, and the stored string is its "yyyy-MM-dd" form with any
                            // time of day dropped.
                            EntryDateTime = Convert.ToDateTime(ErrMsg);
                            empEntry.HiredDate = DateTime.Parse(ErrMsg).ToString("yyyy-MM-dd");
                        }
                    }
                    // ReleasedDate follows the HiredDate rules and reuses ErrMsg and
                    // EntryDateTime, overwriting whatever the hired date left there.
                    if (dt.Columns.Contains("ReleasedDate") && drBill["ReleasedDate"].ToString() != string.Empty)
                    {
                        ErrMsg = drBill["ReleasedDate"].ToString();
                        if (!DateTime.TryParse(ErrMsg, out EntryDateTime))
                        {
                            DateTime Result = new DateTime();
                            bool success = false;
                            try
                            {
                                Result = DateTime.ParseExact(ErrMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                success = true;
                            }
                            catch
                            {
                                success = false;
                            }
                            if (success == false)
                            {

                                if (!isIgnoreAll)
                                {
                                    string Msg = "This ReleasedDate" + " (" + ErrMsg +
                                        ") is not valid for this mapping." + "If you press cancel this record " +
                                        "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                    // No here returns null even though this row and all earlier
                                    // rows were otherwise complete; none of them reach the caller.
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        empEntry.ReleasedDate = ErrMsg;
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        empEntry.ReleasedDate = ErrMsg;
                                    }
                                }
                                else
                                    empEntry.ReleasedDate = ErrMsg;

                            }
                            else
                            {
                                EntryDateTime = Result;
                                empEntry.ReleasedDate = Result.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            EntryDateTime = Convert.ToDateTime(ErrMsg);
                            empEntry.ReleasedDate = DateTime.Parse(ErrMsg).ToString("yyyy-MM-dd");
                        }
                    }
                    // BirthDate follows the same two-step date parsing. A warning appears only
                    // when both the culture parse and the exact format fail.
                    if (dt.Columns.Contains("BirthDate") && drBill["BirthDate"].ToString() != string.Empty)
                    {
                        ErrMsg = drBill["BirthDate"].ToString();
                        if (!DateTime.TryParse(ErrMsg, out EntryDateTime))
                        {
                            DateTime Result = new DateTime();
                            bool success = false;
                            try
                            {
                                Result = DateTime.ParseExact(ErrMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                success = true;
                            }
                            catch
                            {
                                success = false;
                            }
                            if (success == false)
                            {
                                if (!isIgnoreAll)
                                {
                                    string Msg = "This BirthDate" + " (" + ErrMsg +
                                        ") is not valid for this mapping." + "If you press cancel this record " +
                                        "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                    if (Convert.ToString(result) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        empEntry.BirthDate = ErrMsg;
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        empEntry.BirthDate = ErrMsg;
                                    }
                                }
                                else
                                    empEntry.BirthDate = ErrMsg;

                            }
                            else
                            {
                                EntryDateTime = Result;
                                empEntry.BirthDate = Result.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            EntryDateTime = Convert.ToDateTime(ErrMsg);
                            empEntry.BirthDate = DateTime.Parse(ErrMsg).ToString("yyyy-MM-dd");
                        }
                    }
                    // AccountNumber allows 99 characters and is cut to its first 99 on Ignore.
                    if (dt.Columns.Contains("AccountNumber") && drBill["AccountNumber"].ToString() != string.Empty)
                    {
                        if (drBill["AccountNumber"].ToString().Length > 99)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Account Number" + " (" + drBill["AccountNumber"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.AccountNumber = drBill["AccountNumber"].ToString().Substring(0, 99);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.AccountNumber = drBill["AccountNumber"].ToString();
                                }
                            }
                            else
                                empEntry.AccountNumber = drBill["AccountNumber"].ToString();

                        }

                        else
                            empEntry.AccountNumber = drBill["AccountNumber"].ToString();

                    }
                    // Notes allows 4095 characters, the largest limit in this method. An over-long
                    // note is placed whole into the warning text.
                    if (dt.Columns.Contains("Notes") && drBill["Notes"].ToString() != string.Empty)
                    {
                        if (drBill["Notes"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This Notes" + " (" + drBill["Notes"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    empEntry.Notes = drBill["Notes"].ToString().Substring(0, 4095);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    empEntry.Notes = drBill["Notes"].ToString();
                                }
                            }
                            else
                                empEntry.Notes = drBill["Notes"].ToString();

                        }

                        else
                            empEntry.Notes = drBill["Notes"].ToString();

                    }
                    // Reference pattern for BillingRateFullName: the name is stored by wrapping
                    // the cell text in a new BillingRateRef, and the MAXLENGTH_31 limit applies to
                    // the text. Within the limit, the ref is always built from the full text.
                    if (dt.Columns.Contains("BillingRateFullName") && drBill["BillingRateFullName"].ToString() != string.Empty)
                    {
                        if (drBill["BillingRateFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This BillingRateRef FullName " + " (" + drBill["BillingRateFullName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // Ignore first builds the ref from the whole name. When the
                                    // ref's FullName comes back non-null, it replaces the ref with
                                    // one built from the first MAXLENGTH_31 characters.
                                    empEntry.BillingRateRef = new BillingRateRef(drBill["BillingRateFullName"].ToString());
                                    if (empEntry.BillingRateRef.FullName == null)
                                        empEntry.BillingRateRef.FullName = null;
                                    else
                                        empEntry.BillingRateRef = new BillingRateRef(drBill["BillingRateFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // Abort stores a ref holding the full, over-long name, and so
                                    // does the ignore-all branch below.
                                    isIgnoreAll = true;
                                    empEntry.BillingRateRef = new BillingRateRef(drBill["BillingRateFullName"].ToString());
                                    if (empEntry.BillingRateRef.FullName == null)
                                        empEntry.BillingRateRef.FullName = null;
                                }
                            }
                            else
                            {
                                empEntry.BillingRateRef = new BillingRateRef(drBill["BillingRateFullName"].ToString());
                                if (empEntry.BillingRateRef.FullName == null)
                                    empEntry.BillingRateRef.FullName = null;
                            }
                        }

                        else
                        {
                            empEntry.BillingRateRef = new BillingRateRef(drBill["BillingRateFullName"].ToString());
                            if (empEntry.BillingRateRef.FullName == null)
                                empEntry.BillingRateRef.FullName = null;
                        }
                    }
                    // Payroll block for this row. Its simple fields are set first, then the
                    // earnings, sick-hours and vacation-hours objects are built and added to its
                    // collections, and finally the block is attached to the entry.
                    EmployeePayrollInfo pr = new EmployeePayrollInfo();
                    // PayPeriod uses the enum parse-or-keep rule with the PayPeriod enum, so an
                    // unknown period is stored as typed without a warning.
                    if (dt.Columns.Contains("EmployeePayrollPayPeriod") && drBill["EmployeePayrollPayPeriod"].ToString() != string.Empty)
                    {

                        try
                        {
                            pr.PayPeriod = Convert.ToString((PayPeriod)Enum.Parse(typeof(PayPeriod), drBill["EmployeePayrollPayPeriod"].ToString(), true));
                        }
                        catch
                        {
                            pr.PayPeriod = drBill["EmployeePayrollPayPeriod"].ToString();
                        }
                    }
                    // Class reference names may be 159 characters long, more than the other
                    // reference fields allow. Ignore wraps the first 159 characters in a new
                    // ClassRef.
                    if (dt.Columns.Contains("EmployeePayrollClassFullName") && drBill["EmployeePayrollClassFullName"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeePayrollClassFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollInfo ClassRef FullName " + " (" + drBill["EmployeePayrollClassFullName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    pr.ClassRef = new ClassRef(drBill["EmployeePayrollClassFullName"].ToString());
                                    if (pr.ClassRef.FullName == null)
                                        pr.ClassRef.FullName = null;
                                    else
                                        pr.ClassRef = new ClassRef(drBill["EmployeePayrollClassFullName"].ToString().Substring(0, 159));
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    pr.ClassRef = new ClassRef(drBill["EmployeePayrollClassFullName"].ToString());
                                    if (pr.ClassRef.FullName == null)
                                        pr.ClassRef.FullName = null;
                                }
                            }
                            else
                            {
                                pr.ClassRef = new ClassRef(drBill["EmployeePayrollClassFullName"].ToString());
                                if (pr.ClassRef.FullName == null)
                                    pr.ClassRef.FullName = null;
                            }
                        }

                        else
                        {
                            pr.ClassRef = new ClassRef(drBill["EmployeePayrollClassFullName"].ToString());
                            if (pr.ClassRef.FullName == null)
                                pr.ClassRef.FullName = null;
                        }
                    }
                    // ClearEarnings uses the boolean rules described for IsActive, but writes to
                    // the payroll block instead of the entry.
                    if (dt.Columns.Contains("EmployeePayrollClearEarnings"))
                    {
                        if (drBill["EmployeePayrollClearEarnings"].ToString() != "<None>" && drBill["EmployeePayrollClearEarnings"].ToString() != string.Empty)
                        {

                            int res1 = 0;

                            if (int.TryParse(drBill["EmployeePayrollClearEarnings"].ToString(), out res1))
                                pr.ClearEarnings = Convert.ToInt32(drBill["EmployeePayrollClearEarnings"].ToString()) > 0 ? "true" : "false";
                            else
                            {
                                string MsgBoxEntry1 = string.Empty;
                                if (drBill["EmployeePayrollClearEarnings"].ToString().ToLower() == "true")
                                    pr.ClearEarnings = drBill["EmployeePayrollClearEarnings"].ToString().ToLower();

                                else if (drBill["EmployeePayrollClearEarnings"].ToString().ToLower() == "false")
                                    pr.ClearEarnings = drBill["EmployeePayrollClearEarnings"].ToString().ToLower();

                                else
                                    MsgBoxEntry1 = "invalid";

                                // An invalid ClearEarnings text such as "yes" raises a warning.
                                // Cancel drops the row, No ends the import, and Ignore or Abort
                                // store "yes" as given.
                                if (MsgBoxEntry1 != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string Msg = "This EmployeePayrollInfo ClearEarnings" + " (" + drBill["EmployeePayrollClearEarnings"].ToString() +
                                            ") is invalid for this mapping." + "If you press cancel this record " +
                                            "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result;
                                        result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;

                                        else if (Convert.ToString(result) == "Ignore")
                                            pr.ClearEarnings = drBill["EmployeePayrollClearEarnings"].ToString();

                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pr.ClearEarnings = drBill["EmployeePayrollClearEarnings"].ToString();
                                        }
                                    }
                                    else
                                        pr.ClearEarnings = drBill["EmployeePayrollClearEarnings"].ToString();
                                }
                            }
                        }
                    }
                    // At most one Earnings line is built per row, from three columns. It is added
                    // to the payroll block only if one of them was set.
                    Earnings er = new Earnings();
                    // PayrollItemWageFullName uses the reference pattern with the MAXLENGTH_31
                    // limit, wrapping the name in a PayrollItemWageRef.
                    if (dt.Columns.Contains("EmployeePayrollEarningsPayrollItemWageFullName") && drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollInfo Earnings PayrollItemWageRef FullName " + " (" + drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    er.PayrollItemWageRef = new PayrollItemWageRef(drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString());
                                    if (er.PayrollItemWageRef.FullName == null)
                                        er.PayrollItemWageRef.FullName = null;
                                    else
                                        er.PayrollItemWageRef = new PayrollItemWageRef(drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    er.PayrollItemWageRef = new PayrollItemWageRef(drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString());
                                    if (er.PayrollItemWageRef.FullName == null)
                                        er.PayrollItemWageRef.FullName = null;
                                }
                            }
                            else
                            {
                                er.PayrollItemWageRef = new PayrollItemWageRef(drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString());
                                if (er.PayrollItemWageRef.FullName == null)
                                    er.PayrollItemWageRef.FullName = null;
                            }
                        }

                        else
                        {
                            er.PayrollItemWageRef = new PayrollItemWageRef(drBill["EmployeePayrollEarningsPayrollItemWageFullName"].ToString());
                            if (er.PayrollItemWageRef.FullName == null)
                                er.PayrollItemWageRef.FullName = null;
                        }
                    }
                    // Rate is checked as a number rather than by length: decimal.TryParse with the
                    // current culture must accept it.
                    if (dt.Columns.Contains("EmployeePayrollEarningsRate") && drBill["EmployeePayrollEarningsRate"].ToString() != string.Empty)
                    {

                        // Accepted rates are re-read as double and formatted with the pattern
                        // 00000000.000000 in the current culture. "12.5" becomes
                        // "00000012.500000", and "123456789" keeps all nine integer digits as
                        // "123456789.000000". The decimal separator follows the culture.
                        decimal res2 = 0;
                        // A rejected rate, for example text with letters, raises a warning.
                        // Ignore, Abort or ignore-all store the text exactly as typed, with no
                        // padding.
                        if (!decimal.TryParse(drBill["EmployeePayrollEarningsRate"].ToString(), out res2))
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollInfo Earnings Rate ( " + drBill["EmployeePayrollEarningsRate"].ToString() +
                                    " ) is not valid for quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    er.Rate = drBill["EmployeePayrollEarningsRate"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    er.Rate = drBill["EmployeePayrollEarningsRate"].ToString();
                                }
                            }
                            else
                                er.Rate = drBill["EmployeePayrollEarningsRate"].ToString();

                        }
                        else
                            er.Rate = String.Format("{0:00000000.000000}", Convert.ToDouble(drBill["EmployeePayrollEarningsRate"].ToString()));
                    }
                    // RatePercent is only length-checked against 15 characters. It is not parsed
                    // as a number, so non-numeric text of 15 characters or fewer passes unchanged.
                    if (dt.Columns.Contains("EmployeePayrollEarningsRatePercent") && drBill["EmployeePayrollEarningsRatePercent"].ToString() != string.Empty)
                    {
                        if (drBill["EmployeePayrollEarningsRatePercent"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollInfo Earnings RatePercent" + " (" + drBill["EmployeePayrollEarningsRatePercent"].ToString() +
                                    ") is exceeded maximum length of quickbooks ." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    er.RatePercent = drBill["EmployeePayrollEarningsRatePercent"].ToString().Substring(0, 15);
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    er.RatePercent = drBill["EmployeePayrollEarningsRatePercent"].ToString();
                                }
                            }
                            else
                                er.RatePercent = drBill["EmployeePayrollEarningsRatePercent"].ToString();

                        }

                        else
                            er.RatePercent = drBill["EmployeePayrollEarningsRatePercent"].ToString();

                    }
                    // IsUsingTimeDataToCreatePaychecks follows the boolean rules. It stores "true"
                    // or "false", or the raw text after a warning.
                    if (dt.Columns.Contains("EmployeePayrollIsUsingTimeDataToCreatePaychecks"))
                    {
                        if (drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString() != "<None>" && drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString() != string.Empty)
                        {

                            int res3 = 0;

                            if (int.TryParse(drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString(), out res3))
                                pr.IsUsingTimeDataToCreatePaychecks = Convert.ToInt32(drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString()) > 0 ? "true" : "false";
                            else
                            {
                                string MsgBoxEntry3 = string.Empty;
                                if (drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString().ToLower() == "true")
                                    pr.IsUsingTimeDataToCreatePaychecks = drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString().ToLower();

                                else if (drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString().ToLower() == "false")
                                    pr.IsUsingTimeDataToCreatePaychecks = drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString().ToLower();

                                else
                                    MsgBoxEntry3 = "invalid";

                                if (MsgBoxEntry3 != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string Msg = "This EmployeePayrollInfo IsUsingTimeDataToCreatePaychecks" + " (" + drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString() +
                                            ") is invalid for this mapping." + "If you press cancel this record " +
                                            "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result;
                                        result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;

                                        else if (Convert.ToString(result) == "Ignore")
                                            pr.IsUsingTimeDataToCreatePaychecks = drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString();

                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pr.IsUsingTimeDataToCreatePaychecks = drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString();
                                        }
                                    }
                                    else
                                        pr.IsUsingTimeDataToCreatePaychecks = drBill["EmployeePayrollIsUsingTimeDataToCreatePaychecks"].ToString();
                                }
                            }
                        }
                    }
                    // UseTimeDataToCreatePaychecks follows the enum parse-or-keep rule with its
                    // same-named enum.
                    if (dt.Columns.Contains("EmployeePayrollUseTimeDataToCreatePaychecks") && drBill["EmployeePayrollUseTimeDataToCreatePaychecks"].ToString() != string.Empty)
                    {

                        try
                        {
                            pr.UseTimeDataToCreatePaychecks = Convert.ToString((UseTimeDataToCreatePaychecks)Enum.Parse(typeof(UseTimeDataToCreatePaychecks), drBill["EmployeePayrollUseTimeDataToCreatePaychecks"].ToString(), true));
                        }
                        catch
                        {
                            pr.UseTimeDataToCreatePaychecks = drBill["EmployeePayrollUseTimeDataToCreatePaychecks"].ToString();
                        }
                    }
                    // Earnings is added only when the wage ref, rate or rate percent was set. A
                    // row with none of those columns adds no earnings line.
                    if (er.PayrollItemWageRef != null || er.Rate != null || er.RatePercent != null)
                        pr.Earnings.Add(er);
                    // Sick-hours group for this row. It is filled from seven columns and added to
                    // the payroll block only if any of its fields was set.
                    SickHours sr = new SickHours();
                    // Duration conversion, repeated for each hours column. Text that
                    // DateTime.TryParse accepts is read as a time of day and written as PT
                    // followed by hours, minutes and seconds, so "8:30" becomes "PT08H30M00S".
                    // Rejected text that already contains "PT" is kept as is. Otherwise it is
                    // split on ":" or, when there is no colon, on ".", and the first two or three
                    // pieces become H, M and S.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursHoursAvailable") && drBill["EmployeePayrollSickHoursHoursAvailable"].ToString() != string.Empty)
                    {
                        // Holds the raw text once TryParse has rejected it, or the HH:mm:ss form
                        // when TryParse succeeded. The catch shows this text in its message, so
                        // the message shows an empty value when the failure came before either
                        // assignment.
                        string lRemSt = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            // Hours of 24 or more cannot be a time of day, so "40:00" fails here
                            // and goes to the splitting branch, which turns it into "PT40H00M".
                            if (!DateTime.TryParse(drBill["EmployeePayrollSickHoursHoursAvailable"].ToString(), out EntryDateTime1))
                            {
                                lRemSt = drBill["EmployeePayrollSickHoursHoursAvailable"].ToString();
                                // Contains matches "PT" anywhere in the text and is
                                // case-sensitive. Such values are stored exactly as typed with no
                                // further checks.
                                if (lRemSt.Contains("PT"))
                                    sr.HoursAvailable = lRemSt;
                                else
                                {
                                    string lRemSt1 = "PT";
                                    // Colon text is split first. Text with neither a colon nor a
                                    // dot, such as "40", is stored unchanged by the final else.
                                    if (lRemSt.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt.Split(':');
                                        // Two pieces give hours and minutes only. Three or more
                                        // use the first three as hours, minutes and seconds, and
                                        // any pieces beyond the third are dropped, so "1:2:3:4"
                                        // would become "PT1H2M3S" if it reached this point.
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt1 = lRemSt1 + lRemStColl[0].ToString() + "H";
                                            lRemSt1 = lRemSt1 + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt1 = lRemSt1 + lRemStColl[0].ToString() + "H";
                                            lRemSt1 = lRemSt1 + lRemStColl[1].ToString() + "M";
                                            lRemSt1 = lRemSt1 + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursAvailable = lRemSt1;
                                    }
                                    else if (lRemSt.Contains("."))
                                    {
                                        // The dot branch splits the same way. Text like "7.45"
                                        // that reaches it becomes "PT7H45M": the part after the
                                        // dot is read as minutes, not as a fraction of an hour.
                                        string[] lRemStColl = lRemSt.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt1 = lRemSt1 + lRemStColl[0].ToString() + "H";
                                            lRemSt1 = lRemSt1 + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt1 = lRemSt1 + lRemStColl[0].ToString() + "H";
                                            lRemSt1 = lRemSt1 + lRemStColl[1].ToString() + "M";
                                            lRemSt1 = lRemSt1 + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursAvailable = lRemSt1;
                                    }
                                    else
                                        sr.HoursAvailable = lRemSt;
                                }
                            }
                            else
                            {
                                // Only the time of day survives this path: a parsed value's date
                                // is discarded, and the hours always come out as two digits from
                                // 00 to 23.
                                lRemSt = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt1 = "PT";
                                string[] lRemStColl = lRemSt.Split(':');
                                lRemSt1 = lRemSt1 + lRemStColl[0].ToString() + "H";
                                lRemSt1 = lRemSt1 + lRemStColl[1].ToString() + "M";
                                lRemSt1 = lRemSt1 + lRemStColl[2].ToString() + "S";
                                sr.HoursAvailable = lRemSt1;
                            }
                        }
                        catch
                        {
                            // Reached when anything in the conversion throws. The usual warning
                            // answers apply, and Ignore or Abort store the original cell text, not
                            // the partly built string.
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollSickHoursHoursAvailable" + " (" + lRemSt +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    sr.HoursAvailable = drBill["EmployeePayrollSickHoursHoursAvailable"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    sr.HoursAvailable = drBill["EmployeePayrollSickHoursHoursAvailable"].ToString();
                                }
                            }
                            else
                                sr.HoursAvailable = drBill["EmployeePayrollSickHoursHoursAvailable"].ToString();
                        }
                    }
                    // The sick-hours AccrualPeriod uses the enum parse-or-keep rule with the
                    // AccrualPeriod enum, which the vacation group uses as well.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursAccrualPeriod") && drBill["EmployeePayrollSickHoursAccrualPeriod"].ToString() != string.Empty)
                    {

                        try
                        {
                            sr.AccrualPeriod = Convert.ToString((AccrualPeriod)Enum.Parse(typeof(AccrualPeriod), drBill["EmployeePayrollSickHoursAccrualPeriod"].ToString(), true));
                        }
                        catch
                        {
                            sr.AccrualPeriod = drBill["EmployeePayrollSickHoursAccrualPeriod"].ToString();
                        }
                    }
                    // HoursAccrued repeats the duration conversion, but the names are swapped:
                    // lRemSt1 holds the cell text and lRemSt holds the PT string being built.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursHoursAccrued") && drBill["EmployeePayrollSickHoursHoursAccrued"].ToString() != string.Empty)
                    {
                        string lRemSt1 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollSickHoursHoursAccrued"].ToString(), out EntryDateTime1))
                            {
                                lRemSt1 = drBill["EmployeePayrollSickHoursHoursAccrued"].ToString();
                                if (lRemSt1.Contains("PT"))
                                    sr.HoursAccrued = lRemSt1;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt1.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt1.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursAccrued = lRemSt;
                                    }
                                    else if (lRemSt1.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt1.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursAccrued = lRemSt;
                                    }
                                    else
                                        sr.HoursAccrued = lRemSt1;
                                }
                            }
                            else
                            {
                                lRemSt1 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt1.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                sr.HoursAccrued = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollSickHoursHoursAccrued" + " (" + lRemSt1 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    sr.HoursAccrued = drBill["EmployeePayrollSickHoursHoursAccrued"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    sr.HoursAccrued = drBill["EmployeePayrollSickHoursHoursAccrued"].ToString();
                                }
                            }
                            else
                                sr.HoursAccrued = drBill["EmployeePayrollSickHoursHoursAccrued"].ToString();
                        }
                    }
                    // MaximumHours uses the same duration conversion, with lRemSt2 holding the raw
                    // text that the warning message shows.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursMaximumHours") && drBill["EmployeePayrollSickHoursMaximumHours"].ToString() != string.Empty)
                    {
                        string lRemSt2 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollSickHoursMaximumHours"].ToString(), out EntryDateTime1))
                            {
                                lRemSt2 = drBill["EmployeePayrollSickHoursMaximumHours"].ToString();
                                if (lRemSt2.Contains("PT"))
                                    sr.MaximumHours = lRemSt2;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt2.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt2.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.MaximumHours = lRemSt;
                                    }
                                    else if (lRemSt2.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt2.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.MaximumHours = lRemSt;
                                    }
                                    else
                                        sr.MaximumHours = lRemSt2;
                                }
                            }
                            else
                            {
                                lRemSt2 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt2.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                sr.MaximumHours = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollSickHoursMaximumHours" + " (" + lRemSt2 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    sr.MaximumHours = drBill["EmployeePayrollSickHoursMaximumHours"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    sr.MaximumHours = drBill["EmployeePayrollSickHoursMaximumHours"].ToString();
                                }
                            }
                            else
                                sr.MaximumHours = drBill["EmployeePayrollSickHoursMaximumHours"].ToString();
                        }
                    }
                    // HoursUsed uses the same duration conversion, with lRemSt3 holding the raw
                    // text that the warning message shows.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursHoursUsed") && drBill["EmployeePayrollSickHoursHoursUsed"].ToString() != string.Empty)
                    {
                        string lRemSt3 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollSickHoursHoursUsed"].ToString(), out EntryDateTime1))
                            {
                                lRemSt3 = drBill["EmployeePayrollSickHoursHoursUsed"].ToString();
                                if (lRemSt3.Contains("PT"))
                                    sr.HoursUsed = lRemSt3;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt3.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt3.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursUsed = lRemSt;
                                    }
                                    else if (lRemSt3.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt3.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        sr.HoursUsed = lRemSt;
                                    }
                                    else
                                        sr.HoursUsed = lRemSt3;
                                }
                            }
                            else
                            {
                                lRemSt3 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt3.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                sr.HoursUsed = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollSickHoursHoursUsed" + " (" + lRemSt3 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    sr.HoursUsed = drBill["EmployeePayrollSickHoursHoursUsed"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    sr.HoursUsed = drBill["EmployeePayrollSickHoursHoursUsed"].ToString();
                                }
                            }
                            else
                                sr.HoursUsed = drBill["EmployeePayrollSickHoursHoursUsed"].ToString();
                        }
                    }
                    // The sick-hours reset flag follows the boolean rules shown for IsActive and
                    // is stored on the sick-hours group.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursIsResettingHoursEachNewYear"))
                    {
                        if (drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString() != "<None>" && drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString() != string.Empty)
                        {

                            int res4 = 0;

                            if (int.TryParse(drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString(), out res4))
                                sr.IsResettingHoursEachNewYear = Convert.ToInt32(drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString()) > 0 ? "true" : "false";
                            else
                            {
                                string MsgBoxEntry4 = string.Empty;
                                if (drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString().ToLower() == "true")
                                    sr.IsResettingHoursEachNewYear = drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString().ToLower();

                                else if (drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString().ToLower() == "false")
                                    sr.IsResettingHoursEachNewYear = drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString().ToLower();

                                else
                                    MsgBoxEntry4 = "invalid";

                                if (MsgBoxEntry4 != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string Msg = "This EmployeePayrollInfo SickHours IsResettingHoursEachNewYear" + " (" + drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString() +
                                            ") is invalid for this mapping." + "If you press cancel this record " +
                                            "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result;
                                        result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;

                                        else if (Convert.ToString(result) == "Ignore")
                                            sr.IsResettingHoursEachNewYear = drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString();

                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            sr.IsResettingHoursEachNewYear = drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString();
                                        }
                                    }
                                    else
                                        sr.IsResettingHoursEachNewYear = drBill["EmployeePayrollSickHoursIsResettingHoursEachNewYear"].ToString();
                                }
                            }
                        }
                    }
                    // AccrualStartDate follows the shared date rules and is stored on the
                    // sick-hours group as "yyyy-MM-dd" when either parse succeeds.
                    if (dt.Columns.Contains("EmployeePayrollSickHoursAccrualStartDate") && drBill["EmployeePayrollSickHoursAccrualStartDate"].ToString() != string.Empty)
                    {
                        ErrMsg = drBill["EmployeePayrollSickHoursAccrualStartDate"].ToString();
                        if (!DateTime.TryParse(ErrMsg, out EntryDateTime))
                        {
                            DateTime Result = new DateTime();
                            bool success = false;
                            try
                            {
                                Result = DateTime.ParseExact(ErrMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                success = true;
                            }
                            catch
                            {
                                success = false;
                            }
                            if (success == false)
                            {
                                if (!isIgnoreAll)
                                {
                                    string Msg = "This EmployeePayrollInfo SickHours AccrualStartDate" + " (" + ErrMsg +
                                        ") is not valid for this mapping." + "If you press cancel this record " +
                                        "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                    if (Convert.ToString(result) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        sr.AccrualStartDate = ErrMsg;
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        sr.AccrualStartDate = ErrMsg;
                                    }
                                }
                                else
                                    sr.AccrualStartDate = ErrMsg;

                            }
                            else
                            {
                                EntryDateTime = Result;
                                sr.AccrualStartDate = Result.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            EntryDateTime = Convert.ToDateTime(ErrMsg);
                            sr.AccrualStartDate = DateTime.Parse(ErrMsg).ToString("yyyy-MM-dd");
                        }
                    }
                    // All seven sick-hours fields are tested, so setting only the reset flag still
                    // adds the group.
                    if (sr.AccrualPeriod != null || sr.AccrualStartDate != null || sr.HoursAccrued != null || sr.HoursAvailable != null || sr.HoursUsed != null || sr.IsResettingHoursEachNewYear != null || sr.MaximumHours != null)
                        pr.SickHours.Add(sr);
                    // The vacation group mirrors the sick-hours group field for field, reading the
                    // matching EmployeePayrollVacationHours columns.
                    VacationHours hrr = new VacationHours();
                    // Vacation HoursAvailable uses the duration conversion, with lRemSt4 as the
                    // raw text, so "8:30" again becomes "PT08H30M00S".
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursHoursAvailable") && drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString() != string.Empty)
                    {
                        string lRemSt4 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString(), out EntryDateTime1))
                            {

                                lRemSt4 = drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString();
                                if (lRemSt4.Contains("PT"))
                                    hrr.HoursAvailable = lRemSt4;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt4.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt4.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursAvailable = lRemSt;
                                    }
                                    else if (lRemSt4.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt4.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursAvailable = lRemSt;
                                    }
                                    else
                                        hrr.HoursAvailable = lRemSt4;
                                }
                            }
                            else
                            {
                                lRemSt4 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt4.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                hrr.HoursAvailable = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollVacationHoursHoursAvailable" + " (" + lRemSt4 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    hrr.HoursAvailable = drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    hrr.HoursAvailable = drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString();
                                }
                            }
                            else
                                hrr.HoursAvailable = drBill["EmployeePayrollVacationHoursHoursAvailable"].ToString();
                        }
                    }
                    // Vacation AccrualPeriod parses against the same AccrualPeriod enum as sick
                    // hours, and keeps the raw text on failure.
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursAccrualPeriod") && drBill["EmployeePayrollVacationHoursAccrualPeriod"].ToString() != string.Empty)
                    {

                        try
                        {
                            hrr.AccrualPeriod = Convert.ToString((AccrualPeriod)Enum.Parse(typeof(AccrualPeriod), drBill["EmployeePayrollVacationHoursAccrualPeriod"].ToString(), true));
                        }
                        catch
                        {
                            hrr.AccrualPeriod = drBill["EmployeePayrollVacationHoursAccrualPeriod"].ToString();
                        }
                    }
                    // Vacation HoursAccrued uses the duration conversion, with lRemSt5 as the raw
                    // text.
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursHoursAccrued") && drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString() != string.Empty)
                    {
                        string lRemSt5 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString(), out EntryDateTime1))
                            {

                                lRemSt5 = drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString();
                                if (lRemSt5.Contains("PT"))
                                    hrr.HoursAccrued = lRemSt5;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt5.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt5.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursAccrued = lRemSt;
                                    }
                                    else if (lRemSt5.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt5.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursAccrued = lRemSt;
                                    }
                                    else
                                        hrr.HoursAccrued = lRemSt5;
                                }
                            }
                            else
                            {
                                lRemSt5 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt5.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                hrr.HoursAccrued = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollVacationHoursHoursAccrued" + " (" + lRemSt5 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    hrr.HoursAccrued = drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    hrr.HoursAccrued = drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString();
                                }
                            }
                            else
                                hrr.HoursAccrued = drBill["EmployeePayrollVacationHoursHoursAccrued"].ToString();
                        }
                    }
                    // Vacation MaximumHours uses the duration conversion, with lRemSt6 as the raw
                    // text.
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursMaximumHours") && drBill["EmployeePayrollVacationHoursMaximumHours"].ToString() != string.Empty)
                    {
                        string lRemSt6 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollVacationHoursMaximumHours"].ToString(), out EntryDateTime1))
                            {

                                lRemSt6 = drBill["EmployeePayrollVacationHoursMaximumHours"].ToString();
                                if (lRemSt6.Contains("PT"))
                                    hrr.MaximumHours = lRemSt6;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt6.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt6.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.MaximumHours = lRemSt;
                                    }
                                    else if (lRemSt6.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt6.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.MaximumHours = lRemSt;
                                    }
                                    else
                                        hrr.MaximumHours = lRemSt6;
                                }
                            }
                            else
                            {
                                lRemSt6 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt6.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                hrr.MaximumHours = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollVacationHoursMaximumHours" + " (" + lRemSt6 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    hrr.MaximumHours = drBill["EmployeePayrollVacationHoursMaximumHours"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    hrr.MaximumHours = drBill["EmployeePayrollVacationHoursMaximumHours"].ToString();
                                }
                            }
                            else
                                hrr.MaximumHours = drBill["EmployeePayrollVacationHoursMaximumHours"].ToString();
                        }
                    }
                    // Vacation HoursUsed uses the duration conversion, with lRemSt7 as the raw
                    // text.
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursHoursUsed") && drBill["EmployeePayrollVacationHoursHoursUsed"].ToString() != string.Empty)
                    {
                        string lRemSt7 = string.Empty;
                        try
                        {
                            DateTime EntryDateTime1 = new DateTime();
                            if (!DateTime.TryParse(drBill["EmployeePayrollVacationHoursHoursUsed"].ToString(), out EntryDateTime1))
                            {

                                lRemSt7 = drBill["EmployeePayrollVacationHoursHoursUsed"].ToString();
                                if (lRemSt7.Contains("PT"))
                                    hrr.HoursUsed = lRemSt7;
                                else
                                {
                                    string lRemSt = "PT";
                                    if (lRemSt7.Contains(":"))
                                    {
                                        string[] lRemStColl = lRemSt7.Split(':');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursUsed = lRemSt;
                                    }
                                    else if (lRemSt7.Contains("."))
                                    {
                                        string[] lRemStColl = lRemSt7.Split('.');
                                        if (lRemStColl.Length == 2)
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                            lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                            lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                        }
                                        lRemStColl = null;
                                        hrr.HoursUsed = lRemSt;
                                    }
                                    else
                                        hrr.HoursUsed = lRemSt7;
                                }
                            }
                            else
                            {
                                lRemSt7 = EntryDateTime1.ToString("HH:mm:ss");
                                string lRemSt = "PT";
                                string[] lRemStColl = lRemSt7.Split(':');
                                lRemSt = lRemSt + lRemStColl[0].ToString() + "H";
                                lRemSt = lRemSt + lRemStColl[1].ToString() + "M";
                                lRemSt = lRemSt + lRemStColl[2].ToString() + "S";
                                hrr.HoursUsed = lRemSt;
                            }
                        }
                        catch
                        {
                            if (!isIgnoreAll)
                            {
                                string Msg = "This EmployeePayrollVacationHoursHoursUsed" + " (" + lRemSt7 +
                                    ") is not valid for this mapping." + "If you press cancel this record " +
                                    "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                System.Windows.Forms.DialogResult result;
                                result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                if (Convert.ToString(result) == "Cancel")
                                    continue;
                                else if (Convert.ToString(result) == "No")
                                    return null;
                                else if (Convert.ToString(result) == "Ignore")
                                    hrr.HoursUsed = drBill["EmployeePayrollVacationHoursHoursUsed"].ToString();
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    hrr.HoursUsed = drBill["EmployeePayrollVacationHoursHoursUsed"].ToString();
                                }
                            }
                            else
                                hrr.HoursUsed = drBill["EmployeePayrollVacationHoursHoursUsed"].ToString();
                        }
                    }


                    // The vacation reset flag follows the boolean rules, so "0" stores "false" and
                    // "TRUE" stores "true".
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursIsResettingHoursEachNewYear"))
                    {
                        if (drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString() != "<None>" && drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString() != string.Empty)
                        {

                            int res5 = 0;

                            if (int.TryParse(drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString(), out res5))
                                hrr.IsResettingHoursEachNewYear = Convert.ToInt32(drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString()) > 0 ? "true" : "false";
                            else
                            {
                                string MsgBoxEntry5 = string.Empty;
                                if (drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString().ToLower() == "true")
                                    hrr.IsResettingHoursEachNewYear = drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString().ToLower();

                                else if (drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString().ToLower() == "false")
                                    hrr.IsResettingHoursEachNewYear = drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString().ToLower();

                                else
                                    MsgBoxEntry5 = "invalid";

                                if (MsgBoxEntry5 != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string Msg = "This EmployeePayrollInfo VacationHours IsResettingHoursEachNewYear" + " (" + drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString() +
                                            ") is invalid for this mapping." + "If you press cancel this record " +
                                            "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result;
                                        result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;

                                        else if (Convert.ToString(result) == "Ignore")
                                            hrr.IsResettingHoursEachNewYear = drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString();

                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            hrr.IsResettingHoursEachNewYear = drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString();
                                        }
                                    }
                                    else
                                        hrr.IsResettingHoursEachNewYear = drBill["EmployeePayrollVacationHoursIsResettingHoursEachNewYear"].ToString();
                                }
                            }
                        }
                    }
                    // Vacation AccrualStartDate follows the shared date rules and is stored on the
                    // vacation group.
                    if (dt.Columns.Contains("EmployeePayrollVacationHoursAccrualStartDate") && drBill["EmployeePayrollVacationHoursAccrualStartDate"].ToString() != string.Empty)
                    {
                        ErrMsg = drBill["EmployeePayrollVacationHoursAccrualStartDate"].ToString();
                        if (!DateTime.TryParse(ErrMsg, out EntryDateTime))
                        {
                            DateTime Result = new DateTime();
                            bool success = false;
                            try
                            {
                                Result = DateTime.ParseExact(ErrMsg, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                success = true;
                            }
                            catch
                            {
                                success = false;
                            }
                            if (success == false)
                            {
                                if (!isIgnoreAll)
                                {
                                    string Msg = "This EmployeePayrollInfo VacationHours AccrualStartDate" + " (" + ErrMsg +
                                        ") is not valid for this mapping." + "If you press cancel this record " +
                                        "will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(Msg, MessageBoxIcon.Warning);

                                    if (Convert.ToString(result) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        hrr.AccrualStartDate = ErrMsg;
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        hrr.AccrualStartDate = ErrMsg;
                                    }
                                }
                                else
                                    hrr.AccrualStartDate = ErrMsg;

                            }
                            else
                            {
                                EntryDateTime = Result;
                                hrr.AccrualStartDate = Result.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            EntryDateTime = Convert.ToDateTime(ErrMsg);
                            hrr.AccrualStartDate = DateTime.Parse(ErrMsg).ToString("yyyy-MM-dd");
                        }
                    }
                    // Like the sick-hours test, this adds the vacation group when any one of its
                    // seven fields is non-null.
                    if (hrr.AccrualPeriod != null || hrr.AccrualStartDate != null || hrr.HoursAccrued != null || hrr.HoursAvailable != null || hrr.HoursUsed != null || hrr.IsResettingHoursEachNewYear != null || hrr.MaximumHours != null)
                        pr.VacationHours.Add(hrr);
                    // The payroll block is attached when any of its eight members is non-null. For
                    // Earnings, SickHours and VacationHours the test looks at the collection
                    // references rather than their counts. Whenever those references exist, the
                    // block is attached even when no payroll column was mapped.
                    if (pr.ClassRef != null || pr.ClearEarnings != null || pr.Earnings != null || pr.IsUsingTimeDataToCreatePaychecks != null || pr.PayPeriod != null || pr.SickHours != null || pr.UseTimeDataToCreatePaychecks != null || pr.VacationHours != null)
                        empEntry.EmployeePayrollInfo.Add(pr);
                    // Every row that reaches this point adds exactly one entry, whether or not any
                    // of its fields was set.
                    Coll.Add(empEntry);
                }
                else
                    return null;
            }

            // The log folder comes from the LOGS app setting. A missing setting returns null and
            // the StartsWith call below throws, so the setting must be present.
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is treated as relative to the program
            // folder. With a startup path under Program Files and LOGS set to "\Logs", "Program
            // Files" is replaced by "Users\Public\Documents". When OSName contains "XP", it is
            // replaced by "Documents and Settings\All Users\Documents" instead.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // The surrounding catch swallows any failure from the OSName lookup and leaves
                    // the path unmapped.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
            }
            // A missing folder gets the same Program Files mapping before it is created. For a
            // relative setting this is a second pass, which changes nothing once the first pass
            // has removed "Program Files".
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
                // CreateDirectory also creates any missing parent folders. Unlike the OSName
                // lookups, a failure here is not caught and reaches the caller.
                Directory.CreateDirectory(logDirectory);
            }
            // Only files directly in the log folder are listed, not files in its subfolders.
            string[] logFiles = Directory.GetFiles(logDirectory);
            foreach (string logFile in logFiles)
            {
                // Matching uses the full path that GetFiles returns and is case-sensitive. Each
                // match is deleted before the collection is returned, so request logs left by
                // earlier runs are removed on every completed import.
                if (logFile.Contains("TI_Request"))
                    File.Delete(logFile);
            }
            // Returns the entries in row order. The collection is empty, not null, when every row
            // was blank or cancelled.
            return Coll;
            }
        }
    }
