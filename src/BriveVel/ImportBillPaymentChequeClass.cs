/*
 * Turns the rows of an imported DataTable into a collection of bill payment cheque entries. Each
 * mapped column is checked on the way, and a warning dialog asks the user how to treat a value
 * that is too long or does not parse. With a RefNumber column, a row that matches an entry built
 * earlier adds an applied-to line to that entry, and any other row starts a new entry; without
 * that column every row becomes its own entry. Progress and cancellation go through the worker of
 * the open TransactionImporter form. The isIgnoreAll flag carries an Abort answer across rows, and
 * after the last row the log directory is resolved and leftover request files are deleted.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using QuickBookEntities;
using EDI.Constant;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Collections;

namespace BriveVel
{
    /// <summary>
    /// Holds the row-to-entity conversion for bill payment cheques. It is normally reached through
    /// GetInstance, and its public isIgnoreAll field is the only state kept between rows of one
    /// import; callers can read that field after the import returns.
    /// </summary>
    public class ImportBillPaymentChequeClass
    {
        #region Constructors

        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call and then holds the
        /// instance that every later call returns. The constructor is public, so code that calls
        /// new gets a separate object that does not share this field's isIgnoreAll value.
        /// </summary>
        private static ImportBillPaymentChequeClass m_ImportBillPaymentChequeClass;
        /// <summary>
        /// Becomes true when the user answers Abort on any validation dialog. While it is true,
        /// later over-long or unparseable values are stored as they are, with no prompt.
        /// ImportBillPaymentChequeData sets it back to false on entry, so an Abort choice lasts for
        /// one import only and does not carry into the next run.
        /// </summary>
        public bool isIgnoreAll;
        ///<RefNumber>
        ///Constructor
        ///</RefNumber>
        public ImportBillPaymentChequeClass()
        {


        }
        #endregion

        //*****************************************************************************************

        #region getInstance
        ///<summary>
        ///Used to get singleton instance of ImportBillPaymentChequeClass class
        ///</summary>
        public static ImportBillPaymentChequeClass GetInstance()
        {
            // The instance is created lazily on the first call and reused on every later call.
            // Because of this, isIgnoreAll read through GetInstance reflects the most recent
            // import run on that shared object.
            if (m_ImportBillPaymentChequeClass == null)
            {
                m_ImportBillPaymentChequeClass = new ImportBillPaymentChequeClass();
            }
            return m_ImportBillPaymentChequeClass;
        }
        #endregion

        //*****************************************************************************************

        #region ImportBillPaymentChequeData
        ///<summary>
        ///Function to convert data table of BillPaymentCheque to collection of BillPaymentCheque entities
        ///</summary>
        public BillPaymentCheckQBEntryCollection ImportBillPaymentChequeData(DataTable dt, ref string logDirectory)
        {
            // The result collection. A new entry is appended only after all of its header fields
            // have been read, so a row skipped with Cancel never leaves a half-built entry here.
            // Rows that match an entry already in the collection add lines to it in place rather
            // than being added again.
            BillPaymentCheckQBEntryCollection billPaymentCheckQBEntryCollection = new BillPaymentCheckQBEntryCollection();
            // Cleared at the start so that an Abort answered during an earlier import does not
            // silence the prompts of this one.
            isIgnoreAll = false;
            #region Member Initialization
            // Row counter for the progress text. It starts at 1 and advances once for every row,
            // blank rows included, because the increment happens before the blank-row check.
            int k = 1;
            // Fetches the main form by name from the application's open forms. If no form with
            // that name is open, the cast yields null and the next line throws when it reads
            // backgroundWorkerProcessLoader, so the form must be open before this method is
            // called.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker serves two purposes: it receives the progress report and it supplies the
            // cancellation flag that is tested once per row.
            BackgroundWorker bWorker = transactionImporter.backgroundWorkerProcessLoader;
            #endregion

            #region Populating BillPaymentCheque Entity
            // Rows are read in table order, and that order matters. The first row with a given
            // RefNumber supplies the header fields of its entry (payee, accounts, date, print
            // flag, memo, rate), and later rows with the same value contribute only credit and
            // applied-to data.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is tested before each row is read. Once it is pending, the else
                // branch at the end returns null, so the entries collected so far and the log
                // cleanup are both dropped.
                if (!bWorker.CancellationPending)
                {
                    // Pauses for 100 ms on every row, blank rows included. For a 600-row table
                    // this alone adds about 60 seconds to the import, before any dialog time.
                    Thread.Sleep(100);
                    // Always reports 0 as the percentage; the position of the current row travels
                    // through ValidateRowCount instead.
                    bWorker.ReportProgress(0);
                    // Example: in a 40-row table the third row sets the text to "Validating row 3
                    // of 40...". The total is dt.Rows.Count, so rows later skipped as blank still
                    // count toward it.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + k++ + " of " + dt.Rows.Count + "...";
                    #region Checking if row is blank
                    // Any exception raised while checking for a blank row is caught and ignored,
                    // and the row is then processed as an ordinary row.
                    try
                    {

                        // co counts DBNull cells in the row. bo_dr records whether the current
                        // cell is null, and it is forced back to false after each null cell until
                        // co reaches the column count.
                        int co = 0;
                        bool bo_dr = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            bo_dr = dr.IsNull(dt.Columns[j]);
                            if (bo_dr)
                            {
                                co++;
                                // Because of this reset, bo_dr can end the loop true only when the
                                // last column is null and every column before it was null too.
                                if (co != dt.Columns.Count)
                                    bo_dr = false;
                            }
                        }
                        // A row is skipped only when every column is DBNull. With 3 columns all
                        // null, co reaches 3 and the row is dropped; with 2 of 3 null the row is
                        // processed. Empty strings are not DBNull, so a row of empty strings is
                        // processed, and a table with no columns never skips a row.
                        if (bo_dr && (co == dt.Columns.Count))
                        {
                            continue;
                        }
                    }
                    catch (Exception) { }
                    #endregion

                    #region Local Variable Declarations
                    // Per-row date state. trxnDate receives the parsed date and txrDate the raw
                    // text. Both are read again in the RefNumber section to set BillDate, so the
                    // TxnDate section must run before that section.
                    DateTime trxnDate = new DateTime();
                    string txrDate = string.Empty;

                    #endregion

                    #region Mapped Fields

                    // Picks between grouping rows by RefNumber (this branch) and making each row
                    // its own entry (the else branch near the end of the loop).
                    if (dt.Columns.Contains("RefNumber"))
                    {
                        // The object created here is replaced at once by the lookup result, which
                        // is null when nothing matches.
                        BillPaymentCheckQBEntry billPaymentCheckQBEntry = new BillPaymentCheckQBEntry();
                        // Calls FindBillPaymentCheckQBEntry with the row's RefNumber. A non-null
                        // result is taken as the entry already built for this cheque, and this row
                        // then becomes one more applied-to line of that entry.
                        billPaymentCheckQBEntry = billPaymentCheckQBEntryCollection.FindBillPaymentCheckQBEntry(dr["RefNumber"].ToString());
                        // A RefNumber longer than 11 characters may have been stored cut to its
                        // first 11 characters, when an earlier row's prompt was answered Ignore.
                        // That is why the first 11 characters are tried as a second key. Example:
                        // a 14-character value stored as its first 11 characters is found by this
                        // second lookup.
                        if (billPaymentCheckQBEntry == null && dr["RefNumber"].ToString().Length > 11)
                            billPaymentCheckQBEntry = billPaymentCheckQBEntryCollection.FindBillPaymentCheckQBEntry(dr["RefNumber"].ToString().Substring(0, 11));
                        // No earlier entry matched. This branch builds a full entry with its
                        // header fields and at most one applied-to line, then adds it to the
                        // collection at the end.
                        if (billPaymentCheckQBEntry == null)
                        {
                            billPaymentCheckQBEntry = new BillPaymentCheckQBEntry();
                            #region Payee Entity Ref Full Name Field
                            // The payee is read only when the column exists and the cell text is
                            // non-empty; otherwise PayeeEntityRef stays unset on the new entry.
                            if (dt.Columns.Contains("PayeeEntityRefFullName") && dr["PayeeEntityRefFullName"].ToString() != string.Empty)
                            {
                                string tempPayeeEntityRefFullName = dr["PayeeEntityRefFullName"].ToString();
                                // 209 characters is the payee name limit used throughout this
                                // method. A longer name goes through the dialog unless isIgnoreAll
                                // is already set.
                                if (tempPayeeEntityRefFullName.Length > 209)
                                {
                                    // The prompt is shown only until the user has answered Abort
                                    // once in this import.
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This PayeeEntityRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        // ShowMessage returns a DialogResult, and its name is
                                        // compared as text. Cancel skips the row, No abandons the
                                        // whole import, Ignore keeps the name cut to 209
                                        // characters, and Abort keeps it uncut and turns off later
                                        // prompts. Any other result leaves PayeeEntityRef unset
                                        // and carries on with the row.
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // continue leaves the row before the entry is added to
                                            // the collection, so nothing read from this row is
                                            // kept.
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            // Returning null discards every entry built so far and
                                            // also skips the log cleanup at the end of the method.
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // A reference is first built from the full name. If
                                            // its FullName then reads as non-null, the reference
                                            // is rebuilt from the first 209 characters; for a
                                            // 230-character name, the first 209 are kept.
                                            billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                            {
                                                billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                            }
                                            else
                                            {
                                                billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString().Substring(0, 209));
                                            }
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            // From this row on, over-long or invalid values in
                                            // this import are stored without a dialog.
                                            isIgnoreAll = true;
                                            // Unlike Ignore, Abort stores the payee name at its
                                            // full length.
                                            billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                                billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        // isIgnoreAll is already set, so no dialog is shown and
                                        // the full over-long name is stored.
                                        billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                    }

                                }
                                else
                                {
                                    // Names of 209 characters or fewer are stored as given.
                                    billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Account Ref Full Name Field
                            // The AP account name is handled like the payee but with a
                            // 159-character limit, and the same four dialog answers apply. An
                            // empty cell leaves APAccountRef unset.
                            if (dt.Columns.Contains("APAccountRefFullName") && dr["APAccountRefFullName"].ToString() != string.Empty)
                            {
                                string tempAPAccountRefFullName = dr["APAccountRefFullName"].ToString();
                                // A name of exactly 159 characters passes; one of 160 characters
                                // reaches the dialog.
                                if (tempAPAccountRefFullName.Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This APAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                            {
                                                billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // Ignore keeps the first 159 characters; a
                                                // 170-character name is stored as its first 159.
                                                billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort stores the full account name and stops later
                                            // prompts in this import.
                                            billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                            {
                                                billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                            }
                                        }


                                    }
                                    else
                                    {
                                        // No dialog once Abort has been chosen; the full name is
                                        // stored.
                                        billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                        }
                                    }

                                }
                                else
                                {
                                    // Account names within the limit are stored unchanged.
                                    billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Transaction Date Field
                            // TxnDate is skipped when the column is absent, when the cell is
                            // empty, or when it holds the "<None>" marker. In those cases txrDate
                            // stays empty and BillDate is not set later.
                            if (dt.Columns.Contains("TxnDate"))
                            {
                                if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                                {
                                    txrDate = dr["TxnDate"].ToString();
                                    // First attempt uses the current culture. On failure TryParse
                                    // leaves trxnDate at its default value, which is what BillDate
                                    // gets later if no parse succeeds.
                                    if (!DateTime.TryParse(txrDate, out trxnDate))
                                    {
                                        DateTime result = new DateTime();
                                        bool isDate = false;
                                        try
                                        {
                                            // Second attempt uses an exact day/month/year pattern
                                            // with the invariant culture, so a day-first value
                                            // whose day is above 12 still parses on a month-first
                                            // system. Any exception from ParseExact only marks the
                                            // value as not a date.
                                            result = DateTime.ParseExact(txrDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isDate = true;
                                        }
                                        catch
                                        {
                                            isDate = false;
                                        }
                                        // Neither parse succeeded, so the value goes through the
                                        // dialog, or is kept raw once Abort has been chosen.
                                        if (!isDate)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                // The rejected text is shown inside the message so
                                                // the user can see which value failed.
                                                string strMessages = "This TxnDate (" + txrDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    continue;
                                                }
                                                if (Convert.ToString(result1) == "No")
                                                {
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    // Ignore stores the raw text unchanged. TxnDate is
                                                    // then not in yyyy-MM-dd form, and trxnDate still
                                                    // holds the default left by TryParse.
                                                    billPaymentCheckQBEntry.TxnDate = txrDate;
                                                }
                                                if (Convert.ToString(result1) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    billPaymentCheckQBEntry.TxnDate = txrDate;
                                                }
                                            }
                                            else
                                            {
                                                // With prompts turned off, an unparseable date is
                                                // stored as raw text.
                                                billPaymentCheckQBEntry.TxnDate = txrDate;
                                            }
                                        }
                                        else
                                        {
                                            // Keeps trxnDate in step with the fallback parse, so
                                            // BillDate below receives the same date.
                                            trxnDate = result;
                                            // A recognised date is always written as yyyy-MM-dd
                                            // text, whichever of the two parses succeeded.
                                            billPaymentCheckQBEntry.TxnDate = result.ToString("yyyy-MM-dd");
                                        }
                                    }
                                    else
                                    {
                                        // The text that already parsed with the current culture is
                                        // parsed again here. Convert.ToDateTime and DateTime.Parse
                                        // use that same culture, so they return the same date
                                        // TryParse produced.
                                        trxnDate = Convert.ToDateTime(txrDate);
                                        billPaymentCheckQBEntry.TxnDate = DateTime.Parse(txrDate).ToString("yyyy-MM-dd");

                                    }
                                }
                            }

                            #endregion

                            #region Is To Be Printed Field
                            // IsToBePrinted accepts whole numbers and the words true or false in
                            // any letter case. The "<None>" marker, or a missing column, leaves
                            // the field unset.
                            if (dt.Columns.Contains("IsToBePrinted"))
                            {
                                if (dr["IsToBePrinted"].ToString() != "<None>")
                                {
                                    int result = 0;
                                    // Any integer above zero means the cheque is to be printed:
                                    // "2" gives "true", while "0" and "-1" give "false".
                                    if (int.TryParse(dr["IsToBePrinted"].ToString(), out result))
                                    {
                                        billPaymentCheckQBEntry.IsToBePrinted = (Convert.ToInt32(dr["IsToBePrinted"].ToString()) > 0) ? "true" : "false";
                                    }
                                    else
                                    {
                                        string strMessages = string.Empty;
                                        // Text such as "TRUE" or "False" is stored lowercased, as
                                        // "true" or "false".
                                        if (dr["IsToBePrinted"].ToString().ToLower() == "true")
                                        {
                                            billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString().ToLower();
                                        }
                                        else if (dr["IsToBePrinted"].ToString().ToLower() == "false")
                                        {
                                            billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString().ToLower();
                                        }
                                        else
                                        {
                                            // strMessages is used as a flag here: any non-empty
                                            // value means the cell was neither a number nor true
                                            // or false. An empty cell also ends up here, because
                                            // it is not "<None>".
                                            strMessages = "invalid";
                                        }
                                        if (strMessages != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                strMessages = "This IsToBePrinted (" + dr["IsToBePrinted"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    continue;
                                                }
                                                if (Convert.ToString(result1) == "No")
                                                {
                                                    return null;
                                                }
                                                if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    // Ignore keeps the original text as it is, without
                                                    // lowercasing it.
                                                    billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();
                                                }
                                                if (Convert.ToString(result1) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                    billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();

                                                }
                                            }
                                            else
                                            {
                                                // With prompts turned off, an unrecognised print
                                                // flag is stored as its original text.
                                                billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Reference Number Field
                            // This section runs after TxnDate because BillDate copies trxnDate
                            // from that section.
                            if (dt.Columns.Contains("RefNumber"))
                            {
                                // BillDate is set whenever a TxnDate text was read, even when
                                // neither parse succeeded; in that case it receives the default
                                // date.
                                if (txrDate != string.Empty)
                                    billPaymentCheckQBEntry.BillDate = trxnDate;

                                // An empty RefNumber leaves the field unset, although the row
                                // still produces an entry.
                                if (dr["RefNumber"].ToString() != string.Empty)
                                {
                                    string tempRefNumber = dr["RefNumber"].ToString();
                                    // 11 characters is the RefNumber limit, matching the second
                                    // key tried in the lookup above.
                                    if (tempRefNumber.Length > 11)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessages = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore keeps the first 11 characters. A later row
                                                // with the same long RefNumber can find this entry
                                                // through the shortened second lookup.
                                                billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, 11);
                                            }
                                            if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                // Abort keeps the full RefNumber, so later rows with
                                                // the same value match through the first lookup.
                                                billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();

                                            }
                                        }
                                        else
                                        {
                                            // With prompts turned off, the over-long number is
                                            // stored whole.
                                            billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();
                                        }

                                    }
                                    else
                                    {
                                        // Numbers of 11 characters or fewer are stored unchanged.
                                        billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();
                                    }
                                }
                            }
                            #endregion
                            #region BankAccountRef Fullname Field
                            // The bank account name follows the same 159-character rule and the
                            // same four dialog answers as the AP account name.
                            if (dt.Columns.Contains("BankAccountRefFullName") && dr["BankAccountRefFullName"].ToString() != string.Empty)
                            {
                                string tempBankAccountRefFullName = dr["BankAccountRefFullName"].ToString();
                                // A 159-character name passes unchanged; from 160 characters on,
                                // the dialog is shown.
                                if (tempBankAccountRefFullName.Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This BankAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                            {
                                                billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On Ignore the reference is rebuilt from the first
                                                // 159 characters of the name.
                                                billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort stores the full bank account name and silences
                                            // later prompts.
                                            billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                            if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                            {
                                                billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Prompts are off, so the over-long bank account name is
                                        // stored whole.
                                        billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                        }
                                    }

                                }
                                else
                                {
                                    billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion

                            #region Memo Field

                            // The memo length is limited by QBLengthConstants.MAXLENGTH_4000. An
                            // empty memo, or a missing column, leaves the field unset.
                            if (dt.Columns.Contains("Memo"))
                            {
                                if (dr["Memo"].ToString() != string.Empty)
                                {
                                    if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            // The message embeds the whole memo, so an over-long
                                            // memo produces a long dialog text.
                                            string strMessages = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore cuts the memo to exactly MAXLENGTH_4000
                                                // characters.
                                                string TempMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                                billPaymentCheckQBEntry.Memo = TempMemo;
                                            }
                                            if (Convert.ToString(result) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                // Abort stores the memo at its full length.
                                                string TempMemo = dr["Memo"].ToString();
                                                billPaymentCheckQBEntry.Memo = TempMemo;

                                            }
                                        }
                                        else
                                        {
                                            // With prompts off, the memo is stored whole.
                                            string TempMemo = dr["Memo"].ToString();
                                            billPaymentCheckQBEntry.Memo = TempMemo;
                                        }
                                    }
                                    else
                                    {
                                        string TempMemo = dr["Memo"].ToString();
                                        billPaymentCheckQBEntry.Memo = TempMemo;
                                    }
                                }
                            }
                            #endregion

                            #region ExchangeRate

                            // ExchangeRate must parse as a decimal in the current culture. Invalid
                            // text goes through the dialog and, if kept, is stored raw.
                            if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                            {
                                decimal result;
                                // result is needed only for the parse test; the stored text is
                                // rebuilt from the cell below.
                                if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            // Ignore stores the unparsed text as the rate.
                                            billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With prompts off, the invalid rate text is stored
                                        // unchanged.
                                        billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    // A valid rate is read again as a double and padded to 8
                                    // integer and 6 fractional digits: "1.25" becomes
                                    // "00000001.250000". The sign is kept, and the decimal
                                    // separator follows the current culture.
                                    billPaymentCheckQBEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                                }
                            }
                            #endregion

                            // Each row gets a new credit object. It is attached only when the
                            // applied-to line built below ends up carrying data.
                            SetCredit setCredit = new SetCredit();
                            #region CreditTxnID

                            if (dt.Columns.Contains("CreditTxnID") && dr["CreditTxnID"].ToString() != string.Empty)
                            {

                                // CreditTxnID is copied as text, with no format or length check.
                                setCredit.CreditTxnID = dr["CreditTxnID"].ToString();
                                if (setCredit.CreditTxnID == null)
                                {
                                    setCredit.CreditTxnID = null;
                                }
                            }
                            #endregion

                            #region AppliedAmount

                            // AppliedAmount is stored on the credit object, not on the entry.
                            if (dt.Columns.Contains("AppliedAmount") && dr["AppliedAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                // An amount that does not parse as a decimal in the current
                                // culture goes through the dialog.
                                if (!decimal.TryParse(dr["AppliedAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This AppliedAmount ( " + dr["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                            // Ignore stores the amount text as typed, without the
                                            // padding applied to valid amounts.
                                            setCredit.AppliedAmount = tempAppliedAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                            setCredit.AppliedAmount = tempAppliedAmount;

                                        }
                                    }
                                    else
                                    {
                                        string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                        setCredit.AppliedAmount = tempAppliedAmount;
                                    }

                                }
                                else
                                {
                                    // A valid amount loses its sign and is padded to 6 integer
                                    // digits and 2 decimals: "-12.5" becomes "000012.50". Extra
                                    // integer digits are kept and the fraction is rounded, so
                                    // "1234567.891" becomes "1234567.89".
                                    setCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["AppliedAmount"].ToString())));
                                }
                            }
                            #endregion

                            // One applied-to line is built per row. For a new entry it becomes the
                            // first line, and later rows with the same RefNumber add further
                            // lines.
                            AppliedToTxnAdd appliedToTxnAdd = new AppliedToTxnAdd();
                            #region AppliedToTxnID

                            // A transaction id given directly in AppliedToTxnID is copied as text.
                            if (dt.Columns.Contains("AppliedToTxnID") && dr["AppliedToTxnID"].ToString() != string.Empty)
                            {

                                // If ApplyToBillRef also resolves below, that result replaces this
                                // value, because the lookup runs afterwards.
                                appliedToTxnAdd.TxnID = dr["AppliedToTxnID"].ToString();
                                if (appliedToTxnAdd.TxnID == null)
                                {
                                    appliedToTxnAdd.TxnID = null;
                                }

                            }
                            #endregion
                            #region ApplyToBillRef
                            // ApplyToBillRef is resolved by calling
                            // CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef with the type
                            // "Bill", the cell text and the current CompanyFile. The id is then
                            // taken from the values of the Hashtable it returns.
                            if (dt.Columns.Contains("ApplyToBillRef") && dr["ApplyToBillRef"].ToString() != string.Empty)
                            {
                                Hashtable htGetTxnID = new Hashtable();
                                htGetTxnID = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Bill", dr["ApplyToBillRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                                // An empty result ends the whole import rather than only this row.
                                // Rows handled before this one are discarded too.
                                if (htGetTxnID.Count == 0)
                                {
                                    // A fixed warning taken from the message table is shown with a
                                    // single OK button, so the user gets no choice to skip the
                                    // row.
                                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG126"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return null;
                                }
                                else
                                {
                                    // If the lookup returns several entries, each one overwrites
                                    // TxnID in turn, so the value that comes last in the
                                    // Hashtable's enumeration order is kept.
                                    foreach (DictionaryEntry item in htGetTxnID)
                                    {
                                        appliedToTxnAdd.TxnID = item.Value.ToString();
                                    }

                                }
                            }
                            #endregion


                            #region PaymentAmount

                            // PaymentAmount is checked and formatted like AppliedAmount: the sign
                            // is dropped and the value padded to 000000.00.
                            if (dt.Columns.Contains("PaymentAmount") && dr["PaymentAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                // Text that does not parse as a decimal reaches the dialog; if the
                                // user keeps it, it is stored raw.
                                if (!decimal.TryParse(dr["PaymentAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This PaymentAmount ( " + dr["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                        }
                                    }
                                    else
                                    {

                                        string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tempPaymentAmount;
                                    }
                                }
                                else
                                {
                                    // Example: "250" is stored as "000250.00", and "-250" gives
                                    // the same result because of Math.Abs.
                                    appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["PaymentAmount"].ToString())));
                                }
                            }
                            #endregion

                            #region DiscountAmount

                            // DiscountAmount follows the same rules as the other amounts; "5" is
                            // stored as "000005.00".
                            if (dt.Columns.Contains("DiscountAmount") && dr["DiscountAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                // An unparseable discount is prompted for and, if kept, stored as
                                // typed.
                                if (!decimal.TryParse(dr["DiscountAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This DiscountAmount ( " + dr["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                        }
                                    }
                                    else
                                    {
                                        string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tempDiscountAmount;
                                    }
                                }
                                else
                                {
                                    // The discount sign is dropped as well, so "-3.456" becomes
                                    // "000003.46".
                                    appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["DiscountAmount"].ToString())));
                                }
                            }
                            #endregion

                            #region Discount AccountRef FullName Field
                            // The discount account name is stored on the applied-to line rather
                            // than the entry, with a 159-character limit and the same dialog
                            // answers.
                            if (dt.Columns.Contains("DiscountAccountRefFullName") && dr["DiscountAccountRefFullName"].ToString() != string.Empty)
                            {
                                string tempDiscountAccountRefFullName = dr["DiscountAccountRefFullName"].ToString();
                                // Names longer than 159 characters reach the dialog unless prompts
                                // are off.
                                if (tempDiscountAccountRefFullName.Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            {
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // On Ignore the discount account reference is
                                                // rebuilt from the first 159 characters.
                                                appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }

                                    }

                                }
                                else
                                {
                                    appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                    if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion
                            // The applied-to line is attached only if at least one of its four
                            // fields was set. Example: a row with CreditTxnID and AppliedAmount
                            // but no applied-to fields adds no line, and its credit is dropped
                            // with it.
                            if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                            {
                                // The credit is nested under its applied-to line only when it has
                                // an id or an amount.
                                if (setCredit.CreditTxnID != null || setCredit.AppliedAmount != null)
                                {
                                    appliedToTxnAdd.SetCredit.Add(setCredit);
                                }
                                // This becomes the first applied-to line of the new entry.
                                billPaymentCheckQBEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                            }
                            // The new entry joins the collection only here, after all its fields
                            // have been read. The next row with the same RefNumber will find it
                            // through the lookup at the top of the loop.
                            billPaymentCheckQBEntryCollection.Add(billPaymentCheckQBEntry);
                        }
                        else
                        {

                            // This row matched an earlier entry. Its header columns (payee,
                            // accounts, date, print flag, RefNumber, bank account, memo, rate) are
                            // not read; only credit and applied-to fields are, and they add one
                            // more line to the found entry. Example: rows with RefNumber A, A, B
                            // produce two entries, the first holding two applied-to lines.
                            SetCredit setCredit = new SetCredit();
                            #region CreditTxnID

                            // The credit id for this additional line is copied as text, exactly as
                            // for a first line.
                            if (dt.Columns.Contains("CreditTxnID") && dr["CreditTxnID"].ToString() != string.Empty)
                            {
                                setCredit.CreditTxnID = dr["CreditTxnID"].ToString();
                                if (setCredit.CreditTxnID == null)
                                {
                                    setCredit.CreditTxnID = null;
                                }
                            }
                            #endregion

                            #region AppliedAmount

                            // The amount on this additional credit is checked and padded the same
                            // way as on a new entry.
                            if (dt.Columns.Contains("AppliedAmount") && dr["AppliedAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                if (!decimal.TryParse(dr["AppliedAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This AppliedAmount ( " + dr["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            // Cancel here drops only this row's line. The entry
                                            // found earlier stays in the collection with the lines
                                            // it already has.
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            // No still abandons the whole import, including the
                                            // entry that was matched.
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                            setCredit.AppliedAmount = tempAppliedAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                            setCredit.AppliedAmount = tempAppliedAmount;

                                        }
                                    }
                                    else
                                    {
                                        string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                        setCredit.AppliedAmount = tempAppliedAmount;
                                    }

                                }
                                else
                                {
                                    // A valid amount on an additional line loses its sign and is
                                    // padded to 000000.00.
                                    setCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["AppliedAmount"].ToString())));
                                }
                            }
                            #endregion

                            // A new applied-to line for the matched entry; it is added only if it
                            // ends up carrying data.
                            AppliedToTxnAdd appliedToTxnAdd = new AppliedToTxnAdd();
                            #region AppliedToTxnID

                            // A direct transaction id for this additional line.
                            if (dt.Columns.Contains("AppliedToTxnID") && dr["AppliedToTxnID"].ToString() != string.Empty)
                            {

                                appliedToTxnAdd.TxnID = dr["AppliedToTxnID"].ToString();
                                if (appliedToTxnAdd.TxnID == null)
                                {
                                    appliedToTxnAdd.TxnID = null;
                                }

                            }
                            #endregion
                            #region ApplyToBillRef
                            // Same bill lookup as for a new entry. A miss still abandons the whole
                            // import, not only this line.
                            if (dt.Columns.Contains("ApplyToBillRef") && dr["ApplyToBillRef"].ToString() != string.Empty)
                            {
                                Hashtable htGetTxnID = new Hashtable();
                                htGetTxnID = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Bill", dr["ApplyToBillRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                                if (htGetTxnID.Count == 0)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG126"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return null;
                                }
                                else
                                {
                                    // With several results, the last value enumerated becomes the
                                    // line's TxnID.
                                    foreach (DictionaryEntry item in htGetTxnID)
                                    {
                                        appliedToTxnAdd.TxnID = item.Value.ToString();
                                    }

                                }
                            }
                            #endregion


                            #region PaymentAmount

                            // Payment amount for the additional line, checked and padded like the
                            // first line's.
                            if (dt.Columns.Contains("PaymentAmount") && dr["PaymentAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                if (!decimal.TryParse(dr["PaymentAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This PaymentAmount ( " + dr["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                            appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                        }
                                    }
                                    else
                                    {

                                        string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tempPaymentAmount;
                                    }
                                }
                                else
                                {
                                    // The sign is dropped here as well; "-75" is stored as
                                    // "000075.00".
                                    appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["PaymentAmount"].ToString())));
                                }
                            }
                            #endregion

                            #region DiscountAmount

                            // Discount amount for the additional line, under the same rules.
                            if (dt.Columns.Contains("DiscountAmount") && dr["DiscountAmount"].ToString() != string.Empty)
                            {
                                decimal result;
                                if (!decimal.TryParse(dr["DiscountAmount"].ToString(), out result))
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This DiscountAmount ( " + dr["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result1) == "Ignore")
                                        {
                                            string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                        }
                                        if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                            appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                        }
                                    }
                                    else
                                    {
                                        string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tempDiscountAmount;
                                    }
                                }
                                else
                                {
                                    // A valid discount on an additional line is padded the same
                                    // way, for example "0.5" as "000000.50".
                                    appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["DiscountAmount"].ToString())));
                                }
                            }
                            #endregion

                            #region Discount AccountRef FullName Field
                            // The discount account name for this additional line, limited to 159
                            // characters.
                            if (dt.Columns.Contains("DiscountAccountRefFullName") && dr["DiscountAccountRefFullName"].ToString() != string.Empty)
                            {
                                string tempDiscountAccountRefFullName = dr["DiscountAccountRefFullName"].ToString();
                                if (tempDiscountAccountRefFullName.Length > 159)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            {
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                            }
                                            else
                                            {
                                                // Ignore keeps the first 159 characters of this
                                                // line's discount account name.
                                                appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                            }
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                            if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                                appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                    }
                                    else
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }

                                    }

                                }
                                else
                                {
                                    appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                    if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                            }
                            #endregion
                            // The same test as for a first line decides whether this row adds
                            // anything at all; a row carrying only credit data adds nothing to the
                            // matched entry.
                            if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                            {
                                if (setCredit.CreditTxnID != null || setCredit.AppliedAmount != null)
                                {
                                    appliedToTxnAdd.SetCredit.Add(setCredit);
                                }
                                // The line goes straight into the matched entry, which is already
                                // in the collection, so the collection itself is not added to
                                // here.
                                billPaymentCheckQBEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                            }
                        }
                    }
                    else
                    {
                        // There is no RefNumber column, so no row can be matched to an earlier
                        // one. Each non-blank row becomes its own entry with at most one
                        // applied-to line.
                        BillPaymentCheckQBEntry billPaymentCheckQBEntry = new BillPaymentCheckQBEntry();
                        #region Payee Entity Ref Full Name Field
                        // The payee on a stand-alone entry is read exactly as in the grouped
                        // branch.
                        if (dt.Columns.Contains("PayeeEntityRefFullName") && dr["PayeeEntityRefFullName"].ToString() != string.Empty)
                        {
                            string tempPayeeEntityRefFullName = dr["PayeeEntityRefFullName"].ToString();
                            // The 209-character limit applies here as well.
                            if (tempPayeeEntityRefFullName.Length > 209)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This PayeeEntityRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // Cancel skips only this stand-alone row, and the entry
                                        // for it is never added.
                                        continue;
                                    }
                                    if (Convert.ToString(result) == "No")
                                    {
                                        // No ends the import and returns null, discarding the
                                        // stand-alone entries built so far.
                                        return null;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 209 characters of the payee
                                            // name.
                                            billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString().Substring(0, 209));
                                        }
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                            billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                    }
                                }

                            }
                            else
                            {
                                billPaymentCheckQBEntry.PayeeEntityRef = new PayeeEntityRef(dr["PayeeEntityRefFullName"].ToString());
                                if (billPaymentCheckQBEntry.PayeeEntityRef.FullName == null)
                                {
                                    billPaymentCheckQBEntry.PayeeEntityRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Account Ref Full Name Field
                        // AP account name for a stand-alone entry, limited to 159 characters.
                        if (dt.Columns.Contains("APAccountRefFullName") && dr["APAccountRefFullName"].ToString() != string.Empty)
                        {
                            string tempAPAccountRefFullName = dr["APAccountRefFullName"].ToString();
                            if (tempAPAccountRefFullName.Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This APAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore stores the first 159 characters of the AP
                                            // account name.
                                            billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                        }
                                    }


                                }
                                else
                                {
                                    billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                    }
                                }

                            }
                            else
                            {
                                billPaymentCheckQBEntry.APAccountRef = new QuickBookEntities.APAccountRef(dr["APAccountRefFullName"].ToString());
                                if (billPaymentCheckQBEntry.APAccountRef.FullName == null)
                                {
                                    billPaymentCheckQBEntry.APAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Transaction Date Field
                        // Date handling for stand-alone entries: the same two parses, the same
                        // "<None>" and empty-cell skip, and yyyy-MM-dd output when a date is
                        // recognised.
                        if (dt.Columns.Contains("TxnDate"))
                        {
                            if (dr["TxnDate"].ToString() != "<None>" && dr["TxnDate"].ToString() != string.Empty)
                            {
                                txrDate = dr["TxnDate"].ToString();
                                // On failure TryParse leaves trxnDate at its default value.
                                if (!DateTime.TryParse(txrDate, out trxnDate))
                                {
                                    DateTime result = new DateTime();
                                    bool isDate = false;
                                    try
                                    {
                                        // Exact day/month/year fallback with the invariant
                                        // culture.
                                        result = DateTime.ParseExact(txrDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        isDate = true;
                                    }
                                    catch
                                    {
                                        isDate = false;
                                    }
                                    if (!isDate)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMessages = "This TxnDate (" + txrDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result1) == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToString(result1) == "No")
                                            {
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == "Ignore")
                                            {
                                                billPaymentCheckQBEntry.TxnDate = txrDate;
                                            }
                                            if (Convert.ToString(result1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                billPaymentCheckQBEntry.TxnDate = txrDate;
                                            }
                                        }
                                        else
                                        {
                                            // With prompts off, an unparseable date is stored as
                                            // raw text.
                                            billPaymentCheckQBEntry.TxnDate = txrDate;
                                        }
                                    }
                                    else
                                    {
                                        trxnDate = result;
                                        // The fallback date is stored as yyyy-MM-dd text.
                                        billPaymentCheckQBEntry.TxnDate = result.ToString("yyyy-MM-dd");
                                    }
                                }
                                else
                                {
                                    trxnDate = Convert.ToDateTime(txrDate);
                                    billPaymentCheckQBEntry.TxnDate = DateTime.Parse(txrDate).ToString("yyyy-MM-dd");

                                }
                            }
                        }

                        #endregion

                        #region Is To Be Printed Field
                        // The print flag for stand-alone entries uses the same number and
                        // true/false rules.
                        if (dt.Columns.Contains("IsToBePrinted"))
                        {
                            if (dr["IsToBePrinted"].ToString() != "<None>")
                            {
                                int result = 0;
                                if (int.TryParse(dr["IsToBePrinted"].ToString(), out result))
                                {
                                    // Any integer above zero stores "true"; zero and negatives
                                    // store "false".
                                    billPaymentCheckQBEntry.IsToBePrinted = (Convert.ToInt32(dr["IsToBePrinted"].ToString()) > 0) ? "true" : "false";
                                }
                                else
                                {
                                    string strMessages = string.Empty;
                                    if (dr["IsToBePrinted"].ToString().ToLower() == "true")
                                    {
                                        billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString().ToLower();
                                    }
                                    else if (dr["IsToBePrinted"].ToString().ToLower() == "false")
                                    {
                                        billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString().ToLower();
                                    }
                                    else
                                    {
                                        // Neither a number nor true or false, so the dialog
                                        // decides, unless prompts are already off.
                                        strMessages = "invalid";
                                    }
                                    if (strMessages != string.Empty)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            strMessages = "This IsToBePrinted (" + dr["IsToBePrinted"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result1) == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToString(result1) == "No")
                                            {
                                                return null;
                                            }
                                            if (Convert.ToString(result1) == "Ignore")
                                            {
                                                billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();
                                            }
                                            if (Convert.ToString(result1) == "Abort")
                                            {
                                                isIgnoreAll = true;
                                                billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();

                                            }
                                        }
                                        else
                                        {
                                            billPaymentCheckQBEntry.IsToBePrinted = dr["IsToBePrinted"].ToString();
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Reference Number Field
                        if (dt.Columns.Contains("RefNumber"))
                        {
                            if (txrDate != string.Empty)
                                billPaymentCheckQBEntry.BillDate = trxnDate;

                            if (dr["RefNumber"].ToString() != string.Empty)
                            {
                                string tempRefNumber = dr["RefNumber"].ToString();
                                if (tempRefNumber.Length > 11)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This Ref Number (" + dr["RefNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString().Substring(0, 11);
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();

                                        }
                                    }else
                                    {
                                        billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();
                                    }

                                }
                                else
                                {
                                    billPaymentCheckQBEntry.RefNumber = dr["RefNumber"].ToString();
                                }
                            }
                        }
                        #endregion
                        #region BankAccountRef Fullname Field
                        // Bank account name for a stand-alone entry, limited to 159 characters.
                        if (dt.Columns.Contains("BankAccountRefFullName") && dr["BankAccountRefFullName"].ToString() != string.Empty)
                        {
                            string tempBankAccountRefFullName = dr["BankAccountRefFullName"].ToString();
                            if (tempBankAccountRefFullName.Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This BankAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters of the bank
                                            // account name.
                                            billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                        if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                        {
                                            billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                        }

                                    }
                                }
                                else
                                {
                                    billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                    if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                    {
                                        billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                    }
                                }

                            }
                            else
                            {
                                billPaymentCheckQBEntry.BankAccountRef = new QuickBookEntities.BankAccountRef(dr["BankAccountRefFullName"].ToString());
                                if (billPaymentCheckQBEntry.BankAccountRef.FullName == null)
                                {
                                    billPaymentCheckQBEntry.BankAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion

                        #region Memo Field

                        // Memo for a stand-alone entry, checked against MAXLENGTH_4000.
                        if (dt.Columns.Contains("Memo"))
                        {
                            if (dr["Memo"].ToString() != string.Empty)
                            {
                                if (dr["Memo"].ToString().Length > QBLengthConstants.MAXLENGTH_4000)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This Memo ( " + dr["Memo"].ToString() + " ) is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore cuts the memo to MAXLENGTH_4000 characters.
                                            string TempMemo = dr["Memo"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                            billPaymentCheckQBEntry.Memo = TempMemo;
                                        }
                                        if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            string TempMemo = dr["Memo"].ToString();
                                            billPaymentCheckQBEntry.Memo = TempMemo;

                                        }
                                    }
                                    else
                                    {
                                        string TempMemo = dr["Memo"].ToString();
                                        billPaymentCheckQBEntry.Memo = TempMemo;
                                    }
                                }
                                else
                                {
                                    string TempMemo = dr["Memo"].ToString();
                                    billPaymentCheckQBEntry.Memo = TempMemo;
                                }
                            }
                        }
                        #endregion

                        #region ExchangeRate

                        // Exchange rate for a stand-alone entry; the parse and formatting rules
                        // match the grouped branch.
                        if (dt.Columns.Contains("ExchangeRate") && dr["ExchangeRate"].ToString() != string.Empty)
                        {
                            decimal result;
                            if (!decimal.TryParse(dr["ExchangeRate"].ToString(), out result))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This ExchangeRate ( " + dr["ExchangeRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result1) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result1) == "Ignore")
                                    {
                                        billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                    if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                    }
                                }
                                else
                                {
                                    billPaymentCheckQBEntry.ExchangeRate = dr["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                // Example: "0.8" is stored as "00000000.800000".
                                billPaymentCheckQBEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["ExchangeRate"].ToString()));
                            }
                        }
                        #endregion

                        // Credit for the stand-alone entry's single applied-to line.
                        SetCredit setCredit = new SetCredit();
                        #region CreditTxnID

                        if (dt.Columns.Contains("CreditTxnID") && dr["CreditTxnID"].ToString() != string.Empty)
                        {

                            setCredit.CreditTxnID = dr["CreditTxnID"].ToString();
                            if (setCredit.CreditTxnID == null)
                            {
                                setCredit.CreditTxnID = null;
                            }
                        }
                        #endregion

                        #region AppliedAmount

                        // AppliedAmount on the stand-alone credit, checked for decimal form.
                        if (dt.Columns.Contains("AppliedAmount") && dr["AppliedAmount"].ToString() != string.Empty)
                        {
                            decimal result;
                            if (!decimal.TryParse(dr["AppliedAmount"].ToString(), out result))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This AppliedAmount ( " + dr["AppliedAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result1) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result1) == "Ignore")
                                    {
                                        string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                        setCredit.AppliedAmount = tempAppliedAmount;

                                    }
                                    if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                        setCredit.AppliedAmount = tempAppliedAmount;

                                    }
                                }
                                else
                                {
                                    string tempAppliedAmount = dr["AppliedAmount"].ToString();
                                    setCredit.AppliedAmount = tempAppliedAmount;
                                }

                            }
                            else
                            {
                                // Valid amounts are stored without sign and padded to 000000.00.
                                setCredit.AppliedAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["AppliedAmount"].ToString())));
                            }
                        }
                        #endregion

                        // The only applied-to line this stand-alone entry can receive.
                        AppliedToTxnAdd appliedToTxnAdd = new AppliedToTxnAdd();
                        #region AppliedToTxnID

                        if (dt.Columns.Contains("AppliedToTxnID") && dr["AppliedToTxnID"].ToString() != string.Empty)
                        {

                            appliedToTxnAdd.TxnID = dr["AppliedToTxnID"].ToString();
                            if (appliedToTxnAdd.TxnID == null)
                            {
                                appliedToTxnAdd.TxnID = null;
                            }

                        }
                        #endregion
                        #region ApplyToBillRef
                        // The bill lookup runs here too and, when it succeeds, replaces any
                        // AppliedToTxnID value read just above.
                        if (dt.Columns.Contains("ApplyToBillRef") && dr["ApplyToBillRef"].ToString() != string.Empty)
                        {
                            Hashtable htGetTxnID = new Hashtable();
                            htGetTxnID = CommonUtilities.GetInstance().CheckAndGetRefNoExistInQucikBookForApplyToInvoiceRef("Bill", dr["ApplyToBillRef"].ToString(), CommonUtilities.GetInstance().CompanyFile);
                            if (htGetTxnID.Count == 0)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG126"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // A failed lookup returns null for the whole import, including the
                                // stand-alone entries built from earlier rows.
                                return null;
                            }
                            else
                            {
                                foreach (DictionaryEntry item in htGetTxnID)
                                {
                                    // The last value enumerated from the Hashtable becomes the
                                    // TxnID.
                                    appliedToTxnAdd.TxnID = item.Value.ToString();
                                }

                            }
                        }
                        #endregion


                        #region PaymentAmount

                        // Payment amount on the stand-alone line.
                        if (dt.Columns.Contains("PaymentAmount") && dr["PaymentAmount"].ToString() != string.Empty)
                        {
                            decimal result;
                            if (!decimal.TryParse(dr["PaymentAmount"].ToString(), out result))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This PaymentAmount ( " + dr["PaymentAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result1) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result1) == "Ignore")
                                    {
                                        string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                    }
                                    if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                        appliedToTxnAdd.PaymentAmount = tempPaymentAmount;

                                    }
                                }
                                else
                                {

                                    string tempPaymentAmount = dr["PaymentAmount"].ToString();
                                    appliedToTxnAdd.PaymentAmount = tempPaymentAmount;
                                }
                            }
                            else
                            {
                                // Stored without sign and padded, for example "99.999" as
                                // "000100.00" after rounding.
                                appliedToTxnAdd.PaymentAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["PaymentAmount"].ToString())));
                            }
                        }
                        #endregion

                        #region DiscountAmount

                        // Discount amount on the stand-alone line.
                        if (dt.Columns.Contains("DiscountAmount") && dr["DiscountAmount"].ToString() != string.Empty)
                        {
                            decimal result;
                            if (!decimal.TryParse(dr["DiscountAmount"].ToString(), out result))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This DiscountAmount ( " + dr["DiscountAmount"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result1) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result1) == "Ignore")
                                    {
                                        string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                    }
                                    if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                        appliedToTxnAdd.DiscountAmount = tempDiscountAmount;

                                    }
                                }
                                else
                                {
                                    string tempDiscountAmount = dr["DiscountAmount"].ToString();
                                    appliedToTxnAdd.DiscountAmount = tempDiscountAmount;
                                }
                            }
                            else
                            {
                                // Valid discounts are stored without sign and padded to 000000.00.
                                appliedToTxnAdd.DiscountAmount = string.Format("{0:000000.00}", Math.Abs(Convert.ToDouble(dr["DiscountAmount"].ToString())));
                            }
                        }
                        #endregion

                        #region Discount AccountRef FullName Field
                        // Discount account name on the stand-alone line, limited to 159
                        // characters.
                        if (dt.Columns.Contains("DiscountAccountRefFullName") && dr["DiscountAccountRefFullName"].ToString() != string.Empty)
                        {
                            string tempDiscountAccountRefFullName = dr["DiscountAccountRefFullName"].ToString();
                            if (tempDiscountAccountRefFullName.Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessages = "This DiscountAccountRef fullname is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                        {
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the first 159 characters.
                                            appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString().Substring(0, 159));
                                        }
                                    }
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                        if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                            appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                    if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                    {
                                        appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                    }

                                }

                            }
                            else
                            {
                                appliedToTxnAdd.DiscountAccountRef = new QuickBookEntities.DiscountAccountRef(dr["DiscountAccountRefFullName"].ToString());
                                if (appliedToTxnAdd.DiscountAccountRef.FullName == null)
                                {
                                    appliedToTxnAdd.DiscountAccountRef.FullName = null;
                                }
                            }
                        }
                        #endregion
                        // A stand-alone entry gets an applied-to line only if one of the four line
                        // fields was set, and the credit rides along only inside that line.
                        if (appliedToTxnAdd.TxnID != null || appliedToTxnAdd.PaymentAmount != null || appliedToTxnAdd.DiscountAmount != null || appliedToTxnAdd.DiscountAccountRef != null)
                        {
                            if (setCredit.CreditTxnID != null || setCredit.AppliedAmount != null)
                            {
                                appliedToTxnAdd.SetCredit.Add(setCredit);
                            }
                            // Attaches the line before the entry is added to the collection.
                            billPaymentCheckQBEntry.AppliedToTxnAdd.Add(appliedToTxnAdd);
                        }
                        // Every stand-alone row that is not skipped is added, even if it carries
                        // no applied-to line.
                        billPaymentCheckQBEntryCollection.Add(billPaymentCheckQBEntry);
                    }
                    #endregion
                }
                else
                {
                    // Reached when cancellation is pending at the start of a row. The caller gets
                    // null instead of a partial collection.
                    return null;
                }
            }
            #region deleting created Temp Logfiles
            // Reads the LOGS app setting. The incoming logDirectory value is overwritten, so the
            // ref parameter only returns the resolved path. A missing setting gives null, and
            // StartsWith then throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is treated as relative to the program
            // folder.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // StartupPath has no trailing separator, and the setting supplies the leading one,
                // so the two join into a single path.
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // Moves the path out of Program Files into the shared documents folder: All
                    // Users Documents when the OS name contains "XP", Users\Public\Documents
                    // otherwise. Only a path containing "Program Files" changes, and any exception
                    // here is ignored.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                }
                catch { }
            }
            // If the folder does not exist, the same replacement is applied again, which changes
            // nothing if it was already applied, and the folder is then created.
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
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(logDirectory);
            }

            // Lists only the files directly in the folder, not those in subfolders.
            string[] tempFilePath = Directory.GetFiles(logDirectory);
            foreach (string tempFile in tempFilePath)
            {
                // Deletes every file whose full path contains "TI_Request". The match is on the
                // whole path, so the folder part is tested as well as the file name.
                if (tempFile.Contains("TI_Request"))
                {
                    File.Delete(tempFile);
                }
            }
            #endregion
            #endregion
            // Returned only when every row was handled without cancellation, a No answer or a
            // failed bill lookup. The collection is empty if every row was blank or skipped with
            // Cancel.
            return billPaymentCheckQBEntryCollection;
        }
        #endregion

    }
}
