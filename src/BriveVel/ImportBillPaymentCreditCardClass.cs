/*
 * Turns the rows of a DataTable into a BillPaymentCreditCardQBEntryCollection of credit-card
 * bill-payment entries, then resolves a log directory and deletes request files from it.
 * ImportBillPaymentCreditCardData reads the rows in order and uses the TransactionImporter form's
 * background worker for progress text and cancellation, returning null when cancellation is
 * requested. When a RefNumber column exists, rows with the same RefNumber fold into one entry: the
 * first row supplies the header fields, and each later row adds only an applied-to-transaction
 * line. Without that column, every row becomes its own entry. A value that is too long or does not
 * parse opens a warning dialog; the answer skips the row, ends the import, or keeps the value, and
 * the isIgnoreAll flag shared across rows silences later dialogs except the DiscountAccountRef
 * one.
 */
using System;
using System.IO;
using System.Data;
using BriveVel;
using EDI.Constant;
using System.Configuration;
using System.Security.Cryptography;
using Streams;
using System.Windows.Forms;
using System.Globalization;   
using System.Threading;       
using QuickBookEntities;

using TransactionImporter;
namespace BriveVel
{
    /// <summary>
    /// Keeps one shared instance, reached through GetInstance, together with the isIgnoreAll flag.
    /// ImportBillPaymentCreditCardData resets that flag at the start of each run and reads it
    /// before every validation prompt. The flag lives on the instance, so two imports run through
    /// the same object share it while they run, and separately constructed objects each have their
    /// own.
    /// </summary>
    public class ImportBillPaymentCreditCardClass
    {

        /// <summary>
        /// Backing field for GetInstance. It stays null until the first GetInstance call stores a
        /// new instance, and every later call hands back that stored object.
        /// </summary>
        private static ImportBillPaymentCreditCardClass m_ImportBillPaymentCreditCardClass;
        /// <summary>
        /// Becomes true when the user answers a warning dialog with Abort. While it is true,
        /// over-long or unparsable values are stored exactly as read, with no truncation and no
        /// dialog. It is reset to false at the start of each ImportBillPaymentCreditCardData call,
        /// so an Abort choice lasts for one import only. It is public, so code outside this class
        /// can read or change it between calls.
        /// </summary>
        public bool isIgnoreAll;
       
        /// <summary>
        /// The constructor is public, so callers can create separate instances besides the shared
        /// one from GetInstance, and each keeps its own isIgnoreAll flag.
        /// </summary>
        public ImportBillPaymentCreditCardClass()
        {
        }

        /// <summary>
        /// Creates the shared instance lazily. On the first call the field is null, so a new object
        /// is stored and returned; every later call skips creation and returns the same object.
        /// </summary>
        public static ImportBillPaymentCreditCardClass GetInstance()
        {
            if (m_ImportBillPaymentCreditCardClass == null)
            {
                m_ImportBillPaymentCreditCardClass = new ImportBillPaymentCreditCardClass();
            }

            return m_ImportBillPaymentCreditCardClass;
        }

