/*
 * Turns the rows of an imported DataTable into deposit entries, one deposit per row with at most
 * one deposit line, and checks each mapped column against a length or format limit.
 * ImportDepositData walks the rows under the importer form's background worker, reports progress,
 * and skips rows whose cells are all null. When a value fails a check, a warning dialog offers
 * four choices: skip the row (Cancel), stop the whole import (No), keep the value cut to the limit
 * where one applies (Ignore), or keep it whole and silence all further warnings (Abort), which is
 * stored in the shared isIgnoreAll flag. After every row is handled, it resolves the log folder
 * from configuration and deletes request log files there.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Configuration;
using System.Threading;
using System.IO;
using System.Globalization;

namespace BriveVel
{
    /// <summary>
    /// Hands out one process-wide instance through GetInstance, and the isIgnoreAll flag on that
    /// instance persists between calls until ImportDepositData resets it.
    /// </summary>
    public class ImportDepositClass
    {

        #region Private Class Members

        /// <summary>
        /// Created lazily by GetInstance and stays null until the first call.
        /// </summary>
        private static ImportDepositClass m_ImportDepositClass;
        /// <summary>
        /// Set true when the user answers Abort to any warning. While it is true, later failing
        /// values skip the dialog and are stored whole, without truncation. It is reset to false at
        /// the start of each ImportDepositData call, so it only lasts for one import.
        /// </summary>
        public bool isIgnoreAll = false;

        #endregion

        #region Constructor

        /**
        * @brief An constructor
        */
        public ImportDepositClass()
        { 
        }

        #endregion       
   
        #region Public CLass Mehods

        #region GetInstance Method

        /**
        * @brief     Gets the current instance of the import deposit class. 
        * 
        * @returns    The current ImportDepositClass instance
        */
        public static ImportDepositClass GetInstance()
        {
            // The first call creates the instance and every later call returns that same object.
            // The constructor stays public, so instances made with new are separate from this one.
            if (m_ImportDepositClass == null)
            {
                m_ImportDepositClass = new ImportDepositClass();
            }
            return m_ImportDepositClass;
        }

        #endregion
 
        #region ImportDepositData
        /// <summary>
        /// Builds one DepositQBEntry per non-blank row and returns them in row order. It returns
        /// null if the background worker reports a cancellation or the user answers No on any
        /// warning; in those cases the log files are left alone and logDirectory keeps whatever
        /// value the caller passed. On normal completion logDirectory is set to the resolved log
        /// folder, so the caller receives it through the ref parameter.
        /// </summary>
        public DepositQBEntryCollection ImportDepositData(DataTable dt, ref string logDirectory)
        {
            DepositQBEntryCollection QBDepositCollection = new DepositQBEntryCollection();
            // Cleared here so an Abort choice from an earlier import does not suppress this
            // import's warnings.
            isIgnoreAll = false;
            // One-based counter for the progress text. It advances for every row examined,
            // including blank rows that are skipped afterwards.
            int rowcount = 1;
            // Requires the form named TransactionImporter to be open. The worker read from it on
            // the next line drives both progress reporting and cancellation for the whole loop.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker _importFileBackGroundWorker = _transactionImporter.backgroundWorkerProcessLoader;
            foreach (DataRow row in dt.Rows)
            {
                // Checked once per row before any work. Once cancellation is requested, the else
                // branch returns null and the entries built so far are discarded.
                if (!_importFileBackGroundWorker.CancellationPending)
                {
                    // Pauses 100 ms per row before reporting, so a 50-row table spends at least 5
                    // seconds here. ReportProgress always passes 0; the readable status goes
                    // through ValidateRowCount instead, so the third row of 10 reads "Validating
                    // row 3 of 10...".
                    Thread.Sleep(100);
                    _importFileBackGroundWorker.ReportProgress(0);
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + (rowcount++) + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Counts null cells to detect a blank row. The flag ends true only when
                        // every cell is DBNull: any non-null cell sets it false, and a null cell
                        // is forced back to false unless it is the one that brings the count up to
                        // the column total.
                        int counter = 0;
                        bool ifIsColumnEmpty = false;
                        for (int colCounter = 0; colCounter < dt.Columns.Count; colCounter++)
                        {
                            ifIsColumnEmpty = row.IsNull(dt.Columns[colCounter]);
                            if (ifIsColumnEmpty)
                            {
                                counter++;
                                if (counter != dt.Columns.Count)
                                {
                                    ifIsColumnEmpty = false;
                                }
                            }
                        }
                        // Skips a fully null row without adding an entry. Cells holding empty
                        // strings are not DBNull, so such rows are not skipped here. Any exception
                        // in this check is swallowed and the row is then processed normally.
                        if (ifIsColumnEmpty && counter == dt.Columns.Count) { continue; }
                    }
                    catch 
                    {                
                    }

                    #region Deposit Entry
                    // Header of the deposit. Each block below fills one field only when its column
                    // exists and the cell is non-empty, so absent columns leave the field unset.
                    DepositQBEntry DepositEntry = new DepositQBEntry();

                    #region TxnDate
                     DateTime newDate = new DateTime();
                     string strDate= string.Empty;
                    if (dt.Columns.Contains("TxnDate"))
                    {
                        // The literal "<None>" is treated like an empty cell and leaves TxnDate
                        // unset.
                        if (row["TxnDate"].ToString() != "<None>" && row["TxnDate"].ToString() != string.Empty)
                        {
                            strDate = row["TxnDate"].ToString();
                            // The first attempt uses the current culture. Only when it fails is a
                            // strict day/month/four-digit-year pattern tried with the invariant
                            // culture. For example, under a month-first culture a value whose
                            // first number is above 12 fails the first parse and can still match
                            // the second.
                            if (!DateTime.TryParse(strDate, out newDate))
                            {
                                DateTime resDate = new DateTime();
                                bool result1 = false;
                                try
                                {
                                    resDate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                    result1 = true;
                                }
                                catch
                                {
                                    result1 = false;
                                }
                                if (!result1)
                                {
                                    // Every warning in this method follows the same protocol,
                                    // matched on the enum name of the dialog result: Cancel skips
                                    // this row, No abandons the import by returning null, Ignore
                                    // keeps the value, and Abort keeps it and sets isIgnoreAll.
                                    // Any other result leaves the field unset and the row
                                    // continues.
                                    if (!isIgnoreAll)
                                    {
                                        string str = "This TxnDate (" + strDate + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(str, MessageBoxIcon.Warning);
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
                                            // For a date, Ignore stores the unparsed text as typed
                                            // rather than a yyyy-MM-dd value.
                                            DepositEntry.TxnDate = strDate;
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            DepositEntry.TxnDate = strDate;
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll already set, the unparsable text is
                                        // stored without asking.
                                        DepositEntry.TxnDate = strDate;
                                    }
                                }
                                else
                                {
                                    newDate = resDate;
                                    // Normalized to yyyy-MM-dd, the same output form as the
                                    // culture-parsed branch.
                                    DepositEntry.TxnDate = resDate.ToString("yyyy-MM-dd");
                                }
                            }
                            else
                            {
                                // Reached only when TryParse succeeded, so these parses use the
                                // same current culture and succeed as well. The stored value is
                                // normalized to yyyy-MM-dd.
                                newDate = Convert.ToDateTime(strDate);
                                DepositEntry.TxnDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");
                            }
                        }
                    }
                    #endregion

                    #region DepositToAccountRef FullName
                    // Account names longer than 159 characters raise a warning; a name of exactly
                    // 159 passes unchanged.
                    if (dt.Columns.Contains("DepositToAccountRefFullName") && row["DepositToAccountRefFullName"].ToString() != string.Empty)
                    {
                        if (row["DepositToAccountRefFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This DepositToAccountRef full name (" + row["DepositToAccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    // Ignore first builds the reference from the full name and
                                    // then decides below whether to rebuild it shortened.
                                    DepositEntry.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(row["DepositToAccountRefFullName"].ToString());
                                    if (DepositEntry.DepositToAccountRef.FullName == null)
                                    {
                                        DepositEntry.DepositToAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        // When the built reference has a name, Ignore replaces it
                                        // with one holding only the first 159 characters, so a
                                        // 200-character name loses its last 41.
                                        DepositEntry.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(row["DepositToAccountRefFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    // Abort, and every later over-long value while isIgnoreAll is
                                    // set, keeps the full name without truncation.
                                    DepositEntry.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(row["DepositToAccountRefFullName"].ToString());
                                    if (DepositEntry.DepositToAccountRef.FullName == null)
                                    {
                                        DepositEntry.DepositToAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositEntry.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(row["DepositToAccountRefFullName"].ToString());
                                if (DepositEntry.DepositToAccountRef.FullName == null)
                                {
                                    DepositEntry.DepositToAccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            DepositEntry.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(row["DepositToAccountRefFullName"].ToString());
                            if (DepositEntry.DepositToAccountRef.FullName == null)
                            {
                                DepositEntry.DepositToAccountRef.FullName = null;
                            }
                        }
                    }
                    #endregion

                    #region Memo
                    if (dt.Columns.Contains("Memo") && row["Memo"].ToString() != string.Empty)
                    {
                        // The memo limit is 4095 characters. Ignore keeps the first 4095, while
                        // Abort and the isIgnoreAll path keep the full text.
                        if (row["Memo"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Memo ( " + row["Memo"].ToString() + " ) is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    // A 5000-character memo under Ignore keeps characters 0
                                    // through 4094 and drops the remaining 905.
                                    string Str = row["Memo"].ToString().Substring(0, 4095);
                                    DepositEntry.Memo = Str;
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string Str = row["Memo"].ToString();
                                    DepositEntry.Memo = Str;
                                }
                            }
                            else
                            {
                                string Str = row["Memo"].ToString();
                                DepositEntry.Memo = Str;
                            }
                        }
                        else
                        {
                            string Str = row["Memo"].ToString();
                            DepositEntry.Memo = Str;
                        }
                    }
                    #endregion

                    #region CurrencyRef FullName
                    if (dt.Columns.Contains("CurrencyRefFullName") && row["CurrencyRefFullName"].ToString() != string.Empty)
                    {
                        // The currency name limit is 64 characters.
                        if (row["CurrencyRefFullName"].ToString().Length > 64)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Currency full name (" + row["CurrencyRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    DepositEntry.CurrencyRef = new QuickBookEntities.CurrencyRef(row["CurrencyRefFullName"].ToString());
                                    if (DepositEntry.CurrencyRef.FullName == null)
                                    {
                                        // Unlike the other references, a currency reference whose
                                        // FullName comes back null is dropped entirely, leaving
                                        // CurrencyRef null.
                                        DepositEntry.CurrencyRef = null;
                                    }
                                    else
                                    {
                                        // Ignore rebuilds the reference from the first 64
                                        // characters.
                                        DepositEntry.CurrencyRef = new QuickBookEntities.CurrencyRef(row["CurrencyRefFullName"].ToString().Substring(0, 64));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositEntry.CurrencyRef = new QuickBookEntities.CurrencyRef(row["CurrencyRefFullName"].ToString());
                                    if (DepositEntry.CurrencyRef.FullName == null)
                                    {
                                        DepositEntry.CurrencyRef = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositEntry.CurrencyRef = new QuickBookEntities.CurrencyRef(row["CurrencyRefFullName"].ToString());
                                if (DepositEntry.CurrencyRef.FullName == null)
                                {
                                    DepositEntry.CurrencyRef = null;
                                }
                            }
                        }
                        else
                        {
                            DepositEntry.CurrencyRef = new QuickBookEntities.CurrencyRef(row["CurrencyRefFullName"].ToString());
                            if (DepositEntry.CurrencyRef.FullName == null)
                            {
                                DepositEntry.CurrencyRef = null;
                            }
                        }
                    }
                    #endregion

                    #region ExchangeRate
                    // Receives the parsed rate only for validation; the stored value is formatted
                    // from the original text below.
                    decimal outvalue1 = 0.0m;
                    if (dt.Columns.Contains("ExchangeRate") && row["ExchangeRate"].ToString() != string.Empty)
                    {
                        // Parsing uses the current culture. Text that fails goes through the
                        // warning protocol and, if kept, is stored as raw text with no length
                        // check.
                        if (!decimal.TryParse(row["ExchangeRate"].ToString(), out outvalue1))
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This ExchangeRate( " + row["ExchangeRate"].ToString() + " ) is not valid for quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    // Ignore and Abort behave the same here apart from the flag,
                                    // since there is nothing to truncate.
                                    DepositEntry.ExchangeRate = row["ExchangeRate"].ToString();
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositEntry.ExchangeRate = row["ExchangeRate"].ToString();
                                }
                            }
                            else
                            {
                                DepositEntry.ExchangeRate = row["ExchangeRate"].ToString();
                            }
                        }
                        else
                        {
                            // Valid rates are written with at least eight integer digits and
                            // exactly six decimals, so 1.25 becomes 00000001.250000. The decimal
                            // separator follows the current culture.
                            DepositEntry.ExchangeRate = string.Format("{0:00000000.000000}", Convert.ToDouble(row["ExchangeRate"].ToString()));
                        }
                    }
                    #endregion

                    #endregion

                    #region Deposit Line Entry
                    // One line per row. It is attached to the deposit only if at least one of its
                    // fields is set below.
                    DepositLineAdd DepositLineEntry = new DepositLineAdd();

                    #region ClassRef FullName
                    // Class names follow the same 159-character rule as account names.
                    if (dt.Columns.Contains("ClassRefFullName") && row["ClassRefFullName"].ToString() != string.Empty)
                    {
                        if (row["ClassRefFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Class name (" + row["ClassRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    // ClassRef takes an empty string as its first argument and the
                                    // name as its second; the null test checks both its FullName
                                    // and ListID.
                                    DepositLineEntry.ClassRef = new QuickBookEntities.ClassRef(string.Empty, row["ClassRefFullName"].ToString());
                                    if (DepositLineEntry.ClassRef.FullName == null && DepositLineEntry.ClassRef.ListID == null)
                                    {
                                        DepositLineEntry.ClassRef.FullName = null;
                                    }
                                    else
                                    {
                                        DepositLineEntry.ClassRef = new QuickBookEntities.ClassRef(string.Empty, row["ClassRefFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositLineEntry.ClassRef = new QuickBookEntities.ClassRef(string.Empty, row["ClassRefFullName"].ToString());
                                    if (DepositLineEntry.ClassRef.FullName == null && DepositLineEntry.ClassRef.ListID == null)
                                    {
                                        DepositLineEntry.ClassRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositLineEntry.ClassRef = new QuickBookEntities.ClassRef(string.Empty, row["ClassRefFullName"].ToString());
                                if (DepositLineEntry.ClassRef.FullName == null && DepositLineEntry.ClassRef.ListID == null)
                                {
                                    DepositLineEntry.ClassRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            DepositLineEntry.ClassRef = new QuickBookEntities.ClassRef(string.Empty, row["ClassRefFullName"].ToString());
                            if (DepositLineEntry.ClassRef.FullName == null && DepositLineEntry.ClassRef.ListID == null)
                            {
                                DepositLineEntry.ClassRef.FullName = null;
                            }
                        }
                    }
                    #endregion

                    #region CheckNumber
                    if (dt.Columns.Contains("CheckNumber") && row["CheckNumber"].ToString() != string.Empty)
                    {
                        string checkLength = row["CheckNumber"].ToString();
                        // Check numbers over 11 characters raise a warning. Ignore keeps the first
                        // 11, so a 14-character number loses its last 3, while Abort and
                        // isIgnoreAll keep all of it.
                        if (checkLength.Length > 11)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This CheckNumber (" + row["CheckNumber"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    DepositLineEntry.CheckNumber = row["CheckNumber"].ToString().Substring(0, 11);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositLineEntry.CheckNumber = row["CheckNumber"].ToString();
                                }
                            }
                            else
                            {
                                DepositLineEntry.CheckNumber = row["CheckNumber"].ToString();
                            }
                        }
                        else
                        {
                            DepositLineEntry.CheckNumber = row["CheckNumber"].ToString();
                        }

                    }
                    #endregion

                    #region EntityRef FullName
                    if (dt.Columns.Contains("EntityRefFullName") && row["EntityRefFullName"].ToString() != string.Empty)
                    {
                        // Entity names have a 209-character limit, with the same Ignore truncation
                        // and Abort passthrough.
                        if (row["EntityRefFullName"].ToString().Length > 209)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Entity name (" + row["EntityRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    DepositLineEntry.EntityRef = new QuickBookEntities.EntityRef(string.Empty, row["EntityRefFullName"].ToString());
                                    if (DepositLineEntry.EntityRef.FullName == null)
                                    {
                                        DepositLineEntry.EntityRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Truncation to 209 happens only when the first built
                                        // reference has a name.
                                        DepositLineEntry.EntityRef = new QuickBookEntities.EntityRef(string.Empty, row["EntityRefFullName"].ToString().Substring(0, 209));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositLineEntry.EntityRef = new QuickBookEntities.EntityRef(string.Empty, row["EntityRefFullName"].ToString());
                                    if (DepositLineEntry.EntityRef.FullName == null)
                                    {
                                        DepositLineEntry.EntityRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositLineEntry.EntityRef = new QuickBookEntities.EntityRef(string.Empty, row["EntityRefFullName"].ToString());
                                if (DepositLineEntry.EntityRef.FullName == null)
                                {
                                    DepositLineEntry.EntityRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            DepositLineEntry.EntityRef = new QuickBookEntities.EntityRef(string.Empty, row["EntityRefFullName"].ToString());
                            if (DepositLineEntry.EntityRef.FullName == null)
                            {
                                DepositLineEntry.EntityRef.FullName = null;
                            }
                        }
                    }
                    #endregion

                    #region AccountRef FullName
                    if (dt.Columns.Contains("AccountRefFullName") && row["AccountRefFullName"].ToString() != string.Empty)
                    {
                        // Line account names use the 159-character limit and the same choices as
                        // the header account.
                        if (row["AccountRefFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This AccountRef name (" + row["AccountRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    DepositLineEntry.AccountRef = new QuickBookEntities.AccountRef(string.Empty, row["AccountRefFullName"].ToString());
                                    if (DepositLineEntry.AccountRef.FullName == null)
                                    {
                                        DepositLineEntry.AccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        DepositLineEntry.AccountRef = new QuickBookEntities.AccountRef(string.Empty, row["AccountRefFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositLineEntry.AccountRef = new QuickBookEntities.AccountRef(string.Empty, row["AccountRefFullName"].ToString());
                                    if (DepositLineEntry.AccountRef.FullName == null)
                                    {
                                        DepositLineEntry.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositLineEntry.AccountRef = new QuickBookEntities.AccountRef(string.Empty, row["AccountRefFullName"].ToString());
                                if (DepositLineEntry.AccountRef.FullName == null)
                                {
                                    DepositLineEntry.AccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            DepositLineEntry.AccountRef = new QuickBookEntities.AccountRef(string.Empty, row["AccountRefFullName"].ToString());
                            if (DepositLineEntry.AccountRef.FullName == null)
                            {
                                DepositLineEntry.AccountRef.FullName = null;
                            }
                        }
                    }
                    #endregion

                    #region PaymentMethodRef FullName
                    if (dt.Columns.Contains("PaymentMethodRefFullName") && row["PaymentMethodRefFullName"].ToString() != string.Empty)
                    {
                        // The limit here comes from QBLengthConstants.MAXLENGTH_31 rather than a
                        // literal, and Ignore truncates to that same constant.
                        if (row["PaymentMethodRefFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This PaymentMethodRef name (" + row["PaymentMethodRefFullName"].ToString() + ") is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    DepositLineEntry.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(row["PaymentMethodRefFullName"].ToString());
                                    if (DepositLineEntry.PaymentMethodRef.FullName == null)
                                    {
                                        DepositLineEntry.PaymentMethodRef.FullName = null;
                                    }
                                    else
                                    {
                                        DepositLineEntry.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(row["PaymentMethodRefFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    DepositLineEntry.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(row["PaymentMethodRefFullName"].ToString());
                                    if (DepositLineEntry.PaymentMethodRef.FullName == null)
                                    {
                                        DepositLineEntry.PaymentMethodRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                DepositLineEntry.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(row["PaymentMethodRefFullName"].ToString());
                                if (DepositLineEntry.PaymentMethodRef.FullName == null)
                                {
                                    DepositLineEntry.PaymentMethodRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            DepositLineEntry.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(row["PaymentMethodRefFullName"].ToString());
                            if (DepositLineEntry.PaymentMethodRef.FullName == null)
                            {
                                DepositLineEntry.PaymentMethodRef.FullName = null;
                            }
                        }
                    }
                    #endregion

                    #region Amount
                    // Used only to validate the amount text; the stored string is rebuilt from the
                    // text below.
                    decimal outvalue2 = 0.0m;
                    if (dt.Columns.Contains("Amount") && row["Amount"].ToString() != string.Empty)
                    {
                        // An unparsable amount that is kept is stored as the raw cell text,
                        // unformatted.
                        if (!decimal.TryParse(row["Amount"].ToString(), out outvalue2))
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Amount ( " + row["Amount"].ToString() + " ) is not valid for quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str,MessageBoxIcon.Warning);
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
                                    string Str = row["Amount"].ToString();
                                    DepositLineEntry.Amount = Str;
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string Str = row["Amount"].ToString();
                                    DepositLineEntry.Amount = Str;
                                }
                            }
                            else
                            {
                                string Str = row["Amount"].ToString();
                                DepositLineEntry.Amount = Str;
                            }
                        }
                        else
                        {
                            // Valid amounts get at least six integer digits and exactly two
                            // decimals: 12.5 becomes 000012.50 and -3 becomes -000003.00. Wider
                            // integer parts are kept in full, so 1234567.891 becomes 1234567.89.
                            DepositLineEntry.Amount = string.Format("{0:000000.00}", Convert.ToDouble(row["Amount"].ToString()));
                        }
                    }
                    #endregion

                    #region DepositLine Memo
                    if (dt.Columns.Contains("DepositLineMemo") && row["DepositLineMemo"].ToString() != string.Empty)
                    {
                        // The line memo uses the same 4095-character limit as the header memo,
                        // read from its own DepositLineMemo column.
                        if (row["DepositLineMemo"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string str = "This Memo ( " + row["DepositLineMemo"].ToString() + " ) is exceeded maximum length of quickbooks ." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(str, MessageBoxIcon.Warning);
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
                                    string Str = row["DepositLineMemo"].ToString().Substring(0, 4095);
                                    DepositLineEntry.Memo = Str;
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string Str = row["DepositLineMemo"].ToString();
                                    DepositLineEntry.Memo = Str;
                                }
                            }
                            else
                            {
                                string Str = row["DepositLineMemo"].ToString();
                                DepositLineEntry.Memo = Str;
                            }
                        }
                        else
                        {
                            string Str = row["DepositLineMemo"].ToString();
                            DepositLineEntry.Memo = Str;
                        }
                    }
                    #endregion

                    // A row whose line columns are all absent or empty yields a deposit with no
                    // line attached; the deposit itself is still added below.
                    if (DepositLineEntry.AccountRef != null || DepositLineEntry.PaymentMethodRef != null || DepositLineEntry.Memo != null || DepositLineEntry.EntityRef != null || DepositLineEntry.ClassRef != null || DepositLineEntry.Amount != null || DepositLineEntry.CheckNumber != null)
                    {
                        DepositEntry.DepositLineAdd.Add(DepositLineEntry);
                    }
                    #endregion                    
                    // Added whether or not any field was set, so a row with data only in unmapped
                    // columns still produces an empty entry.
                    QBDepositCollection.Add(DepositEntry);
                }
                else return null;
            }

            #region Deleting Logs

            // Runs only after every row is handled; the early returns above skip it. The LOGS
            // setting must be present, because a missing key yields null and StartsWith is then
            // called on it.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value starting with the directory separator is treated as relative to the
            // application's startup folder. Any Program Files segment is then redirected to a
            // shared documents folder, chosen by whether the OS name contains XP; outside XP,
            // ...\Program Files\App\Logs becomes ...\Users\Public\Documents\App\Logs.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else {
                        logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch { }
            }
            // If the resolved folder does not exist, the same Program Files redirection is applied
            // again, which also covers values that did not start with a separator. The folder is
            // then created, and creation errors are not caught.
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
            // GetFiles returns full paths, so the TI_Request test matches anywhere in the path,
            // not only in the file name. Every matching file at the top level of the folder is
            // deleted; subfolders are not searched.
            string[] s = Directory.GetFiles(logDirectory);

            foreach (string file in s)
            {
                if (file.Contains("TI_Request"))
                {
                    File.Delete(file);
                }
            }
            #endregion

            return QBDepositCollection;
        }
        #endregion

        #endregion

    }
}
