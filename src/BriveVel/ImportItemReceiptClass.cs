/*
 * Turns the rows of a mapped DataTable into item-receipt entries for QuickBooks. Each value is
 * checked against length and format rules, and the user is asked what to do when a value fails.
 * ImportItemReceiptData reads the rows in order while polling the TransactionImporter form's
 * background worker. It skips rows that are entirely null and merges rows that share a RefNumber
 * into one entry, whose later rows only add expense, item and item-group lines. The isIgnoreAll
 * flag carries an Abort answer across rows and is reset on each call. A cancel request or a No
 * answer returns null; otherwise TI_Request files in the log folder are deleted and the collection
 * is returned.
 */
using System;
using System.Data;
using EDI.Constant;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using BriveVel;
using Streams;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// Holds the row-to-entry conversion and the prompt state for one import call. Callers reach it
    /// through GetInstance, so every import in the process uses the same object and the same
    /// isIgnoreAll field.
    /// </summary>
    public class ImportItemReceiptClass
    {
        #region Private Members

        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call, then holds the one
        /// shared instance for the rest of the process.
        /// </summary>
        private static ImportItemReceiptClass m_ImportItemReceiptClass;
        /// <summary>
        /// Turned on when the user answers Abort at any prompt. From then until the next
        /// ImportItemReceiptData call, every over-length or invalid value is kept exactly as typed,
        /// with no dialog and no truncation. It is cleared at the start of each call, so an Abort
        /// never carries over into a later import.
        /// </summary>
        public bool isIgnoreAll = false;
        public bool isQuit = false;

        #endregion

        #region BriveVel

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportItemReceiptClass()
        {
        }

        #endregion

        #region CreateSingleTon
        /// <summary>
        /// This function is used to create singleton class
        /// </summary>
        /// <returns></returns>
        public static ImportItemReceiptClass GetInstance()
        {
            // Creates the instance lazily on first use. Later calls return that same object, so
            // the public flags on it are shared by every caller.
            if (m_ImportItemReceiptClass == null)
            {
                // Built with the empty constructor; the only state it carries is the pair of
                // public flags.
                m_ImportItemReceiptClass = new ImportItemReceiptClass();
            }
            return m_ImportItemReceiptClass;
        }
        #endregion

        #region Import Data into QuickBooks

        /// <summary>
        /// Builds the entry collection row by row. QBFileName is passed only to the tax-rate
        /// lookups, and dt supplies the mapped columns by name. logDirectory is overwritten with
        /// the resolved log folder only on a normal return. defaultSettings must be non-null, or
        /// the first row that reaches the tax step ends the call with a warning and null. Returns
        /// null when the worker is cancelled or the user answers No at any prompt; entries already
        /// built are then dropped.
        /// </summary>
        public ItemReceiptQBEntryCollection ImportItemReceiptData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {


            // Entries are added here in the order their RefNumber is first seen. A later row with
            // a matching RefNumber extends the stored entry instead of adding another.
            ItemReceiptQBEntryCollection ItemReceiptQBEntryCollections = new ItemReceiptQBEntryCollection();

            // Both flags are cleared on every call, so an Abort given in an earlier import does
            // not silence the prompts of this one.
            isIgnoreAll = false;
            isQuit = false;
            // One-based row counter for the progress text. It advances for every row, including
            // fully null rows that are skipped, so the number shown always matches the row's
            // position in the table.
            int icount = 1;




            // Requires an open form registered under the name TransactionImporter. If none is
            // open, the cast yields null and reading backgroundWorkerProcessLoader on the next
            // line throws NullReferenceException before any row is read.
            TransactionImporter.TransactionImporter TransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is only polled for CancellationPending and used to report progress. The
            // row loop runs on whatever thread calls this method.
            System.ComponentModel.BackgroundWorker bw = TransactionImporter.backgroundWorkerProcessLoader;

            // date receives the parsed TxnDate but is not read after that. strDate holds the raw
            // TxnDate text and is reassigned before every use, even though it is declared outside
            // the loop.
            DateTime date;
            string strDate = string.Empty;

            // Rows are visited in table order, and the order matters. The first row of each
            // RefNumber fixes the entry's header fields, including the IsTaxIncluded value that
            // gross-to-net math on its later rows reads.
            foreach (DataRow dr in dt.Rows)
            {
                #region Checking the BackGroundWorker Status
                // Cancellation is checked once per row, before any work on it. A cancel requested
                // while a dialog is open therefore takes effect at the next row, where the method
                // returns null and discards everything built.
                if (bw.CancellationPending != true)
                {

                    // Pauses 100 milliseconds per row. A 600-row table therefore spends at least
                    // 60 seconds in this sleep alone, before counting any time spent on prompts.
                    System.Threading.Thread.Sleep(100);
                    // Always reports 0 percent; the row position is passed through
                    // ValidateRowCount instead. BackgroundWorker.ReportProgress throws
                    // InvalidOperationException when WorkerReportsProgress is not enabled on the
                    // worker.
                    bw.ReportProgress(0);
                    // For a five-row table the first pass publishes "Validating row 1 of 5..." and
                    // moves icount to 2. The post-increment happens inside the string
                    // concatenation.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + icount++ + " of " + dt.Rows.Count + "...";

                    // ictr counts the DBNull cells in this row. status ends true only when every
                    // column of the row was DBNull.
                    int ictr = 0;
                    bool status = false;
                    try
                    {
                        // Trace for three DBNull columns: ictr becomes 1, 2 and 3. status is
                        // forced back to false after the first two cells and left true after the
                        // third, so the row is skipped. A cell holding any value, even an empty
                        // string, keeps ictr below the column count, so a row of empty strings is
                        // processed, not skipped.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {

                            // dr.IsNull is true only for DBNull. Whitespace and empty strings
                            // count as values here.
                            status = dr.IsNull(dt.Columns[i]);
                            if (status)
                            {
                                ictr++;

                                // Only the cell that brings ictr up to the column count may leave
                                // status true. Every earlier null cell clears it again, and a
                                // non-null cell sets it false directly.
                                if (ictr != dt.Columns.Count)
                                {
                                    status = false;
                                }
                            }

                        }
                        // Skips a fully null row without touching the collection. icount has
                        // already advanced, so the progress numbering still counts this row. Any
                        // exception in the scan is swallowed, and the row is then processed as
                        // usual.
                        if (status == true && ictr == dt.Columns.Count)
                        {
                            continue;

                        }

                    }
                    catch
                    {
                    }
                }
                else
                {

                    // Returns null, not a partial collection. A cancelled run therefore never
                    // reaches the log-folder cleanup at the end, and logDirectory keeps the value
                    // the caller passed in.
                    return null;
                }

                #endregion

                //check whether refID already exist or not
                if (dt.Columns.Contains("RefNumber"))
                {
                    // This new instance is replaced by the lookup result on the next line. The
                    // lookup result alone decides which of the two branches below runs.
                    ItemReceiptQBEntry ItemReceiptQBEntryItem = new ItemReceiptQBEntry();
                    // Looks up an entry built from an earlier row with the same RefNumber text.
                    // A long one is also looked up by the 20 characters that Ignore keeps below.
                    ItemReceiptQBEntryItem = ItemReceiptQBEntryCollections.FindItemReceiptEntry(dr["RefNumber"].ToString());
                    // The prefix lookup runs only when the full text finds nothing. A RefNumber
                    // stored whole after an Abort answer is therefore matched on its full text
                    // first.
                    if (ItemReceiptQBEntryItem == null && dr["RefNumber"].ToString().Length > 20)
                        ItemReceiptQBEntryItem = ItemReceiptQBEntryCollections.FindItemReceiptEntry(dr["RefNumber"].ToString().Substring(0, 20));
                    // First row for a new RefNumber. A fresh entry gets the header fields and up
                    // to one line of each kind from this row. It is added to the collection only
                    // at the end of this branch, so a Cancel anywhere in the row discards the
                    // entry, header included.
                    if (ItemReceiptQBEntryItem == null)
                    {
                        ItemReceiptQBEntryItem = new ItemReceiptQBEntry();

                        // Vendor names may have up to 41 characters. Shorter names are used as
                        // they are. Longer names raise a prompt unless isIgnoreAll is already set,
                        // in which case they are kept whole.
                        if (dt.Columns.Contains("VendorFullName") && dr["VendorFullName"].ToString() != string.Empty)
                        {
                            // Example: a 45-character vendor name raises the prompt. Ignore keeps
                            // its first 41 characters. Abort keeps all 45 and silences every later
                            // prompt in this call.
                            if (dr["VendorFullName"].ToString().Length > 41)
                            {
                                if (isIgnoreAll == false)
                                {
                                    // The message names the offending value, so the user can tell
                                    // which column failed. It is shown only while no Abort has
                                    // been given.
                                    string strMessage = "This Vendor FullName (" + dr["VendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    // ShowMessage returns a DialogResult, and the code compares
                                    // its ToString text. Only the names Cancel, No, Ignore and
                                    // Abort lead anywhere. Any other answer passes all four tests
                                    // and leaves VendorRef unset for this row.
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        // Cancel skips the rest of this row. Nothing from it
                                        // survives, because the fresh entry has not yet been added
                                        // to the collection.
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        // No ends the whole import. The method returns null, and
                                        // the caller gets none of the entries already completed
                                        // from earlier rows.
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore truncates in two steps: a VendorRef is built from
                                        // the full text and then, when its FullName is set,
                                        // replaced by one built from the first 41 characters.
                                        ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                        // Truncation happens only when the first ref's FullName is
                                        // non-null. When it is null, the ref built from the full
                                        // text stays in place.
                                        if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Substring(0, 41) cannot run past the end here,
                                            // because this block is reached only for names longer
                                            // than 41 characters.
                                            ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString().Substring(0, 41));
                                        }
                                    }
                                    // These tests are separate ifs, not else-ifs. That is harmless
                                    // because the result can match only one of the names.
                                    if (result.ToString() == "Abort")
                                    {
                                        // Abort keeps the full-length name and sets isIgnoreAll.
                                        // Every later over-length or invalid value in this call is
                                        // then accepted as typed, without a dialog.
                                        isIgnoreAll = true;
                                        ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                        if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached after an earlier Abort: the over-length name is
                                    // stored whole, with no prompt and no truncation.
                                    ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                // Names of 41 characters or fewer go straight in. Empty names
                                // never reach this point because of the outer check.
                                ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                }
                            }
                        }

                        // AP account names may have up to 159 characters. The prompt flow is the
                        // same as for the vendor, with Ignore cutting the name to 159 characters.
                        if (dt.Columns.Contains("APAccountFullName") && dr["APAccountFullName"].ToString() != string.Empty)
                        {
                            // Example: a 170-character AP account name raises the prompt; a
                            // 159-character one is stored without any question.
                            if (dr["APAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    // The message is built from the untruncated text, so the user
                                    // sees the whole value before choosing.
                                    string strMessage = "This APAccount FullName (" + dr["APAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        // Cancel here also drops the vendor already set on this
                                        // row, since it sits on an entry that is never stored.
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        // No stops the import even though earlier rows may already
                                        // be complete; the caller receives null.
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore path: a 170-character name ends up as its first
                                        // 159 characters.
                                        ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                        if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Substring(0, 159) is reached only for names longer
                                            // than 159 characters, so it always has enough text.
                                            ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        // Abort keeps every character and turns on isIgnoreAll for
                                        // the rest of this call.
                                        isIgnoreAll = true;
                                        ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                        if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // After an Abort on any earlier value, long AP account names
                                    // pass through untouched.
                                    ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                // Names within the limit are stored directly.
                                ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                }
                            }
                        }
                        // TxnDate is tried three ways, in order: DateTime.TryParse with the
                        // current culture, then an exact day/month/year pattern under the
                        // invariant culture, then the user's decision. Both parsed paths store the
                        // date as yyyy-MM-dd.
                        if (dt.Columns.Contains("TxnDate") && dr["TxnDate"].ToString() != string.Empty)
                        {
                            strDate = dr["TxnDate"].ToString();

                            // TryParse uses the thread's current culture. Whether a day-first
                            // string passes here therefore depends on the machine's regional
                            // settings.
                            if (DateTime.TryParse(strDate, out date) == false)
                            {
                                DateTime temp = new DateTime();
                                bool isValid = false;
                                try
                                {

                                    // Fallback for day-first text that the current culture
                                    // rejects. ParseExact throws when the text does not match, and
                                    // the catch below turns that into isValid = false.
                                    temp = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                    isValid = true;
                                }
                                catch
                                {
                                    isValid = false;
                                }

                                // Neither parse worked, so the text is not a date this code
                                // recognises.
                                if (isValid == false)
                                {

                                    // After an earlier Abort, the raw text is stored silently in
                                    // the else branch below.
                                    if (isIgnoreAll == false)
                                    {

                                        string strMessage = "This TxnDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (result.ToString() == "Cancel")
                                        {
                                            // Cancel drops this row together with its unsaved
                                            // entry.
                                            continue;
                                        }
                                        if (result.ToString() == "No")
                                        {
                                            // No returns null for the whole import.
                                            return null;
                                        }
                                        if (result.ToString() == "Ignore")
                                        {
                                            // Ignore keeps the unparsed text as TxnDate, without
                                            // reformatting, so the entry carries whatever the cell
                                            // held.
                                            ItemReceiptQBEntryItem.TxnDate = strDate;
                                        }
                                        if (result.ToString() == "Abort")
                                        {
                                            // Abort keeps the raw text too and stops all further
                                            // prompts in this call.
                                            isIgnoreAll = true;
                                            ItemReceiptQBEntryItem.TxnDate = strDate;
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll set, unparsable dates are stored raw
                                        // without asking.
                                        ItemReceiptQBEntryItem.TxnDate = strDate;

                                    }

                                }
                                else
                                {
                                    // Text parsed by the fallback is rewritten as yyyy-MM-dd, the
                                    // same shape the TryParse path produces.
                                    date = temp;
                                    ItemReceiptQBEntryItem.TxnDate = temp.ToString("yyyy-MM-dd");
                                }

                            }
                            else
                            {


                                // Parses the same text again with Convert.ToDateTime and
                                // DateTime.Parse. Both use the current culture, as TryParse above
                                // did, so text that passed there parses the same way here.
                                date = Convert.ToDateTime(strDate);
                                // The stored form is always four-digit year, two-digit month and
                                // two-digit day, joined by hyphens, whatever the input layout was.
                                ItemReceiptQBEntryItem.TxnDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");
                            }

                        }

                        // RefNumber may have up to 20 characters and is stored as a plain string.
                        // The length stored here also decides how later rows find this entry
                        // through the lookups above.
                        if (dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString() != string.Empty)
                        {
                            // Example: a 24-character RefNumber raises the prompt. Ignore stores
                            // the first 20 characters, so the next row with the same 24 characters
                            // misses on its full text and matches on the 20-character prefix.
                            // Abort stores all 24, so later rows match on the full text.
                            if (dr["RefNumber"].ToString().Length > 20)
                            {
                                if (isIgnoreAll == false)
                                {
                                    // The dialog shows the full RefNumber, not the 20-character
                                    // prefix that Ignore would keep.
                                    string strMessage = "This RefNumber (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        // Cancel leaves no entry for this RefNumber. A later row
                                        // with the same value is then treated as a first row and
                                        // gets its own header prompts.
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Truncated to 20 characters. This is the key that the
                                        // prefix lookup relies on for the following rows.
                                        ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString().Substring(0, 20);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full RefNumber, so later rows match it
                                        // on the full text.
                                        ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    // Once isIgnoreAll is set, long RefNumbers are kept whole with
                                    // no dialog.
                                    ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                                }
                            }
                            else
                            {
                                // RefNumbers of 20 characters or fewer are stored exactly as the
                                // cell holds them.
                                ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                            }
                        }
                        // The header memo may have up to 4095 characters. Ignore keeps the first
                        // 4095.
                        if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                        {
                            // Only memos of 4096 characters or more raise the prompt.
                            if (dr["Memo"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This Memo (" + dr["Memo"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // A 5000-character memo keeps its first 4095 characters
                                        // when the user picks Ignore.
                                        ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString().Substring(0, 4095);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the whole memo, whatever its length.
                                        ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                                    }
                                }
                                else
                                {
                                    // After an Abort, long memos are stored whole without a
                                    // question.
                                    ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                            }
                        }

                        // IsTaxInclude accepts integers and the words true and false. The stored
                        // result switches gross-to-net conversion on or off for every amount and
                        // cost in this row and in later rows with the same RefNumber.
                        if (dt.Columns.Contains("IsTaxInclude"))
                        {

                            // An empty cell, a DBNull or the literal <None> leaves IsTaxIncluded
                            // unset, which keeps gross-to-net conversion off for this entry.
                            if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                            {
                                int test = 0;
                                // Integer text maps by sign: 2 gives "true", while 0 and -1 give
                                // "false". Text such as 1.0 fails this parse and goes on to the
                                // word checks.
                                if (Int32.TryParse(dr["IsTaxInclude"].ToString(), out test))
                                {
                                    // Stores the text "true" or "false", never the number itself,
                                    // so later checks see the same words as for word input.
                                    ItemReceiptQBEntryItem.IsTaxIncluded = Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    string errmMsg = string.Empty;
                                    // Words are compared in lower case, so TRUE and True both
                                    // store "true".
                                    if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                    {
                                        ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                    }
                                    else if (dr["IsTaxInclude"].ToString().ToLower() != "false")
                                    {
                                        // Anything else, such as yes, is flagged for the prompt
                                        // below.
                                        errmMsg = "invalid";
                                    }
                                    else
                                    {
                                        ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                    }

                                    // Only reached for text that is neither an integer nor true or
                                    // false in any letter case.
                                    if (errmMsg != string.Empty)
                                    {
                                        // After an Abort, the invalid text is stored silently in
                                        // the else branch.
                                        if (isIgnoreAll == false)
                                        {
                                            string strMessage = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                            if (result.ToString() == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (result.ToString() == "No")
                                            {
                                                return null;
                                            }
                                            if (result.ToString() == "Ignore")
                                            {
                                                // Ignore stores the text as typed, original case
                                                // kept. The later gross-to-net checks look only for
                                                // "true" or "1", so such a value leaves conversion
                                                // off.
                                                ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                            }
                                            if (result.ToString() == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                // Abort stores the typed text and silences prompts
                                                // from here on.
                                                ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            // After an Abort, invalid IsTaxInclude text is stored
                                            // without a prompt.
                                            ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                    }
                                }

                            }
                        }
                        // The header sales tax code is limited to QBLengthConstants.TAXCODE3
                        // characters. With gross-to-net on, the untruncated cell value also feeds
                        // the tax-rate lookup below.
                        if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            // The limit comes from QBLengthConstants, not from a literal as for
                            // the vendor and account names above.
                            if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore replaces the ref with one built from the first
                                        // QBLengthConstants.TAXCODE3 characters, if the first
                                        // ref's FullName is set.
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Reached only when the code is longer than
                                            // QBLengthConstants.TAXCODE3, so the Substring always
                                            // has enough text.
                                            ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full code and sets isIgnoreAll.
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // After an Abort, an over-length code is stored whole.
                                    ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                }
                            }

                        }
                        // Checked only after the header prompts have run, so the user may answer
                        // several dialogs before this warning ends the import with null. Every
                        // first row reaches this check, so a null value stops the first row that
                        // gets this far.
                        if (defaultSettings == null)
                        {
                            // Logs the text looked up from MessageCodes, then shows the same text
                            // in a warning box before returning.
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("ZaldaBex MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG098"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Returning here also skips the log-folder cleanup, and logDirectory
                            // is left as the caller passed it.
                            return null;
                        }

                        // getTaxRate stays empty unless gross-to-net is on and this row names a
                        // sales tax code. An empty rate leaves every amount below unconverted.
                        string getTaxRate = string.Empty;
                        string getTaxRateFullName = string.Empty;
                        // GrossToNet is compared with the text "1". Any other value, including
                        // "true", leaves amounts as entered apart from formatting.
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                // The code is taken from the row cell, not from SalesTaxCodeRef,
                                // so the lookup uses the untruncated text even when Ignore
                                // shortened the stored ref.
                                string itemST = dr["SalesTaxCodeFullName"].ToString();
                                // Two lookups against the company file named by QBFileName. The
                                // first maps the row's code to a full name, and the second returns
                                // that name's rate as text.
                                getTaxRateFullName = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemST);
                                // The rate text is later passed to Convert.ToDecimal, which throws
                                // FormatException if the text is not a number in the current
                                // culture.
                                getTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, getTaxRateFullName);

                            }
                        }

                        // Exchange rates are only checked for being a decimal number. Valid ones
                        // are reformatted; invalid ones raise a prompt.
                        if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal result = 0;
                            // decimal.TryParse uses the current culture, so the accepted decimal
                            // separator follows the machine settings.
                            if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out result))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult results = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (results.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (results.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (results.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the invalid text as typed.
                                        ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                    if (results.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps it too and ends prompting for this call.
                                        ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    // After an Abort, invalid rates are stored as typed.
                                    ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                            }

                        }
                        // The receipt-level link ID is copied without any check or prompt.
                        if (dt.Columns.Contains("LinkToTxnID") && dr["LinkToTxnID"].ToString() != string.Empty)
                        {
                            string linkToTxnID = dr["LinkToTxnID"].ToString();
                            ItemReceiptQBEntryItem.LinkToTxnID = linkToTxnID;
                        }

                        #region ExpenseLineAdd
                        // One expense line is built from this row's ExpenseLineAdd columns and
                        // kept only if at least one field is set. It joins the new entry right
                        // away, but the entry is stored only at the end of this branch.
                        ExpenseLineAdd PartFill;
                        PartFill = new ExpenseLineAdd();
                        // Expense account names may have up to 159 characters.
                        if (dt.Columns.Contains("ExpenseLineAddAccountFullName") && dr["ExpenseLineAddAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddAccount FullName (" + dr["ExpenseLineAddAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        // Cancel drops the whole row, header included, since the
                                        // entry has not been stored.
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore path: a 180-character account name keeps its
                                        // first 159 characters.
                                        PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                        if (PartFill.AccountRef.FullName == null)
                                        {
                                            PartFill.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Substring(0, 159) only runs for names longer than
                                            // 159 characters.
                                            PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps every character of the account name.
                                        PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                        if (PartFill.AccountRef.FullName == null)
                                        {
                                            PartFill.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // After an Abort, long account names are kept whole.
                                    PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                    if (PartFill.AccountRef.FullName == null)
                                    {
                                        PartFill.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                if (PartFill.AccountRef.FullName == null)
                                {
                                    PartFill.AccountRef.FullName = null;
                                }
                            }
                        }
                        // Expense amounts go through the same decimal check and gross-to-net rule
                        // as the item cost and amount further down.
                        if (dt.Columns.Contains("ExpenseLineAddAmount") && dr["ExpenseLineAddAmount"].ToString() != string.Empty)
                        {
                            decimal ExpenseAmount = 0;
                            // Non-numeric text raises a prompt. A parsed value stays in
                            // ExpenseAmount, which the net calculation starts from.
                            if (!decimal.TryParse(dr["ExpenseLineAddAmount"].ToString(), out ExpenseAmount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddAmount ( " + dr["ExpenseLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    { continue; }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore passes the invalid text on unchanged.
                                        string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                        PartFill.Amount = resExpenseLineAddAmount;


                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                        // Abort does the same and stops further prompts.
                                        PartFill.Amount = resExpenseLineAddAmount;
                                    }
                                }

                                else
                                {
                                    // After an Abort, invalid amounts are stored as typed.
                                    string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                    PartFill.Amount = resExpenseLineAddAmount;
                                }
                            }
                            else
                            {
                                // Gross-to-net needs three things: a GrossToNet setting of "1", a
                                // tax rate found above, and IsTaxIncluded equal to "true" or "1".
                                // The division itself also needs the country to be AU, UK or CA.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    // With no rate, for example when the row has no sales tax
                                    // code, the padded fallback below is used.
                                    if (getTaxRate != string.Empty)
                                    {
                                        // IsTaxIncluded comes from the header of this same row.
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            // Only these two exact strings count; "false", or raw
                                            // text kept after an Ignore, leaves conversion off.
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                // Despite its name, this variable holds the gross
                                                // line amount from the row, not a percentage.
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ExpenseLineAddAmount"].ToString());
                                                // Only AU, UK and CA strip tax here. For any other
                                                // country ExpenseAmount still holds the parsed
                                                // amount, so 12.5 is stored as "12.5", without the
                                                // zero padding.
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // Net = gross / (rate / 100 + 1). With 100 and a
                                                    // rate of 10 this is 100 / 1.1 = 90.9090…, stored as
                                                    // 90.90909 after rounding. A rate of 0 leaves the
                                                    // amount unchanged.
                                                    ExpenseAmount = gSalesTaxPercentage / ((getTaxrate /100) + 1);

                                                }
                                                // Rounded to five decimals with Math.Round's default
                                                // banker's rounding, then converted with
                                                // Convert.ToString, so no padding is added.
                                                PartFill.Amount = Convert.ToString(Math.Round(ExpenseAmount, 5));
                                            }
                                        }
                                    }
                                    // Falls back to the padded format when any gross-to-net
                                    // condition failed and nothing was set above.
                                    if (PartFill.Amount == null)
                                    {
                                        // {0:000000.00} pads to six integer digits and rounds to
                                        // two decimals: 12.5 becomes 000012.50, -12.5 becomes
                                        // -000012.50, and 1234567.891 keeps all its integer digits
                                        // as 1234567.89.
                                        PartFill.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    // The same padded format applies when gross-to-net is off:
                                    // 1234.5 becomes 001234.50.
                                    PartFill.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                                }
                            }
                        }
                        // Expense memos may have up to 4095 characters.
                        if (dt.Columns.Contains("ExpenseLineAddMemo") && dr["ExpenseLineAddMemo"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddMemo"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAdd Memo (" + dr["ExpenseLineAddMemo"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore cuts the memo to its first 4095 characters.
                                        PartFill.Memo = dr["ExpenseLineAddMemo"].ToString().Substring(0, 4095);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the whole memo and silences later prompts.
                                        PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                                }
                            }
                            else
                            {
                                PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                            }
                        }
                        // Expense customer names may have up to 209 characters, more than the 159
                        // allowed for accounts and classes.
                        if (dt.Columns.Contains("ExpenseLineAddCustomerFullName") && dr["ExpenseLineAddCustomerFullName"].ToString() != string.Empty)
                        {
                            // Example: a 210-character customer name raises the prompt, and a
                            // 209-character one does not.
                            if (dr["ExpenseLineAddCustomerFullName"].ToString().Length > 209)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddCustomer FullName (" + dr["ExpenseLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                        if (PartFill.CustomerRef.FullName == null)
                                        {
                                            PartFill.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters.
                                            PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString().Substring(0, 209));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full customer name.
                                        PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                        if (PartFill.CustomerRef.FullName == null)
                                        {
                                            PartFill.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                    if (PartFill.CustomerRef.FullName == null)
                                    {
                                        PartFill.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                if (PartFill.CustomerRef.FullName == null)
                                {
                                    PartFill.CustomerRef.FullName = null;
                                }
                            }
                        }
                        // Expense class names may have up to 159 characters.
                        if (dt.Columns.Contains("ExpenseLineAddClassFullName") && dr["ExpenseLineAddClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddClassFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddClass FullName (" + dr["ExpenseLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                        if (PartFill.ClassRef.FullName == null)
                                        {
                                            PartFill.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters of the class
                                            // name.
                                            PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                        if (PartFill.ClassRef.FullName == null)
                                        {
                                            PartFill.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                    if (PartFill.ClassRef.FullName == null)
                                    {
                                        PartFill.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                if (PartFill.ClassRef.FullName == null)
                                {
                                    PartFill.ClassRef.FullName = null;
                                }
                            }
                        }
                        // The expense sales tax code here uses the literal limit 159, not the
                        // QBLengthConstants.TAXCODE3 applied to the header and item-line codes.
                        if (dt.Columns.Contains("ExpenseLineAddSalesTaxCodeFullName") && dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddSalesTaxCode FullName (" + dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                        if (PartFill.SalesTaxCodeRef.FullName == null)
                                        {
                                            PartFill.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                        if (PartFill.SalesTaxCodeRef.FullName == null)
                                        {
                                            PartFill.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                    if (PartFill.SalesTaxCodeRef.FullName == null)
                                    {
                                        PartFill.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                if (PartFill.SalesTaxCodeRef.FullName == null)
                                {
                                    PartFill.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        // Billable status is matched against the BillableStatus enum names,
                        // ignoring case. A match is stored with the enum's own spelling, and any
                        // other text is stored as typed, with no prompt.
                        if (dt.Columns.Contains("ExpenseLineAddBillableStatus") && dr["ExpenseLineAddBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                // Enum.Parse also accepts numeric text, so "0" becomes the name of
                                // the member whose value is 0, or stays "0" if no member has that
                                // value.
                                PartFill.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ExpenseLineAddBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                // A failed parse falls back to the raw text silently, even while
                                // isIgnoreAll is false.
                                PartFill.BillableStatus = dr["ExpenseLineAddBillableStatus"].ToString();
                            }
                        }
                        // The line is kept only if some field was filled. A row with no expense
                        // columns therefore adds no empty expense line.
                        if (PartFill.AccountRef != null || PartFill.Amount != null || PartFill.BillableStatus != null || PartFill.ClassRef != null || PartFill.CustomerRef != null || PartFill.Memo != null || PartFill.SalesTaxCodeRef != null)
                        {
                            // Added to the entry now, but the entry reaches the collection only at
                            // the end of the branch, so a later Cancel in this row still drops it.
                            ItemReceiptQBEntryItem.ExpenseLineAdd.Add(PartFill);
                        }
                        #endregion

                        #region ItemLineAdd
                        // One item line per row, under the same rules: checked values,
                        // gross-to-net for cost and amount, and kept only if some field was set.
                        ItemLineAdd ItemLineAddItemPart;
                        ItemLineAddItemPart = new ItemLineAdd();
                        // Item names may have up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddItemFullName") && dr["ItemLineAddItemFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddItemFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd ItemFullName (" + dr["ItemLineAddItemFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                        if (ItemLineAddItemPart.ItemRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ItemRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters of the item
                                            // name.
                                            ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                        if (ItemLineAddItemPart.ItemRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                    if (ItemLineAddItemPart.ItemRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ItemRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                if (ItemLineAddItemPart.ItemRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ItemRef.FullName = null;
                                }
                            }
                        }
                        // Inventory site names are limited to QBLengthConstants.MAXLENGTH_31
                        // characters.
                        if (dt.Columns.Contains("ItemLineAddInventorySiteFullName") && dr["ItemLineAddInventorySiteFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddInventorySite FullName (" + dr["ItemLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                        if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters.
                                            ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                        if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                    if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                {
                                    ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        // Item descriptions may have up to 4095 characters.
                        if (dt.Columns.Contains("ItemLineAddDesc") && dr["ItemLineAddDesc"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddDesc"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Desc (" + dr["ItemLineAddDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first 4095 characters of the
                                        // description.
                                        ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString().Substring(0, 4095);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                            }
                        }
                        // Quantity is copied as text, with no numeric check and no prompt.
                        if (dt.Columns.Contains("ItemLineAddQuantity") && dr["ItemLineAddQuantity"].ToString() != string.Empty)
                        {
                            string itemLineAddQuantity = dr["ItemLineAddQuantity"].ToString();
                            ItemLineAddItemPart.Quantity = itemLineAddQuantity;
                        }
                        // Unit of measure is limited to QBLengthConstants.MAXLENGTH_31 characters
                        // and stored as a plain string, not a ref.
                        if (dt.Columns.Contains("ItemLineAddUnitOfMeasure") && dr["ItemLineAddUnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd UnitOfMeasure (" + dr["ItemLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first QBLengthConstants.MAXLENGTH_31
                                        // characters.
                                        ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        // Item cost follows the expense-amount rules: a numeric check, then either
                        // gross-to-net or padded formatting.
                        if (dt.Columns.Contains("ItemLineAddCost") && dr["ItemLineAddCost"].ToString() != string.Empty)
                        {
                            decimal Amount = new decimal(0);
                            // The parsed value is held in Amount, which is the starting point of
                            // the net calculation.
                            if (!decimal.TryParse(dr["ItemLineAddCost"].ToString(), out Amount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddCost ( " + dr["ItemLineAddCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                        ItemLineAddItemPart.Cost = itemLineAddCost;
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                        ItemLineAddItemPart.Cost = itemLineAddCost;
                                    }
                                }
                                else
                                {
                                    string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                    ItemLineAddItemPart.Cost = itemLineAddCost;
                                }
                            }
                            else
                            {
                                // Cost is converted only under the same conditions as the expense
                                // amount: GrossToNet "1", a rate, and a tax-included header.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                // Holds the gross cost read from the row.
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddCost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA" )
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // For a cost of 57.5 at a rate of 15: 57.5 / 1.15
                                                    // gives a net cost of 50.
                                                    Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                                }
                                                // Stored with Convert.ToString, so the text has no
                                                // padding.
                                                ItemLineAddItemPart.Cost = Convert.ToString(Math.Round(Amount, 5));
                                            }
                                        }
                                    }
                                    // Still null when a gross-to-net condition failed, so the
                                    // padded format is used.
                                    if (ItemLineAddItemPart.Cost == null)
                                    {
                                        // Padded fallback: 7 becomes 000007.00.
                                        ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                                }
                            }
                        }
                        // ItemLineAddAmount is written to Amount, so any Cost set from
                        // ItemLineAddCost is kept.
                        if (dt.Columns.Contains("ItemLineAddAmount") && dr["ItemLineAddAmount"].ToString() != string.Empty)
                        {
                            // A fresh local for this block. It receives the parsed
                            // ItemLineAddAmount, independent of the cost parsed above.
                            decimal Amount = new decimal(0);
                            // Invalid amounts raise a prompt with the same four answers as
                            // elsewhere.
                            if (!decimal.TryParse(dr["ItemLineAddAmount"].ToString(), out Amount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddAmount ( " + dr["ItemLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                        ItemLineAddItemPart.Amount = itemLineAddCost;
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                        ItemLineAddItemPart.Amount = itemLineAddCost;
                                    }
                                }
                                else
                                {
                                    string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                    ItemLineAddItemPart.Amount = itemLineAddCost;
                                }
                            }
                            else
                            {
                                // The amount is converted under the same conditions as the cost
                                // above.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // Same net division as for cost: an amount of 220 at
                                                    // a rate of 10 gives 200.
                                                    Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                                }
                                                // Rounded to five decimals and stored without
                                                // padding.
                                                ItemLineAddItemPart.Amount = Convert.ToString(Math.Round(Amount, 5));
                                            }
                                        }
                                    }
                                    if (ItemLineAddItemPart.Amount == null)
                                    {
                                        // Padded fallback when no conversion applied.
                                        ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    // With gross-to-net off, 99.999 becomes 000100.00 after
                                    // rounding to two decimals.
                                    ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                                }
                            }
                        }
                        // Item-line customer names may have up to 209 characters.
                        if (dt.Columns.Contains("ItemLineAddCustomerFullName") && dr["ItemLineAddCustomerFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddCustomerFullName"].ToString().Length > 209)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Customer FullName (" + dr["ItemLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                        if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters.
                                            ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString().Substring(0, 209));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                        if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                    if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                {
                                    ItemLineAddItemPart.CustomerRef.FullName = null;
                                }
                            }
                        }
                        // Item-line class names may have up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddClassFullName") && dr["ItemLineAddClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddClassFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Class FullName (" + dr["ItemLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                        if (ItemLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                        if (ItemLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                    if (ItemLineAddItemPart.ClassRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                if (ItemLineAddItemPart.ClassRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ClassRef.FullName = null;
                                }
                            }
                        }
                        // Item-line sales tax codes are limited to QBLengthConstants.TAXCODE3
                        // characters, the same limit as the header code.
                        if (dt.Columns.Contains("ItemLineAddSalesTaxCodeFullName") && dr["ItemLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd SalesTaxCode FullName (" + dr["ItemLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first QBLengthConstants.TAXCODE3
                                            // characters.
                                            ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                    if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        // Billable status is parsed as on the expense line: a case-insensitive
                        // enum match, otherwise the raw text, with no prompt.
                        if (dt.Columns.Contains("ItemLineAddBillableStatus") && dr["ItemLineAddBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                // A successful parse stores the enum member's spelling, not the
                                // spelling typed in the cell.
                                ItemLineAddItemPart.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ItemLineAddBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                ItemLineAddItemPart.BillableStatus = dr["ItemLineAddBillableStatus"].ToString();
                            }
                        }
                        // Override account names may have up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddOverrideItemAccountFullName") && dr["ItemLineAddOverrideItemAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddOverrideItemAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd OverrideItemAccount FullName (" + dr["ItemLineAddOverrideItemAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                        if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                        if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                    if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                }
                            }
                        }
                        // A transaction ID on its own makes a link with an empty line ID.
                        if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") && dr["ItemLineAddLinkToTxnTxnID"].ToString() != string.Empty)
                        {
                            ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dr["ItemLineAddLinkToTxnTxnID"].ToString(), string.Empty);
                        }
                        // When both link columns are filled, this replaces the LinkToTxn built
                        // above with one holding both the transaction ID and the line ID.
                        if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnLineID") && dr["ItemLineAddLinkToTxnTxnLineID"].ToString() != string.Empty)
                        {
                            // When the TxnID column is absent, the link gets an empty transaction
                            // ID and only the line ID.
                            ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") ? dr["ItemLineAddLinkToTxnTxnID"].ToString() : string.Empty, dr["ItemLineAddLinkToTxnTxnLineID"].ToString());
                        }
                        // Every field is listed, so a row holding only a link or only a quantity
                        // still yields an item line.
                        if (ItemLineAddItemPart.Amount != null || ItemLineAddItemPart.BillableStatus != null ||
                            ItemLineAddItemPart.ClassRef != null || ItemLineAddItemPart.Cost != null ||
                            ItemLineAddItemPart.CustomerRef != null || ItemLineAddItemPart.Desc != null ||
                            ItemLineAddItemPart.InventorySiteRef != null || ItemLineAddItemPart.ItemRef != null ||
                            ItemLineAddItemPart.LinkToTxn != null || ItemLineAddItemPart.OverrideItemAccountRef != null ||
                            ItemLineAddItemPart.Quantity != null || ItemLineAddItemPart.SalesTaxCodeRef != null || ItemLineAddItemPart.UnitOfMeasure != null)
                        {
                            // Joins the unsaved entry. A Cancel in the group-line checks below
                            // still drops it together with the whole row.
                            ItemReceiptQBEntryItem.ItemLineAdd.Add(ItemLineAddItemPart);
                        }
                        #endregion

                        #region ItemGroupLineAdd
                        // Group lines take a group name, a quantity, a unit of measure and a site.
                        // None of these fields goes through gross-to-net.
                        ItemGroupLineAdd ItemGroupLineAddItemGroup;
                        ItemGroupLineAddItemGroup = new ItemGroupLineAdd();
                        // Group names are limited to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemGroupLineAddItemGroupFullName") && dr["ItemGroupLineAddItemGroupFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddItemGroupFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd ItemGroup FullName (" + dr["ItemGroupLineAddItemGroupFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters of the
                                            // group name.
                                            ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                }
                            }
                        }
                        // Group quantity is copied as text, with no check.
                        if (dt.Columns.Contains("ItemGroupLineAddQuantity") && dr["ItemGroupLineAddQuantity"].ToString() != string.Empty)
                        {
                            string itemGroupLineAddQuantity = dr["ItemGroupLineAddQuantity"].ToString();
                            ItemGroupLineAddItemGroup.Quantity = itemGroupLineAddQuantity;
                        }
                        // Group unit of measure is limited to QBLengthConstants.MAXLENGTH_31
                        // characters.
                        if (dt.Columns.Contains("ItemGroupLineAddUnitOfMeasure") && dr["ItemGroupLineAddUnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd UnitOfMeasure (" + dr["ItemGroupLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first QBLengthConstants.MAXLENGTH_31
                                        // characters.
                                        ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        // Group inventory site names are limited to QBLengthConstants.MAXLENGTH_31
                        // characters.
                        if (dt.Columns.Contains("ItemGroupLineAddInventorySiteFullName") && dr["ItemGroupLineAddInventorySiteFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd InventorySite FullName (" + dr["ItemGroupLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters.
                                            ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        // The group line is kept only if one of its four fields is set.
                        if (ItemGroupLineAddItemGroup.InventorySiteRef != null || ItemGroupLineAddItemGroup.ItemGroupRef != null ||
                            ItemGroupLineAddItemGroup.Quantity != null || ItemGroupLineAddItemGroup.UnitOfMeasure != null)
                        {
                            // The last line is attached; all checks on this row have now passed.
                            ItemReceiptQBEntryItem.ItemGroupLineAdd.Add(ItemGroupLineAddItemGroup);
                        }
                        #endregion

                        // The entry is stored only after every check on its first row has passed,
                        // so a Cancel never leaves a half-built entry in the collection.
                        ItemReceiptQBEntryCollections.Add(ItemReceiptQBEntryItem);
                    }
                    else
                    {
                        // Later row of a RefNumber already in the collection. Header columns such
                        // as vendor, date, memo, exchange rate and IsTaxInclude are not read here,
                        // only line columns. The settings check is repeated because this path
                        // skips the one above.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("ZaldaBex MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG098"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        // The rate is read from this row's SalesTaxCodeFullName, while
                        // IsTaxIncluded still comes from the group's first row. If this row leaves
                        // the column blank, the receipt's header sales tax code is used.
                        string getTaxRate = string.Empty;
                        string getTaxRateFullName = string.Empty;
                        // Gross-to-net again needs GrossToNet to be "1", as on the first row.
                        if (defaultSettings.GrossToNet == "1")
                        {
                            string itemST = string.Empty;
                            // The row's own code is preferred, even when it differs from the code
                            // stored on the entry.
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                itemST = dr["SalesTaxCodeFullName"].ToString();
                            }
                            else if (ItemReceiptQBEntryItem.SalesTaxCodeRef != null && !string.IsNullOrEmpty(ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName))
                            {
                                // The fallback reads the stored header ref, which an Ignore answer
                                // may have cut to QBLengthConstants.TAXCODE3 characters. The first
                                // row's lookup used the untruncated cell instead.
                                itemST = ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName;
                            }
                            // With neither code available, getTaxRate stays empty and this row's
                            // amounts are only formatted.
                            if (itemST != string.Empty)
                            {
                                // Same two lookups as on the first row, against the company file
                                // named by QBFileName.
                                getTaxRateFullName = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemST);
                                getTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, getTaxRateFullName);

                            }
                        }
                        #region AddExpense

                        // Lines here go into an entry that is already in the collection, so they
                        // join it only at the end of the row. A Cancel at any prompt on this row
                        // skips the whole row.
                        ExpenseLineAdd ExpenseLineAddItemPart;
                        ExpenseLineAddItemPart = new ExpenseLineAdd();
                        // Expense account names follow the first-row rules: up to 159 characters.
                        if (dt.Columns.Contains("ExpenseLineAddAccountFullName") && dr["ExpenseLineAddAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddAccount FullName (" + dr["ExpenseLineAddAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        // Cancel leaves the existing entry unchanged, since
                                        // nothing from this row has been attached to it yet.
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        // No returns null, discarding the whole collection,
                                        // including entries finished from earlier rows.
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ExpenseLineAddItemPart.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                        if (ExpenseLineAddItemPart.AccountRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ExpenseLineAddItemPart.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full name and stops all later prompts.
                                        ExpenseLineAddItemPart.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                        if (ExpenseLineAddItemPart.AccountRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                    if (ExpenseLineAddItemPart.AccountRef.FullName == null)
                                    {
                                        ExpenseLineAddItemPart.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ExpenseLineAddItemPart.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                if (ExpenseLineAddItemPart.AccountRef.FullName == null)
                                {
                                    ExpenseLineAddItemPart.AccountRef.FullName = null;
                                }
                            }
                        }
                        // Expense amounts here are converted with the rate found for this row and
                        // the IsTaxIncluded value stored from the first row.
                        if (dt.Columns.Contains("ExpenseLineAddAmount") && dr["ExpenseLineAddAmount"].ToString() != string.Empty)
                        {
                            decimal ExpenseAmount = new decimal(0);
                            // A parsed value lands in ExpenseAmount, which the division below
                            // starts from.
                            if (!decimal.TryParse(dr["ExpenseLineAddAmount"].ToString(), out ExpenseAmount))
                            {

                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddAmount ( " + dr["ExpenseLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                        ExpenseLineAddItemPart.Amount = resExpenseLineAddAmount;


                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                        ExpenseLineAddItemPart.Amount = resExpenseLineAddAmount;
                                    }
                                }

                                else
                                {
                                    string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                    ExpenseLineAddItemPart.Amount = resExpenseLineAddAmount;
                                }
                            }
                            else
                            {
                                // The conditions are the same as on the first row, but the rate
                                // may come from a different tax code.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty)
                                    {
                                        // IsTaxIncluded is read from the existing entry, so a
                                        // different IsTaxInclude value on this row has no effect.
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ExpenseLineAddAmount"].ToString());
                                                // Countries other than AU, UK and CA keep the parsed
                                                // amount, rounded to five places.
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // Example: 330 at a rate of 10 gives 300.
                                                    ExpenseAmount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                                }
                                                // Stored without padding after rounding to five
                                                // decimals.
                                                ExpenseLineAddItemPart.Amount = Convert.ToString(Math.Round(ExpenseAmount, 5));
                                            }
                                        }
                                    }
                                    // Null here means no conversion applied, so the padded format
                                    // follows.
                                    if (ExpenseLineAddItemPart.Amount == null)
                                    {
                                        // Padded fallback: 0.5 becomes 000000.50.
                                        ExpenseLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                                }
                            }
                        }
                        // Expense memo, up to 4095 characters.
                        if (dt.Columns.Contains("ExpenseLineAddMemo") && dr["ExpenseLineAddMemo"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddMemo"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAdd Memo (" + dr["ExpenseLineAddMemo"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first 4095 characters.
                                        ExpenseLineAddItemPart.Memo = dr["ExpenseLineAddMemo"].ToString().Substring(0, 4095);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ExpenseLineAddItemPart.Memo = dr["ExpenseLineAddMemo"].ToString();
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.Memo = dr["ExpenseLineAddMemo"].ToString();
                                }
                            }
                            else
                            {
                                ExpenseLineAddItemPart.Memo = dr["ExpenseLineAddMemo"].ToString();
                            }
                        }
                        // Expense customer, up to 209 characters.
                        if (dt.Columns.Contains("ExpenseLineAddCustomerFullName") && dr["ExpenseLineAddCustomerFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddCustomerFullName"].ToString().Length > 209)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddCustomer FullName (" + dr["ExpenseLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ExpenseLineAddItemPart.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                        if (ExpenseLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters.
                                            ExpenseLineAddItemPart.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString().Substring(0, 209));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ExpenseLineAddItemPart.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                        if (ExpenseLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                    if (ExpenseLineAddItemPart.CustomerRef.FullName == null)
                                    {
                                        ExpenseLineAddItemPart.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ExpenseLineAddItemPart.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                if (ExpenseLineAddItemPart.CustomerRef.FullName == null)
                                {
                                    ExpenseLineAddItemPart.CustomerRef.FullName = null;
                                }
                            }
                        }
                        // Expense class, up to 159 characters.
                        if (dt.Columns.Contains("ExpenseLineAddClassFullName") && dr["ExpenseLineAddClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddClassFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddClass FullName (" + dr["ExpenseLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ExpenseLineAddItemPart.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                        if (ExpenseLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ExpenseLineAddItemPart.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ExpenseLineAddItemPart.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                        if (ExpenseLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                    if (ExpenseLineAddItemPart.ClassRef.FullName == null)
                                    {
                                        ExpenseLineAddItemPart.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ExpenseLineAddItemPart.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                if (ExpenseLineAddItemPart.ClassRef.FullName == null)
                                {
                                    ExpenseLineAddItemPart.ClassRef.FullName = null;
                                }
                            }
                        }
                        // Expense sales tax code, with the literal limit of 159 as on the first
                        // row.
                        if (dt.Columns.Contains("ExpenseLineAddSalesTaxCodeFullName") && dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ExpenseLineAddSalesTaxCode FullName (" + dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ExpenseLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                        if (ExpenseLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ExpenseLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ExpenseLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                        if (ExpenseLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ExpenseLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ExpenseLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                    if (ExpenseLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                    {
                                        ExpenseLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ExpenseLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                if (ExpenseLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                {
                                    ExpenseLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        // Billable status is parsed without a prompt; unknown text is kept as
                        // typed.
                        if (dt.Columns.Contains("ExpenseLineAddBillableStatus") && dr["ExpenseLineAddBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                // Case-insensitive match against BillableStatus; the stored text
                                // is the member name.
                                ExpenseLineAddItemPart.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ExpenseLineAddBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                ExpenseLineAddItemPart.BillableStatus = dr["ExpenseLineAddBillableStatus"].ToString();
                            }
                        }
                        #endregion

                        #region ItemLineAdd
                        // Item line for this later row. It is attached only at the end of the
                        // branch, after every check has passed.
                        ItemLineAdd ItemLineAddItemPart;
                        ItemLineAddItemPart = new ItemLineAdd();
                        // Item name, up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddItemFullName") && dr["ItemLineAddItemFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddItemFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd ItemFullName (" + dr["ItemLineAddItemFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                        if (ItemLineAddItemPart.ItemRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ItemRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                        if (ItemLineAddItemPart.ItemRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                    if (ItemLineAddItemPart.ItemRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ItemRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                if (ItemLineAddItemPart.ItemRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ItemRef.FullName = null;
                                }
                            }
                        }
                        // Inventory site, up to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemLineAddInventorySiteFullName") && dr["ItemLineAddInventorySiteFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddInventorySite FullName (" + dr["ItemLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                        if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters.
                                            ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                        if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                    if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                {
                                    ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        // Description, up to 4095 characters.
                        if (dt.Columns.Contains("ItemLineAddDesc") && dr["ItemLineAddDesc"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddDesc"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Desc (" + dr["ItemLineAddDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first 4095 characters.
                                        ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString().Substring(0, 4095);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                            }
                        }
                        // Quantity is copied unchecked, as on the first row.
                        if (dt.Columns.Contains("ItemLineAddQuantity") && dr["ItemLineAddQuantity"].ToString() != string.Empty)
                        {
                            string itemLineAddQuantity = dr["ItemLineAddQuantity"].ToString();
                            ItemLineAddItemPart.Quantity = itemLineAddQuantity;
                        }
                        // Unit of measure, up to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemLineAddUnitOfMeasure") && dr["ItemLineAddUnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd UnitOfMeasure (" + dr["ItemLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first QBLengthConstants.MAXLENGTH_31
                                        // characters.
                                        ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        // Cost is checked and converted as on the first row, but with this row's
                        // rate.
                        if (dt.Columns.Contains("ItemLineAddCost") && dr["ItemLineAddCost"].ToString() != string.Empty)
                        {
                            decimal Amount = new decimal(0);
                            // The parsed cost is kept in Amount for the net division.
                            if (!decimal.TryParse(dr["ItemLineAddCost"].ToString(), out Amount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddCost ( " + dr["ItemLineAddCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                        ItemLineAddItemPart.Cost = itemLineAddCost;
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                        ItemLineAddItemPart.Cost = itemLineAddCost;
                                    }
                                }
                                else
                                {
                                    string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                    ItemLineAddItemPart.Cost = itemLineAddCost;
                                }
                            }
                            else
                            {
                                // Conversion again needs GrossToNet "1", a rate and a tax-included
                                // entry header.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddCost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // Net cost from this row's rate: 23 at a rate of 15
                                                    // gives 20.
                                                    Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                                }
                                                // Rounded to five places, with no padding.
                                                ItemLineAddItemPart.Cost = Convert.ToString(Math.Round(Amount, 5));
                                            }
                                        }
                                    }
                                    if (ItemLineAddItemPart.Cost == null)
                                    {
                                        // Padded fallback when a condition failed.
                                        ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                                    }
                                }
                                else
                                {
                                    // With gross-to-net off, costs always take the padded
                                    // two-decimal form.
                                    ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                                }
                            }
                        }
                        // Here ItemLineAddAmount fills Amount, so any Cost
                        // taken from ItemLineAddCost is kept.
                        if (dt.Columns.Contains("ItemLineAddAmount") && dr["ItemLineAddAmount"].ToString() != string.Empty)
                        {
                            // Amount is checked and converted independently of the cost above.
                            decimal Amount = new decimal(0);
                            if (!decimal.TryParse(dr["ItemLineAddAmount"].ToString(), out Amount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAddAmount ( " + dr["ItemLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                        ItemLineAddItemPart.Amount = itemLineAddCost;
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                        ItemLineAddItemPart.Amount = itemLineAddCost;
                                    }
                                }
                                else
                                {
                                    string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                    ItemLineAddItemPart.Amount = itemLineAddCost;
                                }
                            }
                            else
                            {
                                // Same conditions as for the cost.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (getTaxRate != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                        {
                                            if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                            {
                                                decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddAmount"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                    // Example: 105 at a rate of 5 gives 100.
                                                    Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                                }
                                                ItemLineAddItemPart.Amount = Convert.ToString(Math.Round(Amount, 5));
                                            }
                                        }
                                    }
                                    if (ItemLineAddItemPart.Amount == null)
                                    {
                                        // Padded fallback when nothing was converted.
                                        ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                                }
                            }
                        }
                        // Customer, up to 209 characters.
                        if (dt.Columns.Contains("ItemLineAddCustomerFullName") && dr["ItemLineAddCustomerFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddCustomerFullName"].ToString().Length > 209)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Customer FullName (" + dr["ItemLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                        if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters.
                                            ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString().Substring(0, 209));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                        if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.CustomerRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                    if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                {
                                    ItemLineAddItemPart.CustomerRef.FullName = null;
                                }
                            }
                        }
                        // Class, up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddClassFullName") && dr["ItemLineAddClassFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddClassFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd Class FullName (" + dr["ItemLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                        if (ItemLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ClassRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                        if (ItemLineAddItemPart.ClassRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.ClassRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                    if (ItemLineAddItemPart.ClassRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                if (ItemLineAddItemPart.ClassRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ClassRef.FullName = null;
                                }
                            }
                        }
                        // Sales tax code, up to QBLengthConstants.TAXCODE3 characters.
                        if (dt.Columns.Contains("ItemLineAddSalesTaxCodeFullName") && dr["ItemLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd SalesTaxCode FullName (" + dr["ItemLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first QBLengthConstants.TAXCODE3
                                            // characters.
                                            ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                        if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                    if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        // Billable status, parsed without a prompt.
                        if (dt.Columns.Contains("ItemLineAddBillableStatus") && dr["ItemLineAddBillableStatus"].ToString() != string.Empty)
                        {
                            try
                            {
                                ItemLineAddItemPart.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ItemLineAddBillableStatus"].ToString(), true));
                            }
                            catch
                            {
                                ItemLineAddItemPart.BillableStatus = dr["ItemLineAddBillableStatus"].ToString();
                            }
                        }
                        // Override account, up to 159 characters.
                        if (dt.Columns.Contains("ItemLineAddOverrideItemAccountFullName") && dr["ItemLineAddOverrideItemAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemLineAddOverrideItemAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemLineAdd OverrideItemAccount FullName (" + dr["ItemLineAddOverrideItemAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                        if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                        if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                        {
                                            ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                    if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                }
                            }
                        }
                        // A transaction ID alone gives a link with an empty line ID.
                        if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") && dr["ItemLineAddLinkToTxnTxnID"].ToString() != string.Empty)
                        {
                            ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dr["ItemLineAddLinkToTxnTxnID"].ToString(), string.Empty);
                        }
                        // When both link columns are filled, both IDs are kept.
                        if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnLineID") && dr["ItemLineAddLinkToTxnTxnLineID"].ToString() != string.Empty)
                        {
                            // When the TxnID column is missing, an empty transaction ID is paired
                            // with the line ID.
                            ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") ? dr["ItemLineAddLinkToTxnTxnID"].ToString() : string.Empty, dr["ItemLineAddLinkToTxnTxnLineID"].ToString());
                        }
                        #endregion

                        #region ItemGroupLineAdd
                        // Group line for this later row, attached after all checks.
                        ItemGroupLineAdd ItemGroupLineAddItemGroup;
                        ItemGroupLineAddItemGroup = new ItemGroupLineAdd();
                        // Group name, up to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemGroupLineAddItemGroupFullName") && dr["ItemGroupLineAddItemGroupFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddItemGroupFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd ItemGroup FullName (" + dr["ItemGroupLineAddItemGroupFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters.
                                            ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                }
                            }
                        }
                        // Group quantity is copied as text.
                        if (dt.Columns.Contains("ItemGroupLineAddQuantity") && dr["ItemGroupLineAddQuantity"].ToString() != string.Empty)
                        {
                            string itemGroupLineAddQuantity = dr["ItemGroupLineAddQuantity"].ToString();
                            ItemGroupLineAddItemGroup.Quantity = itemGroupLineAddQuantity;
                        }
                        // Group unit of measure, up to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemGroupLineAddUnitOfMeasure") && dr["ItemGroupLineAddUnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd UnitOfMeasure (" + dr["ItemGroupLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the first QBLengthConstants.MAXLENGTH_31
                                        // characters.
                                        ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        // Group inventory site, up to QBLengthConstants.MAXLENGTH_31 characters.
                        if (dt.Columns.Contains("ItemGroupLineAddInventorySiteFullName") && dr["ItemGroupLineAddInventorySiteFullName"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessage = "This ItemGroupLineAdd InventorySite FullName (" + dr["ItemGroupLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first
                                            // QBLengthConstants.MAXLENGTH_31 characters.
                                            ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                        if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                        {
                                            ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        // The receipt is already in the collection, so the row's lines join it
                        // only here, once no value of the row was cancelled.
                        if (ExpenseLineAddItemPart.AccountRef != null ||
                            ExpenseLineAddItemPart.Amount != null || ExpenseLineAddItemPart.BillableStatus != null ||
                            ExpenseLineAddItemPart.ClassRef != null || ExpenseLineAddItemPart.CustomerRef != null ||
                            ExpenseLineAddItemPart.Memo != null || ExpenseLineAddItemPart.SalesTaxCodeRef != null)
                        {
                            // Each line kind is attached only when at least one of its fields was
                            // set. A row with only item columns therefore adds just an item line
                            // to the entry.
                            ItemReceiptQBEntryItem.ExpenseLineAdd.Add(ExpenseLineAddItemPart);
                        }
                        if (ItemLineAddItemPart.Amount != null || ItemLineAddItemPart.BillableStatus != null ||
                            ItemLineAddItemPart.ClassRef != null || ItemLineAddItemPart.Cost != null ||
                            ItemLineAddItemPart.CustomerRef != null || ItemLineAddItemPart.Desc != null ||
                            ItemLineAddItemPart.InventorySiteRef != null || ItemLineAddItemPart.ItemRef != null ||
                            ItemLineAddItemPart.LinkToTxn != null || ItemLineAddItemPart.OverrideItemAccountRef != null ||
                            ItemLineAddItemPart.Quantity != null || ItemLineAddItemPart.SalesTaxCodeRef != null || ItemLineAddItemPart.UnitOfMeasure != null)
                        {
                            // The item line is kept under the same non-empty test as on the first
                            // row.
                            ItemReceiptQBEntryItem.ItemLineAdd.Add(ItemLineAddItemPart);
                        }
                        if (ItemGroupLineAddItemGroup.InventorySiteRef != null || ItemGroupLineAddItemGroup.ItemGroupRef != null ||
                            ItemGroupLineAddItemGroup.Quantity != null || ItemGroupLineAddItemGroup.UnitOfMeasure != null)
                        {
                            // The group line is kept if any of its four fields is set.
                            ItemReceiptQBEntryItem.ItemGroupLineAdd.Add(ItemGroupLineAddItemGroup);
                        }
                        #endregion
                    }

                }
                else
                {
                    // Without a RefNumber column no rows are merged. Every row that is not fully
                    // null becomes its own entry, with its own header and at most one line of each
                    // kind.
                    ItemReceiptQBEntry ItemReceiptQBEntryItem = new ItemReceiptQBEntry();

                    // Vendor, up to 41 characters, with the same prompt flow as on the grouped
                    // path.
                    if (dt.Columns.Contains("VendorFullName") && dr["VendorFullName"].ToString() != string.Empty)
                    {
                        // Example: a 50-character vendor name raises the prompt; Ignore keeps 41
                        // characters and Abort keeps all 50.
                        if (dr["VendorFullName"].ToString().Length > 41)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Vendor FullName (" + dr["VendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                // Cancel drops this row's entry entirely, since it is stored only
                                // at the end.
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    // No returns null and discards every entry built so far.
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first 41 characters.
                                        ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString().Substring(0, 41));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    // Abort keeps the full name and silences later prompts.
                                    isIgnoreAll = true;
                                    ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                // After an Abort, long vendor names are stored whole.
                                ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.VendorRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemReceiptQBEntryItem.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                            if (ItemReceiptQBEntryItem.VendorRef.FullName == null)
                            {
                                ItemReceiptQBEntryItem.VendorRef.FullName = null;
                            }
                        }
                    }

                    // AP account, up to 159 characters.
                    if (dt.Columns.Contains("APAccountFullName") && dr["APAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["APAccountFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This APAccount FullName (" + dr["APAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first 159 characters.
                                        ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemReceiptQBEntryItem.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                            if (ItemReceiptQBEntryItem.APAccountRef.FullName == null)
                            {
                                ItemReceiptQBEntryItem.APAccountRef.FullName = null;
                            }
                        }
                    }
                    // TxnDate is tried as on the grouped path: the current culture first, then the
                    // exact day-first pattern, then a prompt.
                    if (dt.Columns.Contains("TxnDate") && dr["TxnDate"].ToString() != string.Empty)
                    {
                        strDate = dr["TxnDate"].ToString();

                        // Success here depends on the machine's regional settings.
                        if (DateTime.TryParse(strDate, out date) == false)
                        {
                            DateTime temp = new DateTime();
                            bool isValid = false;
                            try
                            {

                                // ParseExact throws on a mismatch, and the catch records that as
                                // invalid.
                                temp = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                isValid = true;
                            }
                            catch
                            {
                                isValid = false;
                            }

                            if (isValid == false)
                            {

                                if (isIgnoreAll == false)
                                {

                                    string strMessage = "This TxnDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (result.ToString() == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (result.ToString() == "No")
                                    {
                                        return null;
                                    }
                                    if (result.ToString() == "Ignore")
                                    {
                                        // Ignore keeps the unparsed text.
                                        ItemReceiptQBEntryItem.TxnDate = strDate;
                                    }
                                    if (result.ToString() == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemReceiptQBEntryItem.TxnDate = strDate;
                                    }
                                }
                                else
                                {
                                    ItemReceiptQBEntryItem.TxnDate = strDate;

                                }

                            }
                            else
                            {
                                date = temp;
                                // A successful fallback parse is stored as yyyy-MM-dd.
                                ItemReceiptQBEntryItem.TxnDate = temp.ToString("yyyy-MM-dd");
                            }

                        }
                        else
                        {


                            // Parses again with the current culture and stores the result as
                            // yyyy-MM-dd.
                            date = Convert.ToDateTime(strDate);
                            ItemReceiptQBEntryItem.TxnDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");
                        }

                    }

                    // RefNumber, up to 20 characters. Without the column this block never runs, so
                    // it only guards against a column that is present in the checks but not in the
                    // lookups.
                    if (dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString() != string.Empty)
                    {
                        // Example: a 22-character RefNumber raises the prompt; Ignore keeps 20
                        // characters.
                        if (dr["RefNumber"].ToString().Length > 20)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This RefNumber (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    // Ignore keeps the first 20 characters.
                                    ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString().Substring(0, 20);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    // Abort keeps the whole RefNumber.
                                    ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                            }
                        }
                        else
                        {
                            ItemReceiptQBEntryItem.RefNumber = dr["RefNumber"].ToString();
                        }
                    }
                    // Memo, up to 4095 characters.
                    if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                    {
                        if (dr["Memo"].ToString().Length > 4095)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Memo (" + dr["Memo"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    // Ignore keeps the first 4095 characters.
                                    ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString().Substring(0, 4095);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                            }
                        }
                        else
                        {
                            ItemReceiptQBEntryItem.Memo = dr["Memo"].ToString();
                        }
                    }

                    // IsTaxInclude is handled as on the grouped path: integers by sign, true or
                    // false in any letter case, anything else prompts.
                    if (dt.Columns.Contains("IsTaxInclude"))
                    {

                        // Empty, DBNull or <None> leaves IsTaxIncluded unset, which keeps
                        // conversion off for this row.
                        if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                        {
                            int test = 0;
                            if (Int32.TryParse(dr["IsTaxInclude"].ToString(), out test))
                            {
                                // Example: 1 stores "true" and 0 stores "false".
                                ItemReceiptQBEntryItem.IsTaxIncluded = Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string errmMsg = string.Empty;
                                // Lower-case comparison, so FALSE stores "false".
                                if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                {
                                    ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else if (dr["IsTaxInclude"].ToString().ToLower() != "false")
                                {
                                    errmMsg = "invalid";
                                }
                                else
                                {
                                    ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }

                                if (errmMsg != string.Empty)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessage = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (result.ToString() == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (result.ToString() == "No")
                                        {
                                            return null;
                                        }
                                        if (result.ToString() == "Ignore")
                                        {
                                            // Ignore stores the invalid text as typed; it never
                                            // matches the tax-included test below.
                                            ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                        if (result.ToString() == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        ItemReceiptQBEntryItem.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                    }
                                }
                            }

                        }
                    }
                    // Header sales tax code, up to QBLengthConstants.TAXCODE3 characters.
                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first QBLengthConstants.TAXCODE3
                                        // characters.
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemReceiptQBEntryItem.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                            if (ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName == null)
                            {
                                ItemReceiptQBEntryItem.SalesTaxCodeRef.FullName = null;
                            }
                        }

                    }
                    // Null settings stop the import here, after the header prompts of this row
                    // have been answered.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("ZaldaBex MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG098"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }

                    // Each row looks up its own rate, since rows are never merged on this path.
                    string getTaxRate = string.Empty;
                    string getTaxRateFullName = string.Empty;
                    // Gross-to-net is active only when GrossToNet equals "1".
                    if (defaultSettings.GrossToNet == "1")
                    {
                        if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            // The untruncated cell text is used for the lookup.
                            string itemST = dr["SalesTaxCodeFullName"].ToString();
                            getTaxRateFullName = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemST);
                            getTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, getTaxRateFullName);

                        }
                    }

                    // Exchange rate: checked for being a decimal, then reformatted.
                    if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                    {
                        decimal result = 0;
                        if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out result))
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult results = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (results.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (results.ToString() == "No")
                                {
                                    return null;
                                }
                                if (results.ToString() == "Ignore")
                                {
                                    ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                                if (results.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                ItemReceiptQBEntryItem.ExchangeRate = dr["ExchangeRate"].ToString();
                            }
                        }
                        else
                        {
                            // Example: 2 becomes 00000002.000000.
                            ItemReceiptQBEntryItem.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                        }

                    }
                    // Link ID copied without checks.
                    if (dt.Columns.Contains("LinkToTxnID") && dr["LinkToTxnID"].ToString() != string.Empty)
                    {
                        string linkToTxnID = dr["LinkToTxnID"].ToString();
                        ItemReceiptQBEntryItem.LinkToTxnID = linkToTxnID;
                    }

                    #region ExpenseLineAdd
                    // Expense line for this stand-alone entry, kept only if some field is set.
                    ExpenseLineAdd PartFill;
                    PartFill = new ExpenseLineAdd();
                    // Expense account, up to 159 characters.
                    if (dt.Columns.Contains("ExpenseLineAddAccountFullName") && dr["ExpenseLineAddAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["ExpenseLineAddAccountFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAddAccount FullName (" + dr["ExpenseLineAddAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                    if (PartFill.AccountRef.FullName == null)
                                    {
                                        PartFill.AccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first 159 characters.
                                        PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                    if (PartFill.AccountRef.FullName == null)
                                    {
                                        PartFill.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                                if (PartFill.AccountRef.FullName == null)
                                {
                                    PartFill.AccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            PartFill.AccountRef = new AccountRef(dr["ExpenseLineAddAccountFullName"].ToString());
                            if (PartFill.AccountRef.FullName == null)
                            {
                                PartFill.AccountRef.FullName = null;
                            }
                        }
                    }
                    // Expense amount: decimal check, then gross-to-net or padded format.
                    if (dt.Columns.Contains("ExpenseLineAddAmount") && dr["ExpenseLineAddAmount"].ToString() != string.Empty)
                    {
                        decimal ExpenseAmount = 0;
                        if (!decimal.TryParse(dr["ExpenseLineAddAmount"].ToString(), out ExpenseAmount))
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAddAmount ( " + dr["ExpenseLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                { continue; }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                    PartFill.Amount = resExpenseLineAddAmount;
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                    PartFill.Amount = resExpenseLineAddAmount;
                                }
                            }

                            else
                            {
                                string resExpenseLineAddAmount = dr["ExpenseLineAddAmount"].ToString();
                                PartFill.Amount = resExpenseLineAddAmount;
                            }
                        }
                        else
                        {
                            // Conversion needs GrossToNet "1", a rate, and IsTaxIncluded "true" or
                            // "1" on this row's header.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (getTaxRate != string.Empty)
                                {
                                    if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                        {
                                            // Holds the gross amount read from the row.
                                            decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ExpenseLineAddAmount"].ToString());
                                            // Only AU, UK and CA divide out the tax; other
                                            // countries keep the parsed amount.
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                // Example: 44 at a rate of 10 gives 40.
                                                ExpenseAmount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                            }
                                            // Stored rounded to five places, without padding.
                                            PartFill.Amount = Convert.ToString(Math.Round(ExpenseAmount, 5));
                                        }
                                    }
                                }
                                if (PartFill.Amount == null)
                                {
                                    // Padded fallback: 250 becomes 000250.00.
                                    PartFill.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                                }
                            }
                            else
                            {
                                // With gross-to-net off, 0.1 becomes 000000.10.
                                PartFill.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseLineAddAmount"].ToString()));
                            }
                        }
                    }
                    // Expense memo, up to 4095 characters.
                    if (dt.Columns.Contains("ExpenseLineAddMemo") && dr["ExpenseLineAddMemo"].ToString() != string.Empty)
                    {
                        if (dr["ExpenseLineAddMemo"].ToString().Length > 4095)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAdd Memo (" + dr["ExpenseLineAddMemo"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    PartFill.Memo = dr["ExpenseLineAddMemo"].ToString().Substring(0, 4095);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                                }
                            }
                            else
                            {
                                PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                            }
                        }
                        else
                        {
                            PartFill.Memo = dr["ExpenseLineAddMemo"].ToString();
                        }
                    }
                    // Expense customer, up to 209 characters.
                    if (dt.Columns.Contains("ExpenseLineAddCustomerFullName") && dr["ExpenseLineAddCustomerFullName"].ToString() != string.Empty)
                    {
                        if (dr["ExpenseLineAddCustomerFullName"].ToString().Length > 209)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAddCustomer FullName (" + dr["ExpenseLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                    if (PartFill.CustomerRef.FullName == null)
                                    {
                                        PartFill.CustomerRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first 209 characters.
                                        PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString().Substring(0, 209));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                    if (PartFill.CustomerRef.FullName == null)
                                    {
                                        PartFill.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                                if (PartFill.CustomerRef.FullName == null)
                                {
                                    PartFill.CustomerRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            PartFill.CustomerRef = new CustomerRef(dr["ExpenseLineAddCustomerFullName"].ToString());
                            if (PartFill.CustomerRef.FullName == null)
                            {
                                PartFill.CustomerRef.FullName = null;
                            }
                        }
                    }
                    // Expense class, up to 159 characters.
                    if (dt.Columns.Contains("ExpenseLineAddClassFullName") && dr["ExpenseLineAddClassFullName"].ToString() != string.Empty)
                    {
                        if (dr["ExpenseLineAddClassFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAddClass FullName (" + dr["ExpenseLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                    if (PartFill.ClassRef.FullName == null)
                                    {
                                        PartFill.ClassRef.FullName = null;
                                    }
                                    else
                                    {
                                        PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                    if (PartFill.ClassRef.FullName == null)
                                    {
                                        PartFill.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                                if (PartFill.ClassRef.FullName == null)
                                {
                                    PartFill.ClassRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            PartFill.ClassRef = new ClassRef(dr["ExpenseLineAddClassFullName"].ToString());
                            if (PartFill.ClassRef.FullName == null)
                            {
                                PartFill.ClassRef.FullName = null;
                            }
                        }
                    }
                    // Expense sales tax code, with the literal limit of 159.
                    if (dt.Columns.Contains("ExpenseLineAddSalesTaxCodeFullName") && dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ExpenseLineAddSalesTaxCode FullName (" + dr["ExpenseLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                    if (PartFill.SalesTaxCodeRef.FullName == null)
                                    {
                                        PartFill.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                    if (PartFill.SalesTaxCodeRef.FullName == null)
                                    {
                                        PartFill.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                                if (PartFill.SalesTaxCodeRef.FullName == null)
                                {
                                    PartFill.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            PartFill.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseLineAddSalesTaxCodeFullName"].ToString());
                            if (PartFill.SalesTaxCodeRef.FullName == null)
                            {
                                PartFill.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }
                    // Billable status, with no prompt on failure.
                    if (dt.Columns.Contains("ExpenseLineAddBillableStatus") && dr["ExpenseLineAddBillableStatus"].ToString() != string.Empty)
                    {
                        try
                        {
                            // Case-insensitive enum parse; the stored text is the member's own
                            // name.
                            PartFill.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ExpenseLineAddBillableStatus"].ToString(), true));
                        }
                        catch
                        {
                            PartFill.BillableStatus = dr["ExpenseLineAddBillableStatus"].ToString();
                        }
                    }
                    // An empty expense line is not added.
                    if (PartFill.AccountRef != null || PartFill.Amount != null || PartFill.BillableStatus != null || PartFill.ClassRef != null || PartFill.CustomerRef != null || PartFill.Memo != null || PartFill.SalesTaxCodeRef != null)
                    {
                        // Attached before the item checks. A later Cancel still drops it, because
                        // the entry itself is stored only at the end.
                        ItemReceiptQBEntryItem.ExpenseLineAdd.Add(PartFill);
                    }
                    #endregion

                    #region ItemLineAdd
                    // Item line for this stand-alone entry.
                    ItemLineAdd ItemLineAddItemPart;
                    ItemLineAddItemPart = new ItemLineAdd();
                    // Item name, up to 159 characters.
                    if (dt.Columns.Contains("ItemLineAddItemFullName") && dr["ItemLineAddItemFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddItemFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd ItemFullName (" + dr["ItemLineAddItemFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                    if (ItemLineAddItemPart.ItemRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ItemRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                    if (ItemLineAddItemPart.ItemRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ItemRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                                if (ItemLineAddItemPart.ItemRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ItemRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.ItemRef = new ItemRef(dr["ItemLineAddItemFullName"].ToString());
                            if (ItemLineAddItemPart.ItemRef.FullName == null)
                            {
                                ItemLineAddItemPart.ItemRef.FullName = null;
                            }
                        }
                    }
                    // Inventory site, up to QBLengthConstants.MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("ItemLineAddInventorySiteFullName") && dr["ItemLineAddInventorySiteFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAddInventorySite FullName (" + dr["ItemLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                    if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                    if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                                if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                                {
                                    ItemLineAddItemPart.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.InventorySiteRef = new InventorySiteRef(dr["ItemLineAddInventorySiteFullName"].ToString());
                            if (ItemLineAddItemPart.InventorySiteRef.FullName == null)
                            {
                                ItemLineAddItemPart.InventorySiteRef.FullName = null;
                            }
                        }
                    }
                    // Description, up to 4095 characters.
                    if (dt.Columns.Contains("ItemLineAddDesc") && dr["ItemLineAddDesc"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddDesc"].ToString().Length > 4095)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd Desc (" + dr["ItemLineAddDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString().Substring(0, 4095);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.Desc = dr["ItemLineAddDesc"].ToString();
                        }
                    }
                    // Quantity is copied unchecked.
                    if (dt.Columns.Contains("ItemLineAddQuantity") && dr["ItemLineAddQuantity"].ToString() != string.Empty)
                    {
                        string itemLineAddQuantity = dr["ItemLineAddQuantity"].ToString();
                        ItemLineAddItemPart.Quantity = itemLineAddQuantity;
                    }
                    // Unit of measure, up to QBLengthConstants.MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("ItemLineAddUnitOfMeasure") && dr["ItemLineAddUnitOfMeasure"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd UnitOfMeasure (" + dr["ItemLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.UnitOfMeasure = dr["ItemLineAddUnitOfMeasure"].ToString();
                        }
                    }
                    // Cost: decimal check, then gross-to-net or padded format.
                    if (dt.Columns.Contains("ItemLineAddCost") && dr["ItemLineAddCost"].ToString() != string.Empty)
                    {
                        decimal Amount = new decimal(0);
                        if (!decimal.TryParse(dr["ItemLineAddCost"].ToString(), out Amount))
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAddCost ( " + dr["ItemLineAddCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                    ItemLineAddItemPart.Cost = itemLineAddCost;
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                    ItemLineAddItemPart.Cost = itemLineAddCost;
                                }
                            }
                            else
                            {
                                string itemLineAddCost = dr["ItemLineAddCost"].ToString();
                                ItemLineAddItemPart.Cost = itemLineAddCost;
                            }
                        }
                        else
                        {
                            // Same three conditions as for the expense amount.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (getTaxRate != string.Empty)
                                {
                                    if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                        {
                                            decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddCost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                // Example: 11.5 at a rate of 15 gives 10.
                                                Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                            }
                                            // Rounded to five places, with no padding.
                                            ItemLineAddItemPart.Cost = Convert.ToString(Math.Round(Amount, 5));
                                        }
                                    }
                                }
                                if (ItemLineAddItemPart.Cost == null)
                                {
                                    // Padded fallback when a condition failed.
                                    ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.Cost = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddCost"].ToString()));
                            }
                        }
                    }
                    // ItemLineAddAmount fills Amount here too, so any Cost taken from
                    // ItemLineAddCost is kept.
                    if (dt.Columns.Contains("ItemLineAddAmount") && dr["ItemLineAddAmount"].ToString() != string.Empty)
                    {
                        // Amount is parsed independently of the cost.
                        decimal Amount = new decimal(0);
                        if (!decimal.TryParse(dr["ItemLineAddAmount"].ToString(), out Amount))
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAddAmount ( " + dr["ItemLineAddAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                    ItemLineAddItemPart.Amount = itemLineAddCost;
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                    ItemLineAddItemPart.Amount = itemLineAddCost;
                                }
                            }
                            else
                            {
                                string itemLineAddCost = dr["ItemLineAddAmount"].ToString();
                                ItemLineAddItemPart.Amount = itemLineAddCost;
                            }
                        }
                        else
                        {
                            // Conversion conditions are the same as for the cost.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (getTaxRate != string.Empty)
                                {
                                    if (ItemReceiptQBEntryItem.IsTaxIncluded != null && ItemReceiptQBEntryItem.IsTaxIncluded != string.Empty)
                                    {
                                        if (ItemReceiptQBEntryItem.IsTaxIncluded == "true" || ItemReceiptQBEntryItem.IsTaxIncluded == "1")
                                        {
                                            decimal gSalesTaxPercentage = Convert.ToDecimal(dr["ItemLineAddAmount"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal getTaxrate = Convert.ToDecimal(getTaxRate);
                                                // Example: 550 at a rate of 10 gives 500.
                                                Amount = gSalesTaxPercentage / ((getTaxrate / 100) + 1);

                                            }
                                            ItemLineAddItemPart.Amount = Convert.ToString(Math.Round(Amount, 5));
                                        }
                                    }
                                }
                                if (ItemLineAddItemPart.Amount == null)
                                {
                                    // Padded fallback when nothing was converted.
                                    ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.Amount = string.Format("{0:000000.00}", Convert.ToDouble(dr["ItemLineAddAmount"].ToString()));
                            }
                        }
                    }
                    // Customer, up to 209 characters.
                    if (dt.Columns.Contains("ItemLineAddCustomerFullName") && dr["ItemLineAddCustomerFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddCustomerFullName"].ToString().Length > 209)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd Customer FullName (" + dr["ItemLineAddCustomerFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                    if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.CustomerRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString().Substring(0, 209));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                    if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                                if (ItemLineAddItemPart.CustomerRef.FullName == null)
                                {
                                    ItemLineAddItemPart.CustomerRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.CustomerRef = new CustomerRef(dr["ItemLineAddCustomerFullName"].ToString());
                            if (ItemLineAddItemPart.CustomerRef.FullName == null)
                            {
                                ItemLineAddItemPart.CustomerRef.FullName = null;
                            }
                        }
                    }
                    // Class, up to 159 characters.
                    if (dt.Columns.Contains("ItemLineAddClassFullName") && dr["ItemLineAddClassFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddClassFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd Class FullName (" + dr["ItemLineAddClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                    if (ItemLineAddItemPart.ClassRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ClassRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                    if (ItemLineAddItemPart.ClassRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                                if (ItemLineAddItemPart.ClassRef.FullName == null)
                                {
                                    ItemLineAddItemPart.ClassRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.ClassRef = new ClassRef(dr["ItemLineAddClassFullName"].ToString());
                            if (ItemLineAddItemPart.ClassRef.FullName == null)
                            {
                                ItemLineAddItemPart.ClassRef.FullName = null;
                            }
                        }
                    }
                    // Sales tax code, up to QBLengthConstants.TAXCODE3 characters.
                    if (dt.Columns.Contains("ItemLineAddSalesTaxCodeFullName") && dr["ItemLineAddSalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddSalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd SalesTaxCode FullName (" + dr["ItemLineAddSalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                    if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                    if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                                if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                                {
                                    ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemLineAddSalesTaxCodeFullName"].ToString());
                            if (ItemLineAddItemPart.SalesTaxCodeRef.FullName == null)
                            {
                                ItemLineAddItemPart.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }
                    // Billable status, with no prompt.
                    if (dt.Columns.Contains("ItemLineAddBillableStatus") && dr["ItemLineAddBillableStatus"].ToString() != string.Empty)
                    {
                        try
                        {
                            ItemLineAddItemPart.BillableStatus = Convert.ToString(Enum.Parse(typeof(BillableStatus), dr["ItemLineAddBillableStatus"].ToString(), true));
                        }
                        catch
                        {
                            ItemLineAddItemPart.BillableStatus = dr["ItemLineAddBillableStatus"].ToString();
                        }
                    }
                    // Override account, up to 159 characters.
                    if (dt.Columns.Contains("ItemLineAddOverrideItemAccountFullName") && dr["ItemLineAddOverrideItemAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemLineAddOverrideItemAccountFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemLineAdd OverrideItemAccount FullName (" + dr["ItemLineAddOverrideItemAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                    if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                    if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                    {
                                        ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                                if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                                {
                                    ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemLineAddItemPart.OverrideItemAccountRef = new OverrideItemAccountRef(dr["ItemLineAddOverrideItemAccountFullName"].ToString());
                            if (ItemLineAddItemPart.OverrideItemAccountRef.FullName == null)
                            {
                                ItemLineAddItemPart.OverrideItemAccountRef.FullName = null;
                            }
                        }
                    }
                    // Transaction ID alone gives a link with an empty line ID.
                    if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") && dr["ItemLineAddLinkToTxnTxnID"].ToString() != string.Empty)
                    {
                        ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dr["ItemLineAddLinkToTxnTxnID"].ToString(), string.Empty);
                    }
                    // When both link columns are filled, both IDs are kept.
                    if (dt.Columns.Contains("ItemLineAddLinkToTxnTxnLineID") && dr["ItemLineAddLinkToTxnTxnLineID"].ToString() != string.Empty)
                    {
                        // An empty transaction ID is used when the TxnID column is absent.
                        ItemLineAddItemPart.LinkToTxn = new LinkToTxn(dt.Columns.Contains("ItemLineAddLinkToTxnTxnID") ? dr["ItemLineAddLinkToTxnTxnID"].ToString() : string.Empty, dr["ItemLineAddLinkToTxnTxnLineID"].ToString());
                    }
                    // The item line is added only if at least one field was set.
                    if (ItemLineAddItemPart.Amount != null || ItemLineAddItemPart.BillableStatus != null ||
                        ItemLineAddItemPart.ClassRef != null || ItemLineAddItemPart.Cost != null ||
                        ItemLineAddItemPart.CustomerRef != null || ItemLineAddItemPart.Desc != null ||
                        ItemLineAddItemPart.InventorySiteRef != null || ItemLineAddItemPart.ItemRef != null ||
                        ItemLineAddItemPart.LinkToTxn != null || ItemLineAddItemPart.OverrideItemAccountRef != null ||
                        ItemLineAddItemPart.Quantity != null || ItemLineAddItemPart.SalesTaxCodeRef != null || ItemLineAddItemPart.UnitOfMeasure != null)
                    {
                        ItemReceiptQBEntryItem.ItemLineAdd.Add(ItemLineAddItemPart);
                    }
                    #endregion

                    #region ItemGroupLineAdd
                    // Group line for this stand-alone entry.
                    ItemGroupLineAdd ItemGroupLineAddItemGroup;
                    ItemGroupLineAddItemGroup = new ItemGroupLineAdd();
                    // Group name, up to QBLengthConstants.MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("ItemGroupLineAddItemGroupFullName") && dr["ItemGroupLineAddItemGroupFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemGroupLineAddItemGroupFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemGroupLineAdd ItemGroup FullName (" + dr["ItemGroupLineAddItemGroupFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemGroupLineAddItemGroup.ItemGroupRef = new ItemGroupRef(dr["ItemGroupLineAddItemGroupFullName"].ToString());
                            if (ItemGroupLineAddItemGroup.ItemGroupRef.FullName == null)
                            {
                                ItemGroupLineAddItemGroup.ItemGroupRef.FullName = null;
                            }
                        }
                    }
                    // Group quantity is copied as text.
                    if (dt.Columns.Contains("ItemGroupLineAddQuantity") && dr["ItemGroupLineAddQuantity"].ToString() != string.Empty)
                    {
                        string itemGroupLineAddQuantity = dr["ItemGroupLineAddQuantity"].ToString();
                        ItemGroupLineAddItemGroup.Quantity = itemGroupLineAddQuantity;
                    }
                    // Group unit of measure, up to QBLengthConstants.MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("ItemGroupLineAddUnitOfMeasure") && dr["ItemGroupLineAddUnitOfMeasure"].ToString() != string.Empty)
                    {
                        if (dr["ItemGroupLineAddUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemGroupLineAdd UnitOfMeasure (" + dr["ItemGroupLineAddUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                            }
                        }
                        else
                        {
                            ItemGroupLineAddItemGroup.UnitOfMeasure = dr["ItemGroupLineAddUnitOfMeasure"].ToString();
                        }
                    }
                    // Group inventory site, up to QBLengthConstants.MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("ItemGroupLineAddInventorySiteFullName") && dr["ItemGroupLineAddInventorySiteFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemGroupLineAddInventorySiteFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemGroupLineAdd InventorySite FullName (" + dr["ItemGroupLineAddInventorySiteFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                if (result.ToString() == "Cancel")
                                {
                                    continue;
                                }
                                if (result.ToString() == "No")
                                {
                                    return null;
                                }
                                if (result.ToString() == "Ignore")
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                    }
                                    else
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                if (result.ToString() == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                    if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                    {
                                        ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                                if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                                {
                                    ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            ItemGroupLineAddItemGroup.InventorySiteRef = new InventorySiteRef(dr["ItemGroupLineAddInventorySiteFullName"].ToString());
                            if (ItemGroupLineAddItemGroup.InventorySiteRef.FullName == null)
                            {
                                ItemGroupLineAddItemGroup.InventorySiteRef.FullName = null;
                            }
                        }
                    }
                    // The group line is added if any of its four fields is set.
                    if (ItemGroupLineAddItemGroup.InventorySiteRef != null || ItemGroupLineAddItemGroup.ItemGroupRef != null ||
                        ItemGroupLineAddItemGroup.Quantity != null || ItemGroupLineAddItemGroup.UnitOfMeasure != null)
                    {
                        ItemReceiptQBEntryItem.ItemGroupLineAdd.Add(ItemGroupLineAddItemGroup);
                    }
                    #endregion

                    // Stored only after all checks on the row have passed. A table without a
                    // RefNumber column therefore yields one entry per row that is not fully null.
                    ItemReceiptQBEntryCollections.Add(ItemReceiptQBEntryItem);
                }
            }

            // Runs only when every row was handled without a cancel or a No answer. Reads the LOGS
            // app setting; if that key is missing, Get returns null and StartsWith throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is treated as relative to the
            // program's folder.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Example: a LOGS value of \Logs with the program in C:\Program Files\App gives
                // C:\Program Files\App\Logs. The next step turns that into
                // C:\Users\Public\Documents\App\Logs when the OS name lacks XP.
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // OS names containing XP map to the all-users documents folder instead. Any
                    // exception while reading OSName is swallowed and the path stays as built.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
            }
            // The same replacement runs again when the folder is missing. That covers LOGS values
            // that do not start with a separator, and a second replacement changes nothing once
            // Program Files is gone from the path.
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    // The XP check is repeated here, so relative and absolute settings are mapped
                    // the same way.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(logDirectory);
            }
            // Lists only the files directly in the log folder, not those in subfolders.
            string[] fls = Directory.GetFiles(logDirectory);
            foreach (string s in fls)
            {
                // Matches on the full path returned by GetFiles, so any file whose path contains
                // TI_Request is deleted.
                if (s.Contains("TI_Request"))
                {
                    // Deletion runs on every successful return, clearing earlier request files
                    // from the folder.
                    File.Delete(s);
                }
            }
            // Returns the entries in first-seen RefNumber order. The caller's logDirectory now
            // holds the resolved folder.
            return ItemReceiptQBEntryCollections;
        }

        #endregion
    }
}
