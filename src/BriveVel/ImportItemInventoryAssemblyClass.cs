/*
 * Turns the rows of an imported DataTable into a collection of inventory assembly entries. It then
 * queries QuickBooks for each level of every ParentFullName path and sends an add request for a
 * level when the query reports an error or warning. The first pass checks each mapped column
 * against a length or format rule and asks the user, through CommonUtilities.ShowMessage, whether
 * to skip the row, stop the import, keep the value or stop asking; the answer 'Abort' sets the
 * shared isIgnoreAll flag so later values pass without prompts. A row whose Name already has an
 * entry only adds an assembly line to it. Between the passes the log folder is resolved and its
 * request files are deleted, and the second pass sends qbXML through the request processor and
 * session ticket held by CommonUtilities. Cancelling the background worker during either pass
 * makes the method return null.
 */
using System;
using System.IO;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using System.Globalization;
using Interop.QBXMLRP2;
using System.Xml;
using System.ComponentModel;
using System.Threading;
using QuickBookEntities;
using BriveVel;
using Streams;
namespace BriveVel
{
    /// <summary>
    /// Keeps per-import state in the public isIgnoreAll and isQuit fields, which
    /// ImportItemInventoryAssemblyData resets at its start; callers that share the object from
    /// GetInstance also share those flags.
    /// </summary>
    public class ImportItemInventoryAssemblyClass
    {
        #region Private Member
        /// <summary>
        /// Backs GetInstance. It stays null until the first GetInstance call and then holds that
        /// one object for the life of the process, since nothing here clears it.
        /// </summary>
        private static ImportItemInventoryAssemblyClass m_ImportItemInventoryAssemblyClass;
        /// <summary>
        /// Set to true when the user answers 'Abort' to any prompt. While it is true, each later
        /// check in the same call skips the dialog and stores the value as it came from the row,
        /// neither truncated nor validated. It is reset to false at the start of each import.
        /// </summary>
        public bool isIgnoreAll;
        /// <summary>
        /// Reset to false at the start of each import; no other code in this class reads or changes
        /// it.
        /// </summary>
        public bool isQuit;

        /// <summary>
        /// Limit for tax code full names, applied to both SalesTaxCodeFullName and
        /// PurchaseTaxCodeFullName; a four-character code such as 'ABCD' exceeds it and, on
        /// 'Ignore', is cut to 'ABC'.
        /// </summary>
        private const int SALES_TAX_CODE_FULL_NAME_LENGTH = 3;
        /// <summary>
        /// Longest sales description kept as is; a longer text triggers the length prompt and, on
        /// 'Ignore', only its first 4095 characters are stored.
        /// </summary>
        private const int INV_ADD_SALESDESC_MAX_LENGTH = 4095;
        /// <summary>
        /// Same limit and same handling as the sales description, applied to the PurchaseDesc
        /// column.
        /// </summary>
        private const int INV_ADD_PURCHASEDESC_MAX_LENGTH = 4095;
        /// <summary>
        /// Limit for income account full names. The COGS and asset account limits below share the
        /// value 159, so a 200-character account name is cut to its first 159 characters on
        /// 'Ignore'.
        /// </summary>
        private const int INV_ADD_INCOMEACCOUNTREF_FULLNAME_MAX_LENGTH = 159;
        private const int INV_ADD_COGSREFACCOUNT_FULLNAME_MAX_LENGTH = 159;
        private const int INV_ADD_ASSETACCOUNTREF_FULLNAME_MAX_LENGTH = 159;
        /// <summary>
        /// Preferred vendor full names are held to 41 characters; a 50-character vendor name
        /// prompts and, on 'Ignore', keeps only its first 41 characters.
        /// </summary>
        private const int INV_ADD_PREFVENDORREF_FULLNAME_MAX_LENGTH = 41;
        /// <summary>
        /// Limit for the inventory item named on each assembly line, checked the same way for
        /// parent rows and child rows.
        /// </summary>
        private const int INV_ADD_ITEMREF_FULLNAME_MAX_LENGTH = 159;
        #endregion

