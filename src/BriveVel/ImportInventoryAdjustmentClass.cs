/*
 * Turns DataTable rows into inventory adjustment entries, then makes sure QuickBooks has every
 * customer and item the rows name. A first pass validates each row and asks the user about
 * over-long or unparsable values. It then either groups rows that share a RefNumber into one entry
 * or makes one entry per row. A second pass queries each colon-separated name level by level over
 * qbXML and adds the missing ones. Either pass returns null when the loader's background worker is
 * cancelling, and the first pass also returns null on a No answer. isIgnoreAll carries an Abort
 * answer forward to later rows. On success the log directory is resolved, created, cleared of
 * TI_Request files and returned by reference.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.Xml;
using Interop.QBXMLRP2;
using System.Data.Odbc;
using System.Data.OleDb;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using TransactionImporter;
using QuickBookEntities;



namespace BriveVel
{
    /// <summary>
    /// Pairs the import method with the isIgnoreAll flag, so an Abort answer given at one prompt
    /// still holds for the rest of that import; callers can share one object through GetInstance.
    /// </summary>
    public class ImportInventoryAdjustmentClass
    {
        #region Member Variables
        /// <summary>
        /// Filled by the first GetInstance call and never reset, so it stays for the life of the
        /// process.
        /// </summary>
        private static ImportInventoryAdjustmentClass m_ImportInventoryAdjustmentClass;
        /// <summary>
        /// Becomes true when the user answers Abort at any prompt. From then on, every over-long or
        /// unparsable value in the same import is stored as read, without truncation or a dialog.
        /// The import method sets it back to false on entry, so one Abort covers one call only.
        /// </summary>
        public bool isIgnoreAll = false;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Empty constructor. An object created with it directly is separate from the shared one
        /// and has its own isIgnoreAll.
        /// </summary>
        public ImportInventoryAdjustmentClass()
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// Creates the shared object on the first call and hands back that same object on every
        /// later call.
        /// </summary>
        public static ImportInventoryAdjustmentClass GetInstance()
        {
            if (m_ImportInventoryAdjustmentClass == null)
                m_ImportInventoryAdjustmentClass = new ImportInventoryAdjustmentClass();
            return m_ImportInventoryAdjustmentClass;
        }

        /// <summary>
        /// Returns the entries built by the first pass, or null when either pass sees a cancel
        /// request or the user answers No. Nothing here removes customers or items already added to
        /// QuickBooks before such a null. logDirectory is assigned only on the success path, so
        /// after a null it still holds the caller's value. defaultSettings is read only when an
        /// item has to be created.
        /// </summary>
        public InventoryAdjustmentEntryCollection ImportInventoryAdjustmentData(DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries join this collection in the order their first accepted row appears. Later
            // rows with the same RefNumber add lines to an entry already here instead of adding a
            // new one.
            InventoryAdjustmentEntryCollection coll = new InventoryAdjustmentEntryCollection();
            // Clears any Abort choice left from an earlier import, so prompts are shown again from
            // the first row.
            isIgnoreAll = false;
            // Row number for the status text only. It rises before the blank-row test, so blank
            // rows still use up a number: if row 2 of 3 is blank, the third row shows 'Validating
            // row 3 of 3...'.
            int rowcount = 1;
            // The loader form must be open under the name TransactionImporter.
            // Application.OpenForms returns null for an unknown name, and reading
            // backgroundWorkerProcessLoader from null on the next line would throw before any row
            // is read.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker is polled for CancellationPending before each row of both passes, and it
            // receives one progress report per row in the first pass.
            BackgroundWorker bgworker = objTransactionImporter.backgroundWorkerProcessLoader;

            // First pass. Each row ends in one of these ways: skipped as blank, skipped by a
            // Cancel answer, turned into a new entry, added as a line to an existing entry, or
            // ending the whole call with null.
            foreach (DataRow dr in dt.Rows)
            {
                // Checked once per row, so a cancel request made while a dialog is open takes
                // effect only when the next row starts. The else at the bottom of this loop then
                // returns null at once.
                if (!bgworker.CancellationPending)
                {
                    // Adds a fixed 100 ms per row; for example, 600 rows spend at least 60 seconds
                    // in this pass on sleeping alone.
                    System.Threading.Thread.Sleep(100);
                    // The percentage passed is always 0, so a ProgressChanged handler learns that
                    // a row has started but gets no real progress figure.
                    bgworker.ReportProgress(0);
                    // Shared status string on CommonUtilities. Example with 120 rows: the third
                    // row sets 'Validating row 3 of 120...'. The total counts blank rows as well.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + (rowcount++) + " of " + dt.Rows.Count + "...";

                    // Blank-row test: a row is skipped only when every column holds DBNull. A cell
                    // holding an empty string is not DBNull, so a row of empty strings is not
                    // skipped here. Any exception in the test is swallowed, and the row is then
                    // processed normally.
                    try
                    {
                        // Counts the DBNull cells in this row. It is separate from rowcount above,
                        // which numbers rows.
                        int rowCount = 0;
                        bool isValueNull = false;
                        // isValueNull is cleared after every null cell except the one that brings
                        // the count up to Columns.Count, and each non-null cell overwrites it, so
                        // it ends true only when all cells are null. Trace for three columns, all
                        // null: count 1 cleared, count 2 cleared, count 3 kept true. For null,
                        // null, 'x' it ends false. With no columns the loop never runs and the row
                        // is kept.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            isValueNull = dr.IsNull(dt.Columns[i]);
                            if (isValueNull)
                            {
                                rowCount = rowCount + 1;
                                if (rowCount != dt.Columns.Count)
                                    isValueNull = false;
                            }
                        }
                        // A row skipped here is still visited by the second pass. There its DBNull
                        // cells turn into empty strings, so it triggers no customer or item
                        // request.
                        if (isValueNull && rowCount == dt.Columns.Count)// if empty blank row,it will get ignore
                            continue;
                    }
                    catch { }
                    // Per-row date scratch values. strDtTest keeps the raw TxnDate text that the
                    // prompt shows and that Ignore or Abort store unchanged.
                    DateTime dttest = new DateTime();
                    string strDtTest = string.Empty;
                    // Whether a RefNumber column exists decides the mode for every row: grouping
                    // by reference here, or one entry per row in the else branch further down.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        // This object is replaced by the lookup result on the next statement, so
                        // it never reaches the collection.
                        InventoryAdjustmentEntry InventoryAdjustmentEntry = new InventoryAdjustmentEntry();
                        // Rows with the same RefNumber text are grouped. The first row gives the
                        // header fields and a line, and later rows add only lines. The lookup uses
                        // the raw cell text, and a long one also by the 11 characters that
                        // Ignore keeps.
                        InventoryAdjustmentEntry = coll.FindInventoryAdjustmentEntry(dr["RefNumber"].ToString());
                        // Example: the cell 'ADJUSTMENT-77' has 13 characters. It is looked up as
                        // is and, if not found, as 'ADJUSTMENT-'. Text of 11 characters or fewer
                        // gets only the first lookup.
                        if (InventoryAdjustmentEntry == null && dr["RefNumber"].ToString().Length > 11)
                            InventoryAdjustmentEntry = coll.FindInventoryAdjustmentEntry(dr["RefNumber"].ToString().Substring(0, 11));
                        // Header path. The entry joins coll only at the end of this block, so a
                        // Cancel answer on any prompt here drops this row entirely. The next row
                        // with the same reference is then taken as a new header.
                        if (InventoryAdjustmentEntry == null)
                        {
                            InventoryAdjustmentEntry = new InventoryAdjustmentEntry();
                            #region Validations of Input Data
                            // Account name. The prompt pattern used for every checked field starts
                            // here: when a value is over the limit and there was no earlier Abort,
                            // the user's answer decides. Cancel skips the row, No returns null for
                            // the whole call, Ignore stores the value cut to the limit, and Abort
                            // stores the full value and silences later prompts. Any other answer
                            // leaves the field unset, and the row goes on.
                            if (dt.Columns.Contains("AccountRefFullName") && dr["AccountRefFullName"].ToString() != string.Empty)
                            {
                                string strAccountRefName = dr["AccountRefFullName"].ToString();
                                // Only a name strictly longer than
                                // QBLengthConstants.ACCOUNTFULLNAME1000 prompts; a name of exactly
                                // that length is stored directly.
                                if (strAccountRefName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    // Once isIgnoreAll is true, the else branch below stores the
                                    // full over-long name with no dialog.
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This AccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        // The DialogResult is turned into its enum name, so the
                                        // string tests match DialogResult.Cancel, No, Ignore and
                                        // Abort.
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        // continue moves the foreach on to the next row, so the
                                        // row's remaining fields are never read.
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore builds the reference twice: first from the
                                            // full text, then, unless that left FullName null,
                                            // again from the first ACCOUNTFULLNAME1000 characters.
                                            // With a limit of L, a name of L + 250 characters is
                                            // stored as its first L characters.
                                            InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                                InventoryAdjustmentEntry.AccountRef.FullName = null;
                                            else
                                                InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                        }
                                        // Abort is tested outside the else-if chain. It sets
                                        // isIgnoreAll and stores the full over-long name, so only
                                        // Ignore ever truncates.
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                                InventoryAdjustmentEntry.AccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        // Over the limit with isIgnoreAll already set: the name is
                                        // stored in full with no dialog.
                                        InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                            InventoryAdjustmentEntry.AccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    // Within the limit: the cell text is passed to AccountRef as
                                    // read.
                                    InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                        InventoryAdjustmentEntry.AccountRef.FullName = null;
                                }

                            }
                            // TxnDate is set only when the column exists and the cell is neither
                            // empty nor the literal '<None>'. Otherwise this method leaves the
                            // entry's date unset.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    strDtTest = dr["TxnDate"].ToString();
                                    // The first attempt uses DateTime.TryParse under the current
                                    // culture, so what counts as valid depends on the machine's
                                    // regional settings. A day-first text can succeed on one
                                    // machine and fall through to the exact format on another.
                                    if (!DateTime.TryParse(strDtTest, out dttest))
                                    {
                                        DateTime date = new DateTime();
                                        bool result12 = false;
                                        try
                                        {
                                            // Second attempt: a two-digit day, a two-digit month
                                            // and the year, separated by slashes, under the
                                            // invariant culture. A one-digit day or month fails
                                            // this format and goes on to the prompt.
                                            date = DateTime.ParseExact(strDtTest, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            result12 = true;
                                        }
                                        catch
                                        {
                                            result12 = false;
                                        }
                                        // Neither attempt worked. Without an earlier Abort the
                                        // user is asked. Ignore and Abort both keep the raw text
                                        // as TxnDate, since there is nothing to cut.
                                        if (!result12)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMsg = "This TxnDate (" + strDtTest + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;

                                                else if (Convert.ToString(result) == "No")
                                                    return null;
                                                else if (Convert.ToString(result) == "Ignore")
                                                    InventoryAdjustmentEntry.TxnDate = strDtTest;

                                                // Abort sets isIgnoreAll, so every later bad date in
                                                // this import is stored raw without a dialog.
                                                if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    InventoryAdjustmentEntry.TxnDate = strDtTest;
                                                }

                                            }
                                            else
                                                InventoryAdjustmentEntry.TxnDate = strDtTest;
                                        }
                                        else
                                        {
                                            // The exact-format result is written as yyyy-MM-dd,
                                            // the same shape the TryParse path produces.
                                            dttest = date;
                                            InventoryAdjustmentEntry.TxnDate = date.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        // TryParse already accepted this text, so these two
                                        // current-culture conversions of the same text succeed;
                                        // only the yyyy-MM-dd form is stored.
                                        dttest = Convert.ToDateTime(strDtTest);
                                        InventoryAdjustmentEntry.TxnDate = DateTime.Parse(strDtTest).ToString("yyyy-MM-dd");
                                    }
                                }
                            }
                            // The reference stored here is what FindInventoryAdjustmentEntry later
                            // matches rows against. Its 11-character rule and the 11-character
                            // prefix lookup above have to agree for later rows to find this entry.
                            if (dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString() != string.Empty)
                            {
                                string strRefNumber = dr["RefNumber"].ToString();
                                // Example: 'ADJUSTMENT-77' (13 characters) prompts. Ignore stores
                                // 'ADJUSTMENT-', while Abort or a standing isIgnoreAll store all
                                // 13 characters.
                                if (strRefNumber.Length > 11)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                            InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, 11);

                                        // With Abort the full reference is kept, so later rows
                                        // find this entry through the first, full-text lookup.
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                        InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                                }
                                else
                                    InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                            }


                            // Inventory site name, checked against QBLengthConstants.MAXLENGTH_31
                            // with the same prompt answers as the account name.
                            if (dt.Columns.Contains("InventorySiteRefFullName") && dr["InventorySiteRefFullName"].ToString() != string.Empty)
                            {
                                string strInvRefName = dr["InventorySiteRefFullName"].ToString();
                                // Only site names strictly longer than MAXLENGTH_31 prompt; a name
                                // at the limit is stored directly.
                                if (strInvRefName.Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This InventorySiteRef FullName is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore again builds the reference from the full text
                                            // and, unless FullName came back null, rebuilds it
                                            // from the leading MAXLENGTH_31 characters.
                                            InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                                InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                            else
                                                InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                        // Abort keeps the full site name and stops prompts for the
                                        // rest of the import.
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                                InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                            InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    // Site names within the limit pass through with no check of
                                    // their content.
                                    InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                        InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                }
                            }

                            // Customer name, limited by the literal 1000 rather than a
                            // QBLengthConstants value. The second pass reads this same cell again
                            // to query and create the customer, and it uses the raw cell, not the
                            // reference stored here.
                            if (dt.Columns.Contains("CustomerRefFullName") && dr["CustomerRefFullName"].ToString() != string.Empty)
                            {
                                string strRefName = dr["CustomerRefFullName"].ToString();
                                // Example: a 1,001-character name prompts, and Ignore keeps
                                // characters 0 to 999. A 1,000-character name is stored directly.
                                if (strRefName.Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This CustomerRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Uses the same two-step build as the other Ignore
                                            // branches, cutting to 1000 characters with
                                            // Substring(0, 1000).
                                            InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                                InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                            else
                                                InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString().Substring(0, 1000));
                                        }
                                        // Abort keeps the full customer name and sets isIgnoreAll
                                        // for the remaining rows.
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                                InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                            InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                        InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                }
                            }


                            // Class name, also limited by the literal 1000. Classes are not looked
                            // up or created in the second pass; the name is only stored on the
                            // entry.
                            if (dt.Columns.Contains("ClassRefFullName") && dr["ClassRefFullName"].ToString() != string.Empty)
                            {
                                string strClassRefName = dr["ClassRefFullName"].ToString();
                                // Example: a 1,200-character class name prompts. Ignore stores its
                                // first 1000 characters, and Abort stores all 1,200.
                                if (strClassRefName.Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ClassRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                                InventoryAdjustmentEntry.ClassRef.FullName = null;
                                            else
                                                InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString().Substring(0, 1000));
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                            if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                                InventoryAdjustmentEntry.ClassRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                            InventoryAdjustmentEntry.ClassRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                        InventoryAdjustmentEntry.ClassRef.FullName = null;
                                }
                            }


                            // Memo, checked against QBLengthConstants.MAXLENGTH_4000. The prompt
                            // embeds the entire memo, so the dialog text is longer than the limit
                            // itself.
                            if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                            {
                                if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore keeps the first MAXLENGTH_4000 characters.
                                            // Unlike the reference fields, the plain string is cut
                                            // in one step.
                                            string strMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            InventoryAdjustmentEntry.Memo = strMemo;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort stores the full memo text.
                                            string strMemo = dr["Memo"].ToString();
                                            InventoryAdjustmentEntry.Memo = strMemo;
                                        }
                                    }
                                    else
                                    {
                                        string strMemo = dr["Memo"].ToString();
                                        InventoryAdjustmentEntry.Memo = strMemo;
                                    }
                                }
                                else
                                {
                                    // A memo within the limit is stored as read.
                                    string strMemo = dr["Memo"].ToString();
                                    InventoryAdjustmentEntry.Memo = strMemo;
                                }

                            }
                            // The header row also supplies the entry's first line. The line is
                            // built in full even when no line columns are filled, and the test at
                            // the end of this block decides whether to keep it.
                            InventoryAdjustmentLineAdd InventoryAdjustmentLineAdd = new InventoryAdjustmentLineAdd();
                            // Item names get no length check or prompt; any non-empty text becomes
                            // the ItemRef.
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                InventoryAdjustmentLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                if (InventoryAdjustmentLineAdd.ItemRef.FullName == null)
                                    InventoryAdjustmentLineAdd.ItemRef.FullName = null;
                            }
                            // && binds tighter than ||, so a QuantityAdjustment is created when
                            // either the new-quantity cell or the difference cell is non-empty.
                            // When both are empty or missing it stays null, and the two blocks
                            // below are skipped.
                            if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty ||
                                dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                                InventoryAdjustmentLineAdd.QuantityAdjustment = new QuantityAdjustment();
                            // A valid number is checked as a decimal, then written through a
                            // double with the '000000.00' pattern under the current culture.
                            // Examples: '12.5' becomes '000012.50', '-3' becomes '-000003.00', and
                            // '1234567.891' becomes '1234567.89', since the zeros only pad and
                            // never cut digits.
                            if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty)
                            {

                                decimal QAdjNewQuantity = 0;
                                // Text that is not a decimal under the current culture, such as
                                // 'ten' or '5 units', goes to the prompt instead of being
                                // formatted.
                                if (!decimal.TryParse(dr["QuantityAdjNewQuantity"].ToString(), out QAdjNewQuantity))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This QANewQuantiy ( " + dr["QuantityAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore cannot repair a non-number, so it stores the
                                            // cell text exactly as typed, the same as Abort.
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                        }
                                        // Abort also stores the raw text and sets isIgnoreAll, so
                                        // later unparsable quantities are taken raw without
                                        // prompts.
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll set, the non-numeric text goes in as
                                        // is.
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityAdjNewQuantity"].ToString()));

                            }
                            // Quantity difference, checked and formatted like the new quantity.
                            // Both can be set on the same line, and neither is cleared when the
                            // other is present.
                            if (dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjQuantityDifference = 0;
                                // Example: '-2' passes and becomes '-000002.00', while '2 boxes'
                                // fails and goes to the prompt.
                                if (!decimal.TryParse(dr["QuantityDifference"].ToString(), out QAdjQuantityDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This QAQuantityDifference ( " + dr["QuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityDifference"].ToString()));
                            }

                            // A ValueAdjustment is created when any of the four value cells is
                            // non-empty. Each field below is then filled on its own, so a row can
                            // carry any mix of the four.
                            if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                                InventoryAdjustmentLineAdd.ValueAdjustment = new ValueAdjustment();
                            // Example: '40' becomes '000040.00'.
                            if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty)
                            {


                                decimal QAdjNewQuantity = 0;
                                if (!decimal.TryParse(dr["ValueAdjNewQuantity"].ToString(), out QAdjNewQuantity))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjNewQuantity ( " + dr["ValueAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewQuantity"].ToString()));

                            }
                            // Value-side quantity difference. In this header path it is enough on
                            // its own to keep the line, because the test at the end only asks
                            // whether a ValueAdjustment exists.
                            if (dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjQuantityDifference = 0;
                                // Example: '0.25' becomes '000000.25'.
                                if (!decimal.TryParse(dr["ValueAdjQuantityDifference"].ToString(), out QAdjQuantityDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjQuantityDifference ( " + dr["ValueAdjQuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjQuantityDifference"].ToString()));
                            }
                            // Example under a culture that uses comma group separators: '1,250.75'
                            // passes the decimal check and is written '001250.75'.
                            if (dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty)
                            {
                                decimal QAdjValueDifference = 0;
                                if (!decimal.TryParse(dr["ValueAdjNewValue"].ToString(), out QAdjValueDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjNewValue ( " + dr["ValueAdjNewValue"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                    }

                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewValue"].ToString()));
                            }
                            // Value difference. Example: '-0.5' becomes '-000000.50'.
                            if (dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjValueDifference = 0;
                                if (!decimal.TryParse(dr["ValueAdjValueDifference"].ToString(), out QAdjValueDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjValueDifference ( " + dr["ValueAdjValueDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                    }

                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjValueDifference"].ToString()));
                            }

                            // Keeps the line when any of its three parts exists, including a
                            // ValueAdjustment that holds only a quantity or value difference. The
                            // continuation and per-row paths use a narrower test, so the same line
                            // data can be kept here and dropped there. With no line cells at all,
                            // the header is added without lines.
                            if (InventoryAdjustmentLineAdd.ItemRef != null || InventoryAdjustmentLineAdd.QuantityAdjustment != null || InventoryAdjustmentLineAdd.ValueAdjustment != null)
                                InventoryAdjustmentEntry.InventoryAdjustmentLineAdd.Add(InventoryAdjustmentLineAdd);

                            #endregion
                            // Added only after every header and line prompt has been passed. From
                            // now on FindInventoryAdjustmentEntry can return this entry for later
                            // rows.
                            coll.Add(InventoryAdjustmentEntry);
                        }
                        else
                        {
                            // Continuation row: this row's header columns, such as account, date,
                            // site, customer, class and memo, are not read, so only the first row
                            // of a reference sets them. The entry is already in coll, so a Cancel
                            // answer here skips just this row's line.
                            InventoryAdjustmentLineAdd InventoryAdjustmentLineAdd = new InventoryAdjustmentLineAdd();
                            // Item names on continuation rows also go through without a check.
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                InventoryAdjustmentLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                if (InventoryAdjustmentLineAdd.ItemRef.FullName == null)
                                    InventoryAdjustmentLineAdd.ItemRef.FullName = null;
                            }
                            // Same rule as on the header row: a QuantityAdjustment exists only
                            // when one of its two cells is filled.
                            if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty ||
                                dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                                InventoryAdjustmentLineAdd.QuantityAdjustment = new QuantityAdjustment();
                            // Same parse-and-pad rule as on the header row; for example, '8'
                            // becomes '000008.00'.
                            if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty)
                            {

                                decimal QAdjNewQuantity = 0;
                                // On failure the prompt appears even though the header was
                                // accepted earlier. No still returns null and discards every entry
                                // built so far, not just this line.
                                if (!decimal.TryParse(dr["QuantityAdjNewQuantity"].ToString(), out QAdjNewQuantity)) 
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This QANewQuantiy ( " + dr["QuantityAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityAdjNewQuantity"].ToString()));

                            }
                            // Example: '-2' is stored as '-000002.00'. This field counts toward
                            // keeping the line in the test at the end of this branch.
                            if (dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjQuantityDifference = 0;
                                if (!decimal.TryParse(dr["QuantityDifference"].ToString(), out QAdjQuantityDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This QAQuantityDifference ( " + dr["QuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityDifference"].ToString()));
                            }

                            // The value group is created on the same four-cell condition as on
                            // header rows.
                            if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty ||
                               dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                                InventoryAdjustmentLineAdd.ValueAdjustment = new ValueAdjustment();
                            // Example: '0' is stored as '000000.00', a real value that keeps the
                            // line; an empty cell leaves the field null.
                            if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty)
                            {


                                decimal QAdjNewQuantity = 0;
                                if (!decimal.TryParse(dr["ValueAdjNewQuantity"].ToString(), out QAdjNewQuantity))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjNewQuantity ( " + dr["ValueAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewQuantity"].ToString()));
                                
                            }
                            // This field takes no part in the test at the end of this branch, so a
                            // line whose only data is a value-side quantity difference is not
                            // kept.
                            if (dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjQuantityDifference = 0;
                                // Example: '3' becomes '000003.00'.
                                if (!decimal.TryParse(dr["ValueAdjQuantityDifference"].ToString(), out QAdjQuantityDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjQuantityDifference ( " + dr["ValueAdjQuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjQuantityDifference"].ToString()));
                            }
                            // NewValue is one of the two value fields that, on their own, make the
                            // test at the end keep the line.
                            if (dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty)
                            {
                                decimal QAdjValueDifference = 0;
                                // Example: '99.9' becomes '000099.90'.
                                if (!decimal.TryParse(dr["ValueAdjNewValue"].ToString(), out QAdjValueDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjNewValue ( " + dr["ValueAdjNewValue"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                    }

                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewValue"].ToString()));
                            }
                            // ValueDifference is also outside the final test, so a line with only
                            // this field and no item is dropped.
                            if (dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                            {
                                decimal QAdjValueDifference = 0;
                                // Example: '-10' becomes '-000010.00'.
                                if (!decimal.TryParse(dr["ValueAdjValueDifference"].ToString(), out QAdjValueDifference))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ValueAdjValueDifference ( " + dr["ValueAdjValueDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                            continue;

                                        else if (Convert.ToString(result) == "No")
                                            return null;
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                            if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                                InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                        }
                                    }
                                    else
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                    }

                                }
                                else
                                    InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjValueDifference"].ToString()));
                            }
                            // Narrower than the header test: a QuantityAdjustment counts only with
                            // NewQuantity or QuantityDifference set, and a ValueAdjustment counts
                            // only with NewQuantity or NewValue set. Example: a row with no item
                            // and only ValueAdjValueDifference '5' gives a kept line on a header
                            // row, but nothing here.
                            if (InventoryAdjustmentLineAdd.ItemRef != null ||
                                (InventoryAdjustmentLineAdd.QuantityAdjustment != null && (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity != null || InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference != null)) ||
                                (InventoryAdjustmentLineAdd.ValueAdjustment != null && (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity != null || InventoryAdjustmentLineAdd.ValueAdjustment.NewValue != null)))
                                InventoryAdjustmentEntry.InventoryAdjustmentLineAdd.Add(InventoryAdjustmentLineAdd);
                        }

                    }
                    else
                    {
                        // No RefNumber column: every non-blank row becomes its own entry with at
                        // most one line, using the same header prompts as a grouped header row.
                        // Rows with identical header values still produce separate entries.
                        InventoryAdjustmentEntry InventoryAdjustmentEntry = new InventoryAdjustmentEntry();
                        #region Validations of Input Data
                        // Account name, with the same limit and answers as in the grouped path.
                        // Here Cancel drops both the entry and its only line, since they are added
                        // together.
                        if (dt.Columns.Contains("AccountRefFullName") && dr["AccountRefFullName"].ToString() != string.Empty)
                        {
                            string strAccountRefName = dr["AccountRefFullName"].ToString();
                            if (strAccountRefName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This AccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore cuts the name to ACCOUNTFULLNAME1000 characters,
                                        // as in the grouped path.
                                        InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                            InventoryAdjustmentEntry.AccountRef.FullName = null;
                                        else
                                            InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                            InventoryAdjustmentEntry.AccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                        InventoryAdjustmentEntry.AccountRef.FullName = null;
                                }

                            }
                            else
                            {
                                InventoryAdjustmentEntry.AccountRef = new AccountRef(dr["AccountRefFullName"].ToString());
                                if (InventoryAdjustmentEntry.AccountRef.FullName == null)
                                    InventoryAdjustmentEntry.AccountRef.FullName = null;
                            }
                        }
                        // Date handling matches the grouped path: current-culture parse first,
                        // dd/MM/yyyy second, prompt last.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                strDtTest = dr["TxnDate"].ToString();
                                if (!DateTime.TryParse(strDtTest, out dttest))
                                {
                                    DateTime date = new DateTime();
                                    bool result12 = false;
                                    try
                                    {
                                        // Example of the fallback: a day-first text whose
                                        // two-digit day is above 12 fails under a month-first
                                        // culture but passes here.
                                        date = DateTime.ParseExact(strDtTest, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        result12 = true;
                                    }
                                    catch
                                    {
                                        result12 = false;
                                    }
                                    if (!result12)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMsg = "This TxnDate (" + strDtTest + ") is not valid for this mapping." +
                                                "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                                continue;

                                            else if (Convert.ToString(result) == "No")
                                                return null;
                                            else if (Convert.ToString(result) == "Ignore")
                                                InventoryAdjustmentEntry.TxnDate = strDtTest;

                                            if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                InventoryAdjustmentEntry.TxnDate = strDtTest;
                                            }

                                        }
                                        else
                                            InventoryAdjustmentEntry.TxnDate = strDtTest;
                                    }
                                    else
                                    {
                                        // Stored as yyyy-MM-dd.
                                        dttest = date;
                                        InventoryAdjustmentEntry.TxnDate = date.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    dttest = Convert.ToDateTime(strDtTest);
                                    InventoryAdjustmentEntry.TxnDate = DateTime.Parse(strDtTest).ToString("yyyy-MM-dd");
                                }
                            }
                        }
                        if (dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString() != string.Empty)
                        {
                            string strRefNumber = dr["RefNumber"].ToString();
                            if (strRefNumber.Length > 11)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                        InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();

                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                                else
                                    InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                            }
                            else
                                InventoryAdjustmentEntry.RefNumber = dr["RefNumber"].ToString();
                        }
                        // Site name with the MAXLENGTH_31 limit, as in the grouped path.
                        if (dt.Columns.Contains("InventorySiteRefFullName") && dr["InventorySiteRefFullName"].ToString() != string.Empty)
                        {
                            string strInvRefName = dr["InventorySiteRefFullName"].ToString();
                            if (strInvRefName.Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This InventorySiteRef FullName is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                            InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                        else
                                            InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                            InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                        InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                                }
                            }
                            else
                            {
                                InventoryAdjustmentEntry.InventorySiteRef = new InventorySiteRef(dr["InventorySiteRefFullName"].ToString());
                                if (InventoryAdjustmentEntry.InventorySiteRef.FullName == null)
                                    InventoryAdjustmentEntry.InventorySiteRef.FullName = null;
                            }
                        }

                        // Customer name with the 1000 limit. The second pass reads this cell again
                        // for the customer check.
                        if (dt.Columns.Contains("CustomerRefFullName") && dr["CustomerRefFullName"].ToString() != string.Empty)
                        {
                            string strRefName = dr["CustomerRefFullName"].ToString();
                            if (strRefName.Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This CustomerRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                            InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                        else
                                            InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString().Substring(0, 1000));
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                            InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                        InventoryAdjustmentEntry.CustomerRef.FullName = null;
                                }
                            }
                            else
                            {
                                InventoryAdjustmentEntry.CustomerRef = new CustomerRef(dr["CustomerRefFullName"].ToString());
                                if (InventoryAdjustmentEntry.CustomerRef.FullName == null)
                                    InventoryAdjustmentEntry.CustomerRef.FullName = null;
                            }
                        }


                        // Class name with the 1000 limit. It is not checked against QuickBooks in
                        // this method.
                        if (dt.Columns.Contains("ClassRefFullName") && dr["ClassRefFullName"].ToString() != string.Empty)
                        {
                            string strClassRefName = dr["ClassRefFullName"].ToString();
                            if (strClassRefName.Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This ClassRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                            InventoryAdjustmentEntry.ClassRef.FullName = null;
                                        else
                                            InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString().Substring(0, 1000));
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                        if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                            InventoryAdjustmentEntry.ClassRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                    if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                        InventoryAdjustmentEntry.ClassRef.FullName = null;
                                }
                            }
                            else
                            {
                                InventoryAdjustmentEntry.ClassRef = new ClassRef(dr["ClassRefFullName"].ToString());
                                if (InventoryAdjustmentEntry.ClassRef.FullName == null)
                                    InventoryAdjustmentEntry.ClassRef.FullName = null;
                            }
                        }


                        // Memo with the MAXLENGTH_4000 limit and the same four answers.
                        if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                        {
                            if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Cut to the first MAXLENGTH_4000 characters.
                                        string strMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        InventoryAdjustmentEntry.Memo = strMemo;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string strMemo = dr["Memo"].ToString();
                                        InventoryAdjustmentEntry.Memo = strMemo;
                                    }
                                }
                                else
                                {
                                    string strMemo = dr["Memo"].ToString();
                                    InventoryAdjustmentEntry.Memo = strMemo;
                                }
                            }
                            else
                            {
                                string strMemo = dr["Memo"].ToString();
                                InventoryAdjustmentEntry.Memo = strMemo;
                            }
                        }

                        // The row's single line, built the same way as the first line of a grouped
                        // header.
                        InventoryAdjustmentLineAdd InventoryAdjustmentLineAdd = new InventoryAdjustmentLineAdd();
                        if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                        {
                            InventoryAdjustmentLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                            if (InventoryAdjustmentLineAdd.ItemRef.FullName == null)
                                InventoryAdjustmentLineAdd.ItemRef.FullName = null;
                        }
                        // A QuantityAdjustment exists only when one of its two cells is filled.
                        if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty ||
                            dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                            InventoryAdjustmentLineAdd.QuantityAdjustment = new QuantityAdjustment();
                        if (dt.Columns.Contains("QuantityAdjNewQuantity") && dr["QuantityAdjNewQuantity"].ToString() != string.Empty)
                        {
                            
                            decimal QAdjNewQuantity = 0;
                            // Decimal check, then '000000.00' formatting under the current
                            // culture; for example, '15' becomes '000015.00'.
                            if (!decimal.TryParse(dr["QuantityAdjNewQuantity"].ToString(), out QAdjNewQuantity))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This QANewQuantiy ( " + dr["QuantityAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = dr["QuantityAdjNewQuantity"].ToString();
                                    if (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity == null)
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = null;
                                }
                            }
                            else
                                InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityAdjNewQuantity"].ToString()));

                        }
                        if (dt.Columns.Contains("QuantityDifference") && dr["QuantityDifference"].ToString() != string.Empty)
                        {
                            decimal QAdjQuantityDifference = 0;
                            // Example: '-1.5' becomes '-000001.50'.
                            if (!decimal.TryParse(dr["QuantityDifference"].ToString(), out QAdjQuantityDifference))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This QAQuantityDifference ( " + dr["QuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = dr["QuantityDifference"].ToString();
                                    if (InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference == null)
                                        InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = null;
                                }
                            }
                            else
                                InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["QuantityDifference"].ToString()));
                        }

                        // A ValueAdjustment is created when any of the four value cells is filled.
                        if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty ||
                           dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty ||
                           dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty ||
                           dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                            InventoryAdjustmentLineAdd.ValueAdjustment = new ValueAdjustment();
                        if (dt.Columns.Contains("ValueAdjNewQuantity") && dr["ValueAdjNewQuantity"].ToString() != string.Empty)
                        {


                            decimal QAdjNewQuantity = 0;
                            // Example: '7' becomes '000007.00'.
                            if (!decimal.TryParse(dr["ValueAdjNewQuantity"].ToString(), out QAdjNewQuantity))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This ValueAdjNewQuantity ( " + dr["ValueAdjNewQuantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = dr["ValueAdjNewQuantity"].ToString();
                                    if (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity == null)
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = null;
                                }
                            }
                            else
                                InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewQuantity"].ToString()));

                        }
                        // Here NewValue is checked before the value-side quantity difference,
                        // unlike the other two paths. Each field is set independently, so the
                        // order only changes which prompt the user sees first.
                        if (dt.Columns.Contains("ValueAdjNewValue") && dr["ValueAdjNewValue"].ToString() != string.Empty)
                        {
                            decimal QAdjValueDifference = 0;
                            if (!decimal.TryParse(dr["ValueAdjNewValue"].ToString(), out QAdjValueDifference))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This ValueAdjNewValue ( " + dr["ValueAdjNewValue"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = dr["ValueAdjNewValue"].ToString();
                                    if (InventoryAdjustmentLineAdd.ValueAdjustment.NewValue == null)
                                        InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = null;
                                }

                            }
                            else
                                InventoryAdjustmentLineAdd.ValueAdjustment.NewValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjNewValue"].ToString()));
                        }
                        // Value-side quantity difference. As in the continuation path, it does not
                        // count in the test at the end.
                        if (dt.Columns.Contains("ValueAdjQuantityDifference") && dr["ValueAdjQuantityDifference"].ToString() != string.Empty)
                        {
                            decimal QAdjQuantityDifference = 0;
                            if (!decimal.TryParse(dr["ValueAdjQuantityDifference"].ToString(), out QAdjQuantityDifference))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This ValueAdjQuantityDifference ( " + dr["ValueAdjQuantityDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = dr["ValueAdjQuantityDifference"].ToString();
                                    if (InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference == null)
                                        InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = null;
                                }
                            }
                            else
                                InventoryAdjustmentLineAdd.ValueAdjustment.QuantityDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjQuantityDifference"].ToString()));
                        }
                        // Value difference, also outside the final test.
                        if (dt.Columns.Contains("ValueAdjValueDifference") && dr["ValueAdjValueDifference"].ToString() != string.Empty)
                        {
                            decimal QAdjValueDifference = 0;
                            if (!decimal.TryParse(dr["ValueAdjValueDifference"].ToString(), out QAdjValueDifference))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMsg = "This ValueAdjValueDifference ( " + dr["ValueAdjValueDifference"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                        continue;

                                    else if (Convert.ToString(result) == "No")
                                        return null;
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                        if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                            InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                    }
                                }
                                else
                                {
                                    InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = dr["ValueAdjValueDifference"].ToString();
                                    if (InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference == null)
                                        InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = null;
                                }

                            }
                            else
                                InventoryAdjustmentLineAdd.ValueAdjustment.ValueDifference = string.Format("{0:000000.00}", Convert.ToDouble(dr["ValueAdjValueDifference"].ToString()));
                        }
                        // Same narrow test as the continuation path. Example: a row whose only
                        // line cell is ValueAdjQuantityDifference gets an entry with no line.
                        if (InventoryAdjustmentLineAdd.ItemRef != null ||
                            (InventoryAdjustmentLineAdd.QuantityAdjustment != null && (InventoryAdjustmentLineAdd.QuantityAdjustment.NewQuantity != null || InventoryAdjustmentLineAdd.QuantityAdjustment.QuantityDifference != null)) ||
                            (InventoryAdjustmentLineAdd.ValueAdjustment != null && (InventoryAdjustmentLineAdd.ValueAdjustment.NewQuantity != null || InventoryAdjustmentLineAdd.ValueAdjustment.NewValue != null)))
                            InventoryAdjustmentEntry.InventoryAdjustmentLineAdd.Add(InventoryAdjustmentLineAdd);

                        #endregion
                        // Added for every row that passed its prompts, even one with no header
                        // fields and no line.
                        coll.Add(InventoryAdjustmentEntry);
                    }
                }
                else
                    return null;
            }

            // Second pass, over dt.Rows rather than coll. Every row is read again, including rows
            // dropped by Cancel in the first pass, and the customer and item each row names are
            // made to exist in QuickBooks. There is no sleep or progress report here.
            foreach (DataRow dr in dt.Rows)
            {
                // A cancel request is seen between rows and returns null. Requests already sent
                // for earlier rows are not undone.
                if (!bgworker.CancellationPending)
                {
                   
                    // Uses the raw cell, not the CustomerRef stored on the entry. A name the user
                    // chose to Ignore is therefore still queried and added at its full length, and
                    // a customer on a continuation row is checked here even though the first pass
                    // did not read that cell.
                    if (dt.Columns.Contains("CustomerRefFullName") && dr["CustomerRefFullName"].ToString() != string.Empty)
                    {
                        #region Code to Add New Customer:Job if it doesn't exist in Quickbooks.
                        
                        string str = dr["CustomerRefFullName"].ToString();
                        // Fifteen slots matter only when the name has no colon. Split replaces the
                        // array otherwise, so a name with more than fifteen levels is still
                        // handled in full.
                        string[] array = new string[15];
                        // Example: 'Parent:Child:Task' splits into three slots, while 'Parent'
                        // alone sits in slot 0 with the other fourteen slots null.
                        if (str.Contains(":"))
                            array = str.Split(':');
                        else
                            array[0] = dr["CustomerRefFullName"].ToString();
                        // Levels run from the top down, so a parent is queried, and added if
                        // missing, before any child that names it in ParentRef.
                        for (int mn = 0; mn < array.Length; mn++)
                        {
                            int i = 0, j = 0;
                            // Null and empty slots are skipped. For 'Parent::Task' the empty
                            // middle level sends nothing, and the Task level's names are built
                            // from the non-empty levels only.
                            if (array[mn] != null && array[mn] != string.Empty)
                            {
                                // Builds the query document: an XML declaration, a qbxml
                                // processing instruction carrying CommonUtilities'
                                // SuportedVersion, then QBXML and QBXMLMsgsRq holding one
                                // CustomerQueryRq.
                                XmlDocument pXMLFile = new XmlDocument();
                                pXMLFile.AppendChild(pXMLFile.CreateXmlDeclaration("1.0", null, null));
                                pXMLFile.AppendChild(pXMLFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML = pXMLFile.CreateElement("QBXML");
                                pXMLFile.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = pXMLFile.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement type = pXMLFile.CreateElement("CustomerQueryRq");
                                qbXMLMsgsRq.AppendChild(type);
                                type.SetAttribute("requestID", "1");
                                // Below the top level, FullName joins every trimmed non-empty
                                // level up to and including this one, each followed by a colon.
                                // For 'Parent:Child:Task' the three queries send 'Parent',
                                // 'Parent:Child:' and 'Parent:Child:Task:'.
                                if (mn > 0)
                                {

                                    if (array[mn] != null && array[mn] != string.Empty)
                                    {
                                        XmlElement ListElem = pXMLFile.CreateElement("FullName"); j = 0;
                                        for (; j <= mn; j++)
                                        {
                                            if (array[j].Trim() != string.Empty)
                                            {
                                                ListElem.InnerText = ListElem.InnerText + array[j].Trim() + ":";
                                            }
                                        }
                                        if (ListElem.InnerText != string.Empty)
                                        {
                                            type.AppendChild(ListElem);
                                        }
                                    }

                                }
                                else
                                {
                                    // The top level is sent as read, with no trimming, unlike
                                    // deeper levels.
                                    XmlElement ListElemName = pXMLFile.CreateElement("FullName");
                                    ListElemName.InnerText = array[mn]; type.AppendChild(ListElemName);
                                }
                                // OuterXml serialises the declaration, processing instruction and
                                // body as one string for ProcessRequest.
                                string input = pXMLFile.OuterXml;

                                string strresponse = string.Empty;
                                try
                                {
                                    // Goes through the request processor and session ticket held
                                    // by CommonUtilities, so that ticket must already be valid
                                    // when this method runs. An exception is written to the error
                                    // log and leaves strresponse empty.
                                    strresponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);

                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // This check sits in finally, so it also runs after a failed
                                    // call. An empty response means no parsing and no add for this
                                    // level.
                                    if (strresponse != string.Empty)
                                    {
                                        XmlDocument inDoc = new XmlDocument();
                                        inDoc.LoadXml(strresponse);

                                        string strstatus = string.Empty;
                                        // Keeps the statusSeverity of the last CustomerQueryRs
                                        // node; the request holds one query, so there is one such
                                        // node.
                                        foreach (XmlNode aNode0 in inDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                        {
                                            strstatus = aNode0.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        inDoc.RemoveAll();
                                        // An Error or Warn status from the query starts an add for
                                        // this level only. An Info status, or a reply without the
                                        // node, adds nothing.
                                        if (strstatus == "Error" || strstatus == "Warn")
                                        {
                                            // The add document has the same envelope as the query,
                                            // with one CustomerAddRq holding one CustomerAdd.
                                            XmlDocument QBFile = new XmlDocument();
                                            QBFile.AppendChild(QBFile.CreateXmlDeclaration("1.0", null, null));
                                            QBFile.AppendChild(QBFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXMLAdd = QBFile.CreateElement("QBXML");
                                            QBFile.AppendChild(qbXMLAdd);
                                            XmlElement qbXMLMsgsRqAdd = QBFile.CreateElement("QBXMLMsgsRq");
                                            qbXMLAdd.AppendChild(qbXMLMsgsRqAdd);
                                            qbXMLMsgsRqAdd.SetAttribute("onError", "stopOnError");
                                            XmlElement typeAdd = QBFile.CreateElement("CustomerAddRq");
                                            qbXMLMsgsRqAdd.AppendChild(typeAdd);
                                            typeAdd.SetAttribute("requestID", "1");
                                            XmlElement ListElem = QBFile.CreateElement("CustomerAdd");
                                            typeAdd.AppendChild(ListElem);
                                            // Name is this level's segment alone, sent without
                                            // trimming; the hierarchy goes in ParentRef below.
                                            XmlElement ListElemName = QBFile.CreateElement("Name");
                                            ListElemName.InnerText = array[mn];
                                            ListElem.AppendChild(ListElemName);

                                            // ParentRef FullName joins the trimmed non-empty
                                            // levels before this one, each with a trailing colon.
                                            // Example: adding 'Task' from 'Parent:Child:Task'
                                            // sends Name 'Task' and ParentRef FullName
                                            // 'Parent:Child:'. The top level gets no ParentRef.
                                            if (mn > 0 && array[mn] != null && array[mn] != string.Empty)
                                            {
                                                XmlElement parentFullname = QBFile.CreateElement("FullName"); j = 0;
                                                for (; j <= mn - 1; j++)
                                                {
                                                    if (array[j].Trim() != string.Empty)
                                                    {
                                                        parentFullname.InnerText = parentFullname.InnerText + array[j].Trim() + ":";
                                                    }
                                                }
                                                // If all earlier levels trim to nothing, ParentRef
                                                // is left out and the level is added without a
                                                // parent.
                                                if (parentFullname.InnerText != string.Empty)
                                                {
                                                    XmlElement parentElement = QBFile.CreateElement("ParentRef");
                                                    ListElem.AppendChild(parentElement);
                                                    parentElement.AppendChild(parentFullname);
                                                }
                                            }

                                            // BillAddress is added whenever the table has any Bill
                                            // column. If all of this row's bill cells are empty,
                                            // the element is sent with no children. Each child is
                                            // added only for a non-empty cell.
                                            if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") ||
                                            dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") ||
                                            dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") ||
                                            dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                            {
                                                XmlElement ListElemBilladdress = QBFile.CreateElement("BillAddress");
                                                ListElem.AppendChild(ListElemBilladdress);
                                                // Children are appended in this order: Addr1 to
                                                // Addr5, City, State, PostalCode, Country, Note. The
                                                // request carries them in that same order.
                                                if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillAddr1 = QBFile.CreateElement("Addr1");
                                                    BillAddr1.InnerText = dr["BillAddr1"].ToString();
                                                    ListElemBilladdress.AppendChild(BillAddr1);
                                                }
                                                if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillAddr2 = QBFile.CreateElement("Addr2");
                                                    BillAddr2.InnerText = dr["BillAddr2"].ToString();
                                                    ListElemBilladdress.AppendChild(BillAddr2);
                                                }
                                                if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillAddr3 = QBFile.CreateElement("Addr3");
                                                    BillAddr3.InnerText = dr["BillAddr3"].ToString();
                                                    ListElemBilladdress.AppendChild(BillAddr3);
                                                }
                                                if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillAddr4 = QBFile.CreateElement("Addr4");
                                                    BillAddr4.InnerText = dr["BillAddr4"].ToString();
                                                    ListElemBilladdress.AppendChild(BillAddr4);
                                                }
                                                if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillAddr5 = QBFile.CreateElement("Addr5");
                                                    BillAddr5.InnerText = dr["BillAddr5"].ToString();
                                                    ListElemBilladdress.AppendChild(BillAddr5);
                                                }
                                                if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCity = QBFile.CreateElement("City");
                                                    BillCity.InnerText = dr["BillCity"].ToString();
                                                    ListElemBilladdress.AppendChild(BillCity);
                                                }
                                                if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillState = QBFile.CreateElement("State");
                                                    BillState.InnerText = dr["BillState"].ToString();
                                                    ListElemBilladdress.AppendChild(BillState);
                                                }
                                                if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillPostalCode = QBFile.CreateElement("PostalCode");
                                                    BillPostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                    ListElemBilladdress.AppendChild(BillPostalCode);
                                                }
                                                if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillCountry = QBFile.CreateElement("Country");
                                                    BillCountry.InnerText = dr["BillCountry"].ToString();
                                                    ListElemBilladdress.AppendChild(BillCountry);
                                                }
                                                if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement BillNote = QBFile.CreateElement("Note");
                                                    BillNote.InnerText = dr["BillNote"].ToString();
                                                    ListElemBilladdress.AppendChild(BillNote);
                                                }
                                            }

                                            // The ship address follows the same rule as the bill
                                            // address. Both come from the current row and are
                                            // attached to every level created for it, so a missing
                                            // parent and a missing job both receive them.
                                            if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") ||
                                                dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") ||
                                                dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") ||
                                                dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                            {
                                                XmlElement ListElemShipaddress = QBFile.CreateElement("ShipAddress");
                                                ListElem.AppendChild(ListElemShipaddress);
                                                if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipAddr1 = QBFile.CreateElement("Addr1");
                                                    ShipAddr1.InnerText = dr["ShipAddr1"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipAddr1);
                                                }
                                                if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipAddr2 = QBFile.CreateElement("Addr2");
                                                    ShipAddr2.InnerText = dr["ShipAddr2"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipAddr2);
                                                }
                                                if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipAddr3 = QBFile.CreateElement("Addr3");
                                                    ShipAddr3.InnerText = dr["ShipAddr3"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipAddr3);
                                                }
                                                if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipAddr4 = QBFile.CreateElement("Addr4");
                                                    ShipAddr4.InnerText = dr["ShipAddr4"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipAddr4);
                                                }
                                                if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipAddr5 = QBFile.CreateElement("Addr5");
                                                    ShipAddr5.InnerText = dr["ShipAddr5"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipAddr5);
                                                }
                                                if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipCity = QBFile.CreateElement("City");
                                                    ShipCity.InnerText = dr["ShipCity"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipCity);
                                                }
                                                if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipState = QBFile.CreateElement("State");
                                                    ShipState.InnerText = dr["ShipState"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipState);
                                                }
                                                if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipPostalCode = QBFile.CreateElement("PostalCode");
                                                    ShipPostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipPostalCode);
                                                }
                                                if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipCountry = QBFile.CreateElement("Country");
                                                    ShipCountry.InnerText = dr["ShipCountry"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipCountry);
                                                }
                                                if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement ShipNote = QBFile.CreateElement("Note");
                                                    ShipNote.InnerText = dr["ShipNote"].ToString();
                                                    ListElemShipaddress.AppendChild(ShipNote);
                                                }
                                            }
                                            string strinput = QBFile.OuterXml;

                                            string strresponseNewCus = string.Empty;
                                            try
                                            {
                                                // Sends the add with the same processor and ticket.
                                                // A thrown exception is logged, and the empty-string
                                                // test below then skips the reply check.
                                                strresponseNewCus = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strinput);
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                            finally
                                            {
                                                // Only CustomerAddRs nodes with severity Error are
                                                // reported; a Warn from the add is neither shown nor
                                                // logged.
                                                if (strresponseNewCus != string.Empty)
                                                {
                                                    XmlDocument inDocInvAddNew = new XmlDocument();
                                                    inDocInvAddNew.LoadXml(strresponseNewCus);

                                                    foreach (XmlNode aNode1 in inDocInvAddNew.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        string statusSeverity = aNode1.Attributes["statusSeverity"].Value.ToString();
                                                        if (statusSeverity == "Error")
                                                        {
                                                            // The shown and logged text is the fixed line plus
                                                            // the statusMessage attribute from the reply.
                                                            string strmessage = "New Customer could not be created into QuickBooks \n ";
                                                            strmessage = strmessage + aNode1.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            // Work on this row continues only after ShowDialog
                                                            // returns.
                                                            ErrorSummary obs = new ErrorSummary(strmessage);
                                                            obs.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(strmessage);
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
                    }


                    // Item names go through the same split, top-down query and add steps as
                    // customer names, using ItemQueryRq and the raw ItemRefFullName cell.
                    if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                    {
                        #region Code to Add New Item if it doesn't exist in Quickbooks.

                        string str = dr["ItemRefFullName"].ToString();
                        string[] array = new string[15];
                        if (str.Contains(":"))
                            array = str.Split(':');
                        else
                            array[0] = dr["ItemRefFullName"].ToString();
                        for (int mn = 0; mn < array.Length; mn++)
                        {
                            int i = 0, j = 0;
                            if (array[mn] != null && array[mn] != string.Empty)
                            {
                                XmlDocument pXMLFile = new XmlDocument();
                                pXMLFile.AppendChild(pXMLFile.CreateXmlDeclaration("1.0", null, null));
                                pXMLFile.AppendChild(pXMLFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML = pXMLFile.CreateElement("QBXML");
                                pXMLFile.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = pXMLFile.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement type = pXMLFile.CreateElement("ItemQueryRq");
                                qbXMLMsgsRq.AppendChild(type);
                                type.SetAttribute("requestID", "1");
                                // Below the top level, FullName joins the levels up to this one
                                // with trailing colons, as for customers: 'Parts:Bolt' queries
                                // 'Parts' and then 'Parts:Bolt:'.
                                if (mn > 0)
                                {

                                    if (array[mn] != null && array[mn] != string.Empty)
                                    {
                                        XmlElement ListElem = pXMLFile.CreateElement("FullName"); j = 0;
                                        for (; j <= mn; j++)
                                        {
                                            if (array[j].Trim() != string.Empty)
                                            {
                                                ListElem.InnerText = ListElem.InnerText + array[j].Trim() + ":";
                                            }
                                        }
                                        if (ListElem.InnerText != string.Empty)
                                        {
                                            type.AppendChild(ListElem);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top-level item name is sent untrimmed, as for customers.
                                    XmlElement ListElemName = pXMLFile.CreateElement("FullName");
                                    ListElemName.InnerText = array[mn]; type.AppendChild(ListElemName);
                                }
                                string input = pXMLFile.OuterXml;
                                string strresponse = string.Empty;
                                try
                                {
                                    // An exception from the call is logged and leaves the response
                                    // empty, so nothing is added for this level.
                                    strresponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    if (strresponse != string.Empty)
                                    {
                                        XmlDocument inDoc = new XmlDocument();
                                        inDoc.LoadXml(strresponse);

                                        string strstatus = string.Empty;
                                        // The severity from the last ItemQueryRs node decides
                                        // whether to add.
                                        foreach (XmlNode aNode0 in inDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            strstatus = aNode0.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        inDoc.RemoveAll();
                                        // Error or Warn: the add request built depends on
                                        // defaultSettings.Type. The three checks below are
                                        // separate ifs, and a Type other than NonInventoryPart,
                                        // Service or InventoryPart adds nothing and shows nothing.
                                        if (strstatus == "Error" || strstatus == "Warn")
                                        {
                                            // Non-inventory part: an ItemNonInventoryAdd with
                                            // Name, an optional ParentRef, an optional
                                            // SalesTaxCodeRef and an optional SalesOrPurchase
                                            // block.
                                            if (defaultSettings.Type == "NonInventoryPart")
                                            {
                                                XmlDocument QBFile = new XmlDocument();
                                                QBFile.AppendChild(QBFile.CreateXmlDeclaration("1.0", null, null));
                                                QBFile.AppendChild(QBFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXMLAdd = QBFile.CreateElement("QBXML");
                                                QBFile.AppendChild(qbXMLAdd);
                                                XmlElement qbXMLMsgsRqAdd = QBFile.CreateElement("QBXMLMsgsRq");
                                                qbXMLAdd.AppendChild(qbXMLMsgsRqAdd);
                                                qbXMLMsgsRqAdd.SetAttribute("onError", "stopOnError");
                                                XmlElement typeAdd = QBFile.CreateElement("ItemNonInventoryAddRq");
                                                qbXMLMsgsRqAdd.AppendChild(typeAdd);
                                                typeAdd.SetAttribute("requestID", "1");
                                                XmlElement ListElem = QBFile.CreateElement("ItemNonInventoryAdd");
                                                typeAdd.AppendChild(ListElem);
                                                XmlElement ListElemName = QBFile.CreateElement("Name");
                                                ListElemName.InnerText = array[mn];
                                                ListElem.AppendChild(ListElemName);

                                                // ParentRef is built from the earlier levels exactly
                                                // as for customers. A missing parent item is added
                                                // first, as its own level, with the same Type.
                                                if (mn > 0 && array[mn] != null && array[mn] != string.Empty)
                                                {
                                                    XmlElement parentFullname = QBFile.CreateElement("FullName"); j = 0;
                                                    for (; j <= mn - 1; j++)
                                                    {
                                                        if (array[j].Trim() != string.Empty)
                                                        {
                                                            parentFullname.InnerText = parentFullname.InnerText + array[j].Trim() + ":";
                                                        }
                                                    }
                                                    if (parentFullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement parentElement = QBFile.CreateElement("ParentRef");
                                                        ListElem.AppendChild(parentElement);
                                                        parentElement.AppendChild(parentFullname);
                                                    }
                                                }

                                                // The tax code is sent only when it is non-empty and
                                                // shorter than 4 characters: 'Tax' is sent, while
                                                // 'ABCD' is left out with no message.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement datataxcodereflement = QBFile.CreateElement("SalesTaxCodeRef");
                                                    ListElem.AppendChild(datataxcodereflement);

                                                    XmlElement datataxcodereffullname = QBFile.CreateElement("FullName");
                                                    datataxcodereffullname.InnerText = defaultSettings.TaxCode;
                                                    datataxcodereflement.AppendChild(datataxcodereffullname);
                                                }
                                                // SalesOrPurchase is created up front but appended
                                                // only when an income account was set, so an empty
                                                // IncomeAccount sends no empty block.
                                                XmlElement saledetails = QBFile.CreateElement("SalesOrPurchase");
                                                bool isaddsaledetails = false;

                                                // The default income account goes in as
                                                // SalesOrPurchase/AccountRef/FullName.
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement dataincomereflement = QBFile.CreateElement("AccountRef");
                                                    saledetails.AppendChild(dataincomereflement);

                                                    XmlElement dataincomereffullname = QBFile.CreateElement("FullName");
                                                    dataincomereffullname.InnerText = defaultSettings.IncomeAccount;
                                                    dataincomereflement.AppendChild(dataincomereffullname);
                                                    isaddsaledetails = true;
                                                }


                                                if (isaddsaledetails)
                                                    ListElem.AppendChild(saledetails);

                                                string strinput = QBFile.OuterXml;

                                                string strresponseNewCus = string.Empty;
                                                try
                                                {
                                                    // Here the call and the parsing share one try,
                                                    // unlike the customer add. A failed call or an
                                                    // unreadable reply is logged, and no dialog appears.
                                                    strresponseNewCus = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strinput);
                                                    XmlDocument inDocInvAddNew = new XmlDocument();
                                                    inDocInvAddNew.LoadXml(strresponseNewCus);

                                                    string statusSeverity = string.Empty;
                                                    string message = string.Empty;
                                                    // Severity and statusMessage come from the last
                                                    // ItemNonInventoryAddRs node; the request held one
                                                    // add.
                                                    foreach (XmlNode aNode1 in inDocInvAddNew.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                    {
                                                        statusSeverity = aNode1.Attributes["statusSeverity"].Value.ToString();
                                                        message = aNode1.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    inDocInvAddNew.RemoveAll();

                                                    // Unlike the customer add, a Warn is reported too:
                                                    // the statusMessage is shown and logged.
                                                    if (statusSeverity == "Error" || statusSeverity == "Warn")
                                                    {
                                                        ErrorSummary obs = new ErrorSummary(message);
                                                        obs.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(message);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }

                                            }
                                            // Service item: the same shape and rules as the
                                            // non-inventory case, under ItemServiceAddRq and
                                            // ItemServiceAdd.
                                            if (defaultSettings.Type == "Service")
                                            {
                                                XmlDocument QBFile = new XmlDocument();
                                                QBFile.AppendChild(QBFile.CreateXmlDeclaration("1.0", null, null));
                                                QBFile.AppendChild(QBFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXMLAdd = QBFile.CreateElement("QBXML");
                                                QBFile.AppendChild(qbXMLAdd);
                                                XmlElement qbXMLMsgsRqAdd = QBFile.CreateElement("QBXMLMsgsRq");
                                                qbXMLAdd.AppendChild(qbXMLMsgsRqAdd);
                                                qbXMLMsgsRqAdd.SetAttribute("onError", "stopOnError");
                                                XmlElement typeAdd = QBFile.CreateElement("ItemServiceAddRq");
                                                qbXMLMsgsRqAdd.AppendChild(typeAdd);
                                                typeAdd.SetAttribute("requestID", "1");
                                                XmlElement ListElem = QBFile.CreateElement("ItemServiceAdd");
                                                typeAdd.AppendChild(ListElem);
                                                XmlElement ListElemName = QBFile.CreateElement("Name");
                                                ListElemName.InnerText = array[mn];
                                                ListElem.AppendChild(ListElemName);

                                                if (mn > 0 && array[mn] != null && array[mn] != string.Empty)
                                                {
                                                    XmlElement parentFullname = QBFile.CreateElement("FullName"); j = 0;
                                                    for (; j <= mn - 1; j++)
                                                    {
                                                        if (array[j].Trim() != string.Empty)
                                                        {
                                                            parentFullname.InnerText = parentFullname.InnerText + array[j].Trim() + ":";
                                                        }
                                                    }
                                                    if (parentFullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement parentElement = QBFile.CreateElement("ParentRef");
                                                        ListElem.AppendChild(parentElement);
                                                        parentElement.AppendChild(parentFullname);
                                                    }
                                                }

                                                // Same tax code rule: a code under 4 characters is
                                                // sent, and a longer one is dropped without a
                                                // message.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement datataxcodereflement = QBFile.CreateElement("SalesTaxCodeRef");
                                                    ListElem.AppendChild(datataxcodereflement);

                                                    XmlElement datataxcodereffullname = QBFile.CreateElement("FullName");
                                                    datataxcodereffullname.InnerText = defaultSettings.TaxCode;
                                                    datataxcodereflement.AppendChild(datataxcodereffullname);
                                                }
                                                // The income account again goes inside
                                                // SalesOrPurchase, which is appended only when the
                                                // account is set.
                                                XmlElement saledetails = QBFile.CreateElement("SalesOrPurchase");
                                                bool isaddsaledetails = false;

                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement dataincomereflement = QBFile.CreateElement("AccountRef");
                                                    saledetails.AppendChild(dataincomereflement);

                                                    XmlElement dataincomereffullname = QBFile.CreateElement("FullName");
                                                    dataincomereffullname.InnerText = defaultSettings.IncomeAccount;
                                                    dataincomereflement.AppendChild(dataincomereffullname);
                                                    isaddsaledetails = true;
                                                }


                                                if (isaddsaledetails)
                                                    ListElem.AppendChild(saledetails);

                                                string strinput = QBFile.OuterXml;

                                                string strresponseNewCus = string.Empty;
                                                try
                                                {
                                                    // Sent and read inside one try; failures are only
                                                    // logged.
                                                    strresponseNewCus = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strinput);
                                                    XmlDocument inDocInvAddNew = new XmlDocument();
                                                    inDocInvAddNew.LoadXml(strresponseNewCus);

                                                    string statusSeverity = string.Empty;
                                                    string message = string.Empty;
                                                    foreach (XmlNode aNode1 in inDocInvAddNew.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                    {
                                                        statusSeverity = aNode1.Attributes["statusSeverity"].Value.ToString();
                                                        message=aNode1.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    inDocInvAddNew.RemoveAll();

                                                    // Error or Warn from ItemServiceAddRs shows the
                                                    // message and logs it.
                                                    if (statusSeverity == "Error" || statusSeverity == "Warn")
                                                    {
                                                        ErrorSummary obs = new ErrorSummary(message);
                                                        obs.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(message);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            // Inventory part: the income account goes directly
                                            // under ItemInventoryAdd as IncomeAccountRef rather
                                            // than in SalesOrPurchase. COGSAccountRef and
                                            // AssetAccountRef are also added from the defaults,
                                            // and each of the three appears only when its setting
                                            // is non-empty.
                                            if (defaultSettings.Type == "InventoryPart")
                                            {
                                                XmlDocument QBFile = new XmlDocument();
                                                QBFile.AppendChild(QBFile.CreateXmlDeclaration("1.0", null, null));
                                                QBFile.AppendChild(QBFile.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXMLAdd = QBFile.CreateElement("QBXML");
                                                QBFile.AppendChild(qbXMLAdd);
                                                XmlElement qbXMLMsgsRqAdd = QBFile.CreateElement("QBXMLMsgsRq");
                                                qbXMLAdd.AppendChild(qbXMLMsgsRqAdd);
                                                qbXMLMsgsRqAdd.SetAttribute("onError", "stopOnError");
                                                XmlElement typeAdd = QBFile.CreateElement("ItemInventoryAddRq");
                                                qbXMLMsgsRqAdd.AppendChild(typeAdd);
                                                typeAdd.SetAttribute("requestID", "1"); 
                                                XmlElement ListElem = QBFile.CreateElement("ItemInventoryAdd");
                                                typeAdd.AppendChild(ListElem);
                                                XmlElement ListElemName = QBFile.CreateElement("Name");
                                                ListElemName.InnerText = array[mn];
                                                ListElem.AppendChild(ListElemName);

                                                // ParentRef is built from the earlier levels, as for
                                                // the other item types.
                                                if (mn > 0 && array[mn] != null && array[mn] != string.Empty)
                                                {
                                                    XmlElement parentFullname = QBFile.CreateElement("FullName"); j = 0;
                                                    for (; j <= mn - 1; j++)
                                                    {
                                                        if (array[j].Trim() != string.Empty)
                                                        {
                                                            parentFullname.InnerText = parentFullname.InnerText + array[j].Trim() + ":";
                                                        }
                                                    }
                                                    if (parentFullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement parentElement = QBFile.CreateElement("ParentRef");
                                                        ListElem.AppendChild(parentElement);
                                                        parentElement.AppendChild(parentFullname);
                                                    }
                                                }

                                                // Tax code rule as above: under 4 characters, or not
                                                // sent.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement datataxcodereflement = QBFile.CreateElement("SalesTaxCodeRef");
                                                    ListElem.AppendChild(datataxcodereflement);

                                                    XmlElement datataxcodereffullname = QBFile.CreateElement("FullName");
                                                    datataxcodereffullname.InnerText = defaultSettings.TaxCode;
                                                    datataxcodereflement.AppendChild(datataxcodereffullname);
                                                }
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement dataincomereflement = QBFile.CreateElement("IncomeAccountRef");
                                                    ListElem.AppendChild(dataincomereflement);

                                                    XmlElement dataincomereffullname = QBFile.CreateElement("FullName");
                                                    dataincomereffullname.InnerText = defaultSettings.IncomeAccount;
                                                    dataincomereflement.AppendChild(dataincomereffullname);
                                                }
                                                // The children appear in the request as Name,
                                                // ParentRef, SalesTaxCodeRef, IncomeAccountRef,
                                                // COGSAccountRef, AssetAccountRef, following the
                                                // order of these append calls.
                                                if (defaultSettings.COGSAccount != string.Empty)
                                                {
                                                    XmlElement datacogsreflement = QBFile.CreateElement("COGSAccountRef");
                                                    ListElem.AppendChild(datacogsreflement);

                                                    XmlElement datacogsreffullname = QBFile.CreateElement("FullName");
                                                    datacogsreffullname.InnerText = defaultSettings.COGSAccount;
                                                    datacogsreflement.AppendChild(datacogsreffullname);
                                                }
                                                if (defaultSettings.AssetAccount != string.Empty)
                                                {
                                                    XmlElement dataassetreflement = QBFile.CreateElement("AssetAccountRef");
                                                    ListElem.AppendChild(dataassetreflement);

                                                    XmlElement dataassetreffullname = QBFile.CreateElement("FullName");
                                                    dataassetreffullname.InnerText = defaultSettings.AssetAccount;
                                                    dataassetreflement.AppendChild(dataassetreffullname);
                                                }

                                                string strinput = QBFile.OuterXml;

                                                string strresponseNewCus = string.Empty;
                                                try
                                                {
                                                    // As with the other item adds, the call and the
                                                    // parse share one try, and failures are only logged.
                                                    strresponseNewCus = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strinput);
                                                    XmlDocument inDocInvAddNew = new XmlDocument();
                                                    inDocInvAddNew.LoadXml(strresponseNewCus);

                                                    string statusSeverity = string.Empty;
                                                    string message = string.Empty;
                                                    foreach (XmlNode aNode1 in inDocInvAddNew.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                    {
                                                        statusSeverity = aNode1.Attributes["statusSeverity"].Value.ToString();
                                                        message = aNode1.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    inDocInvAddNew.RemoveAll();

                                                    // Error or Warn from ItemInventoryAddRs is shown and
                                                    // logged, and the loop then carries on with the next
                                                    // level.
                                                    if (statusSeverity == "Error" || statusSeverity == "Warn")
                                                    {
                                                        ErrorSummary obs = new ErrorSummary(message);
                                                        obs.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(message);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        #endregion
                    }
                }
                else
                    return null;
            }
            // Reached only when neither pass was cancelled and no No answer was given. The LOGS
            // setting must exist: AppSettings.Get returns null for a missing key, and StartsWith
            // would then throw.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is taken as relative to the
            // executable's folder and then moved out of Program Files. Example on a non-XP system:
            // LOGS '\Logs' with startup path 'C:\Program Files\Tool' gives 'C:\Program
            // Files\Tool\Logs', then 'C:\Users\Public\Documents\Tool\Logs'.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // An OSName containing 'XP' selects the shared documents folder under
                    // Documents and Settings, and any other value selects Users\Public\Documents.
                    // If this step throws, the catch keeps the path as it was.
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
            // A path that does not exist yet gets the same replacement, which also covers an
            // absolute LOGS value under Program Files. A path already rewritten above has no
            // 'Program Files' left and is unchanged. CreateDirectory then creates every missing
            // folder on the path.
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
                Directory.CreateDirectory(logDirectory);
            }
            // GetFiles returns full paths from the top folder only, and every file whose path
            // contains 'TI_Request' is deleted; other files stay.
            string[] filePaths = Directory.GetFiles(logDirectory);
            foreach (string Files in filePaths)
            {
                if (Files.Contains("TI_Request"))
                {
                    File.Delete(Files);
                }

            }
            // Success path: the first-pass entries are returned, whatever the customer and item
            // requests in the second pass reported.
            return coll;
        }
        #endregion
    }


}
