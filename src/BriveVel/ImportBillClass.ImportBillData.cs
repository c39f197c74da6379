/*
 * Turns the rows of an import table into QuickBooks bills in two passes and returns them, or
 * returns null when the user stops the import or the background worker is cancelled. The first
 * pass groups rows by RefNumber. A row whose reference matches a bill already collected adds only
 * an expense line and an item line to that bill, while any other row starts a new bill whose
 * header comes from that row alone. Oversize or unparsable values raise a prompt whose answer
 * drops the row, abandons the import, truncates the value, or keeps it and silences later prompts
 * through the shared isIgnoreAll flag. The second pass walks every row again and, through the
 * request processor and session ticket held by CommonUtilities, queries each named customer, item,
 * vendor and expense account, sending an add request for any that the query answers with a warning
 * or error status. Last, it resolves the log folder from the LOGS setting, hands it back through
 * logDirectory and deletes the request files found there.
 */
using System;
using System.Data;
using EDI.Constant;
using BriveVel;
using System.IO;
using QuickBookEntities;
using System.Windows.Forms;
using System.Xml;
using System.Configuration;
using System.Globalization;
using Streams;

namespace BriveVel
{
    public partial class ImportBillClass
    {
        
        /// <summary>
        /// Reads every row of dt twice and returns the collected bills. Null comes back in three
        /// cases: the worker reports cancellation during either pass, the user answers No to any
        /// prompt, or defaultSettings is null once a non-blank row reaches the line checks.
        /// QBFileName is only passed on to the tax lookups. logDirectory is assigned just before
        /// the normal return, so any early null return leaves the caller's value unchanged. The
        /// TransactionImporter form must be open, because its worker supplies cancellation and
        /// progress.
        /// </summary>
        public BillEntryCollection ImportBillData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Bills collected so far. The grouping lookup below searches this collection, so a row
            // can only join a bill that an earlier row of the same table created and that was
            // fully accepted.
            BillEntryCollection BillEntryCollection = new BillEntryCollection();
            // isIgnoreAll is class state shared with the rest of the import code. Clearing it here
            // stops an Abort answered in an earlier call from silencing the prompts now. Once an
            // Abort sets it again, every later oversize or invalid value in this call is stored
            // whole, without a prompt and without truncation.
            isIgnoreAll = false;

            // 1-based counter for the progress text. It advances before the blank-row test, so
            // skipped rows still count. With 10 rows the third one reads "Validating row 3 of
            // 10...", whether or not rows 1 and 2 were blank.
            int rowcounter = 1;
            
            // Finds the form by its name in Application.OpenForms. If no form of that name is
            // open, the lookup gives null, and reading its worker on the next line then throws
            // before any row is touched.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker's CancellationPending flag is polled once per row in both passes, and it
            // receives the progress reports. ReportProgress throws unless the worker was set up to
            // report progress.
            System.ComponentModel.BackgroundWorker bw = objTransactionImporter.backgroundWorkerProcessLoader;
                // First pass: validates each row and either builds a new bill or extends an
                // existing one. A row ends in one of three ways: it falls through to the end; it
                // hits continue, which drops it after a blank test or a Cancel answer; or the
                // method returns null.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    // dr is reused for every column read in this iteration. All later reads index
                    // it by column name, and each read is guarded by dt.Columns.Contains so that a
                    // missing column is never indexed.
                    DataRow dr = dt.Rows[i];

