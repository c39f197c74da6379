/*
 * Turns DataTable rows into TransferInventoryQBEntry objects and makes sure every item they name
 * exists in QuickBooks. ImportTransferInventoryData first validates each row, asking the user
 * through CommonUtilities.ShowMessage about over-long or unparseable values, and groups rows that
 * share a RefNumber into one entry with several lines. A second pass queries each colon-separated
 * level of every item name over the current QuickBooks session and adds missing levels as the item
 * type named in DefaultAccountSettings. Both passes stop and return null once the
 * TransactionImporter form's background worker has cancellation pending. The isIgnoreAll field
 * carries the user's ignore-all choice across the rows of one call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EDI.Constant;
using System.Data;
using System.IO;
using System.Threading;
using System.Configuration;
using System.Xml;
using System.ComponentModel;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    ///  Crate a Transfer Inventory QuickBooks Entry from .IIF Files according to selected FileType.
    /// </summary>
    public class ImportTransferInventory
    {
        #region Public Member Functions

        /// <summary>
        ///  Create a Static Instance.
        /// </summary>
        public static ImportTransferInventory m_ImportTransferInventory;

        /// <summary>
        ///  Default Variable set for Ignore All Operation
        /// </summary>
        public bool isIgnoreAll;
        #endregion

        /// <summary>
        ///  Default constructor.
        /// </summary>
        #region Constructor

        public ImportTransferInventory()
        {

        }
        #endregion

        #region Get Instance
        /// <summary>
        ///  Initialize a Static Instance.
        /// </summary>
        public static ImportTransferInventory GetInstance()
        {


            // Creates the shared instance only while m_ImportTransferInventory is null. Later
            // calls return that same object, so every caller of GetInstance shares one isIgnoreAll
            // field and sees a choice made during another caller's import until the next import
            // resets it.
            if (m_ImportTransferInventory == null)
            {
                m_ImportTransferInventory = new ImportTransferInventory();
            }

            // Because the field is public, code elsewhere may have replaced it, and GetInstance
            // returns whatever object the field holds at the time of the call.
            return m_ImportTransferInventory;
        }
        #endregion

        #region Import Transfer Inventory Data From DataTable

        /// <summary>
        ///  Migrating TransferInventory Data from .IIF Files to QuickBooks.
        /// </summary>
        public TransferInventoryQBEntryCollection ImportTransferInventoryData(string QBFileName, DataTable dt
            , ref string logDirectory
            , DefaultAccountSettings defaultSettings
            )
        {
            // ImportTransferInventoryData returns the built collection, or null when the user
            // answers No to any prompt or when cancellation is pending in either pass.
            // logDirectory is overwritten with the resolved log folder only when the method runs
            // to its end. defaultSettings is read only in the second pass, where it picks and
            // fills the item type created for missing names.
            System.Diagnostics.Debug.WriteLine("In Transfer Inventory ");
            // Entries are added here once their first row finishes validation. Later rows with the
            // same RefNumber append lines to the entry already held here, which
            // FindTransferInventoryQBEntry locates by reference text.
            TransferInventoryQBEntryCollection TransferInventoryQBEntryCollections = new TransferInventoryQBEntryCollection();

            // The form is looked up by name in Application.OpenForms and cast, and its background
            // worker is read on the next line. The form must therefore be open when this method is
            // called.
            TransactionImporter.TransactionImporter mdiObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker supplies the cancellation flag checked before every row in both passes
            // and receives the progress reports sent during the first pass.
            BackgroundWorker bw = mdiObj.backgroundWorkerProcessLoader;
            // Reset at the start of each import so that an ignore-all choice from an earlier call
            // does not suppress this call's prompts.
            isIgnoreAll = false;
            // i is the one-based row number shown in the status text. It is incremented as that
            // text is built, before the empty-row check, so blank rows that are later skipped
            // still advance the count.
            int i = 1;
            // First pass, one iteration per DataRow. A continue inside it drops only the current
            // row, while a return null ends the whole import and discards every entry built so
            // far.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row before any work on it. When it is pending,
                // the else branch at the bottom of this loop returns null rather than a partial
                // collection.
                if (!bw.CancellationPending)
                {
                    // Each row waits 100 milliseconds before reporting, so validating 50 rows
                    // takes at least five seconds of sleep alone.
                    Thread.Sleep(100);
                    // ReportProgress is passed 0 every time, so the percentage does not change.
                    // The ValidateRowCount text set next is the value that differs from row to
                    // row.
                    bw.ReportProgress(0);
                    // With 5 rows the text runs from "Validating row 1 of 5..." to "Validating row
                    // 5 of 5...". The total comes from dt.Rows.Count, so blank rows are counted in
                    // it.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + i++ + " of " + dt.Rows.Count + "...";

                    #region Checking whether the row has data or not

                    // Skips a row only when every column holds DBNull. Any exception raised by the
                    // check is swallowed, and the row is then processed as if it had data.
                    try
                    {
                        int nullCount = 0;
                        bool isNull = false;
                        // isNull is forced back to false after each null column until the count
                        // reaches the column total, so after the loop it is true only when every
                        // column was null. With 3 null columns nullCount goes 1, 2, 3, and only at
                        // the third column does it equal the total, leaving isNull true.
                        for (int colCount = 0; colCount < dt.Columns.Count; colCount++)
                        {
                            // A non-null column sets isNull to false but does not reset nullCount.
                            // Because nullCount can then never reach the column total, the row is
                            // kept.
                            isNull = dr.IsNull(dt.Columns[colCount]);
                            if (isNull)
                            {
                                nullCount++;
                                if (nullCount != dt.Columns.Count)
                                {
                                    isNull = false;
                                }
                            }
                        }
                        // A row with any non-null column falls through to validation. A table with
                        // no columns never reaches this continue, since isNull stays false when
                        // the loop body never runs.
                        if (isNull && nullCount == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch { }

                    #endregion

                    #region Validation for empty fields will done here

                    // When a RefNumber column exists, rows are grouped: rows sharing a RefNumber
                    // become one entry with one line per row. Without that column, the else branch
                    // further down makes a separate entry for every row.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        TransferInventoryQBEntry transferInventoryQBEntry = new TransferInventoryQBEntry();
                        // Looks for an entry already built from an earlier row with the same
                        // RefNumber text. Only entries already in the collection can match, and an
                        // entry is added only after its first row has passed every prompt.
                        transferInventoryQBEntry = TransferInventoryQBEntryCollections.FindTransferInventoryQBEntry(dr["RefNumber"].ToString());
                        // A second lookup by the first 11 characters finds entries whose RefNumber
                        // was cut to 11 characters by an Ignore answer. For the 13-character
                        // reference "ABCDEFGHIJKLM", the first row may be stored as "ABCDEFGHIJK";
                        // a later row with the full text misses the first lookup and hits this
                        // one.
                        if (transferInventoryQBEntry == null && dr["RefNumber"].ToString().Length > 11)
                            transferInventoryQBEntry = TransferInventoryQBEntryCollections.FindTransferInventoryQBEntry(dr["RefNumber"].ToString().Substring(0, 11));
                        // No entry exists yet for this reference, so the header is built from this
                        // row and the row becomes its first line. The collection Add is the last
                        // step of this branch, so a Cancel at any prompt inside it drops the whole
                        // new entry, not just one field.
                        if (transferInventoryQBEntry == null)
                        {
                            transferInventoryQBEntry = new TransferInventoryQBEntry();
                            DateTime dt1 = new DateTime();
                            string strBldDate = string.Empty;

                            // A table without a TxnDate column leaves TxnDate unset on every
                            // entry.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                // The text "<None>" is handled like an empty cell and also leaves
                                // TxnDate unset.
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    strBldDate = dr["TxnDate"].ToString();

                                    // TryParse reads the text with the current culture's formats.
                                    // Only when that fails is the exact pattern dd/MM/yyyy tried
                                    // with the invariant culture, so a day-first value the current
                                    // culture cannot read is still accepted.
                                    if (!DateTime.TryParse(strBldDate, out dt1))
                                    {
                                        DateTime dt2 = new DateTime();
                                        bool isValidDate = false;
                                        try
                                        {
                                            // ParseExact throws a FormatException when the text
                                            // does not match the pattern. The catch below turns
                                            // that into isValidDate false instead of letting the
                                            // exception leave the row loop.
                                            dt2 = DateTime.ParseExact(strBldDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                            isValidDate = true;
                                        }
                                        catch
                                        {
                                            isValidDate = false;
                                        }
                                        // A date that neither attempt can read is put to the user,
                                        // unless ignore-all is already on.
                                        if (isValidDate == false)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strExceptionAccTxnDate = "This TxnDate (" + strBldDate + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks." +
                                                    "If Ignore it will proceed.";

                                                // Answers are compared as enum name strings. Cancel
                                                // skips this row, No abandons the import with null,
                                                // and Ignore and Abort both keep the raw text as
                                                // TxnDate, with Abort also turning on isIgnoreAll.
                                                // Any other answer leaves TxnDate unset and the row
                                                // carries on.
                                                DialogResult result = CommonUtilities.ShowMessage(strExceptionAccTxnDate, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                                {
                                                    // Skipping here leaves the new entry out of the
                                                    // collection, so a later row with the same reference
                                                    // starts a fresh entry of its own and must pass the
                                                    // same checks again.
                                                    continue;
                                                }
                                                else if (Convert.ToString(result) == DialogResult.No.ToString())
                                                {
                                                    // Returning null discards every entry built so far,
                                                    // and neither the item pass nor the log cleanup
                                                    // below runs.
                                                    return null;

                                                }
                                                if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                                {
                                                    // The unreadable text is stored unchanged, so the
                                                    // entry may carry a date string that is not in
                                                    // yyyy-MM-dd form.
                                                    transferInventoryQBEntry.TxnDate = strBldDate;
                                                }
                                                else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                                {
                                                    // Turning on isIgnoreAll here affects every later
                                                    // prompt in this call, both in the rest of this row
                                                    // and in all following rows.
                                                    isIgnoreAll = true;
                                                    transferInventoryQBEntry.TxnDate = strBldDate;
                                                }
                                            }
                                            else
                                            {
                                                // With ignore-all on, an unreadable date is passed
                                                // on unchanged without a prompt, just as Ignore
                                                // would do.
                                                transferInventoryQBEntry.TxnDate = strBldDate;
                                            }
                                        }
                                        else
                                        {
                                            // The day-first parse succeeded, so the date is
                                            // rewritten as yyyy-MM-dd, the same form produced for
                                            // text the current culture could read.
                                            dt1 = dt2;
                                            transferInventoryQBEntry.TxnDate = dt2.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        // TryParse has already succeeded, so Convert.ToDateTime
                                        // and DateTime.Parse read the same text under the same
                                        // current culture. The stored TxnDate is normalised to
                                        // yyyy-MM-dd.
                                        dt1 = Convert.ToDateTime(strBldDate);
                                        transferInventoryQBEntry.TxnDate = DateTime.Parse(strBldDate).ToString("yyyy-MM-dd");
                                    }
                                }
                            }

                            // The reference is stored whether or not the row gave a date, so
                            // later rows of the same reference find this entry.
                            if (dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString() != string.Empty)
                            {
                                string strRefNumber = dr["RefNumber"].ToString();
                                // References longer than 11 characters are put to the user with
                                // the same Cancel, No, Ignore and Abort handling as dates.
                                if (strRefNumber.Length > 11)
                                {
                                    // With ignore-all already on, no prompt appears and the full
                                    // reference is kept by the else branch below.
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionAccRefLength = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionAccRefLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Cancel here also drops the header fields already set
                                            // from this row, since the entry has not yet been
                                            // added to the collection.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            // No at the reference prompt ends the import with
                                            // null, as it does at every other prompt in this
                                            // method.
                                            return null;

                                        }
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            // Ignore stores only the first 11 characters, which is
                                            // why the lookup near the top of this branch retries
                                            // with an 11-character prefix.
                                            transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, 11);
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the full reference, so later rows with
                                            // the same text match on the first lookup. Every
                                            // over-long value after this point is stored whole
                                            // without a prompt.
                                            isIgnoreAll = true;
                                            transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the over-long reference is kept
                                        // whole, and later rows with the same text find this entry
                                        // on the first lookup.
                                        transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    // References of 11 characters or fewer are stored exactly as
                                    // read.
                                    transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                                }
                            }

                            // Memo is taken only from the row that creates the entry; later rows
                            // of the same reference do not change it.
                            if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                            {
                                // Memos longer than 4095 characters prompt the user. A memo of
                                // exactly 4095 characters passes through unchanged.
                                if (dr["Memo"].ToString().Length > 4095)
                                {
                                    // Without ignore-all, the memo is shown in full inside the
                                    // prompt text.
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionMemoLength = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionMemoLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Cancel drops this row together with the date and
                                            // reference already read into the unsaved entry.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            return null;

                                        }
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            // Ignore keeps only the first
                                            // QBLengthConstants.MAXLENGTH_4000 characters of the
                                            // memo.
                                            string strMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            transferInventoryQBEntry.Memo = strMemo;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the memo whole and turns on isIgnoreAll
                                            // for the rest of the import.
                                            isIgnoreAll = true;
                                            string strMemo = dr["Memo"].ToString();
                                            transferInventoryQBEntry.Memo = strMemo;
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the long memo is kept whole without
                                        // a prompt.
                                        string strMemo = dr["Memo"].ToString();
                                        transferInventoryQBEntry.Memo = strMemo;
                                    }
                                }
                                else
                                {
                                    // A memo within the threshold is stored exactly as read.
                                    string strMemo = dr["Memo"].ToString();
                                    transferInventoryQBEntry.Memo = strMemo;
                                }
                            }
                            // The source site is read only from the row that creates the entry;
                            // later rows of the same reference add lines but cannot change it.
                            if (dt.Columns.Contains("FromInventorySiteRefFullName") && dr["FromInventorySiteRefFullName"].ToString() != string.Empty)
                            {
                                // Site names longer than QBLengthConstants.MAXLENGTH_31 characters
                                // prompt the user with the same four-way handling.
                                if (dr["FromInventorySiteRefFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionAccInvSiteFulLength = "This Item full name (" + dr["FromInventorySiteRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionAccInvSiteFulLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Cancel discards the whole unsaved entry, including
                                            // its memo and reference.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            return null;
                                        }
                                        // Ignore first builds the reference from the full name,
                                        // then, when its FullName is not null, rebuilds it from
                                        // the first MAXLENGTH_31 characters, so the entry ends up
                                        // with the shortened name.
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                            if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                            {
                                                transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                            }
                                            else
                                            {
                                                transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                            }
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the full site name and turns on
                                            // isIgnoreAll.
                                            isIgnoreAll = true;
                                            transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                            if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                            {
                                                transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the long site name is used whole
                                        // without a prompt.
                                        transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());

                                        if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Names within the limit are wrapped in a FromInventorySiteRef
                                    // unchanged.
                                    transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                    if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                    {
                                        transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            // The destination site follows the same length limit and prompt rules
                            // as the source site, writing to ToInventorySiteRef instead.
                            if (dt.Columns.Contains("ToInventorySiteRefFullName") && dr["ToInventorySiteRefFullName"].ToString() != string.Empty)
                            {

                                if (dr["ToInventorySiteRefFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionAccInvSiteLength = "This Item full name (" + dr["ToInventorySiteRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionAccInvSiteLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Cancel at this point still drops everything read
                                            // from the row, since nothing has yet been added to
                                            // the collection.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            return null;
                                        }
                                        // Ignore ends with a ToInventorySiteRef rebuilt from the
                                        // first MAXLENGTH_31 characters whenever the first
                                        // reference's FullName is not null.
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                            if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                            {
                                                transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                            }
                                            else
                                            {
                                                transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                            }
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the whole destination name and turns on
                                            // isIgnoreAll.
                                            isIgnoreAll = true;
                                            transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                            if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                            {
                                                transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the long destination name is kept
                                        // whole without a prompt.
                                        transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());

                                        if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // A destination name within the limit is used as read.
                                    transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                    if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                    {
                                        transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            // Each row contributes exactly one line. The line is attached below
                            // even when the row has neither item nor quantity, so such a row still
                            // adds a line with both unset.
                            TransferInventoryLineAdd transferInventoryLineAdd = new TransferInventoryLineAdd();
                            // Item names are not checked against QuickBooks here; the second pass
                            // handles existence.
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                // Item names over 41 characters prompt the user. The limit here is
                                // the literal 41, not a QBLengthConstants value.
                                if (dr["ItemRefFullName"].ToString().Length > 41)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionItemLineItemFunctionLength = "This Item full name (" + dr["ItemRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionItemLineItemFunctionLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Cancel drops the whole new entry, its header and
                                            // this line alike.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            return null;
                                        }
                                        // Ignore keeps the first 41 characters of the item name
                                        // for this line. The second pass still reads the full name
                                        // from the row, not this shortened one.
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                            if (transferInventoryLineAdd.ItemRef.FullName == null)
                                            {
                                                transferInventoryLineAdd.ItemRef.FullName = null;
                                            }
                                            else
                                            {
                                                transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString().Substring(0, 41));
                                            }
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the whole item name and turns on
                                            // isIgnoreAll.
                                            isIgnoreAll = true;
                                            transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                            if (transferInventoryLineAdd.ItemRef.FullName == null)
                                            {
                                                transferInventoryLineAdd.ItemRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the long item name is kept whole
                                        // without a prompt.
                                        transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());

                                        if (transferInventoryLineAdd.ItemRef.FullName == null)
                                        {
                                            transferInventoryLineAdd.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Names of 41 characters or fewer are wrapped in an ItemRef
                                    // unchanged.
                                    transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                    if (transferInventoryLineAdd.ItemRef.FullName == null)
                                    {
                                        transferInventoryLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }
                            // Quantity is copied as text with no numeric check; whatever the cell
                            // holds, such as "5" or "2.5", is passed on as is.
                            if (dt.Columns.Contains("QuantityToTransfer") && dr["QuantityToTransfer"].ToString() != string.Empty)
                            {
                                string strVendor = dr["QuantityToTransfer"].ToString();

                                transferInventoryLineAdd.QuantityToTransfer = strVendor;
                            }

                            // The line is attached before the entry joins the collection. Reaching
                            // this point means every prompt for the row was passed, so from now on
                            // later rows with the same reference find this entry.
                            transferInventoryQBEntry.TransferInventoryLineAdd.Add(transferInventoryLineAdd);
                            TransferInventoryQBEntryCollections.Add(transferInventoryQBEntry);
                        }

                        else
                        {
                            // For a row joining an existing reference group, only the line (item
                            // and quantity) is read. This row's date, memo, sites and other header
                            // fields are not used.
                            TransferInventoryLineAdd transferInventoryLineAdd = new TransferInventoryLineAdd();
                            // Item checks here match those for a new entry: over 41 characters
                            // prompts, Ignore cuts the name to 41 characters, and Abort or
                            // ignore-all keeps it whole.
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                if (dr["ItemRefFullName"].ToString().Length > 41)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strExceptionItemLineItemFunctionLength = "This Item full name (" + dr["ItemRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strExceptionItemLineItemFunctionLength, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                        {
                                            // Only this row's line is lost; the entry already in
                                            // the collection keeps its header and earlier lines.
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == DialogResult.No.ToString())
                                        {
                                            // No still abandons the whole import, including
                                            // entries completed by earlier rows.
                                            return null;
                                        }
                                        if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                        {
                                            transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                            if (transferInventoryLineAdd.ItemRef.FullName == null)
                                            {
                                                transferInventoryLineAdd.ItemRef.FullName = null;
                                            }
                                            else
                                            {
                                                // Ignore gives this line the first 41 characters of
                                                // the name, the same way a new entry's first line is
                                                // shortened.
                                                transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString().Substring(0, 41));
                                            }
                                        }
                                        else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                        {
                                            // Abort keeps the whole item name and turns on
                                            // isIgnoreAll for the remaining rows.
                                            isIgnoreAll = true;
                                            transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                            if (transferInventoryLineAdd.ItemRef.FullName == null)
                                            {
                                                transferInventoryLineAdd.ItemRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all on, the long item name is kept whole
                                        // without a prompt.
                                        transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());

                                        if (transferInventoryLineAdd.ItemRef.FullName == null)
                                        {
                                            transferInventoryLineAdd.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // A name within the limit is used as read.
                                    transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                    if (transferInventoryLineAdd.ItemRef.FullName == null)
                                    {
                                        transferInventoryLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }
                            // Quantity is copied as text, as for a new entry's first line.
                            if (dt.Columns.Contains("QuantityToTransfer") && dr["QuantityToTransfer"].ToString() != string.Empty)
                                transferInventoryLineAdd.QuantityToTransfer = dr["QuantityToTransfer"].ToString();

                            // The entry is already in the collection, so adding the line to it is
                            // enough and no second Add is made.
                            transferInventoryQBEntry.TransferInventoryLineAdd.Add(transferInventoryLineAdd);
                        }
                    }
                    else
                    {

                        // Without a RefNumber column, every non-blank row becomes its own entry
                        // with a single line, and every header field comes from that row alone.
                        TransferInventoryQBEntry transferInventoryQBEntry = new TransferInventoryQBEntry();
                        DateTime dt1 = new DateTime();
                        string strBldDate = string.Empty;

                        if (dt.Columns.Contains("TxnDate"))
                        {
                            // Date handling matches the grouped branch: "<None>" and empty text
                            // leave TxnDate unset, and other text is tried with the current
                            // culture and then as dd/MM/yyyy.
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                strBldDate = dr["TxnDate"].ToString();

                                if (!DateTime.TryParse(strBldDate, out dt1))
                                {
                                    DateTime dt2 = new DateTime();
                                    bool isValidDate = false;
                                    try
                                    {
                                        // A mismatch throws and is caught just below, which marks
                                        // the date as invalid and leads to the prompt.
                                        dt2 = DateTime.ParseExact(strBldDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                        isValidDate = true;
                                    }
                                    catch
                                    {
                                        isValidDate = false;
                                    }

                                    // An unreadable date prompts the user unless ignore-all is
                                    // already on.
                                    if (isValidDate == false)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strExceptionAccTxnDate = "This TxnDate (" + strBldDate + ") is not valid for this mapping." +
                                                "If you press cancel this record will not be added to QuickBooks." +
                                                "If Ignore it will proceed.";

                                            // Cancel skips the row, No returns null, Ignore keeps
                                            // the raw text, and Abort keeps it and turns on
                                            // isIgnoreAll.
                                            DialogResult result = CommonUtilities.ShowMessage(strExceptionAccTxnDate, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                            {
                                                // Cancel here skips the row; since its entry has not
                                                // been added, nothing from the row reaches the
                                                // collection.
                                                continue;
                                            }
                                            else if (Convert.ToString(result) == DialogResult.No.ToString())
                                            {
                                                // No ends the import with null and discards every
                                                // entry built from earlier rows.
                                                return null;

                                            }
                                            if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                            {
                                                transferInventoryQBEntry.TxnDate = strBldDate;
                                            }
                                            else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                            {
                                                // Abort keeps the raw text as TxnDate and suppresses
                                                // every later prompt in this call.
                                                isIgnoreAll = true;
                                                transferInventoryQBEntry.TxnDate = strBldDate;
                                            }
                                        }
                                        else
                                        {
                                            // With ignore-all on, the unreadable text is kept
                                            // without a prompt.
                                            transferInventoryQBEntry.TxnDate = strBldDate;
                                        }
                                    }
                                    else
                                    {
                                        // The day-first parse succeeded, so TxnDate is written as
                                        // yyyy-MM-dd.
                                        dt1 = dt2;

                                        transferInventoryQBEntry.TxnDate = dt2.ToString("yyyy-MM-dd");
                                    }

                                }
                                else
                                {
                                    // The current culture read the text, and TxnDate is normalised
                                    // to yyyy-MM-dd.
                                    dt1 = Convert.ToDateTime(strBldDate);
                                    transferInventoryQBEntry.TxnDate = DateTime.Parse(strBldDate).ToString("yyyy-MM-dd");
                                }
                            }
                        }


                        if (dt.Columns.Contains("RefNumber") && strBldDate != string.Empty && dr["RefNumber"].ToString() != string.Empty)
                        {
                            string strRefNumber = dr["RefNumber"].ToString();
                            if (strRefNumber.Length > 11)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strExceptionAccRefLength = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strExceptionAccRefLength, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.No.ToString())
                                    {
                                        return null;

                                    }
                                    if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                    {
                                        transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, 11);
                                    }
                                    else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                    {
                                        isIgnoreAll = true;
                                        transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                                }
                            }
                            else
                            {
                                transferInventoryQBEntry.RefNumber = dr["RefNumber"].ToString();
                            }
                        }

                        // The memo, site and item rules that follow use the same 4095,
                        // MAXLENGTH_31 and 41 character thresholds as the grouped branch.
                        if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                        {
                            if (dr["Memo"].ToString().Length > 4095)
                            {
                                // Without ignore-all, a memo over 4095 characters prompts the
                                // user.
                                if (!isIgnoreAll)
                                {
                                    string strExceptionMemoLength = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks ." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strExceptionMemoLength, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                    {
                                        // Cancel drops this row's entry, which has not yet been
                                        // added.
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.No.ToString())
                                    {
                                        return null;

                                    }
                                    // Ignore keeps the first QBLengthConstants.MAXLENGTH_4000
                                    // characters.
                                    if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                    {
                                        string strMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        transferInventoryQBEntry.Memo = strMemo;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                    {
                                        isIgnoreAll = true;
                                        string strMemo = dr["Memo"].ToString();
                                        transferInventoryQBEntry.Memo = strMemo;
                                    }
                                }
                                else
                                {
                                    string strMemo = dr["Memo"].ToString();
                                    transferInventoryQBEntry.Memo = strMemo;
                                }
                            }
                            else
                            {
                                string strMemo = dr["Memo"].ToString();
                                transferInventoryQBEntry.Memo = strMemo;
                            }
                        }
                        if (dt.Columns.Contains("FromInventorySiteRefFullName") && dr["FromInventorySiteRefFullName"].ToString() != string.Empty)
                        {
                            // A source site name longer than MAXLENGTH_31 characters prompts the
                            // user.
                            if (dr["FromInventorySiteRefFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strExceptionAccInvSiteFulLength = "This Item full name (" + dr["FromInventorySiteRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strExceptionAccInvSiteFulLength, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                    {
                                        // Cancel drops this row's entry together with its date and
                                        // memo.
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.No.ToString())
                                    {
                                        return null;
                                    }
                                    // Ignore ends with a FromInventorySiteRef holding the first
                                    // MAXLENGTH_31 characters whenever the first reference's
                                    // FullName is not null.
                                    if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                    {
                                        transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                        if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                    {
                                        isIgnoreAll = true;
                                        transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                        if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());

                                    if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                    {
                                        transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                transferInventoryQBEntry.FromInventorySiteRef = new FromInventorySiteRef(dr["FromInventorySiteRefFullName"].ToString());
                                if (transferInventoryQBEntry.FromInventorySiteRef.FullName == null)
                                {
                                    transferInventoryQBEntry.FromInventorySiteRef.FullName = null;
                                }
                            }
                        }
                        if (dt.Columns.Contains("ToInventorySiteRefFullName") && dr["ToInventorySiteRefFullName"].ToString() != string.Empty)
                        {

                            // A destination site name longer than MAXLENGTH_31 characters prompts
                            // the user.
                            if (dr["ToInventorySiteRefFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strExceptionAccInvSiteLength = "This Item full name (" + dr["ToInventorySiteRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strExceptionAccInvSiteLength, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                    {
                                        // Cancel drops this row's entry.
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.No.ToString())
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                    {
                                        transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                        if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                    {
                                        isIgnoreAll = true;
                                        transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                        if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                        {
                                            transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());

                                    if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                    {
                                        transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                transferInventoryQBEntry.ToInventorySiteRef = new ToInventorySiteRef(dr["ToInventorySiteRefFullName"].ToString());
                                if (transferInventoryQBEntry.ToInventorySiteRef.FullName == null)
                                {
                                    transferInventoryQBEntry.ToInventorySiteRef.FullName = null;
                                }
                            }
                        }
                        // Each row's single line is built here, and it is attached even when both
                        // item and quantity are empty.
                        TransferInventoryLineAdd transferInventoryLineAdd = new TransferInventoryLineAdd();
                        if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                        {
                            // Item names over 41 characters prompt the user, as in the grouped
                            // branch.
                            if (dr["ItemRefFullName"].ToString().Length > 41)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strExceptionItemLineItemFunctionLength = "This Item full name (" + dr["ItemRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strExceptionItemLineItemFunctionLength, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == DialogResult.Cancel.ToString())
                                    {
                                        // Cancel drops this row's entry together with its line.
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == DialogResult.No.ToString())
                                    {
                                        // No ends the import with null.
                                        return null;
                                    }
                                    if (Convert.ToString(result) == DialogResult.Ignore.ToString())
                                    {
                                        transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                        if (transferInventoryLineAdd.ItemRef.FullName == null)
                                        {
                                            transferInventoryLineAdd.ItemRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore gives the line the first 41 characters; the
                                            // second pass still uses the full name from the row.
                                            transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString().Substring(0, 41));
                                        }
                                    }
                                    else if (Convert.ToString(result) == DialogResult.Abort.ToString())
                                    {
                                        isIgnoreAll = true;
                                        transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                        if (transferInventoryLineAdd.ItemRef.FullName == null)
                                        {
                                            transferInventoryLineAdd.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // With ignore-all on, the long item name is kept whole.
                                    transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());

                                    if (transferInventoryLineAdd.ItemRef.FullName == null)
                                    {
                                        transferInventoryLineAdd.ItemRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                transferInventoryLineAdd.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                if (transferInventoryLineAdd.ItemRef.FullName == null)
                                {
                                    transferInventoryLineAdd.ItemRef.FullName = null;
                                }
                            }
                        }
                        // Quantity is copied as text without any numeric check.
                        if (dt.Columns.Contains("QuantityToTransfer") && dr["QuantityToTransfer"].ToString() != string.Empty)
                        {
                            string strVendor = dr["QuantityToTransfer"].ToString();

                            transferInventoryLineAdd.QuantityToTransfer = strVendor;
                        }

                        // Each row here yields one entry holding one line, so the collection count
                        // equals the number of rows that passed their prompts, unlike the grouped
                        // branch where rows sharing a reference share one entry.
                        transferInventoryQBEntry.TransferInventoryLineAdd.Add(transferInventoryLineAdd);
                        TransferInventoryQBEntryCollections.Add(transferInventoryQBEntry);
                    }
                    #endregion
                }
                else
                {
                    // Cancellation during the first pass returns null before any item is queried
                    // or created in QuickBooks.
                    return null;
                }
            }

            // Second pass, which starts only after the first pass has handled every row. For every
            // row of dt, including rows the first pass skipped or cancelled, the item name is
            // walked level by level and any level QuickBooks reports as missing is added.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation here still returns null, although items added to QuickBooks by
                // earlier rows of this pass remain there.
                if (!bw.CancellationPending)
                {
                    // Rows without an item name send no requests.
                    if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                    {
                        string ItemRefFullName = dr["ItemRefFullName"].ToString();
                        // Fifteen slots are allocated for a name without a colon, but only slot 0
                        // is filled, and the null slots are skipped inside the loop. A name with
                        // colons replaces the array with the Split result, sized to its segment
                        // count.
                        string[] ItemFullName = new string[15];
                        if (ItemRefFullName.Contains(":"))
                        {
                            // Splitting "Hardware:Bolts:M6" gives three segments, handled in order
                            // from the root, so each parent is queried, and added when missing,
                            // before its child.
                            ItemFullName = ItemRefFullName.Split(':');
                        }
                        else
                        {
                            ItemFullName[0] = dr["ItemRefFullName"].ToString();
                        }

                        // j walks the levels. For each non-empty segment one ItemQuery is sent,
                        // and at most one add request follows it.
                        for (int j = 0; j < ItemFullName.Length; j++)
                        {
                            int k = 0;
                            int l = 0;
                            // Empty segments, such as the middle one in "A::B", send no query of
                            // their own, while the segments after them are still joined from the
                            // non-empty ones.
                            if (ItemFullName[j] != null && ItemFullName[j] != string.Empty)
                            {
                                #region Checking of Item
                                XmlDocument inputXmlDoc99 = new XmlDocument();
                                inputXmlDoc99.AppendChild(inputXmlDoc99.CreateXmlDeclaration("1.0", null, null));
                                // The query is a qbXML document whose version comes from
                                // CommonUtilities SuportedVersion, holding a single ItemQueryRq
                                // with onError set to stopOnError.
                                inputXmlDoc99.AppendChild(inputXmlDoc99.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML99 = inputXmlDoc99.CreateElement("QBXML");
                                inputXmlDoc99.AppendChild(qbXML99);
                                XmlElement qbXMLMsgsRq99 = inputXmlDoc99.CreateElement("QBXMLMsgsRq");
                                qbXML99.AppendChild(qbXMLMsgsRq99);
                                qbXMLMsgsRq99.SetAttribute("onError", "stopOnError");
                                XmlElement ItemQueryRq = inputXmlDoc99.CreateElement("ItemQueryRq");
                                qbXMLMsgsRq99.AppendChild(ItemQueryRq);
                                ItemQueryRq.SetAttribute("requestID", "1");
                                // For a level below the root, FullName joins every trimmed
                                // non-empty segment up to and including j, each followed by a
                                // colon. For "Hardware:Bolts" at j 1 this gives "Hardware:Bolts:",
                                // ending in a colon.
                                if (j > 0)
                                {
                                    if (ItemFullName[j] != null && ItemFullName[j] != string.Empty)
                                    {
                                        XmlElement FullName99 = inputXmlDoc99.CreateElement("FullName");
                                        l = 0;
                                        for (; l <= j; l++)
                                        {
                                            if (ItemFullName[l].Trim() != string.Empty)
                                            {
                                                FullName99.InnerText = FullName99.InnerText + ItemFullName[l].Trim() + ":";
                                            }
                                        }
                                        // The FullName filter is attached only when the join
                                        // produced text.
                                        if (FullName99.InnerText != string.Empty)
                                        {
                                            ItemQueryRq.AppendChild(FullName99);
                                        }
                                    }
                                }
                                else
                                {
                                    // The root level sends its segment as it stands, untrimmed and
                                    // without a trailing colon, so for "Hardware:Bolts" the first
                                    // query asks for "Hardware".
                                    XmlElement FullName99 = inputXmlDoc99.CreateElement("FullName");
                                    FullName99.InnerText = ItemFullName[j];
                                    ItemQueryRq.AppendChild(FullName99);
                                }

                                string inputXML99 = inputXmlDoc99.OuterXml;
                                string resp99 = string.Empty;
                                try
                                {
                                    // The request goes through the shared QBRequestProcessor with
                                    // the current QBSessionTicket, so a QuickBooks session must
                                    // already be open in CommonUtilities.
                                    resp99 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML99);
                                }
                                catch (Exception ex)
                                {
                                    // A failed request is logged with its message and stack trace.
                                    // resp99 then stays empty, so the finally block makes no add
                                    // attempt for this level.
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // The response is parsed only when the request returned text.
                                    if (resp99 != string.Empty)
                                    {
                                        XmlDocument outputXMLDoc99 = new XmlDocument();
                                        // XmlResolver is set to null so that loading the response
                                        // resolves no external resources.
                                        outputXMLDoc99.XmlResolver = null;
                                        outputXMLDoc99.LoadXml(resp99);
                                        string msg99 = string.Empty;
                                        // If several ItemQueryRs nodes come back, the last one's
                                        // statusSeverity is kept. With none, msg99 stays empty and
                                        // no add is attempted for the level.
                                        foreach (XmlNode oNode99 in outputXMLDoc99.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            msg99 = oNode99.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDoc99.RemoveAll();
                                        // Error or Warn from the query is taken to mean the item
                                        // at this level does not exist, and an add is attempted
                                        // according to defaultSettings.Type. A Type other than the
                                        // three handled below adds nothing.
                                        if (msg99 == "Error" || msg99 == "Warn")
                                        {
                                            if (defaultSettings.Type == "NonInventoryPart")
                                            {
                                                #region Creating NonInventoryParts Settings
                                                // The NonInventoryPart path sends an
                                                // ItemNonInventoryAddRq built in the same qbXML
                                                // envelope as the query.
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(qbXML);
                                                XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                qbXML.AppendChild(qbXMLMsgsRq);
                                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement NonInventoryPartAddRq = inputXmlDoc.CreateElement("ItemNonInventoryAddRq");
                                                qbXMLMsgsRq.AppendChild(NonInventoryPartAddRq);
                                                NonInventoryPartAddRq.SetAttribute("requestID", "1");
                                                XmlElement NonInventoryPartAdd = inputXmlDoc.CreateElement("ItemNonInventoryAdd");
                                                NonInventoryPartAddRq.AppendChild(NonInventoryPartAdd);


                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                // Name is the bare segment for this level, not
                                                // trimmed; the path above it goes into ParentRef.
                                                Name.InnerText = ItemFullName[j];
                                                NonInventoryPartAdd.AppendChild(Name);
                                                if (j > 0 && ItemFullName[j] != null && ItemFullName[j] != string.Empty)
                                                {
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    k = 0;
                                                    // The parent path joins trimmed non-empty segments 0
                                                    // to j-1, each followed by a colon. For
                                                    // "Hardware:Bolts:M6" at j 2 the ParentRef FullName
                                                    // is "Hardware:Bolts:".
                                                    for (; k <= j - 1; k++)
                                                    {
                                                        if (ItemFullName[k].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + ItemFullName[k].Trim() + ":";
                                                        }
                                                    }
                                                    // When every segment above this level is blank, no
                                                    // ParentRef is sent and the item is created at the
                                                    // top level.
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputXmlDoc.CreateElement("ParentRef");
                                                        NonInventoryPartAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(FullName);
                                                    }
                                                }


                                                // The default tax code is sent only when it is
                                                // non-empty and shorter than 4 characters; a longer
                                                // code is left out rather than shortened.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement SalesTaxCodeRef = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    NonInventoryPartAdd.AppendChild(SalesTaxCodeRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.TaxCode;
                                                    SalesTaxCodeRef.AppendChild(FullName);
                                                }

                                                // SalesOrPurchase is assembled first and attached
                                                // only when at least one child was added, so no
                                                // empty element is sent.
                                                XmlElement SalesAndPurchase = inputXmlDoc.CreateElement("SalesOrPurchase");
                                                bool salesandpurchaseflag = false;
                                                // Description and CustomPrice come from the current
                                                // row, so every level created for this row, parents
                                                // included, receives the same description and price.
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc = inputXmlDoc.CreateElement("Desc");
                                                    SalesDesc.InnerText = dr["Description"].ToString();
                                                    SalesAndPurchase.AppendChild(SalesDesc);
                                                    salesandpurchaseflag = true;
                                                }
                                                if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice = inputXmlDoc.CreateElement("Price");
                                                    SalesPrice.InnerText = dr["CustomPrice"].ToString();
                                                    SalesAndPurchase.AppendChild(SalesPrice);
                                                    salesandpurchaseflag = true;
                                                }
                                                // The default income account becomes the AccountRef
                                                // inside SalesOrPurchase.
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement IncomeAccountRef = inputXmlDoc.CreateElement("AccountRef");
                                                    SalesAndPurchase.AppendChild(IncomeAccountRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccountRef.AppendChild(FullName);
                                                    salesandpurchaseflag = true;
                                                }
                                                if (salesandpurchaseflag == true)
                                                {

                                                    NonInventoryPartAdd.AppendChild(SalesAndPurchase);
                                                }

                                                string inputXML = inputXmlDoc.OuterXml;
                                                string resp = string.Empty;
                                                try
                                                {
                                                    // The add request uses the same session as the
                                                    // query. Its reply is checked on
                                                    // ItemNonInventoryAddRs, keeping the last node's
                                                    // severity and message.
                                                    resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                                                    XmlDocument outputXMLDoc = new XmlDocument();
                                                    outputXMLDoc.XmlResolver = null;
                                                    outputXMLDoc.LoadXml(resp);
                                                    string msg = string.Empty;
                                                    string st = string.Empty;
                                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                    {
                                                        msg = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        st = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputXMLDoc.RemoveAll();
                                                    if (msg == "Error" || msg == "Warn")
                                                    {
                                                        // An Error or Warn reply shows the status message in
                                                        // a modal ErrorSummary dialog and logs it, after
                                                        // which the loop goes on to the next level and row.
                                                        ErrorSummary ErSummary = new ErrorSummary(st);
                                                        ErSummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(st);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // An exception while sending the add or reading its
                                                    // reply is logged, and processing continues with the
                                                    // next level.
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                #endregion
                                            }
                                            else if (defaultSettings.Type == "Service")
                                            {
                                                #region Creating Service Settings
                                                // The Service path builds an ItemServiceAddRq with
                                                // the same Name, ParentRef, tax code and
                                                // SalesOrPurchase rules as the non-inventory path.
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(qbXML);
                                                XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                qbXML.AppendChild(qbXMLMsgsRq);
                                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement ServiceAddRq = inputXmlDoc.CreateElement("ItemServiceAddRq");
                                                qbXMLMsgsRq.AppendChild(ServiceAddRq);
                                                ServiceAddRq.SetAttribute("requestID", "1");
                                                XmlElement ServiceAdd = inputXmlDoc.CreateElement("ItemServiceAdd");
                                                ServiceAddRq.AppendChild(ServiceAdd);

                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                Name.InnerText = ItemFullName[j];
                                                ServiceAdd.AppendChild(Name);
                                                // The parent path is built exactly as for
                                                // non-inventory items, from trimmed non-empty
                                                // segments above j.
                                                if (j > 0 && ItemFullName[j] != null && ItemFullName[j] != string.Empty)
                                                {
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    k = 0;
                                                    for (; k <= j - 1; k++)
                                                    {
                                                        if (ItemFullName[k].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + ItemFullName[k].Trim() + ":";
                                                        }
                                                    }
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputXmlDoc.CreateElement("ParentRef");
                                                        ServiceAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(FullName);
                                                    }
                                                }


                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement SalesTaxCodeRef = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    ServiceAdd.AppendChild(SalesTaxCodeRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.TaxCode;
                                                    SalesTaxCodeRef.AppendChild(FullName);
                                                }

                                                // As above, SalesOrPurchase is attached only when it
                                                // holds a description, price or income account.
                                                XmlElement SalesAndPurchase = inputXmlDoc.CreateElement("SalesOrPurchase");
                                                bool salesandpurchaseflag = false;
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc = inputXmlDoc.CreateElement("Desc");
                                                    SalesDesc.InnerText = dr["Description"].ToString();
                                                    SalesAndPurchase.AppendChild(SalesDesc);
                                                    salesandpurchaseflag = true;
                                                }
                                                if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice = inputXmlDoc.CreateElement("Price");
                                                    SalesPrice.InnerText = dr["CustomPrice"].ToString();
                                                    SalesAndPurchase.AppendChild(SalesPrice);
                                                    salesandpurchaseflag = true;
                                                }
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement IncomeAccountRef = inputXmlDoc.CreateElement("AccountRef");
                                                    SalesAndPurchase.AppendChild(IncomeAccountRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccountRef.AppendChild(FullName);
                                                    salesandpurchaseflag = true;
                                                }
                                                if (salesandpurchaseflag == true)
                                                {
                                                    ServiceAdd.AppendChild(SalesAndPurchase);
                                                }

                                                string inputXML = inputXmlDoc.OuterXml;
                                                string resp = string.Empty;
                                                try
                                                {
                                                    // The reply is checked on ItemServiceAddRs; Error or
                                                    // Warn opens the ErrorSummary dialog and is logged.
                                                    resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                                                    XmlDocument outputXMLDoc = new XmlDocument();
                                                    outputXMLDoc.XmlResolver = null;
                                                    outputXMLDoc.LoadXml(resp);
                                                    string msg = string.Empty;
                                                    string st = string.Empty;
                                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                    {
                                                        msg = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        st = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputXMLDoc.RemoveAll();
                                                    if (msg == "Error" || msg == "Warn")
                                                    {
                                                        ErrorSummary ErSummary = new ErrorSummary(st);
                                                        ErSummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(st);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // An exception during the service add is logged and
                                                    // the walk continues.
                                                    CommonUtilities.WriteErrorLog(ex.Message);
                                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                }
                                                #endregion
                                            }
                                            else if (defaultSettings.Type == "InventoryPart")
                                            {
                                                #region Creating Inventory parts Settings
                                                // The InventoryPart path builds an
                                                // ItemInventoryAddRq. It has no SalesOrPurchase
                                                // wrapper, so description, price and the three
                                                // account references sit directly on
                                                // ItemInventoryAdd.
                                                XmlDocument inputXmlDoc = new XmlDocument();
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                                                inputXmlDoc.AppendChild(qbXML);
                                                XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                                qbXML.AppendChild(qbXMLMsgsRq);
                                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

                                                XmlElement InventoryAddRq = inputXmlDoc.CreateElement("ItemInventoryAddRq");
                                                qbXMLMsgsRq.AppendChild(InventoryAddRq);
                                                InventoryAddRq.SetAttribute("requestID", "1");
                                                XmlElement InventoryAdd = inputXmlDoc.CreateElement("ItemInventoryAdd");
                                                InventoryAddRq.AppendChild(InventoryAdd);

                                                XmlElement Name = inputXmlDoc.CreateElement("Name");
                                                Name.InnerText = ItemFullName[j];
                                                InventoryAdd.AppendChild(Name);
                                                // The parent path follows the same rule as the other
                                                // item types.
                                                if (j > 0 && ItemFullName[j] != null && ItemFullName[j] != string.Empty)
                                                {
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    k = 0;
                                                    for (; k <= j - 1; k++)
                                                    {
                                                        if (ItemFullName[k].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + ItemFullName[k].Trim() + ":";
                                                        }
                                                    }
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputXmlDoc.CreateElement("ParentRef");
                                                        InventoryAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(FullName);

                                                    }
                                                }

                                                // The tax code rule is the same: sent only when
                                                // non-empty and shorter than 4 characters.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement SalesTaxCodeRef = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                    InventoryAdd.AppendChild(SalesTaxCodeRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.TaxCode;
                                                    SalesTaxCodeRef.AppendChild(FullName);

                                                }
                                                // For inventory items Description goes into
                                                // SalesDesc and CustomPrice into SalesPrice, both
                                                // taken from the current row.
                                                if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesDesc = inputXmlDoc.CreateElement("SalesDesc");
                                                    SalesDesc.InnerText = dr["Description"].ToString();
                                                    InventoryAdd.AppendChild(SalesDesc);
                                                }
                                                if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                                {
                                                    XmlElement SalesPrice = inputXmlDoc.CreateElement("SalesPrice");
                                                    SalesPrice.InnerText = dr["CustomPrice"].ToString();
                                                    InventoryAdd.AppendChild(SalesPrice);
                                                }
                                                // Income, COGS and asset accounts are each sent only
                                                // when their default setting is non-empty.
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement IncomeAccountRef = inputXmlDoc.CreateElement("IncomeAccountRef");
                                                    InventoryAdd.AppendChild(IncomeAccountRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.IncomeAccount;
                                                    IncomeAccountRef.AppendChild(FullName);
                                                }
                                                if (defaultSettings.COGSAccount != string.Empty)
                                                {
                                                    XmlElement COGSAccountRef = inputXmlDoc.CreateElement("COGSAccountRef");
                                                    InventoryAdd.AppendChild(COGSAccountRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.COGSAccount;
                                                    COGSAccountRef.AppendChild(FullName);
                                                }
                                                if (defaultSettings.AssetAccount != string.Empty)
                                                {
                                                    XmlElement AssetAccountRef = inputXmlDoc.CreateElement("AssetAccountRef");
                                                    InventoryAdd.AppendChild(AssetAccountRef);
                                                    XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                                    FullName.InnerText = defaultSettings.AssetAccount;
                                                    AssetAccountRef.AppendChild(FullName);
                                                }

                                                string inputXML = inputXmlDoc.OuterXml;
                                                string resp = string.Empty;
                                                try
                                                {
                                                    // The reply is checked on ItemInventoryAddRs, and
                                                    // its last node's severity and message are kept.
                                                    resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);
                                                    XmlDocument outputXMLDoc = new XmlDocument();
                                                    outputXMLDoc.XmlResolver = null;
                                                    outputXMLDoc.LoadXml(resp);
                                                    string msg = string.Empty;
                                                    string st = string.Empty;
                                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                    {
                                                        msg = oNode.Attributes["statusSeverity"].Value.ToString();
                                                        st = oNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    outputXMLDoc.RemoveAll();

                                                    if (msg == "Error" || msg == "Warn")
                                                    {
                                                        // An Error or Warn reply opens the ErrorSummary
                                                        // dialog and is logged; the walk then moves on.
                                                        ErrorSummary ErSummary = new ErrorSummary(st);
                                                        ErSummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(st);
                                                    }

                                                }
                                                catch (Exception exc)
                                                {
                                                    // An exception during the inventory add is logged
                                                    // and the walk continues.
                                                    CommonUtilities.WriteErrorLog(exc.Message);
                                                    CommonUtilities.WriteErrorLog(exc.StackTrace);
                                                }
                                                #endregion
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
                    // Cancellation during the second pass also returns null, leaving logDirectory
                    // unchanged and any items already added in QuickBooks in place.
                    return null;
                }
            }

            // logDirectory is set from the LOGS application setting, and the caller's variable
            // receives the resolved folder through ref.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is taken as relative to
            // Application.StartupPath. With a startup path of C:\Program Files\Tool and LOGS set
            // to \Logs, this becomes C:\Program Files\Tool\Logs.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // Any Program Files part of the path is redirected to shared documents: under
                    // Documents and Settings when OSName contains XP, otherwise under
                    // Users\Public\Documents. The example above becomes
                    // C:\Users\Public\Documents\Tool\Logs on a non-XP system.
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
            // When the folder is missing, the same Program Files replacement is applied again,
            // which also covers values that did not start with a separator, and the folder is then
            // created.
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
                catch { }
                // CreateDirectory also creates any missing parent folders along the path.
                System.IO.Directory.CreateDirectory(logDirectory);
            }

            // GetFiles returns full paths, so the TI_Request test below is made against the whole
            // path, not only the file name.
            string[] listfile = System.IO.Directory.GetFiles(logDirectory);
            foreach (string item in listfile)
            {
                // Every file in the folder whose path contains TI_Request is deleted; subfolders
                // are not searched.
                if (item.Contains("TI_Request"))
                {
                    System.IO.File.Delete(item);
                }
            }

            // The collection may be empty, for example when every row was blank or cancelled. Null
            // is returned only for a No answer or for cancellation.
            return TransferInventoryQBEntryCollections;
        }

        #endregion
    }
}
