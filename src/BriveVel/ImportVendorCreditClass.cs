/*
 * Turns the rows of a mapped DataTable into vendor credit entries for QuickBooks. A second pass
 * then creates any customers and items the rows name that QuickBooks does not report. The first
 * pass checks each cell and prompts through CommonUtilities.ShowMessage when a value is too long
 * or will not parse. Rows that share a RefNumber are grouped into one credit that carries several
 * expense and item lines. The second pass sends qbXML queries and add requests over the session
 * held by CommonUtilities. Cancelling the background worker in either pass returns null; otherwise
 * the log folder is resolved, created if absent and cleared of its TI_Request files.
 */
using System;
using BriveVel;
using BriveVel.BillModule;
using EDI.Constant;
using System.Data;
using QuickBookEntities;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Xml;
using Streams;
using System.Globalization;
using System.Configuration;
#region Namespaces
using System.IO;
#endregion
namespace BriveVel
{
    /// <summary>
    /// Holds the vendor credit import. GetInstance hands out one shared object, and the isIgnoreAll
    /// flag on that object carries the user's Abort choice across every row of a single run, so the
    /// prompts of all fields and rows depend on it.
    /// </summary>
    public class ImportVendorCreditClass
    {
        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call and then holds the
        /// same object for every later call in the process.
        /// </summary>
        static ImportVendorCreditClass m_ImportVendorCreditClass;
        /// <summary>
        /// Cleared at the start of each ImportVendorCreditData call and set when the user answers
        /// Abort to any prompt. While it is true, every later length or format check skips its
        /// dialog and keeps the raw value, without truncation, for the rest of that run. It is
        /// public and lives on the shared instance, so other code can read or change it between
        /// runs.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Public, so callers can also build separate instances that share neither the GetInstance
        /// object nor its isIgnoreAll flag.
        /// </summary>
        public ImportVendorCreditClass()
        {
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every call
        /// after it.
        /// </summary>
        public static ImportVendorCreditClass GetInstance()
        {
            if (m_ImportVendorCreditClass == null)
            {
                m_ImportVendorCreditClass = new ImportVendorCreditClass();
            }
            return m_ImportVendorCreditClass;
        }
        #region  Import VendorCredit Data
        /// <summary>
        /// Builds one VendorCreditEntry per RefNumber, or one per row when the table has no
        /// RefNumber column, then checks customers and items against QuickBooks and adds those it
        /// does not find. QBFileName feeds the tax-rate lookups. defaultSettings supplies
        /// GrossToNet, the item type and the default accounts. logDirectory receives the resolved
        /// log folder. The result is the collection, or null after a No answer, a cancel, or a
        /// non-blank row that finds defaultSettings null.
        /// </summary>
        public VendorCreditEntryCollection ImportVendorCreditData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Collects the credits of this run. A row whose RefNumber was already seen adds lines
            // to an entry already held here instead of creating a new one.
            VendorCreditEntryCollection pVendorCreditEntryCollection = new VendorCreditEntryCollection();
            // Reset for every run, so an Abort given in an earlier import does not silence the
            // prompts of this one.
            isIgnoreAll = false;
            // One-based counter used only in the progress text. It advances before the blank-row
            // test, so blank rows are counted and the shown number matches the row's position in
            // the table.
            int rowcount = 1;
            // The worker is taken from the open form named TransactionImporter. That form must be
            // open; otherwise ti is null and reading its worker on the next line throws.
            TransactionImporter.TransactionImporter ti = (TransactionImporter.TransactionImporter)(Application.OpenForms["TransactionImporter"]);
            // Its CancellationPending is polled once per row in both passes, and ReportProgress is
            // called once per row in the first pass.
            BackgroundWorker bw = ti.backgroundWorkerProcessLoader;
            #region Foreach DataRows
            // First pass: build the credits row by row. With no rows neither pass runs, so the
            // method only resolves and cleans the log folder and returns an empty collection.
            foreach (DataRow dr in dt.Rows)
            {
                #region CancellationPending
                // A pending cancel ends the whole import through the matching else branch, which
                // returns null and discards every credit built so far.
                if (!bw.CancellationPending)
                {
                    #region Assigning values to VendorCreditEntryCollection Object
                    // Every row waits 100 milliseconds before reporting. A table of 600 rows
                    // therefore spends at least a minute in these pauses alone.
                    Thread.Sleep(100);
                    // Percentage 0 is reported on every row; the row position reaches the user
                    // through ValidateRowCount on the next line instead.
                    bw.ReportProgress(0);
                    #region Rows Validation
                    // For the third of ten rows this sets "Validating row 3 of 10..."; the
                    // post-increment shows the counter before it advances.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowcount++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Finds rows in which every cell is DBNull, so they can be skipped without
                        // any prompt. A cell holding an empty string is not DBNull and does not
                        // count toward this test.
                        int nullrows = 0;
                        bool isfullnull = false;
                        // Walks the columns in table order and counts the DBNull cells seen so
                        // far.
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            isfullnull = dr.IsNull(dt.Columns[j]);
                            if (isfullnull)
                            {
                                nullrows++;
                                // The flag is cleared whenever the running count is below the
                                // column count. It can therefore end true only if the last column
                                // is null and every earlier one was too. With three null columns
                                // the count goes 1, 2, 3, and only the third step leaves the flag
                                // set.
                                if (nullrows != dt.Columns.Count)
                                {
                                    isfullnull = false;
                                }

                            }
                        }
                        // A fully null row is skipped. It creates no credit and takes no part in
                        // the grouping. In the second pass every cell of such a row reads as empty
                        // text, so nothing is queried for it either.
                        if (isfullnull == true && nullrows == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch { }
                    #endregion
                    // Per-row date state. txndt keeps the date text only when a TxnDate cell was
                    // read, and txndate holds the parsed value that may later become
                    // VendorCreditDate.
                    DateTime txndate = new DateTime();
                    string txndt = string.Empty;
                    // With a RefNumber column, rows are grouped into credits by that text. Without
                    // it, the else branch much further down makes every row a credit of its own.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        VendorCreditEntry pVendorCreditEntry = new VendorCreditEntry();
                        // Looks for a credit already built in this run for the same RefNumber
                        // text. A null result starts a new credit that reads header and line
                        // columns. Any other result goes to the else branch, which reads only line
                        // columns and appends them to the found credit.
                        pVendorCreditEntry = pVendorCreditEntryCollection.FindVendorCreditEntry(dr["RefNumber"].ToString());
                        // New credit: nothing reaches the collection until every field has passed.
                        // A Cancel anywhere in this branch therefore drops the row whole, and a
                        // later row with the same RefNumber starts again as a new credit.
                        if (pVendorCreditEntry == null)
                        {
                            pVendorCreditEntry = new VendorCreditEntry();
                            #region Vendor Fullname
                            // Vendor name. A value over 1000 characters prompts; a shorter
                            // non-empty value is stored as given; an empty cell leaves VendorRef
                            // unset.
                            if (dt.Columns.Contains("VendorFullName"))
                            {
                                if (dr["VendorFullName"].ToString() != string.Empty)
                                {

                                    // The limit here is the literal 1000, not a QBLengthConstants
                                    // value. A 1,200-character name takes this path and one of
                                    // 1,000 characters does not.
                                    if (dr["VendorFullName"].ToString().Length > 1000)
                                    {
                                        // The dialog appears only until the user answers Abort
                                        // once in this run. After that, the else branch keeps the
                                        // full value without asking.
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This Vendor fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            // The reply is compared by its enum name. Cancel skips
                                            // the row, No abandons the import and returns null,
                                            // Ignore keeps the value cut to the limit, and Abort
                                            // keeps the whole value and silences every later
                                            // prompt. Any other reply matches no branch, so
                                            // VendorRef stays unset and the row goes on.
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            {
                                                // Ignore: unless the reference's FullName came out
                                                // null, it is rebuilt from the first 1000
                                                // characters, so a 1,200-character name is stored as
                                                // its first 1,000.
                                                pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString()); if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; } else { pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString().Substring(0, 1000)); }
                                            }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                // Abort keeps the untruncated name, unlike Ignore,
                                                // and also turns off every remaining prompt of the
                                                // run, across all fields and rows.
                                                isIgnoreAll = true;
                                                pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                                if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            // Reached only after an earlier Abort. The oversize
                                            // name is stored whole and no dialog is shown.
                                            pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                            if (pVendorCreditEntry.VendorRef.FullName == null)
                                            {
                                                pVendorCreditEntry.VendorRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The usual path for vendor names of 1000 characters or
                                        // fewer: the cell text becomes the reference as it is.
                                        pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                        if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; }
                                    }
                                }
                            }
                            #endregion
                            #region APAccount Fullname
                            // A/P account name. Same prompt pattern as the vendor, but the limit
                            // is QBLengthConstants.APACCOUNTFULLNAME1000, and Ignore cuts the name
                            // to that many characters.
                            if (dt.Columns.Contains("APAccountFullName"))
                            {
                                if (dr["APAccountFullName"].ToString() != string.Empty)
                                {
                                    // An empty cell is skipped by the test above, so only a
                                    // non-empty name that is too long reaches the prompt.
                                    if (dr["APAccountFullName"].ToString().Length > QBLengthConstants.APACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This APAccount fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString()); if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; } else { pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString().Substring(0, QBLengthConstants.APACCOUNTFULLNAME1000)); } }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                // Abort keeps the full account name and sets the
                                                // flag that silences every later prompt.
                                                isIgnoreAll = true;
                                                pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString());
                                                if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            // Prompt-free path once isIgnoreAll is set: the long
                                            // name is stored in full.
                                            pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString());
                                            if (pVendorCreditEntry.APAccountRef.FullName == null)
                                            {
                                                pVendorCreditEntry.APAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Names within the limit are stored directly.
                                        pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString()); if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; }
                                    }
                                }
                            }
                            #endregion
                            #region TxnDate
                            // Transaction date. Accepted forms are whatever DateTime.TryParse
                            // reads in the current culture, then the fixed form dd/MM/yyyy. A
                            // parsed date is stored as yyyy-MM-dd text.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                // A cell that is empty or holds the text <None> leaves TxnDate
                                // unset and txndt empty, so no VendorCreditDate is assigned
                                // further down either.
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {

                                    txndt = dr["TxnDate"].ToString();
                                    // The current-culture parse runs first. Under a month-first
                                    // culture, a day-first text whose day is above 12 fails here
                                    // and is retried below as dd/MM/yyyy.
                                    if (!DateTime.TryParse(txndt, out txndate))
                                    {
                                        DateTime dttest = new DateTime();
                                        bool isvaliddt = false;
                                        try
                                        {
                                            // ParseExact throws for any other shape, including
                                            // single-digit day or month fields, and the catch
                                            // turns that into isvaliddt = false.
                                            dttest = DateTime.ParseExact(txndt, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            isvaliddt = true;
                                        }

                                        catch
                                        {
                                            isvaliddt = false;
                                        }

                                        // Neither form matched. After the prompt, the raw text is
                                        // stored as TxnDate, while txndate keeps the
                                        // DateTime.MinValue that the failed TryParse wrote into
                                        // it.
                                        if (!isvaliddt)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string validatestring = "This TxnDate (" + txndt + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result3 = CommonUtilities.ShowMessage(validatestring, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result3) == "Cancel")
                                                { continue; }
                                                else if (Convert.ToString(result3) == "No")
                                                { return null; }
                                                else if (Convert.ToString(result3) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsed date text exactly as the
                                                    // cell held it.
                                                    pVendorCreditEntry.TxnDate = txndt;
                                                }
                                                else if (Convert.ToString(result3) == "Abort")
                                                {
                                                    // Abort stores the raw text too, and from now on
                                                    // every other invalid value in the run is kept
                                                    // without a dialog.
                                                    isIgnoreAll = true;
                                                    pVendorCreditEntry.TxnDate = txndt;
                                                }
                                            }
                                            else
                                            {
                                                // After an earlier Abort, an unreadable date is
                                                // stored raw with no prompt.
                                                pVendorCreditEntry.TxnDate = txndt;
                                            }

                                        }
                                        else
                                        {
                                            // The day-first parse supplies both the later
                                            // VendorCreditDate and the yyyy-MM-dd text.
                                            txndate = dttest;
                                            pVendorCreditEntry.TxnDate = dttest.ToString("yyyy-MM-dd");
                                        }
                                    }

                                    else
                                    {
                                        // TryParse already succeeded, so both conversions re-read
                                        // the same text in the same culture and cannot fail here.
                                        // The stored text always has the yyyy-MM-dd shape.
                                        txndate = Convert.ToDateTime(txndt);
                                        pVendorCreditEntry.TxnDate = DateTime.Parse(txndt).ToString("yyyy-MM-dd");
                                    }

                                }


                            }
                            #endregion
                            #region RefNumber
                            // Always true inside this branch, because the outer test already
                            // required the RefNumber column.
                            if (dt.Columns.Contains("RefNumber"))
                            {
                                // VendorCreditDate is set only when a date cell was read. If the
                                // date text was unreadable and kept after a prompt, the value
                                // assigned is DateTime.MinValue.
                                if (txndt != string.Empty)
                                {
                                    pVendorCreditEntry.VendorCreditDate = txndate;
                                }
                                if (dr["RefNumber"].ToString() != string.Empty)
                                {
                                    // A RefNumber longer than QBLengthConstants.MAXLENGTH_21
                                    // prompts, but neither Ignore nor Abort shortens it: the full
                                    // text is stored either way.
                                    if (dr["RefNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            // The message shows the offending RefNumber so the
                                            // user can find the row.
                                            string MSGSTR = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pVendorCreditEntry.RefNumber = dr["RefNumber"].ToString(); }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                pVendorCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            // After an Abort, an oversize reference is stored in
                                            // full without a dialog.
                                            pVendorCreditEntry.RefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else { pVendorCreditEntry.RefNumber = dr["RefNumber"].ToString(); }
                                }
                            }
                            #endregion
                            #region Memo
                            // Credit memo. A memo over QBLengthConstants.MAXLENGTH_4000 characters
                            // prompts. Ignore stores the first MAXLENGTH_4000 characters; Abort,
                            // and every later silenced case, stores the full text.
                            if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                            {
                                if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000) 
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pVendorCreditEntry.Memo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the whole memo, unlike Ignore, which
                                            // truncates it.
                                            isIgnoreAll = true;
                                            pVendorCreditEntry.Memo = dr["Memo"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pVendorCreditEntry.Memo = dr["Memo"].ToString();
                                    }
                                }
                                else
                                {
                                    // Memos within the limit are stored unchanged.
                                    pVendorCreditEntry.Memo = dr["Memo"].ToString();
                                }
                            }
                            #endregion
                            #region IsTaxIncluded
                            // IsTaxIncluded is reduced to "true" or "false". Only the text <None>
                            // skips it. An existing column with an empty cell therefore falls
                            // through to the invalid-value prompt.
                            if (dt.Columns.Contains("IsTaxIncluded") && dr["IsTaxIncluded"].ToString() != "<None>")
                            {
                                int dlr = 0;
                                // Any integer is accepted: above zero means "true" and zero or
                                // below means "false". So "2" gives "true" and "-1" gives "false".
                                if (Int32.TryParse(dr["IsTaxIncluded"].ToString(), out dlr))
                                {
                                    pVendorCreditEntry.IsTaxIncluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    string res = string.Empty;
                                    // Text is compared case-insensitively, so "TRUE" and "False"
                                    // are stored lowercased. Anything else is marked invalid
                                    // through res.
                                    if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                    {
                                        pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    else
                                    {
                                        if (dr["IsTaxIncluded"].ToString().ToLower() != "false")
                                        {
                                            res = "invalid";
                                        }
                                        else { pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower(); }
                                    }
                                    // Invalid text such as "yes" prompts. Ignore and Abort both
                                    // store it unchanged. It then never equals "true" or "1", so
                                    // the gross-to-net step for this credit's amounts does not
                                    // apply.
                                    if (res != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string msg = "This IsTaxIncluded (" + dr["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(msg, MessageBoxIcon.Exclamation);

                                            if (Convert.ToString(result3) == "Cancel")
                                            {
                                                continue;
                                            }
                                            else if (Convert.ToString(result3) == "No")
                                            {
                                                return null;
                                            }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            {
                                                // Ignore stores the text as entered, keeping its
                                                // case.
                                                pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                            }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region SalesTaxCodeName
                            // Credit-level tax code from VendorCreditSalesTaxCodeName, limited to
                            // QBLengthConstants.TAXCODE3. Unlike the other references, a FullName
                            // that comes out null drops the whole SalesTaxCodeRef instead of
                            // keeping an empty reference.
                            if (dt.Columns.Contains("VendorCreditSalesTaxCodeName") && dr["VendorCreditSalesTaxCodeName"].ToString() != string.Empty)
                            {
                                if (dr["VendorCreditSalesTaxCodeName"].ToString().Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Vendor Credit Sales tax Code Full name (" + dr["VendorCreditSalesTaxCodeName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString()); if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; } else { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString());
                                            // Abort keeps the full code. A null FullName still
                                            // sets the reference to null.
                                            if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; }
                                        }
                                    }
                                    else
                                    {
                                        pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString());
                                        if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; }
                                    }
                                }
                                else { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString()); if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; } }
                            }
                            #endregion
                            #region ExchangeRate
                            // Exchange rate. A value that decimal.TryParse rejects prompts and, if
                            // kept, is stored as raw text. A valid value is rewritten with eight
                            // integer and six decimal digits.
                            if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                            {
                                decimal dexer = 0;
                                if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out dexer))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    // The re-parse as double and the format both use the current
                                    // culture. In a culture with a dot separator, "1.5" becomes
                                    // "00000001.500000".
                                    pVendorCreditEntry.ExchangeRate = String.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                }
                            }
                            #endregion
                            #region for Items
                            // A new credit always gets exactly one expense line from this row,
                            // even when every expense column is absent or empty.
                            ExpenseLineAdd pExpenseLineAdd = new ExpenseLineAdd();
                            // The settings are needed for GrossToNet below. Without them, the text
                            // MessageCodes returns for that key is logged and shown, and null
                            // abandons the import. Any header prompts for this row have been
                            // answered by then.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            // istaxincluded will hold the tax rate text from QuickBooks, not a
                            // flag, and purchasetax the purchase tax name used to look that rate
                            // up.
                            string istaxincluded = string.Empty;
                            string purchasetax = string.Empty;

                            // GrossToNet is compared with the string "1". Any other value skips
                            // the rate lookup, and amounts are then only formatted, never
                            // converted.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                #region Item SalesTaxCodeFullName
                                // The expense line's tax code drives the rate. Its purchase tax
                                // name is fetched for the company file QBFileName, and then the
                                // rate for that name.
                                if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string str = dr["SalesTaxCodeFullName"].ToString();
                                    purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str);
                                    // The rate text is later passed to Convert.ToDecimal and read
                                    // as a percentage. It must therefore be empty, which disables
                                    // conversion, or numeric in the current culture.
                                    istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                                }
                                #endregion
                            }
                            #region Account  Fullname
                            // Expense account name, limited to
                            // QBLengthConstants.ACCOUNTFULLNAME1000, with the usual replies:
                            // Cancel skips the row, No abandons, Ignore truncates, Abort keeps the
                            // whole name.
                            if (dt.Columns.Contains("AccountFullName"))
                            {
                                if (dr["AccountFullName"].ToString() != string.Empty)
                                {
                                    if (dr["AccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This Account Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                // Abort keeps the whole account name and silences
                                                // later prompts.
                                                isIgnoreAll = true;
                                                pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                                if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            // No prompt after an earlier Abort; the long name is
                                            // kept.
                                            pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                            if (pExpenseLineAdd.AccountRef.FullName == null)
                                            {
                                                pExpenseLineAdd.AccountRef.FullName = null;
                                            }
                                        }

                                    }
                                    else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } }
                                }
                            }
                            #endregion
                            #region Expense amount
                            // Expense amount. An unparseable amount prompts and, if kept, is
                            // stored as raw text. A valid amount goes through the optional
                            // gross-to-net step and is then formatted with six integer and two
                            // decimal digits.
                            if (dt.Columns.Contains("ExpenseAmount") && dr["ExpenseAmount"].ToString() != string.Empty)
                            {
                                decimal dlramt = 0;
                                // decimal.TryParse follows the current culture. Text such as
                                // "12,50" is read differently depending on whether the comma is
                                // the decimal or the group separator there.
                                if (!decimal.TryParse(dr["ExpenseAmount"].ToString(), out dlramt))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // After an Abort, the invalid amount is stored as raw text
                                        // with no dialog.
                                        pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    // Net conversion needs all three: GrossToNet "1", a rate found
                                    // for the expense tax code, and the credit's IsTaxIncluded
                                    // equal to "true" or "1".
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            // IsTaxIncluded is the value this credit stored from
                                            // the row above, so an absent or <None> flag leaves
                                            // the amount gross.
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        // Only the AU, UK and CA country versions divide out
                                                        // the tax. In other versions dlramt keeps the parsed
                                                        // gross, which is still formatted and stored just
                                                        // below.
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            // Net equals gross divided by 1 plus rate/100. An
                                                            // amount of 110 at rate 10 gives 100, and 100 at
                                                            // rate 10 gives 90.9090..., stored as "000090.91".
                                                            dlramt = rate / (1 + (taxrate / 100));

                                                        }
                                                        {
                                                            // The {0:000000.00} format pads to six integer
                                                            // digits and rounds to two decimals. A value of a
                                                            // million or more keeps all its digits, for example
                                                            // 1234567.891 becomes "1234567.89".
                                                            pExpenseLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Still null means the net step did not apply, so the
                                        // gross amount is formatted the same way, for example
                                        // "12.5" becomes "000012.50".
                                        if (pExpenseLineAdd.Amount == null)
                                        {
                                            pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        // Without GrossToNet the amount is only formatted. A
                                        // negative amount keeps its sign, so "-3" becomes
                                        // "-000003.00".
                                        pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region Expense memo
                            // Expense line memo. Same MAXLENGTH_4000 limit and replies as the
                            // credit memo, but stored on the line rather than on the credit.
                            if (dt.Columns.Contains("ExpenseMemo") && dr["ExpenseMemo"].ToString() != string.Empty)
                            {
                                if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // After an Abort, an oversize line memo is stored whole.
                                        pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                }
                            }
                            #endregion
                            #region  Customer FullName
                            // Customer on the expense line, checked against a literal
                            // 1000-character limit. The second pass later looks up the same column
                            // in QuickBooks and creates it level by level if not found.
                            if (dt.Columns.Contains("CustomerFullName"))
                            {
                                if (dr["CustomerFullName"].ToString() != string.Empty)
                                {

                                    // A 1,001-character customer name prompts; Ignore keeps its
                                    // first 1,000 characters.
                                    if (dr["CustomerFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000)); } }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                // Abort keeps the full customer name and ends
                                                // prompting for the run.
                                                isIgnoreAll = true;
                                                pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                                if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                            if (pExpenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                pExpenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } }
                                }
                            }
                            #endregion
                            #region ClassFullName
                            // Class on the expense line, also limited to 1000 characters. Ignore
                            // keeps the first 1,000 and Abort keeps the whole name.
                            if (dt.Columns.Contains("ClassFullName") && dr["ClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } else { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the full class name.
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                            if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                        if (pExpenseLineAdd.ClassRef.FullName == null)
                                        {
                                            pExpenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } }
                            }
                            #endregion
                            #region Expense SalesTaxCodeFullName
                            // The expense tax code column is used twice: above to find the tax
                            // rate, and here as the line's SalesTaxCodeRef, limited to
                            // QBLengthConstants.TAXCODE3.
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the full tax code text.
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                            if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            pExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } }
                            }
                            #endregion
                            #region BillableStatus
                            // BillableStatus is matched to the BillableStatus enum ignoring case
                            // and stored as the member's own name. Text that does not parse is
                            // stored as given, with no prompt.
                            if (dt.Columns.Contains("BillableStatus") && dr["BillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    // Enum.Parse also accepts digits. A numeric text becomes the
                                    // member with that value, or stays as the digits when no
                                    // member has it.
                                    BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true);
                                    pExpenseLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                                }
                                catch
                                {
                                    // Any text Enum.Parse rejects lands here and is stored
                                    // unchanged.
                                    pExpenseLineAdd.BillableStatus = dr["BillableStatus"].ToString();
                                }
                            }
                            #endregion
                            // Added before the item fields are read. A Cancel in the item fields
                            // still loses this line, because the credit itself is not in the
                            // collection yet.
                            pVendorCreditEntry.ExpenseLineAdd.Add(pExpenseLineAdd);
                            // Item line built from the same row. It is attached only if at least
                            // one of its fields gets a value.
                            ItemLineAdd pItemLineAdd = new ItemLineAdd();
                            // Cleared so the expense code's rate cannot carry over to the item
                            // amounts when the row has no item tax code.
                            purchasetax = string.Empty;
                            istaxincluded = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                #region Item SalesTaxCodeFullName
                                // Same two-step rate lookup as for the expense line, but keyed by
                                // ItemSalesTaxCodeFullName.
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string str1 = dr["ItemSalesTaxCodeFullName"].ToString();
                                    purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str1);
                                    istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                                }
                                #endregion
                            }
                            #region ItemFullName
                            // The item name is taken as given, with no length check and no prompt.
                            // The second pass looks it up in QuickBooks and may create it.
                            if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                            {
                                {
                                    pItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                                    if (pItemLineAdd.ItemRef.FullName == null)
                                    {
                                        pItemLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }
                            #endregion
                            #region Description
                            // Item description goes to Desc. The limit is MAXLENGTH_4000, and
                            // Ignore keeps the first MAXLENGTH_4000 characters.
                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                            {
                                if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Desc = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the full description.
                                            isIgnoreAll = true;
                                            pItemLineAdd.Desc = dr["Description"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Desc = dr["Description"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Desc = dr["Description"].ToString();
                                }
                            }
                            #endregion
                            #region Quantity
                            // Quantity must parse as an int. "3" is stored, while "2.5" or "1,000"
                            // prompt. Accepted or kept values are stored as the original text and
                            // are never reformatted.
                            if (dt.Columns.Contains("Quantity") && dr["Quantity"].ToString() != string.Empty)
                            {
                                int dlritem = 0;
                                if (int.TryParse(dr["Quantity"].ToString(), out dlritem))
                                {
                                    pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                }
                                else
                                {
                                    // A non-integer quantity prompts until Abort; Ignore and Abort
                                    // both keep the text as entered.
                                    if (!isIgnoreAll)
                                    {
                                        string MSGSTR = "This Quantity ( " + dr["Quantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Quantity = dr["Quantity"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                    }
                                }
                            }
                            #endregion
                            #region UnitOfMeasure
                            // Unit of measure, limited to QBLengthConstants.MAXLENGTH_31. Ignore
                            // keeps the first MAXLENGTH_31 characters.
                            if (dt.Columns.Contains("UnitOfMeasure") && dr["UnitOfMeasure"].ToString() != string.Empty)
                            {
                                if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the whole unit name.
                                            isIgnoreAll = true;
                                            pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                    }
                                }
                                else { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString(); }
                            }
                            #endregion
                            #region Cost
                            // Item cost. It uses the same gate as the amounts for net conversion,
                            // but a converted cost is rounded to five decimals instead of taking
                            // the padded two-decimal format.
                            if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                            {
                                decimal cost = 0;
                                // An unparseable cost prompts and, if kept, is stored raw.
                                if (!decimal.TryParse(dr["Cost"].ToString(), out cost))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string MSGSTR = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Cost = dr["Cost"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Cost = dr["Cost"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Cost = dr["Cost"].ToString();
                                    }
                                }
                                else
                                {
                                    // Gross-to-net applies only with GrossToNet "1", a rate for
                                    // the item tax code, and the credit's flag "true" or "1".
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            // A cost of 100 at rate 10 gives 90.9090.... Outside
                                                            // AU, UK and CA, cost keeps the parsed gross value.
                                                            cost = rate / (1 + (taxrate / 100));
                                                        }
                                                        // Math.Round to five places, so 90.909090... is
                                                        // stored as "90.90909". No padding is applied on
                                                        // this path.
                                                        pItemLineAdd.Cost = Convert.ToString(Math.Round(cost, 5));
                                                    }
                                                }
                                            }
                                        }
                                        // Not converted: the gross cost is padded like the
                                        // amounts, so "100" becomes "000100.00".
                                        if (pItemLineAdd.Cost == null)
                                        {
                                            pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        // Without GrossToNet the cost is formatted to two decimals
                                        // with six-digit padding.
                                        pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region ItemAmount
                            // Item amount follows the expense amount rules exactly, but uses the
                            // item tax code's rate.
                            if (dt.Columns.Contains("ItemAmount") && dr["ItemAmount"].ToString() != string.Empty)
                            {
                                decimal dlramt = 0;
                                if (!decimal.TryParse(dr["ItemAmount"].ToString(), out dlramt))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Amount = dr["ItemAmount"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            // An item amount of 220 at rate 10 gives 200.
                                                            dlramt = rate / (1 + (taxrate / 100));
                                                        }

                                                        // Formatted even when the country test failed. In
                                                        // that case dlramt is still the parsed gross amount.
                                                        pItemLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                                    }
                                                }
                                            }
                                        }
                                        if (pItemLineAdd.Amount == null)
                                        {
                                            // No conversion happened, so the gross amount is
                                            // padded to "000000.00" form.
                                            pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region  Item CustomerFullName
                            // Customer on the item line, from ItemCustomerFullName, limit 1000.
                            // The second pass also queries it, but as one whole name without
                            // splitting.
                            if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemCustomerFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            // Abort keeps the full item customer name.
                                            isIgnoreAll = true;
                                            pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (pItemLineAdd.CustomerRef.FullName == null)
                                        {
                                            pItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemClassFullName
                            // Class on the item line, limit 1000. Ignore truncates and Abort keeps
                            // the whole name.
                            if (dt.Columns.Contains("ItemClassFullName") && dr["ItemClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } else { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (pItemLineAdd.ClassRef.FullName == null)
                                        {
                                            pItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemSalesTaxCodeFullName
                            // Item tax code reference, limited to QBLengthConstants.TAXCODE3. The
                            // same column also supplied the item tax rate above.
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item SalesTaxCodeFullName  is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (pItemLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            pItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemBillableStatus
                            // Same enum matching as the expense BillableStatus, applied to the
                            // item line.
                            if (dt.Columns.Contains("ItemBillableStatus") && dr["ItemBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["ItemBillableStatus"].ToString(), true);
                                    pItemLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                                }
                                catch
                                {
                                    pItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                }
                            }
                            #endregion
                            #region OverrideItemAccountFullName
                            // Override account for the item line, limited to
                            // QBLengthConstants.ACCOUNTFULLNAME1000.
                            if (dt.Columns.Contains("OverrideItemAccountFullName") && dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                            {
                                if (dr["OverrideItemAccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString()); if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; } else { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (pItemLineAdd.OverrideItemAccountRef.FullName == null)
                                        {
                                            pItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                    if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                }
                            }
                            #endregion
                            // The item line joins the credit only if any of its eleven fields was
                            // set. A row that carries only expense columns therefore adds no empty
                            // item line.
                            if (pItemLineAdd.Amount != null || pItemLineAdd.BillableStatus != null || pItemLineAdd.ClassRef != null || pItemLineAdd.Cost != null || pItemLineAdd.CustomerRef != null || pItemLineAdd.Desc != null || pItemLineAdd.ItemRef != null || pItemLineAdd.OverrideItemAccountRef != null || pItemLineAdd.Quantity != null || pItemLineAdd.SalesTaxCodeRef != null || pItemLineAdd.UnitOfMeasure != null)
                            {
                                pVendorCreditEntry.ItemLineAdd.Add(pItemLineAdd);
                            }
                            #endregion                  
                            // The credit enters the collection only here, once every field of its
                            // first row has passed or been kept.
                            pVendorCreditEntryCollection.Add(pVendorCreditEntry);
                        }
                        else
                        {
                            #region Added Expenseline in VendorCreditEntry
                            // Existing credit. Only line columns are read: this row's vendor,
                            // account, date, memo, IsTaxIncluded, tax code and exchange rate are
                            // not looked at, so the credit keeps the header values of its first
                            // row.
                            ExpenseLineAdd pExpenseLineAdd = new ExpenseLineAdd();
                            // Same settings guard as for a new credit.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }
                            string istaxincluded = string.Empty;
                            string purchasetax = string.Empty;

                            // The rate is looked up per row from this row's expense tax code. The
                            // tax-included flag comes from the credit's first row.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                #region Item SalesTaxCodeFullName
                                if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string str = dr["SalesTaxCodeFullName"].ToString();
                                    purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str);
                                    istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                                }
                                #endregion
                            }
                            #region Account  Fullname
                            // Expense account for this added line, with the ACCOUNTFULLNAME1000
                            // limit and the usual replies.
                            if (dt.Columns.Contains("AccountFullName"))
                            {
                                if (dr["AccountFullName"].ToString() != string.Empty)
                                {
                                    if (dr["AccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This Account Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                                if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                            if (pExpenseLineAdd.AccountRef.FullName == null)
                                            {
                                                pExpenseLineAdd.AccountRef.FullName = null;
                                            }
                                        }

                                    }
                                    else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } }
                                }
                            }
                            #endregion
                            #region Expense amount
                            // Expense amount of the added line. A Cancel here drops the row, and
                            // the credit already in the collection keeps only its earlier lines.
                            if (dt.Columns.Contains("ExpenseAmount") && dr["ExpenseAmount"].ToString() != string.Empty)
                            {
                                decimal dlramt = 0;
                                if (!decimal.TryParse(dr["ExpenseAmount"].ToString(), out dlramt))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            // IsTaxIncluded here is the value stored on the found
                                            // credit, not this row's own IsTaxIncluded cell.
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        // Country versions other than AU, UK and CA keep the
                                                        // gross amount.
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            dlramt = rate / (1 + (taxrate / 100));

                                                        }
                                                        {
                                                            pExpenseLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (pExpenseLineAdd.Amount == null)
                                        {
                                            // No conversion applied, so the gross amount is padded
                                            // and stored.
                                            pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region Expense memo
                            // Memo of this row's new expense line.
                            if (dt.Columns.Contains("ExpenseMemo") && dr["ExpenseMemo"].ToString() != string.Empty)
                            {
                                if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                }
                            }
                            #endregion
                            #region Customer FullName
                            // Customer on this row's expense line, limit 1000.
                            if (dt.Columns.Contains("CustomerFullName"))
                            {
                                if (dr["CustomerFullName"].ToString() != string.Empty)
                                {

                                    if (dr["CustomerFullName"].ToString().Length > 1000)
                                    {
                                        if (!isIgnoreAll)
                                        {

                                            string MSGSTR = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000)); } }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                                if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; }
                                            }
                                        }
                                        else
                                        {
                                            pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                            if (pExpenseLineAdd.CustomerRef.FullName == null)
                                            {
                                                pExpenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                    }
                                    else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } }
                                }
                            }
                            #endregion
                            #region ClassFullName
                            // Class on this row's expense line, limit 1000.
                            if (dt.Columns.Contains("ClassFullName") && dr["ClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } else { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                            if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                        if (pExpenseLineAdd.ClassRef.FullName == null)
                                        {
                                            pExpenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } }
                            }
                            #endregion
                            #region Expense SalesTaxCodeFullName
                            // Tax code reference of this row's expense line. The same column
                            // provided the rate used above.
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                            if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            pExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } }
                            }
                            #endregion
                            #region BillableStatus
                            // Billable status of the added expense line, matched to the enum
                            // ignoring case.
                            if (dt.Columns.Contains("BillableStatus") && dr["BillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true);
                                    pExpenseLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                                }
                                catch
                                {
                                    pExpenseLineAdd.BillableStatus = dr["BillableStatus"].ToString();
                                }
                            }
                            #endregion
                            #endregion
                            #region Added Itemline in VendorCreditEntry
                            // Second line of this row, the item line. It is attached below only if
                            // any of its fields is set.
                            ItemLineAdd pItemLineAdd = new ItemLineAdd();
                            purchasetax = string.Empty;
                            // Cleared so the expense rate does not reach the item amounts.
                            istaxincluded = string.Empty;
                            if (defaultSettings.GrossToNet == "1")
                            {
                                #region Item SalesTaxCodeFullName
                                // Rate for the item amounts, from this row's item tax code.
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    string str1 = dr["ItemSalesTaxCodeFullName"].ToString();
                                    purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str1);
                                    istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                                }
                                #endregion
                            }
                            #region ItemFullName
                            // Item name taken as given, with no length check.
                            if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                            {
                                {
                                    pItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                                    if (pItemLineAdd.ItemRef.FullName == null)
                                    {
                                        pItemLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }
                            #endregion
                            #region Description
                            // Item description, limit MAXLENGTH_4000.
                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                            {
                                if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Desc = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Desc = dr["Description"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Desc = dr["Description"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Desc = dr["Description"].ToString();
                                }
                            }
                            #endregion
                            #region Quantity
                            // Quantity must be an int, and is stored as the original text.
                            if (dt.Columns.Contains("Quantity") && dr["Quantity"].ToString() != string.Empty)
                            {
                                int dlritem = 0;
                                if (int.TryParse(dr["Quantity"].ToString(), out dlritem))
                                {
                                    pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                }
                                else
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string MSGSTR = "This Quantity ( " + dr["Quantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Quantity = dr["Quantity"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                    }
                                }
                            }
                            #endregion
                            #region UnitOfMeasure
                            // Unit of measure, limit MAXLENGTH_31.
                            if (dt.Columns.Contains("UnitOfMeasure") && dr["UnitOfMeasure"].ToString() != string.Empty)
                            {
                                if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                    }
                                }
                                else { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString(); }
                            }
                            #endregion
                            #region Cost
                            // Item cost of the added line.
                            if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                            {
                                decimal cost = 0;
                                if (!decimal.TryParse(dr["Cost"].ToString(), out cost))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string MSGSTR = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Cost = dr["Cost"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Cost = dr["Cost"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Cost = dr["Cost"].ToString();
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            // The flag again comes from the credit's first row.
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            // A cost of 100 at rate 10 gives 90.9090..., stored
                                                            // rounded as "90.90909".
                                                            cost = rate / (1 + (taxrate / 100));
                                                        }
                                                        pItemLineAdd.Cost = Convert.ToString(Math.Round(cost, 5));
                                                    }
                                                }
                                            }
                                        }
                                        if (pItemLineAdd.Cost == null)
                                        {
                                            pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region ItemAmount
                            // Item amount of the added line.
                            if (dt.Columns.Contains("ItemAmount") && dr["ItemAmount"].ToString() != string.Empty)
                            {
                                decimal dlramt = 0;
                                if (!decimal.TryParse(dr["ItemAmount"].ToString(), out dlramt))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.Amount = dr["ItemAmount"].ToString(); }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (istaxincluded != string.Empty)
                                        {
                                            // The flag comes from the found credit, not this row.
                                            if (pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                            {
                                                {
                                                    if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                                    {
                                                        decimal rate = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                            dlramt = rate / (1 + (taxrate / 100));
                                                        }

                                                        pItemLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                                    }
                                                }
                                            }
                                        }
                                        if (pItemLineAdd.Amount == null)
                                        {
                                            pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                    }
                                }
                            }
                            #endregion
                            #region Item CustomerFullName
                            // Item customer, limit 1000.
                            if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemCustomerFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (pItemLineAdd.CustomerRef.FullName == null)
                                        {
                                            pItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemClassFullName
                            // Item class, limit 1000.
                            if (dt.Columns.Contains("ItemClassFullName") && dr["ItemClassFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemClassFullName"].ToString().Length > 1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } else { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                            if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (pItemLineAdd.ClassRef.FullName == null)
                                        {
                                            pItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemSalesTaxCodeFullName
                            // Item tax code reference, limit TAXCODE3.
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This Item SalesTaxCodeFullName  is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (pItemLineAdd.SalesTaxCodeRef.FullName == null)
                                        {
                                            pItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } }
                            }
                            #endregion
                            #region ItemBillableStatus
                            // Item billable status, matched to the enum ignoring case.
                            if (dt.Columns.Contains("ItemBillableStatus") && dr["ItemBillableStatus"].ToString() != string.Empty)
                            {
                                try
                                {
                                    BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["ItemBillableStatus"].ToString(), true);
                                    pItemLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                                }
                                catch
                                {
                                    pItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                }
                            }
                            #endregion
                            #region OverrideItemAccountFullName
                            // Override item account, limit ACCOUNTFULLNAME1000.
                            if (dt.Columns.Contains("OverrideItemAccountFullName") && dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                            {
                                if (dr["OverrideItemAccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string MSGSTR = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        { continue; }
                                        else if (Convert.ToString(result3) == "No")
                                        { return null; }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString()); if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; } else { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                        }
                                    }
                                    else
                                    {
                                        pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (pItemLineAdd.OverrideItemAccountRef.FullName == null)
                                        {
                                            pItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                    if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                }
                            }
                            #endregion
                            // The row's expense line joins the credit only now, once no value
                            // of the row was cancelled, as a first row's lines join with its credit.
                            pVendorCreditEntry.ExpenseLineAdd.Add(pExpenseLineAdd);
                            // Only a non-empty item line is appended to the found credit, judged
                            // by the same eleven fields.
                            if (pItemLineAdd.Amount != null || pItemLineAdd.BillableStatus != null || pItemLineAdd.ClassRef != null || pItemLineAdd.Cost != null || pItemLineAdd.CustomerRef != null || pItemLineAdd.Desc != null || pItemLineAdd.ItemRef != null || pItemLineAdd.OverrideItemAccountRef != null || pItemLineAdd.Quantity != null || pItemLineAdd.SalesTaxCodeRef != null || pItemLineAdd.UnitOfMeasure != null)
                            {
                                pVendorCreditEntry.ItemLineAdd.Add(pItemLineAdd);
                            }
                            #endregion                            
                        }

                    }
                    else
                    {
                        #region VendorCreditEntry without RefNumber column
                        // No RefNumber column: every non-blank row becomes a credit of its own,
                        // with no grouping and no RefNumber set.
                        VendorCreditEntry pVendorCreditEntry = new VendorCreditEntry();
                        #region Vendor Fullname
                        // Column presence and a non-empty cell are tested together here, but the
                        // rules match the grouped branch: limit 1000, Ignore truncates and Abort
                        // keeps the whole name.
                        if (dt.Columns.Contains("VendorFullName") && dr["VendorFullName"].ToString() != string.Empty)
                        {
                            if (dr["VendorFullName"].ToString().Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Vendor fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString()); if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; } else { pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString().Substring(0, 1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                        if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                    if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; }
                                }
                            }
                            else
                            {
                                pVendorCreditEntry.VendorRef = new QuickBookEntities.VendorRef(dr["VendorFullName"].ToString());
                                if (pVendorCreditEntry.VendorRef.FullName == null) { pVendorCreditEntry.VendorRef.FullName = null; }
                            }
                        }
                        #endregion
                        #region APAccount Fullname
                        // A/P account, limit APACCOUNTFULLNAME1000.
                        if (dt.Columns.Contains("APAccountFullName") && dr["APAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["APAccountFullName"].ToString().Length > QBLengthConstants.APACCOUNTFULLNAME1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This APAccount fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString()); if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; } else { pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString().Substring(0, QBLengthConstants.APACCOUNTFULLNAME1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString());
                                        if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString());
                                    if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; }
                                }
                            }
                            else
                            {
                                pVendorCreditEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountFullName"].ToString()); if (pVendorCreditEntry.APAccountRef.FullName == null) { pVendorCreditEntry.APAccountRef.FullName = null; }
                            }
                        }
                        #endregion
                        #region TxnDate
                        // Same two-step date parsing as above. Only the TxnDate text is stored,
                        // because this branch never assigns VendorCreditDate.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                txndt = dr["TxnDate"].ToString();
                                if (!DateTime.TryParse(txndt, out txndate))
                                {
                                    DateTime dttest = new DateTime();
                                    bool isvaliddt = false;
                                    try
                                    {
                                        // Day-first fallback, the same as in the grouped branch.
                                        dttest = DateTime.ParseExact(txndt, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        isvaliddt = true;
                                    }
                                    catch
                                    {
                                        isvaliddt = false;
                                    }
                                    if (!isvaliddt)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string validatestring = "This TxnDate (" + txndt + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result3 = CommonUtilities.ShowMessage(validatestring, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result3) == "Cancel")
                                            { continue; }
                                            else if (Convert.ToString(result3) == "No")
                                            { return null; }
                                            else if (Convert.ToString(result3) == "Ignore")
                                            {
                                                pVendorCreditEntry.TxnDate = txndt;
                                            }
                                            else if (Convert.ToString(result3) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                pVendorCreditEntry.TxnDate = txndt;
                                            }
                                        }
                                        else
                                        {
                                            pVendorCreditEntry.TxnDate = txndt;
                                        }
                                    }
                                    else
                                    {
                                        txndate = dttest;
                                        pVendorCreditEntry.TxnDate = dttest.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    txndate = Convert.ToDateTime(txndt);
                                    pVendorCreditEntry.TxnDate = DateTime.Parse(txndt).ToString("yyyy-MM-dd");
                                }
                            }
                        }
                        #endregion
                        #region Memo
                        // Credit memo, limit MAXLENGTH_4000; Ignore truncates.
                        if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                        {
                            if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pVendorCreditEntry.Memo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pVendorCreditEntry.Memo = dr["Memo"].ToString();
                                    }
                                }
                                else
                                {
                                    pVendorCreditEntry.Memo = dr["Memo"].ToString();
                                }
                            }
                            else
                            {
                                pVendorCreditEntry.Memo = dr["Memo"].ToString();
                            }
                        }
                        #endregion
                        #region IsTaxIncluded
                        // Same IsTaxIncluded handling. An empty cell again counts as invalid and
                        // prompts.
                        if (dt.Columns.Contains("IsTaxIncluded") && dr["IsTaxIncluded"].ToString() != "<None>")
                        {
                            int dlr = 0;
                            if (Int32.TryParse(dr["IsTaxIncluded"].ToString(), out dlr))
                            {
                                // Integers map to "true" above zero and "false" otherwise.
                                pVendorCreditEntry.IsTaxIncluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string res = string.Empty;
                                if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                {
                                    pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                }
                                else
                                {
                                    if (dr["IsTaxIncluded"].ToString().ToLower() != "false")
                                    {
                                        res = "invalid";
                                    }
                                    else { pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower(); }
                                }
                                if (res != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string msg = "This IsTaxIncluded (" + dr["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result3 = CommonUtilities.ShowMessage(msg, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result3) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result3) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        {
                                            pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                        }
                                        else if (Convert.ToString(result3) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        pVendorCreditEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString();
                                    }
                                }
                            }
                        }
                        #endregion
                        #region SalesTaxCodeName
                        // Credit-level tax code. A null FullName drops the reference entirely.
                        if (dt.Columns.Contains("VendorCreditSalesTaxCodeName") && dr["VendorCreditSalesTaxCodeName"].ToString() != string.Empty)
                        {
                            if (dr["VendorCreditSalesTaxCodeName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Vendor Credit Sales tax Code Full name (" + dr["VendorCreditSalesTaxCodeName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString()); if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; } else { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString());
                                        if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; }
                                    }
                                }
                                else
                                {
                                    pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString());
                                    if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; }
                                }
                            }
                            else { pVendorCreditEntry.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["VendorCreditSalesTaxCodeName"].ToString()); if (pVendorCreditEntry.SalesTaxCodeRef.FullName == null) { pVendorCreditEntry.SalesTaxCodeRef = null; } }
                        }
                        #endregion
                        #region ExchangeRate
                        // Exchange rate. A valid number is padded to "00000000.000000" form; an
                        // invalid one is kept raw after a prompt.
                        if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal dexer = 0;
                            if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out dexer))
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString(); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    pVendorCreditEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                pVendorCreditEntry.ExchangeRate = String.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                            }
                        }
                        #endregion
                        #region Added Expenseline in VendorCreditEntry
                        // Each row's credit gets one expense line, even when all expense cells are
                        // empty.
                        ExpenseLineAdd pExpenseLineAdd = new ExpenseLineAdd();
                        // Guard on the settings; null abandons the import.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        string istaxincluded = string.Empty;
                        string purchasetax = string.Empty;
                        // Rate lookup from the expense tax code when GrossToNet is "1".
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string str = dr["SalesTaxCodeFullName"].ToString();
                                purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str);
                                istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                            }
                        }
                        #region Account  Fullname
                        // Expense account, limit ACCOUNTFULLNAME1000.
                        if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["AccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Account Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                        if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                    if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; }
                                }
                            }
                            else { pExpenseLineAdd.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString()); if (pExpenseLineAdd.AccountRef.FullName == null) { pExpenseLineAdd.AccountRef.FullName = null; } }
                        }
                        #endregion
                        #region Expense amount
                        // Expense amount, with optional conversion to net.
                        if (dt.Columns.Contains("ExpenseAmount") && dr["ExpenseAmount"].ToString() != string.Empty)
                        {
                            decimal dlramt = 0;
                            if (!decimal.TryParse(dr["ExpenseAmount"].ToString(), out dlramt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString(); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.Amount = dr["ExpenseAmount"].ToString();
                                }
                            }
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    // Same three-part gate as in the grouped branch, written as
                                    // one condition.
                                    if (istaxincluded != string.Empty && pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                        {
                                            decimal rate = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                // An amount of 110 at rate 10 gives 100, stored as
                                                // "000100.00".
                                                dlramt = rate / (1 + (taxrate / 100));
                                            }
                                            pExpenseLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                        }
                                    }
                                    // Gross amount formatted when no conversion took place.
                                    if (pExpenseLineAdd.Amount == null)
                                    {
                                        pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                }
                            }
                        }
                        #endregion
                        #region Expense memo
                        // Expense line memo, limit MAXLENGTH_4000.
                        if (dt.Columns.Contains("ExpenseMemo") && dr["ExpenseMemo"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                                }
                            }
                            else
                            {
                                pExpenseLineAdd.Memo = dr["ExpenseMemo"].ToString();
                            }
                        }
                        #endregion
                        #region Customer FullName
                        // Expense line customer, limit 1000.
                        if (dt.Columns.Contains("CustomerFullName") && dr["CustomerFullName"].ToString() != string.Empty)
                        {
                            if (dr["CustomerFullName"].ToString().Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                        if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString());
                                    if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; }
                                }
                            }
                            else { pExpenseLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["CustomerFullName"].ToString()); if (pExpenseLineAdd.CustomerRef.FullName == null) { pExpenseLineAdd.CustomerRef.FullName = null; } }
                        }
                        #endregion
                        #region ClassFullName
                        // Expense line class, limit 1000.
                        if (dt.Columns.Contains("ClassFullName") && dr["ClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ClassFullName"].ToString().Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } else { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                        if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString());
                                    if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; }
                                }
                            }
                            else
                            { pExpenseLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ClassFullName"].ToString()); if (pExpenseLineAdd.ClassRef.FullName == null) { pExpenseLineAdd.ClassRef.FullName = null; } }
                        }
                        #endregion
                        #region Expense SalesTaxCodeFullName
                        // Expense tax code reference, limit TAXCODE3.
                        if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; }
                                }
                            }
                            else { pExpenseLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString()); if (pExpenseLineAdd.SalesTaxCodeRef.FullName == null) { pExpenseLineAdd.SalesTaxCodeRef.FullName = null; } }
                        }
                        #endregion
                        #region BillableStatus
                        // Expense billable status.
                        if (dt.Columns.Contains("BillableStatus") && dr["BillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true);
                                pExpenseLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                            }
                            catch
                            {
                                pExpenseLineAdd.BillableStatus = dr["BillableStatus"].ToString();
                            }
                        }
                        #endregion
                        // The expense line is attached before the item fields. A Cancel below
                        // still drops it together with the credit, which reaches the collection
                        // only at the end.
                        pVendorCreditEntry.ExpenseLineAdd.Add(pExpenseLineAdd);
                        #endregion
                        #region Added Itemline in VendorCreditEntry
                        // Item line of this row's credit.
                        ItemLineAdd pItemLineAdd = new ItemLineAdd();
                        purchasetax = string.Empty;
                        // Cleared so the expense rate does not apply to item values.
                        istaxincluded = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string str1 = dr["ItemSalesTaxCodeFullName"].ToString();
                                purchasetax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str1);
                                istaxincluded = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, purchasetax);
                            }
                        }
                        #region ItemFullName
                        // Item name, stored without checks.
                        if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                        {
                            pItemLineAdd.ItemRef = new QuickBookEntities.ItemRef(dr["ItemFullName"].ToString());
                            if (pItemLineAdd.ItemRef.FullName == null)
                            {
                                pItemLineAdd.ItemRef.FullName = null;
                            }
                        }
                        #endregion
                        #region Description
                        // Item description, limit MAXLENGTH_4000.
                        if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                        {
                            if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.Desc = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.Desc = dr["Description"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Desc = dr["Description"].ToString();
                                }
                            }
                            else
                            {
                                pItemLineAdd.Desc = dr["Description"].ToString();
                            }
                        }
                        #endregion
                        #region Quantity
                        // Quantity must parse as an int.
                        if (dt.Columns.Contains("Quantity") && dr["Quantity"].ToString() != string.Empty)
                        {
                            int dlritem = 0;
                            if (int.TryParse(dr["Quantity"].ToString(), out dlritem))
                            {
                                pItemLineAdd.Quantity = dr["Quantity"].ToString();
                            }
                            else
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Quantity ( " + dr["Quantity"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.Quantity = dr["Quantity"].ToString(); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Quantity = dr["Quantity"].ToString();
                                }
                            }
                        }
                        #endregion
                        #region UnitOfMeasure
                        // Unit of measure, limit MAXLENGTH_31.
                        if (dt.Columns.Contains("UnitOfMeasure") && dr["UnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                }
                            }
                            else { pItemLineAdd.UnitOfMeasure = dr["UnitOfMeasure"].ToString(); }
                        }
                        #endregion
                        #region Cost
                        // Item cost, with optional conversion rounded to five places.
                        if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                        {
                            decimal cost = 0;
                            if (!decimal.TryParse(dr["Cost"].ToString(), out cost))
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.Cost = dr["Cost"].ToString(); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.Cost = dr["Cost"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Cost = dr["Cost"].ToString();
                                }
                            }
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    // Conversion gate: a rate found and a credit flag that is set.
                                    if (istaxincluded != string.Empty && pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                        {
                                            decimal rate = Convert.ToDecimal(dr["Cost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                cost = rate / (1 + (taxrate / 100));
                                            }
                                            pItemLineAdd.Cost = Convert.ToString(Math.Round(cost, 5));
                                        }
                                    }
                                    if (pItemLineAdd.Cost == null)
                                    {
                                        pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                }
                            }
                        }
                        #endregion
                        #region ItemAmount
                        // Item amount, with optional conversion.
                        if (dt.Columns.Contains("ItemAmount") && dr["ItemAmount"].ToString() != string.Empty)
                        {
                            decimal dlramt = 0;
                            if (!decimal.TryParse(dr["ItemAmount"].ToString(), out dlramt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.Amount = dr["ItemAmount"].ToString(); }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Amount = dr["ItemAmount"].ToString();
                                }
                            }
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    // Same gate for the item amount.
                                    if (istaxincluded != string.Empty && pVendorCreditEntry.IsTaxIncluded != null && pVendorCreditEntry.IsTaxIncluded != string.Empty)
                                    {
                                        if (pVendorCreditEntry.IsTaxIncluded == "true" || pVendorCreditEntry.IsTaxIncluded == "1")
                                        {
                                            decimal rate = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal taxrate = Convert.ToDecimal(istaxincluded);
                                                dlramt = rate / (1 + (taxrate / 100));
                                            }
                                            pItemLineAdd.Amount = String.Format("{0:000000.00}", dlramt);
                                        }
                                    }
                                    if (pItemLineAdd.Amount == null)
                                    {
                                        pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                }
                            }
                        }
                        #endregion
                        #region Item CustomerFullName
                        // Item customer, limit 1000.
                        if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemCustomerFullName"].ToString().Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                        if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString());
                                    if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; }
                                }
                            }
                            else { pItemLineAdd.CustomerRef = new QuickBookEntities.CustomerRef(dr["ItemCustomerFullName"].ToString()); if (pItemLineAdd.CustomerRef.FullName == null) { pItemLineAdd.CustomerRef.FullName = null; } }
                        }
                        #endregion
                        #region ItemClassFullName
                        // Item class, limit 1000.
                        if (dt.Columns.Contains("ItemClassFullName") && dr["ItemClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemClassFullName"].ToString().Length > 1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } else { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                        if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString());
                                    if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; }
                                }
                            }
                            else
                            { pItemLineAdd.ClassRef = new QuickBookEntities.ClassRef(dr["ItemClassFullName"].ToString()); if (pItemLineAdd.ClassRef.FullName == null) { pItemLineAdd.ClassRef.FullName = null; } }
                        }
                        #endregion
                        #region ItemSalesTaxCodeFullName
                        // Item tax code, limit TAXCODE3.
                        if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This Item SalesTaxCodeFullName  is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                        if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                    if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; }
                                }
                            }
                            else { pItemLineAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString()); if (pItemLineAdd.SalesTaxCodeRef.FullName == null) { pItemLineAdd.SalesTaxCodeRef.FullName = null; } }
                        }
                        #endregion
                        #region ItemBillableStatus
                        // Item billable status.
                        if (dt.Columns.Contains("ItemBillableStatus") && dr["ItemBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                BillableStatus itemBillableStatus = (BillableStatus)Enum.Parse(typeof(BillableStatus), dr["ItemBillableStatus"].ToString(), true);
                                pItemLineAdd.BillableStatus = Convert.ToString(itemBillableStatus);
                            }
                            catch
                            {
                                pItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                            }
                        }
                        #endregion
                        #region OverrideItemAccountFullName
                        // Override item account, limit ACCOUNTFULLNAME1000.
                        if (dt.Columns.Contains("OverrideItemAccountFullName") && dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["OverrideItemAccountFullName"].ToString().Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                            {
                                if (!isIgnoreAll)
                                {
                                    string MSGSTR = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result3 = CommonUtilities.ShowMessage(MSGSTR, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result3) == "Cancel")
                                    { continue; }
                                    else if (Convert.ToString(result3) == "No")
                                    { return null; }
                                    else if (Convert.ToString(result3) == "Ignore")
                                    { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString()); if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; } else { pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000)); } }
                                    else if (Convert.ToString(result3) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                        if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                    }
                                }
                                else
                                {
                                    pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                    if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                                }
                            }
                            else
                            {
                                pItemLineAdd.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                if (pItemLineAdd.OverrideItemAccountRef.FullName == null) { pItemLineAdd.OverrideItemAccountRef.FullName = null; }
                            }
                        }
                        #endregion
                        // The item line is attached only when any of its eleven fields is set.
                        if (pItemLineAdd.Amount != null || pItemLineAdd.BillableStatus != null || pItemLineAdd.ClassRef != null || pItemLineAdd.Cost != null || pItemLineAdd.CustomerRef != null || pItemLineAdd.Desc != null || pItemLineAdd.ItemRef != null || pItemLineAdd.OverrideItemAccountRef != null || pItemLineAdd.Quantity != null || pItemLineAdd.SalesTaxCodeRef != null || pItemLineAdd.UnitOfMeasure != null)
                        {
                            pVendorCreditEntry.ItemLineAdd.Add(pItemLineAdd);
                        }
                        #endregion
                        // This row's credit is added only after all of its fields passed.
                        pVendorCreditEntryCollection.Add(pVendorCreditEntry);
                        #endregion
                    }
                    #endregion
                }
                else
                {
                    // Cancel during the first pass returns null, and nothing is sent to
                    // QuickBooks.
                    return null;
                }
            }
            #endregion
            #endregion
            #region Customer and Item Check From QB
            // Second pass, run only after every row was read: checks customers and items in
            // QuickBooks, one row at a time. It walks every row again, including rows the first
            // pass skipped or cancelled.
            foreach (DataRow dr in dt.Rows)
            {
                // A cancel here also returns null, although requests already sent for earlier rows
                // stay in effect.
                if (!bw.CancellationPending)
                {
                    // Customer check for the expense-line column. Each colon-separated level of
                    // the name is queried, and a level QuickBooks reports with severity Error or
                    // Warn is added beneath the levels before it.
                    if (dt.Columns.Contains("CustomerFullName") && dr["CustomerFullName"].ToString() != string.Empty)
                    {
                        string strCustomer = dr["CustomerFullName"].ToString();
                        // Fifteen empty slots. With no colon only the first is filled and the loop
                        // skips the null ones; with a colon, Split replaces the array with exactly
                        // the segments.
                        string[] array3 = new string[15];
                        if (strCustomer.Contains(":"))
                        {
                            array3 = strCustomer.Split(':');
                        }
                        else
                        {
                            array3[0] = dr["CustomerFullName"].ToString();
                        }
                        // For "North:Shop:Desk" the loop runs three times, handling "North", then
                        // "North:Shop", then "North:Shop:Desk". An empty segment, as from a
                        // doubled colon, is skipped.
                        for (int a = 0; a < array3.Length; a++)
                        {
                            int c = 0;
                            int d = 0;
                            // A null or empty segment sends no request.
                            if (array3[a] != null && array3[a] != string.Empty)
                            {
                                XmlDocument pinputrequestdoc = new XmlDocument();
                                pinputrequestdoc.AppendChild(pinputrequestdoc.CreateXmlDeclaration("1.0", null, null));
                                // Each request is a fresh qbXML document stamped with the version
                                // CommonUtilities reports as supported.
                                pinputrequestdoc.AppendChild(pinputrequestdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement pQBXML = pinputrequestdoc.CreateElement("QBXML");
                                pinputrequestdoc.AppendChild(pQBXML);
                                XmlElement pQBXMLMsgsRq = pinputrequestdoc.CreateElement("QBXMLMsgsRq");
                                pQBXML.AppendChild(pQBXMLMsgsRq);
                                // stopOnError makes QuickBooks stop at the first failing request
                                // in the message set; each set here holds only one request.
                                pQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement pCustomerQueryRq = pinputrequestdoc.CreateElement("CustomerQueryRq");
                                pQBXMLMsgsRq.AppendChild(pCustomerQueryRq);
                                pCustomerQueryRq.SetAttribute("requestID", "1");

                                // Below the top level, the query name is levels 0 to a, each
                                // trimmed and followed by a colon. Level 1 of "North:Shop" is
                                // therefore queried as "North:Shop:".
                                if (a > 0)
                                {
                                    if (array3[a] != null && array3[a] != string.Empty)
                                    {
                                        XmlElement pFullName = pinputrequestdoc.CreateElement("FullName");
                                        d = 0;
                                        for (; d <= a; d++)
                                        {
                                            if (array3[d].Trim() != string.Empty)
                                            {
                                                pFullName.InnerText = pFullName.InnerText + array3[d].Trim() + ":";
                                            }
                                        }
                                        if (pFullName.InnerText != string.Empty)
                                        {
                                            pCustomerQueryRq.AppendChild(pFullName);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top level is queried with the segment exactly as split,
                                    // without trimming.
                                    XmlElement FullName1 = pinputrequestdoc.CreateElement("FullName");
                                    FullName1.InnerText = array3[a];
                                    pCustomerQueryRq.AppendChild(FullName1);
                                }
                                string input = pinputrequestdoc.OuterXml;
                                string output = "";
                                try
                                {
                                    // Sent over the session ticket held by CommonUtilities. An
                                    // exception is logged with its stack trace and leaves output
                                    // empty, so the finally block does nothing for this level.
                                    output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // Runs after a success and after a caught exception alike;
                                    // only a non-empty reply is parsed.
                                    if (output != string.Empty)
                                    {
                                        XmlDocument outputxmldoc = new XmlDocument();
                                        outputxmldoc.XmlResolver = null;
                                        outputxmldoc.LoadXml(output);
                                        string statusmessage = string.Empty;
                                        // If several query responses come back, the severity of
                                        // the last one decides.
                                        foreach (System.Xml.XmlNode oNode in outputxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                        {
                                            statusmessage = oNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputxmldoc.RemoveAll();
                                        // Error or Warn on the query is taken to mean the name is
                                        // not in the company file, and an add request is built for
                                        // this level.
                                        if (statusmessage == "Error" || statusmessage == "Warn")
                                        {
                                            XmlDocument pXmlDoc1 = new XmlDocument();
                                            pXmlDoc1.AppendChild(pXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                            pXmlDoc1.AppendChild(pXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement QBXML1 = pXmlDoc1.CreateElement("QBXML");
                                            pXmlDoc1.AppendChild(QBXML1);
                                            XmlElement QBXMLMsgsRq1 = pXmlDoc1.CreateElement("QBXMLMsgsRq");
                                            QBXML1.AppendChild(QBXMLMsgsRq1);
                                            QBXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                            XmlElement CustomerAddRq1 = pXmlDoc1.CreateElement("CustomerAddRq");
                                            QBXMLMsgsRq1.AppendChild(CustomerAddRq1);
                                            CustomerAddRq1.SetAttribute("requestID", "1");

                                            XmlElement CustomerAdd1 = pXmlDoc1.CreateElement("CustomerAdd");
                                            CustomerAddRq1.AppendChild(CustomerAdd1);

                                            XmlElement Name1 = pXmlDoc1.CreateElement("Name");
                                            // The new customer's Name is this segment alone,
                                            // untrimmed; its place in the hierarchy comes from
                                            // ParentRef.
                                            Name1.InnerText = array3[a];
                                            CustomerAdd1.AppendChild(Name1);
                                            // For level 1 of "North:Shop" the parent is built from
                                            // levels 0 to a-1 as "North:", each trimmed and
                                            // followed by a colon. Level 0 gets no ParentRef.
                                            if (a > 0 && array3[a] != null && array3[a] != string.Empty)
                                            {
                                                XmlElement pFullName = pXmlDoc1.CreateElement("FullName");
                                                c = 0;
                                                for (; c <= a - 1; c++)
                                                {
                                                    if (array3[c].Trim() != string.Empty)
                                                    {
                                                        pFullName.InnerText = pFullName.InnerText + array3[c].Trim() + ":";
                                                    }
                                                }
                                                if (pFullName.InnerText != string.Empty)
                                                {
                                                    XmlElement pParentRef = pXmlDoc1.CreateElement("ParentRef");
                                                    CustomerAdd1.AppendChild(pParentRef);
                                                    pParentRef.AppendChild(pFullName);
                                                }
                                            }
                                            // The bill address block is added whenever any Bill
                                            // column exists in the table, even if all those cells
                                            // in this row are empty. It is also added to every
                                            // level created, parents included.
                                            if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                            {
                                                XmlElement pBillAddress = pXmlDoc1.CreateElement("BillAddress");
                                                CustomerAdd1.AppendChild(pBillAddress);
                                                if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr1 = pXmlDoc1.CreateElement("Addr1");
                                                    pAddr1.InnerText = dr["BillAddr1"].ToString();
                                                    pBillAddress.AppendChild(pAddr1);
                                                }
                                                if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr2 = pXmlDoc1.CreateElement("Addr2");
                                                    pAddr2.InnerText = dr["BillAddr2"].ToString();
                                                    pBillAddress.AppendChild(pAddr2);
                                                }
                                                if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr3 = pXmlDoc1.CreateElement("Addr3");
                                                    pAddr3.InnerText = dr["BillAddr3"].ToString();
                                                    pBillAddress.AppendChild(pAddr3);
                                                }
                                                if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr4 = pXmlDoc1.CreateElement("Addr4");
                                                    pAddr4.InnerText = dr["BillAddr4"].ToString();
                                                    pBillAddress.AppendChild(pAddr4);
                                                }
                                                if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr5 = pXmlDoc1.CreateElement("Addr5");
                                                    pAddr5.InnerText = dr["BillAddr5"].ToString();
                                                    pBillAddress.AppendChild(pAddr5);
                                                }
                                                if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement pCity = pXmlDoc1.CreateElement("City");
                                                    pCity.InnerText = dr["BillCity"].ToString();
                                                    pBillAddress.AppendChild(pCity);
                                                }
                                                if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                                {
                                                    XmlElement pState = pXmlDoc1.CreateElement("State");
                                                    pState.InnerText = dr["BillState"].ToString();
                                                    pBillAddress.AppendChild(pState);
                                                }
                                                if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement pPostalCode = pXmlDoc1.CreateElement("PostalCode");
                                                    pPostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                    pBillAddress.AppendChild(pPostalCode);
                                                }
                                                if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement pCountry = pXmlDoc1.CreateElement("Country");
                                                    pCountry.InnerText = dr["BillCountry"].ToString();
                                                    pBillAddress.AppendChild(pCountry);
                                                }
                                                if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement pNote = pXmlDoc1.CreateElement("Note");
                                                    pNote.InnerText = dr["BillNote"].ToString();
                                                    pBillAddress.AppendChild(pNote);
                                                }
                                            }
                                            // The ship address follows the same rule with the Ship
                                            // columns.
                                            if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                            {
                                                XmlElement pShipAddress = pXmlDoc1.CreateElement("ShipAddress");
                                                CustomerAdd1.AppendChild(pShipAddress);
                                                if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr1 = pXmlDoc1.CreateElement("Addr1");
                                                    pAddr1.InnerText = dr["ShipAddr1"].ToString();
                                                    pShipAddress.AppendChild(pAddr1);
                                                }
                                                if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr2 = pXmlDoc1.CreateElement("Addr2");
                                                    pAddr2.InnerText = dr["ShipAddr2"].ToString();
                                                    pShipAddress.AppendChild(pAddr2);
                                                }
                                                if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr3 = pXmlDoc1.CreateElement("Addr3");
                                                    pAddr3.InnerText = dr["ShipAddr3"].ToString();
                                                    pShipAddress.AppendChild(pAddr3);
                                                }
                                                if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr4 = pXmlDoc1.CreateElement("Addr4");
                                                    pAddr4.InnerText = dr["ShipAddr4"].ToString();
                                                    pShipAddress.AppendChild(pAddr4);
                                                }
                                                if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement pAddr5 = pXmlDoc1.CreateElement("Addr5");
                                                    pAddr5.InnerText = dr["ShipAddr5"].ToString();
                                                    pShipAddress.AppendChild(pAddr5);
                                                }
                                                if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement pCity = pXmlDoc1.CreateElement("City");
                                                    pCity.InnerText = dr["ShipCity"].ToString();
                                                    pShipAddress.AppendChild(pCity);
                                                }
                                                if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                                {
                                                    XmlElement pState = pXmlDoc1.CreateElement("State");
                                                    pState.InnerText = dr["ShipState"].ToString();
                                                    pShipAddress.AppendChild(pState);
                                                }
                                                if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement pPostalCode = pXmlDoc1.CreateElement("PostalCode");
                                                    pPostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                    pShipAddress.AppendChild(pPostalCode);
                                                }
                                                if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement pCountry = pXmlDoc1.CreateElement("Country");
                                                    pCountry.InnerText = dr["ShipCountry"].ToString();
                                                    pShipAddress.AppendChild(pCountry);
                                                }
                                                if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement pNote = pXmlDoc1.CreateElement("Note");
                                                    pNote.InnerText = dr["ShipNote"].ToString();
                                                    pShipAddress.AppendChild(pNote);
                                                }
                                            }
                                            string input1 = pXmlDoc1.OuterXml;
                                            string output1 = "";
                                            try
                                            {
                                                // Exceptions from the add are logged in the same way
                                                // as those from the query.
                                                output1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input1);
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                            finally
                                            {
                                                if (output1 != string.Empty)
                                                {
                                                    XmlDocument outputxmldoc1 = new XmlDocument();
                                                    outputxmldoc1.XmlResolver = null;
                                                    outputxmldoc1.LoadXml(output1);
                                                    // Only a response with severity Error opens the
                                                    // ErrorSummary dialog and is logged; a Warn on the
                                                    // add passes without notice.
                                                    foreach (System.Xml.XmlNode oNode in outputxmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        statusmessage = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        if (statusmessage == "Error")
                                                        {
                                                            string summary = "New Customer could not be created into QuickBooks \n ";
                                                            summary = summary + oNode.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            ErrorSummary es = new ErrorSummary(summary);
                                                            es.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(summary);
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

                    #region ValidateItemCustomer
                    // The item-line customer is checked as one whole name. There is no split by
                    // colon and no ParentRef, so a name that contains colons is sent as a single
                    // Name.
                    if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                    {
                        XmlDocument pinputrequestdoc = new XmlDocument();
                        pinputrequestdoc.AppendChild(pinputrequestdoc.CreateXmlDeclaration("1.0", null, null));
                        pinputrequestdoc.AppendChild(pinputrequestdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement pQBXML = pinputrequestdoc.CreateElement("QBXML");
                        pinputrequestdoc.AppendChild(pQBXML);
                        XmlElement pQBXMLMsgsRq = pinputrequestdoc.CreateElement("QBXMLMsgsRq");
                        pQBXML.AppendChild(pQBXMLMsgsRq);
                        pQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                        XmlElement pCustomerQueryRq = pinputrequestdoc.CreateElement("CustomerQueryRq");
                        pQBXMLMsgsRq.AppendChild(pCustomerQueryRq);
                        pCustomerQueryRq.SetAttribute("requestID", "1");
                        XmlElement pFullName = pinputrequestdoc.CreateElement("FullName");
                        pFullName.InnerText = dr["ItemCustomerFullName"].ToString();
                        pCustomerQueryRq.AppendChild(pFullName);
                        string input = pinputrequestdoc.OuterXml;
                        string output = "";
                        try
                        {
                            // Query errors are logged, and the reply is then left empty.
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
                                XmlDocument outputxmldoc = new XmlDocument();
                                outputxmldoc.XmlResolver = null;
                                outputxmldoc.LoadXml(output);
                                string statusmessage = string.Empty;
                                string statusSeverity = string.Empty;
                                foreach (System.Xml.XmlNode oNode in outputxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                {
                                    statusmessage = oNode.Attributes["statusSeverity"].Value.ToString();
                                }
                                outputxmldoc.RemoveAll();
                                // Not found according to the query's severity: add the customer,
                                // using the same address rules as above.
                                if (statusmessage == "Error" || statusmessage == "Warn")
                                {
                                    {
                                        XmlDocument pXmlDoc1 = new XmlDocument();
                                        pXmlDoc1.AppendChild(pXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                        pXmlDoc1.AppendChild(pXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement QBXML1 = pXmlDoc1.CreateElement("QBXML");
                                        pXmlDoc1.AppendChild(QBXML1);
                                        XmlElement QBXMLMsgsRq1 = pXmlDoc1.CreateElement("QBXMLMsgsRq");
                                        QBXML1.AppendChild(QBXMLMsgsRq1);
                                        QBXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement CustomerAddRq1 = pXmlDoc1.CreateElement("CustomerAddRq");
                                        QBXMLMsgsRq1.AppendChild(CustomerAddRq1);
                                        CustomerAddRq1.SetAttribute("requestID", "1");

                                        XmlElement CustomerAdd1 = pXmlDoc1.CreateElement("CustomerAdd");
                                        CustomerAddRq1.AppendChild(CustomerAdd1);

                                        XmlElement Name1 = pXmlDoc1.CreateElement("Name");
                                        // Name is the full cell text.
                                        Name1.InnerText = dr["ItemCustomerFullName"].ToString();
                                        CustomerAdd1.AppendChild(Name1);

                                        if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                        {
                                            XmlElement pBillAddress = pXmlDoc1.CreateElement("BillAddress");
                                            CustomerAdd1.AppendChild(pBillAddress);
                                            if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr1 = pXmlDoc1.CreateElement("Addr1");
                                                pAddr1.InnerText = dr["BillAddr1"].ToString();
                                                pBillAddress.AppendChild(pAddr1);
                                            }
                                            if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr2 = pXmlDoc1.CreateElement("Addr2");
                                                pAddr2.InnerText = dr["BillAddr2"].ToString();
                                                pBillAddress.AppendChild(pAddr2);
                                            }
                                            if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr3 = pXmlDoc1.CreateElement("Addr3");
                                                pAddr3.InnerText = dr["BillAddr3"].ToString();
                                                pBillAddress.AppendChild(pAddr3);
                                            }
                                            if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr4 = pXmlDoc1.CreateElement("Addr4");
                                                pAddr4.InnerText = dr["BillAddr4"].ToString();
                                                pBillAddress.AppendChild(pAddr4);
                                            }
                                            if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr5 = pXmlDoc1.CreateElement("Addr5");
                                                pAddr5.InnerText = dr["BillAddr5"].ToString();
                                                pBillAddress.AppendChild(pAddr5);
                                            }
                                            if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                            {
                                                XmlElement pCity = pXmlDoc1.CreateElement("City");
                                                pCity.InnerText = dr["BillCity"].ToString();
                                                pBillAddress.AppendChild(pCity);
                                            }
                                            if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                            {
                                                XmlElement pState = pXmlDoc1.CreateElement("State");
                                                pState.InnerText = dr["BillState"].ToString();
                                                pBillAddress.AppendChild(pState);
                                            }
                                            if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                            {
                                                XmlElement pPostalCode = pXmlDoc1.CreateElement("PostalCode");
                                                pPostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                pBillAddress.AppendChild(pPostalCode);
                                            }
                                            if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                            {
                                                XmlElement pCountry = pXmlDoc1.CreateElement("Country");
                                                pCountry.InnerText = dr["BillCountry"].ToString();
                                                pBillAddress.AppendChild(pCountry);
                                            }
                                            if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                            {
                                                XmlElement pNote = pXmlDoc1.CreateElement("Note");
                                                pNote.InnerText = dr["BillNote"].ToString();
                                                pBillAddress.AppendChild(pNote);
                                            }
                                        }
                                        if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                        {
                                            XmlElement pShipAddress = pXmlDoc1.CreateElement("ShipAddress");
                                            CustomerAdd1.AppendChild(pShipAddress);
                                            if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr1 = pXmlDoc1.CreateElement("Addr1");
                                                pAddr1.InnerText = dr["ShipAddr1"].ToString();
                                                pShipAddress.AppendChild(pAddr1);
                                            }
                                            if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr2 = pXmlDoc1.CreateElement("Addr2");
                                                pAddr2.InnerText = dr["ShipAddr2"].ToString();
                                                pShipAddress.AppendChild(pAddr2);
                                            }
                                            if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr3 = pXmlDoc1.CreateElement("Addr3");
                                                pAddr3.InnerText = dr["ShipAddr3"].ToString();
                                                pShipAddress.AppendChild(pAddr3);
                                            }
                                            if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr4 = pXmlDoc1.CreateElement("Addr4");
                                                pAddr4.InnerText = dr["ShipAddr4"].ToString();
                                                pShipAddress.AppendChild(pAddr4);
                                            }
                                            if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                            {
                                                XmlElement pAddr5 = pXmlDoc1.CreateElement("Addr5");
                                                pAddr5.InnerText = dr["ShipAddr5"].ToString();
                                                pShipAddress.AppendChild(pAddr5);
                                            }
                                            if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                            {
                                                XmlElement pCity = pXmlDoc1.CreateElement("City");
                                                pCity.InnerText = dr["ShipCity"].ToString();
                                                pShipAddress.AppendChild(pCity);
                                            }
                                            if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                            {
                                                XmlElement pState = pXmlDoc1.CreateElement("State");
                                                pState.InnerText = dr["ShipState"].ToString();
                                                pShipAddress.AppendChild(pState);
                                            }
                                            if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                            {
                                                XmlElement pPostalCode = pXmlDoc1.CreateElement("PostalCode");
                                                pPostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                pShipAddress.AppendChild(pPostalCode);
                                            }
                                            if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                            {
                                                XmlElement pCountry = pXmlDoc1.CreateElement("Country");
                                                pCountry.InnerText = dr["ShipCountry"].ToString();
                                                pShipAddress.AppendChild(pCountry);
                                            }
                                            if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                            {
                                                XmlElement pNote = pXmlDoc1.CreateElement("Note");
                                                pNote.InnerText = dr["ShipNote"].ToString();
                                                pShipAddress.AppendChild(pNote);
                                            }
                                        }
                                        string input1 = pXmlDoc1.OuterXml;
                                        string output1 = "";
                                        try
                                        {
                                            output1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input1);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            if (output1 != string.Empty)
                                            {
                                                XmlDocument outputxmldoc1 = new XmlDocument();
                                                outputxmldoc1.XmlResolver = null;
                                                outputxmldoc1.LoadXml(output1);
                                                foreach (System.Xml.XmlNode oNode in outputxmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                {
                                                    statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    statusmessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                    // Only severity Error is shown in ErrorSummary and
                                                    // logged.
                                                    if (statusSeverity == "Error")
                                                    {
                                                        ErrorSummary es = new ErrorSummary(statusmessage);
                                                        es.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(statusmessage);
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
                    #region ValidateItemWithNetGross
                    // Item check. The item name is split by colon like the customer name, and each
                    // level not found is created with the type and default accounts from
                    // defaultSettings.
                    if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                    {
                        string strItem = dr["ItemFullName"].ToString();
                        string[] array3 = new string[15];
                        if (strItem.Contains(":"))
                        {
                            array3 = strItem.Split(':');
                        }
                        else
                        {
                            array3[0] = dr["ItemFullName"].ToString();
                        }
                        // Second guard on defaultSettings. It returns null before any item request
                        // for this row is sent.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        // Here ptax receives the purchase tax name and purchasetax the rate text,
                        // while istaxincluded holds the flag. In the first pass, purchasetax held
                        // the name and istaxincluded the rate.
                        string purchasetax = string.Empty;
                        string ptax = string.Empty;
                        string istaxincluded = string.Empty;
                        string itemcost = string.Empty;
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string str = dr["ItemSalesTaxCodeFullName"].ToString();
                                ptax = Streams.QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, str);
                                purchasetax = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, ptax);

                            }
                            // The tax-included flag is read from this row's own cell, not from a
                            // credit. Integers map to "true" or "false" as before. Any other text
                            // is only lowercased, so "Yes" becomes "yes" and does not turn
                            // conversion on.
                            if (dt.Columns.Contains("IsTaxIncluded") && dr["IsTaxIncluded"].ToString() != string.Empty && dr["IsTaxIncluded"].ToString() != "<None>")
                            {
                                int dlr = 0;
                                if (Int32.TryParse(dr["IsTaxIncluded"].ToString(), out dlr))
                                {
                                    istaxincluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                    {
                                        istaxincluded = dr["IsTaxIncluded"].ToString().ToLower();
                                    }
                                    else
                                    {
                                        {
                                            istaxincluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }
                                    }
                                }
                            }
                            // itemcost becomes the price sent if an item has to be created.
                            if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                            {
                                decimal rate = 0;
                                // Converted only when a rate was found and the flag is "true" or
                                // "1".
                                if (purchasetax != string.Empty && istaxincluded != string.Empty)
                                {
                                    if (istaxincluded == "true" || istaxincluded == "1")
                                    {
                                        if (!Decimal.TryParse(dr["Cost"].ToString(), out rate))
                                        {
                                            // An unparseable cost is passed on as raw text.
                                            itemcost = dr["Cost"].ToString();
                                        }
                                        else
                                        {
                                            decimal amt = Convert.ToDecimal(dr["Cost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal taxrate = Convert.ToDecimal(purchasetax);
                                                // A cost of 100 at rate 10 gives 90.9090..., rounded
                                                // to 90.90909. Outside AU, UK and CA, rate keeps the
                                                // parsed cost, which is rounded to five places but
                                                // otherwise unchanged.
                                                rate = amt / (1 + (taxrate / 100));
                                            }
                                            itemcost = Convert.ToString(Math.Round(rate, 5));
                                        }
                                    }
                                }
                                // No conversion happened, so the cell text is used as is.
                                if (itemcost == string.Empty)
                                {
                                    itemcost = dr["Cost"].ToString();
                                }
                            }
                        }
                        else
                        {
                            // Without GrossToNet, the cost text is used unconverted.
                            if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                            {
                                itemcost = dr["Cost"].ToString();
                            }
                        }
                        // Same per-level walk as for customers, using ItemQueryRq.
                        for (int a1 = 0; a1 < array3.Length; a1++)
                        {
                            int c1 = 0;
                            int d1 = 0;
                            if (array3[a1] != null && array3[a1] != string.Empty)
                            {
                                XmlDocument pinputrequestdoc = new XmlDocument();
                                pinputrequestdoc.AppendChild(pinputrequestdoc.CreateXmlDeclaration("1.0", null, null));
                                pinputrequestdoc.AppendChild(pinputrequestdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement pQBXML = pinputrequestdoc.CreateElement("QBXML");
                                pinputrequestdoc.AppendChild(pQBXML);
                                XmlElement pQBXMLMsgsRq = pinputrequestdoc.CreateElement("QBXMLMsgsRq");
                                pQBXML.AppendChild(pQBXMLMsgsRq);
                                pQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement pItemQueryRq = pinputrequestdoc.CreateElement("ItemQueryRq");
                                pQBXMLMsgsRq.AppendChild(pItemQueryRq);
                                pItemQueryRq.SetAttribute("requestID", "1");
                                // Below the top level, the query name is the trimmed levels joined
                                // with trailing colons, as for customers.
                                if (a1 > 0)
                                {
                                    if (array3[a1] != null && array3[a1] != string.Empty)
                                    {
                                        XmlElement pFullName = pinputrequestdoc.CreateElement("FullName");
                                        d1 = 0;
                                        for (; d1 <= a1; d1++)
                                        {
                                            if (array3[d1].Trim() != string.Empty)
                                            {
                                                pFullName.InnerText = pFullName.InnerText + array3[d1].Trim() + ":";
                                            }
                                        }
                                        if (pFullName.InnerText != string.Empty)
                                        {
                                            pItemQueryRq.AppendChild(pFullName);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top level is queried with the untrimmed segment.
                                    XmlElement FullName1 = pinputrequestdoc.CreateElement("FullName");
                                    FullName1.InnerText = array3[a1];
                                    pItemQueryRq.AppendChild(FullName1);
                                }
                                string input = pinputrequestdoc.OuterXml;
                                string output = "";
                                try
                                {
                                    // A failed query is logged and skipped for this level.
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
                                        XmlDocument outputxmldoc = new XmlDocument();
                                        outputxmldoc.XmlResolver = null;
                                        outputxmldoc.LoadXml(output);
                                        string statusmessage = string.Empty;
                                        foreach (System.Xml.XmlNode oNode in outputxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            statusmessage = oNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputxmldoc.RemoveAll();
                                        // Not found: the kind of item to create comes from
                                        // defaultSettings.Type. Only NonInventoryPart, Service and
                                        // InventoryPart are handled, so any other type leaves the
                                        // item uncreated.
                                        if (statusmessage == "Error" || statusmessage == "Warn")
                                        {
                                            // Non-inventory item with Name, ParentRef and an
                                            // optional tax code. Description, price and income
                                            // account go inside SalesOrPurchase.
                                            if (defaultSettings.Type == "NonInventoryPart")
                                            {
                                                XmlDocument pXmlDoc1 = new XmlDocument();
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement QBXML1 = pXmlDoc1.CreateElement("QBXML");
                                                pXmlDoc1.AppendChild(QBXML1);
                                                XmlElement QBXMLMsgsRq1 = pXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                QBXML1.AppendChild(QBXMLMsgsRq1);
                                                QBXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                XmlElement ItemInventoryAddRq1 = pXmlDoc1.CreateElement("ItemNonInventoryAddRq");
                                                QBXMLMsgsRq1.AppendChild(ItemInventoryAddRq1);
                                                ItemInventoryAddRq1.SetAttribute("requestID", "1");

                                                XmlElement ItemInventoryAdd1 = pXmlDoc1.CreateElement("ItemNonInventoryAdd");
                                                ItemInventoryAddRq1.AppendChild(ItemInventoryAdd1);
                                                XmlElement Name1 = pXmlDoc1.CreateElement("Name");
                                                // As with customers, Name is this level only and
                                                // parents come through ParentRef. Every level
                                                // created gets the same description and price from
                                                // this row.
                                                Name1.InnerText = array3[a1];
                                                ItemInventoryAdd1.AppendChild(Name1);
                                                if (a1 > 0 && array3[a1] != null && array3[a1] != string.Empty)
                                                {
                                                    XmlElement pFullName = pXmlDoc1.CreateElement("FullName");
                                                    c1 = 0;
                                                    for (; c1 <= a1 - 1; c1++)
                                                    {
                                                        if (array3[c1].Trim() != string.Empty)
                                                        {
                                                            pFullName.InnerText = pFullName.InnerText + array3[c1].Trim() + ":";
                                                        }
                                                    }
                                                    if (pFullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement pParentRef = pXmlDoc1.CreateElement("ParentRef");
                                                        ItemInventoryAdd1.AppendChild(pParentRef);
                                                        pParentRef.AppendChild(pFullName);
                                                    }
                                                }
                                                // The default tax code is sent only when it is
                                                // non-empty and shorter than four characters. A
                                                // three-character code is included and a
                                                // four-character one left out.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement TaxCode1 = pXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                    ItemInventoryAdd1.AppendChild(TaxCode1);
                                                    XmlElement TaxCode2 = pXmlDoc1.CreateElement("FullName");
                                                    TaxCode2.InnerText = defaultSettings.TaxCode;
                                                    TaxCode1.AppendChild(TaxCode2);
                                                }
                                                // SalesOrPurchase is attached only if flag shows
                                                // that a description, a price or an income account
                                                // was written into it.
                                                XmlElement SalesOrPurchase1 = pXmlDoc1.CreateElement("SalesOrPurchase");
                                                bool flag = false;
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc1 = pXmlDoc1.CreateElement("Desc");
                                                    SalesDesc1.InnerText = dr["Description"].ToString();
                                                    SalesOrPurchase1.AppendChild(SalesDesc1);
                                                    flag = true;
                                                }
                                                // Price is itemcost, which may be the net value
                                                // computed above.
                                                if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice1 = pXmlDoc1.CreateElement("Price");
                                                    SalesPrice1.InnerText = itemcost;
                                                    SalesOrPurchase1.AppendChild(SalesPrice1);
                                                    flag = true;
                                                }
                                                // The income account comes from the settings and is
                                                // sent when non-empty.
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement IncomeAccount1 = pXmlDoc1.CreateElement("AccountRef");
                                                    SalesOrPurchase1.AppendChild(IncomeAccount1);
                                                    XmlElement IncomeAccountFullname1 = pXmlDoc1.CreateElement("FullName");
                                                    IncomeAccountFullname1.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccount1.AppendChild(IncomeAccountFullname1);
                                                    flag = true;
                                                }
                                                if (flag == true)
                                                {
                                                    ItemInventoryAdd1.AppendChild(SalesOrPurchase1);
                                                }
                                                string input1 = pXmlDoc1.OuterXml;
                                                string output1 = "";
                                                // Here the request and the parsing of its reply
                                                // share one try, so a failure in either is only
                                                // logged.
                                                try
                                                {
                                                    output1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input1);
                                                    XmlDocument outputxmldoc1 = new XmlDocument();
                                                    outputxmldoc1.XmlResolver = null;
                                                    outputxmldoc1.LoadXml(output1);
                                                    string statusseverity = string.Empty;
                                                    string statusmessagevalue = string.Empty;
                                                    foreach (System.Xml.XmlNode oNode in outputxmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                    {
                                                        statusseverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        statusmessagevalue = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputxmldoc1.RemoveAll();
                                                    // Unlike the customer add, both Error and Warn on
                                                    // this add are shown in ErrorSummary and logged.
                                                    if (statusseverity == "Error" || statusseverity == "Warn")
                                                    {
                                                        ErrorSummary es = new ErrorSummary(statusmessagevalue);
                                                        es.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(statusmessagevalue);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            // Service item: same structure as the non-inventory
                                            // request, sent as ItemServiceAddRq.
                                            if (defaultSettings.Type == "Service")
                                            {
                                                XmlDocument pXmlDoc1 = new XmlDocument();
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement QBXML1 = pXmlDoc1.CreateElement("QBXML");
                                                pXmlDoc1.AppendChild(QBXML1);
                                                XmlElement QBXMLMsgsRq1 = pXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                QBXML1.AppendChild(QBXMLMsgsRq1);
                                                QBXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                XmlElement ItemServiceAddRq1 = pXmlDoc1.CreateElement("ItemServiceAddRq");
                                                QBXMLMsgsRq1.AppendChild(ItemServiceAddRq1);
                                                ItemServiceAddRq1.SetAttribute("requestID", "1");

                                                XmlElement ItemServiceAdd1 = pXmlDoc1.CreateElement("ItemServiceAdd");
                                                ItemServiceAddRq1.AppendChild(ItemServiceAdd1);
                                                XmlElement Name1 = pXmlDoc1.CreateElement("Name");
                                                Name1.InnerText = array3[a1];
                                                ItemServiceAdd1.AppendChild(Name1);
                                                if (a1 > 0 && array3[a1] != null && array3[a1] != string.Empty)
                                                {
                                                    XmlElement pFullName = pXmlDoc1.CreateElement("FullName");
                                                    c1 = 0;
                                                    for (; c1 <= a1 - 1; c1++)
                                                    {
                                                        if (array3[c1].Trim() != string.Empty)
                                                        {
                                                            pFullName.InnerText = pFullName.InnerText + array3[c1].Trim() + ":";
                                                        }
                                                    }
                                                    if (pFullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement pParentRef = pXmlDoc1.CreateElement("ParentRef");
                                                        ItemServiceAdd1.AppendChild(pParentRef);
                                                        pParentRef.AppendChild(pFullName);
                                                    }
                                                }
                                                // Same short tax code rule as above.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement TaxCode1 = pXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                    ItemServiceAdd1.AppendChild(TaxCode1);
                                                    XmlElement TaxCode2 = pXmlDoc1.CreateElement("FullName");
                                                    TaxCode2.InnerText = defaultSettings.TaxCode;
                                                    TaxCode1.AppendChild(TaxCode2);
                                                }
                                                XmlElement SalesOrPurchase1 = pXmlDoc1.CreateElement("SalesOrPurchase");
                                                bool flag = false;
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc1 = pXmlDoc1.CreateElement("Desc");
                                                    SalesDesc1.InnerText = dr["Description"].ToString();
                                                    SalesOrPurchase1.AppendChild(SalesDesc1);
                                                    flag = true;
                                                }
                                                // The service price is itemcost as well.
                                                if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice1 = pXmlDoc1.CreateElement("Price");
                                                    SalesPrice1.InnerText = itemcost;
                                                    SalesOrPurchase1.AppendChild(SalesPrice1);
                                                    flag = true;
                                                }
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement IncomeAccount1 = pXmlDoc1.CreateElement("AccountRef");
                                                    SalesOrPurchase1.AppendChild(IncomeAccount1);
                                                    XmlElement IncomeAccountFullname1 = pXmlDoc1.CreateElement("FullName");
                                                    IncomeAccountFullname1.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccount1.AppendChild(IncomeAccountFullname1);
                                                    flag = true;
                                                }
                                                if (flag == true)
                                                {
                                                    ItemServiceAdd1.AppendChild(SalesOrPurchase1);
                                                }
                                                string input1 = pXmlDoc1.OuterXml;
                                                string output1 = "";
                                                try
                                                {
                                                    output1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input1);
                                                    XmlDocument outputxmldoc1 = new XmlDocument();
                                                    outputxmldoc1.XmlResolver = null;
                                                    outputxmldoc1.LoadXml(output1);
                                                    string statusseverity = string.Empty;
                                                    string statusmessagevalue = string.Empty;
                                                    foreach (System.Xml.XmlNode oNode in outputxmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                    {
                                                        statusseverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        statusmessagevalue = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputxmldoc1.RemoveAll();
                                                    if (statusseverity == "Error" || statusseverity == "Warn")
                                                    {
                                                        ErrorSummary es = new ErrorSummary(statusmessagevalue);
                                                        es.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(statusmessagevalue);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                            }
                                            // Inventory item: description and cost go straight
                                            // onto the item as SalesDesc and SalesPrice, and the
                                            // income, COGS and asset accounts come from the
                                            // settings.
                                            if (defaultSettings.Type == "InventoryPart")
                                            {
                                                XmlDocument pXmlDoc1 = new XmlDocument();
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                pXmlDoc1.AppendChild(pXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement QBXML1 = pXmlDoc1.CreateElement("QBXML");
                                                pXmlDoc1.AppendChild(QBXML1);
                                                XmlElement QBXMLMsgsRq1 = pXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                QBXML1.AppendChild(QBXMLMsgsRq1);
                                                QBXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                XmlElement ItemInventoryAddRq1 = pXmlDoc1.CreateElement("ItemInventoryAddRq");
                                                QBXMLMsgsRq1.AppendChild(ItemInventoryAddRq1);
                                                ItemInventoryAddRq1.SetAttribute("requestID", "1");

                                                XmlElement ItemInventoryAdd1 = pXmlDoc1.CreateElement("ItemInventoryAdd");
                                                ItemInventoryAddRq1.AppendChild(ItemInventoryAdd1);
                                                XmlElement Name1 = pXmlDoc1.CreateElement("Name");
                                                Name1.InnerText = array3[a1];
                                                ItemInventoryAdd1.AppendChild(Name1);
                                                if (a1 > 0 && array3[a1] != null && array3[a1] != string.Empty)
                                                {
                                                    XmlElement pFullName = pXmlDoc1.CreateElement("FullName");
                                                    c1 = 0;
                                                    for (; c1 <= a1 - 1; c1++)
                                                    {
                                                        if (array3[c1].Trim() != string.Empty)
                                                        {
                                                            pFullName.InnerText = pFullName.InnerText + array3[c1].Trim() + ":";
                                                        }
                                                    }
                                                    if (pFullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement pParentRef = pXmlDoc1.CreateElement("ParentRef");
                                                        ItemInventoryAdd1.AppendChild(pParentRef);
                                                        pParentRef.AppendChild(pFullName);
                                                    }
                                                }
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement TaxCode1 = pXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                    ItemInventoryAdd1.AppendChild(TaxCode1);
                                                    XmlElement TaxCode2 = pXmlDoc1.CreateElement("FullName");
                                                    TaxCode2.InnerText = defaultSettings.TaxCode;
                                                    TaxCode1.AppendChild(TaxCode2);
                                                }
                                                // Description goes directly on the item, not in
                                                // SalesOrPurchase.
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc1 = pXmlDoc1.CreateElement("SalesDesc");
                                                    SalesDesc1.InnerText = dr["Description"].ToString();
                                                    ItemInventoryAdd1.AppendChild(SalesDesc1);
                                                }
                                                if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice1 = pXmlDoc1.CreateElement("SalesPrice");
                                                    SalesPrice1.InnerText = itemcost;
                                                    ItemInventoryAdd1.AppendChild(SalesPrice1);
                                                }
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    {
                                                        XmlElement IncomeAccount1 = pXmlDoc1.CreateElement("IncomeAccountRef");
                                                        ItemInventoryAdd1.AppendChild(IncomeAccount1);
                                                        XmlElement IncomeAccountFullname1 = pXmlDoc1.CreateElement("FullName");
                                                        IncomeAccountFullname1.InnerText = defaultSettings.IncomeAccount;
                                                        IncomeAccount1.AppendChild(IncomeAccountFullname1);
                                                    }
                                                }
                                                // Each account is sent only when its setting is
                                                // non-empty.
                                                if (defaultSettings.COGSAccount != string.Empty)
                                                {
                                                    XmlElement COGSAccount1 = pXmlDoc1.CreateElement("COGSAccountRef");
                                                    ItemInventoryAdd1.AppendChild(COGSAccount1);
                                                    XmlElement COGSAccountFullname1 = pXmlDoc1.CreateElement("FullName");
                                                    COGSAccountFullname1.InnerText = defaultSettings.COGSAccount;
                                                    COGSAccount1.AppendChild(COGSAccountFullname1);
                                                }
                                                if (defaultSettings.AssetAccount != string.Empty)
                                                {
                                                    XmlElement AssetAccount1 = pXmlDoc1.CreateElement("AssetAccountRef");
                                                    ItemInventoryAdd1.AppendChild(AssetAccount1);
                                                    XmlElement AssetAccountFullname1 = pXmlDoc1.CreateElement("FullName");
                                                    AssetAccountFullname1.InnerText = defaultSettings.AssetAccount;
                                                    AssetAccount1.AppendChild(AssetAccountFullname1);
                                                }
                                                string input1 = pXmlDoc1.OuterXml;
                                                string output1 = "";
                                                try
                                                {
                                                    output1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input1);
                                                    XmlDocument outputxmldoc1 = new XmlDocument();
                                                    outputxmldoc1.XmlResolver = null;
                                                    outputxmldoc1.LoadXml(output1);
                                                    string statusseverity = string.Empty;
                                                    string statusmessagevalue = string.Empty;
                                                    // The last ItemInventoryAddRs node's severity and
                                                    // message decide what is shown.
                                                    foreach (System.Xml.XmlNode oNode in outputxmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                    {
                                                        statusseverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        statusmessagevalue = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputxmldoc1.RemoveAll();
                                                    if (statusseverity == "Error" || statusseverity == "Warn")
                                                    {
                                                        ErrorSummary es = new ErrorSummary(statusmessagevalue);
                                                        es.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(statusmessagevalue);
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
                    }
                    #endregion
                }
                else
                {
                    // A cancel in the second pass returns null, discarding the built collection.
                    return null;
                }
            }
            #endregion

            // The folder comes from the LOGS app setting, which must exist: AppSettings.Get
            // returns null for an absent key, and StartsWith would then throw.
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with a backslash is taken as relative to the application's startup
            // folder, and any Program Files part of the result is moved to a shared documents
            // location chosen by the OS name.
            if (logDirectory.StartsWith(@"\"))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // An OSName containing XP selects the all-users documents path; any other name
                    // selects the public documents path.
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
            // An absent folder gets the same Program Files replacement, which also covers absolute
            // settings, and is then created.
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
                catch
                {
                }
                // CreateDirectory also creates any parent folders that do not exist yet.
                Directory.CreateDirectory(logDirectory);
            }
            // Only files directly inside the folder are listed, not those in subfolders.
            string[] files = System.IO.Directory.GetFiles(logDirectory);
            foreach (string file in files)
            {
                // The test runs on the full path, so every file whose path contains TI_Request is
                // deleted.
                if (file.Contains("TI_Request"))
                {
                    System.IO.File.Delete(file);
                }
            }
            // Reached only when no prompt returned null and no cancel arrived in either pass.
            return pVendorCreditEntryCollection;


        }
        #endregion
    }
}
