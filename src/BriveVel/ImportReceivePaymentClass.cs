/*
 * Turns the rows of an imported DataTable into a collection of receive-payment entries, then makes
 * sure the sub-customers those rows name exist in QuickBooks. ImportReceivePaymentData walks the
 * rows while reporting to the importer form's background worker. It validates and formats each
 * column, and asks the user through CommonUtilities.ShowMessage what to do with a bad value. Rows
 * that share a RefNumber are folded into one entry with several applied-to lines. A second pass
 * over the same rows sends qbXML customer query and add requests, resolves the log folder and
 * deletes old request files. The shared isIgnoreAll flag carries a user's choice to stop prompting
 * from one row to the next.
 */
using System;
using System.Data;
using TransactionImporter;
using System.Windows.Forms;

using System.Xml;
using Interop.QBXMLRP2;
using EDI.Constant;
using System.Configuration;
using BriveVel;
using QuickBookEntities;
using System.Globalization;
using System.Collections;
using System.IO;

namespace BriveVel
{
    /// <summary>
    /// Holds the per-import prompt state and builds the payment entries. Callers normally reach it
    /// through GetInstance, so the isIgnoreAll flag lives on one shared object. The constructor is
    /// public, though, so a separately created instance keeps its own flag.
    /// </summary>
    public class ImportReceivePaymentClass
    {
        /// <summary>
        /// Set to true when the user picks Abort on any validation prompt. While it is true, every
        /// later check keeps the raw value without asking, and over-long values are not truncated.
        /// ImportReceivePaymentData resets it to false at the start of each call, so the choice
        /// lasts only for one import.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Backing field for GetInstance; stays null until the first call creates the shared
        /// instance.
        /// </summary>
        private static ImportReceivePaymentClass m_ImportReceivePaymentClass;

        /// <summary>
        /// Does no setup; every field keeps its default, so isIgnoreAll starts out false.
        /// </summary>
        public ImportReceivePaymentClass()
        {
        }

        /// <summary>
        /// Creates the shared instance lazily on the first call and returns that same object on
        /// every later call. The null check has no locking, so it relies on being called from one
        /// thread at a time to avoid building two instances.
        /// </summary>
        public static ImportReceivePaymentClass GetInstance()
        {
            if (m_ImportReceivePaymentClass == null)
                m_ImportReceivePaymentClass = new ImportReceivePaymentClass();
            return m_ImportReceivePaymentClass;
        }

        /// <summary>
        /// Builds one ReceivePaymentQBEntry per distinct RefNumber, or one per row when the table
        /// has no RefNumber column. It returns null when the user cancels the background worker,
        /// answers No to any prompt, or an ApplyToInvoiceRef cannot be found. The logDirectory
        /// parameter is overwritten with the resolved log folder on each row of the second pass.
        /// When the table has no rows, that pass does not run and the caller's value stays as it
        /// was.
        /// </summary>
        public ReceivePaymentQBEntryCollection ImportReceivePaymentData(DataTable dt, ref string logDirectory)
        {
            // Entries are added in the order their first row is met; later rows with a matching
            // RefNumber add applied lines to the entry already stored here.
            ReceivePaymentQBEntryCollection coll = new ReceivePaymentQBEntryCollection();
            // Looks the importer window up by its form name, so the method needs that form to be
            // open. If it is not, objFrm is null and reading backgroundWorkerProcessLoader throws
            // before any row is read.
            TransactionImporter.TransactionImporter objFrm = (TransactionImporter.
                TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used only for cancellation checks and progress reports; the method
            // itself runs on whatever thread calls it.
            System.ComponentModel.BackgroundWorker bg = objFrm.backgroundWorkerProcessLoader;

            // Resetting here means an Abort chosen during an earlier import does not silence the
            // prompts of this one.
            isIgnoreAll = false;

            // rowCount drives the "Validating row n of m" text and starts at 1 for display.
            // isIncrement counts the null cells of the current row.
            int rowCount = 1, isIncrement;
            bool isEmptyRow;
            // Receives the parsed number only as the out target of the TryParse checks; the stored
            // amounts are formatted again from the cell text.
            decimal amt;
            // First pass: validation and entry building. The second pass further down, which
            // creates customers, goes over the same rows again, including rows skipped here.
            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                // A pending cancellation ends the whole import through the else branch at the
                // bottom of this loop, returning null rather than a partial collection.
                if (bg.CancellationPending != true)
                {
                    // Pauses 100 ms per row, so a 500-row sheet spends at least 50 seconds here
                    // before any customer work starts.
                    System.Threading.Thread.Sleep(100);
                    bg.ReportProgress(0);
                    // rowCount++ runs before the empty-row test, so skipped blank rows still
                    // advance the displayed counter. For 3 rows the texts run "Validating row 1 of
                    // 3...", then "2 of 3...", then "3 of 3...".
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowCount++ + " of " + dt.Rows.Count + "...";
                    // Any exception thrown while testing for an empty row is swallowed, and the
                    // row is then processed as if it had data.
                    try
                    {
                        isIncrement = 0;
                        isEmptyRow = false;
                        // isEmptyRow is overwritten for every column, so only the last column's
                        // value reaches the test below. It survives as true only when the null
                        // count has just reached the column count.
                        for (int col = 0; col < dt.Columns.Count; col++)
                        {
                            // IsNull is true only for DBNull cells, so a cell holding an empty
                            // string counts as filled and keeps the row from being skipped.
                            isEmptyRow = dt.Rows[rowIndex].IsNull(dt.Columns[col]);
                            if (isEmptyRow)
                            {
                                isIncrement = isIncrement + 1;
                                // Worked example with 3 columns that are all null: the counts go
                                // 1, 2, 3. At counts 1 and 2 the flag is forced back to false, and
                                // at 3 it stays true, so the row is skipped.
                                if (isIncrement != dt.Columns.Count)
                                    isEmptyRow = false;
                            }
                        }
                        // Both conditions are needed because isEmptyRow alone reflects only the
                        // last column. A row whose last cell is filled never reaches this
                        // continue.
                        if (isEmptyRow && isIncrement == dt.Columns.Count)
                            continue;
                    }
                    catch { }

                    #region Condition
                    // With a RefNumber column, rows are grouped into entries by that value.
                    // Without it, the else branch further down builds a separate entry for every
                    // row and never sets RefNumber.
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        ReceivePaymentQBEntry receivePaymentEntry;
                        receivePaymentEntry = new ReceivePaymentQBEntry();
                        // Asks the collection for an entry already built for this RefNumber. A
                        // null answer means this row starts a new entry, and any other answer
                        // means this row only adds an applied-to line to it. The object created
                        // just above is discarded either way.
                        receivePaymentEntry = coll.FindReceivePaymentEntry(dt.Rows
                            [rowIndex]["RefNumber"].ToString());
                        // The retry uses the first 20 characters, the same prefix stored when a
                        // user picks Ignore on an over-long RefNumber below. That way later rows
                        // of such a payment can still find their entry.
                        if (receivePaymentEntry == null && dt.Rows[rowIndex]["RefNumber"].ToString().Length > 20)
                            receivePaymentEntry = coll.FindReceivePaymentEntry(dt.Rows[rowIndex]["RefNumber"].ToString().Substring(0, 20));

                        // First row of a RefNumber: every header field is read from this row.
                        // Header cells on later rows with the same RefNumber are not read at all.
                        if (receivePaymentEntry == null)
                        {

                            receivePaymentEntry = new ReceivePaymentQBEntry();

                            // txnDate keeps the parsed date for ReceivePaymentDate. strTxnDate
                            // stays empty unless a usable TxnDate cell is present, and that empty
                            // value is what later stops ReceivePaymentDate from being set.
                            DateTime txnDate = new DateTime();
                            string strTxnDate = string.Empty;

                            #region CustomerRefFullName
                            // Customer names longer than 209 characters trigger a prompt. Shorter
                            // names are passed straight to CustomerRef, and an empty cell leaves
                            // CustomerRef unset.
                            if (dt.Columns.Contains("CustomerRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["CustomerRefFullName"].ToString() != string.Empty)
                                {

                                    string tmpCustomerFullName = dt.Rows[rowIndex]["CustomerRefFullName"].ToString();
                                    int isFullLength = tmpCustomerFullName.Length;
                                    if (isFullLength > 209)
                                    {
                                        // Each validation block follows the same pattern. Cancel
                                        // skips the row with continue, so the entry is never
                                        // added. No abandons the whole import by returning null.
                                        // Ignore keeps the value, truncated where a limit applies,
                                        // and Abort keeps the full value and silences all later
                                        // prompts. Any other result leaves the field unset and
                                        // processing goes on.
                                        if (!isIgnoreAll)
                                        {
                                            string sd9 = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult d9 = CommonUtilities.ShowMessage(sd9, MessageBoxIcon.Exclamation);
                                            // The DialogResult is compared by its enum name as a
                                            // string, so these literals must match the member
                                            // names exactly.
                                            if (Convert.ToString(d9) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(d9) == "No")
                                                return null;
                                            else if (Convert.ToString(d9) == "Ignore")
                                            {

                                                // The reference is built from the full name first.
                                                // Its FullName is then checked, and if set, the
                                                // reference is rebuilt from the first 209
                                                // characters. A 250-character name therefore ends up
                                                // 209 characters long.
                                                receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                                 ["CustomerRefFullName"].ToString());
                                                // When the constructed reference has a null
                                                // FullName, the assignment leaves it null and the
                                                // full-length reference stays in place.
                                                if (receivePaymentEntry.CustomerRef.FullName == null)
                                                    receivePaymentEntry.CustomerRef.FullName = null;
                                                else
                                                    receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                 ["CustomerRefFullName"].ToString().Substring(0, 209));
                                            }
                                            // A plain if rather than else if: after Cancel or No
                                            // control has already left this iteration, so only
                                            // Abort can reach here. Abort stores the untruncated
                                            // name and switches prompting off for the rest of the
                                            // import.
                                            if (Convert.ToString(d9) == "Abort")
                                            {
                                                this.isIgnoreAll = true;
                                                receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]["CustomerRefFullName"].ToString());
                                                if (receivePaymentEntry.CustomerRef.FullName == null)
                                                    receivePaymentEntry.CustomerRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            // With prompts switched off, the over-long name is
                                            // stored as given, without the 209-character cut.
                                            receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                                ["CustomerRefFullName"].ToString());
                                            if (receivePaymentEntry.CustomerRef.FullName == null)
                                                receivePaymentEntry.CustomerRef.FullName = null;
                                        }

                                    }
                                    else
                                    {
                                        receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                         ["CustomerRefFullName"].ToString());
                                        if (receivePaymentEntry.CustomerRef.FullName == null)
                                            receivePaymentEntry.CustomerRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region TxnDate
                            // The literal "<None>" and an empty cell both mean no date. In that
                            // case TxnDate and ReceivePaymentDate are left unset for this entry.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                if (dt.Rows[rowIndex]["TxnDate"].ToString() != "<None>" &&
                                    dt.Rows[rowIndex]["TxnDate"].ToString() != string.Empty)
                                {
                                    strTxnDate = dt.Rows[rowIndex]["TxnDate"].ToString();
                                    // Tries the current culture's date formats first. On failure,
                                    // TryParse leaves txnDate at DateTime.MinValue, and that value
                                    // can still reach ReceivePaymentDate below if the raw text is
                                    // kept.
                                    if (!DateTime.TryParse(strTxnDate, out txnDate))
                                    {
                                        DateTime dateTxn = new DateTime();
                                        bool isInvalidDate = false;
                                        try
                                        {
                                            // Second attempt with a fixed
                                            // day/month/four-digit-year pattern in the invariant
                                            // culture. This accepts day-first text on machines
                                            // whose culture reads month first.
                                            dateTxn = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy",
                                                System.Globalization.CultureInfo.InvariantCulture);
                                            // isInvalidDate becomes true only when the exact parse
                                            // above succeeds, and stays false when it throws. So
                                            // the branch taken when it is false is the one that
                                            // prompts the user.
                                            isInvalidDate = true;
                                        }
                                        catch
                                        {
                                            isInvalidDate = false;
                                        }
                                        // Both parses have failed here. Ignore, Abort, or
                                        // prompting already switched off all store the raw text
                                        // unchanged in TxnDate, while txnDate remains
                                        // DateTime.MinValue.
                                        if (!isInvalidDate)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string message = "This TxnDate (" + strTxnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                    continue;
                                                else if (Convert.ToString(result) == "No")
                                                    return null;
                                                else if (Convert.ToString(result) == "Ignore")
                                                    receivePaymentEntry.TxnDate = strTxnDate;
                                                else if (Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    receivePaymentEntry.TxnDate = strTxnDate;
                                                }
                                            }
                                            else
                                                receivePaymentEntry.TxnDate = strTxnDate;
                                        }
                                        else
                                        {
                                            // The day-first parse worked, so both the DateTime and
                                            // the year-month-day text sent as TxnDate come from
                                            // it.
                                            txnDate = dateTxn;
                                            receivePaymentEntry.TxnDate = dateTxn.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        // Parses the string twice more with current-culture rules.
                                        // Both calls succeed because TryParse just accepted the
                                        // same text, and the stored TxnDate is always in
                                        // yyyy-MM-dd form.
                                        txnDate = Convert.ToDateTime(strTxnDate);
                                        receivePaymentEntry.TxnDate = DateTime.Parse(strTxnDate).ToString("yyyy-MM-dd");
                                    }
                                }
                            }
                            #endregion