        #region Constructor
        /// <summary>
        /// Public, so besides the shared object from GetInstance a caller can create its own
        /// instance, with its own pair of flags.
        /// </summary>
        public ImportItemInventoryAssemblyClass()
        {

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call, so the flags it holds carry across callers that use it.
        /// </summary>
        public static ImportItemInventoryAssemblyClass GetInstance()
        {
            if (m_ImportItemInventoryAssemblyClass == null)
            {
                m_ImportItemInventoryAssemblyClass = new ImportItemInventoryAssemblyClass();
            }

            return m_ImportItemInventoryAssemblyClass;
        }

        #region ItemInventoryAssemblyAdd

        /// <summary>
        /// To get the collection of item inventory assemblies to add.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>

        public ItemInventoryAssemblyQBEntryCollection ImportItemInventoryAssemblyData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries are gathered here and returned at the end. A null return instead means the
            // user answered 'No' at a prompt, the background worker was cancelled, or
            // defaultSettings was null. QBFileName is used only for the tax code and tax rate
            // lookups. logDirectory is overwritten from configuration before it is read. An entry
            // joins this collection only after all its columns are handled, so a row skipped with
            // 'Cancel' leaves nothing behind.
            ItemInventoryAssemblyQBEntryCollection itemInventoryAssemblyCollection = new ItemInventoryAssemblyQBEntryCollection();

            // Initially flags are false.
            isIgnoreAll = false;
            isQuit = false;

            // One-based counter for the progress label. It advances before the empty-row check, so
            // skipped blank rows still count; the third row shows 'Validating row 3 of 10...'
            // whether or not row 2 was blank.
            int rowIndex = 1;

            // Looks up the main import form by name among the open forms. If no form with that
            // name is open, the cast yields null and reading its worker on the next line throws,
            // so this method needs that form to be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // The form's worker is used here only to read CancellationPending before each row and
            // to report progress; this method neither starts nor stops it.
            BackgroundWorker bWorker = objTransactionImporter.backgroundWorkerProcessLoader;

            #region Creating xml file to import
            // First pass. Each row either starts a new entry or, when
            // FindItemInventoryAssemblyEntry returns an entry for its Name, adds one assembly line
            // to that entry.
            foreach (DataRow dr in dt.Rows)
            {
                // Checked once per row. When cancellation is pending, the else branch returns null
                // at once and drops every entry collected so far.
                if (bWorker.CancellationPending != true)
                {
                    // Just to show some progress...
                    Thread.Sleep(100);

                    // Update the progress bar
                    bWorker.ReportProgress(0);
                    // This is to change the number of rows validated for the label dynamically
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowIndex++ + " of " +
                                                                      dt.Rows.Count + "...";
                    // Skips rows where every column holds DBNull. The try with an empty catch lets
                    // any error raised by this check fall through to normal processing of the row.
                    try
                    {
                        int count = 0;
                        Boolean isRowEmpty = false;
                        // With three columns holding null, value, null, count ends at 2 and
                        // isRowEmpty is reset to false after the last column, because 2 differs
                        // from 3. Only when all three are null does the last step leave isRowEmpty
                        // true with count 3. Empty strings are not DBNull, so a row of empty
                        // strings is processed.
                        for (int col = 0; col < dt.Columns.Count; col++)
                        {
                            isRowEmpty = dr.IsNull(dt.Columns[col]);
                            if (isRowEmpty == true)
                            {
                                count++;
                                if (count != dt.Columns.Count)
                                {
                                    isRowEmpty = false;
                                }
                            }
                        }
                        // Both conditions must hold. 'continue' moves to the next row without
                        // touching the collection, but the row counter has already advanced.
                        if (isRowEmpty == true && count == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }

                    #region Variable Declaration
                    // tmpDateTime receives parsed inventory dates, and strDate holds the raw
                    // InventoryDate text of the current row.
                    DateTime tmpDateTime = new DateTime();
                    string strDate = string.Empty;

                    #endregion

                    // Rows are read only when the table has a Name column. Without it no entry is
                    // created, and the method goes on to the log and parent steps with an empty
                    // collection.
                    if (dt.Columns.Contains("Name"))
                    {
                        // The new object is replaced at once by the lookup result. A null result
                        // makes this a parent row; any other result makes it a child row of the
                        // entry found.
                        ItemInventoryAssemblyQBEntry itemInventoryAssemblyQBEntry = new ItemInventoryAssemblyQBEntry();
                        //Verify is it child or parent
                        itemInventoryAssemblyQBEntry = itemInventoryAssemblyCollection.FindItemInventoryAssemblyEntry(dr["Name"].ToString());
                        #region ParentRow
                        // Parent row: every mapped column is read into a fresh entry, and the
                        // entry is added to the collection only after its last field. Any 'Cancel'
                        // on the way therefore drops the whole row. With rows named 'Kit', 'Kit',
                        // 'Box' there are two entries, and the second 'Kit' row contributes only
                        // its line.
                        if (itemInventoryAssemblyQBEntry == null)
                        {
                            #region ItemInventory AddMode
                            itemInventoryAssemblyQBEntry = new ItemInventoryAssemblyQBEntry();
                            // Name
                            if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    // While isIgnoreAll is false the user is asked; once it is
                                    // set, the else branch stores the full name without
                                    // truncation.
                                    if (!isIgnoreAll)
                                    {
                                        // Dialog answers are compared by their enum names.
                                        // 'Cancel' skips this row, 'No' ends the import with null,
                                        // 'Ignore' keeps a shortened value, and 'Abort' keeps the
                                        // full value and stops all later prompts. Any other answer
                                        // assigns nothing, and the row continues without a Name.
                                        string strName = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strName, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // A 40-character name keeps its first 31 characters.
                                            // Substring cannot run past the end here, because this
                                            // branch is reached only when the length exceeds 31.
                                            itemInventoryAssemblyQBEntry.Name = (dr["Name"].ToString()).Substring(0, QBLengthConstants.MAXLENGTH_31);
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            // From here on isIgnoreAll stays true for the rest of
                                            // this call, and this name is stored at full length
                                            // even though it exceeds the limit.
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.Name = dr["Name"].ToString();
                                        }
                                    }
                                    else { itemInventoryAssemblyQBEntry.Name = dr["Name"].ToString(); }
                                }
                                else { itemInventoryAssemblyQBEntry.Name = dr["Name"].ToString(); }
                            }
                            // IsActive
                            if (dt.Columns.Contains("IsActive"))
                            {
                                // The literal '<None>' and empty text both leave IsActive unset,
                                // so the entry carries no value for it.
                                if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                                {
                                    int result = 0;
                                    // Numeric text maps by its sign: '1' or '5' gives 'true',
                                    // while '0' or '-2' gives 'false'. TryParse already holds the
                                    // number in result; Convert.ToInt32 reads the same text again
                                    // and cannot fail here.
                                    if (int.TryParse(dr["IsActive"].ToString(), out result))
                                    {
                                        itemInventoryAssemblyQBEntry.IsActive = ((Convert.ToInt32(dr["IsActive"].ToString())) > 0) ? "true" : "false";
                                    }
                                    else
                                    {
                                        string errorStr = string.Empty;
                                        // Non-numeric text is accepted only as true or false, in
                                        // any letter case, and is stored lower-cased, so 'TRUE'
                                        // becomes 'true'. Anything else, such as 'yes', is marked
                                        // invalid.
                                        if (dr["IsActive"].ToString().ToLower() == "true")
                                        {
                                            itemInventoryAssemblyQBEntry.IsActive = (dr["IsActive"].ToString()).ToLower();
                                        }
                                        else if (dr["IsActive"].ToString().ToLower() == "false")
                                        {
                                            itemInventoryAssemblyQBEntry.IsActive = (dr["IsActive"].ToString()).ToLower();
                                        }
                                        else
                                        {
                                            errorStr = "invalid";
                                        }
                                        // errorStr serves only as a marker: it stays empty for
                                        // accepted text and becomes 'invalid' otherwise, which
                                        // routes the value to the prompt.
                                        if (errorStr != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strActontype = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dialogResult = CommonUtilities.ShowMessage(strActontype, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dialogResult) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(dialogResult) == "No")
                                                    return null;
                                                else if (Convert.ToString(dialogResult) == "Ignore")
                                                {
                                                    // 'Ignore' stores the text unchanged, e.g. 'yes', so
                                                    // a value outside true and false can reach the
                                                    // entry.
                                                    itemInventoryAssemblyQBEntry.IsActive = dr["IsActive"].ToString();
                                                }
                                                else if (Convert.ToString(dialogResult) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    itemInventoryAssemblyQBEntry.IsActive = dr["IsActive"].ToString();
                                                }
                                            }
                                            else
                                            { itemInventoryAssemblyQBEntry.IsActive = dr["IsActive"].ToString(); }
                                        }
                                    }
                                }
                            }
                            // ParentRef 
                            if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["ParentFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    // Parent full names share the 31-character limit of Name. The
                                    // check runs on the whole colon-separated path text, not on
                                    // each segment.
                                    if (!isIgnoreAll)
                                    {
                                        string strInvParentFullname = "This Parent FullName (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strInvParentFullname, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // 'Ignore' first builds the reference from the full
                                            // text. When its FullName is non-null, it then
                                            // rebuilds the reference from the first 31 characters,
                                            // so a 35-character path keeps characters 0 to 30.
                                            itemInventoryAssemblyQBEntry.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.ParentRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.ParentRef.FullName = null;
                                            }
                                            else
                                            {
                                                itemInventoryAssemblyQBEntry.ParentRef = new ParentRef(dr["ParentFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.ParentRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.ParentRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll set, the over-long path is kept whole.
                                        itemInventoryAssemblyQBEntry.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.ParentRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.ParentRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Paths within the limit are stored as given. The same column
                                    // is read again in the second pass to query and create each
                                    // level of the path in QuickBooks.
                                    itemInventoryAssemblyQBEntry.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.ParentRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.ParentRef.FullName = null;
                                    }
                                }
                            }

                            // UnitOfMeasureSetRef
                            if (dt.Columns.Contains("UnitOfMeasureSetFullName") && dr["UnitOfMeasureSetFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["UnitOfMeasureSetFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    // Unit of measure set names follow the same 31-character rule
                                    // and the same four answers as the parent path.
                                    if (!isIgnoreAll)
                                    {
                                        string strUOFMFullname = "This UnitOfMeasureSet FullName (" + dr["UnitOfMeasureSetFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strUOFMFullname, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a 45-character set name is cut to its
                                                // first 31 characters.
                                                itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Once the user has chosen 'Abort' earlier in the import,
                                        // an over-long set name is stored at full length without a
                                        // prompt.
                                        itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.UnitOfMeasureSetRef.FullName = null;
                                    }
                                }
                            }

                            // IsTaxIncluded
                            if (dt.Columns.Contains("IsTaxInclude"))
                            {
                                // The source column is named 'IsTaxInclude', while the entry field
                                // is IsTaxIncluded. The value follows the same rules as IsActive,
                                // and it has to be filled before the amount columns below, because
                                // their gross-to-net step reads it.
                                if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                                {
                                    int result = 0;
                                    if (int.TryParse(dr["IsTaxInclude"].ToString(), out result))
                                    {
                                        // Numbers map by sign as for IsActive, so '1' is stored as
                                        // 'true' and the later check for 'true' passes.
                                        itemInventoryAssemblyQBEntry.IsTaxIncluded = ((Convert.ToInt32(dr["IsTaxInclude"].ToString())) > 0) ? "true" : "false";
                                    }
                                    else
                                    {
                                        string errorStr = string.Empty;
                                        if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                        {
                                            itemInventoryAssemblyQBEntry.IsTaxIncluded = (dr["IsTaxInclude"].ToString()).ToLower();
                                        }
                                        else if (dr["IsTaxInclude"].ToString().ToLower() == "false")
                                        {
                                            itemInventoryAssemblyQBEntry.IsTaxIncluded = (dr["IsTaxInclude"].ToString()).ToLower();
                                        }
                                        else
                                        {
                                            errorStr = "invalid";
                                        }
                                        if (errorStr != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strTaxInclude = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dialogResult = CommonUtilities.ShowMessage(strTaxInclude, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dialogResult) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(dialogResult) == "No")
                                                    return null;
                                                else if (Convert.ToString(dialogResult) == "Ignore")
                                                {
                                                    // 'Ignore' keeps the raw text, such as 'Y'. The
                                                    // gross-to-net checks below compare only against
                                                    // 'true' and '1', so such a value leaves the amounts
                                                    // unconverted.
                                                    itemInventoryAssemblyQBEntry.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                                }
                                                else if (Convert.ToString(dialogResult) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    itemInventoryAssemblyQBEntry.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                                }
                                            }
                                            else
                                            { itemInventoryAssemblyQBEntry.IsTaxIncluded = dr["IsTaxInclude"].ToString(); }
                                        }
                                    }
                                }
                            }

                            // SalesTaxCodeRef
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["SalesTaxCodeFullName"].ToString().Length > SALES_TAX_CODE_FULL_NAME_LENGTH)
                                {
                                    // Tax code names are limited to three characters, far fewer
                                    // than the other names; the same constant governs the purchase
                                    // tax code.
                                    if (!isIgnoreAll)
                                    {
                                        string strSalesTaxCode = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strSalesTaxCode, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a code such as 'ABCD' is cut to 'ABC'
                                                // by keeping its first three characters.
                                                itemInventoryAssemblyQBEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, SALES_TAX_CODE_FULL_NAME_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // After an earlier 'Abort', an over-long tax code is
                                        // stored whole without asking.
                                        itemInventoryAssemblyQBEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemInventoryAssemblyQBEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }

                            // SalesDesc
                            if (dt.Columns.Contains("SalesDesc") && dr["SalesDesc"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["SalesDesc"].ToString().Length > INV_ADD_SALESDESC_MAX_LENGTH)
                                {
                                    // Descriptions allow up to 4095 characters, and the whole
                                    // text, however long, is shown inside the prompt.
                                    if (!isIgnoreAll)
                                    {
                                        string strSalesDesc = "This SalesDesc (" + dr["SalesDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strSalesDesc, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Keeps characters 0 through 4094 of an over-long
                                            // description, so a 5000-character text loses its last
                                            // 905 characters.
                                            itemInventoryAssemblyQBEntry.SalesDesc = ((dr["SalesDesc"].ToString()).Substring(0, (INV_ADD_SALESDESC_MAX_LENGTH)));
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.SalesDesc = dr["SalesDesc"].ToString();
                                        }
                                    }
                                    else
                                    { itemInventoryAssemblyQBEntry.SalesDesc = dr["SalesDesc"].ToString(); }
                                }
                                else
                                { itemInventoryAssemblyQBEntry.SalesDesc = dr["SalesDesc"].ToString(); }
                            }

                            #region condition to round off salesPrice

                            // tmpAmount receives the tax rate text used for gross-to-net
                            // conversion. It stays empty when that setting is off or the row has
                            // no sales tax code, and the amount blocks below then skip conversion.
                            string tmpAmount = string.Empty;
                            string tmpTaxCodeRef = string.Empty;
                            // Checked for each parent row, possibly after earlier columns have
                            // already prompted. Without settings the import stops: it logs an
                            // error, shows a message box and returns null.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return null;
                            }
                            // When GrossToNet is '1', the row's sales tax code is resolved to a
                            // full name and its rate is fetched from the company file. This
                            // happens once per parent row, and the rate text then serves
                            // SalesPrice, PurchaseCost and TotalValue alike.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string taxCodeFullName = dr["SalesTaxCodeFullName"].ToString();
                                    tmpTaxCodeRef = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, taxCodeFullName);
                                    tmpAmount = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, tmpTaxCodeRef);
                                }
                            }

                            // SalesPrice
                            if (dt.Columns.Contains("SalesPrice") && dr["SalesPrice"].ToString() != string.Empty)
                            {
                                // decTemp receives the parsed price and is also the value that
                                // gets rounded when conversion applies. For countries outside the
                                // three listed below, it therefore stays the price as entered.
                                decimal decTemp = new decimal(0);

                                // Text that is not a decimal in the current culture, such as
                                // '12,5x', goes to the prompt; 'Ignore' and 'Abort' store it
                                // unchanged.
                                if (!decimal.TryParse((dr["SalesPrice"].ToString()), out decTemp))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string instrSalesPrice = "This SalesPrice ( " + dr["SalesPrice"].ToString()
                                            + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(instrSalesPrice, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {

                                            // The unparsed text becomes the SalesPrice as is, with
                                            // no zero padding.
                                            string str = (dr["SalesPrice"].ToString());
                                            itemInventoryAssemblyQBEntry.SalesPrice = str;

                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = (dr["SalesPrice"].ToString());
                                            itemInventoryAssemblyQBEntry.SalesPrice = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = (dr["SalesPrice"].ToString());
                                        itemInventoryAssemblyQBEntry.SalesPrice = str;
                                    }
                                }
                                else
                                {
                                    // A valid price is either converted from gross to net or
                                    // formatted with leading zeros; both paths leave SalesPrice
                                    // non-null.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        // Conversion needs a rate from the lookup above and a
                                        // non-empty IsTaxIncluded. A row without an IsTaxInclude
                                        // value or without a sales tax code keeps its price as
                                        // entered.
                                        if (tmpAmount != string.Empty && itemInventoryAssemblyQBEntry.IsTaxIncluded != null && itemInventoryAssemblyQBEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemInventoryAssemblyQBEntry.IsTaxIncluded == "true" || itemInventoryAssemblyQBEntry.IsTaxIncluded == "1")
                                            {
                                                // Convert.ToDecimal reads the same text that
                                                // TryParse already accepted, so it does not fail
                                                // here.
                                                decimal amount = Convert.ToDecimal(dr["SalesPrice"].ToString());
                                                // Only the AU, UK and CA country settings divide out
                                                // the tax. For any other country, decTemp stays the
                                                // parsed price and is still rounded and stored
                                                // below, so the zero-padded fallback is not used.
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxRate = Convert.ToDecimal(tmpAmount);
                                                    // Net equals gross divided by one plus the rate: a
                                                    // price of 110 with a rate of 10 gives 110 / 1.1 =
                                                    // 100, and a rate of 0 leaves the price unchanged.
                                                    decTemp = amount / ((taxRate / 100) + 1);
                                                }
                                                // Rounds to five decimal places using the default
                                                // to-even rounding of Math.Round for decimals, so
                                                // 33.333333 becomes 33.33333.
                                                itemInventoryAssemblyQBEntry.SalesPrice = Convert.ToString(Math.Round(decTemp, 5));
                                            }
                                        }
                                        // Reached with SalesPrice still null when no conversion
                                        // took place, for example because tax is not included or
                                        // no rate was found.
                                        if (itemInventoryAssemblyQBEntry.SalesPrice == null)
                                        {
                                            // The format pads the integer part to at least six
                                            // digits and rounds to two decimals: 12.5 becomes
                                            // '000012.50', and 1234567.891 becomes '1234567.89'.
                                            itemInventoryAssemblyQBEntry.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesPrice"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        // Without gross-to-net, a valid price is formatted the
                                        // same way, so 7 becomes '000007.00'.
                                        itemInventoryAssemblyQBEntry.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesPrice"].ToString()));
                                    }
                                }
                            }
                            #endregion

                            #region IncomeAccountRef.FullName assign

                            // IncomeAccountFullName
                            if (dt.Columns.Contains("IncomeAccountFullName") && dr["IncomeAccountFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["IncomeAccountFullName"].ToString().Length > INV_ADD_INCOMEACCOUNTREF_FULLNAME_MAX_LENGTH)
                                {
                                    // Income account full names may run to 159 characters, and the
                                    // same four answers apply.
                                    if (!isIgnoreAll)
                                    {
                                        string strIncomeAccountFullName = "This IncomeAccount FullName (" + dr["IncomeAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strIncomeAccountFullName, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.IncomeAccountRef = new IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a 170-character account name is cut to
                                                // its first 159 characters.
                                                itemInventoryAssemblyQBEntry.IncomeAccountRef = new IncomeAccountRef(dr["IncomeAccountFullName"].ToString().Substring(0, INV_ADD_INCOMEACCOUNTREF_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // After 'Abort' the full account name is stored and
                                            // later rows are no longer asked.
                                            itemInventoryAssemblyQBEntry.IncomeAccountRef = new IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyQBEntry.IncomeAccountRef = new IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // This column is also read directly from the row in the second
                                    // pass. There it takes precedence over the default income
                                    // account for each parent item created.
                                    itemInventoryAssemblyQBEntry.IncomeAccountRef = new IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.IncomeAccountRef.FullName = null;
                                    }
                                }
                            }

                            #endregion

                            // PurchaseDesc
                            if (dt.Columns.Contains("PurchaseDesc") && dr["PurchaseDesc"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["PurchaseDesc"].ToString().Length > INV_ADD_PURCHASEDESC_MAX_LENGTH)
                                {
                                    // Purchase descriptions share the 4095-character limit and the
                                    // prompt wording of sales descriptions.
                                    if (!isIgnoreAll)
                                    {
                                        string strPurchaseDesc = "This PurchaseDesc (" + dr["PurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strPurchaseDesc, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // A 4100-character purchase description keeps its
                                            // first 4095 characters on 'Ignore'.
                                            itemInventoryAssemblyQBEntry.PurchaseDesc = ((dr["PurchaseDesc"].ToString()).Substring(0, (INV_ADD_PURCHASEDESC_MAX_LENGTH)));
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.PurchaseDesc = dr["PurchaseDesc"].ToString();
                                        }
                                    }
                                    else
                                    { itemInventoryAssemblyQBEntry.PurchaseDesc = dr["PurchaseDesc"].ToString(); }
                                }
                                else
                                { itemInventoryAssemblyQBEntry.PurchaseDesc = dr["PurchaseDesc"].ToString(); }
                            }

                            #region PurchaseCost

                            // Purchase cost follows the same rules as SalesPrice, including
                            // gross-to-net conversion with the rate found for the sales tax code;
                            // the purchase tax code plays no part in that rate.
                            if (dt.Columns.Contains("PurchaseCost") && dr["PurchaseCost"].ToString() != string.Empty)
                            {
                                decimal decTemp1 = new decimal(0);
                                if (!decimal.TryParse((dr["PurchaseCost"].ToString()), out decTemp1))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strPurchaseCost = "This PurchaseCost ( " + dr["PurchaseCost"].ToString()
                                            + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strPurchaseCost, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {

                                            string str = (dr["PurchaseCost"].ToString());
                                            itemInventoryAssemblyQBEntry.PurchaseCost = str;

                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = (dr["PurchaseCost"].ToString());
                                            itemInventoryAssemblyQBEntry.PurchaseCost = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = (dr["PurchaseCost"].ToString());
                                        itemInventoryAssemblyQBEntry.PurchaseCost = str;
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (tmpAmount != string.Empty && itemInventoryAssemblyQBEntry.IsTaxIncluded != null && itemInventoryAssemblyQBEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemInventoryAssemblyQBEntry.IsTaxIncluded == "true" || itemInventoryAssemblyQBEntry.IsTaxIncluded == "1")
                                            {
                                                decimal amount = Convert.ToDecimal(dr["PurchaseCost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxRate = Convert.ToDecimal(tmpAmount);
                                                    // A gross cost of 57.5 with a rate of 15 gives 57.5
                                                    // / 1.15 = 50.
                                                    decTemp1 = amount / ((taxRate / 100) + 1);
                                                }
                                                itemInventoryAssemblyQBEntry.PurchaseCost = Convert.ToString(Math.Round(decTemp1, 5));
                                            }
                                        }
                                        if (itemInventoryAssemblyQBEntry.PurchaseCost == null)
                                        {
                                            // Unconverted costs use the zero-padded format, so
                                            // 3.456 becomes '000003.46'.
                                            itemInventoryAssemblyQBEntry.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["PurchaseCost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyQBEntry.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["PurchaseCost"].ToString()));
                                    }
                                }
                            }

                            #endregion

                            #region PurchaseTaxCodeRef

                            // PurchaseTaxCodeRef
                            if (dt.Columns.Contains("PurchaseTaxCodeFullName") && dr["PurchaseTaxCodeFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["PurchaseTaxCodeFullName"].ToString().Length > SALES_TAX_CODE_FULL_NAME_LENGTH)
                                {
                                    // The purchase tax code is held to the same three characters
                                    // as the sales tax code.
                                    if (!isIgnoreAll)
                                    {
                                        string strPurchaseTaxCode = "This PurchaseTaxCode FullName (" + dr["PurchaseTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strPurchaseTaxCode, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' only the first three characters of the
                                                // purchase tax code are kept.
                                                itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString().Substring(0, SALES_TAX_CODE_FULL_NAME_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Codes of three characters or fewer are stored as given.
                                    itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.PurchaseTaxCodeRef.FullName = null;
                                    }
                                }
                            }

                            #endregion

                            #region COGSAccountRef

                            // COGSAccountRef
                            if (dt.Columns.Contains("COGSAccountFullName") && dr["COGSAccountFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["COGSAccountFullName"].ToString().Length > INV_ADD_COGSREFACCOUNT_FULLNAME_MAX_LENGTH)
                                {
                                    // COGS account names share the 159-character limit of the
                                    // income account.
                                    if (!isIgnoreAll)
                                    {
                                        string strCOGSAccountFullName = "This COGSAccount FullName (" + dr["COGSAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strCOGSAccountFullName, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.COGSAccountRef = new COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.COGSAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.COGSAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a COGS account name longer than 159
                                                // characters keeps its first 159.
                                                itemInventoryAssemblyQBEntry.COGSAccountRef = new COGSAccountRef(dr["COGSAccountFullName"].ToString().Substring(0, INV_ADD_COGSREFACCOUNT_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.COGSAccountRef = new COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.COGSAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.COGSAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyQBEntry.COGSAccountRef = new COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.COGSAccountRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.COGSAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // The second pass reads this column again, and there it takes
                                    // precedence over the default COGS account for created
                                    // parents.
                                    itemInventoryAssemblyQBEntry.COGSAccountRef = new COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.COGSAccountRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.COGSAccountRef.FullName = null;
                                    }
                                }
                            }

                            #endregion

                            // PrefVendorRef
                            if (dt.Columns.Contains("PrefVendorFullName") && dr["PrefVendorFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["PrefVendorFullName"].ToString().Length > INV_ADD_PREFVENDORREF_FULLNAME_MAX_LENGTH)
                                {
                                    // Preferred vendor names use the 41-character limit and the
                                    // same four answers.
                                    if (!isIgnoreAll)
                                    {
                                        string strPrefVendor = "This PrefVendor FullName (" + dr["PrefVendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strPrefVendor, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.PrefVendorRef = new PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.PrefVendorRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.PrefVendorRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a 50-character vendor name is cut to
                                                // 41 characters.
                                                itemInventoryAssemblyQBEntry.PrefVendorRef = new PrefVendorRef(dr["PrefVendorFullName"].ToString().Substring(0, INV_ADD_PREFVENDORREF_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.PrefVendorRef = new PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.PrefVendorRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.PrefVendorRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // After 'Abort' the vendor name is stored at full length.
                                        itemInventoryAssemblyQBEntry.PrefVendorRef = new PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.PrefVendorRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.PrefVendorRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemInventoryAssemblyQBEntry.PrefVendorRef = new PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.PrefVendorRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.PrefVendorRef.FullName = null;
                                    }
                                }
                            }

                            #region AssetAccountRef

                            // AssetAccountFullName
                            if (dt.Columns.Contains("AssetAccountFullName") && dr["AssetAccountFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["AssetAccountFullName"].ToString().Length > INV_ADD_ASSETACCOUNTREF_FULLNAME_MAX_LENGTH)
                                {
                                    // Asset account names share the 159-character account limit.
                                    if (!isIgnoreAll)
                                    {
                                        string strAssetAccountRefFullName = "This AssetAccountRef FullName (" + dr["AssetAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strAssetAccountRefFullName, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyQBEntry.AssetAccountRef = new AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.AssetAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.AssetAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' the asset account name keeps its first
                                                // 159 characters.
                                                itemInventoryAssemblyQBEntry.AssetAccountRef = new AssetAccountRef(dr["AssetAccountFullName"].ToString().Substring(0, INV_ADD_ASSETACCOUNTREF_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {

                                            isIgnoreAll = true;
                                            itemInventoryAssemblyQBEntry.AssetAccountRef = new AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                            if (itemInventoryAssemblyQBEntry.AssetAccountRef.FullName == null)
                                            {
                                                itemInventoryAssemblyQBEntry.AssetAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyQBEntry.AssetAccountRef = new AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                        if (itemInventoryAssemblyQBEntry.AssetAccountRef.FullName == null)
                                        {
                                            itemInventoryAssemblyQBEntry.AssetAccountRef.FullName = null;
                                        }
                                    }
                                }

                                else
                                {
                                    // This column is read again in the second pass, where it takes
                                    // precedence over the default asset account.
                                    itemInventoryAssemblyQBEntry.AssetAccountRef = new AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                    if (itemInventoryAssemblyQBEntry.AssetAccountRef.FullName == null)
                                    {
                                        itemInventoryAssemblyQBEntry.AssetAccountRef.FullName = null;
                                    }
                                }
                            }

                            #endregion

                            // BuildPoint
                            if (dt.Columns.Contains("BuildPoint") && dr["BuildPoint"].ToString() != string.Empty)
                            {

                                // Build point is copied as text, with no numeric or length check.
                                string str = dr["BuildPoint"].ToString();
                                itemInventoryAssemblyQBEntry.BuildPoint = str;

                            }
                            // QuantityOnHand
                            if (dt.Columns.Contains("QuantityOnHand") && dr["QuantityOnHand"].ToString() != string.Empty)
                            {

                                // Quantity on hand is likewise stored as raw text, so a value like
                                // '12 units' reaches the entry unchanged.
                                string str = dr["QuantityOnHand"].ToString();
                                itemInventoryAssemblyQBEntry.QuantityOnHand = str;

                            }

                            #region condition to round off Total value

                            // TotalValue
                            if (dt.Columns.Contains("TotalValue") && dr["TotalValue"].ToString() != string.Empty)
                            {
                                // TotalValue follows the SalesPrice pattern: a prompt for
                                // non-decimal text, gross-to-net conversion with the sales tax
                                // rate, and otherwise six-digit zero-padded formatting.
                                decimal decTemp = new decimal(0);

                                if (!decimal.TryParse((dr["TotalValue"].ToString()), out decTemp))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strTotalValue = "This TotalValue ( " + dr["TotalValue"].ToString()
                                            + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strTotalValue, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {

                                            string str = (dr["TotalValue"].ToString());
                                            itemInventoryAssemblyQBEntry.TotalValue = str;

                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string str = (dr["TotalValue"].ToString());
                                            itemInventoryAssemblyQBEntry.TotalValue = str;
                                        }
                                    }
                                    else
                                    {
                                        string str = (dr["TotalValue"].ToString());
                                        itemInventoryAssemblyQBEntry.TotalValue = str;
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (tmpAmount != string.Empty && itemInventoryAssemblyQBEntry.IsTaxIncluded != null && itemInventoryAssemblyQBEntry.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemInventoryAssemblyQBEntry.IsTaxIncluded == "true" || itemInventoryAssemblyQBEntry.IsTaxIncluded == "1")
                                            {
                                                decimal amount = Convert.ToDecimal(dr["TotalValue"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxRate = Convert.ToDecimal(tmpAmount);
                                                    // A total of 220 with a rate of 10 becomes 220 / 1.1
                                                    // = 200.
                                                    decTemp = amount / ((taxRate / 100) + 1);
                                                }
                                                itemInventoryAssemblyQBEntry.TotalValue = Convert.ToString(Math.Round(decTemp, 5));
                                            }
                                        }

                                        // Still null here only when no conversion applied, so the
                                        // zero-padded form is used.
                                        if (itemInventoryAssemblyQBEntry.TotalValue == null)
                                        {
                                            itemInventoryAssemblyQBEntry.TotalValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["TotalValue"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        // Without gross-to-net, 0.5 is stored as '000000.50'.
                                        itemInventoryAssemblyQBEntry.TotalValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["TotalValue"].ToString()));
                                    }
                                }
                            }

                            #endregion

                            #region InventoryDate assign using DateTime.Parse(dt.TransDate)

                            // InventoryDate
                            if (dt.Columns.Contains("InventoryDate") && dr["InventoryDate"].ToString() != string.Empty)
                            {
                                // The date is tried first with the current culture's rules and
                                // then with the fixed day/month/year pattern below. When either
                                // succeeds, it is stored as year-month-day text.
                                strDate = dr["InventoryDate"].ToString();

                                if (!DateTime.TryParse(strDate, out tmpDateTime))
                                {
                                    DateTime tmpActDate = new DateTime();
                                    bool isSuccess = false;
                                    try
                                    {
                                        // Exact day/month/year parsing with the invariant culture
                                        // accepts day-first text that the current culture rejects.
                                        // A mismatch throws, and the catch below sets isSuccess to
                                        // false.
                                        tmpActDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        isSuccess = true;
                                    }
                                    catch
                                    {
                                        isSuccess = false;

                                    }
                                    // Text that matches neither format goes to the usual prompt,
                                    // where 'Ignore' and 'Abort' store it unchanged.
                                    if (!isSuccess)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strInvDate = "This InventoryDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strInvDate, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(result) == "No")
                                                return null;
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // The unparsed date text is kept as typed, not in
                                                // year-month-day form.
                                                itemInventoryAssemblyQBEntry.InventoryDate = strDate;
                                            }
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                itemInventoryAssemblyQBEntry.InventoryDate = strDate;
                                            }
                                        }
                                        else
                                        { itemInventoryAssemblyQBEntry.InventoryDate = strDate; }
                                    }
                                    else
                                    {
                                        tmpDateTime = tmpActDate;
                                        // Stored as four-digit year, two-digit month and two-digit
                                        // day, whatever order the input used.
                                        itemInventoryAssemblyQBEntry.InventoryDate = tmpActDate.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    // TryParse already succeeded with the current culture, so
                                    // Convert.ToDateTime and DateTime.Parse read the same text
                                    // with the same rules and do not fail here.
                                    tmpDateTime = Convert.ToDateTime(strDate);
                                    itemInventoryAssemblyQBEntry.InventoryDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");
                                }
                            }

                            #endregion

                            #region AddAssemblyLineItem

                            //ItemInventoryAssemblyLine
                            ItemInventoryAssemblyLine itemInventoryAssemblyLine = new ItemInventoryAssemblyLine();

                            // ItemInventoryAssemblyLine.ItemInventoryRef.FullName
                            if (dt.Columns.Contains("ItemInventoryAssemblyLineItemInventoryFullName") && dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString().Length > INV_ADD_ITEMREF_FULLNAME_MAX_LENGTH)
                                {
                                    // The first assembly line comes from the parent row itself.
                                    // Its item name is held to 159 characters, with the same four
                                    // answers.
                                    if (!isIgnoreAll)
                                    {
                                        string strExcelItemInventoryFullname = "This ItemInventoryAssemblyLine ItemInventory FullName (" + dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strExcelItemInventoryFullname, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                            if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                            {
                                                itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On 'Ignore' a 180-character item name keeps its
                                                // first 159 characters.
                                                itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString().Substring(0, INV_ADD_ITEMREF_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                            if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                            {
                                                itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                        if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                        {
                                            itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                    if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                    {
                                        itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                    }
                                }
                            }

                            // ItemInventoryAssemblyLine.Quantity
                            if (dt.Columns.Contains("ItemInventoryAssemblyLineQuantity") && dr["ItemInventoryAssemblyLineQuantity"].ToString() != string.Empty)
                            {
                                // Line quantity is stored as raw text, unchecked.
                                string str = dr["ItemInventoryAssemblyLineQuantity"].ToString();
                                itemInventoryAssemblyLine.Quantity = str;
                            }


                            // A line is kept only when an item reference was set. A row with a
                            // quantity but no item name adds no line, and its quantity is dropped.
                            if (itemInventoryAssemblyLine.ItemInventoryRef != null)
                            {
                                itemInventoryAssemblyQBEntry.ItemInventoryAssemblyLine.Add(itemInventoryAssemblyLine);
                            }

                            #endregion

                            // The entry joins the collection here, at the very end, so later rows
                            // with the same Name find it and become child rows.
                            itemInventoryAssemblyCollection.Add(itemInventoryAssemblyQBEntry);

                            #endregion
                        }
                        else
                        {
                            #region ChildRow
                            // Child row: only the assembly line columns are read, and any other
                            // columns in this row, such as prices or accounts, are not applied to
                            // the entry.
                            ItemInventoryAssemblyLine itemInventoryAssemblyLine = new ItemInventoryAssemblyLine();

                            // ItemInventoryAssemblyLine.ItemInventoryRef.FullName
                            if (dt.Columns.Contains("ItemInventoryAssemblyLineItemInventoryFullName") && dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString() != string.Empty)
                            {
                                //To Check Maximumlength for column
                                if (dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString().Length > INV_ADD_ITEMREF_FULLNAME_MAX_LENGTH)
                                {
                                    // The same item name limit and prompts apply. 'Cancel' here
                                    // skips only this row's line, because its parent row has
                                    // already added the entry.
                                    if (!isIgnoreAll)
                                    {
                                        string strExcelItemInventoryFullname = "This ItemInventoryAssemblyLine ItemInventory FullName (" + dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strExcelItemInventoryFullname, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                            if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                            {
                                                itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                            }
                                            else
                                            {
                                                itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString().Substring(0, INV_ADD_ITEMREF_FULLNAME_MAX_LENGTH));
                                            }
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                            if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                            {
                                                itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                        if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                        {
                                            itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Item names within the limit are stored as given.
                                    itemInventoryAssemblyLine.ItemInventoryRef = new ItemInventoryRef(dr["ItemInventoryAssemblyLineItemInventoryFullName"].ToString());
                                    if (itemInventoryAssemblyLine.ItemInventoryRef.FullName == null)
                                    {
                                        itemInventoryAssemblyLine.ItemInventoryRef.FullName = null;
                                    }
                                }
                            }

                            // ItemInventoryAssemblyLine.Quantity
                            if (dt.Columns.Contains("ItemInventoryAssemblyLineQuantity") && dr["ItemInventoryAssemblyLineQuantity"].ToString() != string.Empty)
                            {
                                // Quantity is again copied as raw text.
                                string str = dr["ItemInventoryAssemblyLineQuantity"].ToString();
                                itemInventoryAssemblyLine.Quantity = str;
                            }

                            
                            // Adds the line to the entry found by Name. Three rows for one
                            // assembly give that entry up to three lines, one for each row that
                            // names an item.
                            if (itemInventoryAssemblyLine.ItemInventoryRef != null)
                            {
                                itemInventoryAssemblyQBEntry.ItemInventoryAssemblyLine.Add(itemInventoryAssemblyLine);
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                else
                {
                    // Cancellation during the first pass returns null before the log folder and
                    // parent steps run.
                    return null;
                }
            }
            #endregion

            // The LOGS setting has to exist in the application configuration: a missing key yields
            // null, and the StartsWith call below then throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A setting that begins with a directory separator is taken as relative to the
            // program's start-up folder.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // A start-up folder of 'C:\Program Files\App' with a setting of '\Logs' gives
                // 'C:\Program Files\App\Logs', which the replacement below turns into
                // 'C:\Users\Public\Documents\App\Logs' on systems other than XP.
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // An OSName containing 'XP' selects the all-users documents path, and any
                    // other value selects the public documents path. The replacement changes only
                    // text that contains 'Program Files', and any error is swallowed.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                { }
            }
            // When the folder does not exist, the same replacement is applied again, which also
            // covers settings that did not start with a separator. The folder is then created.
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                { }
                // CreateDirectory also creates any missing parent folders. It has no try around
                // it, so a path that cannot be created ends the method with an exception.
                Directory.CreateDirectory(logDirectory);
            }

            #region to delete existing log file

            // Each file in the folder whose full path contains 'TI_Request' is deleted before any
            // request in the next pass. The match runs on the whole path returned by GetFiles, not
            // only on the file name.
            string[] fi = Directory.GetFiles(logDirectory);
            foreach (string file in fi)
            {
                if (file.Contains("TI_Request"))
                {
                    File.Delete(file);
                }
            }
            #endregion

            #region Create Parent for the Item
            // Second pass over the same rows, run after all entries are collected and for parent
            // and child rows alike. For each row with a ParentFullName, each level of the
            // colon-separated path is looked up in QuickBooks and added as an inventory assembly
            // when the lookup reports an error or warning.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation here returns null as well and discards the collected entries, even
                // though some parent levels may already have been added to the company file.
                if (bWorker.CancellationPending != true)
                {
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        #region Parent Validations
                        // mainstring is the raw path text straight from the row, not the possibly
                        // shortened value stored on the entry.
                        string mainstring = dr["ParentFullName"].ToString();

                        // The 15-slot array is kept only for paths without a colon: slot 0 then
                        // holds the whole text, and slots 1 to 14 stay null.
                        string[] strArr = new string[15];
                        // Split replaces the array with one slot per segment: 'A:B:C' gives three
                        // slots, and 'A::B' gives 'A', an empty slot and 'B'.
                        if (mainstring.Contains(":"))
                        {
                            // This will make the array ignore extra ':'. Ex: Inventory:::Inventory Assembly will be read as 'Inventory:Inventory Assembly'
                            strArr = mainstring.Split(':');
                        }
                        else
                        {
                            strArr[0] = dr["ParentFullName"].ToString();
                        }

                        // Settings are checked again because this pass reads their tax code and
                        // default accounts.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return null;
                        }
                        // The three account names are taken from the row when present, and in the
                        // add request below they take precedence over the matching default
                        // accounts.
                        string tmpTaxCodeRef = string.Empty;
                        string tmpIncomeAccountRef = string.Empty;
                        string tmpAssetAccountRef = string.Empty;
                        string tmpCOGSAccountRef = string.Empty;

                        if (dt.Columns.Contains("IncomeAccountFullName") && dr["IncomeAccountFullName"].ToString() != string.Empty)
                        {
                            tmpIncomeAccountRef = dr["IncomeAccountFullName"].ToString();
                        }

                        if (dt.Columns.Contains("AssetAccountFullName") && dr["AssetAccountFullName"].ToString() != string.Empty)
                        {
                            tmpAssetAccountRef = dr["AssetAccountFullName"].ToString();
                        }

                        if (dt.Columns.Contains("COGSAccountFullName") && dr["COGSAccountFullName"].ToString() != string.Empty)
                        {
                            tmpCOGSAccountRef = dr["COGSAccountFullName"].ToString();
                        }

                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string taxCodeFullName = dr["SalesTaxCodeFullName"].ToString();
                                tmpTaxCodeRef = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, taxCodeFullName);
                                QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, tmpTaxCodeRef);
                            }
                        }

                        // Walks the slots in order, so higher levels are queried and created
                        // before lower ones. For 'A:B:C', 'A' comes first, then 'B' under 'A',
                        // then 'C' under 'A:B'.
                        for (int i = 0; i < strArr.Length; i++)
                        {
                            // count and count2 are reset for each level and serve as loop indexes
                            // while the path text is built.
                            int count = 0;
                            int count2 = 0;
                            // Null slots from the 15-slot array and empty slots from doubled
                            // colons are skipped without sending a request.
                            if (strArr[i] != null && strArr[i] != string.Empty)
                            {
                                #region Query for Item

                                //Write QBXML for the Query Request
                                System.Xml.XmlDocument inputItemQXmlDoc = new System.Xml.XmlDocument();
                                // The query document holds an XML declaration, a qbxml processing
                                // instruction with the supported version from CommonUtilities, and
                                // then the QBXML, QBXMLMsgsRq and ItemQueryRq elements.
                                inputItemQXmlDoc.AppendChild(inputItemQXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                inputItemQXmlDoc.AppendChild(inputItemQXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                System.Xml.XmlElement inputItemQElement = inputItemQXmlDoc.CreateElement("QBXML");
                                inputItemQXmlDoc.AppendChild(inputItemQElement);
                                System.Xml.XmlElement inputItemQMsgsRqElement = inputItemQXmlDoc.CreateElement("QBXMLMsgsRq");
                                inputItemQElement.AppendChild(inputItemQMsgsRqElement);
                                // stopOnError asks QuickBooks to stop processing the message set
                                // at its first error; each set here holds a single request.
                                inputItemQMsgsRqElement.SetAttribute("onError", "stopOnError");

                                System.Xml.XmlElement inputItemQueryElement = inputItemQXmlDoc.CreateElement("ItemQueryRq");
                                inputItemQMsgsRqElement.AppendChild(inputItemQueryElement);
                                // A fixed request ID of 1 is used, since each document carries one
                                // request.
                                inputItemQueryElement.SetAttribute("requestID", "1");

                                // For levels below the top, the FullName sent is every nonblank
                                // segment from the first up to this one, each trimmed and followed
                                // by a colon.
                                if (i > 0)
                                {
                                    if (strArr[i] != null && strArr[i] != string.Empty)
                                    {
                                        System.Xml.XmlElement inputItemfullnameElement = inputItemQXmlDoc.CreateElement("FullName");
                                        count = 0;
                                        // For 'A:B:C' this gives 'A:B:' at level 1 and 'A:B:C:' at
                                        // level 2. Blank segments from doubled colons are left
                                        // out, so 'A::B' at level 2 also gives 'A:B:'.
                                        for (; count <= i; count++)
                                        {
                                            if (strArr[count].Trim() != string.Empty)
                                            {
                                                inputItemfullnameElement.InnerText = inputItemfullnameElement.InnerText + strArr[count].Trim() + ":";
                                            }
                                        }
                                        if (inputItemfullnameElement.InnerText != string.Empty)
                                        {
                                            inputItemQueryElement.AppendChild(inputItemfullnameElement);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top level is sent as its segment text, untrimmed and
                                    // without a trailing colon.
                                    System.Xml.XmlElement inputItemfullnameElement = inputItemQXmlDoc.CreateElement("FullName");
                                    inputItemfullnameElement.InnerText = strArr[i];
                                    inputItemQueryElement.AppendChild(inputItemfullnameElement);

                                }


                                string inputItemQueryString = inputItemQXmlDoc.OuterXml;
                                string outputItemQueryString = string.Empty;
                                try
                                {
                                    // Sends the query through the request processor and session
                                    // ticket held by CommonUtilities. This method neither opens
                                    // nor closes a session, so both have to be ready before it is
                                    // called.
                                    outputItemQueryString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputItemQueryString);
                                }
                                catch (Exception ex)
                                {
                                    // A failed call is logged and leaves the response empty, so
                                    // the finally block skips this level without adding it.
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }

                                finally
                                {
                                    //Getting Error status severity 
                                    if (outputItemQueryString != string.Empty)
                                    {
                                        // The response is parsed even after an exception, as long
                                        // as some text came back, and the severity of the last
                                        // ItemQueryRs node is the one kept.
                                        System.Xml.XmlDocument outputItemXmlDoc = new System.Xml.XmlDocument();
                                        outputItemXmlDoc.LoadXml(outputItemQueryString);
                                        string strStatusSeverity = string.Empty;
                                        foreach (System.Xml.XmlNode oNode in outputItemXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputItemXmlDoc.RemoveAll();

                                        #region Add ImventoryAssembly
                                        // An Error or Warn severity on the query leads to an add
                                        // request for this level. Any other severity, such as
                                        // Info, sends nothing more for it.
                                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                        {
                                            // The add document repeats the query's header: a
                                            // declaration, the qbxml version instruction, and
                                            // QBXML and QBXMLMsgsRq with stopOnError.
                                            System.Xml.XmlDocument inputItemXmlDoc = new System.Xml.XmlDocument();
                                            inputItemXmlDoc.AppendChild(inputItemXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                            inputItemXmlDoc.AppendChild(inputItemXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            System.Xml.XmlElement inputItemElement = inputItemXmlDoc.CreateElement("QBXML");
                                            inputItemXmlDoc.AppendChild(inputItemElement);
                                            System.Xml.XmlElement inputItemMsgsRqElement = inputItemXmlDoc.CreateElement("QBXMLMsgsRq");
                                            inputItemElement.AppendChild(inputItemMsgsRqElement);
                                            inputItemMsgsRqElement.SetAttribute("onError", "stopOnError");

                                            // ItemInventoryAssemblyAdd
                                            System.Xml.XmlElement itemInventoryAssemblyAddElement = inputItemXmlDoc.CreateElement("ItemInventoryAssemblyAddRq");
                                            inputItemMsgsRqElement.AppendChild(itemInventoryAssemblyAddElement);
                                            itemInventoryAssemblyAddElement.SetAttribute("requestID", "1");
                                            System.Xml.XmlElement itemInventoryAssemblyAdd1Element = inputItemXmlDoc.CreateElement("ItemInventoryAssemblyAdd");
                                            itemInventoryAssemblyAddElement.AppendChild(itemInventoryAssemblyAdd1Element);

                                            // Name
                                            System.Xml.XmlElement nameElement = inputItemXmlDoc.CreateElement("Name");
                                            // The new item's Name is this segment alone, as
                                            // written in the row, untrimmed.
                                            nameElement.InnerText = strArr[i]; ;
                                            itemInventoryAssemblyAdd1Element.AppendChild(nameElement);

                                            // ParentRef
                                            if (i > 0)
                                            {
                                                if (strArr[i] != null && strArr[i] != string.Empty)
                                                {
                                                    System.Xml.XmlElement parentfullnameElement = inputItemXmlDoc.CreateElement("FullName");
                                                    count2 = 0;
                                                    // The parent path is built from segments 0 up to the
                                                    // one before this level, each trimmed and followed
                                                    // by a colon, so level 2 of 'A:B:C' gets the
                                                    // ParentRef FullName 'A:B:'. Level 0 gets no
                                                    // ParentRef.
                                                    for (; count2 <= i - 1; count2++)
                                                    {
                                                        if (strArr[count2].Trim() != string.Empty)
                                                        {
                                                            parentfullnameElement.InnerText = parentfullnameElement.InnerText + strArr[count2].Trim() + ":";
                                                        }
                                                    }
                                                    if (parentfullnameElement.InnerText != string.Empty)
                                                    {
                                                        System.Xml.XmlElement parentRefElement = inputItemXmlDoc.CreateElement("ParentRef");
                                                        itemInventoryAssemblyAdd1Element.AppendChild(parentRefElement);
                                                        parentRefElement.AppendChild(parentfullnameElement);
                                                    }

                                                }
                                            }


                                            // SalesTaxCodeRef
                                            if (defaultSettings.TaxCode != string.Empty)
                                            {
                                                // The default tax code is added only when it is
                                                // shorter than four characters, matching the
                                                // three-character limit of the first pass. A longer
                                                // code is left out, not shortened.
                                                if (defaultSettings.TaxCode.Length < 4)
                                                {
                                                    System.Xml.XmlElement salesTaxCodeRefElement = inputItemXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    itemInventoryAssemblyAdd1Element.AppendChild(salesTaxCodeRefElement);
                                                    System.Xml.XmlElement salesTaxCodeRefFullNameElement = inputItemXmlDoc.CreateElement("FullName");
                                                    salesTaxCodeRefFullNameElement.InnerText = defaultSettings.TaxCode;
                                                    salesTaxCodeRefElement.AppendChild(salesTaxCodeRefFullNameElement);
                                                }
                                            }


                                            #region IncomeAccountRef

                                            // IncomeAccountRef
                                            if (defaultSettings.IncomeAccount != string.Empty || tmpIncomeAccountRef != string.Empty)
                                            {
                                                // An income account from the row takes precedence
                                                // over the default, and the element is left out only
                                                // when both are empty.
                                                System.Xml.XmlElement incomeAccountRefElement = inputItemXmlDoc.CreateElement("IncomeAccountRef");
                                                itemInventoryAssemblyAdd1Element.AppendChild(incomeAccountRefElement);
                                                System.Xml.XmlElement incomeAccountRefFullNameElement = inputItemXmlDoc.CreateElement("FullName");
                                                if (tmpIncomeAccountRef != string.Empty)
                                                {
                                                    incomeAccountRefFullNameElement.InnerText = tmpIncomeAccountRef;
                                                }
                                                else
                                                {
                                                    incomeAccountRefFullNameElement.InnerText = defaultSettings.IncomeAccount;
                                                }
                                                incomeAccountRefElement.AppendChild(incomeAccountRefFullNameElement);
                                            }
                                            #endregion

                                            #region COGSAccountRef

                                            // COGSAccountRef
                                            if (defaultSettings.COGSAccount != string.Empty || tmpCOGSAccountRef != string.Empty)
                                            {
                                                // The COGS account works the same way: the row's
                                                // value if given, otherwise the default, and no
                                                // element when both are empty.
                                                System.Xml.XmlElement cOGSAccountRefElement = inputItemXmlDoc.CreateElement("COGSAccountRef");
                                                itemInventoryAssemblyAdd1Element.AppendChild(cOGSAccountRefElement);
                                                System.Xml.XmlElement FullNameElement = inputItemXmlDoc.CreateElement("FullName");
                                                if (tmpCOGSAccountRef != string.Empty)
                                                {
                                                    FullNameElement.InnerText = tmpCOGSAccountRef;
                                                }
                                                else
                                                {
                                                    FullNameElement.InnerText = defaultSettings.COGSAccount;
                                                }
                                                cOGSAccountRefElement.AppendChild(FullNameElement);
                                            }

                                            #endregion

                                            #region AssetAccountRef

                                            // AssetAccountRef
                                            if (defaultSettings.AssetAccount != string.Empty || tmpAssetAccountRef != string.Empty)
                                            {
                                                // The asset account follows the same rule: the row's
                                                // value first, then the default, and no element when
                                                // both are empty.
                                                System.Xml.XmlElement assetAccountRefElement = inputItemXmlDoc.CreateElement("AssetAccountRef");
                                                itemInventoryAssemblyAdd1Element.AppendChild(assetAccountRefElement);
                                                System.Xml.XmlElement assetAccountRefFullNameElement = inputItemXmlDoc.CreateElement("FullName");
                                                if (tmpAssetAccountRef != string.Empty)
                                                {
                                                    assetAccountRefFullNameElement.InnerText = tmpAssetAccountRef;
                                                }
                                                else
                                                {
                                                    assetAccountRefFullNameElement.InnerText = defaultSettings.AssetAccount;
                                                }
                                                assetAccountRefElement.AppendChild(assetAccountRefFullNameElement);
                                            }
                                            #endregion


                                            string outputItemXMLString = inputItemXmlDoc.OuterXml;
                                            string resp = string.Empty;
                                            try
                                            {
                                                // Sends the add through the same session. The
                                                // response is parsed inside the try, so a response
                                                // that does not load as XML is logged by the catch
                                                // below instead of stopping the import.
                                                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, outputItemXMLString);

                                                System.Xml.XmlDocument outputItemXMLDoc = new System.Xml.XmlDocument();
                                                outputItemXMLDoc.LoadXml(resp);

                                                string statusSeverity = string.Empty;
                                                string statusMessage = string.Empty;
                                                // Severity and message are read from the
                                                // ItemInventoryAssemblyAddRs node, and the values of
                                                // the last such node are kept.
                                                foreach (System.Xml.XmlNode oNode in outputItemXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAssemblyAddRs"))
                                                {
                                                    statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputItemXMLDoc.RemoveAll();


                                                // An Error or Warn on the add shows the status
                                                // message in a modal ErrorSummary dialog and writes
                                                // it to the error log. The loop then moves on to the
                                                // next level, which is still queried and may be
                                                // added under a parent that failed.
                                                if (statusSeverity == "Error" || statusSeverity == "Warn")
                                                {
                                                    ErrorSummary emailError = new ErrorSummary(statusMessage);
                                                    emailError.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(statusMessage);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Exceptions while sending or parsing the add are
                                                // logged with their stack trace, and the loop
                                                // continues with the next level.
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                        }
                                        #endregion
                                    }
                                }
                                #endregion


                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // Cancellation during the second pass also returns null.
                    return null;
                }
            }
            #endregion
            // Returned only after both passes. The entries are those built in the first pass; the
            // parent creation above does not change them.
            return itemInventoryAssemblyCollection;

        }
        #endregion
        #endregion
    }

}