        /// <summary>
        /// Builds entries from dt row by row and returns the collection. It returns null when the
        /// worker reports cancellation or when the user answers No to any warning dialog. In both
        /// null cases the log-directory work at the end is skipped, and logDirectory keeps whatever
        /// value the caller passed in. On a normal return, the ref parameter receives the resolved
        /// directory path. Fields are checked three ways: string lengths against fixed limits (209
        /// for the payee name, 159 for account names, 11 for RefNumber), dates by two parse
        /// attempts, and amounts and rates by decimal.TryParse.
        /// </summary>
        public BillPaymentCreditCardQBEntryCollection ImportBillPaymentCreditCardData(DataTable dt, ref string logDirectory)
        {
            // Holds the result and also serves as the lookup table for grouping.
            // FindBillPaymentCreditCardQBEntry searches only the entries added so far, so a row
            // can extend an entry that an earlier row with the same RefNumber created.
            BillPaymentCreditCardQBEntryCollection coll = new BillPaymentCreditCardQBEntryCollection();

            // Clears any Abort choice left by an earlier run on this instance, so the first
            // problem in this import shows a dialog again.
            isIgnoreAll = false;
            // One-based counter for the status text. It is incremented before the empty-row test,
            // so blank rows still advance it, and the number shown always equals the row's
            // position in dt.
            int rowNumber = 1;
            // Finds the running form by name in Application.OpenForms, so this method needs that
            // form to be open. If no form has that name, the indexer returns null and the next
            // line throws NullReferenceException. If a form of another type has that name, the
            // cast throws InvalidCastException.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker supplies both the cancellation flag checked for each row and the
            // ReportProgress call. ReportProgress throws InvalidOperationException unless the
            // worker's WorkerReportsProgress property is true.
            System.ComponentModel.BackgroundWorker bw = TransactionImporterObj.backgroundWorkerProcessLoader;

            // Rows are handled in table order, and the order matters for grouping. The first row
            // with a given RefNumber supplies payee, accounts, date, memo and rate, and later rows
            // with that RefNumber contribute only payment-line columns.
            foreach (DataRow drow in dt.Rows)
            {
                // Cancellation is checked once per row, before any work on that row. If it was
                // requested, the else branch at the bottom of the loop returns null and discards
                // the entries built so far. A request made while the last row is being handled is
                // not seen, and the collection is then returned normally.
                if (bw.CancellationPending != true)
                {
                    // Pauses 100 ms per row on the calling thread. For example, validating 500
                    // rows spends at least 50 seconds sleeping, on top of the time taken by the
                    // work itself.
                    System.Threading.Thread.Sleep(100);

                    // Raises ProgressChanged with a percentage of 0 for every row. The percentage
                    // does not show position; the row text set on the next line carries that.
                    bw.ReportProgress(0);
                    // Example: on the third row of a ten-row table, the text reads "Validating row
                    // 3 of 10...", and the post-increment then makes rowNumber 4.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowNumber++ + " of " + dt.Rows.Count + "...";

                    //To skip empty lines
                    try
                    {
                        // Counts the DBNull cells in this row. IsNull tests only for DBNull, so a
                        // cell holding an empty string counts as filled, and a row of empty
                        // strings is processed as data and becomes an entry with no fields.
                        int nullvaluecount = 0;
                        bool rowvalue = false;
                        // rowvalue ends the loop true only when the last column is null and the
                        // running count has reached the column count, which means every cell is
                        // DBNull. Example with three columns all null: the count goes 1, 2, 3,
                        // rowvalue is forced back to false after the first two, and it stays true
                        // after the third. A row with a value in its last column always ends
                        // false, however many other cells are null.
                        for (int columncount = 0; columncount < dt.Columns.Count; columncount++)
                        {
                            rowvalue = drow.IsNull(dt.Columns[columncount]);
                            if (rowvalue == true)
                            {
                                nullvaluecount = nullvaluecount + 1;
                                if (nullvaluecount != dt.Columns.Count)
                                {
                                    rowvalue = false;
                                }
                            }
                        }

                        // Skips a row that is wholly null. A table with zero columns never enters
                        // the loop, so rowvalue stays false and its rows are processed. The
                        // surrounding empty catch swallows any exception from this test, and the
                        // row is then processed as if it were not empty.
                        if (rowvalue == true && nullvaluecount == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                    // Holds the parsed transaction date that later feeds BillDate. It is declared
                    // inside the loop, so it starts fresh for each row. When neither parse
                    // succeeds, it keeps DateTime.MinValue, the value TryParse writes on failure.
                    DateTime datetime = new DateTime();
                    // Stays empty unless the row has a TxnDate cell whose text is neither empty
                    // nor "<None>". BillDate is written only when this is non-empty, so rows
                    // without a usable date leave BillDate as the new entry holds it.
                    string txnDate = string.Empty;
                    // With a RefNumber column, rows are grouped by RefNumber. Without it, every
                    // row goes to the final else branch and becomes a separate entry.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        BillPaymentCreditCardQBEntry BillPaymentCreditCardQBEntry = new BillPaymentCreditCardQBEntry();

                        // Match on the raw cell text. An entry stored with a truncated RefNumber
                        // (Ignore below) holds different text, so a long number is also looked up
                        // by its first 11 characters.
                        BillPaymentCreditCardQBEntry = coll.FindBillPaymentCreditCardQBEntry(drow["RefNumber"].ToString());
                        // Example: a 14-character number first fails the exact lookup. The lookup
                        // is then retried with its first 11 characters, which finds an entry that
                        // an earlier row created after the user chose Ignore on that same number.
                        // An entry stored at full length, after Abort or with isIgnoreAll set, is
                        // found by the exact lookup instead.
                        if (BillPaymentCreditCardQBEntry == null && drow["RefNumber"].ToString().Length > 11)
                        {
                            BillPaymentCreditCardQBEntry = coll.FindBillPaymentCreditCardQBEntry(drow["RefNumber"].ToString().Substring(0, 11));
                        }
                        // No earlier entry matched, so this row supplies the header fields and the
                        // first payment line. The entry is added to coll only at the end of this
                        // block, so a Cancel answer anywhere before that drops the whole row.
                        if (BillPaymentCreditCardQBEntry == null)
                        {
                            BillPaymentCreditCardQBEntry = new BillPaymentCreditCardQBEntry();
                            // Each header field is read only when its column exists and the cell
                            // text is non-empty. A DBNull cell converts to an empty string through
                            // ToString, so it leaves the field unset rather than storing blank
                            // text.
                            if (dt.Columns.Contains("PayeeEntityRefFullName") && drow["PayeeEntityRefFullName"].ToString() != string.Empty)
                            {
                                string strPayeeEntityRefFullName = drow["PayeeEntityRefFullName"].ToString();
                                // Names up to 209 characters are stored as read. Longer ones open
                                // a dialog, unless isIgnoreAll is already set, in which case the
                                // full text is stored without a dialog.
                                if (strPayeeEntityRefFullName.Length > 209)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This PayeeEntityRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        // The answer is matched by its enum name through
                                        // Convert.ToString. Four names are acted on: Cancel skips
                                        // the row, No ends the import with null, Ignore stores a
                                        // shortened value, and Abort stores the full value and
                                        // sets isIgnoreAll. Any other result matches none of the
                                        // tests, so the field stays unset and the row carries on.
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        // continue moves straight to the next DataRow. Nothing
                                        // from this row has been added to coll yet, so the partly
                                        // built entry is dropped.
                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        // Returns null at once. Every entry built so far is
                                        // discarded, and the log-directory code at the end does
                                        // not run.
                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }

                                        // Ignore keeps the first 209 characters; for example, a
                                        // 250-character name is stored as its first 209. The
                                        // reference is first built from the full text, and when
                                        // its FullName is non-null it is rebuilt from the
                                        // substring.
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                            }
                                            else
                                            {
                                                BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString().Substring(0, 209));
                                            }

                                        }
                                        // Abort keeps the full over-long name and sets
                                        // isIgnoreAll. Later over-long or unparsable values in
                                        // this row and in later rows are then stored without a
                                        // dialog.
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An earlier Abort has set isIgnoreAll, so the over-long
                                        // name is stored untruncated with no prompt.
                                        BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                    }
                                }

                            }

