/*
 * Turns the rows of a DataTable into service-item entries for QuickBooks, and makes sure the
 * parent items named in each row exist in the open company file. The one public method walks the
 * table twice, driven by the background worker of the TransactionImporter form. The first pass
 * checks each mapped cell against a length or format limit, asks the user how to handle a bad
 * value, and builds one ItemServiceQBEntry per kept row. Between the passes it resolves the log
 * directory and deletes earlier TI_Request files. The second pass sends qbXML item queries for
 * every level of each ParentFullName path and adds a service item for each level that QuickBooks
 * reports as an error or warning. Cancellation, a No answer or missing default settings end the
 * call with null instead of the collection.
 */
using System;
using System.ComponentModel;
using System.Data;
using EDI.Constant;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Configuration;
using Streams;
using System.Threading;
namespace BriveVel
{
    /// <summary>
    /// Holds the row-to-entry import logic, normally used through the lazily created shared
    /// instance. The two public flags are per-import state that ImportItemServiceData resets when
    /// it starts. A second import started on the same instance would reset them while the first one
    /// is still running.
    /// </summary>
    public class ImportItemServiceClass
    {
        #region Private Members
        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call; after that every
        /// caller gets the same object, and so they share the isIgnoreAll and isQuit values.
        /// </summary>
        static ImportItemServiceClass m_ImportItemServiceClass;
        /// <summary>
        /// When true, the validation prompts are skipped and each offending value is kept as typed:
        /// length limits are not applied, and invalid booleans and prices pass through unchanged.
        /// An Abort answer sets it and the start of each import clears it, so the choice lasts only
        /// for the remaining rows of that one call.
        /// </summary>
        public bool isIgnoreAll;
        /// <summary>
        /// Cleared together with isIgnoreAll at the start of each import.
        /// </summary>
        public bool isQuit;
        #endregion
        #region Constructor
        /// <summary>
        /// Public and empty, so callers may create separate instances besides the shared one from
        /// GetInstance; each such instance keeps its own pair of flags.
        /// </summary>
        public ImportItemServiceClass()
        {
        }  
        #endregion
        #region Static member
        /// <summary>
        /// Creates a static empty instance if not exists
        /// </summary>
        /// <returns></returns>
        public static ImportItemServiceClass GetInstance()
        {
            // The instance is created on the first call only. Later calls return it unchanged,
            // including any flag values left by the last import.
            if (m_ImportItemServiceClass == null)
            {
                m_ImportItemServiceClass = new ImportItemServiceClass();
            }
            return m_ImportItemServiceClass;
        }
        #endregion
        /// <summary>
        /// import service items from the data table to QuickBooks
        /// </summary>
        public ItemServiceQBEntryCollection ImportItemServiceData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries for the kept rows collect here in table order. Rows skipped as blank, or
            // dropped by a Cancel answer, leave no entry, so the result can hold fewer items than
            // dt.Rows. QBFileName is used only for the tax-code lookups, and logDirectory receives
            // the resolved log folder.
            ItemServiceQBEntryCollection ItemServiceQBEntryCollections = new ItemServiceQBEntryCollection();
            // Both flags are reset here so that an Abort choice from an earlier import does not
            // suppress the prompts in this one.
            isIgnoreAll = false;
            isQuit = false;
            // A 1-based counter used only for the status text. It is advanced before a blank row
            // is skipped, so blank rows still count toward the numbering shown to the user.
            int rowno=1;
            // Looks up the importer form by name among the open forms. That form must be open: if
            // it is not, the cast yields null and reading its background worker on the next line
            // throws a NullReferenceException.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Progress reports and cancellation checks in both passes go through this one worker,
            // which the importer form owns.
            BackgroundWorker bwProcessLoader = TransactionImporterObj.backgroundWorkerProcessLoader;
            // First pass: each row becomes at most one ItemServiceQBEntry. Fields are read in a
            // fixed order: Name, IsActive, ParentFullName, UnitOfMeasureSetFullName, IsTaxInclude,
            // SalesTaxCodeFullName, then the SalesOrPurchase and SalesAndPurchase groups. A Cancel
            // answer at any step drops the row even if earlier fields were already filled, because
            // continue throws away the partly built entry.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before any work. A pending cancel reaches
                // the else branch and returns null, so the entries built so far are discarded
                // rather than returned as a partial collection.
                if (!bwProcessLoader.CancellationPending)
                {
                    // Each row waits 100 ms before reporting progress, so a table of 50 rows
                    // spends at least 5 seconds sleeping in this pass. ReportProgress always
                    // passes 0 as the percentage.
                    Thread.Sleep(100);
                    bwProcessLoader.ReportProgress(0);
                    // The post-increment means the first row reads "Validating row 1 of N...",
                    // where N is the full row count, blank rows included.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowno++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Blank-row test: flag counts null cells, and blank ends true only when
                        // every column is null. With three columns holding null, null, null, flag
                        // reaches 3 on the last column, blank stays true and the row is skipped.
                        // With null, "x", null, flag ends at 2, blank is false and the row is
                        // processed. Only DBNull counts as blank; a cell holding an empty string
                        // keeps the row.
                        int flag = 0;
                        bool blank=false;
                        for (int col = 0; col < dt.Columns.Count; col++)
                        {
                            blank = dr.IsNull(dt.Columns[col]);
                            if (blank == true)
                            {
                                flag = flag + 1;
                                if (flag != dt.Columns.Count)
                                {
                                    blank = false;
                                }
                            }
                        }
                        if (blank == true && flag == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch 
                    {
                    }
                    // A new entry per row. Each field is assigned only when its column exists and
                    // its text is non-empty; otherwise this method leaves the field as the
                    // constructor set it.
                    ItemServiceQBEntry ItemServiceQBEntryObj = new ItemServiceQBEntry();
                    #region Item DataRow Processing
                    #region Read Name
                    // Every column read is guarded by Contains, so a mapping that omits a column
                    // just leaves that field unset. An empty or DBNull cell converts to an empty
                    // string and is treated the same as a missing column.
                    if (dt.Columns.Contains("Name"))
                    {
                        if (dr["Name"].ToString() != string.Empty)
                        {
                            // Over-length rule shared by the text fields. If isIgnoreAll is false
                            // the user is asked: Cancel skips the whole row, No abandons the
                            // import by returning null, Ignore keeps only the first MAXLENGTH_31
                            // characters, and Abort sets isIgnoreAll and keeps the full text. Any
                            // other answer fails all four tests and leaves Name unset. If
                            // isIgnoreAll is already true, the full text is kept without asking.
                            if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    // ShowMessage returns a DialogResult. The branches compare its
                                    // enum name through Convert.ToString, so the tests match the
                                    // member names Cancel, No, Ignore and Abort.
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        // Returning null here also skips the log-directory cleanup
                                        // and the parent-item pass below, so this call sends
                                        // nothing to QuickBooks.
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Truncation example: with a limit of L, a name of L+5
                                        // characters keeps characters 0 to L-1. Substring cannot
                                        // run past the end here because the outer test already
                                        // ensured Length > L.
                                        ItemServiceQBEntryObj.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        // Abort turns off prompting for the rest of this import
                                        // and keeps this value at full length. From now on the
                                        // else branch below accepts every over-length value as it
                                        // is.
                                        isIgnoreAll = true;
                                        ItemServiceQBEntryObj.Name = dr["Name"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemServiceQBEntryObj.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                ItemServiceQBEntryObj.Name = dr["Name"].ToString();
                            }
                        }
                    }
                    #endregion
                    #region Read IsActive
                    if (dt.Columns.Contains("IsActive"))
                    {
                        // IsActive accepts an integer or the words true and false in any letter
                        // case. The text <None> and empty cells leave the field unset.
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int retval1 = 0;
                            //boolean case
                            bool result1 = int.TryParse(dr["IsActive"].ToString(), out retval1);
                            if (result1)
                            {
                                // Integer path: any value above zero becomes "true", and zero or a
                                // negative value becomes "false". For example "2" gives "true" and
                                // "-1" gives "false". TryParse has already confirmed that the text
                                // parses, so Convert.ToInt32 reads it again without failing.
                                ItemServiceQBEntryObj.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string isValid = string.Empty;
                                // Word path: "TRUE" or "False" is lower-cased before it is stored,
                                // so a recognised word is always held as "true" or "false".
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    ItemServiceQBEntryObj.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    ItemServiceQBEntryObj.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    // Any other text, such as "yes", marks the value invalid and
                                    // brings up the prompt below. Unlike the length checks, Ignore
                                    // and Abort here store the original text unchanged rather than
                                    // a corrected value.
                                    isValid = "invalid";
                                }
                                if (isValid != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        DialogResult result2 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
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
                                            ItemServiceQBEntryObj.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result2) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemServiceQBEntryObj.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        ItemServiceQBEntryObj.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region Read ParentFullName
                    // ParentFullName follows the same prompt pattern but stores a ParentRef built
                    // from the text. A colon-separated path in this column is split and created
                    // level by level in the second pass; this pass only records the reference.
                    if (dt.Columns.Contains("ParentFullName"))
                    {
                        if (dr["ParentFullName"].ToString() != string.Empty)
                        {
                            if (dr["ParentFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This Parent FullName (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed."; ;
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore builds a ParentRef from the full text. When that
                                        // ref's FullName is non-null, it is replaced by one built
                                        // from the first MAXLENGTH_31 characters; when FullName is
                                        // null, the ref is kept as it is.
                                        ItemServiceQBEntryObj.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                        if (ItemServiceQBEntryObj.ParentRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.ParentRef.FullName = null;
                                        }
                                        else
                                        {
                                            ItemServiceQBEntryObj.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemServiceQBEntryObj.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                        if (ItemServiceQBEntryObj.ParentRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.ParentRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemServiceQBEntryObj.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                    if (ItemServiceQBEntryObj.ParentRef.FullName == null)
                                    {
                                        ItemServiceQBEntryObj.ParentRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemServiceQBEntryObj.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                if (ItemServiceQBEntryObj.ParentRef.FullName == null)
                                {
                                    ItemServiceQBEntryObj.ParentRef.FullName = null;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Read UnitOfMeasureSetFullName
                    // UnitOfMeasureSetFullName repeats the ParentFullName handling, using a
                    // UnitOfMeasureSetRef and the same MAXLENGTH_31 limit.
                    if (dt.Columns.Contains("UnitOfMeasureSetFullName"))
                    {
                        if (dr["UnitOfMeasureSetFullName"].ToString() != string.Empty)
                        {
                            if (dr["UnitOfMeasureSetFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This UnitOfMeasureSet Full Name (" + dr["UnitOfMeasureSetFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        ItemServiceQBEntryObj.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName = null;
                                        }
                                        else
                                        {
                                            ItemServiceQBEntryObj.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemServiceQBEntryObj.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemServiceQBEntryObj.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName == null)
                                    {
                                        ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemServiceQBEntryObj.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                if (ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName == null)
                                {
                                    ItemServiceQBEntryObj.UnitOfMeasureSetRef.FullName = null;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Read IsTaxInclude
                    // IsTaxInclude is parsed exactly like IsActive. The stored IsTaxIncluded
                    // string later decides whether prices are converted from gross to net, which
                    // is why it is read before the price columns.
                    if (dt.Columns.Contains("IsTaxInclude"))
                    {
                        if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                        {
                            int retval1 = 0;
                            //boolean case
                            bool result1 = int.TryParse(dr["IsTaxInclude"].ToString(), out retval1);
                            if (result1)
                            {
                                ItemServiceQBEntryObj.IsTaxIncluded = Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string isValid = string.Empty;
                                if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                {
                                    ItemServiceQBEntryObj.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else if (dr["IsTaxInclude"].ToString().ToLower() == "false")
                                {
                                    ItemServiceQBEntryObj.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else
                                {
                                    isValid = "invalid";
                                }
                                if (isValid != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        DialogResult result2 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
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
                                            ItemServiceQBEntryObj.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                        else if (Convert.ToString(result2) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemServiceQBEntryObj.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        ItemServiceQBEntryObj.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region Read SalesTaxCodeFullName
                    // Sales tax code names are limited by TAXCODE3 instead of MAXLENGTH_31, and
                    // Ignore truncates to that limit. The raw column text is read again below for
                    // the tax-rate lookup, so a truncated value here does not change the code used
                    // for that lookup.
                    if (dt.Columns.Contains("SalesTaxCodeFullName"))
                    {
                        if (dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        ItemServiceQBEntryObj.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (ItemServiceQBEntryObj.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            ItemServiceQBEntryObj.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemServiceQBEntryObj.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (ItemServiceQBEntryObj.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemServiceQBEntryObj.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemServiceQBEntryObj.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemServiceQBEntryObj.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemServiceQBEntryObj.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemServiceQBEntryObj.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (ItemServiceQBEntryObj.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemServiceQBEntryObj.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                    }
                    #endregion
                    #endregion
                    #region Item SalesOrPurchase xml
                    // This check runs for every row that gets this far, after the row's first
                    // fields are parsed. A null defaultSettings writes the message under the
                    // MSG098 code to the error log, shows it, and abandons the whole import by
                    // returning null, discarding entries already collected.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    #region Get Item Tax Code Fullname
                    // getTaxRate stays empty unless GrossToNet is "1" and the row has a
                    // SalesTaxCodeFullName. The full name found for that code is then used to look
                    // up the rate. An empty rate turns off the net conversion for all three price
                    // fields of this row.
                    string getTaxRate = string.Empty;
                    string getItemTaxFullName = string.Empty;
                    if (defaultSettings.GrossToNet == "1")
                    {
                        if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string itemTaxCode = dr["SalesTaxCodeFullName"].ToString();
                            getItemTaxFullName = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemTaxCode);
                            getTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, getItemTaxFullName);
                        }
                    }
                    #endregion
                    // Collects the sales-or-purchase values that share one account. It is attached
                    // to the entry only if at least one of its four fields ends up non-null.
                    SalesOrPurchase SalesOrPurchaseObj = new SalesOrPurchase();
                    if (dt.Columns.Contains("SalesOrPurchaseDesc"))
                    {
                        if (dr["SalesOrPurchaseDesc"].ToString() != string.Empty)
                        {
                            // Descriptions are limited to 4095 characters; Ignore keeps the first
                            // 4095.
                            if (dr["SalesOrPurchaseDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesOrPurchaseDesc (" + dr["SalesOrPurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesOrPurchaseObj.Desc = dr["SalesOrPurchaseDesc"].ToString().Substring(0, 4095);

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesOrPurchaseObj.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesOrPurchaseObj.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                SalesOrPurchaseObj.Desc = dr["SalesOrPurchaseDesc"].ToString();
                            }
                        }
                    }
                    if (dt.Columns.Contains("SalesOrPurchasePrice"))
                    {
                        if (dr["SalesOrPurchasePrice"].ToString() != string.Empty)
                        {
                            decimal outval=new decimal(0);
                    
                            // Prices are checked as numbers rather than by length. Text that
                            // decimal.TryParse rejects, such as "12x", goes to the prompt, and
                            // Ignore or Abort store it unchanged. On success, outval holds the
                            // parsed amount that the net conversion uses.
                            if (!decimal.TryParse(dr["SalesOrPurchasePrice"].ToString(), out outval))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesOrPurchase Price ( " + dr["SalesOrPurchasePrice"].ToString() + " ) is not valid for quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesOrPurchaseObj.Price = dr["SalesOrPurchasePrice"].ToString();

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesOrPurchaseObj.Price = dr["SalesOrPurchasePrice"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesOrPurchaseObj.Price = dr["SalesOrPurchasePrice"].ToString();
                                }

                            }
                            else
                            {
                                // Gross-to-net conversion applies only when GrossToNet is "1", a
                                // tax rate was found, and IsTaxIncluded is "true" or "1". If any
                                // of these fails, or the conversion leaves Price null, the
                                // fallback below formats the amount with six integer digits and
                                // two decimals.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty && ItemServiceQBEntryObj.IsTaxIncluded != null && ItemServiceQBEntryObj.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemServiceQBEntryObj.IsTaxIncluded == "true" || ItemServiceQBEntryObj.IsTaxIncluded == "1")
                                        {
                                            decimal roundVal = Convert.ToDecimal(dr["SalesOrPurchasePrice"].ToString());
                                            // Only the AU, UK and CA country versions divide out
                                            // the tax. For any other version, outval keeps the
                                            // parsed gross amount, which is still rounded to five
                                            // places and stored, bypassing the fixed format.
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal divisor = Convert.ToDecimal(getTaxRate);
                                                // Net = gross / (rate / 100 + 1). Example: a price
                                                // of 110 with rate "10" gives 110 / 1.1 = 100. If
                                                // the rate text is not numeric, Convert.ToDecimal
                                                // throws, and the exception propagates out of this
                                                // method.
                                                outval = roundVal / ((divisor) / 100 + 1);
                                            }
                                            // Math.Round on a decimal uses
                                            // MidpointRounding.ToEven, so 33.333333 becomes
                                            // 33.33333. The string keeps the decimal's own scale,
                                            // not the padded format used below.
                                            SalesOrPurchaseObj.Price = Convert.ToString(Math.Round(outval, 5));
                                        }
                                    }
                                    if (SalesOrPurchaseObj.Price == null)
                                    {
                                        SalesOrPurchaseObj.Price = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                    }
                                }
                                else
                                {
                                    // Without gross-to-net the price is always written in the
                                    // padded two-decimal form, so extra decimals are rounded; for
                                    // example 9.999 becomes "000010.00".
                                    SalesOrPurchaseObj.Price = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                }
                            }

                        }
                    }
                    if (dt.Columns.Contains("SalesOrPurchasePricePercent"))
                    {
                        if (dr["SalesOrPurchasePricePercent"].ToString() != string.Empty)
                        {
                            // PricePercent is checked only for length, not for being numeric. Text
                            // over 15 characters brings up the prompt, and Ignore keeps the first
                            // 15.
                            if (dr["SalesOrPurchasePricePercent"].ToString().Length > 15)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesOrPurchase PricePercent (" + dr["SalesOrPurchasePricePercent"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesOrPurchaseObj.PricePercent = dr["SalesOrPurchasePricePercent"].ToString().Substring(0, 15);

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesOrPurchaseObj.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesOrPurchaseObj.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                }
                            }
                            else
                            {
                                SalesOrPurchaseObj.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                            }
                        }
                    }
                    // Account full names are limited to 159 characters and stored as an
                    // AccountRef. The income and expense accounts in the SalesAndPurchase group
                    // follow the same pattern with the same limit.
                    if (dt.Columns.Contains("SalesOrPurchaseAccountFullName"))
                    {
                        if (dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesOrPurchaseAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesOrPurchase Account FullName (" + dr["SalesOrPurchaseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesOrPurchaseObj.AccountRef = new QuickBookEntities.AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (SalesOrPurchaseObj.AccountRef.FullName == null)
                                        {
                                            SalesOrPurchaseObj.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            SalesOrPurchaseObj.AccountRef = new QuickBookEntities.AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString().Substring(0, 159));

                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesOrPurchaseObj.AccountRef = new QuickBookEntities.AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (SalesOrPurchaseObj.AccountRef.FullName == null)
                                        {
                                            SalesOrPurchaseObj.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    SalesOrPurchaseObj.AccountRef = new QuickBookEntities.AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                    if (SalesOrPurchaseObj.AccountRef.FullName == null)
                                    {
                                        SalesOrPurchaseObj.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                SalesOrPurchaseObj.AccountRef = new QuickBookEntities.AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                if (SalesOrPurchaseObj.AccountRef.FullName == null)
                                {
                                    SalesOrPurchaseObj.AccountRef.FullName = null;
                                }
                            }
                        }
                    }
                    // An all-null block is never attached to the entry. A row that fills columns
                    // of both groups ends up with both a SalesOrPurchase and a SalesAndPurchase
                    // block.
                    if (SalesOrPurchaseObj.AccountRef != null || SalesOrPurchaseObj.Desc != null || SalesOrPurchaseObj.Price != null || SalesOrPurchaseObj.PricePercent != null)
                    {
                        ItemServiceQBEntryObj.SalesOrPurchase.Add(SalesOrPurchaseObj);
                    }
                    #endregion
                    #region Item SalesAndPurchase xml
                    // The two-account variant: separate sales and purchase descriptions, prices
                    // and accounts, plus a purchase tax code and a preferred vendor. It reuses
                    // getTaxRate and IsTaxIncluded from above for both SalesPrice and
                    // PurchaseCost.
                    SalesAndPurchase SalesAndPurchaseObj = new SalesAndPurchase();
                    if (dt.Columns.Contains("SalesAndPurchaseSalesDesc"))
                    {
                        if (dr["SalesAndPurchaseSalesDesc"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseSalesDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchaseSalesDesc (" + dr["SalesAndPurchaseSalesDesc"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString().Substring(0, 4095);

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                            }
                        }
                    }
                    if (dt.Columns.Contains("SalesAndPurchaseSalesPrice"))
                    {
                        if (dr["SalesAndPurchaseSalesPrice"].ToString() != string.Empty)
                        {
                            decimal outval=new decimal(0);

                            // Same parse-then-prompt rule as SalesOrPurchasePrice. outval is a new
                            // local in this block, so the parsed value of the other price cannot
                            // carry over into this one.
                            if (!decimal.TryParse(dr["SalesAndPurchaseSalesPrice"].ToString(), out outval))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchase SalesPrice ( " + dr["SalesAndPurchaseSalesPrice"].ToString() + " ) is not valid for quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.SalesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.SalesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.SalesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();
                                }
                            }
                            else
                            {
                                // SalesPrice goes through the same gross-to-net steps; for example
                                // 55 with rate 10 in an AU file becomes 50.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty && ItemServiceQBEntryObj.IsTaxIncluded != null && ItemServiceQBEntryObj.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemServiceQBEntryObj.IsTaxIncluded == "true" || ItemServiceQBEntryObj.IsTaxIncluded == "1")
                                        {
                                            decimal roundVal = Convert.ToDecimal(dr["SalesAndPurchaseSalesPrice"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal divisor = Convert.ToDecimal(getTaxRate);
                                                outval = roundVal / ((divisor) / 100 + 1);
                                            }
                                            SalesAndPurchaseObj.SalesPrice = Convert.ToString(Math.Round(outval, 5));
                                        }
                                    }
                                    if (SalesAndPurchaseObj.SalesPrice == null)
                                    {
                                        SalesAndPurchaseObj.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                }
                            }
                        }
                    }
                    if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName"))
                    {
                        if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchaseIncomeAccountFullName (" + dr["SalesAndPurchaseIncomeAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (SalesAndPurchaseObj.IncomeAccountRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.IncomeAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            SalesAndPurchaseObj.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Substring(0, 159));

                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (SalesAndPurchaseObj.IncomeAccountRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.IncomeAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                    if (SalesAndPurchaseObj.IncomeAccountRef.FullName == null)
                                    {
                                        SalesAndPurchaseObj.IncomeAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                if (SalesAndPurchaseObj.IncomeAccountRef.FullName == null)
                                {
                                    SalesAndPurchaseObj.IncomeAccountRef.FullName = null;
                                }
                            }
                        }
                    }
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseDesc"))
                    {
                        if (dr["SalesAndPurchasePurchaseDesc"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchasePurchaseDesc (" + dr["SalesAndPurchasePurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString().Substring(0, 4095);

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                            }
                        }
                    }
                    // PurchaseCost is parsed like the prices. When IsTaxInclude was true it also
                    // gets the gross-to-net division, using the rate derived from
                    // SalesTaxCodeFullName above.
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseCost"))
                    {
                        if (dr["SalesAndPurchasePurchaseCost"].ToString() != string.Empty)
                        {
                            decimal outval = 0;
                            if (!decimal.TryParse(dr["SalesAndPurchasePurchaseCost"].ToString(), out outval))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchasePurchaseCost ( " + dr["SalesAndPurchasePurchaseCost"].ToString() + " ) is not valid for quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.PurchaseCost = dr["SalesAndPurchasePurchaseCost"].ToString();

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.PurchaseCost = dr["SalesAndPurchasePurchaseCost"].ToString();
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.PurchaseCost = dr["SalesAndPurchasePurchaseCost"].ToString();
                                }
                            }
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty && ItemServiceQBEntryObj.IsTaxIncluded != null && ItemServiceQBEntryObj.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemServiceQBEntryObj.IsTaxIncluded == "true" || ItemServiceQBEntryObj.IsTaxIncluded == "1")
                                        {
                                            decimal roundVal = Convert.ToDecimal(dr["SalesAndPurchasePurchaseCost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal divisor = Convert.ToDecimal(getTaxRate);
                                                outval = roundVal / ((divisor) / 100 + 1);
                                            }
                                            SalesAndPurchaseObj.PurchaseCost = Convert.ToString(Math.Round(outval, 5));
                                        }
                                    }
                                    if (SalesAndPurchaseObj.PurchaseCost == null)
                                    {
                                        SalesAndPurchaseObj.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                }
                            }
                        }
                    }
                    // The purchase tax code shares the TAXCODE3 limit with the sales tax code, and
                    // Ignore truncates it to that limit.
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseTaxCodeFullName"))
                    {
                        if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchasePurchaseTaxCodeFullName (" + dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            SalesAndPurchaseObj.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));

                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                    if (SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName == null)
                                    {
                                        SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                if (SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName == null)
                                {
                                    SalesAndPurchaseObj.PurchaseTaxCodeRef.FullName = null;
                                }
                            }
                        }
                    }
                    // The expense account follows the 159-character account rule and is stored as
                    // an ExpenseAccountRef.
                    if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName"))
                    {
                        if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchaseExpenseAccountFullName (" + dr["SalesAndPurchaseExpenseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.ExpenseAccountRef = new QuickBookEntities.ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (SalesAndPurchaseObj.ExpenseAccountRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.ExpenseAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            SalesAndPurchaseObj.ExpenseAccountRef = new QuickBookEntities.ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Substring(0, 159));

                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.ExpenseAccountRef = new QuickBookEntities.ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (SalesAndPurchaseObj.ExpenseAccountRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.ExpenseAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.ExpenseAccountRef = new QuickBookEntities.ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                    if (SalesAndPurchaseObj.ExpenseAccountRef.FullName == null)
                                    {
                                        SalesAndPurchaseObj.ExpenseAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.ExpenseAccountRef = new QuickBookEntities.ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                if (SalesAndPurchaseObj.ExpenseAccountRef.FullName == null)
                                {
                                    SalesAndPurchaseObj.ExpenseAccountRef.FullName = null;
                                }
                            }
                        }
                    }
                    if (dt.Columns.Contains("SalesAndPurchasePrefVendorFullName"))
                    {
                        if (dr["SalesAndPurchasePrefVendorFullName"].ToString() != string.Empty)
                        {
                            // Preferred vendor names are limited to 41 characters; Ignore keeps
                            // the first 41.
                            if (dr["SalesAndPurchasePrefVendorFullName"].ToString().Length > 41)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This SalesAndPurchasePrefVendorFullName (" + dr["SalesAndPurchasePrefVendorFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        SalesAndPurchaseObj.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (SalesAndPurchaseObj.PrefVendorRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.PrefVendorRef.FullName = null;
                                        }
                                        else
                                        {
                                            SalesAndPurchaseObj.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString().Substring(0, 41));

                                        }

                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        SalesAndPurchaseObj.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (SalesAndPurchaseObj.PrefVendorRef.FullName == null)
                                        {
                                            SalesAndPurchaseObj.PrefVendorRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    SalesAndPurchaseObj.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                    if (SalesAndPurchaseObj.PrefVendorRef.FullName == null)
                                    {
                                        SalesAndPurchaseObj.PrefVendorRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                SalesAndPurchaseObj.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                if (SalesAndPurchaseObj.PrefVendorRef.FullName == null)
                                {
                                    SalesAndPurchaseObj.PrefVendorRef.FullName = null;
                                }
                            }
                        }
                    }
                    // The block is attached when any of its eight fields was set. For example, a
                    // row with only SalesAndPurchasePurchaseCost still gets a SalesAndPurchase
                    // block.
                    if (SalesAndPurchaseObj.ExpenseAccountRef != null || SalesAndPurchaseObj.IncomeAccountRef != null || SalesAndPurchaseObj.PrefVendorRef != null || SalesAndPurchaseObj.PurchaseCost != null || SalesAndPurchaseObj.PurchaseDesc != null || SalesAndPurchaseObj.PurchaseTaxCodeRef != null || SalesAndPurchaseObj.SalesDesc != null || SalesAndPurchaseObj.SalesPrice != null)
                    {
                        ItemServiceQBEntryObj.SalesAndPurchase.Add(SalesAndPurchaseObj);
                    }
                    #endregion
                    // Reached only when no prompt dropped the row and no early return fired, so
                    // each entry added here matches one non-blank input row.
                    ItemServiceQBEntryCollections.Add(ItemServiceQBEntryObj);
                }
                else
                {
                    // Cancellation in the first pass returns null, so the caller sees the same
                    // result as after a No answer.
                    return null;
                }
            }
            // The LOGS app setting is passed back through the ref parameter, so the caller sees
            // the final path after the rewrites below. If the setting is missing, the value is
            // null and StartsWith throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value that begins with the directory separator, such as "\Logs", is treated as
            // relative to the executable's folder and appended to Application.StartupPath.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // Example: a startup path of C:\Program Files\App with "\Logs" gives
                    // C:\Program Files\App\Logs. That becomes C:\Users\Public\Documents\App\Logs,
                    // or C:\Documents and Settings\All Users\Documents\App\Logs when the OS name
                    // contains XP. A path without the text Program Files is left unchanged.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
            }
            // If the resolved folder does not exist, the same Program Files rewrite is applied
            // again. It changes only paths that still contain that text, for example an absolute
            // LOGS value, and the folder is then created.
            if (!Directory.Exists(logDirectory))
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
                catch { }
                // CreateDirectory also creates any missing parent folders on the way.
                Directory.CreateDirectory(logDirectory);
            }
            // Files whose path contains TI_Request are deleted before the parent-item pass, so
            // each import starts with none of them in the log folder. The test looks at the whole
            // path string returned by GetFiles, not only the file name.
            string[] files = Directory.GetFiles(logDirectory);
            foreach (string file in files)
            {
                if (file.Contains("TI_Request"))
                {
                    File.Delete(file);
                }
            }
            #region Adding missing parent items if "ParentFullName" is a colon separated list
            // Second pass: for every row with a ParentFullName, each level of the colon-separated
            // path is queried and, if QuickBooks reports it missing, added as a service item. This
            // pass runs over all rows again, including rows the user cancelled in the first pass.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked again per row. Returning null here discards the
                // collection, but parent items already added to the company file stay there.
                if (!bwProcessLoader.CancellationPending)
                {
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        string parentfullname = dr["ParentFullName"].ToString();
                        // With no colon, the path is one level stored in slot 0 of a 15-slot array
                        // whose other slots stay null, and the loop below skips those null slots.
                        // With colons, Split replaces the array: "Services:Consulting" gives
                        // ["Services", "Consulting"]. Empty pieces, such as the middle one in
                        // "A::B", are skipped as well.
                        string[] ParentSplit = new string[15];
                        if (parentfullname.Contains(":"))
                        {
                            ParentSplit = parentfullname.Split(new char[] { ':' });
                        }
                        else
                        {
                            ParentSplit[0] = dr["ParentFullName"].ToString();
                        }

                        // The null-settings check is repeated here because this pass reads
                        // defaultSettings for the tax code and the income account.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        string getTaxRate = string.Empty;
                        string getItemTaxFullName = string.Empty;
                        // The row's three account names are read once per row and reused for every
                        // missing level of its path. Each created parent therefore gets the
                        // accounts of the row that names it.
                        string SalesOrPurchaseAccountFullName = string.Empty;
                        string SalesAndPurchaseIncomeAccountFullName = string.Empty;
                        string SalesAndPurchaseExpenseAccountFullName = string.Empty;
                        if (dt.Columns.Contains("SalesOrPurchaseAccountFullName") && dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                        {
                            SalesOrPurchaseAccountFullName = dr["SalesOrPurchaseAccountFullName"].ToString();
                        }
                        if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName") && dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                        {
                            SalesAndPurchaseIncomeAccountFullName = dr["SalesAndPurchaseIncomeAccountFullName"].ToString();
                        }
                        if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName") && dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            SalesAndPurchaseExpenseAccountFullName = dr["SalesAndPurchaseExpenseAccountFullName"].ToString();
                        }
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string itemTaxCode = dr["SalesTaxCodeFullName"].ToString();
                                getItemTaxFullName = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemTaxCode);
                                getTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, getItemTaxFullName);
                            }
                        }
                        // Levels are handled from the top down, so the parent at level j-1 has
                        // been queried and, if needed, added before level j names it in its
                        // ParentRef.
                        for (int j = 0; j < ParentSplit.Length; j++)
                        {
                            // i and k are reset for each level and only drive the prefix loops
                            // below.
                            int i = 0;
                            int k = 0;
                            if (ParentSplit[j] != null && ParentSplit[j] != string.Empty)
                            {
                                #region Check Parent Item Existance
                                // Builds an ItemQueryRq request: the XML declaration, a qbxml
                                // processing instruction carrying the supported version from
                                // CommonUtilities, then QBXML, QBXMLMsgsRq and ItemQueryRq with
                                // requestID 1.
                                XmlDocument pxmlDoc = new XmlDocument();
                                XmlElement aggregateItemNonInventoryElement;
                                XmlElement qbXMLMsgsRqElement;
                                pxmlDoc.AppendChild(pxmlDoc.CreateXmlDeclaration("1.0", null, null));
                                pxmlDoc.AppendChild(pxmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                aggregateItemNonInventoryElement = pxmlDoc.CreateElement("QBXML");
                                pxmlDoc.AppendChild(aggregateItemNonInventoryElement);
                                qbXMLMsgsRqElement = pxmlDoc.CreateElement("QBXMLMsgsRq");
                                aggregateItemNonInventoryElement.AppendChild(qbXMLMsgsRqElement);
                                // With stopOnError, QuickBooks stops at the first failing request
                                // in the message set. Each set built here holds a single request.
                                qbXMLMsgsRqElement.SetAttribute("onError", "stopOnError");
                                XmlElement ItemQueryRqAddElement = pxmlDoc.CreateElement("ItemQueryRq");
                                qbXMLMsgsRqElement.AppendChild(ItemQueryRqAddElement);
                                ItemQueryRqAddElement.SetAttribute("requestID", "1");
                                // For a deeper level, the query FullName joins the trimmed
                                // segments 0 to j, each followed by a colon; for example, "A:B" at
                                // j = 1 produces "A:B:". If that text comes out empty, the query
                                // is sent without a FullName.
                                if (j > 0)
                                {
                                    if (ParentSplit[j] != null && ParentSplit[j] != string.Empty)
                                    {
                                        XmlElement FullNameElement = pxmlDoc.CreateElement("FullName");
                                        for (i = 0; i <= j; i++)
                                        {
                                            if (ParentSplit[i].Trim() != string.Empty)
                                            {
                                                FullNameElement.InnerText += ParentSplit[i].Trim() + ":";
                                            }
                                        }
                                        if (FullNameElement.InnerText != string.Empty)
                                        {
                                            ItemQueryRqAddElement.AppendChild(FullNameElement);
                                        }
                                    }
                                }
                                else
                                {
                                    // Top level: slot 0 is sent as the FullName without trimming.
                                    XmlElement FullNameElement = pxmlDoc.CreateElement("FullName");
                                    FullNameElement.InnerText = ParentSplit[j];
                                    ItemQueryRqAddElement.AppendChild(FullNameElement);
                                }
                                string output = pxmlDoc.OuterXml;
                                string resp = string.Empty;
                                try
                                {
                                    // The request goes through the shared session ticket and
                                    // request processor held by CommonUtilities, so a QuickBooks
                                    // session must already be open. An exception is only logged,
                                    // which leaves resp empty.
                                    resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, output);
                                }
                                catch (System.Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // The response handling sits in finally, so it also runs after
                                    // a logged exception, but the empty-resp test makes it do
                                    // nothing in that case.
                                    if (resp != string.Empty)
                                    {
                                        XmlDocument xmldoc = new XmlDocument();
                                        xmldoc.LoadXml(resp);
                                        string Messsage1 = string.Empty;
                                        // Reads statusSeverity from the ItemQueryRs node; with one
                                        // request there is one such node. If none is found,
                                        // Messsage1 stays empty and no add is attempted for this
                                        // level.
                                        foreach (XmlNode oNode in xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            Messsage1 = oNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        xmldoc.RemoveAll();
                                        // Only Error or Warn leads to an add request. Any other
                                        // severity, such as Info, leaves this level alone.
                                        if (Messsage1 == "Error" || Messsage1 == "Warn")
                                        {
                                            //Create Headers
                                            XmlDocument xmlDoc = new XmlDocument();
                                            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", null, null));
                                            xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXML = xmlDoc.CreateElement("QBXML");
                                            xmlDoc.AppendChild(qbXML);
                                            XmlElement qbXMLMsgsRq = xmlDoc.CreateElement("QBXMLMsgsRq");
                                            qbXML.AppendChild(qbXMLMsgsRq);
                                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                            // Builds an ItemServiceAddRq with requestID 1 in the
                                            // same envelope as the query. The appends below fix
                                            // the child order: Name, optional ParentRef, optional
                                            // SalesTaxCodeRef, then an optional SalesOrPurchase or
                                            // SalesAndPurchase block.
                                            XmlElement ItemServiceAddRq = xmlDoc.CreateElement("ItemServiceAddRq");
                                            qbXMLMsgsRq.AppendChild(ItemServiceAddRq);
                                            ItemServiceAddRq.SetAttribute("requestID", "1");
                                            XmlElement ItemServiceAdd = xmlDoc.CreateElement("ItemServiceAdd");
                                            ItemServiceAddRq.AppendChild(ItemServiceAdd);
                                            XmlElement Name = xmlDoc.CreateElement("Name");
                                            // Name is the level's own segment, such as
                                            // "Consulting" for "Services:Consulting" at j = 1.
                                            Name.InnerText = ParentSplit[j];
                                            ItemServiceAdd.AppendChild(Name);
                                            // ParentRef FullName joins the trimmed segments 0 to
                                            // j-1, each followed by a colon, so
                                            // "Services:Consulting" at j = 1 gives "Services:".
                                            // The top level gets no ParentRef.
                                            if (j > 0 && ParentSplit[j] != null && ParentSplit[j] != string.Empty)
                                            {
                                                XmlElement FullNameElement = xmlDoc.CreateElement("FullName");
                                                for (k = 0; k <= j - 1; k++)
                                                {
                                                    if (ParentSplit[k].Trim() != string.Empty)
                                                    {
                                                        FullNameElement.InnerText += ParentSplit[k].Trim() + ":";
                                                    }
                                                }
                                                if (FullNameElement.InnerText != string.Empty)
                                                {
                                                    XmlElement ParentRef = xmlDoc.CreateElement("ParentRef");
                                                    ItemServiceAdd.AppendChild(ParentRef);
                                                    ParentRef.AppendChild(FullNameElement);
                                                }
                                            }
                                            // The default tax code is added only when it is
                                            // non-empty and shorter than 4 characters. A longer
                                            // default leaves the new item without a
                                            // SalesTaxCodeRef.
                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length<4)
                                            {
                                                XmlElement SalesTaxCodeRef = xmlDoc.CreateElement("SalesTaxCodeRef");
                                                ItemServiceAdd.AppendChild(SalesTaxCodeRef);
                                                XmlElement FullName = xmlDoc.CreateElement("FullName");
                                                FullName.InnerText = defaultSettings.TaxCode;
                                                SalesTaxCodeRef.AppendChild(FullName);
                                            }

                                            // Account choice: a row SalesOrPurchaseAccountFullName
                                            // produces a SalesOrPurchase AccountRef, but only when
                                            // an income account is also known from the settings or
                                            // the row. Otherwise, the row's income or expense
                                            // account produces a SalesAndPurchase block. If none
                                            // of the three row accounts is set, the new item gets
                                            // no account element.
                                            if (SalesOrPurchaseAccountFullName != string.Empty)
                                            {
                                                if (defaultSettings.IncomeAccount!=string.Empty || SalesAndPurchaseIncomeAccountFullName!=string.Empty)
                                                {
                                                    XmlElement SalesOrPurchase = xmlDoc.CreateElement("SalesOrPurchase");
                                                    ItemServiceAdd.AppendChild(SalesOrPurchase);
                                                    XmlElement AccountRef = xmlDoc.CreateElement("AccountRef");
                                                    SalesOrPurchase.AppendChild(AccountRef);
                                                    XmlElement FullName = xmlDoc.CreateElement("FullName");
                                                    // The outer test already required
                                                    // SalesOrPurchaseAccountFullName, so the row's own
                                                    // account is the one written here.
                                                    if(SalesOrPurchaseAccountFullName!=string.Empty)
                                                        FullName.InnerText =SalesOrPurchaseAccountFullName;
                                                    else
                                                        FullName.InnerText = defaultSettings.IncomeAccount;
                                                    AccountRef.AppendChild(FullName);
                                                }
                                            }
                                            else if (SalesAndPurchaseExpenseAccountFullName != string.Empty || SalesAndPurchaseIncomeAccountFullName != string.Empty)
                                            {
                                                XmlElement SalesAndPurchase = xmlDoc.CreateElement("SalesAndPurchase");
                                                ItemServiceAdd.AppendChild(SalesAndPurchase);
                                                // IncomeAccountRef prefers the row's income account
                                                // and falls back to the settings default. For
                                                // example, a row with only an expense account still
                                                // gets the default income account if the settings
                                                // have one.
                                                if (defaultSettings.IncomeAccount!=string.Empty ||  SalesAndPurchaseIncomeAccountFullName != string.Empty)
                                                {
                                                    XmlElement IncomeAccountRef = xmlDoc.CreateElement("IncomeAccountRef");
                                                    SalesAndPurchase.AppendChild(IncomeAccountRef);
                                                    XmlElement IncomeAccountFullName = xmlDoc.CreateElement("FullName");
                                                    if (SalesAndPurchaseIncomeAccountFullName != string.Empty)
                                                        IncomeAccountFullName.InnerText = SalesAndPurchaseIncomeAccountFullName;
                                                    else
                                                        IncomeAccountFullName.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccountRef.AppendChild(IncomeAccountFullName);
                                                }

                                                // ExpenseAccountRef is written only from the row;
                                                // this method has no default expense account.
                                                if (SalesAndPurchaseExpenseAccountFullName != string.Empty)
                                                {
                                                    XmlElement ExpenseAccountRef = xmlDoc.CreateElement("ExpenseAccountRef");
                                                    SalesAndPurchase.AppendChild(ExpenseAccountRef);
                                                    XmlElement ExpenseAccountFullName = xmlDoc.CreateElement("FullName");
                                                    if (SalesAndPurchaseExpenseAccountFullName != string.Empty)
                                                        ExpenseAccountFullName.InnerText = SalesAndPurchaseExpenseAccountFullName;
                                                    ExpenseAccountRef.AppendChild(ExpenseAccountFullName);
                                                }
                                            }

                                            string resp1 = string.Empty;
                                            string outputs = xmlDoc.OuterXml;
                                            try
                                            {
                                                // The add request uses the same session. Parsing an
                                                // empty or malformed response throws, and that
                                                // exception is caught and logged below.
                                                resp1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputs);
                                                XmlDocument xmlDoc1 = new XmlDocument();
                                                xmlDoc1.LoadXml(resp1);
                                                string Messsage = string.Empty;
                                                String OutputMessage = string.Empty;
                                                // Both statusSeverity and statusMessage are read
                                                // from the ItemServiceAddRs node, so a node missing
                                                // either attribute throws and lands in the catch.
                                                foreach (XmlNode oNode in xmlDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                {
                                                    Messsage = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    OutputMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                xmlDoc1.RemoveAll();
                                                // An Error or Warn result opens a modal ErrorSummary
                                                // with the message. The loop waits until the dialog
                                                // closes, then the message is written to the error
                                                // log.
                                                if (Messsage == "Error" || Messsage == "Warn")
                                                {
                                                    ErrorSummary summaryReport = new ErrorSummary(OutputMessage);
                                                    summaryReport.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(OutputMessage);
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                // Failures are logged with their message and stack
                                                // trace, and the next level is still tried, so a
                                                // child can be queried and added after its parent's
                                                // add failed.
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }
                else
                {
                    // A cancel in the second pass also returns null, even though the first pass
                    // finished and its entries were complete.
                    return null;
                }
            }
            #endregion
            // Returned only when both passes run to the end. This method builds the entries but
            // does not send them; the caller receives them for that.
            return ItemServiceQBEntryCollections;
        }
    }
}