                            #region RefNumber
                            // Within this branch the RefNumber column is known to exist, so this
                            // test always passes. The date set here only needs strTxnDate to be
                            // non-empty.
                            if (dt.Columns.Contains("RefNumber"))
                            {
                                // ReceivePaymentDate is set whenever a TxnDate cell was read, even
                                // if both parses failed. In that case it receives
                                // DateTime.MinValue while TxnDate holds the raw text.
                                if (strTxnDate != string.Empty)
                                    receivePaymentEntry.ReceivePaymentDate = txnDate;
                                if (dt.Rows[rowIndex]["RefNumber"].ToString() != string.Empty)
                                {
                                    string isIncorrectRefNum = dt.Rows[rowIndex]["RefNumber"].ToString();
                                    // The limit is 20 characters. For a 25-character RefNumber,
                                    // Ignore stores the first 20, which is the prefix the lookup
                                    // above retries with. Abort or disabled prompts store all 25.
                                    if (isIncorrectRefNum.Length > 20)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s9 = "This Ref Number (" + dt.Rows[rowIndex]["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                            // Cancel here skips the first row of this RefNumber.
                                            // No entry is stored for it, so the next row with the
                                            // same value will start a fresh entry.
                                            if (Convert.ToString(d9) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(d9) == "No")
                                                return null;
                                            else if (Convert.ToString(d9) == "Ignore")
                                                receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString().Substring(0, 20);
                                            else if (Convert.ToString(d9) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                                            }
                                        }
                                        else
                                            receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                                    }
                                    else
                                        receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                                }
                            }
                            #endregion

                            #region ARAccountRef
                            // The receivable account name is limited to 159 characters, using the
                            // same prompt-and-truncate pattern as the customer name.
                            if (dt.Columns.Contains("ARAccountRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["ARAccountRefFullName"].ToString() != string.Empty)
                                {
                                    if (dt.Rows[rowIndex]["ARAccountRefFullName"].ToString().Length > 159)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This ARAccountRef full name (" + dt.Rows[rowIndex]["ARAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                // Built at full length first; when its FullName is
                                                // set, it is replaced by a reference to the first
                                                // 159 characters. A 200-character name becomes 159.
                                                receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                             ["ARAccountRefFullName"].ToString());
                                                if (receivePaymentEntry.ARAccountRef.FullName == null)
                                                    receivePaymentEntry.ARAccountRef.FullName = null;
                                                else
                                                    receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                                  ["ARAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                             ["ARAccountRefFullName"].ToString());
                                                if (receivePaymentEntry.ARAccountRef.FullName == null)
                                                    receivePaymentEntry.ARAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                             ["ARAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.ARAccountRef.FullName == null)
                                                receivePaymentEntry.ARAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                                 ["ARAccountRefFullName"].ToString());
                                        if (receivePaymentEntry.ARAccountRef.FullName == null)
                                            receivePaymentEntry.ARAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Amount,ExchangeRate
                            // Only a non-empty TotalAmount is examined; a missing column or an
                            // empty cell leaves TotalAmount unset.
                            if (dt.Columns.Contains("TotalAmount") && dt.Rows[rowIndex]["TotalAmount"].ToString() != string.Empty)
                            {
                                // A value that parses as decimal is stored as its absolute value
                                // with at least six integer digits and two decimals. For example,
                                // -12.5 becomes "000012.50" and 1234567.891 becomes "1234567.89".
                                // Formatting uses the current culture, so the decimal separator
                                // follows the machine settings.
                                if (!decimal.TryParse(dt.Rows[rowIndex]["TotalAmount"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s9 = "This TotalAmount ( " + dt.Rows[rowIndex]["TotalAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                        {
                                            // Ignore keeps the unparseable text exactly as typed,
                                            // so a non-numeric TotalAmount can still be stored on
                                            // the entry.
                                            string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                            receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                        }
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                            receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                        }
                                    }
                                    else
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                        receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                    receivePaymentEntry.TotalAmount = string.Format("{0:000000.00}",
                                        Math.Abs(Convert.ToDouble(dt.Rows[rowIndex]["TotalAmount"].ToString())));
                            }

                            // ExchangeRate follows the same parse-or-prompt rule as TotalAmount,
                            // but without taking the absolute value.
                            if (dt.Columns.Contains("ExchangeRate") && dt.Rows[rowIndex]["ExchangeRate"].ToString() != string.Empty)
                            {
                                // A parseable rate is stored with eight integer digits and six
                                // decimals, so 1.25 becomes "00000001.250000". A negative rate
                                // keeps its minus sign.
                                if (!decimal.TryParse(dt.Rows[rowIndex]["ExchangeRate"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s3 = "This ExchangeRate ( " + dt.Rows[rowIndex]["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr2 = CommonUtilities.ShowMessage(s3, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr2) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr2) == "No")
                                            return null;
                                        else if (Convert.ToString(dr2) == "Ignore")
                                            receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                                        else if (Convert.ToString(dr2) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                        receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                                }
                                else
                                    receivePaymentEntry.ExchangeRate = string.Format("{0:00000000.000000}",
                                      Convert.ToDouble(dt.Rows[rowIndex]["ExchangeRate"].ToString()));
                            }
                            #endregion

                            #region PaymentMethodRef
                            // Payment method names are checked against
                            // QBLengthConstants.MAXLENGTH_31, not a literal, so changing that
                            // constant moves this limit and the AppliedToId limit together.
                            if (dt.Columns.Contains("PaymentMethodRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString() != string.Empty)
                                {
                                    string isFullLength = dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString();
                                    // isFullLength holds the name itself, not a length; its Length
                                    // is what gets compared with the constant.
                                    if (isFullLength.Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string d2 = "This PaymentMethodRefFullNumber (" + dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult d1 = CommonUtilities.ShowMessage(d2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(d1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(d1) == "No")
                                                return null;
                                            else if (Convert.ToString(d1) == "Ignore")
                                            {
                                                // Ignore builds the reference at full length. When
                                                // its FullName is set, it is replaced by one cut to
                                                // MAXLENGTH_31 characters.
                                                receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                                ["PaymentMethodRefFullName"].ToString());
                                                if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                                    receivePaymentEntry.PaymentMethodRef.FullName = null;
                                                else
                                                    receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                                 ["PaymentMethodRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                            }
                                            else if (Convert.ToString(d1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                                ["PaymentMethodRefFullName"].ToString());
                                                if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                                    receivePaymentEntry.PaymentMethodRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                                ["PaymentMethodRefFullName"].ToString());
                                            if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                                receivePaymentEntry.PaymentMethodRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                                ["PaymentMethodRefFullName"].ToString());
                                        if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                            receivePaymentEntry.PaymentMethodRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region DepositToAccountRef
                            // The deposit account uses the same 159-character limit and prompt
                            // flow as the receivable account.
                            if (dt.Columns.Contains("DepositToAccountRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString() != string.Empty)
                                {
                                    // Leaving the column out or the cell empty leaves
                                    // DepositToAccountRef unset on the entry.
                                    if (dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString().Length > 159)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This DepositToAccountRef FullName (" + dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                                ["DepositToAccountRefFullName"].ToString());
                                                if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                                    receivePaymentEntry.DepositToAccountRef.FullName = null;
                                                else
                                                    receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                              ["DepositToAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                                ["DepositToAccountRefFullName"].ToString());
                                                if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                                    receivePaymentEntry.DepositToAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                                ["DepositToAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                                receivePaymentEntry.DepositToAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                                ["DepositToAccountRefFullName"].ToString());
                                        if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                            receivePaymentEntry.DepositToAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Memo
                            // Memo text is kept as given up to 4095 characters; an empty cell sets
                            // nothing.
                            if (dt.Columns.Contains("Memo") && dt.Rows[rowIndex]["Memo"].ToString() != string.Empty)
                            {
                                // For a 5000-character memo, Ignore keeps the first 4095
                                // characters, while Abort or disabled prompts keep all 5000.
                                if (dt.Rows[rowIndex]["Memo"].ToString().Length > 4095)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s9 = "This Memo ( " + dt.Rows[rowIndex]["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                        {
                                            string s2 = dt.Rows[rowIndex]["Memo"].ToString().Substring(0, 4095);
                                            receivePaymentEntry.Memo = s2;
                                        }
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string s2 = dt.Rows[rowIndex]["Memo"].ToString();
                                            receivePaymentEntry.Memo = s2;
                                        }
                                    }
                                    else
                                    {
                                        string s1 = dt.Rows[rowIndex]["Memo"].ToString();
                                        receivePaymentEntry.Memo = s1;
                                    }
                                }
                                else
                                {
                                    string s = dt.Rows[rowIndex]["Memo"].ToString();
                                    receivePaymentEntry.Memo = s;
                                }
                            }
                            #endregion

                            #region isAutoApply
                            // Only the literal "<None>" is excluded up front. An empty or DBNull
                            // cell is neither an integer nor "true" or "false", so it falls
                            // through to the invalid-value prompt below.
                            if (dt.Columns.Contains("IsAutoApply") && dt.Rows[rowIndex]["IsAutoApply"].ToString() != "<None>")
                            {
                                int intCheck = 0;
                                // Numeric input is mapped to text. Any integer above zero becomes
                                // "true", so "2" gives "true" while "0" and "-1" give "false".
                                if (Int32.TryParse(dt.Rows[rowIndex]["IsAutoApply"].ToString(), out intCheck))
                                {
                                    receivePaymentEntry.IsAutoApply = Convert.ToInt32(dt.Rows[rowIndex]["IsAutoApply"].ToString()) > 0 ? "true" : "false";
                                }
                                else
                                {
                                    string tmp = string.Empty;
                                    // Text is matched case-insensitively and stored lower-cased,
                                    // so "TRUE" becomes "true". Anything else only marks tmp as
                                    // invalid here and is handled by the prompt below.
                                    if (dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower() == "true")
                                        receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower();
                                    else if (dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower() != "false")
                                        tmp = "invalid";
                                    else
                                        receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower();

                                    // The invalid value is stored exactly as typed under Ignore or
                                    // Abort, without the lower-casing applied to valid words.
                                    if (tmp != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string sd9 = "This IsAutoApply(" + dt.Rows[rowIndex]["IsAutoApply"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult d9 = CommonUtilities.ShowMessage(sd9, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(d9) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(d9) == "No")
                                                return null;
                                            else if (Convert.ToString(d9) == "Ignore")
                                                receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                            else if (Convert.ToString(d9) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                            }
                                        }
                                        else
                                            receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                    }

                                }
                            }
                            #endregion

                            #region AppliedToTxnAdd
                            // Each row contributes at most one applied-to line. It is attached to
                            // the entry only if at least one of its four fields ends up set.
                            var appliedToTxnAdd = new AppliedToTxnAdd();

                            #region AppliedToId
                            // AppliedToId is taken as the TxnID of the applied line. A value
                            // longer than MAXLENGTH_31 is prompted about but never truncated, even
                            // under Ignore.
                            if (dt.Columns.Contains("AppliedToId"))
                            {
                                if (dt.Rows[rowIndex]["AppliedToId"].ToString() != string.Empty)
                                {
                                    if (dt.Rows[rowIndex]["AppliedToId"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This AppliedToId ( " + dt.Rows[rowIndex]["AppliedToId"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                                appliedToTxnAdd.TxnID = s1;
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                                appliedToTxnAdd.TxnID = s1;
                                            }
                                        }
                                        else
                                        {
                                            string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                            appliedToTxnAdd.TxnID = s1;
                                        }
                                    }
                                    else
                                    {
                                        string s = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                        appliedToTxnAdd.TxnID = s;
                                    }
                                }
                            }
                            #endregion

                            #region AppliedToRefId
                            // When ApplyToInvoiceRef is filled, the invoice is looked up in the
                            // open company file. A match replaces any TxnID taken from AppliedToId
                            // on this row.
                            if (dt.Columns.Contains("ApplyToInvoiceRef") && dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString() != string.Empty)
                            {
                                Hashtable txnIdList = new Hashtable();
                                // The lookup runs through CommonUtilities against its CompanyFile,
                                // so it needs that company file to be reachable at this point. The
                                // Hashtable created on the previous line is replaced by the
                                // returned table.
                                txnIdList = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Invoice",
                                    dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                                // An unknown invoice reference does not offer Ignore. It shows a
                                // fixed message and ends the whole import with null, discarding
                                // every entry built so far.
                                if (txnIdList.Count == 0)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG125"),
                                    "Zed Axis", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                    return null;
                                }
                                else
                                {
                                    // Every returned value is written to the same TxnID, so only
                                    // the last one enumerated is kept. Hashtable gives no defined
                                    // enumeration order when more than one match comes back.
                                    foreach (DictionaryEntry entry in txnIdList)
                                    {
                                        appliedToTxnAdd.TxnID = entry.Value.ToString();
                                    }
                                }
                            }
                            #endregion

                            #region DiscountAccountRef
                            // The discount account reference is built with an empty first argument
                            // and the full name second, and is checked against the same
                            // 159-character limit as the other account names.
                            if (dt.Columns.Contains("DiscountAccountRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() != string.Empty)
                                {
                                    if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString().Length > 159)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This DiscountAccountRef (" + dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                // Ignore builds the reference at full length, then
                                                // rebuilds it from the first 159 characters when
                                                // FullName is set.
                                                appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString());
                                                if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                    appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                                else
                                                    appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString());
                                                if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                    appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                 ["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Amount
                            // PaymentAmount uses the same parse-or-prompt rule as TotalAmount, but
                            // the value is stored on the applied line rather than the entry.
                            if (dt.Columns.Contains("PaymentAmount") && dt.Rows[rowIndex]["PaymentAmount"].ToString() != string.Empty)
                            {

                                // A parseable amount is formatted without taking the absolute
                                // value, so -5 becomes "-000005.00" and 7.125 becomes "000007.13"
                                // under the current culture.
                                if (!decimal.TryParse(dt.Rows[rowIndex]["PaymentAmount"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s9 = "This PaymentAmount ( " + dt.Rows[rowIndex]["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                        {
                                            string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                        }
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                        }
                                    }
                                    else
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                    appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}",
                                        Convert.ToDouble(dt.Rows[rowIndex]["PaymentAmount"].ToString()));
                            }

                            // DiscountAmount is formatted the same way as PaymentAmount; a
                            // negative discount keeps its sign.
                            if (dt.Columns.Contains("DiscountAmount") && dt.Rows[rowIndex]["DiscountAmount"].ToString() != string.Empty)
                            {
                                if (!decimal.TryParse(dt.Rows[rowIndex]["DiscountAmount"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s3 = "This DiscountAmount ( " + dt.Rows[rowIndex]["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr2 = CommonUtilities.ShowMessage(s3, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr2) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr2) == "No")
                                            return null;
                                        else if (Convert.ToString(dr2) == "Ignore")
                                        {
                                            string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                        }
                                        else if (Convert.ToString(dr2) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                        }
                                    }
                                    else
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                    appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}",
                                        Convert.ToDouble(dt.Rows[rowIndex]["DiscountAmount"].ToString()));
                            }
                            #endregion

                            // A row with none of these four applied fields adds no applied line.
                            // The entry is still stored with its header fields only.
                            if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.DiscountAmount != null ||
                                  appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                                receivePaymentEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                            #endregion

                            // Stored only after every check has passed or been allowed; a Cancel
                            // or No anywhere above skips this line.
                            coll.Add(receivePaymentEntry);
                        }
                        else
                        {
                            #region AppliedToTxnAdd

                            // Later row of a RefNumber already seen: only the applied-to columns
                            // are read, and the resulting line is appended to the existing entry's
                            // list. The header columns on this row are not read.
                            var appliedToTxnAdd = new AppliedToTxnAdd();

                            #region AppliedToId
                            // Same AppliedToId rules as in the new-entry branch; a change to one
                            // of the three applied-to blocks has to be made in the other two as
                            // well.
                            if (dt.Columns.Contains("AppliedToId"))
                            {
                                if (dt.Rows[rowIndex]["AppliedToId"].ToString() != string.Empty)
                                {
                                    if (dt.Rows[rowIndex]["AppliedToId"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This AppliedToId ( " + dt.Rows[rowIndex]["AppliedToId"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                                appliedToTxnAdd.TxnID = s1;
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                                appliedToTxnAdd.TxnID = s1;
                                            }
                                        }
                                        else
                                        {
                                            string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                            appliedToTxnAdd.TxnID = s1;
                                        }
                                    }
                                    else
                                    {
                                        string s = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                        appliedToTxnAdd.TxnID = s;
                                    }
                                }
                            }
                            #endregion

                            #region AppliedToRefId
                            // A failed invoice lookup on any later row also returns null for the
                            // whole import, even though earlier rows of this RefNumber were
                            // accepted.
                            if (dt.Columns.Contains("ApplyToInvoiceRef") && dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString() != string.Empty)
                            {
                                Hashtable txnIdList = new Hashtable();
                                txnIdList = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Invoice",
                                    dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                                if (txnIdList.Count == 0)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG125"),
                                    "Zed Axis", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                    return null;
                                }
                                else
                                {
                                    foreach (DictionaryEntry entry in txnIdList)
                                    {
                                        appliedToTxnAdd.TxnID = entry.Value.ToString();
                                    }
                                }
                            }
                            #endregion

                            #region DiscountAccountRef
                            // Cancel here skips only this row's applied line; the entry built from
                            // earlier rows stays in the collection.
                            if (dt.Columns.Contains("DiscountAccountRefFullName"))
                            {
                                if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() != string.Empty)
                                {
                                    if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString().Length > 159)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string s2 = "This DiscountAccountRef (" + dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dr1) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(dr1) == "No")
                                                return null;
                                            else if (Convert.ToString(dr1) == "Ignore")
                                            {
                                                appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, 
                                                    dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString());
                                                if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                    appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                                else
                                                    appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                            else if (Convert.ToString(dr1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString());
                                                if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                    appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                            }
                                        }
                                        else
                                        {
                                            appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                ["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                                 ["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Amount
                            // PaymentAmount for an additional line is parsed and formatted exactly
                            // as for the first line of the RefNumber.
                            if (dt.Columns.Contains("PaymentAmount") && dt.Rows[rowIndex]["PaymentAmount"].ToString() != string.Empty)
                            {

                                if (!decimal.TryParse(dt.Rows[rowIndex]["PaymentAmount"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s9 = "This PaymentAmount ( " + dt.Rows[rowIndex]["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                        {
                                            string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                        }
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                        }
                                    }
                                    else
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                    appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}",
                                        Convert.ToDouble(dt.Rows[rowIndex]["PaymentAmount"].ToString()));
                            }

                            // DiscountAmount for an additional line, with the same zero-padded
                            // formatting and kept sign.
                            if (dt.Columns.Contains("DiscountAmount") && dt.Rows[rowIndex]["DiscountAmount"].ToString() != string.Empty)
                            {
                                if (!decimal.TryParse(dt.Rows[rowIndex]["DiscountAmount"].ToString(), out amt))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s3 = "This DiscountAmount ( " + dt.Rows[rowIndex]["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr2 = CommonUtilities.ShowMessage(s3, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr2) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr2) == "No")
                                            return null;
                                        else if (Convert.ToString(dr2) == "Ignore")
                                        {
                                            string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                        }
                                        else if (Convert.ToString(dr2) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                        }
                                    }
                                    else
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                    appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}",
                                        Convert.ToDouble(dt.Rows[rowIndex]["DiscountAmount"].ToString()));
                            }
                            #endregion

                            // Appends to the existing entry's list, so a RefNumber spread over
                            // three rows with amounts ends up with three applied lines in row
                            // order.
                            if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.DiscountAmount != null ||
                                 appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                               receivePaymentEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                            #endregion
                        }
                    }
                    else
                    {
                        // No RefNumber column: each non-empty row becomes its own entry, and rows
                        // are never merged. This copy of the header logic has to be kept in step
                        // with the one above.
                        ReceivePaymentQBEntry receivePaymentEntry = new ReceivePaymentQBEntry();

                        DateTime txnDate = new DateTime();
                        string strTxnDate = string.Empty;

                        #region CustomerRefFullName
                        // Customer name handling identical to the grouped branch, with the same
                        // 209-character limit and prompts.
                        if (dt.Columns.Contains("CustomerRefFullName"))
                        {
                            if (dt.Rows[rowIndex]["CustomerRefFullName"].ToString() != string.Empty)
                            {

                                string tmpCustomerFullName = dt.Rows[rowIndex]["CustomerRefFullName"].ToString();
                                int isFullLength = tmpCustomerFullName.Length;
                                if (isFullLength > 209)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string sd9 = "This Customer fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(sd9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                        {

                                            // Ignore keeps at most the first 209 characters of the
                                            // customer name once the reference reports a FullName.
                                            receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                             ["CustomerRefFullName"].ToString());
                                            if (receivePaymentEntry.CustomerRef.FullName == null)
                                                receivePaymentEntry.CustomerRef.FullName = null;
                                            else
                                                receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                             ["CustomerRefFullName"].ToString().Substring(0, 209));
                                        }
                                        if (Convert.ToString(d9) == "Abort")
                                        {
                                            this.isIgnoreAll = true;
                                            receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]["CustomerRefFullName"].ToString());
                                            if (receivePaymentEntry.CustomerRef.FullName == null)
                                                receivePaymentEntry.CustomerRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                            ["CustomerRefFullName"].ToString());
                                        if (receivePaymentEntry.CustomerRef.FullName == null)
                                            receivePaymentEntry.CustomerRef.FullName = null;
                                    }

                                }
                                else
                                {
                                    receivePaymentEntry.CustomerRef = new CustomerRef(dt.Rows[rowIndex]
                                     ["CustomerRefFullName"].ToString());
                                    if (receivePaymentEntry.CustomerRef.FullName == null)
                                        receivePaymentEntry.CustomerRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region TxnDate
                        // Date parsing repeats the two-step attempt: current culture first, then
                        // day-first invariant.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dt.Rows[rowIndex]["TxnDate"].ToString() != "<None>" &&
                                dt.Rows[rowIndex]["TxnDate"].ToString() != string.Empty)
                            {
                                strTxnDate = dt.Rows[rowIndex]["TxnDate"].ToString();
                                if (!DateTime.TryParse(strTxnDate, out txnDate))
                                {
                                    DateTime dateTxn = new DateTime();
                                    bool isInvalidDate = false;
                                    try
                                    {
                                        dateTxn = DateTime.ParseExact(strTxnDate, "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        isInvalidDate = true;
                                    }
                                    catch
                                    {
                                        isInvalidDate = false;
                                    }
                                    if (!isInvalidDate)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            // Cancel here drops this row only. Because no grouping
                                            // happens in this branch, no other row is affected.
                                            string message = "This TxnDate (" + strTxnDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                                continue;
                                            else if (Convert.ToString(result) == "No")
                                                return null;
                                            else if (Convert.ToString(result) == "Ignore")
                                                receivePaymentEntry.TxnDate = strTxnDate;
                                            else if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                receivePaymentEntry.TxnDate = strTxnDate;
                                            }
                                        }
                                        else
                                            receivePaymentEntry.TxnDate = strTxnDate;
                                    }
                                    else
                                    {
                                        // The day-first result supplies both txnDate and the
                                        // yyyy-MM-dd text for TxnDate.
                                        txnDate = dateTxn;
                                        receivePaymentEntry.TxnDate = dateTxn.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    txnDate = Convert.ToDateTime(strTxnDate);
                                    receivePaymentEntry.TxnDate = DateTime.Parse(strTxnDate).ToString("yyyy-MM-dd");
                                }
                            }
                        }
                        #endregion

                        #region RefNumber
                        // This branch is reached only when the table lacks a RefNumber column, so
                        // this test is always false here. RefNumber and ReceivePaymentDate stay
                        // unset on these entries even when TxnDate was read.
                        if (dt.Columns.Contains("RefNumber"))
                        {
                            if (strTxnDate != string.Empty)
                                receivePaymentEntry.ReceivePaymentDate = txnDate;
                            if (dt.Rows[rowIndex]["RefNumber"].ToString() != string.Empty)
                            {
                                string isIncorrectRefNum = dt.Rows[rowIndex]["RefNumber"].ToString();
                                if (isIncorrectRefNum.Length > 20)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s9 = "This Ref Number (" + dt.Rows[rowIndex]["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                            receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString().Substring(0, 20);
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                                        }
                                    }
                                    else
                                        receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                                }
                                else
                                    receivePaymentEntry.RefNumber = dt.Rows[rowIndex]["RefNumber"].ToString();
                            }
                        }
                        #endregion

                        #region ARAccountRef
                        // Receivable account name handling, same 159-character rule as above.
                        if (dt.Columns.Contains("ARAccountRefFullName"))
                        {
                            if (dt.Rows[rowIndex]["ARAccountRefFullName"].ToString() != string.Empty)
                            {
                                if (dt.Rows[rowIndex]["ARAccountRefFullName"].ToString().Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s2 = "This ARAccountRef full name (" + dt.Rows[rowIndex]["ARAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr1) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr1) == "No")
                                            return null;
                                        else if (Convert.ToString(dr1) == "Ignore")
                                        {
                                            receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                         ["ARAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.ARAccountRef.FullName == null)
                                                receivePaymentEntry.ARAccountRef.FullName = null;
                                            else
                                                receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                              ["ARAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                        else if (Convert.ToString(dr1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                         ["ARAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.ARAccountRef.FullName == null)
                                                receivePaymentEntry.ARAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                         ["ARAccountRefFullName"].ToString());
                                        if (receivePaymentEntry.ARAccountRef.FullName == null)
                                            receivePaymentEntry.ARAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    receivePaymentEntry.ARAccountRef = new ARAccountRef(dt.Rows[rowIndex]
                                             ["ARAccountRefFullName"].ToString());
                                    if (receivePaymentEntry.ARAccountRef.FullName == null)
                                        receivePaymentEntry.ARAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Amount,ExchangeRate
                        // TotalAmount is stored as an absolute, zero-padded value when numeric, or
                        // as raw text when the user lets an invalid value through.
                        if (dt.Columns.Contains("TotalAmount") && dt.Rows[rowIndex]["TotalAmount"].ToString() != string.Empty)
                        {
                            if (!decimal.TryParse(dt.Rows[rowIndex]["TotalAmount"].ToString(), out amt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string s9 = "This TotalAmount ( " + dt.Rows[rowIndex]["TotalAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(d9) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(d9) == "No")
                                        return null;
                                    else if (Convert.ToString(d9) == "Ignore")
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                        receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                    }
                                    else if (Convert.ToString(d9) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                        receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                {
                                    string tmpTotalAmt = dt.Rows[rowIndex]["TotalAmount"].ToString();
                                    receivePaymentEntry.TotalAmount = tmpTotalAmt;
                                }
                            }
                            else
                                receivePaymentEntry.TotalAmount = string.Format("{0:000000.00}",
                                    Math.Abs(Convert.ToDouble(dt.Rows[rowIndex]["TotalAmount"].ToString())));
                        }

                        // ExchangeRate is padded to eight integer digits and six decimals when it
                        // parses.
                        if (dt.Columns.Contains("ExchangeRate") && dt.Rows[rowIndex]["ExchangeRate"].ToString() != string.Empty)
                        {
                            if (!decimal.TryParse(dt.Rows[rowIndex]["ExchangeRate"].ToString(), out amt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string s3 = "This ExchangeRate ( " + dt.Rows[rowIndex]["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dr2 = CommonUtilities.ShowMessage(s3, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dr2) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dr2) == "No")
                                        return null;
                                    else if (Convert.ToString(dr2) == "Ignore")
                                        receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                                    else if (Convert.ToString(dr2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                    receivePaymentEntry.ExchangeRate = dt.Rows[rowIndex]["ExchangeRate"].ToString();
                            }
                            else
                                receivePaymentEntry.ExchangeRate = string.Format("{0:00000000.000000}",
                                  Convert.ToDouble(dt.Rows[rowIndex]["ExchangeRate"].ToString()));
                        }
                        #endregion

                        #region PaymentMethodRef
                        // Payment method name checked against MAXLENGTH_31, as in the grouped
                        // branch.
                        if (dt.Columns.Contains("PaymentMethodRefFullName"))
                        {
                            if (dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString() != string.Empty)
                            {
                                string isFullLength = dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString();
                                if (isFullLength.Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string d2 = "This PaymentMethodRefFullNumber (" + dt.Rows[rowIndex]["PaymentMethodRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d1 = CommonUtilities.ShowMessage(d2, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d1) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d1) == "No")
                                            return null;
                                        else if (Convert.ToString(d1) == "Ignore")
                                        {
                                            receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                            ["PaymentMethodRefFullName"].ToString());
                                            if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                                receivePaymentEntry.PaymentMethodRef.FullName = null;
                                            else
                                                receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                             ["PaymentMethodRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                        else if (Convert.ToString(d1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                            ["PaymentMethodRefFullName"].ToString());
                                            if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                                receivePaymentEntry.PaymentMethodRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                            ["PaymentMethodRefFullName"].ToString());
                                        if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                            receivePaymentEntry.PaymentMethodRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    receivePaymentEntry.PaymentMethodRef = new PaymentMethodRef(dt.Rows[rowIndex]
                                            ["PaymentMethodRefFullName"].ToString());
                                    if (receivePaymentEntry.PaymentMethodRef.FullName == null)
                                        receivePaymentEntry.PaymentMethodRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region DepositToAccountRef
                        // Deposit account name, 159-character limit with the same prompt flow.
                        if (dt.Columns.Contains("DepositToAccountRefFullName"))
                        {
                            if (dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString() != string.Empty)
                            {
                                if (dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString().Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s2 = "This DepositToAccountRef FullName (" + dt.Rows[rowIndex]["DepositToAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr1) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr1) == "No")
                                            return null;
                                        else if (Convert.ToString(dr1) == "Ignore")
                                        {
                                            receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                            ["DepositToAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                                receivePaymentEntry.DepositToAccountRef.FullName = null;
                                            else
                                                receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                          ["DepositToAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                        else if (Convert.ToString(dr1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                            ["DepositToAccountRefFullName"].ToString());
                                            if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                                receivePaymentEntry.DepositToAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                            ["DepositToAccountRefFullName"].ToString());
                                        if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                            receivePaymentEntry.DepositToAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    receivePaymentEntry.DepositToAccountRef = new DepositToAccountRef(dt.Rows[rowIndex]
                                            ["DepositToAccountRefFullName"].ToString());
                                    if (receivePaymentEntry.DepositToAccountRef.FullName == null)
                                        receivePaymentEntry.DepositToAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Memo
                        // Memo limited to 4095 characters; only Ignore truncates.
                        if (dt.Columns.Contains("Memo") && dt.Rows[rowIndex]["Memo"].ToString() != string.Empty)
                        {
                            if (dt.Rows[rowIndex]["Memo"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string s9 = "This Memo ( " + dt.Rows[rowIndex]["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(d9) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(d9) == "No")
                                        return null;
                                    else if (Convert.ToString(d9) == "Ignore")
                                    {
                                        string s2 = dt.Rows[rowIndex]["Memo"].ToString().Substring(0, 4095);
                                        receivePaymentEntry.Memo = s2;
                                    }
                                    else if (Convert.ToString(d9) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string s2 = dt.Rows[rowIndex]["Memo"].ToString();
                                        receivePaymentEntry.Memo = s2;
                                    }
                                }
                                else
                                {
                                    string s1 = dt.Rows[rowIndex]["Memo"].ToString();
                                    receivePaymentEntry.Memo = s1;
                                }
                            }
                            else
                            {
                                string s = dt.Rows[rowIndex]["Memo"].ToString();
                                receivePaymentEntry.Memo = s;
                            }
                        }
                        #endregion

                        #region isAutoApply
                        // IsAutoApply mapping is the same: integers above zero give "true", words
                        // true and false are lower-cased, and anything else prompts.
                        if (dt.Columns.Contains("IsAutoApply") && dt.Rows[rowIndex]["IsAutoApply"].ToString() != "<None>")
                        {
                            int intCheck = 0;
                            if (Int32.TryParse(dt.Rows[rowIndex]["IsAutoApply"].ToString(), out intCheck))
                            {
                                receivePaymentEntry.IsAutoApply = Convert.ToInt32(dt.Rows[rowIndex]["IsAutoApply"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string tmp = string.Empty;
                                if (dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower() == "true")
                                    receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower();
                                else if (dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower() != "false")
                                    tmp = "invalid";
                                else
                                    receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString().ToLower();

                                if (tmp != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string sd9 = "This IsAutoApply(" + dt.Rows[rowIndex]["IsAutoApply"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult d9 = CommonUtilities.ShowMessage(sd9, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(d9) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(d9) == "No")
                                            return null;
                                        else if (Convert.ToString(d9) == "Ignore")
                                            receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                        else if (Convert.ToString(d9) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                        }
                                    }
                                    else
                                        receivePaymentEntry.IsAutoApply = dt.Rows[rowIndex]["IsAutoApply"].ToString();
                                }

                            }
                        }
                        #endregion

                        #region AppliedToTxnAdd
                        // Single applied line for this row's own entry, since no other row can add
                        // to it.
                        var appliedToTxnAdd = new AppliedToTxnAdd();

                        #region AppliedToId
                        // AppliedToId becomes the line's TxnID unless an ApplyToInvoiceRef lookup
                        // below overwrites it.
                        if (dt.Columns.Contains("AppliedToId"))
                        {
                            if (dt.Rows[rowIndex]["AppliedToId"].ToString() != string.Empty)
                            {
                                if (dt.Rows[rowIndex]["AppliedToId"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s2 = "This AppliedToId ( " + dt.Rows[rowIndex]["AppliedToId"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr1) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr1) == "No")
                                            return null;
                                        else if (Convert.ToString(dr1) == "Ignore")
                                        {
                                            string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                            appliedToTxnAdd.TxnID = s1;
                                        }
                                        else if (Convert.ToString(dr1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                            appliedToTxnAdd.TxnID = s1;
                                        }
                                    }
                                    else
                                    {
                                        string s1 = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                        appliedToTxnAdd.TxnID = s1;
                                    }
                                }
                                else
                                {
                                    string s = dt.Rows[rowIndex]["AppliedToId"].ToString();
                                    appliedToTxnAdd.TxnID = s;
                                }
                            }
                        }
                        #endregion

                        #region AppliedToRefId
                        // Invoice lookup by reference. An empty result aborts the whole import
                        // with null, as in the other two branches.
                        if (dt.Columns.Contains("ApplyToInvoiceRef") && dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString() != string.Empty)
                        {
                            Hashtable txnIdList = new Hashtable();
                            txnIdList = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Invoice",
                                dt.Rows[rowIndex]["ApplyToInvoiceRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                            if (txnIdList.Count == 0)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG125"),
                                "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                                return null;
                            }
                            else
                            {
                                foreach (DictionaryEntry entry in txnIdList)
                                {
                                    appliedToTxnAdd.TxnID = entry.Value.ToString();
                                }
                            }
                        }
                        #endregion

                        #region DiscountAccountRef
                        // Discount account reference on the applied line, 159-character limit.
                        if (dt.Columns.Contains("DiscountAccountRefFullName"))
                        {
                            if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() != string.Empty)
                            {
                                if (dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString().Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string s2 = "This DiscountAccountRef (" + dt.Rows[rowIndex]["DiscountAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dr1 = CommonUtilities.ShowMessage(s2, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dr1) == "Cancel")
                                            continue;
                                        else if (Convert.ToString(dr1) == "No")
                                            return null;
                                        else if (Convert.ToString(dr1) == "Ignore")
                                        {
                                            appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                            ["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                            else
                                                appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                            ["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                        else if (Convert.ToString(dr1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                            ["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                            ["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    appliedToTxnAdd.DiscountAccountRef = new DiscountAccountRef(string.Empty, dt.Rows[rowIndex]
                                             ["DiscountAccountRefFullName"].ToString());
                                    if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Amount
                        // PaymentAmount on the applied line, zero-padded and signed when numeric.
                        if (dt.Columns.Contains("PaymentAmount") && dt.Rows[rowIndex]["PaymentAmount"].ToString() != string.Empty)
                        {

                            if (!decimal.TryParse(dt.Rows[rowIndex]["PaymentAmount"].ToString(), out amt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string s9 = "This PaymentAmount ( " + dt.Rows[rowIndex]["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult d9 = CommonUtilities.ShowMessage(s9, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(d9) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(d9) == "No")
                                        return null;
                                    else if (Convert.ToString(d9) == "Ignore")
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                    }
                                    else if (Convert.ToString(d9) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                {
                                    string tmpTotalAmt = dt.Rows[rowIndex]["PaymentAmount"].ToString();
                                    appliedToTxnAdd.PaymentAmount = tmpTotalAmt;
                                }
                            }
                            else
                                appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}",
                                    Convert.ToDouble(dt.Rows[rowIndex]["PaymentAmount"].ToString()));
                        }

                        // DiscountAmount on the applied line, same formatting.
                        if (dt.Columns.Contains("DiscountAmount") && dt.Rows[rowIndex]["DiscountAmount"].ToString() != string.Empty)
                        {
                            if (!decimal.TryParse(dt.Rows[rowIndex]["DiscountAmount"].ToString(), out amt))
                            {
                                if (!isIgnoreAll)
                                {
                                    string s3 = "This DiscountAmount ( " + dt.Rows[rowIndex]["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dr2 = CommonUtilities.ShowMessage(s3, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dr2) == "Cancel")
                                        continue;
                                    else if (Convert.ToString(dr2) == "No")
                                        return null;
                                    else if (Convert.ToString(dr2) == "Ignore")
                                    {
                                        string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                    }
                                    else if (Convert.ToString(dr2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                    }
                                }
                                else
                                {
                                    string tmpTotalAmt = dt.Rows[rowIndex]["DiscountAmount"].ToString();
                                    appliedToTxnAdd.DiscountAmount = tmpTotalAmt;
                                }
                            }
                            else
                                appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}",
                                    Convert.ToDouble(dt.Rows[rowIndex]["DiscountAmount"].ToString()));
                        }
                        #endregion

                        // Adds the line only when it carries a TxnID, an amount, or a discount
                        // account.
                        if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.DiscountAmount != null ||
                              appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                            receivePaymentEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                        #endregion

                        // Every row that survives validation in this branch adds exactly one
                        // entry.
                        coll.Add(receivePaymentEntry);

                    }
                    #endregion
                }
                else
                    return null;
            }

            #region New Customer
            // Second pass over all rows, including blank rows and rows the user cancelled above.
            // Their customers may still be created even though no payment entry was built for
            // them.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation during this pass also returns null, discarding the collection built
                // in the first pass.
                if (!bg.CancellationPending)
                {
                    if (dt.Columns.Contains("CustomerRefFullName"))
                    {
                        if (dr["CustomerRefFullName"].ToString() != string.Empty)
                        {
                            // The 15-slot array is used only when the name has no colon. Then slot
                            // 0 holds the name and slots 1 to 14 stay null, so the loop below
                            // skips them.
                            string[] CustomerFullName;
                            string tmpCustormerFullname = dr["CustomerRefFullName"].ToString();
                            CustomerFullName = new string[15];
                            // A colon-separated name becomes one array slot per level.
                            // "Parent:Child" splits into ["Parent", "Child"], and an empty segment
                            // such as in "A::B" becomes an empty slot.
                            if (tmpCustormerFullname.Contains(":"))
                                CustomerFullName = tmpCustormerFullname.Split(new char[] { ':' });
                            else
                            {
                                CustomerFullName[0] = dr["CustomerRefFullName"].ToString();
                            }
                            // Walks the levels from the top. Each level after the first is queried
                            // and, if missing, added under the levels before it, so parents are
                            // handled before their children.
                            for (int cc = 0; cc < CustomerFullName.Length; cc++)
                            {
                                int isParent = 0, count = 0;
                                // Null slots from the unused array positions and empty segments
                                // from doubled colons are skipped here.
                                if (CustomerFullName[cc] != null && CustomerFullName[cc] != string.Empty)
                                {
                                    #region check requestXML
                                    // The request document is built for every non-empty level, but
                                    // it is sent only inside the cc > 0 block below. A top-level
                                    // name, and any name without a colon, therefore produces no
                                    // query and no add.
                                    XmlDocument requestXmlDoc = new XmlDocument();
                                    requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    // The qbXML version comes from
                                    // CommonUtilities.SuportedVersion, so the request matches
                                    // whatever version that object reports.
                                    requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
                                    requestXmlDoc.AppendChild(qbXML);
                                    XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    // stopOnError tells the processor to stop at the first failing
                                    // request; each document here holds only one request.
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

                                    XmlElement CheckCustomerQueryRq = requestXmlDoc.CreateElement("CustomerQueryRq");
                                    qbXMLMsgsRq.AppendChild(CheckCustomerQueryRq);
                                    // A fixed requestID of 1 is enough because each document
                                    // carries a single request.
                                    CheckCustomerQueryRq.SetAttribute("requestID", "1");

                                    // Only sub-levels reach this block and send a query.
                                    if (cc > 0)
                                    {
                                        if (CustomerFullName[cc] != null && CustomerFullName[cc] != string.Empty)
                                        {
                                            XmlElement FullNameElement = requestXmlDoc.CreateElement("FullName");
                                            count = 0;
                                            // Builds the full path up to and including this level,
                                            // trimming each part and ending every part with a
                                            // colon. For "Parent:Child" at cc = 1, the FullName
                                            // sent is "Parent:Child:".
                                            for (; count <= cc; count++)
                                            {
                                                if (CustomerFullName[count].Trim() != string.Empty)
                                                    FullNameElement.InnerText = FullNameElement.InnerText + CustomerFullName[count].Trim() + ":";
                                            }
                                            // An all-blank path leaves the query without a
                                            // FullName element; the query is still sent without
                                            // that filter.
                                            if (FullNameElement.InnerText != string.Empty)
                                                CheckCustomerQueryRq.AppendChild(FullNameElement);
                                        }
                                        else
                                        {
                                            XmlElement NameElement = requestXmlDoc.CreateElement("FullName");
                                            NameElement.InnerText = CustomerFullName[cc];
                                            CheckCustomerQueryRq.AppendChild(NameElement);
                                        }
                                        string inputxmlDoc = requestXmlDoc.OuterXml;
                                        string resp = string.Empty;
                                        #region Process Response
                                        try
                                        {
                                            // Sends the query through the shared request processor
                                            // and session ticket held by CommonUtilities, so a
                                            // session must already be open. Any exception is
                                            // logged and leaves resp empty.
                                            resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputxmlDoc);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            // The response is read in finally, after either
                                            // success or a logged failure. An empty resp, from a
                                            // failed call, skips both the check and the add.
                                            if (resp != string.Empty)
                                            {
                                                XmlDocument xmldoc = new XmlDocument();
                                                xmldoc.XmlResolver = null;
                                                xmldoc.LoadXml(resp);
                                                string statusSeverity = string.Empty;

                                                // If several CustomerQueryRs nodes come back, the
                                                // last one's statusSeverity decides. A response node
                                                // without that attribute would throw here.
                                                foreach (XmlNode rtNode in xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                                {
                                                    statusSeverity = rtNode.Attributes["statusSeverity"].Value.ToString();
                                                }
                                                xmldoc.RemoveAll();

                                                // Error or Warn on the query is taken to mean the
                                                // customer level is absent, and an add is attempted.
                                                // Info, or no matching node, means nothing is added.
                                                if (statusSeverity == "Error" || statusSeverity == "Warn")
                                                {
                                                    #region Insert XML

                                                    // The add request is assembled the same way as the
                                                    // query, with its own document, version instruction
                                                    // and stopOnError.
                                                    XmlDocument requestInsertXmlDoc = new XmlDocument();
                                                    requestInsertXmlDoc.AppendChild(requestInsertXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                                    requestInsertXmlDoc.AppendChild(requestInsertXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                    XmlElement qbXMLI = requestInsertXmlDoc.CreateElement("QBXML");
                                                    requestInsertXmlDoc.AppendChild(qbXMLI);

                                                    XmlElement qbXMLMsgsRqI = requestInsertXmlDoc.CreateElement("QBXMLMsgsRq");
                                                    qbXMLI.AppendChild(qbXMLMsgsRqI);
                                                    qbXMLMsgsRqI.SetAttribute("onError", "stopOnError");

                                                    XmlElement AddCustomerRq = requestInsertXmlDoc.CreateElement("CustomerAddRq");
                                                    qbXMLMsgsRqI.AppendChild(AddCustomerRq);
                                                    AddCustomerRq.SetAttribute("requestID", "1");
                                                    XmlElement AddCustomer = requestInsertXmlDoc.CreateElement("CustomerAdd");
                                                    AddCustomerRq.AppendChild(AddCustomer);
                                                    // Name is this level's segment as split, without the
                                                    // Trim applied to the parent path.
                                                    XmlElement NameElement = requestInsertXmlDoc.CreateElement("Name");
                                                    NameElement.InnerText = CustomerFullName[cc];
                                                    AddCustomer.AppendChild(NameElement);
                                                    // For a sub-level, the parent path is built from
                                                    // levels 0 to cc - 1. For "Parent:Child" at cc = 1,
                                                    // ParentRef holds FullName "Parent:", so the new
                                                    // customer is created beneath that parent.
                                                    if (cc > 0 && CustomerFullName[cc] != null && CustomerFullName[cc] != string.Empty)
                                                    {

                                                        XmlElement subNameElement = requestInsertXmlDoc.CreateElement("FullName");

                                                        for (count = 0; count <= cc - 1; count++)
                                                        {
                                                            if (CustomerFullName[count].Trim() != string.Empty)
                                                                subNameElement.InnerText = subNameElement.InnerText + CustomerFullName[count].Trim() + ":";
                                                        }
                                                        // No ParentRef is added when every earlier segment
                                                        // is blank.
                                                        if (subNameElement.InnerText != string.Empty)
                                                        {
                                                            XmlElement parentRef = requestInsertXmlDoc.CreateElement("ParentRef");
                                                            AddCustomer.AppendChild(parentRef);
                                                            parentRef.AppendChild(subNameElement);
                                                        }
                                                    }
                                                    // BillAddress is appended as soon as any billing
                                                    // column exists in the table, even when every
                                                    // billing cell on this row is empty. In that case an
                                                    // empty BillAddress element is sent.
                                                    if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                                    {
                                                        XmlElement BillAdd = requestInsertXmlDoc.CreateElement("BillAddress");
                                                        AddCustomer.AppendChild(BillAdd);

                                                        // Each part is added only when its column exists and
                                                        // its cell is non-empty, in the fixed order Addr1 to
                                                        // Addr5, City, State, PostalCode, Country, Note.
                                                        if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billadd1 = requestInsertXmlDoc.CreateElement("Addr1");
                                                            Billadd1.InnerText = dr["BillAddr1"].ToString();
                                                            BillAdd.AppendChild(Billadd1);
                                                        }
                                                        if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billadd2 = requestInsertXmlDoc.CreateElement("Addr2");
                                                            Billadd2.InnerText = dr["BillAddr2"].ToString();
                                                            BillAdd.AppendChild(Billadd2);
                                                        }
                                                        if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billadd3 = requestInsertXmlDoc.CreateElement("Addr3");
                                                            Billadd3.InnerText = dr["BillAddr3"].ToString();
                                                            BillAdd.AppendChild(Billadd3);
                                                        }
                                                        if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billadd4 = requestInsertXmlDoc.CreateElement("Addr4");
                                                            Billadd4.InnerText = dr["BillAddr4"].ToString();
                                                            BillAdd.AppendChild(Billadd4);
                                                        }
                                                        if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billadd5 = requestInsertXmlDoc.CreateElement("Addr5");
                                                            Billadd5.InnerText = dr["BillAddr5"].ToString();
                                                            BillAdd.AppendChild(Billadd5);
                                                        }
                                                        if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billcity = requestInsertXmlDoc.CreateElement("City");
                                                            Billcity.InnerText = dr["BillCity"].ToString();
                                                            BillAdd.AppendChild(Billcity);
                                                        }
                                                        if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billst = requestInsertXmlDoc.CreateElement("State");
                                                            Billst.InnerText = dr["BillState"].ToString();
                                                            BillAdd.AppendChild(Billst);
                                                        }
                                                        if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Billpcode = requestInsertXmlDoc.CreateElement("PostalCode");
                                                            Billpcode.InnerText = dr["BillPostalCode"].ToString();
                                                            BillAdd.AppendChild(Billpcode);
                                                        }
                                                        if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                                        {
                                                            XmlElement BillCon = requestInsertXmlDoc.CreateElement("Country");
                                                            BillCon.InnerText = dr["BillCountry"].ToString();
                                                            BillAdd.AppendChild(BillCon);
                                                        }
                                                        if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                                        {
                                                            XmlElement billnote = requestInsertXmlDoc.CreateElement("Note");
                                                            billnote.InnerText = dr["BillNote"].ToString();
                                                            BillAdd.AppendChild(billnote);
                                                        }
                                                    }
                                                    // ShipAddress follows the same rule: present
                                                    // whenever any shipping column exists, and filled
                                                    // only from non-empty cells.
                                                    if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                                    {
                                                        XmlElement Shipadd = requestInsertXmlDoc.CreateElement("ShipAddress");
                                                        AddCustomer.AppendChild(Shipadd);
                                                        // Shipping parts are written in the same element
                                                        // order as the billing parts.
                                                        if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipadd1 = requestInsertXmlDoc.CreateElement("Addr1");
                                                            Shipadd1.InnerText = dr["ShipAddr1"].ToString();
                                                            Shipadd.AppendChild(Shipadd1);
                                                        }
                                                        if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipadd2 = requestInsertXmlDoc.CreateElement("Addr2");
                                                            Shipadd2.InnerText = dr["ShipAddr2"].ToString();
                                                            Shipadd.AppendChild(Shipadd2);
                                                        }
                                                        if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipadd3 = requestInsertXmlDoc.CreateElement("Addr3");
                                                            Shipadd3.InnerText = dr["ShipAddr3"].ToString();
                                                            Shipadd.AppendChild(Shipadd3);
                                                        }
                                                        if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipadd4 = requestInsertXmlDoc.CreateElement("Addr4");
                                                            Shipadd4.InnerText = dr["ShipAddr4"].ToString();
                                                            Shipadd.AppendChild(Shipadd4);
                                                        }
                                                        if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipadd5 = requestInsertXmlDoc.CreateElement("Addr5");
                                                            Shipadd5.InnerText = dr["ShipAddr5"].ToString();
                                                            Shipadd.AppendChild(Shipadd5);
                                                        }
                                                        if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipcity = requestInsertXmlDoc.CreateElement("City");
                                                            Shipcity.InnerText = dr["ShipCity"].ToString();
                                                            Shipadd.AppendChild(Shipcity);
                                                        }
                                                        if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shipst = requestInsertXmlDoc.CreateElement("State");
                                                            Shipst.InnerText = dr["ShipState"].ToString();
                                                            Shipadd.AppendChild(Shipst);
                                                        }
                                                        if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                                        {
                                                            XmlElement Shippcode = requestInsertXmlDoc.CreateElement("PostalCode");
                                                            Shippcode.InnerText = dr["ShipPostalCode"].ToString();
                                                            Shipadd.AppendChild(Shippcode);
                                                        }
                                                        if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                                        {
                                                            XmlElement ShipCon = requestInsertXmlDoc.CreateElement("Country");
                                                            ShipCon.InnerText = dr["ShipCountry"].ToString();
                                                            Shipadd.AppendChild(ShipCon);
                                                        }
                                                        if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                                        {
                                                            XmlElement shipnote = requestInsertXmlDoc.CreateElement("Note");
                                                            shipnote.InnerText = dr["ShipNote"].ToString();
                                                            Shipadd.AppendChild(shipnote);
                                                        }
                                                    }

                                                    #endregion

                                                    // The serialized add request; despite its name,
                                                    // QBFileVersion carries the request XML that is sent
                                                    // next.
                                                    string QBFileVersion = requestInsertXmlDoc.OuterXml;
                                                    #region Process Response

                                                    string tempVersion = string.Empty;

                                                    try
                                                    {
                                                        // Sends the add with the same session ticket. A
                                                        // thrown exception is logged and leaves tempVersion
                                                        // empty, so no result is inspected.
                                                        tempVersion = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, QBFileVersion);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        CommonUtilities.WriteErrorLog(ex.Message);
                                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                                    }
                                                    finally
                                                    {
                                                        // A non-empty reply is parsed, and each
                                                        // CustomerAddRs in it is checked for its severity.
                                                        if (tempVersion != string.Empty)
                                                        {
                                                            XmlDocument xmldocI = new XmlDocument();
                                                            xmldocI.XmlResolver = null;
                                                            xmldocI.LoadXml(tempVersion);
                                                            foreach (XmlNode resNode in xmldocI.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                            {
                                                                string resCheck = resNode.Attributes["statusSeverity"].Value.ToString();
                                                                // Only Error is reported; a Warn on the add passes
                                                                // silently. The loop continues with the next level
                                                                // either way, so a failed parent can be followed by
                                                                // an attempt at its child.
                                                                if (resCheck == "Error")
                                                                {
                                                                    string msg = "New Customer could not be created into QuickBooks \n ";
                                                                    msg = msg + resNode.Attributes["statusMessage"].Value.ToString() + "\n";
                                                                    // Shows the QuickBooks status message in a modal
                                                                    // ErrorSummary dialog, which blocks until closed,
                                                                    // and then writes the same text to the error log.
                                                                    ErrorSummary ES = new ErrorSummary(msg);
                                                                    ES.ShowDialog();
                                                                    CommonUtilities.WriteErrorLog(msg);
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
                                }
                            }
                        }
                    }
                    else
                        return null;
                }

                // This block sits inside the row loop, so the log folder is resolved and the file
                // cleanup repeated once per row. A missing LOGS setting gives null here, and the
                // StartsWith call below then throws.
                logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                // A setting that begins with the directory separator is treated as relative to the
                // application folder and prefixed with Application.StartupPath.
                if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    logDirectory = Application.StartupPath + logDirectory;
                    try
                    {
                        // Moves the path from "Program Files" to the public documents folder. When
                        // OSName contains "XP", the older All Users layout is used instead; if the
                        // text is absent, the path is unchanged.
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else

                            logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                // The same replacement is applied again for paths that did not start with a
                // separator, before the folder is created.
                if (!System.IO.Directory.Exists(logDirectory))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");

                    }
                    catch { }
                    // CreateDirectory also creates any missing parent folders. An exception here
                    // is not caught and ends the import.
                    System.IO.Directory.CreateDirectory(logDirectory);
                }

                // GetFiles returns full paths, so the substring test below matches against the
                // folder names as well as the file name.
                string[] logFiles = Directory.GetFiles(logDirectory);
                foreach (string fileName in logFiles)
                {
                    // Deletes every file in the log folder whose path contains "TI_Request". This
                    // runs on each row, so files written with that name during the loop are
                    // removed again.
                    if (fileName.Contains("TI_Request"))
                        File.Delete(fileName);
                }
            }
            #endregion

            // Reached only when neither pass was cancelled and no prompt answer or failed invoice
            // lookup returned null.
            return coll;
        }
    }
}