                            // Account reference names are limited to 159 characters here, against
                            // 209 for the payee name. The same four answers apply, and Ignore
                            // keeps the first 159 characters.
                            if (dt.Columns.Contains("APAccountRefFullName") && drow["APAccountRefFullName"].ToString() != string.Empty)
                            {
                                string strAPAccountRefFullName = drow["APAccountRefFullName"].ToString();
                                if (strAPAccountRefFullName.Length > 159)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This APAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            // Ignore builds the reference from the full name and
                                            // then, when FullName is non-null, replaces it with
                                            // one built from the first 159 characters. A
                                            // 200-character account name is stored as 159
                                            // characters.
                                            BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort stores the account name at full length. From
                                            // here on, isIgnoreAll lets later long names and bad
                                            // numbers through unchanged.
                                            BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                    }
                                }
                            }


                            // TxnDate is parsed in two steps: first DateTime.TryParse under the
                            // current culture, then the exact dd/MM/yyyy pattern under the
                            // invariant culture. A successful parse is stored as yyyy-MM-dd text.
                            // A failure opens a dialog, and Ignore or Abort keeps the raw cell
                            // text.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                // The literal text "<None>" is treated like an empty cell, so
                                // TxnDate and BillDate both stay unset.
                                if (drow["TxnDate"].ToString() != "<None>" && drow["TxnDate"].ToString() != string.Empty)
                                {
                                    txnDate = drow["TxnDate"].ToString();
                                    // TryParse follows the current culture, so the same cell can
                                    // parse on one machine and fall through to the dd/MM/yyyy
                                    // attempt on another. For example, under a month-first
                                    // culture, a day-first text whose day is above 12 fails here
                                    // and is then read by the exact pattern.
                                    if (!DateTime.TryParse(txnDate, out datetime))
                                    {
                                        DateTime txnDatetime = new DateTime();
                                        bool IsSpecialFormat = false;
                                        try
                                        {
                                            // The exact pattern needs a two-digit day, a two-digit
                                            // month and a four-digit year, separated by slashes. A
                                            // text with a one-digit day or month, or with dashes,
                                            // fails here too and goes to the dialog.
                                            txnDatetime = DateTime.ParseExact(txnDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            IsSpecialFormat = true;
                                        }

                                        catch
                                        {
                                            IsSpecialFormat = false;
                                        }

                                        // Neither parse succeeded. datetime still holds
                                        // DateTime.MinValue from the failed TryParse, and BillDate
                                        // is set to it further down because txnDate is non-empty.
                                        if (!IsSpecialFormat)
                                        {
                                            if (isIgnoreAll == false)
                                            {
                                                string strMessages = "This TxnDate (" + txnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                                if (System.Convert.ToString(DialogResult) == "Cancel")
                                                {
                                                    continue;
                                                }

                                                if (System.Convert.ToString(DialogResult) == "No")
                                                {
                                                    return null;
                                                }
                                                // Ignore and Abort store the unparsed text as
                                                // TxnDate, not in yyyy-MM-dd form, so the entry
                                                // carries whatever the cell held.
                                                if (System.Convert.ToString(DialogResult) == "Ignore")
                                                {
                                                    BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                                }
                                                if (System.Convert.ToString(DialogResult) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                                }
                                            }
                                            else
                                            {
                                                // With isIgnoreAll set, the unparsable date text is
                                                // stored as is and no dialog appears.
                                                BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                            }
                                        }
                                        else
                                        {
                                            // Keeps the day-first result in datetime, so the
                                            // BillDate set below matches the yyyy-MM-dd TxnDate
                                            // stored here.
                                            datetime = txnDatetime;
                                            BillPaymentCreditCardQBEntry.TxnDate = txnDatetime.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        // Parses the same text again under the same current
                                        // culture. TryParse has already accepted it, so both calls
                                        // produce that value, and TxnDate becomes yyyy-MM-dd text.
                                        datetime = Convert.ToDateTime(txnDate);
                                        BillPaymentCreditCardQBEntry.TxnDate = DateTime.Parse(txnDate).ToString("yyyy-MM-dd");
                                    }
                                }
                            }

                            if (dt.Columns.Contains("RefNumber"))
                            {
                                // BillDate is copied from datetime only for rows that gave a
                                // TxnDate. It holds the parsed date, or DateTime.MinValue when the
                                // user kept an unparsable date.
                                if (txnDate != string.Empty)
                                {
                                    BillPaymentCreditCardQBEntry.BillDate = datetime;
                                }
                                if (drow["RefNumber"].ToString() != string.Empty)
                                {
                                    string strRefNumber = drow["RefNumber"].ToString();
                                    // RefNumber is limited to 11 characters. Ignore keeps the
                                    // first 11, which lets later rows carrying the full number
                                    // find this entry through the 11-character lookup above.
                                    // Abort, or a set isIgnoreAll, keeps the full text, which the
                                    // exact lookup finds.
                                    if (strRefNumber.Length > 11)
                                    {
                                        if (isIgnoreAll == false)
                                        {
                                            // The message quotes the full RefNumber so the user
                                            // can tell which record is affected before choosing.
                                            string strMessages = "This Ref Number (" + drow["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                            DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                            if (System.Convert.ToString(DialogResult) == "Cancel")
                                            {
                                                // Cancel here drops the whole new entry, including
                                                // the payee, account and date fields already read
                                                // from this row.
                                                continue;
                                            }

                                            if (System.Convert.ToString(DialogResult) == "No")
                                            {
                                                return null;
                                            }
                                            if (System.Convert.ToString(DialogResult) == "Ignore")
                                            {
                                                // Example: "INV-20240001" has 12 characters and is
                                                // stored as "INV-2024000".
                                                BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString().Substring(0, 11);
                                            }
                                            if (System.Convert.ToString(DialogResult) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                    }

                                }
                            }

                            // The credit-card account name follows the same 159-character rule as
                            // the AP account name.
                            if (dt.Columns.Contains("CreditCardAccountRefFullName") && drow["CreditCardAccountRefFullName"].ToString() != string.Empty)
                            {
                                string strCreditCardAccountRefFullName = drow["CreditCardAccountRefFullName"].ToString();
                                if (strCreditCardAccountRefFullName.Length > 159)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This CreditCardAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            // Ignore stores the first 159 characters of the
                                            // credit-card account name when the first reference's
                                            // FullName is non-null.
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                            if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                            {
                                                BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                    }

                                }
                            }


                            // Memo length is checked against QBLengthConstants.MAXLENGTH_4000. The
                            // dialog text quotes the entire memo, so a very long memo makes a very
                            // long message.
                            if (dt.Columns.Contains("Memo") && drow["Memo"].ToString() != string.Empty)
                            {
                                if (drow["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This Memo ( " + drow["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            // Ignore cuts the memo to exactly
                                            // QBLengthConstants.MAXLENGTH_4000 characters.
                                            // Substring cannot run past the end, because this
                                            // branch runs only when the memo is longer than that.
                                            string strMemo = drow["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            BillPaymentCreditCardQBEntry.Memo = strMemo;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strMemo = drow["Memo"].ToString();
                                            BillPaymentCreditCardQBEntry.Memo = strMemo;
                                        }
                                    }
                                    else
                                    {
                                        string strMemo = drow["Memo"].ToString();
                                        BillPaymentCreditCardQBEntry.Memo = strMemo;
                                    }
                                }
                                else
                                {
                                    string strMemo = drow["Memo"].ToString();
                                    BillPaymentCreditCardQBEntry.Memo = strMemo;
                                }
                            }

                            if (dt.Columns.Contains("ExchangeRate") && drow["ExchangeRate"].ToString() != string.Empty)
                            {
                                Decimal decExchangeRate;
                                if (!decimal.TryParse(drow["ExchangeRate"].ToString(), out decExchangeRate))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This ExchangeRate ( " + drow["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            // A rate that does not parse is kept as raw text on
                                            // Ignore, because no number exists to format.
                                            BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();

                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();
                                        }

                                    }
                                    else
                                    {
                                        BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    // The pattern pads the integer part to at least eight digits
                                    // and gives exactly six decimals; for example, 1.25 becomes
                                    // "00000001.250000". The decimal separator follows the current
                                    // culture, and a value with more than eight integer digits
                                    // keeps all of them. Unlike the amounts below, the sign is
                                    // kept.
                                    BillPaymentCreditCardQBEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(drow["ExchangeRate"].ToString()));
                                }
                            }

                            // The credit to apply against the target transaction. It is built for
                            // every new row but attached later only if the applied-to line itself
                            // is attached.
                            SetCredit SetCredit = new SetCredit();
                            if (dt.Columns.Contains("CreditTxnID") && drow["CreditTxnID"].ToString() != string.Empty)
                            {
                                SetCredit.CreditTxnID = drow["CreditTxnID"].ToString();
                                if (SetCredit.CreditTxnID == null)
                                {
                                    SetCredit.CreditTxnID = null;
                                }
                            }

                            // AppliedAmount, PaymentAmount and DiscountAmount follow one rule. A
                            // value that decimal.TryParse accepts is made positive with Math.Abs
                            // and formatted. A value it rejects opens a dialog, and Ignore or
                            // Abort stores the raw text.
                            if (dt.Columns.Contains("AppliedAmount") && drow["AppliedAmount"].ToString() != string.Empty)
                            {
                                decimal decAppliedAmount;
                                // decimal.TryParse uses the current culture and allows thousands
                                // separators, so "1,250.5" passes under a culture that uses a
                                // comma for thousands.
                                if (!decimal.TryParse(drow["AppliedAmount"].ToString(), out decAppliedAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This AppliedAmount ( " + drow["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strAppliedAmount = drow["AppliedAmount"].ToString();
                                            SetCredit.AppliedAmount = strAppliedAmount;

                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strAppliedAmount = drow["AppliedAmount"].ToString();
                                            SetCredit.AppliedAmount = strAppliedAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strAppliedAmount = drow["AppliedAmount"].ToString();
                                        SetCredit.AppliedAmount = strAppliedAmount;
                                    }
                                }
                                else
                                {

                                    // "{0:000000.00}" pads the integer part to six digits and
                                    // rounds to two decimals after Math.Abs. For example, "-12.5"
                                    // becomes "000012.50", and "1,250.5" becomes "001250.50". A
                                    // value of 1234567.8 keeps all seven integer digits as
                                    // "1234567.80".
                                    SetCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["AppliedAmount"].ToString())));
                                }

                            }

                            // One payment line for this row, collecting the target transaction ID,
                            // the payment and discount amounts, and the discount account.
                            AppliedToTxnAdd AppliedToTxnAdd = new AppliedToTxnAdd();
                            if (dt.Columns.Contains("AppliedToTxnID") && drow["AppliedToTxnID"].ToString() != string.Empty)
                            {
                                // Copied as text with no length or format check, unlike the names
                                // and amounts around it.
                                AppliedToTxnAdd.TxnID = drow["AppliedToTxnID"].ToString();
                                if (AppliedToTxnAdd.TxnID == null)
                                {
                                    AppliedToTxnAdd.TxnID = null;
                                }
                            }

                            if (dt.Columns.Contains("PaymentAmount") && drow["PaymentAmount"].ToString() != string.Empty)
                            {
                                decimal decPaymentAmount;
                                // Payment amounts use the same TryParse gate, so a cell like
                                // "12.5x" opens a dialog, and on Ignore it is stored as "12.5x".
                                if (!decimal.TryParse(drow["PaymentAmount"].ToString(), out decPaymentAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This PaymentAmount ( " + drow["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strPaymentAmount = drow["PaymentAmount"].ToString();
                                            AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strPaymentAmount = drow["PaymentAmount"].ToString();
                                            AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strPaymentAmount = drow["PaymentAmount"].ToString();
                                        AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                    }
                                }
                                else
                                {
                                    // Formatted like AppliedAmount, so a negative payment of -40
                                    // is stored as "000040.00". The sign is lost, and this line
                                    // alone cannot tell a refund-like negative value from a
                                    // positive one.
                                    AppliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["PaymentAmount"].ToString())));
                                }
                            }
                            if (dt.Columns.Contains("DiscountAmount") && drow["DiscountAmount"].ToString() != string.Empty)
                            {
                                decimal decDiscountAmount;
                                if (!decimal.TryParse(drow["DiscountAmount"].ToString(), out decDiscountAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This DiscountAmount ( " + drow["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strDiscountAmount = drow["DiscountAmount"].ToString();
                                            AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strDiscountAmount = drow["DiscountAmount"].ToString();
                                            AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strDiscountAmount = drow["DiscountAmount"].ToString();
                                        AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                    }
                                }
                                else
                                {
                                    // Example: a discount of 3 becomes "000003.00", and -0.5
                                    // becomes "000000.50".
                                    AppliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["DiscountAmount"].ToString())));
                                }
                            }

                            // DiscountAccountRef names share the 159-character limit. This dialog,
                            // however, appears whether or not isIgnoreAll is set, so an earlier
                            // Abort does not silence it. Choosing Abort here still sets the flag
                            // for the other fields.
                            if (dt.Columns.Contains("DiscountAccountRefFullName") && drow["DiscountAccountRefFullName"].ToString() != string.Empty)
                            {
                                string strDiscountAccountRefFullName = drow["DiscountAccountRefFullName"].ToString();
                                if (strDiscountAccountRefFullName.Length > 159)
                                {
                                    string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                        if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore stores the first 159 characters of the
                                            // discount account name on the payment line, not on
                                            // the entry.
                                            AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                        if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }


                                }
                                else
                                {
                                    AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                    if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }

                                }
                            }

                            // The payment line is attached only when at least one of its four
                            // fields was filled; the test relies on unset fields reading as null.
                            // A row with none of them adds no payment line, and its SetCredit is
                            // dropped even if it held a CreditTxnID.
                            if (AppliedToTxnAdd.TxnID != null || AppliedToTxnAdd.PaymentAmount != null || AppliedToTxnAdd.DiscountAmount != null || AppliedToTxnAdd.DiscountAccountRef != null)
                            {
                                // The credit is placed inside the payment line rather than on the
                                // entry, and only when it has a CreditTxnID or an AppliedAmount.
                                if (SetCredit.CreditTxnID != null || SetCredit.AppliedAmount != null) 
                                {               
                                    AppliedToTxnAdd.SetCredit.Add(SetCredit);
                                }
                                BillPaymentCreditCardQBEntry.AppliedToTxnAdd.Add(AppliedToTxnAdd);
                            }

                            // The new entry joins coll here, after all of its fields passed or
                            // were accepted. From this point, later rows can find it by RefNumber.
                            coll.Add(BillPaymentCreditCardQBEntry);
                        }
                        else
                        {
                            // A continuation row for an entry already in coll. Only the credit and
                            // payment-line columns are read, so the payee, accounts, date, memo
                            // and exchange rate in this row are not used, even if they differ from
                            // the first row's values.
                            SetCredit SetCredit = new SetCredit();
                            if (dt.Columns.Contains("CreditTxnID") && drow["CreditTxnID"].ToString() != string.Empty)
                            {
                                SetCredit.CreditTxnID = drow["CreditTxnID"].ToString();
                                if (SetCredit.CreditTxnID == null)
                                {
                                    SetCredit.CreditTxnID = null;
                                }
                            }

                            if (dt.Columns.Contains("AppliedAmount") && drow["AppliedAmount"].ToString() != string.Empty)
                            {
                                decimal decAppliedAmount;
                                if (!decimal.TryParse(drow["AppliedAmount"].ToString(), out decAppliedAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This AppliedAmount ( " + drow["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            // Cancel here leaves the existing entry in coll
                                            // unchanged and moves to the next row, so only this
                                            // row's payment line is lost.
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            // No still returns null even though earlier rows of
                                            // this group were already accepted; the whole
                                            // collection is discarded.
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strAppliedAmount = drow["AppliedAmount"].ToString();
                                            SetCredit.AppliedAmount = strAppliedAmount;

                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strAppliedAmount = drow["AppliedAmount"].ToString();
                                            SetCredit.AppliedAmount = strAppliedAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strAppliedAmount = drow["AppliedAmount"].ToString();
                                        SetCredit.AppliedAmount = strAppliedAmount;
                                    }
                                }
                                else
                                {

                                    // Same formatting as for a first row: Math.Abs, then six
                                    // integer digits and two decimals.
                                    SetCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["AppliedAmount"].ToString())));
                                }

                            }
                            // A fresh payment line for this continuation row. It never merges with
                            // the lines already on the entry, even when the same AppliedToTxnID
                            // appears twice.
                            AppliedToTxnAdd AppliedToTxnAdd = new AppliedToTxnAdd();
                            if (dt.Columns.Contains("AppliedToTxnID") && drow["AppliedToTxnID"].ToString() != string.Empty)
                            {
                                AppliedToTxnAdd.TxnID = drow["AppliedToTxnID"].ToString();
                                if (AppliedToTxnAdd.TxnID == null)
                                {
                                    AppliedToTxnAdd.TxnID = null;
                                }
                            }

                            if (dt.Columns.Contains("PaymentAmount") && drow["PaymentAmount"].ToString() != string.Empty)
                            {
                                decimal decPaymentAmount;
                                if (!decimal.TryParse(drow["PaymentAmount"].ToString(), out decPaymentAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This PaymentAmount ( " + drow["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strPaymentAmount = drow["PaymentAmount"].ToString();
                                            AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strPaymentAmount = drow["PaymentAmount"].ToString();
                                            AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strPaymentAmount = drow["PaymentAmount"].ToString();
                                        AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                    }
                                }
                                else
                                {
                                    // A continuation row's payment, such as 250, is stored as
                                    // "000250.00" on its own line.
                                    AppliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["PaymentAmount"].ToString())));
                                }
                            }
                            if (dt.Columns.Contains("DiscountAmount") && drow["DiscountAmount"].ToString() != string.Empty)
                            {
                                decimal decDiscountAmount;
                                if (!decimal.TryParse(drow["DiscountAmount"].ToString(), out decDiscountAmount))
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This DiscountAmount ( " + drow["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            string strDiscountAmount = drow["DiscountAmount"].ToString();
                                            AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string strDiscountAmount = drow["DiscountAmount"].ToString();
                                            AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                        }
                                    }
                                    else
                                    {
                                        string strDiscountAmount = drow["DiscountAmount"].ToString();
                                        AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                    }
                                }
                                else
                                {
                                    AppliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["DiscountAmount"].ToString())));
                                }
                            }

                            // The continuation row's discount account opens a dialog regardless of
                            // isIgnoreAll, just as on a first row.
                            if (dt.Columns.Contains("DiscountAccountRefFullName") && drow["DiscountAccountRefFullName"].ToString() != string.Empty)
                            {
                                string strDiscountAccountRefFullName = drow["DiscountAccountRefFullName"].ToString();
                                if (strDiscountAccountRefFullName.Length > 159)
                                {
                                    string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                        if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Truncates to 159 characters on Ignore, as on the
                                            // first-row path.
                                            AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                        if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }


                                }
                                else
                                {
                                    AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                    if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }

                                }
                            }

                            // Adds a further payment line to the existing entry. For example,
                            // three rows with the same RefNumber, each naming an applied
                            // transaction, give one entry with three AppliedToTxnAdd items.
                            if (AppliedToTxnAdd.TxnID != null || AppliedToTxnAdd.PaymentAmount != null || AppliedToTxnAdd.DiscountAmount != null || AppliedToTxnAdd.DiscountAccountRef != null)
                            {
                                if (SetCredit.CreditTxnID != null || SetCredit.AppliedAmount != null)
                                {
                                    AppliedToTxnAdd.SetCredit.Add(SetCredit);
                                }

                                BillPaymentCreditCardQBEntry.AppliedToTxnAdd.Add(AppliedToTxnAdd);
                            }
                        }
                    }
                    else
                    {
                        // No RefNumber column, so no lookup happens. Two rows describing the same
                        // payment become two separate entries, each with at most one payment line.
                        BillPaymentCreditCardQBEntry BillPaymentCreditCardQBEntry = new BillPaymentCreditCardQBEntry();

                        if (dt.Columns.Contains("PayeeEntityRefFullName") && drow["PayeeEntityRefFullName"].ToString() != string.Empty)
                        {
                            string strPayeeEntityRefFullName = drow["PayeeEntityRefFullName"].ToString();
                            // The payee limit of 209 characters and its four dialog answers work
                            // here as on the grouped path.
                            if (strPayeeEntityRefFullName.Length > 209)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This PayeeEntityRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters of the payee
                                            // name.
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString().Substring(0, 209));
                                        }

                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                BillPaymentCreditCardQBEntry.PayeeEntityRef = new PayeeEntityRef(drow["PayeeEntityRefFullName"].ToString());
                                if (BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName == null)
                                {
                                    BillPaymentCreditCardQBEntry.PayeeEntityRef.FullName = null;
                                }

                            }

                        }

                        // The AP account name is limited to 159 characters on this path too.
                        if (dt.Columns.Contains("APAccountRefFullName") && drow["APAccountRefFullName"].ToString() != string.Empty)
                        {
                            string strAPAccountRefFullName = drow["APAccountRefFullName"].ToString();
                            if (strAPAccountRefFullName.Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This APAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore stores the first 159 characters of the AP
                                            // account name.
                                            BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                BillPaymentCreditCardQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(drow["APAccountRefFullName"].ToString());
                                if (BillPaymentCreditCardQBEntry.APAccountRef.FullName == null)
                                {
                                    BillPaymentCreditCardQBEntry.APAccountRef.FullName = null;
                                }
                            }
                        }


                        // The date handling matches the grouped path. A date parsed either way is
                        // stored as yyyy-MM-dd text, and a rejected date kept through Ignore or
                        // Abort stays as raw text.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (drow["TxnDate"].ToString() != "<None>" && drow["TxnDate"].ToString() != string.Empty)
                            {
                                txnDate = drow["TxnDate"].ToString();
                                if (!DateTime.TryParse(txnDate, out datetime))
                                {
                                    DateTime txnDatetime = new DateTime();
                                    bool IsSpecialFormat = false;
                                    try
                                    {
                                        // The invariant-culture dd/MM/yyyy attempt runs only after
                                        // the culture-dependent TryParse has failed.
                                        txnDatetime = DateTime.ParseExact(txnDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        IsSpecialFormat = true;
                                    }

                                    catch
                                    {
                                        IsSpecialFormat = false;
                                    }

                                    if (!IsSpecialFormat)
                                    {
                                        if (isIgnoreAll == false)
                                        {
                                            string strMessages = "This TxnDate (" + txnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                            DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                            if (System.Convert.ToString(DialogResult) == "Cancel")
                                            {
                                                continue;
                                            }

                                            if (System.Convert.ToString(DialogResult) == "No")
                                            {
                                                return null;
                                            }
                                            if (System.Convert.ToString(DialogResult) == "Ignore")
                                            {
                                                BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                            }
                                            if (System.Convert.ToString(DialogResult) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                            }
                                        }
                                        else
                                        {
                                            BillPaymentCreditCardQBEntry.TxnDate = txnDate;
                                        }
                                    }
                                    else
                                    {
                                        // Keeps the day-first result in datetime alongside the
                                        // formatted TxnDate.
                                        datetime = txnDatetime;
                                        BillPaymentCreditCardQBEntry.TxnDate = txnDatetime.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    datetime = Convert.ToDateTime(txnDate);
                                    BillPaymentCreditCardQBEntry.TxnDate = DateTime.Parse(txnDate).ToString("yyyy-MM-dd");
                                }
                            }
                        }

                        if (dt.Columns.Contains("RefNumber"))
                        {
                            if (txnDate != string.Empty)
                            {
                                BillPaymentCreditCardQBEntry.BillDate = datetime;
                            }
                            if (drow["RefNumber"].ToString() != string.Empty)
                            {
                                string strRefNumber = drow["RefNumber"].ToString();
                                if (strRefNumber.Length > 11)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessages = "This Ref Number (" + drow["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                        if (System.Convert.ToString(DialogResult) == "Cancel")
                                        {
                                            continue;
                                        }

                                        if (System.Convert.ToString(DialogResult) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Ignore")
                                        {
                                            BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString().Substring(0, 11);
                                        }
                                        if (System.Convert.ToString(DialogResult) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.RefNumber = drow["RefNumber"].ToString();
                                }

                            }
                        }

                        // The credit-card account name is checked against the same 159-character
                        // limit.
                        if (dt.Columns.Contains("CreditCardAccountRefFullName") && drow["CreditCardAccountRefFullName"].ToString() != string.Empty)
                        {
                            string strCreditCardAccountRefFullName = drow["CreditCardAccountRefFullName"].ToString();
                            if (strCreditCardAccountRefFullName.Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This CreditCardAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters of the
                                            // credit-card account name.
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                        if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                        {
                                            BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                    if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                    {
                                        BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                BillPaymentCreditCardQBEntry.CreditCardAccountRef = new QuickBookEntities.CreditCardAccountRef(drow["CreditCardAccountRefFullName"].ToString());
                                if (BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName == null)
                                {
                                    BillPaymentCreditCardQBEntry.CreditCardAccountRef.FullName = null;
                                }

                            }
                        }


                        // The memo is measured against QBLengthConstants.MAXLENGTH_4000 as on the
                        // grouped path.
                        if (dt.Columns.Contains("Memo") && drow["Memo"].ToString() != string.Empty)
                        {
                            if (drow["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This Memo ( " + drow["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        // Cut to exactly QBLengthConstants.MAXLENGTH_4000
                                        // characters on Ignore.
                                        string strMemo = drow["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                        BillPaymentCreditCardQBEntry.Memo = strMemo;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string strMemo = drow["Memo"].ToString();
                                        BillPaymentCreditCardQBEntry.Memo = strMemo;
                                    }

                                }
                                else
                                {
                                    string strMemo = drow["Memo"].ToString();
                                    BillPaymentCreditCardQBEntry.Memo = strMemo;
                                }
                            }
                            else
                            {
                                string strMemo = drow["Memo"].ToString();
                                BillPaymentCreditCardQBEntry.Memo = strMemo;
                            }
                        }

                        // The exchange rate is validated and formatted with the eight-digit,
                        // six-decimal pattern.
                        if (dt.Columns.Contains("ExchangeRate") && drow["ExchangeRate"].ToString() != string.Empty)
                        {
                            Decimal decExchangeRate;
                            if (!decimal.TryParse(drow["ExchangeRate"].ToString(), out decExchangeRate))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This ExchangeRate ( " + drow["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();

                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();
                                    }

                                }
                                else
                                {
                                    BillPaymentCreditCardQBEntry.ExchangeRate = drow["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                // Example: 0.8 becomes "00000000.800000" under a culture that uses
                                // a dot for decimals.
                                BillPaymentCreditCardQBEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(drow["ExchangeRate"].ToString()));
                            }
                        }

                        // The credit for this ungrouped entry's single payment line, attached
                        // under the same conditions as before.
                        SetCredit SetCredit = new SetCredit();
                        if (dt.Columns.Contains("CreditTxnID") && drow["CreditTxnID"].ToString() != string.Empty)
                        {
                            SetCredit.CreditTxnID = drow["CreditTxnID"].ToString();
                            if (SetCredit.CreditTxnID == null)
                            {
                                SetCredit.CreditTxnID = null;
                            }
                        }

                        if (dt.Columns.Contains("AppliedAmount") && drow["AppliedAmount"].ToString() != string.Empty)
                        {
                            decimal decAppliedAmount;
                            if (!decimal.TryParse(drow["AppliedAmount"].ToString(), out decAppliedAmount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This AppliedAmount ( " + drow["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        string strAppliedAmount = drow["AppliedAmount"].ToString();
                                        SetCredit.AppliedAmount = strAppliedAmount;

                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string strAppliedAmount = drow["AppliedAmount"].ToString();
                                        SetCredit.AppliedAmount = strAppliedAmount;
                                    }
                                }
                                else
                                {
                                    string strAppliedAmount = drow["AppliedAmount"].ToString();
                                    SetCredit.AppliedAmount = strAppliedAmount;
                                }
                            }
                            else
                            {

                                // Math.Abs is applied before formatting, so "-5" becomes
                                // "000005.00".
                                SetCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["AppliedAmount"].ToString())));
                            }

                        }

                        // The only payment line this entry can ever get, because no later row can
                        // find the entry.
                        AppliedToTxnAdd AppliedToTxnAdd = new AppliedToTxnAdd();
                        if (dt.Columns.Contains("AppliedToTxnID") && drow["AppliedToTxnID"].ToString() != string.Empty)
                        {
                            AppliedToTxnAdd.TxnID = drow["AppliedToTxnID"].ToString();
                            if (AppliedToTxnAdd.TxnID == null)
                            {
                                AppliedToTxnAdd.TxnID = null;
                            }
                        }

                        if (dt.Columns.Contains("PaymentAmount") && drow["PaymentAmount"].ToString() != string.Empty)
                        {
                            decimal decPaymentAmount;
                            if (!decimal.TryParse(drow["PaymentAmount"].ToString(), out decPaymentAmount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This PaymentAmount ( " + drow["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        string strPaymentAmount = drow["PaymentAmount"].ToString();
                                        AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string strPaymentAmount = drow["PaymentAmount"].ToString();
                                        AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                    }
                                }
                                else
                                {
                                    string strPaymentAmount = drow["PaymentAmount"].ToString();
                                    AppliedToTxnAdd.PaymentAmount = strPaymentAmount;
                                }
                            }
                            else
                            {
                                // Payment formatted to six integer digits and two decimals, with
                                // the sign removed.
                                AppliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["PaymentAmount"].ToString())));
                            }
                        }
                        if (dt.Columns.Contains("DiscountAmount") && drow["DiscountAmount"].ToString() != string.Empty)
                        {
                            decimal decDiscountAmount;
                            if (!decimal.TryParse(drow["DiscountAmount"].ToString(), out decDiscountAmount))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string strMessages = "This DiscountAmount ( " + drow["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(DialogResult) == "Cancel")
                                    {
                                        continue;
                                    }

                                    if (System.Convert.ToString(DialogResult) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Ignore")
                                    {
                                        string strDiscountAmount = drow["DiscountAmount"].ToString();
                                        AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                    }
                                    if (System.Convert.ToString(DialogResult) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string strDiscountAmount = drow["DiscountAmount"].ToString();
                                        AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                    }
                                }
                                else
                                {
                                    string strDiscountAmount = drow["DiscountAmount"].ToString();
                                    AppliedToTxnAdd.DiscountAmount = strDiscountAmount;
                                }
                            }
                            else
                            {
                                // Discount formatted the same way, with the sign removed.
                                AppliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(drow["DiscountAmount"].ToString())));
                            }
                        }

                        if (dt.Columns.Contains("DiscountAccountRefFullName") && drow["DiscountAccountRefFullName"].ToString() != string.Empty)
                        {
                            string strDiscountAccountRefFullName = drow["DiscountAccountRefFullName"].ToString();
                            if (strDiscountAccountRefFullName.Length > 159)
                            {
                                // This dialog is not gated by isIgnoreAll, so it appears for every
                                // over-long discount account name.
                                string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult DialogResult = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);

                                if (System.Convert.ToString(DialogResult) == "Cancel")
                                {
                                    continue;
                                }

                                if (System.Convert.ToString(DialogResult) == "No")
                                {
                                    return null;
                                }

                                if (System.Convert.ToString(DialogResult) == "Ignore")
                                {
                                    AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                    if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                if (System.Convert.ToString(DialogResult) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                    if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }


                            }
                            else
                            {
                                AppliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(drow["DiscountAccountRefFullName"].ToString());
                                if (AppliedToTxnAdd.DiscountAccountRef.FullName == null)
                                {
                                    AppliedToTxnAdd.DiscountAccountRef.FullName = null;
                                }

                            }
                        }

                        // A payment line is added only if one of its four fields was filled, and
                        // the credit is nested in it only if that line is added.
                        if (AppliedToTxnAdd.TxnID != null || AppliedToTxnAdd.PaymentAmount != null || AppliedToTxnAdd.DiscountAmount != null || AppliedToTxnAdd.DiscountAccountRef != null)
                        {
                            if (SetCredit.CreditTxnID != null || SetCredit.AppliedAmount != null)
                            {
                                AppliedToTxnAdd.SetCredit.Add(SetCredit);
                            }

                            BillPaymentCreditCardQBEntry.AppliedToTxnAdd.Add(AppliedToTxnAdd);
                        }

                        // Each row that reaches here adds exactly one entry, even when none of its
                        // columns set a field; such an entry has no payment lines.
                        coll.Add(BillPaymentCreditCardQBEntry);
                    }

                }
                else
                {
                    // The cancellation path returns null on the first row checked after the
                    // request, without touching the log directory.
                    return null;
                }
            }
            // Runs only after every row was handled. Reads the LOGS key from appSettings. If the
            // key is absent, Get returns null and the StartsWith call below throws
            // NullReferenceException.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");

            // A value beginning with the directory separator is taken as relative to the
            // executable's folder. For example, "\Logs" with StartupPath "C:\Program Files\App"
            // becomes "C:\Program Files\App\Logs".
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;

                try
                {
                    // Swaps the "Program Files" part of the path for the shared documents folder,
                    // chosen by whether OSName contains "XP". Continuing the example, a non-XP
                    // system gives "C:\Users\Public\Documents\App\Logs". Replace is
                    // case-sensitive, so a path without that exact text is left unchanged. Any
                    // exception from this step is swallowed, and the path then stays as built.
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

            // If the directory does not exist, the same replacement is tried again, which also
            // covers absolute LOGS values that skipped the first block. After a successful first
            // replacement, the text is already gone and this second Replace changes nothing.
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

                // CreateDirectory also makes any missing parent folders. An exception here, for
                // example from missing rights, is not caught and leaves the method, so the caller
                // never receives the built collection.
                Directory.CreateDirectory(logDirectory);
            }

            // Lists files only at the top level of the directory, not in subfolders. Each entry
            // starts with logDirectory as given.
            string[] filePaths1 = Directory.GetFiles(logDirectory);

            foreach (string filePath1 in filePaths1)
            {
                // Contains tests the whole returned path, not just the file name, so if the
                // directory path itself contains "TI_Request", every file in it is deleted.
                // Deletion runs before the collection is returned, so matching files from an
                // earlier run are gone by the time the caller uses the result.
                if (filePath1.Contains("TI_Request"))
                {
                    System.IO.File.Delete(filePath1);
                }
            }

            // The collection can be empty, for example when every row was wholly null or every row
            // was skipped with Cancel.
            return coll;

        }
    }
}