                        // Cancellation is tested once per row, before any work on that row. A
                        // cancelled worker ends the whole import with null instead of returning
                        // the bills built so far.
                        if (!bw.CancellationPending)
                        {
                            // Pauses 100 ms per row, so a 50-row table spends at least five
                            // seconds here before any QuickBooks request is made.
                            System.Threading.Thread.Sleep(100);
                            // Always reports 0 percent. Between rows only the event itself and the
                            // text set on the next line change.
                            bw.ReportProgress(0);

                            // rowcounter++ yields the old value, so the first row shows 1, and
                            // after the last row the counter holds dt.Rows.Count plus one.
                            CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowcounter++ + " of " + dt.Rows.Count + "...";

                            #region Check for valid column datas...
                            // Blank-row test. The surrounding catch swallows any exception, and a
                            // row that throws here is then processed as non-blank.
                            try
                            { 
                                int colcount = 0;
                                bool iscol = false;
                                // Counts DBNull cells across all columns. iscol is forced back to
                                // false after each null cell until the count reaches the column
                                // total, so it can only end true when every cell, including the
                                // last, is DBNull.
                                for (int col = 0; col < dt.Columns.Count; col++)
                                {
                                    // IsNull is true only for DBNull. A cell holding an empty
                                    // string counts as filled, so a row of empty strings is not
                                    // skipped and goes through every check below.
                                    iscol = dr.IsNull(dt.Columns[col]);
                                    if (iscol)
                                    {
                                        colcount++;
                                        // Trace with three all-null columns: after column 0 the
                                        // count is 1 and iscol is reset; after column 1 the count
                                        // is 2 and iscol is reset; after column 2 the count is 3,
                                        // equal to the total, so iscol stays true.
                                        if (colcount != dt.Columns.Count)
                                        {
                                            iscol = false;
                                        }
                                    }
                                }
                                
                                // Both conditions must hold. A table with no columns leaves
                                // colcount at 0 and iscol false, so its rows are never treated as
                                // blank. Skipped rows are still visited by the second pass.
                                if (iscol == true && colcount == dt.Columns.Count)
                                {
                                    continue;
                                }
                            }
                            catch
                            { }
                            #endregion
                            
                            // dtTest takes the parsed transaction date and later feeds BillDate. A
                            // failed TryParse leaves it at the default DateTime value.
                            DateTime dtTest = new DateTime();
                            // One string serves both date columns. After the due date is read it
                            // holds the due-date text, and the BillDate test further down looks
                            // only at whether it is non-empty.
                            string dateString = string.Empty;

                            // Grouping. A row whose RefNumber matches a bill already in the
                            // collection adds lines to that bill. Without a RefNumber column
                            // BillEntry stays null, so every row becomes a bill of its own.
                            BillEntry BillEntry = null;
                            if (dt.Columns.Contains("RefNumber"))
                                BillEntry = BillEntryCollection.FindBillEntry(dr["RefNumber"].ToString());
                            // Second lookup using the reference cut to
                            // QBLengthConstants.MAXLENGTH_21 characters, to reach a bill whose
                            // long reference was truncated by an Ignore answer. It runs only when
                            // the full text found nothing and the text is longer than that limit.
                            if (BillEntry == null && dt.Columns.Contains("RefNumber") && dr["RefNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                                BillEntry = BillEntryCollection.FindBillEntry(dr["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21));

                                // New-bill branch. Header fields come from this row only. Later
                                // rows with the same reference take the else branch, where header
                                // columns are never read, so a different vendor, date or memo on
                                // them has no effect.
                                if (BillEntry == null)
                                {
                                    // The bill joins the collection only at the end of this
                                    // branch. A Cancel anywhere below therefore drops it together
                                    // with any lines already attached, and a later row with the
                                    // same reference starts a fresh bill.
                                    BillEntry = new BillEntry();
                                    // Empty vendor text leaves VendorRef unset. This check uses
                                    // the literal 1000 as its limit rather than a
                                    // QBLengthConstants value.
                                    if (dt.Columns.Contains("VendorFullName") && dr["VendorFullName"].ToString() != string.Empty)
                                    {

                                        // The name is checked for length here. Whether the vendor
                                        // exists in QuickBooks is checked later, by the second
                                        // pass.
                                        string VendorFullName = dr["VendorFullName"].ToString();
                                        // Oversize vendor name. The prompt's answer selects one of
                                        // four outcomes: Cancel drops the row, Ignore keeps the
                                        // first 1000 characters, Abort keeps the full text and
                                        // sets isIgnoreAll, and No abandons the import. Any other
                                        // answer leaves VendorRef unset and processing continues
                                        // with the next field.
                                        if (VendorFullName.Length > 1000)
                                        {
                                            // When an earlier Abort has set the flag, the else
                                            // branch stores the full text without asking.
                                            if (!isIgnoreAll)
                                            {
                                                // The message wording is fixed. Unlike some prompts
                                                // below, it does not quote the offending value.
                                                string strMessage = "This Vendor fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                // The answer is matched below by its DialogResult
                                                // name, as produced by Convert.ToString.
                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // continue belongs to the row loop, so everything
                                                // after this point in the row is skipped and nothing
                                                // from it is kept.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // The reference is first built from the full text.
                                                    // Only if its FullName came out non-null is it
                                                    // rebuilt from the first 1000 characters, so a
                                                    // 1200-character name ends up 1000 characters long.
                                                    BillEntry.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                                    if (BillEntry.VendorRef.FullName == null)
                                                        BillEntry.VendorRef.FullName = null;
                                                    else
                                                        BillEntry.VendorRef = new VendorRef(dr["VendorFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    // Abort keeps this value untruncated. Setting the
                                                    // flag makes every later length or format check in
                                                    // this call take its unprompted branch.
                                                    isIgnoreAll = true;
                                                    // Same construction as Ignore, but with no
                                                    // truncation afterwards: a 1200-character name stays
                                                    // at 1200 characters.
                                                    BillEntry.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                                    if (BillEntry.VendorRef.FullName == null)
                                                        BillEntry.VendorRef.FullName = null;
                                                }
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    // No ends the import at once with null. The second
                                                    // pass and the log clean-up do not run, and
                                                    // logDirectory keeps the caller's value.
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts were silenced by an earlier Abort, so the
                                                // oversize name is stored whole.
                                                BillEntry.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                                if (BillEntry.VendorRef.FullName == null)
                                                    BillEntry.VendorRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the name is stored as given.
                                            BillEntry.VendorRef = new VendorRef(dr["VendorFullName"].ToString());
                                            if (BillEntry.VendorRef.FullName == null)
                                                BillEntry.VendorRef.FullName = null;
                                        }
                                    }

                                    // AP account name. It follows the same four answers as the
                                    // vendor name, but the limit is
                                    // QBLengthConstants.APACCOUNTFULLNAME1000, and Ignore cuts to
                                    // that constant's length.
                                    if (dt.Columns.Contains("APAccountFullName") && dr["APAccountFullName"].ToString() != string.Empty)
                                    {

                                        string APAccountFullName = dr["APAccountFullName"].ToString();
                                        // The limit comes from the constant here, not from a
                                        // literal.
                                        if (APAccountFullName.Length > QBLengthConstants.APACCOUNTFULLNAME1000)
                                        {
                                            // Silenced prompts again lead to the full text being
                                            // stored.
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This APAccount fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel at this point also discards the VendorRef
                                                // already set, because the unsaved bill is never
                                                // added.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    // No returns null, discarding the bills gathered
                                                    // from earlier rows as well.
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Truncation applies only when the reference built
                                                    // from the full text has a non-null FullName.
                                                    BillEntry.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                                    if (BillEntry.APAccountRef.FullName == null)
                                                        BillEntry.APAccountRef.FullName = null;
                                                    else
                                                        BillEntry.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString().Substring(0, QBLengthConstants.APACCOUNTFULLNAME1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // From here on, this check and every later one in
                                                    // this call accept values without prompting.
                                                    isIgnoreAll = true;
                                                    BillEntry.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                                    if (BillEntry.APAccountRef.FullName == null)
                                                        BillEntry.APAccountRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Oversize name kept whole, because prompts are off.
                                                BillEntry.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                                if (BillEntry.APAccountRef.FullName == null)
                                                    BillEntry.APAccountRef.FullName = null;
                                            }

                                        }
                                        else
                                        {
                                            // Within the limit, the AP account name is used as
                                            // given.
                                            BillEntry.APAccountRef = new APAccountRef(dr["APAccountFullName"].ToString());
                                            if (BillEntry.APAccountRef.FullName == null)
                                                BillEntry.APAccountRef.FullName = null;
                                        }
                                    }

                                    // Transaction date. A value of <None> or an empty cell leaves
                                    // TxnDate unset and dtTest at its default. Otherwise a
                                    // culture-based parse is tried first, then a fixed
                                    // day/month/year pattern, and the stored text becomes
                                    // yyyy-MM-dd when either one succeeds.
                                    if (dt.Columns.Contains("TxnDate"))
                                    {
                                        // <None> is matched exactly and case-sensitively. Other
                                        // placeholder spellings go on to the parse attempts below.
                                        if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() !=string.Empty)
                                        {
                                            // dateString now holds the transaction-date text. The
                                            // BillDate test below sees it, unless a due date
                                            // overwrites it first.
                                            dateString = dr["TxnDate"].ToString();
                                            // TryParse follows the current culture, so whether a
                                            // slash-separated text is read month-first or
                                            // day-first depends on the machine. Only texts the
                                            // culture rejects reach the fixed dd/MM/yyyy fallback.
                                            // For example, a text with 25 in the first position
                                            // fails a month-first culture and is then read
                                            // day-first.
                                            if (!DateTime.TryParse(dateString,out dtTest))
                                            {
                                                // dtxTest holds the result of the fallback parse,
                                                // and parsedTime records whether that parse
                                                // succeeded.
                                                DateTime dtxTest = new DateTime();
                                                bool parsedTime = false;
                                                try
                                                {

                                                    // Exact pattern with the invariant culture: a
                                                    // two-digit day, a two-digit month and a four-digit
                                                    // year, separated by slashes. Single-digit parts,
                                                    // other separators or an added time all throw, and
                                                    // the exception is caught just below.
                                                    dtxTest = System.DateTime.ParseExact(dateString, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    parsedTime = true;
                                                }
                                                catch
                                                {
                                                    // A failed exact parse only sets the flag. No
                                                    // message is shown at this step.
                                                    parsedTime = false;
                                                }
                                                // Neither parse worked. The raw text is still stored
                                                // if the user answers Ignore or Abort, or if prompts
                                                // are silenced. dtTest stays at the default value
                                                // left by the failed TryParse.
                                                if (!parsedTime)
                                                {

                                                    // Silenced prompts keep the unparsed text without
                                                    // asking.
                                                    if (!isIgnoreAll)
                                                    {
                                                        // The offending text is quoted in the message so the
                                                        // user can see which value failed.
                                                        string strMessage = "This TxnDate (" + dateString + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                        // Cancel drops the row, along with the vendor and AP
                                                        // account already set on the unsaved bill.
                                                        if (Convert.ToString(result) == "Cancel")
                                                            continue;
                                                        else if (Convert.ToString(result) == "No")
                                                        {
                                                            // No abandons the whole import with null.
                                                            BillEntryCollection = null;
                                                            return null;
                                                        }
                                                        else if (Convert.ToString(result) == "Ignore")
                                                        {
                                                            // Ignore stores the text exactly as typed. No length
                                                            // limit or reformatting applies to dates.
                                                            BillEntry.TxnDate = dateString;
                                                        }
                                                        else if (Convert.ToString(result) == "Abort")
                                                        {
                                                            // Abort also stores the raw text, and it silences
                                                            // every later prompt in this call.
                                                            isIgnoreAll = true;
                                                            BillEntry.TxnDate = dateString;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With prompts silenced, an unparsable date is
                                                        // passed through unchanged.
                                                        BillEntry.TxnDate = dateString;
                                                    }
                                                }
                                                else
                                                {
                                                    // The fallback result also becomes dtTest, so
                                                    // BillDate picks it up below.
                                                    dtTest = dtxTest;
                                                    // Written in ISO order. Any time of day in the input
                                                    // is dropped, because only the date parts are
                                                    // formatted.
                                                    BillEntry.TxnDate = dtxTest.ToString("yyyy-MM-dd");
                                                }
                                            }
                                            else
                                            {
                                                // Parsed again with Convert.ToDateTime. It uses the
                                                // current culture, as TryParse did, so it yields the
                                                // value TryParse already produced.
                                                dtTest = Convert.ToDateTime(dateString);
                                                // Normalised to yyyy-MM-dd whatever input form the
                                                // culture accepted. A text that includes a time
                                                // keeps only its date.
                                                BillEntry.TxnDate = DateTime.Parse(dateString).ToString("yyyy-MM-dd");
                                            }
                                        }
                                    }
                                    // dtDueDate only ever holds the parsed due date. Nothing below
                                    // reads it into the bill.
                                    DateTime dtDueDate = new DateTime();
                                    // Due date. It follows the same rules as TxnDate (skip <None>
                                    // and empty, culture parse, dd/MM/yyyy fallback, prompt,
                                    // yyyy-MM-dd output) but writes to BillEntry.DueDate.
                                    if (dt.Columns.Contains("DueDate"))
                                    {
                                        // An empty due-date cell leaves dateString as the
                                        // transaction-date text, or empty if there was none.
                                        if (dr["DueDate"].ToString() != "<None>" && dr["DueDate"].ToString() != string.Empty)
                                        {
                                            // This overwrites dateString, so the BillDate test
                                            // below sees the due-date text from here on.
                                            dateString = dr["DueDate"].ToString();
                                            // Culture-based attempt first. On failure dtDueDate is
                                            // set to the default value.
                                            if (!DateTime.TryParse(dateString, out dtDueDate))
                                            {
                                                DateTime dtxTest = new DateTime();
                                                bool parsedTime = false;
                                                try
                                                {
                                                    
                                                    // The same exact-pattern fallback as for TxnDate,
                                                    // using the invariant culture.
                                                    dtxTest = System.DateTime.ParseExact(dateString, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    parsedTime = true;
                                                }
                                                catch
                                                {
                                                    parsedTime = false;
                                                }
                                                // Neither parse succeeded: the user is prompted, or,
                                                // when prompts are silenced, the text is stored raw.
                                                if (!parsedTime)
                                                {
                                                    

                                                    if (!isIgnoreAll)
                                                    {
                                                        // The due-date text is quoted in the message.
                                                        string strMessage = "This DueDate (" + dateString + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                        if (Convert.ToString(result) == "Cancel")
                                                            continue;
                                                        else if (Convert.ToString(result) == "No")
                                                        {
                                                            BillEntryCollection = null;
                                                            return null;
                                                        }
                                                        else if (Convert.ToString(result) == "Ignore")
                                                        {
                                                            // Ignore keeps the unparsable due-date text as
                                                            // written.
                                                            BillEntry.DueDate = dateString;
                                                        }
                                                        else if (Convert.ToString(result) == "Abort")
                                                        {
                                                            // Abort keeps the text and turns every later prompt
                                                            // off.
                                                            isIgnoreAll = true;
                                                            BillEntry.DueDate = dateString;
                                                        }


                                                    }
                                                    else
                                                    {
                                                        // Prompts are already off, so the raw due date is
                                                        // stored.
                                                        BillEntry.DueDate = dateString;
                                                    }
                                                }
                                                else
                                                {
                                                    // This block writes its parsed due date into
                                                    // dtDueDate and leaves dateString holding the
                                                    // due-date text. BillDate below keeps the
                                                    // transaction date held in dtTest.
                                                    dtDueDate = dtxTest;
                                                    // Same ISO form as TxnDate. Only the date parts are
                                                    // written.
                                                    BillEntry.DueDate = dtxTest.ToString("yyyy-MM-dd");
                                                }
                                            }
                                            else
                                            {
                                                // Reparsed with the current culture, matching what
                                                // TryParse already accepted.
                                                dtDueDate = Convert.ToDateTime(dateString);
                                                // For example, a text with a date and a time is
                                                // stored as its date alone in yyyy-MM-dd form.
                                                BillEntry.DueDate = DateTime.Parse(dateString).ToString("yyyy-MM-dd");
                                            }
                                        }
                                    }

                                    // The RefNumber column also gates BillDate. Without that
                                    // column no BillDate is set, even when dates were read.
                                    if (dt.Columns.Contains("RefNumber"))
                                    {

                                        // True when either date column supplied text. A row with
                                        // only a due date therefore also sets BillDate, from
                                        // whatever dtTest holds.
                                        if (dateString != string.Empty)
                                            BillEntry.BillDate = dtTest;

                                        // An empty reference leaves RefNumber unset on this bill,
                                        // though the bill is still built and added.
                                        if (dr["RefNumber"].ToString() != string.Empty)
                                        {

                                            // The text is checked against
                                            // QBLengthConstants.MAXLENGTH_21, the same limit the
                                            // second lookup above uses.
                                            string RefNumber = dr["RefNumber"].ToString();
                                            // Over the limit: the user is prompted. Abort and
                                            // silenced prompts store the full text, so later rows
                                            // carrying that same full text find this bill through
                                            // the first lookup.
                                            if (RefNumber.Length > QBLengthConstants.MAXLENGTH_21)
                                            {
                                                // Silenced prompts store the reference whole.
                                                if (!isIgnoreAll)
                                                {
                                                    // The message quotes the reference so the user can
                                                    // see which value is too long.
                                                    string strMessage = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                    // Cancel drops the row. A later row with the same
                                                    // reference will then start a new bill of its own.
                                                    if (Convert.ToString(result) == "Cancel")
                                                        continue;
                                                    else if (Convert.ToString(result) == "No")
                                                    {
                                                        // No abandons the import with null.
                                                        BillEntryCollection = null;
                                                        return null;
                                                    }
                                                    else if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        // The grouping lookup above also tries this
                                                        // truncated text for later rows.
                                                        BillEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                                    }
                                                    else if (Convert.ToString(result) == "Abort")
                                                    {

                                                        isIgnoreAll = true;
                                                        // The untruncated reference is stored, so later rows
                                                        // match it with the first lookup.
                                                        BillEntry.RefNumber = dr["RefNumber"].ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    // With prompts off, the long reference is stored
                                                    // whole.
                                                    BillEntry.RefNumber = dr["RefNumber"].ToString();
                                                }
                                            }
                                            else
                                            {
                                                // Within the limit, the reference is stored as
                                                // given.
                                                BillEntry.RefNumber = dr["RefNumber"].ToString();
                                            }

                                        }
                                    }

                                    // Terms name, checked against
                                    // QBLengthConstants.TERMSFULLNAME100. The same four answers
                                    // apply as for the other name fields.
                                    if (dt.Columns.Contains("TermsFullName") && dr["TermsFullName"].ToString() != string.Empty)
                                    {

                                        String TermsFullName = dr["TermsFullName"].ToString();
                                        // Only text longer than the constant prompts. Text exactly
                                        // that long passes unchanged.
                                        if (TermsFullName.Length > QBLengthConstants.TERMSFULLNAME100)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Terms fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel discards every header field set on this
                                                // unsaved bill so far.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    // No abandons the whole import.
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // The full-text reference is replaced by one cut to
                                                    // the constant's length when its FullName is
                                                    // non-null.
                                                    BillEntry.TermsRef = new TermsRef(dr["TermsFullName"].ToString());
                                                    if (BillEntry.TermsRef.FullName == null)
                                                        BillEntry.TermsRef.FullName = null;
                                                    else
                                                        BillEntry.TermsRef = new TermsRef(dr["TermsFullName"].ToString().Substring(0, QBLengthConstants.TERMSFULLNAME100));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long terms name and silences every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    BillEntry.TermsRef = new TermsRef(dr["TermsFullName"].ToString());
                                                    if (BillEntry.TermsRef.FullName == null)
                                                        BillEntry.TermsRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // With prompts off, the long terms name is kept
                                                // whole.
                                                BillEntry.TermsRef = new TermsRef(dr["TermsFullName"].ToString());
                                                if (BillEntry.TermsRef.FullName == null)
                                                    BillEntry.TermsRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the terms name is stored as given.
                                            BillEntry.TermsRef = new TermsRef(dr["TermsFullName"].ToString());
                                            if (BillEntry.TermsRef.FullName == null)
                                                BillEntry.TermsRef.FullName = null;
                                        }
                                    }
                                    // Bill memo, checked against QBLengthConstants.MAXLENGTH_4000.
                                    // Ignore keeps the leading part up to that length, while Abort
                                    // and silenced prompts keep the whole text.
                                    if (dt.Columns.Contains("Memo") && dr["Memo"].ToString() != string.Empty)
                                    {
                                        // The length counts UTF-16 characters as .NET string
                                        // Length does.
                                        if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The full memo is embedded in the prompt text,
                                                // however long it is.
                                                string strMessage = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row. Memos are never split across
                                                // rows.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Substring from the start, so the tail of the memo
                                                    // is what is lost.
                                                    string Memo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                    BillEntry.Memo = Memo;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort stores the memo whole and stops all later
                                                    // prompts.
                                                    isIgnoreAll = true;
                                                    string Memo = dr["Memo"].ToString();
                                                    BillEntry.Memo = Memo;
                                                }
                                            }
                                            else
                                            {
                                                // With prompts off, the long memo is kept.
                                                BillEntry.Memo = dr["Memo"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            // A memo within the limit is used as given.
                                            string Memo = dr["Memo"].ToString();
                                            
                                            BillEntry.Memo = Memo;
                                        }
                                    }
                                    // IsTaxIncluded is normalised to lowercase true or false. Only
                                    // <None> is excluded, so an empty cell fails both tests below
                                    // and reaches the invalid-value prompt.
                                    if (dt.Columns.Contains("IsTaxIncluded") && dr["IsTaxIncluded"].ToString() != "<None>")
                                    {
                                        int ii = 0;
                                        // Integers map by sign: 1 or 5 gives true, while 0 or -2
                                        // gives false.
                                        if (int.TryParse(dr["IsTaxIncluded"].ToString(), out ii))
                                        {
                                            // The cell is parsed again rather than reusing ii. The
                                            // result is the same, because the text already passed
                                            // TryParse.
                                            BillEntry.IsTaxIncluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                        }
                                        else
                                        {
                                            // strMessage is just a marker: it becomes non-empty
                                            // only when the text is neither an integer nor a
                                            // true/false word.
                                            string strMessage = string.Empty;
                                          
                                            // Case-insensitive through ToLower, so TRUE, True and
                                            // true are all stored as true.
                                            if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                            {
                                                BillEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                            else if (dr["IsTaxIncluded"].ToString().ToLower() == "false")
                                            {
                                                BillEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                            }
                                            else
                                                strMessage = "invalid";
                                           
                                            
                                            // Invalid text such as yes ends up here. If it is
                                            // kept, it is stored lowercased, and the gross-to-net
                                            // tests below treat it as not tax-included unless it
                                            // equals one of the QBConstants values.
                                            if (strMessage != string.Empty)
                                            {
                                                if (!isIgnoreAll)
                                                {
                                                    // The message quotes the invalid value.
                                                    string strMessage1 = "This IsTaxIncluded (" + dr["IsTaxIncluded"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMessage(strMessage1, MessageBoxIcon.Warning);

                                                    // Cancel drops the row, and the bill with it.
                                                    if (Convert.ToString(result) == "Cancel")
                                                        continue;
                                                    else if (Convert.ToString(result) == "No")
                                                    {
                                                        BillEntryCollection = null;
                                                        return null;
                                                    }
                                                    else if (Convert.ToString(result) == "Ignore")
                                                    {

                                                        // Ignore stores the invalid text lowercased, with no
                                                        // further check.
                                                        BillEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                                    }
                                                    else if (Convert.ToString(result) == "Abort")
                                                    {

                                                        isIgnoreAll = true;
                                                        // Abort stores it the same way and silences every
                                                        // later prompt.
                                                        BillEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                                    }
                                                }
                                                else
                                                {
                                                    // Prompts are off, so the invalid value passes
                                                    // through lowercased.
                                                    BillEntry.IsTaxIncluded = dr["IsTaxIncluded"].ToString().ToLower();
                                                }
                                            }
                                        }
                                    }
                                    // Bill-level sales tax code, checked against
                                    // QBLengthConstants.TAXCODE3.
                                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        String SalesTaxCodeFullName = dr["SalesTaxCodeFullName"].ToString();
                                        // Only the length is checked here. Whether the code exists
                                        // is left to QuickBooks.
                                        if (SalesTaxCodeFullName.Length > QBLengthConstants.TAXCODE3)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row, and with it every header
                                                // field set so far.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Replaced by a reference cut to the constant's
                                                    // length whenever the full-text one has a FullName.
                                                    BillEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                                    if (BillEntry.SalesTaxCodeRef.FullName == null)
                                                        BillEntry.SalesTaxCodeRef.FullName = null;
                                                    else
                                                        BillEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long code and silences every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    BillEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                                    if (BillEntry.SalesTaxCodeRef.FullName == null)
                                                        BillEntry.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long code is used as
                                                // typed.
                                                BillEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                                if (BillEntry.SalesTaxCodeRef.FullName == null)
                                                    BillEntry.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the code is used as given.
                                            BillEntry.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                            if (BillEntry.SalesTaxCodeRef.FullName == null)
                                                BillEntry.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                    // Exchange rate. A value that parses as a decimal is
                                    // reformatted. One that does not is prompted for and, if kept,
                                    // stored as raw text.
                                    if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                                    {
                                        Decimal number;
                                        // The parse uses the current culture, so the decimal
                                        // separator must match the machine's settings.
                                        if (!Decimal.TryParse(dr["ExchangeRate"].ToString(), out number))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message quotes the rejected value.
                                                string strMessage = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore stores the unparsable text as written.
                                                    BillEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    // Abort stores it the same way and silences every
                                                    // later prompt.
                                                    BillEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                                }
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                   
                                                    // No abandons the import with null.
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the unparsable rate is stored
                                                // raw.
                                                BillEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                            }

                                        }
                                        else
                                        {
                                            // Reformatted through double, with eight integer
                                            // digits and six decimal places, using the current
                                            // culture's decimal separator. For example, 1.25
                                            // becomes 00000001.250000, and 0.1234567 rounds to
                                            // 00000000.123457.
                                            BillEntry.ExchangeRate = String.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                        }
                                    }

                                    // The linked transaction ID is copied as given, with no length
                                    // or format check.
                                    if (dt.Columns.Contains("LinkToTxnID") && dr["LinkToTxnID"].ToString() != string.Empty)
                                    {
                                        BillEntry.LinkToTxnID = dr["LinkToTxnID"].ToString();
                                    }

                                    #region check for Expense
                                    // Expense line built from this row. It is attached below only
                                    // if at least one of its fields gets set.
                                    ExpenseLineAdd ExpenseLineAdd = new ExpenseLineAdd();
                                    // Checked on every non-blank row once the header is built.
                                    // With null settings, the first row that reaches this point
                                    // logs and shows the MSG098 text looked up through
                                    // MessageCodes, then ends the import with null.
                                    if (defaultSettings == null)
                                    {
                                        // The same message goes to the error log and, on the next
                                        // line, to a modal box.
                                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                                        // The box blocks until the user closes it, and then the
                                        // method returns null.
                                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        BillEntryCollection = null;
                                        return null;
                                    }
                                    // taxRate stays empty unless gross-to-net is on and the row
                                    // names an expense tax code. An empty rate disables the net
                                    // conversion below.
                                    string taxRate = string.Empty;
                                    string itemPurchaseTax = string.Empty;
                                    // GrossToNet is compared with the text 1. Any other value
                                    // leaves amounts as entered, apart from reformatting.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        // The tax code cell is read here, before its own length
                                        // check further down.
                                        if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                        {
                                            string ExpenseSalesTaxCodeFullName = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                            // First of two lookups against the company file named
                                            // by QBFileName: it finds the purchase tax item tied
                                            // to the row's code.
                                            itemPurchaseTax = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, ExpenseSalesTaxCodeFullName);
                                            // Second lookup: that item's rate, returned as text.
                                            // It is later converted with Convert.ToDecimal in the
                                            // current culture.
                                            taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemPurchaseTax);
                                        }

                                    }
                                    // Expense account name, checked against
                                    // QBLengthConstants.ACCOUNTFULLNAME1000.
                                    if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                                    {
                                        String AccountFullName = dr["AccountFullName"].ToString();
                                        // Only text longer than the constant prompts.
                                        if (AccountFullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Account Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row and the unsaved bill.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                    if (ExpenseLineAdd.AccountRef.FullName == null)
                                                        ExpenseLineAdd.AccountRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long account name and stops every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                    if (ExpenseLineAdd.AccountRef.FullName == null)
                                                        ExpenseLineAdd.AccountRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long name is kept.
                                                ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                if (ExpenseLineAdd.AccountRef.FullName == null)
                                                    ExpenseLineAdd.AccountRef.FullName = null;
                                            }

                                        }
                                        else
                                        {
                                            // Within the limit, the account is used as given.
                                            ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                            if (ExpenseLineAdd.AccountRef.FullName == null)
                                                ExpenseLineAdd.AccountRef.FullName = null;
                                        }
                                    }
                                    // Expense amount. Unparsable text may be kept raw after a
                                    // prompt. A parsable amount is written with at least six
                                    // integer digits and exactly two decimals, and is first
                                    // converted from gross to net when all the tax conditions
                                    // below hold.
                                    if (dt.Columns.Contains("ExpenseAmount") && dr["ExpenseAmount"].ToString() != string.Empty)
                                    {
                                        decimal rate;
                                        // A decimal parse in the current culture decides which of
                                        // the two paths the amount takes.
                                        if (!decimal.TryParse(dr["ExpenseAmount"].ToString(), out rate))
                                        {
                                            // With prompts off, the unparsable amount is stored
                                            // raw.
                                            if (!isIgnoreAll)
                                            {
                                                // The message quotes the rejected amount.
                                                string strMessage = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row. An expense line is never
                                                // attached in that case.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore stores the text as typed, without padding
                                                    // or rounding.
                                                    string Amount = dr["ExpenseAmount"].ToString();
                                                    ExpenseLineAdd.Amount = Amount;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    // Abort stores it the same way and silences every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    string Amount = dr["ExpenseAmount"].ToString();
                                                    ExpenseLineAdd.Amount = Amount;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the raw text is passed
                                                // through.
                                                string Amount = dr["ExpenseAmount"].ToString();
                                                ExpenseLineAdd.Amount = Amount;
                                            }
                                        }
                                        else
                                        {
                                            // Net conversion needs all of the following:
                                            // GrossToNet equal to 1, a non-empty rate for this
                                            // row's expense tax code, and a bill IsTaxIncluded
                                            // equal to one of the QBConstants tax-included values.
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // BillEntry.IsTaxIncluded was set from this row's
                                                // header above, because this is the new-bill branch.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    // Only the two QBConstants values count as
                                                    // tax-included. Both stored forms, true and false,
                                                    // come from the normalisation above.
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // Converted to decimal from the same text that
                                                        // already passed TryParse.
                                                        decimal Amount = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        // Only the AU, UK and CA country versions divide out
                                                        // the tax. In any other version a tax-included
                                                        // amount is only reformatted.
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // Net = gross / (1 + rate / 100). For example, 110
                                                            // at rate 10 gives 110 / 1.1 = 100, and 57.50 at
                                                            // rate 15 gives 50.
                                                            Amount = Amount / (1 + (d / 100));
                                                        }
                                                        // Rounded to two decimals and padded to six integer
                                                        // digits, so 100 becomes 000100.00. Larger values
                                                        // print every integer digit, so 1234567.891 becomes
                                                        // 1234567.89.
                                                        ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Amount);
                                                    }

                                                }
                                                // Amount is still null when any net condition
                                                // failed. The gross figure is then formatted the
                                                // same way.
                                                if (ExpenseLineAdd.Amount == null)
                                                {
                                                    // The gross path goes through double. For example,
                                                    // 12.5 becomes 000012.50.
                                                    ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                                }
                                            }
                                            else
                                            {
                                                // With gross-to-net off, the same padding applies:
                                                // 86.956 becomes 000086.96.
                                                ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                            }
                                        }


                                    }
                                    // Expense-line memo. It follows the same MAXLENGTH_4000 rule
                                    // as the bill memo but is stored on the line.
                                    if (dt.Columns.Contains("ExpenseMemo") && dr["ExpenseMemo"].ToString() != string.Empty)
                                    {
                                        // Only memos longer than the constant prompt.
                                        if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message embeds the whole memo.
                                                string strMessage = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row, and the bill with it.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the start of the memo, up to the
                                                    // constant's length.
                                                    string Memo = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                    ExpenseLineAdd.Memo = Memo;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort stores the whole memo and stops every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    string Memo = dr["ExpenseMemo"].ToString();
                                                    ExpenseLineAdd.Memo = Memo;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long memo is kept.
                                                string Memo = dr["ExpenseMemo"].ToString();
                                                ExpenseLineAdd.Memo = Memo;
                                            }
                                        }
                                        else
                                        {
                                            // A memo within the limit is stored as given.
                                            string Memo = dr["ExpenseMemo"].ToString();
                                            ExpenseLineAdd.Memo = Memo;
                                        }
                                    }
                                    // Expense-line customer, checked against the literal 1000. The
                                    // same column drives the customer lookup and creation in the
                                    // second pass.
                                    if (dt.Columns.Contains("CustomerFullName") && dr["CustomerFullName"].ToString() != string.Empty)
                                    {
                                        string CustomerFullName = dr["CustomerFullName"].ToString();
                                        // A 1001-character name prompts. A name of exactly 1000
                                        // characters passes unchanged.
                                        if (CustomerFullName.Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message does not quote the name.
                                                string strMessage = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the first 1000 characters when the
                                                    // full-text reference has a FullName.
                                                    ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                    if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                        ExpenseLineAdd.CustomerRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long name and silences every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                    if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                        ExpenseLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long name is kept.
                                                ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                    ExpenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the customer is used as given.
                                            ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                            if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                ExpenseLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                    // Expense-line class, also checked against the literal 1000.
                                    // The answers work as for the customer.
                                    if (dt.Columns.Contains("ClassFullName") && dr["ClassFullName"].ToString() != string.Empty)
                                    {

                                        // The length is read straight from the cell, with no local
                                        // variable.
                                        if (dr["ClassFullName"].ToString().Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // This message does quote the class name.
                                                string strMessage = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row and the unsaved bill.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                    if (ExpenseLineAdd.ClassRef.FullName == null)
                                                        ExpenseLineAdd.ClassRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long class name and stops every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                    if (ExpenseLineAdd.ClassRef.FullName == null)
                                                        ExpenseLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long class name is kept.
                                                ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                if (ExpenseLineAdd.ClassRef.FullName == null)
                                                    ExpenseLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                            if (ExpenseLineAdd.ClassRef.FullName == null)
                                                ExpenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                    // Expense tax code. The tax rate above was already looked up
                                    // from this same cell before its length is checked here.
                                    if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string ExpenseSalesTaxCodeFullName = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                        // Checked against QBLengthConstants.TAXCODE3, like the
                                        // bill-level code.
                                        if (ExpenseSalesTaxCodeFullName.Length > QBLengthConstants.TAXCODE3)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                    if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long code and silences every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                    if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long code is kept.
                                                ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                    ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }

                                    }
                                    // Billable status for the expense line. There is no length
                                    // check and no prompt: the text either matches the enum or
                                    // passes through unchanged.
                                    if (dt.Columns.Contains("BillableStatus") && dr["BillableStatus"].ToString() != string.Empty)
                                    {
                                        try
                                        {
                                            // Parsed case-insensitively into BillableStatus and
                                            // stored as the member name, so a lowercase spelling
                                            // comes back in the enum's own casing. A numeric text
                                            // is also accepted by Enum.Parse and comes back as its
                                            // number or member name.
                                            ExpenseLineAdd.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true));
                                        }
                                        catch
                                        {
                                            // Text that names no member throws, and is stored
                                            // exactly as typed.
                                            ExpenseLineAdd.BillableStatus = dr["BillableStatus"].ToString();
                                        }
                                    }
                                    // Only a line with at least one of its seven fields set is
                                    // attached, so a row that carries item data only adds no empty
                                    // expense line.
                                    if (ExpenseLineAdd.AccountRef != null || ExpenseLineAdd.Amount != null || ExpenseLineAdd.BillableStatus != null || ExpenseLineAdd.ClassRef != null || ExpenseLineAdd.CustomerRef != null || ExpenseLineAdd.Memo != null || ExpenseLineAdd.SalesTaxCodeRef != null)
                                    {
                                        // Attached before the item fields are checked. A Cancel
                                        // during the item checks still discards it, because the
                                        // bill itself is not yet in the collection.
                                        BillEntry.ExpenseLineAdd.Add(ExpenseLineAdd);
                                    }

                                    #endregion
                                    #region Check For Item

                                    // Item line, built from the same row after the expense line.
                                    ItemLineAdd ItemLineAdd = new ItemLineAdd();
                                    if (defaultSettings == null)
                                    {
                                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        BillEntryCollection = null;
                                        return null;
                                    }
                                    // Cleared so the expense line's rate does not carry over into
                                    // the item figures. The item rate comes from
                                    // ItemSalesTaxCodeFullName.
                                    taxRate = string.Empty;
                                    itemPurchaseTax = string.Empty;
                                    // The same GrossToNet test as for the expense line, this time
                                    // applied to the item tax code.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        // As before, the tax lookup happens before the item tax
                                        // code's own length check.
                                        if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                        {
                                            string ExpenseSalesTaxCodeFullName = dr["ItemSalesTaxCodeFullName"].ToString();
                                            itemPurchaseTax = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, ExpenseSalesTaxCodeFullName);
                                            taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemPurchaseTax);
                                        }

                                    }
                                    // The item name is stored without a length check. Its
                                    // colon-separated levels are resolved and created in the
                                    // second pass.
                                    if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                                    {
                                        // The whole text, colons included, becomes the reference.
                                        ItemLineAdd.ItemRef = new ItemRef(dr["ItemFullName"].ToString());
                                        if (ItemLineAdd.ItemRef.FullName == null)
                                            ItemLineAdd.ItemRef.FullName = null;
                                    }
                                    // Item description, checked against
                                    // QBLengthConstants.MAXLENGTH_4000.
                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                    {
                                        // Only descriptions longer than the constant prompt.
                                        if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The full description is embedded in the message.
                                                string strMessage = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row, discarding the expense line
                                                // already attached to the unsaved bill.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the leading part, up to the
                                                    // constant's length.
                                                    string Desc = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                    ItemLineAdd.Desc = Desc;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort stores the whole description and silences
                                                    // every later prompt.
                                                    isIgnoreAll = true;
                                                    string Desc = dr["Description"].ToString();
                                                    ItemLineAdd.Desc = Desc;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long description is kept.
                                                string Desc = dr["Description"].ToString();
                                                ItemLineAdd.Desc = Desc;
                                            }
                                        }

                                        else
                                        {
                                            // A description within the limit is used as given.
                                            string Desc = dr["Description"].ToString();
                                            ItemLineAdd.Desc = Desc;
                                        }
                                    }
                                    // Quantity is passed as raw text, with no numeric check and no
                                    // reformatting.
                                    if (dt.Columns.Contains("Quantity") && dr["Quantity"].ToString() != string.Empty)
                                    {
                                        string Quantity = dr["Quantity"].ToString();
                                        ItemLineAdd.Quantity = Quantity;
                                    }

                                    // Unit of measure, checked against
                                    // QBLengthConstants.MAXLENGTH_31.
                                    if (dt.Columns.Contains("UnitOfMeasure") && dr["UnitOfMeasure"].ToString() != string.Empty)
                                    {
                                        // Only text longer than the constant prompts.
                                        if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the leading characters, up to the
                                                    // constant's length.
                                                    string UnitOfMeasure = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                                    ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the whole text and stops every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                                    ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long unit is kept.
                                                string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                                ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                            }
                                        }

                                        else
                                        {
                                            // Within the limit, the unit is stored as given.
                                            string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                            ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                        }
                                    }
                                    // Item cost. It follows the amount rules, except that a net
                                    // cost is rounded to five decimals and written without
                                    // padding.
                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                    {
                                        decimal number = 0;
                                        // Unparsable text leads to the prompt. Parsable text goes
                                        // to the conversion below.
                                        if (!Decimal.TryParse(dr["Cost"].ToString(), out number))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message quotes the rejected cost.
                                                string strMessage = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore stores the cost exactly as typed.
                                                    string Cost = dr["Cost"].ToString();
                                                    ItemLineAdd.Cost = Cost;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    // Abort stores it the same way and silences every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    string Cost = dr["Cost"].ToString();
                                                    ItemLineAdd.Cost = Cost;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the raw cost is stored.
                                                string Cost = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = Cost;
                                            }
                                        }
                                        else
                                        {
                                            // The net path applies only with gross-to-net on.
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // Needs the item rate found above and a non-empty
                                                // IsTaxIncluded on this new bill.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // Parsed again from text already known to be a valid
                                                        // decimal.
                                                        decimal Cost = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // For example, 100 at rate 15 gives 100 / 1.15 =
                                                            // 86.9565217..., which the next line rounds to
                                                            // 86.95652.
                                                            Cost = Cost / (1 + (d / 100));
                                                        }
                                                        // Math.Round on a decimal rounds to even at
                                                        // midpoints. The result keeps no zero padding,
                                                        // unlike the other cost paths.
                                                        ItemLineAdd.Cost = Convert.ToString(Math.Round(Cost, 5));
                                                    }

                                                }

                                                // Cost is still null when the net conditions failed,
                                                // or when IsTaxIncluded was not a tax-included
                                                // value.
                                                if (ItemLineAdd.Cost == null)
                                                {
                                                    // The gross cost in the padded two-decimal form. For
                                                    // example, 7.5 becomes 000007.50.
                                                    ItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                                }

                                            }
                                            else{

                                                // With gross-to-net off, 3.456 becomes 000003.46.
                                                ItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                            }

                                        }
                                    }
                                    // Item amount. It works like the expense amount, but uses the
                                    // item tax rate.
                                    if (dt.Columns.Contains("ItemAmount") && dr["ItemAmount"].ToString() != string.Empty)
                                    {
                                        decimal number;
                                        // Parsed in the current culture.
                                        if (!Decimal.TryParse(dr["ItemAmount"].ToString(), out number))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message quotes the rejected amount.
                                                string strMessage = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row and the whole unsaved bill.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore stores the raw text.
                                                    string Amount = dr["ItemAmount"].ToString();
                                                    ItemLineAdd.Amount = Amount;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    // Abort stores the raw text and stops every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    string Amount = dr["ItemAmount"].ToString();
                                                    ItemLineAdd.Amount = Amount;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the raw text passes through.
                                                string Amount = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = Amount;
                                            }
                                        }
                                        else
                                        {
                                            // The net conversion uses the same conditions as for
                                            // the expense amount.
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // IsTaxIncluded is again the value just stored on
                                                // this new bill.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // For example, 230 at rate 15 gives 230 / 1.15 = 200
                                                        // in AU, UK or CA.
                                                        decimal Amount = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // With the rate text 0 the amount is unchanged: 50 /
                                                            // (1 + 0) = 50.
                                                            Amount = Amount / (1 + (d / 100));
                                                        }
                                                        // Padded to two decimals, so 200 becomes 000200.00.
                                                        ItemLineAdd.Amount = String.Format("{0:000000.00}", Amount);
                                                    }

                                                }
                                                // Amount is still null when no conversion applied,
                                                // so the gross value is used.
                                                if (ItemLineAdd.Amount == null)
                                                {
                                                    // The gross value goes through double, so 9.999
                                                    // becomes 000010.00.
                                                    ItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                                }
                                            }
                                            else
                                            {
                                                // With gross-to-net off, every parsable amount gets
                                                // this padding.
                                                ItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                            }
                                        }
                                    }
                                    // Item-line customer, separate from CustomerFullName. In the
                                    // second pass this column is queried as a single name, without
                                    // splitting on colons.
                                    if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                                    {
                                        String ItemCustomerFullName = dr["ItemCustomerFullName"].ToString();
                                        // Checked against the literal 1000.
                                        if (ItemCustomerFullName.Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                    if (ItemLineAdd.CustomerRef.FullName == null)
                                                        ItemLineAdd.CustomerRef.FullName = null;
                                                    else
                                                        ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long name and silences every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                    if (ItemLineAdd.CustomerRef.FullName == null)
                                                        ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long name is kept.
                                                ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the customer is used as given.
                                            ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                                ItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                    // Item-line class, checked against the literal 1000.
                                    if (dt.Columns.Contains("ItemClassFullName") && dr["ItemClassFullName"].ToString() != string.Empty)
                                    {

                                        // The cell is read directly, with no local variable.
                                        if (dr["ItemClassFullName"].ToString().Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The message quotes the class name.
                                                string strMessage = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                    if (ItemLineAdd.ClassRef.FullName == null)
                                                        ItemLineAdd.ClassRef.FullName = null;
                                                    else
                                                        ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long class name and stops every
                                                    // later prompt.
                                                    isIgnoreAll = true;
                                                    ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                    if (ItemLineAdd.ClassRef.FullName == null)
                                                        ItemLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long class name is kept.
                                                ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                    ItemLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                                ItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                    // Item tax code, checked against QBLengthConstants.TAXCODE3.
                                    // The item tax rate came from this cell before the check.
                                    if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        String ItemSalesTaxCodeFullName = dr["ItemSalesTaxCodeFullName"].ToString();
                                        // Only codes longer than the constant prompt.
                                        if (ItemSalesTaxCodeFullName.Length > QBLengthConstants.TAXCODE3)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                    if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                    else
                                                        ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long code and silences every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                    if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long code is kept.
                                                ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                    // Item billable status. It uses the same case-insensitive enum
                                    // parse as the expense line, with a raw fallback.
                                    if (dt.Columns.Contains("ItemBillableStatus") && dr["ItemBillableStatus"].ToString() != string.Empty)
                                    {
                                        try
                                        {
                                            // A recognised spelling is stored in the enum member's
                                            // casing.
                                            ItemLineAdd.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["ItemBillableStatus"].ToString(), true));
                                        }
                                        catch
                                        {
                                            // Anything Enum.Parse rejects is stored as typed.
                                            ItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                        }
                                    }
                                    // Override account for the item line, checked against
                                    // QBLengthConstants.ACCOUNTFULLNAME1000.
                                    if (dt.Columns.Contains("OverrideItemAccountFullName") && dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                                    {
                                        String OverrideItemAccountFullName = dr["OverrideItemAccountFullName"].ToString();
                                        // Only names longer than the constant prompt.
                                        if (OverrideItemAccountFullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel drops the row.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                    if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                        ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                    else
                                                        ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    // Abort keeps the long name and stops every later
                                                    // prompt.
                                                    isIgnoreAll = true;
                                                    ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                    if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                        ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                // Prompts are off, so the long name is kept.
                                                ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // Within the limit, the account is used as given.
                                            ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                    // Whenever the TxnID column exists, LinkToTxn ends up
                                    // non-null, even for an empty cell, and that alone is enough
                                    // to attach this item line below.
                                    if (dt.Columns.Contains("TxnID"))
                                    {
                                        // A filled TxnID starts the link with an empty line ID.
                                        if (dr["TxnID"].ToString() != string.Empty)
                                        {
                                            // The empty line ID here is replaced below when
                                            // TxnLineID has a value.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(dr["TxnID"].ToString(),string.Empty);
                                            if (ItemLineAdd.LinkToTxn.TxnID == null && ItemLineAdd.LinkToTxn.TxnLineID==null)
                                            {
                                                ItemLineAdd.LinkToTxn.TxnID = null;
                                                ItemLineAdd.LinkToTxn.TxnLineID = null;
                                            }
                                        }
                                        else
                                        {
                                            // An empty TxnID cell still creates a link, with two
                                            // empty IDs.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, string.Empty);
                                            if (ItemLineAdd.LinkToTxn.TxnID == null)
                                                ItemLineAdd.LinkToTxn.TxnID = null;
                                        }
                                    }
                                    // A line ID rebuilds the link from both IDs, replacing the one
                                    // built just above.
                                    if (dt.Columns.Contains("TxnLineID") && dr["TxnLineID"].ToString() != string.Empty)
                                    {
                                        // The TxnID column is checked again, because the block
                                        // above may not have run.
                                        if (dt.Columns.Contains("TxnID"))
                                        {
                                            if (dr["TxnID"].ToString() != string.Empty)
                                            {
                                                // For example, transaction T and line L give a link
                                                // of T and L.
                                                ItemLineAdd.LinkToTxn = new LinkToTxn(dr["TxnID"].ToString(), dr["TxnLineID"].ToString());
                                                if (ItemLineAdd.LinkToTxn.TxnID == null && ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                {
                                                    ItemLineAdd.LinkToTxn.TxnID = null;
                                                    ItemLineAdd.LinkToTxn.TxnLineID = null;
                                                }
                                            }
                                            else
                                            {
                                                // A blank TxnID cell gives a link holding only the
                                                // line ID.
                                                ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, dr["TxnLineID"].ToString());
                                                if (ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                    ItemLineAdd.LinkToTxn.TxnLineID = null;
                                            }

                                        }
                                        else
                                        {
                                            // Without a TxnID column, the link carries only the
                                            // line ID.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, dr["TxnLineID"].ToString());
                                            if (ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                ItemLineAdd.LinkToTxn.TxnLineID = null;
                                        }
                                    }

                                    //Add item to the Item line Collection
                                    if (ItemLineAdd.Amount != null || ItemLineAdd.BillableStatus != null || ItemLineAdd.ClassRef != null || ItemLineAdd.Cost != null || ItemLineAdd.CustomerRef != null || ItemLineAdd.Desc != null || ItemLineAdd.ItemRef != null || ItemLineAdd.LinkToTxn != null || ItemLineAdd.OverrideItemAccountRef != null || ItemLineAdd.Quantity != null || ItemLineAdd.SalesTaxCodeRef != null || ItemLineAdd.UnitOfMeasure != null)
                                    {
                                        // The line is attached when any of the twelve tested
                                        // fields is set. A row with only TxnID present still
                                        // qualifies, through LinkToTxn.
                                        BillEntry.ItemLineAdd.Add(ItemLineAdd);
                                    }


                                    #endregion
                                    // The bill enters the collection only here, once every check
                                    // in the row has passed or been accepted. From now on, later
                                    // rows can find it by its reference.
                                    BillEntryCollection.Add(BillEntry);
                                }
                                else
                                {
                                    #region case if the Refnumber exists
                                    // Existing-bill branch: the row adds an expense line and an
                                    // item line only. Header columns such as vendor, dates, memo
                                    // and IsTaxIncluded are not read here.
                                    ExpenseLineAdd ExpenseLineAdd = new ExpenseLineAdd();

                                    #region check for Expense


                                    // The same null-settings exit as in the new-bill branch. It
                                    // fires on the first non-blank row that reaches it.
                                    if (defaultSettings == null)
                                    {
                                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        BillEntryCollection = null;
                                        return null;
                                    }
                                    // The rate comes from this row's own expense tax code.
                                    string taxRate = string.Empty;
                                    string itemPurchaseTax = string.Empty;
                                    // Gross-to-net lookups follow, as in the new-bill branch.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                        {
                                            string ExpenseSalesTaxCodeFullName = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                            itemPurchaseTax = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, ExpenseSalesTaxCodeFullName);
                                            taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemPurchaseTax);
                                        }

                                    }
                                    // Expense account. It uses the same limit, constant and
                                    // answers as in the new-bill branch.
                                    if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                                    {
                                        String AccountFullName = dr["AccountFullName"].ToString();
                                        // Oversize names prompt unless an Abort has already
                                        // silenced prompts.
                                        if (AccountFullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Account Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel here skips the row, and neither line is
                                                // added, because both are attached only at the end.
                                                // The existing bill keeps its earlier lines.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    // No discards every bill, including this one.
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                    if (ExpenseLineAdd.AccountRef.FullName == null)
                                                        ExpenseLineAdd.AccountRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                    if (ExpenseLineAdd.AccountRef.FullName == null)
                                                        ExpenseLineAdd.AccountRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                                if (ExpenseLineAdd.AccountRef.FullName == null)
                                                    ExpenseLineAdd.AccountRef.FullName = null;
                                            }

                                        }
                                        else
                                        {
                                            ExpenseLineAdd.AccountRef = new AccountRef(dr["AccountFullName"].ToString());
                                            if (ExpenseLineAdd.AccountRef.FullName == null)
                                                ExpenseLineAdd.AccountRef.FullName = null;
                                        }
                                    }
                                    // Expense amount for a follow-up row. Parsing, prompts and
                                    // formatting are unchanged from the new-bill branch.
                                    if (dt.Columns.Contains("ExpenseAmount") && dr["ExpenseAmount"].ToString() != string.Empty)
                                    {
                                        decimal rate;
                                        if (!decimal.TryParse(dr["ExpenseAmount"].ToString(), out rate))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This ExpenseAmount ( " + dr["ExpenseAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel leaves the existing bill without this row's
                                                // lines.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    string Amount = dr["ExpenseAmount"].ToString();
                                                    ExpenseLineAdd.Amount = Amount;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    string Amount = dr["ExpenseAmount"].ToString();
                                                    ExpenseLineAdd.Amount = Amount;
                                                }
                                            }
                                            else
                                            {
                                                string Amount = dr["ExpenseAmount"].ToString();
                                                ExpenseLineAdd.Amount = Amount;
                                            }
                                        }
                                        else
                                        {
                                            // The net conversion uses the same three conditions as
                                            // before.
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // BillEntry.IsTaxIncluded here is the value stored
                                                // from the first row of this reference, so a later
                                                // row cannot change whether its amounts count as
                                                // tax-included.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // The text passed TryParse just above, so this
                                                        // conversion reads the same number.
                                                        decimal Amount = Convert.ToDecimal(dr["ExpenseAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // For example, 330 at rate 10 gives 300 in AU, UK or
                                                            // CA.
                                                            Amount = Amount / (1 + (d / 100));
                                                        }
                                                        // Padded with two decimals, so 300 becomes
                                                        // 000300.00.
                                                        ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Amount);
                                                    }

                                                }
                                                if (ExpenseLineAdd.Amount == null)
                                                {
                                                    // Gross fallback in the same padded form.
                                                    ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                                }
                                            }
                                            else
                                            {
                                                // With gross-to-net off, only the padding is
                                                // applied.
                                                ExpenseLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ExpenseAmount"].ToString()));
                                            }
                                        }

                                    }
                                    // Expense memo on a follow-up row, under the same
                                    // MAXLENGTH_4000 rule.
                                    if (dt.Columns.Contains("ExpenseMemo") && dr["ExpenseMemo"].ToString() != string.Empty)
                                    {
                                        if (dr["ExpenseMemo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This ExpenseMemo ( " + dr["ExpenseMemo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel skips this row only. Earlier lines on the
                                                // bill remain.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the leading part of the memo.
                                                    string Memo = dr["ExpenseMemo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                    ExpenseLineAdd.Memo = Memo;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    string Memo = dr["ExpenseMemo"].ToString();
                                                    ExpenseLineAdd.Memo = Memo;
                                                }
                                            }
                                            else
                                            {
                                                string Memo = dr["ExpenseMemo"].ToString();
                                                ExpenseLineAdd.Memo = Memo;
                                            }
                                        }
                                        else
                                        {
                                            string Memo = dr["ExpenseMemo"].ToString();
                                            ExpenseLineAdd.Memo = Memo;
                                        }
                                    }
                                    // Expense customer on a follow-up row, checked against the
                                    // literal 1000.
                                    if (dt.Columns.Contains("CustomerFullName") && dr["CustomerFullName"].ToString() != string.Empty)
                                    {
                                        String CustomerFullName = dr["CustomerFullName"].ToString();
                                        if (CustomerFullName.Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                    if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                        ExpenseLineAdd.CustomerRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                    if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                        ExpenseLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                                if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                    ExpenseLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ExpenseLineAdd.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                            if (ExpenseLineAdd.CustomerRef.FullName == null)
                                                ExpenseLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                    // Expense class on a follow-up row, checked against the
                                    // literal 1000.
                                    if (dt.Columns.Contains("ClassFullName") && dr["ClassFullName"].ToString() != string.Empty)
                                    {

                                        if (dr["ClassFullName"].ToString().Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                    if (ExpenseLineAdd.ClassRef.FullName == null)
                                                        ExpenseLineAdd.ClassRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                    if (ExpenseLineAdd.ClassRef.FullName == null)
                                                        ExpenseLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                                if (ExpenseLineAdd.ClassRef.FullName == null)
                                                    ExpenseLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ExpenseLineAdd.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                            if (ExpenseLineAdd.ClassRef.FullName == null)
                                                ExpenseLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                    // Expense tax code on a follow-up row, checked against
                                    // QBLengthConstants.TAXCODE3.
                                    if (dt.Columns.Contains("ExpenseSalesTaxCodeFullName") && dr["ExpenseSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        String ExpenseSalesTaxCodeFullName = dr["ExpenseSalesTaxCodeFullName"].ToString();
                                        if (ExpenseSalesTaxCodeFullName.Length > QBLengthConstants.TAXCODE3)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Expense Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                    if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                    else
                                                        ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                    if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                                if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                    ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ExpenseLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ExpenseSalesTaxCodeFullName"].ToString());
                                            if (ExpenseLineAdd.SalesTaxCodeRef.FullName == null)
                                                ExpenseLineAdd.SalesTaxCodeRef.FullName = null;
                                        }

                                    }
                                    // Billable status parsed as in the new-bill branch.
                                    if (dt.Columns.Contains("BillableStatus") && dr["BillableStatus"].ToString() != string.Empty)
                                    {
                                        try
                                        {
                                            // Case-insensitive enum match, stored as the member
                                            // name.
                                            ExpenseLineAdd.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true));
                                        }
                                        catch
                                        {
                                            // Unmatched text is stored raw.
                                            ExpenseLineAdd.BillableStatus = dr["BillableStatus"].ToString();
                                        }
                                    }

                                    #endregion
                                    #region Check For Item

                                    // Item line for the follow-up row. It is attached, together
                                    // with the expense line, only after every item field below has
                                    // passed.
                                    ItemLineAdd ItemLineAdd = new ItemLineAdd();
                                    if (defaultSettings == null)
                                    {
                                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        BillEntryCollection = null;
                                        return null;
                                    }
                                    // Reset so the expense rate cannot leak into the item figures.
                                    taxRate = string.Empty;
                                    itemPurchaseTax = string.Empty;
                                    // The rate comes from this row's item tax code when
                                    // gross-to-net is on.
                                    if (defaultSettings.GrossToNet == "1")
                                    {
                                        if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                        {
                                            string ExpenseSalesTaxCodeFullName = dr["ItemSalesTaxCodeFullName"].ToString();
                                            itemPurchaseTax = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, ExpenseSalesTaxCodeFullName);
                                            taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemPurchaseTax);
                                        }

                                    }
                                    // The item name is stored whole, with no length check.
                                    if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                                    {
                                        ItemLineAdd.ItemRef = new ItemRef(dr["ItemFullName"].ToString());
                                        if (ItemLineAdd.ItemRef.FullName == null)
                                            ItemLineAdd.ItemRef.FullName = null;
                                    }
                                    // Link fields come before Description in this branch. Neither
                                    // link field prompts, so the order of prompts seen by the user
                                    // is unchanged.
                                    if (dt.Columns.Contains("TxnID"))
                                    {
                                        if (dr["TxnID"].ToString() != string.Empty)
                                        {
                                            // A filled TxnID gives a link with an empty line ID
                                            // for now.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(dr["TxnID"].ToString(), string.Empty);
                                            if (ItemLineAdd.LinkToTxn.TxnID == null && ItemLineAdd.LinkToTxn.TxnLineID == null)
                                            {
                                                ItemLineAdd.LinkToTxn.TxnID = null;
                                                ItemLineAdd.LinkToTxn.TxnLineID = null;
                                            }
                                        }
                                        else
                                        {
                                            // An empty TxnID cell still leaves a non-null link,
                                            // which is enough to attach the item line below.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, string.Empty);
                                            if (ItemLineAdd.LinkToTxn.TxnID == null)
                                                ItemLineAdd.LinkToTxn.TxnID = null;
                                        }
                                    }
                                    // A TxnLineID value rebuilds the link, using TxnID when it is
                                    // present and filled.
                                    if (dt.Columns.Contains("TxnLineID") && dr["TxnLineID"].ToString() != string.Empty)
                                    {
                                        if (dt.Columns.Contains("TxnID"))
                                        {
                                            if (dr["TxnID"].ToString() != string.Empty)
                                            {
                                                // The link carries both IDs.
                                                ItemLineAdd.LinkToTxn = new LinkToTxn(dr["TxnID"].ToString(), dr["TxnLineID"].ToString());
                                                if (ItemLineAdd.LinkToTxn.TxnID == null && ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                {
                                                    ItemLineAdd.LinkToTxn.TxnID = null;
                                                    ItemLineAdd.LinkToTxn.TxnLineID = null;
                                                }
                                            }
                                            else
                                            {
                                                // A blank TxnID gives a link holding only the line
                                                // ID.
                                                ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, dr["TxnLineID"].ToString());
                                                if (ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                    ItemLineAdd.LinkToTxn.TxnLineID = null;
                                            }

                                        }
                                        else
                                        {
                                            // No TxnID column: only the line ID is linked.
                                            ItemLineAdd.LinkToTxn = new LinkToTxn(string.Empty, dr["TxnLineID"].ToString());
                                            if (ItemLineAdd.LinkToTxn.TxnLineID == null)
                                                ItemLineAdd.LinkToTxn.TxnLineID = null;
                                        }
                                    }
                                    // Item description on a follow-up row, under the
                                    // MAXLENGTH_4000 rule.
                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                    {
                                        if (dr["Description"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Description ( " + dr["Description"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the leading part of the description.
                                                    string Desc = dr["Description"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                    ItemLineAdd.Desc = Desc;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    string Desc = dr["Description"].ToString();
                                                    ItemLineAdd.Desc = Desc;
                                                }
                                            }
                                            else
                                            {
                                                string Desc = dr["Description"].ToString();
                                                ItemLineAdd.Desc = Desc;
                                            }
                                        }
                                        else
                                        {
                                            string Desc = dr["Description"].ToString();
                                            ItemLineAdd.Desc = Desc;
                                        }
                                    }
                                    // Quantity is copied raw, as in the other branch.
                                    if (dt.Columns.Contains("Quantity") && dr["Quantity"].ToString() != string.Empty)
                                    {
                                        string Quantity = dr["Quantity"].ToString();
                                        ItemLineAdd.Quantity = Quantity;
                                    }

                                    // Unit of measure, checked against
                                    // QBLengthConstants.MAXLENGTH_31.
                                    if (dt.Columns.Contains("UnitOfMeasure") && dr["UnitOfMeasure"].ToString() != string.Empty)
                                    {
                                        if (dr["UnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This UnitOfMeasure ( " + dr["UnitOfMeasure"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the leading characters.
                                                    string UnitOfMeasure = dr["UnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                                    ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                                    ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                                }
                                            }
                                            else
                                            {
                                                string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                                ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                            }
                                        }
                                        else
                                        {
                                            string UnitOfMeasure = dr["UnitOfMeasure"].ToString();
                                            ItemLineAdd.UnitOfMeasure = UnitOfMeasure;
                                        }
                                    }
                                    // Item cost on a follow-up row. It uses the five-decimal net
                                    // rounding as in the new-bill branch.
                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                    {
                                        decimal number = 0;
                                        if (!Decimal.TryParse(dr["Cost"].ToString(), out number))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Cost ( " + dr["Cost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    string Cost = dr["Cost"].ToString();
                                                    ItemLineAdd.Cost = Cost;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    string Cost = dr["Cost"].ToString();
                                                    ItemLineAdd.Cost = Cost;
                                                }
                                            }
                                            else
                                            {
                                                string Cost = dr["Cost"].ToString();
                                                ItemLineAdd.Cost = Cost;
                                            }
                                        }
                                        else
                                        {
                                            // Gross-to-net applies only with the setting equal to
                                            // 1.
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // This IsTaxIncluded is the one stored from the
                                                // bill's first row.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // The text already passed the decimal parse above.
                                                        decimal Cost = Convert.ToDecimal(dr["Cost"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // For example, 50 at rate 25 gives 50 / 1.25 = 40.
                                                            Cost = Cost / (1 + (d / 100));
                                                        }
                                                        // Rounded to five decimals, with no padding.
                                                        ItemLineAdd.Cost = Convert.ToString(Math.Round(Cost, 5));
                                                    }

                                                }

                                                if (ItemLineAdd.Cost == null)
                                                {
                                                    // Gross fallback with two-decimal padding, so 40
                                                    // becomes 000040.00.
                                                    ItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                                }

                                            }
                                            else
                                            {

                                                // With gross-to-net off, the cost is padded the same
                                                // way.
                                                ItemLineAdd.Cost = String.Format("{0:000000.00}", Convert.ToDouble(dr["Cost"].ToString()));
                                            }
                                        }
                                    }
                                    // Item amount on a follow-up row, using the same rules as the
                                    // expense amount.
                                    if (dt.Columns.Contains("ItemAmount") && dr["ItemAmount"].ToString() != string.Empty)
                                    {
                                        decimal number;
                                        if (!Decimal.TryParse(dr["ItemAmount"].ToString(), out number))
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This ItemAmount ( " + dr["ItemAmount"].ToString() + " ) is not valid .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                // Cancel skips this row's lines.
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    string Amount = dr["ItemAmount"].ToString();
                                                    ItemLineAdd.Amount = Amount;
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    string Amount = dr["ItemAmount"].ToString();
                                                    ItemLineAdd.Amount = Amount;
                                                }
                                            }
                                            else
                                            {
                                                string Amount = dr["ItemAmount"].ToString();
                                                ItemLineAdd.Amount = Amount;
                                            }
                                        }
                                        else
                                        {
                                            if (defaultSettings.GrossToNet == "1")
                                            {
                                                // The net test again relies on the bill's stored
                                                // IsTaxIncluded, not on this row's cell.
                                                if (taxRate != string.Empty && BillEntry.IsTaxIncluded != null && BillEntry.IsTaxIncluded != string.Empty)
                                                {
                                                    if (BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_TRUE || BillEntry.IsTaxIncluded == QBConstants.IsTaxIncluded_1) //if tax included
                                                    {
                                                        // Parsed from validated text.
                                                        decimal Amount = Convert.ToDecimal(dr["ItemAmount"].ToString());
                                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                        {
                                                            decimal d = Convert.ToDecimal(taxRate);
                                                            // For example, 21 at rate 5 gives 21 / 1.05 = 20.
                                                            Amount = Amount / (1 + (d / 100));
                                                        }
                                                        // 20 becomes 000020.00.
                                                        ItemLineAdd.Amount = String.Format("{0:000000.00}", Amount);
                                                    }

                                                }
                                                if (ItemLineAdd.Amount == null)
                                                {
                                                    // Gross fallback with two-decimal padding.
                                                    ItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                                }
                                            }
                                            else
                                            {
                                                // With gross-to-net off, the amount is only padded.
                                                ItemLineAdd.Amount = String.Format("{0:000000.00}", Convert.ToDouble(dr["ItemAmount"].ToString()));
                                            }
                                        }
                                    }
                                    // Item customer on a follow-up row, checked against the
                                    // literal 1000.
                                    if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                                    {
                                        String ItemCustomerFullName = dr["ItemCustomerFullName"].ToString();
                                        if (ItemCustomerFullName.Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Item Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                    if (ItemLineAdd.CustomerRef.FullName == null)
                                                        ItemLineAdd.CustomerRef.FullName = null;
                                                    else
                                                        ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                    if (ItemLineAdd.CustomerRef.FullName == null)
                                                        ItemLineAdd.CustomerRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                                if (ItemLineAdd.CustomerRef.FullName == null)
                                                    ItemLineAdd.CustomerRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.CustomerRef = new CustomerRef(dr["ItemCustomerFullName"].ToString());
                                            if (ItemLineAdd.CustomerRef.FullName == null)
                                                ItemLineAdd.CustomerRef.FullName = null;
                                        }
                                    }
                                    // Item class on a follow-up row, checked against the literal
                                    // 1000.
                                    if (dt.Columns.Contains("ItemClassFullName") && dr["ItemClassFullName"].ToString() != string.Empty)
                                    {

                                        if (dr["ItemClassFullName"].ToString().Length > 1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Item Class name (" + dr["ItemClassFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to 1000 characters when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                    if (ItemLineAdd.ClassRef.FullName == null)
                                                        ItemLineAdd.ClassRef.FullName = null;
                                                    else
                                                        ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString().Substring(0, 1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                    if (ItemLineAdd.ClassRef.FullName == null)
                                                        ItemLineAdd.ClassRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                                if (ItemLineAdd.ClassRef.FullName == null)
                                                    ItemLineAdd.ClassRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.ClassRef = new ClassRef(dr["ItemClassFullName"].ToString());
                                            if (ItemLineAdd.ClassRef.FullName == null)
                                                ItemLineAdd.ClassRef.FullName = null;
                                        }
                                    }
                                    // Item tax code on a follow-up row, checked against
                                    // QBLengthConstants.TAXCODE3.
                                    if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        String ItemSalesTaxCodeFullName = dr["ItemSalesTaxCodeFullName"].ToString();
                                        if (ItemSalesTaxCodeFullName.Length > QBLengthConstants.TAXCODE3)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This Item Sales Tax Code Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                    if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                    else
                                                        ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                    if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                        ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                                if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                    ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.SalesTaxCodeRef = new SalesTaxCodeRef(dr["ItemSalesTaxCodeFullName"].ToString());
                                            if (ItemLineAdd.SalesTaxCodeRef.FullName == null)
                                                ItemLineAdd.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                    // Item billable status. Enum names are matched in any case,
                                    // and anything else is stored raw.
                                    if (dt.Columns.Contains("ItemBillableStatus") && dr["ItemBillableStatus"].ToString() != string.Empty)
                                    {
                                        try
                                        {
                                            // A recognised value is stored in the enum's casing.
                                            ItemLineAdd.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["ItemBillableStatus"].ToString(), true));
                                        }
                                        catch
                                        {
                                            ItemLineAdd.BillableStatus = dr["ItemBillableStatus"].ToString();
                                        }
                                    }
                                    // Override account on a follow-up row, checked against
                                    // QBLengthConstants.ACCOUNTFULLNAME1000.
                                    if (dt.Columns.Contains("OverrideItemAccountFullName") && dr["OverrideItemAccountFullName"].ToString() != string.Empty)
                                    {
                                        String OverrideItemAccountFullName = dr["OverrideItemAccountFullName"].ToString();
                                        if (OverrideItemAccountFullName.Length > QBLengthConstants.ACCOUNTFULLNAME1000)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMessage = "This OverrideItemAccount Fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);

                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                {
                                                    BillEntryCollection = null;
                                                    return null;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Cut to the constant's length when the full-text
                                                    // reference has a FullName.
                                                    ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                    if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                        ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                    else
                                                        ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString().Substring(0, QBLengthConstants.ACCOUNTFULLNAME1000));
                                                }
                                                else if (Convert.ToString(result) == "Abort")
                                                {

                                                    isIgnoreAll = true;
                                                    ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                    if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                        ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                                }
                                            }
                                            else
                                            {
                                                ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                                if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                    ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            ItemLineAdd.OverrideItemAccountRef = new OverrideItemAccountRef(dr["OverrideItemAccountFullName"].ToString());
                                            if (ItemLineAdd.OverrideItemAccountRef.FullName == null)
                                                ItemLineAdd.OverrideItemAccountRef.FullName = null;
                                        }
                                    }
                                    // In this branch the bill is already in the collection, so the
                                    // row's lines join it only here, once no value of the row was
                                    // cancelled; a Cancel above drops the whole row.
                                    if (ExpenseLineAdd.AccountRef != null || ExpenseLineAdd.Amount != null || ExpenseLineAdd.BillableStatus != null || ExpenseLineAdd.ClassRef != null || ExpenseLineAdd.CustomerRef != null || ExpenseLineAdd.Memo != null || ExpenseLineAdd.SalesTaxCodeRef != null)
                                    {
                                        BillEntry.ExpenseLineAdd.Add(ExpenseLineAdd);
                                    }
                                    // Same twelve-field test as in the new-bill branch. A present
                                    // TxnID column again makes the item line count as filled.
                                    if (ItemLineAdd.Amount != null || ItemLineAdd.BillableStatus != null || ItemLineAdd.ClassRef != null || ItemLineAdd.Cost != null || ItemLineAdd.CustomerRef != null || ItemLineAdd.Desc != null || ItemLineAdd.ItemRef != null || ItemLineAdd.LinkToTxn != null || ItemLineAdd.OverrideItemAccountRef != null || ItemLineAdd.Quantity != null || ItemLineAdd.SalesTaxCodeRef != null || ItemLineAdd.UnitOfMeasure != null)
                                    {
                                        // The item line joins the existing bill after its expense
                                        // line, so lines keep the order of their rows.
                                        BillEntry.ItemLineAdd.Add(ItemLineAdd);
                                    }
                                    #endregion
                                }
                                
                                #endregion
                        }
                        else
                        {
                            // Cancellation during the first pass ends the import with null. The
                            // second pass never runs in that case.
                            BillEntryCollection = null;
                            return null;
                        }
                    
                }

                // Second pass over every row, including rows skipped as blank or dropped after a
                // Cancel answer, so records can be created in QuickBooks for names from rows that
                // are not imported. Each missing name is added at once, and no bill is sent here.
                foreach (DataRow dr in dt.Rows)
                {


                    // Cancellation is checked per row again. This pass neither sleeps nor reports
                    // progress.
                    if (!bw.CancellationPending)
                    {
                        #region Customer Custom field
                        // The customer path is split on colons into levels, and each level is
                        // queried and, when missing, created under its parent.
                        if (dt.Columns.Contains("CustomerFullName") && dr["CustomerFullName"].ToString() != string.Empty)
                        {
                            // The whole cell text is read here, whatever an Ignore answer did to
                            // the line's copy in the first pass.
                            string CustomerFullName = dr["CustomerFullName"].ToString();
                            // Fifteen slots for a name without colons: slot 0 takes the name and
                            // the null slots are skipped. With colons, the array is replaced by
                            // the Split result, whose length equals the number of parts.
                            string[] arrSplit = new string[15];
                            if (CustomerFullName.Contains(":"))
                                arrSplit = CustomerFullName.Split(':');
                            else
                                arrSplit[0] = dr["CustomerFullName"].ToString();

                            // Levels are walked from the top, so within one row a parent is
                            // queried and, if needed, added before its child.
                            for (int i = 0; i < arrSplit.Length; i++)
                            {
                                // j and k are reset for each level and used only as loop counters
                                // for building paths.
                                int j = 0;
                                int k = 0;
                                // Empty parts, as from a doubled colon, are not queried or created
                                // as levels.
                                if (arrSplit[i] != null && arrSplit[i] != string.Empty)
                                {
                                    #region Construction of xml
                                    // A fresh request document is built for each level:
                                    // declaration, qbxml processing instruction, and QBXML root.
                                    XmlDocument inputXmlDoc = new XmlDocument();
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    // The qbxml version comes from CommonUtilities'
                                    // SuportedVersion.
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                                    inputXmlDoc.AppendChild(qbXML);
                                    XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    // There is one request per message, so stopOnError has nothing
                                    // after it to stop.
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement CustomerQueryRq = inputXmlDoc.CreateElement("CustomerQueryRq");
                                    qbXMLMsgsRq.AppendChild(CustomerQueryRq);
                                    // Request ID 1 is used for every request, because each message
                                    // carries only one.
                                    CustomerQueryRq.SetAttribute("requestID", "1");
                                    // Deeper levels query the path built from trimmed parts 0 to
                                    // i, each followed by a colon. For Parent:Child the second
                                    // query is Parent:Child: with a trailing colon. For A::B the
                                    // empty middle part is skipped, and the third query is A:B:.
                                    if (i > 0)
                                    {
                                        if (arrSplit[i] != null && arrSplit[i] != string.Empty)
                                        {
                                            XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                            // Parts before the current one are joined as well, so
                                            // the query names the full path down to level i.
                                            for (k = 0; k <= i; k++)
                                            {
                                                if (arrSplit[k].Trim() != string.Empty)
                                                {
                                                    FullName.InnerText = FullName.InnerText + arrSplit[k].Trim() + ":";
                                                }
                                            }
                                            // An element is appended only when the joined path is
                                            // non-empty.
                                            if (FullName.InnerText != string.Empty)
                                                CustomerQueryRq.AppendChild(FullName);
                                        }
                                    }
                                    else
                                    {
                                        // The top level queries the first part untrimmed, so a
                                        // leading space is sent as typed.
                                        XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                        FullName.InnerText = arrSplit[i];
                                        CustomerQueryRq.AppendChild(FullName);
                                    }
                                    // The request is serialised before sending.
                                    string CustomerQueryRqstr = inputXmlDoc.OuterXml;
                                    string CustomerQueryRs = string.Empty;
                                    try
                                    {
                                        // Sent synchronously through the request processor, with
                                        // the session ticket held by CommonUtilities.
                                        CustomerQueryRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, CustomerQueryRqstr);
                                    }
                                    catch (Exception excep)
                                    {
                                        // A thrown request is only logged. The response stays
                                        // empty, and the finally block skips this level.
                                        CommonUtilities.WriteErrorLog(excep.Message);
                                        CommonUtilities.WriteErrorLog(excep.StackTrace);
                                    }
                                    finally
                                    {
                                        // Runs whether or not the request threw. An exception
                                        // raised while parsing here is not caught in this method
                                        // and ends the import.
                                        if (CustomerQueryRs != string.Empty)
                                        {
                                            XmlDocument outputXMLDoc = new XmlDocument();
                                            // With no resolver set, LoadXml does not fetch
                                            // external DTDs or entities named in the response.
                                            outputXMLDoc.XmlResolver = null;
                                            outputXMLDoc.LoadXml(CustomerQueryRs);
                                            string CustomerQueryRsstatusSeverity = string.Empty;
                                            // If several CustomerQueryRs nodes came back, the
                                            // severity of the last one is the one used.
                                            foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                            {
                                                CustomerQueryRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            // Clears the parsed response once its severity has
                                            // been read.
                                            outputXMLDoc.RemoveAll();
                                            // A warning or error status on the query is taken to
                                            // mean the customer is missing. Any other status
                                            // leaves it alone.
                                            if (CustomerQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn || CustomerQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityError)
                                            {
                                                //Create A Customer Using CustomerAdd Under the Parent if specified

                                                #region Construction of xml
                                                XmlDocument inputXmlDoc1 = new XmlDocument();

                                                // The add request has the same envelope as the
                                                // query: version instruction, QBXML root and
                                                // stopOnError.
                                                inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                                inputXmlDoc1.AppendChild(qbXML1);
                                                XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                qbXML1.AppendChild(qbXMLMsgsRq1);
                                                qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                XmlElement CustomerAddRq = inputXmlDoc1.CreateElement("CustomerAddRq");
                                                qbXMLMsgsRq1.AppendChild(CustomerAddRq);
                                                CustomerAddRq.SetAttribute("requestID", "1");
                                                // CustomerAdd holds the name, the optional parent
                                                // and the optional addresses.
                                                XmlElement CustomerAdd = inputXmlDoc1.CreateElement("CustomerAdd");
                                                CustomerAddRq.AppendChild(CustomerAdd);
                                                XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                                // Name is the untrimmed part, while the parent path
                                                // below is built from trimmed parts.
                                                Name.InnerText = arrSplit[i];
                                                CustomerAdd.AppendChild(Name);
                                                // The ParentRef path for level i joins trimmed parts
                                                // 0 to i-1, each followed by a colon. Creating Child
                                                // under Parent:Child sends ParentRef Parent: .
                                                if (i > 0 && arrSplit[i] != null && arrSplit[i] != string.Empty)
                                                {
                                                    XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                    j = 0;
                                                    // j runs from 0 up to, but not including, the
                                                    // current level.
                                                    for (; j <= i - 1; j++)
                                                    {
                                                        if (arrSplit[j].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + arrSplit[j].Trim() + ":";
                                                        }
                                                    }
                                                    // The top level, or a path made only of blanks, gets
                                                    // no ParentRef.
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputXmlDoc1.CreateElement("ParentRef");
                                                        CustomerAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(FullName);
                                                    }

                                                }
                                                // BillAddress is appended whenever any Bill column
                                                // exists in the table. If this row's cells are all
                                                // empty, the element is sent with no children. Every
                                                // level of the path gets the same address.
                                                if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                                {
                                                    XmlElement BillAddress = inputXmlDoc1.CreateElement("BillAddress");
                                                    CustomerAdd.AppendChild(BillAddress);
                                                    // Each address part is added only when its column
                                                    // exists and the cell is non-empty, so blank parts
                                                    // are left out.
                                                    if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr1 = inputXmlDoc1.CreateElement("Addr1");
                                                        Addr1.InnerText = dr["BillAddr1"].ToString();
                                                        BillAddress.AppendChild(Addr1);
                                                    }
                                                    if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr2 = inputXmlDoc1.CreateElement("Addr2");
                                                        Addr2.InnerText = dr["BillAddr2"].ToString();
                                                        BillAddress.AppendChild(Addr2);
                                                    }
                                                    if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr3 = inputXmlDoc1.CreateElement("Addr3");
                                                        Addr3.InnerText = dr["BillAddr3"].ToString();
                                                        BillAddress.AppendChild(Addr3);
                                                    }
                                                    if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr4 = inputXmlDoc1.CreateElement("Addr4");
                                                        Addr4.InnerText = dr["BillAddr4"].ToString();
                                                        BillAddress.AppendChild(Addr4);
                                                    }
                                                    if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr5 = inputXmlDoc1.CreateElement("Addr5");
                                                        Addr5.InnerText = dr["BillAddr5"].ToString();
                                                        BillAddress.AppendChild(Addr5);
                                                    }
                                                    if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                                    {
                                                        XmlElement City = inputXmlDoc1.CreateElement("City");
                                                        City.InnerText = dr["BillCity"].ToString();
                                                        BillAddress.AppendChild(City);
                                                    }
                                                    if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                                    {
                                                        XmlElement State = inputXmlDoc1.CreateElement("State");
                                                        State.InnerText = dr["BillState"].ToString();
                                                        BillAddress.AppendChild(State);
                                                    }

                                                    // Postal code, country and note follow the same
                                                    // presence rule.
                                                    if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                                    {
                                                        XmlElement PostalCode = inputXmlDoc1.CreateElement("PostalCode");
                                                        PostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                        BillAddress.AppendChild(PostalCode);
                                                    }
                                                    if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Country = inputXmlDoc1.CreateElement("Country");
                                                        Country.InnerText = dr["BillCountry"].ToString();
                                                        BillAddress.AppendChild(Country);
                                                    }
                                                    if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Note = inputXmlDoc1.CreateElement("Note");
                                                        Note.InnerText = dr["BillNote"].ToString();
                                                        BillAddress.AppendChild(Note);
                                                    }

                                                }

                                                // ShipAddress follows the same rules as BillAddress,
                                                // using the Ship columns.
                                                if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                                {
                                                    XmlElement ShipAddress = inputXmlDoc1.CreateElement("ShipAddress");
                                                    CustomerAdd.AppendChild(ShipAddress);
                                                    // Ship parts are added only when their cells are
                                                    // filled.
                                                    if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr1 = inputXmlDoc1.CreateElement("Addr1");
                                                        Addr1.InnerText = dr["ShipAddr1"].ToString();
                                                        ShipAddress.AppendChild(Addr1);
                                                    }
                                                    if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr2 = inputXmlDoc1.CreateElement("Addr2");
                                                        Addr2.InnerText = dr["ShipAddr2"].ToString();
                                                        ShipAddress.AppendChild(Addr2);
                                                    }
                                                    if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr3 = inputXmlDoc1.CreateElement("Addr3");
                                                        Addr3.InnerText = dr["ShipAddr3"].ToString();
                                                        ShipAddress.AppendChild(Addr3);
                                                    }
                                                    if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr4 = inputXmlDoc1.CreateElement("Addr4");
                                                        Addr4.InnerText = dr["ShipAddr4"].ToString();
                                                        ShipAddress.AppendChild(Addr4);
                                                    }
                                                    if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Addr5 = inputXmlDoc1.CreateElement("Addr5");
                                                        Addr5.InnerText = dr["ShipAddr5"].ToString();
                                                        ShipAddress.AppendChild(Addr5);
                                                    }
                                                    if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                                    {
                                                        XmlElement City = inputXmlDoc1.CreateElement("City");
                                                        City.InnerText = dr["ShipCity"].ToString();
                                                        ShipAddress.AppendChild(City);
                                                    }
                                                    if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                                    {
                                                        XmlElement State = inputXmlDoc1.CreateElement("State");
                                                        State.InnerText = dr["ShipState"].ToString();
                                                        ShipAddress.AppendChild(State);
                                                    }

                                                    if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                                    {
                                                        XmlElement PostalCode = inputXmlDoc1.CreateElement("PostalCode");
                                                        PostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                        ShipAddress.AppendChild(PostalCode);
                                                    }
                                                    if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Country = inputXmlDoc1.CreateElement("Country");
                                                        Country.InnerText = dr["ShipCountry"].ToString();
                                                        ShipAddress.AppendChild(Country);
                                                    }
                                                    if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Note = inputXmlDoc1.CreateElement("Note");
                                                        Note.InnerText = dr["ShipNote"].ToString();
                                                        ShipAddress.AppendChild(Note);
                                                    }

                                                }

                                                // The add request is serialised after all its parts
                                                // have been attached.
                                                string inputXML1 = inputXmlDoc1.OuterXml;
                                                string CustomerAddRs = string.Empty;
                                                try
                                                {
                                                    // The add request is sent. A thrown exception is
                                                    // logged, and the customer is not created.
                                                    CustomerAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);

                                                }
                                                catch (Exception excep)
                                                {
                                                    // Message and stack trace are logged separately.
                                                    CommonUtilities.WriteErrorLog(excep.Message);
                                                    CommonUtilities.WriteErrorLog(excep.StackTrace);
                                                }
                                                finally
                                                {

                                                    // Parses the add response only when one came back.
                                                    if (CustomerAddRs != string.Empty)
                                                    {
                                                        XmlDocument outputXMLDoc1 = new XmlDocument();
                                                        outputXMLDoc1.XmlResolver = null;
                                                        outputXMLDoc1.LoadXml(CustomerAddRs);
                                                        // Every CustomerAddRs node is checked, not only the
                                                        // last one.
                                                        foreach (XmlNode oNode in outputXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                        {
                                                            string responseSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                            // Only an error status shows a dialog. A warning on
                                                            // this add is ignored, unlike the item, vendor and
                                                            // account adds further down.
                                                            if (responseSeverity == CommonUtilities.GetInstance().SeverityError)
                                                            {
                                                                string statusMessage = "New Customer could not be created into QuickBooks \n ";
                                                                // The dialog text is the fixed lead line followed by
                                                                // the status message QuickBooks returned.
                                                                statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString() + "\n";

                                                                ErrorSummary ErrSummary = new ErrorSummary(statusMessage);

                                                                // Modal: the pass waits until the user closes the
                                                                // dialog, once for each failed add.
                                                                ErrSummary.ShowDialog();

                                                            }

                                                        }
                                                    }
                                                }
                                                #endregion

                                            }
                                        }
                                    }
                                    #endregion
                                }

                            }
                        }

                        #endregion

                        #region ItemCustomer Custom field
                        // The item-line customer is queried and, if missing, created under its
                        // whole text as a single name, colons included, with the row's bill and
                        // ship addresses.
                        if (dt.Columns.Contains("ItemCustomerFullName") && dr["ItemCustomerFullName"].ToString() != string.Empty)
                        {
                            #region Construction of xml
                            XmlDocument inputXmlDoc = new XmlDocument();
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                            inputXmlDoc.AppendChild(qbXML);
                            XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                            qbXML.AppendChild(qbXMLMsgsRq);
                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                            XmlElement CustomerQueryRq = inputXmlDoc.CreateElement("CustomerQueryRq");
                            qbXMLMsgsRq.AppendChild(CustomerQueryRq);
                            CustomerQueryRq.SetAttribute("requestID", "1");
                            XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                            // The full cell text is queried, so Parent:Child is looked up as that
                            // exact full name.
                            FullName.InnerText = dr["ItemCustomerFullName"].ToString();
                            CustomerQueryRq.AppendChild(FullName);
                            string CustomerQueryRqstr = inputXmlDoc.OuterXml;
                            string CustomerQueryRs = string.Empty;
                            try
                            {
                                // Sent synchronously. Failures are logged in the catch below.
                                CustomerQueryRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, CustomerQueryRqstr);
                            }
                            catch (Exception excep)
                            {
                                CommonUtilities.WriteErrorLog(excep.Message);
                                CommonUtilities.WriteErrorLog(excep.StackTrace);
                            }
                            finally
                            {
                                // Skipped when the request threw or returned nothing.
                                if (CustomerQueryRs != string.Empty)
                                {
                                    XmlDocument outputXMLDoc = new XmlDocument();
                                    outputXMLDoc.XmlResolver = null;
                                    outputXMLDoc.LoadXml(CustomerQueryRs);
                                    string CustomerQueryRsstatusSeverity = string.Empty;
                                    // As before, the last node's severity is the one used.
                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                    {
                                        CustomerQueryRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                    }
                                    outputXMLDoc.RemoveAll();
                                    // A warning or error on the query triggers creation.
                                    if (CustomerQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn || CustomerQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityError)
                                    {
                                        #region Construction of xml
                                        XmlDocument inputXmlDoc1 = new XmlDocument();
                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                        inputXmlDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement CustomerAddRq = inputXmlDoc1.CreateElement("CustomerAddRq");
                                        qbXMLMsgsRq1.AppendChild(CustomerAddRq);
                                        CustomerAddRq.SetAttribute("requestID", "1");
                                        XmlElement CustomerAdd = inputXmlDoc1.CreateElement("CustomerAdd");
                                        CustomerAddRq.AppendChild(CustomerAdd);
                                        XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                        // The whole text becomes the new customer's Name, with no
                                        // ParentRef.
                                        Name.InnerText = dr["ItemCustomerFullName"].ToString();
                                        CustomerAdd.AppendChild(Name);

                                        // Address elements follow the same column-presence rule as
                                        // for CustomerFullName.
                                        if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                        {
                                            XmlElement BillAddress = inputXmlDoc1.CreateElement("BillAddress");
                                            CustomerAdd.AppendChild(BillAddress);
                                            if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr1 = inputXmlDoc1.CreateElement("Addr1");
                                                Addr1.InnerText = dr["BillAddr1"].ToString();
                                                BillAddress.AppendChild(Addr1);
                                            }
                                            if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr2 = inputXmlDoc1.CreateElement("Addr2");
                                                Addr2.InnerText = dr["BillAddr2"].ToString();
                                                BillAddress.AppendChild(Addr2);
                                            }
                                            if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr3 = inputXmlDoc1.CreateElement("Addr3");
                                                Addr3.InnerText = dr["BillAddr3"].ToString();
                                                BillAddress.AppendChild(Addr3);
                                            }
                                            if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr4 = inputXmlDoc1.CreateElement("Addr4");
                                                Addr4.InnerText = dr["BillAddr4"].ToString();
                                                BillAddress.AppendChild(Addr4);
                                            }
                                            if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr5 = inputXmlDoc1.CreateElement("Addr5");
                                                Addr5.InnerText = dr["BillAddr5"].ToString();
                                                BillAddress.AppendChild(Addr5);
                                            }
                                            if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                            {
                                                XmlElement City = inputXmlDoc1.CreateElement("City");
                                                City.InnerText = dr["BillCity"].ToString();
                                                BillAddress.AppendChild(City);
                                            }
                                            if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                            {
                                                XmlElement State = inputXmlDoc1.CreateElement("State");
                                                State.InnerText = dr["BillState"].ToString();
                                                BillAddress.AppendChild(State);
                                            }

                                            if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                            {
                                                XmlElement PostalCode = inputXmlDoc1.CreateElement("PostalCode");
                                                PostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                BillAddress.AppendChild(PostalCode);
                                            }
                                            if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                            {
                                                XmlElement Country = inputXmlDoc1.CreateElement("Country");
                                                Country.InnerText = dr["BillCountry"].ToString();
                                                BillAddress.AppendChild(Country);
                                            }
                                            if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                            {
                                                XmlElement Note = inputXmlDoc1.CreateElement("Note");
                                                Note.InnerText = dr["BillNote"].ToString();
                                                BillAddress.AppendChild(Note);
                                            }

                                        }

                                        // Ship address, using the same rule.
                                        if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                        {
                                            XmlElement ShipAddress = inputXmlDoc1.CreateElement("ShipAddress");
                                            CustomerAdd.AppendChild(ShipAddress);
                                            if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr1 = inputXmlDoc1.CreateElement("Addr1");
                                                Addr1.InnerText = dr["ShipAddr1"].ToString();
                                                ShipAddress.AppendChild(Addr1);
                                            }
                                            if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr2 = inputXmlDoc1.CreateElement("Addr2");
                                                Addr2.InnerText = dr["ShipAddr2"].ToString();
                                                ShipAddress.AppendChild(Addr2);
                                            }
                                            if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr3 = inputXmlDoc1.CreateElement("Addr3");
                                                Addr3.InnerText = dr["ShipAddr3"].ToString();
                                                ShipAddress.AppendChild(Addr3);
                                            }
                                            if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr4 = inputXmlDoc1.CreateElement("Addr4");
                                                Addr4.InnerText = dr["ShipAddr4"].ToString();
                                                ShipAddress.AppendChild(Addr4);
                                            }
                                            if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                            {
                                                XmlElement Addr5 = inputXmlDoc1.CreateElement("Addr5");
                                                Addr5.InnerText = dr["ShipAddr5"].ToString();
                                                ShipAddress.AppendChild(Addr5);
                                            }
                                            if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                            {
                                                XmlElement City = inputXmlDoc1.CreateElement("City");
                                                City.InnerText = dr["ShipCity"].ToString();
                                                ShipAddress.AppendChild(City);
                                            }
                                            if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                            {
                                                XmlElement State = inputXmlDoc1.CreateElement("State");
                                                State.InnerText = dr["ShipState"].ToString();
                                                ShipAddress.AppendChild(State);
                                            }

                                            if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                            {
                                                XmlElement PostalCode = inputXmlDoc1.CreateElement("PostalCode");
                                                PostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                ShipAddress.AppendChild(PostalCode);
                                            }
                                            if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                            {
                                                XmlElement Country = inputXmlDoc1.CreateElement("Country");
                                                Country.InnerText = dr["ShipCountry"].ToString();
                                                ShipAddress.AppendChild(Country);
                                            }
                                            if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                            {
                                                XmlElement Note = inputXmlDoc1.CreateElement("Note");
                                                Note.InnerText = dr["ShipNote"].ToString();
                                                ShipAddress.AppendChild(Note);
                                            }

                                        }

                                        string inputXML1 = inputXmlDoc1.OuterXml;
                                        string CustomerAddRs = string.Empty;
                                        try
                                        {
                                            // Add request. A thrown exception is only logged.
                                            CustomerAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);

                                        }
                                        catch (Exception excep)
                                        {
                                            CommonUtilities.WriteErrorLog(excep.Message);
                                            CommonUtilities.WriteErrorLog(excep.StackTrace);
                                        }
                                        finally
                                        {

                                            // Parsed only when a response arrived.
                                            if (CustomerAddRs != string.Empty)
                                            {
                                                XmlDocument outputXMLDoc1 = new XmlDocument();
                                                outputXMLDoc1.XmlResolver = null;
                                                outputXMLDoc1.LoadXml(CustomerAddRs);
                                                foreach (XmlNode oNode in outputXMLDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                {
                                                    string responseSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    // Only the error status opens the dialog.
                                                    if (responseSeverity == CommonUtilities.GetInstance().SeverityError)
                                                    {
                                                        //	This should display an error window.
                                                        string statusMessage = "New Customer could not be created into QuickBooks \n ";
                                                        statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString() + "\n";

                                                        ErrorSummary ErrSummary = new ErrorSummary(statusMessage);

                                                        ErrSummary.ShowDialog();

                                                    }

                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            #endregion

                        }


                        #endregion

                        #region Construction of Items  xml...
                        // Item path: the row's cost is worked out once, then each colon-separated
                        // level is queried and, if missing, created as the item type chosen in the
                        // settings.
                        if (dt.Columns.Contains("ItemFullName") && dr["ItemFullName"].ToString() != string.Empty)
                        {
                            #region Construction...

                            #region Declare Variables... groupfullname,istaxincluded,cost

                            // The whole cell text is read, untrimmed.
                            string itemFullName = dr["ItemFullName"].ToString();
                            // Same fifteen-slot scheme as for customers: one filled slot when
                            // there are no colons, otherwise the Split parts.
                            string[] arrSplit = new string[15];
                            if (itemFullName.Contains(":"))
                                arrSplit = itemFullName.Split(':');
                            else
                                arrSplit[0] = dr["ItemFullName"].ToString();

                            decimal number = new decimal(0);
                            // taxRate, istaxincluded and cost are local to this row's item work
                            // and independent of the first pass.
                            string taxRate = string.Empty;
                            string istaxincluded = string.Empty;
                            string cost = string.Empty;
                            string itemPurchaseTax = string.Empty;

                            // Null settings end the import here as well, because the item type,
                            // tax code and accounts below all come from them.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Weltevia Axis MSG098"));
                                System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG098"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                BillEntryCollection = null;
                                return null;
                            }

                            //if default setting assigned.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                //find taxrate.
                                if (dt.Columns.Contains("ItemSalesTaxCodeFullName") && dr["ItemSalesTaxCodeFullName"].ToString() != string.Empty)
                                {
                                    // The price for new items is worked out from this row's own
                                    // tax code and IsTaxIncluded cell, not from the bill header
                                    // stored in the first pass.
                                    string ItemSalesTaxCodeFullName = dr["ItemSalesTaxCodeFullName"].ToString();
                                    itemPurchaseTax = QBCommonUtilities.GetItemPurchaseTaxFullName(QBFileName, ItemSalesTaxCodeFullName);
                                    taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemPurchaseTax);
                                }
                                //find istax included
                                if (dt.Columns.Contains("IsTaxIncluded") && dr["IsTaxIncluded"].ToString() != string.Empty && dr["IsTaxIncluded"].ToString() != "<None>")
                                {
                                    // An empty cell and <None> are both excluded here, so
                                    // istaxincluded stays empty for them.
                                    int ii = 0;
                                    if (int.TryParse(dr["IsTaxIncluded"].ToString(), out ii))
                                    {
                                        istaxincluded = Convert.ToInt32(dr["IsTaxIncluded"].ToString()) > 0 ? "true" : "false";
                                    }
                                    else
                                    {
                                        // Both branches store the same lowercased text, so any
                                        // non-integer value is kept as written, lowercased.
                                        if (dr["IsTaxIncluded"].ToString().ToLower() == "true")
                                        {
                                            istaxincluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }
                                        else
                                        {
                                            istaxincluded = dr["IsTaxIncluded"].ToString().ToLower();
                                        }
                                       
                                    }
                                }

                                //find the cost if no error occurs...                
                                if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                {
                                    // number is reset for each row before the parse below.
                                    number = new decimal(0);
                                    // The net price needs a rate and a tax-included value. For
                                    // example, 115 at rate 15 in AU, UK or CA gives 100.
                                    if (taxRate != string.Empty && istaxincluded != string.Empty)
                                    {
                                        if (istaxincluded == QBConstants.IsTaxIncluded_TRUE || istaxincluded == QBConstants.IsTaxIncluded_1) //if tax included
                                        {
                                            // Unparsable cost text is passed through as typed.
                                            if (!decimal.TryParse(dr["Cost"].ToString(), out number))
                                            {
                                                cost = dr["Cost"].ToString();
                                            }
                                            else
                                            {
                                                decimal Cost = Convert.ToDecimal(dr["Cost"].ToString());
                                                // Outside AU, UK and CA the parsed value is kept as
                                                // it is, and then rounded.
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal d = Convert.ToDecimal(taxRate);
                                                    Cost = Cost / (1 + (d / 100));
                                                }
                                                // Rounded to five decimals with no padding, so 100 /
                                                // 1.15 gives 86.95652.
                                                cost = Convert.ToString(Math.Round(Cost, 5));
                                            }
                                        }
                                    }
                                    // Any path that set no cost falls back to the raw cell text,
                                    // so the price keeps the user's own formatting rather than the
                                    // padded form used on bill lines.
                                    if (cost == string.Empty)
                                    {
                                        cost = dr["Cost"].ToString();
                                    }
                                }
                            }
                            else
                                if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                    cost = dr["Cost"].ToString();

                            #endregion
                            // Every level is queried and, when missing, created with the type, tax
                            // code and accounts from defaultSettings and with this row's
                            // description and cost. Parent items created here therefore get the
                            // leaf's description and price as well.
                            for (int i = 0; i < arrSplit.Length; i++)
                            {
                                int j = 0;
                                int k = 0;
                                // Null slots and empty parts are skipped.
                                if (arrSplit[i] != null && arrSplit[i] != string.Empty)
                                {
                                    #region Construction of xml
                                    // A new query document is built for each level.
                                    XmlDocument inputXmlDoc = new XmlDocument();

                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                                    inputXmlDoc.AppendChild(qbXML);
                                    XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement ItemQueryRq = inputXmlDoc.CreateElement("ItemQueryRq");
                                    qbXMLMsgsRq.AppendChild(ItemQueryRq);
                                    ItemQueryRq.SetAttribute("requestID", "1");
                                    // Deeper levels query the trimmed path up to and including
                                    // this level, with trailing colons: for Group:Part the second
                                    // query is Group:Part: .
                                    if (i > 0)
                                    {
                                        if (arrSplit[i] != null && arrSplit[i] != string.Empty)
                                        {
                                            XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                            // k runs through every part from the top down to this
                                            // level.
                                            for (k = 0; k <= i; k++)
                                            {
                                                if (arrSplit[k].Trim() != string.Empty)
                                                {
                                                    FullName.InnerText = FullName.InnerText + arrSplit[k].Trim() + ":";
                                                }
                                            }
                                            if (FullName.InnerText != string.Empty)
                                                ItemQueryRq.AppendChild(FullName);
                                        }
                                    }
                                    else
                                    {
                                        // The top level queries the untrimmed first part.
                                        XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                                        FullName.InnerText = arrSplit[i];
                                        ItemQueryRq.AppendChild(FullName);
                                    }
                                    string ItemQueryRqstr = inputXmlDoc.OuterXml;
                                    string ItemQueryRs = string.Empty;
                                    #endregion
                                    try
                                    {
                                        // Sent synchronously. A thrown exception is logged below,
                                        // and the level is skipped.
                                        ItemQueryRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, ItemQueryRqstr);
                                    }
                                    catch (Exception excep)
                                    {
                                        CommonUtilities.WriteErrorLog(excep.Message);
                                        CommonUtilities.WriteErrorLog(excep.StackTrace);
                                    }
                                    finally
                                    {
                                        // The response is parsed only when one arrived.
                                        if (ItemQueryRs != string.Empty)
                                        {
                                            XmlDocument outputXMLDoc = new XmlDocument();
                                            outputXMLDoc.XmlResolver = null;
                                            outputXMLDoc.LoadXml(ItemQueryRs);
                                            string ItemQueryRsstatusSeverity = string.Empty;
                                            // The last ItemQueryRs node decides the severity.
                                            foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                            {
                                                ItemQueryRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            outputXMLDoc.RemoveAll();
                                            // A warning or error on the query means the item is
                                            // created. The kind of item comes from
                                            // defaultSettings.Type, and a type matching none of
                                            // the three known kinds creates nothing.
                                            if (ItemQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn || ItemQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityError)
                                            {
                                                //Create An Item Using ItemAdd Under the Parent if specified
                                                #region Construction of Item Type xml based upon Item Type
                                                if (defaultSettings.Type == CommonUtilities.GetInstance().ItemNonInventoryType)
                                                {
                                                    #region Construction of xml
                                                    //ItemNonInventoryAddRq
                                                    XmlDocument inputXmlDoc1 = new XmlDocument();

                                                    inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                    inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                    XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                                    inputXmlDoc1.AppendChild(qbXML1);
                                                    XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                    qbXML1.AppendChild(qbXMLMsgsRq1);
                                                    qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                    // Non-inventory add request.
                                                    XmlElement ItemNonInventoryAddRq = inputXmlDoc1.CreateElement("ItemNonInventoryAddRq");
                                                    qbXMLMsgsRq1.AppendChild(ItemNonInventoryAddRq);
                                                    ItemNonInventoryAddRq.SetAttribute("requestID", "1");
                                                    XmlElement ItemNonInventoryAdd = inputXmlDoc1.CreateElement("ItemNonInventoryAdd");
                                                    ItemNonInventoryAddRq.AppendChild(ItemNonInventoryAdd);
                                                    XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                                    // The untrimmed part is the item's Name.
                                                    Name.InnerText = arrSplit[i];
                                                    ItemNonInventoryAdd.AppendChild(Name);
                                                    // ParentRef joins the trimmed parts above this
                                                    // level, each followed by a colon.
                                                    if (i > 0 && arrSplit[i] != null && arrSplit[i] != string.Empty)
                                                    {
                                                        XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                        j = 0;
                                                        for (; j <= i - 1; j++)
                                                        {
                                                            if (arrSplit[j].Trim() != string.Empty)
                                                            {
                                                                FullName.InnerText = FullName.InnerText + arrSplit[j].Trim() + ":";
                                                            }
                                                        }
                                                        if (FullName.InnerText != string.Empty)
                                                        {
                                                            XmlElement ParentRef = inputXmlDoc1.CreateElement("ParentRef");
                                                            ItemNonInventoryAdd.AppendChild(ParentRef);
                                                            ParentRef.AppendChild(FullName);
                                                        }
                                                    }

                                                    // The default tax code is sent only when it is
                                                    // non-empty and no longer than
                                                    // QBLengthConstants.TAXCODE3. A longer one is left
                                                    // out without notice.
                                                    if (defaultSettings.TaxCode != string.Empty)
                                                        if (defaultSettings.TaxCode.Length <= QBLengthConstants.TAXCODE3)
                                                        {
                                                            XmlElement SalesTaxCodeRef = inputXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                            ItemNonInventoryAdd.AppendChild(SalesTaxCodeRef);
                                                            XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                            FullName.InnerText = defaultSettings.TaxCode;
                                                            SalesTaxCodeRef.AppendChild(FullName);
                                                        }

                                                    //SalesOrPurchaseType
                                                    XmlElement SalesOrPurchase = inputXmlDoc1.CreateElement("SalesOrPurchase");
                                                    // flag records whether SalesOrPurchase received a
                                                    // child, so an empty wrapper is never appended.
                                                    bool flag = false;
                                                    // The row's description goes to every level created
                                                    // for this path.
                                                    if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Desc = inputXmlDoc1.CreateElement("Desc");
                                                        Desc.InnerText = dr["Description"].ToString();
                                                        SalesOrPurchase.AppendChild(Desc);
                                                        flag = true;
                                                    }
                                                    // Price is written whenever the Cost cell has text.
                                                    if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                    {
                                                        XmlElement Price = inputXmlDoc1.CreateElement("Price");

                                                        // Price is the cost worked out before the loop. When
                                                        // that cost could not be parsed, it carries the raw
                                                        // text.
                                                        Price.InnerText = cost;
                                                        SalesOrPurchase.AppendChild(Price);
                                                        flag = true;
                                                    }
                                                    // For non-inventory and service items, the
                                                    // IncomeAccount setting goes inside SalesOrPurchase
                                                    // as AccountRef.
                                                    if (defaultSettings.IncomeAccount != string.Empty)
                                                    {
                                                        XmlElement AccountRef = inputXmlDoc1.CreateElement("AccountRef");
                                                        SalesOrPurchase.AppendChild(AccountRef);
                                                        XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                        FullName.InnerText = defaultSettings.IncomeAccount;
                                                        AccountRef.AppendChild(FullName);
                                                        flag = true;
                                                    }
                                                    // The wrapper is appended only if it has at least
                                                    // one child.
                                                    if (flag)
                                                    {
                                                        ItemNonInventoryAdd.AppendChild(SalesOrPurchase);
                                                    }
                                                    #endregion
                                                    string inputXML1 = inputXmlDoc1.OuterXml;
                                                    string ItemNonInventoryAddRs = string.Empty;
                                                    try
                                                    {
                                                        // Unlike the customer add, sending and parsing share
                                                        // one try, so a parse failure is logged instead of
                                                        // escaping.
                                                        ItemNonInventoryAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);
                                                        XmlDocument ItemNonInventoryAddDoc = new XmlDocument();
                                                        ItemNonInventoryAddDoc.XmlResolver = null;
                                                        ItemNonInventoryAddDoc.LoadXml(ItemNonInventoryAddRs);
                                                        string ItemNonInventoryAddRsstatusSeverity = string.Empty;
                                                        string statusMessage = string.Empty;
                                                        // The last ItemNonInventoryAddRs node supplies both
                                                        // the severity and the message.
                                                        foreach (XmlNode oNode in ItemNonInventoryAddDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                        {
                                                            ItemNonInventoryAddRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                            statusMessage = oNode.Attributes["statusMessage"].Value.ToString();

                                                        }
                                                        // Clears the parsed document once the severity and
                                                        // message have been read.
                                                        ItemNonInventoryAddDoc.RemoveAll();
                                                        // An error or a warning shows the status message in
                                                        // a dialog and also writes it to the error log.
                                                        if (ItemNonInventoryAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityError || ItemNonInventoryAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn)
                                                        {
                                                            ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                                                            ErrSummary.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(statusMessage);
                                                        }
                                                    }
                                                    catch (Exception excep)
                                                    {
                                                        CommonUtilities.WriteErrorLog(excep.Message);
                                                        CommonUtilities.WriteErrorLog(excep.StackTrace);
                                                    }

                                                }
                                                else
                                                    if (defaultSettings.Type == CommonUtilities.GetInstance().ItemServiceType)
                                                    {
                                                        #region Construction of xml
                                                        //ItemServiceAddRq
                                                        XmlDocument inputXmlDoc1 = new XmlDocument();

                                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                        XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                                        inputXmlDoc1.AppendChild(qbXML1);
                                                        XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                        // Service-item add request. It mirrors the
                                                        // non-inventory request apart from the element
                                                        // names.
                                                        XmlElement ItemServiceAddRq = inputXmlDoc1.CreateElement("ItemServiceAddRq");
                                                        qbXMLMsgsRq1.AppendChild(ItemServiceAddRq);
                                                        ItemServiceAddRq.SetAttribute("requestID", "1");
                                                        XmlElement ItemServiceAdd = inputXmlDoc1.CreateElement("ItemServiceAdd");
                                                        ItemServiceAddRq.AppendChild(ItemServiceAdd);
                                                        XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                                        Name.InnerText = arrSplit[i];
                                                        ItemServiceAdd.AppendChild(Name);
                                                        // Parent path for a nested service item.
                                                        if (i > 0 && arrSplit[i] != null && arrSplit[i] != string.Empty)
                                                        {
                                                            XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                            j = 0;
                                                            for (; j <= i - 1; j++)
                                                            {
                                                                if (arrSplit[j].Trim() != string.Empty)
                                                                {
                                                                    FullName.InnerText = FullName.InnerText + arrSplit[j].Trim() + ":";
                                                                }
                                                            }
                                                            if (FullName.InnerText != string.Empty)
                                                            {
                                                                XmlElement ParentRef = inputXmlDoc1.CreateElement("ParentRef");
                                                                ItemServiceAdd.AppendChild(ParentRef);
                                                                ParentRef.AppendChild(FullName);
                                                            }
                                                        }

                                                        // The same default tax-code rule as for
                                                        // non-inventory items.
                                                        if (defaultSettings.TaxCode != string.Empty)
                                                            if (defaultSettings.TaxCode.Length <= QBLengthConstants.TAXCODE3)
                                                            {
                                                                XmlElement SalesTaxCodeRef = inputXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                                ItemServiceAdd.AppendChild(SalesTaxCodeRef);
                                                                XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.TaxCode;
                                                                SalesTaxCodeRef.AppendChild(FullName);
                                                            }

                                                        //SalesOrPurchaseType
                                                        XmlElement SalesOrPurchase = inputXmlDoc1.CreateElement("SalesOrPurchase");
                                                        // flag again suppresses an empty SalesOrPurchase.
                                                        bool flag = false;
                                                        if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Desc = inputXmlDoc1.CreateElement("Desc");
                                                            Desc.InnerText = dr["Description"].ToString();
                                                            SalesOrPurchase.AppendChild(Desc);
                                                            flag = true;
                                                        }
                                                        // Price comes from the cost worked out for this row.
                                                        if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Price = inputXmlDoc1.CreateElement("Price");
                                                            Price.InnerText = cost;
                                                            SalesOrPurchase.AppendChild(Price);
                                                            flag = true;
                                                        }
                                                        // The income account sits inside SalesOrPurchase.
                                                        if (defaultSettings.IncomeAccount != string.Empty)
                                                        {
                                                            XmlElement AccountRef = inputXmlDoc1.CreateElement("AccountRef");
                                                            SalesOrPurchase.AppendChild(AccountRef);
                                                            XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                            FullName.InnerText = defaultSettings.IncomeAccount;
                                                            AccountRef.AppendChild(FullName);
                                                            flag = true;
                                                        }
                                                        if (flag)
                                                        {
                                                            ItemServiceAdd.AppendChild(SalesOrPurchase);
                                                        }
                                                        #endregion
                                                        string inputXML1 = inputXmlDoc1.OuterXml;
                                                        string ItemServiceAddRs = string.Empty;
                                                        try
                                                        {
                                                            #region process

                                                            // Sent synchronously. A failure in sending or
                                                            // parsing is logged by the catch below.
                                                            ItemServiceAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);
                                                            XmlDocument ItemServiceAddRsDoc = new XmlDocument();
                                                            ItemServiceAddRsDoc.XmlResolver = null;
                                                            ItemServiceAddRsDoc.LoadXml(ItemServiceAddRs);
                                                            string ItemServiceAddRsstatusSeverity = string.Empty;
                                                            string statusMessage = string.Empty;
                                                            foreach (XmlNode oNode in ItemServiceAddRsDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                            {
                                                                ItemServiceAddRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                                statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                            }
                                                            ItemServiceAddRsDoc.RemoveAll();
                                                            // Both warning and error open the dialog and are
                                                            // logged.
                                                            if (ItemServiceAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityError || ItemServiceAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn)
                                                            {
                                                                ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                                                                ErrSummary.ShowDialog();
                                                                CommonUtilities.WriteErrorLog(statusMessage);
                                                            }
                                                            #endregion
                                                        }
                                                        catch (Exception excep)
                                                        {
                                                            CommonUtilities.WriteErrorLog(excep.Message);
                                                            CommonUtilities.WriteErrorLog(excep.StackTrace);
                                                        }
                                                    }
                                                    else
                                                        if (defaultSettings.Type == CommonUtilities.GetInstance().ItemInventoryType)
                                                        {
                                                            #region Construction of xml
                                                            //ItemInventoryAddRq
                                                            XmlDocument inputXmlDoc1 = new XmlDocument();

                                                            inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                            inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                            XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                                            inputXmlDoc1.AppendChild(qbXML1);
                                                            XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                            qbXML1.AppendChild(qbXMLMsgsRq1);
                                                            qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                            // Inventory-item add request.
                                                            XmlElement ItemInventoryAddRq = inputXmlDoc1.CreateElement("ItemInventoryAddRq");
                                                            qbXMLMsgsRq1.AppendChild(ItemInventoryAddRq);
                                                            ItemInventoryAddRq.SetAttribute("requestID", "1");
                                                            XmlElement ItemInventoryAdd = inputXmlDoc1.CreateElement("ItemInventoryAdd");
                                                            ItemInventoryAddRq.AppendChild(ItemInventoryAdd);
                                                            // The untrimmed part is used as the Name.
                                                            XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                                            Name.InnerText = arrSplit[i];
                                                            ItemInventoryAdd.AppendChild(Name);
                                                            // Parent path for a nested inventory item.
                                                            if (i > 0 && arrSplit[i] != null && arrSplit[i] != string.Empty)
                                                            {
                                                                XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                j = 0;
                                                                for (; j <= i - 1; j++)
                                                                {
                                                                    if (arrSplit[j].Trim() != string.Empty)
                                                                    {
                                                                        FullName.InnerText = FullName.InnerText + arrSplit[j].Trim() + ":";
                                                                    }
                                                                }
                                                                if (FullName.InnerText != string.Empty)
                                                                {
                                                                    XmlElement ParentRef = inputXmlDoc1.CreateElement("ParentRef");
                                                                    ItemInventoryAdd.AppendChild(ParentRef);
                                                                    ParentRef.AppendChild(FullName);
                                                                }
                                                            }

                                                            // Default tax code, sent only when it is non-empty
                                                            // and within QBLengthConstants.TAXCODE3.
                                                            if (defaultSettings.TaxCode != string.Empty)
                                                                if (defaultSettings.TaxCode.Length <= QBLengthConstants.TAXCODE3)
                                                                {
                                                                    XmlElement SalesTaxCodeRef = inputXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                                    ItemInventoryAdd.AppendChild(SalesTaxCodeRef);
                                                                    XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                    FullName.InnerText = defaultSettings.TaxCode;
                                                                    SalesTaxCodeRef.AppendChild(FullName);
                                                                }

                                                            // Inventory items take the description as SalesDesc
                                                            // and the cost as SalesPrice directly, without a
                                                            // SalesOrPurchase wrapper.
                                                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                                            {
                                                                XmlElement SalesDesc = inputXmlDoc1.CreateElement("SalesDesc");
                                                                SalesDesc.InnerText = dr["Description"].ToString();
                                                                ItemInventoryAdd.AppendChild(SalesDesc);
                                                            }
                                                            // SalesPrice carries the row's computed cost.
                                                            if (dt.Columns.Contains("Cost") && dr["Cost"].ToString() != string.Empty)
                                                            {
                                                                XmlElement SalesPrice = inputXmlDoc1.CreateElement("SalesPrice");
                                                                SalesPrice.InnerText = cost;
                                                                ItemInventoryAdd.AppendChild(SalesPrice);
                                                            }
                                                            // The income account is set directly on the item.
                                                            if (defaultSettings.IncomeAccount != string.Empty)
                                                            {
                                                                XmlElement IncomeAccountRef = inputXmlDoc1.CreateElement("IncomeAccountRef");
                                                                ItemInventoryAdd.AppendChild(IncomeAccountRef);
                                                                XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.IncomeAccount;
                                                                IncomeAccountRef.AppendChild(FullName);
                                                            }
                                                            // The COGS account setting is sent only when it is
                                                            // non-empty.
                                                            if (defaultSettings.COGSAccount != string.Empty)
                                                            {
                                                                XmlElement COGSAccountRef = inputXmlDoc1.CreateElement("COGSAccountRef");
                                                                ItemInventoryAdd.AppendChild(COGSAccountRef);
                                                                XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.COGSAccount;
                                                                COGSAccountRef.AppendChild(FullName);
                                                            }
                                                            // The asset account setting is sent only when it is
                                                            // non-empty.
                                                            if (defaultSettings.AssetAccount != string.Empty)
                                                            {
                                                                XmlElement AssetAccountRef = inputXmlDoc1.CreateElement("AssetAccountRef");
                                                                ItemInventoryAdd.AppendChild(AssetAccountRef);
                                                                XmlElement FullName = inputXmlDoc1.CreateElement("FullName");
                                                                FullName.InnerText = defaultSettings.AssetAccount;
                                                                AssetAccountRef.AppendChild(FullName);
                                                            }


                                                            #endregion

                                                            string inputXML1 = inputXmlDoc1.OuterXml;
                                                            string ItemInventoryAddRs = string.Empty;
                                                            try
                                                            {
                                                                #region Process
                                                                // Sent synchronously. Send and parse failures are
                                                                // logged by the catch below.
                                                                ItemInventoryAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);

                                                                XmlDocument ItemInventoryAddRsDoc = new XmlDocument();
                                                                ItemInventoryAddRsDoc.XmlResolver = null;
                                                                ItemInventoryAddRsDoc.LoadXml(ItemInventoryAddRs);
                                                                string ItemInventoryAddRsstatusSeverity = string.Empty;
                                                                string statusMessage = string.Empty;
                                                                foreach (XmlNode oNode in ItemInventoryAddRsDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                                {
                                                                    ItemInventoryAddRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                                    statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                                }
                                                                ItemInventoryAddRsDoc.RemoveAll();
                                                                // An error or warning shows the message in a dialog
                                                                // and writes it to the log.
                                                                if (ItemInventoryAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityError || ItemInventoryAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn)
                                                                {
                                                                    ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                                                                    ErrSummary.ShowDialog();
                                                                    CommonUtilities.WriteErrorLog(statusMessage);
                                                                }
                                                                #endregion
                                                            }
                                                            catch (Exception excep)
                                                            {
                                                                CommonUtilities.WriteErrorLog(excep.Message);
                                                                CommonUtilities.WriteErrorLog(excep.StackTrace);
                                                            }
                                                        }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }


                        #endregion

                        #region Construction of Vendor xml...

                        // Vendor: queried by the exact cell text and, if missing, created with
                        // that text as its name and nothing else.
                        if (dt.Columns.Contains("VendorFullName") && dr["VendorFullName"].ToString() != string.Empty)
                        {
                            #region Construction of xml
                            XmlDocument inputXmlDoc = new XmlDocument();
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                            inputXmlDoc.AppendChild(qbXML);
                            XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                            qbXML.AppendChild(qbXMLMsgsRq);
                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                            XmlElement VendorQueryRq = inputXmlDoc.CreateElement("VendorQueryRq");
                            qbXMLMsgsRq.AppendChild(VendorQueryRq);
                            VendorQueryRq.SetAttribute("requestID", "1");
                            XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                            // The untrimmed full text is queried.
                            FullName.InnerText = dr["VendorFullName"].ToString();
                            VendorQueryRq.AppendChild(FullName);
                            string VendorQueryRqstr = inputXmlDoc.OuterXml;
                            string VendorQueryRs = string.Empty;
                            try
                            {
                                // Sent synchronously through the shared processor.
                                VendorQueryRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, VendorQueryRqstr);
                            }
                            catch (Exception excep)
                            {
                                CommonUtilities.WriteErrorLog(excep.Message);
                                CommonUtilities.WriteErrorLog(excep.StackTrace);
                            }
                            finally
                            {
                                // Skipped when no response arrived.
                                if (VendorQueryRs != string.Empty)
                                {
                                    XmlDocument outputXMLDoc = new XmlDocument();
                                    outputXMLDoc.XmlResolver = null;
                                    outputXMLDoc.LoadXml(VendorQueryRs);
                                    string VendorQueryRsstatusSeverity = string.Empty;
                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorQueryRs"))
                                    {
                                        VendorQueryRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                    }
                                    outputXMLDoc.RemoveAll();
                                    // A warning or error on the query means the vendor is missing.
                                    if (VendorQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn || VendorQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityError)
                                    {
                                        #region Construction of xml
                                        XmlDocument inputXmlDoc1 = new XmlDocument();

                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                        inputXmlDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        // Vendor add request.
                                        XmlElement VendorAddRq = inputXmlDoc1.CreateElement("VendorAddRq");
                                        qbXMLMsgsRq1.AppendChild(VendorAddRq);
                                        VendorAddRq.SetAttribute("requestID", "1");
                                        XmlElement VendorAdd = inputXmlDoc1.CreateElement("VendorAdd");
                                        VendorAddRq.AppendChild(VendorAdd);

                                        // Only the name is sent. No other column of the row is
                                        // used for the vendor.
                                        XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                        Name.InnerText = dr["VendorFullName"].ToString();
                                        VendorAdd.AppendChild(Name);
                                        string inputXML1 = inputXmlDoc1.OuterXml;
                                        string VendorAddRs = string.Empty;
                                        #endregion
                                        try
                                        {
                                            // Sending and parsing share this try.
                                            VendorAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);
                                            XmlDocument VendorAddRsDoc = new XmlDocument();
                                            VendorAddRsDoc.XmlResolver = null;
                                            VendorAddRsDoc.LoadXml(VendorAddRs);
                                            string VendorAddRsstatusSeverity = string.Empty;
                                            string statusMessage = string.Empty;
                                            foreach (XmlNode oNode in VendorAddRsDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorAddRs"))
                                            {
                                                VendorAddRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                            }
                                            VendorAddRsDoc.RemoveAll();
                                            // An error or warning shows the message and logs it.
                                            if (VendorAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityError || VendorAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn)
                                            {
                                                ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                                                ErrSummary.ShowDialog();
                                                CommonUtilities.WriteErrorLog(statusMessage);
                                            }
                                        }
                                        catch (Exception excep)
                                        {
                                            CommonUtilities.WriteErrorLog(excep.Message);
                                            CommonUtilities.WriteErrorLog(excep.StackTrace);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion

                        #region Construction of Account xml...

                        // A missing account is created with type Expense and the whole text as its
                        // Name, with no splitting on colons.
                        if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                        {
                            #region Construction of xml
                            XmlDocument inputXmlDoc = new XmlDocument();
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
                            inputXmlDoc.AppendChild(qbXML);
                            XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                            qbXML.AppendChild(qbXMLMsgsRq);
                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                            XmlElement AccountQueryRq = inputXmlDoc.CreateElement("AccountQueryRq");
                            qbXMLMsgsRq.AppendChild(AccountQueryRq);
                            AccountQueryRq.SetAttribute("requestID", "1");
                            XmlElement FullName = inputXmlDoc.CreateElement("FullName");
                            // The full cell text is sent here, whatever an Ignore answer did to
                            // the line's copy in the first pass.
                            FullName.InnerText = dr["AccountFullName"].ToString();
                            AccountQueryRq.AppendChild(FullName);
                            string AccountQueryRqstr = inputXmlDoc.OuterXml;
                            string AccountQueryRs = string.Empty;
                            #endregion
                            try
                            {
                                // Sent synchronously. A failure is logged and leaves the response
                                // empty.
                                AccountQueryRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, AccountQueryRqstr);
                            }
                            catch (Exception excep)
                            {
                                CommonUtilities.WriteErrorLog(excep.Message);
                                CommonUtilities.WriteErrorLog(excep.StackTrace);
                            }
                            finally
                            {
                                if (AccountQueryRs != string.Empty)
                                {
                                    XmlDocument outputXMLDoc = new XmlDocument();
                                    outputXMLDoc.XmlResolver = null;
                                    outputXMLDoc.LoadXml(AccountQueryRs);
                                    string AccountQueryRsstatusSeverity = string.Empty;
                                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/AccountQueryRs"))
                                    {
                                        AccountQueryRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                    }
                                    outputXMLDoc.RemoveAll();
                                    // A warning or error on the query triggers the add.
                                    if (AccountQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn || AccountQueryRsstatusSeverity == CommonUtilities.GetInstance().SeverityError)
                                    {
                                        #region Construction of xml
                                        XmlDocument inputXmlDoc1 = new XmlDocument();

                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                        inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXML1 = inputXmlDoc1.CreateElement("QBXML");
                                        inputXmlDoc1.AppendChild(qbXML1);
                                        XmlElement qbXMLMsgsRq1 = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
                                        qbXML1.AppendChild(qbXMLMsgsRq1);
                                        qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                        XmlElement AccountAddRq = inputXmlDoc1.CreateElement("AccountAddRq");
                                        qbXMLMsgsRq1.AppendChild(AccountAddRq);
                                        AccountAddRq.SetAttribute("requestID", "1");
                                        XmlElement AccountAdd = inputXmlDoc1.CreateElement("AccountAdd");
                                        AccountAddRq.AppendChild(AccountAdd);
                                        // The whole text, colons included, becomes the account
                                        // Name.
                                        XmlElement Name = inputXmlDoc1.CreateElement("Name");
                                        Name.InnerText = dr["AccountFullName"].ToString();
                                        AccountAdd.AppendChild(Name);
                                        // Every account created by this code gets the Expense
                                        // type.
                                        XmlElement AccountType = inputXmlDoc1.CreateElement("AccountType");
                                        AccountType.InnerText = "Expense";
                                        AccountAdd.AppendChild(AccountType);
                                        string inputXML1 = inputXmlDoc1.OuterXml;
                                        string AccountAddRs = string.Empty;
                                        #endregion
                                        try
                                        {
                                            // Sending and parsing share one try.
                                            AccountAddRs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML1);
                                            XmlDocument AccountAddRsDoc = new XmlDocument();
                                            AccountAddRsDoc.XmlResolver = null;
                                            AccountAddRsDoc.LoadXml(AccountAddRs);
                                            string AccountAddRsstatusSeverity = string.Empty;
                                            string statusMessage = string.Empty;
                                            foreach (XmlNode oNode in AccountAddRsDoc.SelectNodes("/QBXML/QBXMLMsgsRs/AccountAddRs"))
                                            {
                                                AccountAddRsstatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                            }
                                            AccountAddRsDoc.RemoveAll();
                                            // An error or warning shows the message in a dialog
                                            // and logs it.
                                            if (AccountAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityError || AccountAddRsstatusSeverity == CommonUtilities.GetInstance().SeverityWarn)
                                            {
                                                ErrorSummary ErrSummary = new ErrorSummary(statusMessage);
                                                ErrSummary.ShowDialog();
                                                CommonUtilities.WriteErrorLog(statusMessage);
                                            }
                                        }
                                        catch (Exception excep)
                                        {
                                            CommonUtilities.WriteErrorLog(excep.Message);
                                            CommonUtilities.WriteErrorLog(excep.StackTrace);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Cancelling during the second pass also returns null, even though some
                        // customers, items, vendors or accounts may already have been created.
                        BillEntryCollection = null;
                        return null;
                    }
                }
                // Reached only when both passes finish. Reads the LOGS entry from the application
                // settings, which is used without a null check, so the entry is expected to exist.
                logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
                // A value starting with a directory separator is taken as relative to the
                // application's startup folder.
                if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // For example, a setting of \Logs becomes the startup folder followed by
                    // \Logs.
                    logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;
                    #region Alternate Solution For Vista Customers
                    try
                    {
                        // The program-files folder name is replaced with the XP or Vista
                        // application-data folder name, chosen by whether OSName contains
                        // OSXPName. Any exception is swallowed, and the path is then left as it
                        // was.
                        if (CommonUtilities.GetInstance().OSName.Contains(CommonUtilities.GetInstance().OSXPName))
                            logDirectory = logDirectory.Replace(CommonUtilities.GetInstance().OSProgramFileFolderName, CommonUtilities.GetInstance().OSXPAppDataFolderName);
                        else
                            logDirectory = logDirectory.Replace(CommonUtilities.GetInstance().OSProgramFileFolderName, CommonUtilities.GetInstance().OSVistaAppDataFolderName);
                    }
                    catch
                    {
                    }
                    #endregion
                }
                // A folder that does not exist gets the same replacement, so an absolute setting
                // naming the program-files folder is moved as well, and the folder is then
                // created.
                if (!Directory.Exists(logDirectory))
                {
                    #region Alternate Solution For Vista Customers
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains(CommonUtilities.GetInstance().OSXPName))
                            logDirectory = logDirectory.Replace(CommonUtilities.GetInstance().OSProgramFileFolderName, CommonUtilities.GetInstance().OSXPAppDataFolderName);
                        else
                            logDirectory = logDirectory.Replace(CommonUtilities.GetInstance().OSProgramFileFolderName, CommonUtilities.GetInstance().OSVistaAppDataFolderName);
                    }
                    catch
                    {
                    }
                    #endregion
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(logDirectory);
                }
                // Lists only the files directly in the folder, not those in subfolders.
                string[] logfiles = Directory.GetFiles(logDirectory);
                foreach (string filepath in logfiles)
                {
                    // Deletes every file whose full path contains TI_Request. The match is made on
                    // the whole path, so a folder name containing that text would select every
                    // file in it.
                    if (filepath.Contains("TI_Request"))
                        File.Delete(filepath);
                }
                // Returns the bills built in the first pass. The second pass creates QuickBooks
                // records but does not change the collection.
                return BillEntryCollection;
        }

    }
}
