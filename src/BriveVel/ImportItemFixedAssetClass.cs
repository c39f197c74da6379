/*
 * Turns the rows of an imported DataTable into a collection of fixed-asset item entries. Each
 * mapped column is checked against a length limit, a number or date format, or a fixed set of flag
 * values before it is copied onto a new entry. Rows are processed on the TransactionImporter
 * form's background worker, which receives progress and can cancel the import. Unless ignore-all
 * is set, each problem value is shown in a warning dialog, and the answer decides whether the
 * field is truncated or kept, the row dropped, or the whole import abandoned with null. After the
 * rows are read, the method resolves the log directory from configuration, creates it when needed
 * and deletes earlier request files before returning the entries.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace BriveVel
{
    /// <summary>
    /// Holds the row-to-entry import for fixed-asset items. Callers can share one object through
    /// GetInstance, so the ignore-all choice lives on that object, but the public constructor also
    /// allows separate instances, each with its own flags.
    /// </summary>
    public class ImportItemFixedAssetClass
    {
        #region private members
        /// <summary>
        /// Backing field for the shared instance. It is created on the first GetInstance call and
        /// then kept for the life of the process.
        /// </summary>
        private static ImportItemFixedAssetClass m_ImportItemFixedAssetClass;
        /// <summary>
        /// When true, any value that fails its check later in the current import is kept in full
        /// without a dialog. An Abort answer sets it, and ImportItemFixedAssetData clears it at the
        /// start of each call, so it never carries over from an earlier import.
        /// </summary>
        public bool isIgnoreAll = false;
        public bool isQuit = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Public, so GetInstance is not the only way to get an object; an instance built here has
        /// its own isIgnoreAll flag, separate from the shared one.
        /// </summary>
        public ImportItemFixedAssetClass()
        {
        }
        #endregion

        #region public Static Functions
        //This function initilizes the class object if the class instance is null.
        public static ImportItemFixedAssetClass GetInstance()
        {
            // Lazy creation: the first call builds the object and every later call returns that
            // same one, so flags set during one import are visible to any other holder of the
            // instance.
            if (m_ImportItemFixedAssetClass == null)
            {
                m_ImportItemFixedAssetClass = new ImportItemFixedAssetClass();
            }
            return m_ImportItemFixedAssetClass;
        }
        #endregion

        #region public Functions
        /// <summary>
        /// Reads every row of dt and returns one entry per accepted row, in table order. It returns
        /// null when the user answers No in any warning dialog or when the background worker has a
        /// cancellation pending. logDirectory is overwritten with the resolved log folder, and the
        /// caller receives that path through the ref parameter. The TransactionImporter form must
        /// be open while this runs, because its worker is looked up through the form.
        /// </summary>
        public ItemFixedAssetQBEntryCollection ImportItemFixedAssetData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // An entry is added here only after every column of its row has been handled; a row
            // dropped by a Cancel answer never reaches it.
            ItemFixedAssetQBEntryCollection coll = new ItemFixedAssetQBEntryCollection();
            /// Set the flag to true if user want to ignore all the errors
            this.isIgnoreAll = false;
            isQuit = false;
            // One-based counter for the progress text. It advances before the empty-row check, so
            // blank rows still count. With three rows the messages read "Validating row 1 of
            // 3...", then "2 of 3...", then "3 of 3...".
            int cnt = 1;
            //Get the reference for the background worker.
            TransactionImporter.TransactionImporter frmTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // If no open form has the name TransactionImporter, the OpenForms lookup yields null
            // and this line throws, so the importer window must be open when the import starts.
            BackgroundWorker processloaderBackGroundWorker = frmTransactionImporter.backgroundWorkerProcessLoader;
            // Verify all the rows in the selected excel are valid before importing.Populate all the values in the obj array
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before any work on that row. When it is
                // pending, the else branch returns null at once, so no partial collection is
                // returned and the log clean-up at the end does not run.
                if (!processloaderBackGroundWorker.CancellationPending)
                {
                    // Pauses 100 milliseconds on every row, including rows later skipped as blank,
                    // so a 50-row table spends at least 5 seconds in these waits alone.
                    System.Threading.Thread.Sleep(100);
                    // The percentage reported is always 0; the row position is passed separately
                    // through the ValidateRowCount string set on the next line.
                    processloaderBackGroundWorker.ReportProgress(0);
                    // The total comes from dt.Rows.Count, so blank rows are counted in both the
                    // position and the total shown to the user.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + (cnt++) + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // Counts the null cells across all columns. isnull is reset to false until
                        // the count reaches the column total, so it can stay true after the last
                        // column only if every cell was null. With three columns that are all
                        // DBNull, the count goes 1, 2, 3 and isnull ends true. If any cell holds a
                        // value, the row is processed. A table with no columns never enters the
                        // loop, so its rows are never treated as empty.
                        int isEmptyRow = 0;
                        bool isnull = false;
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            isnull = dr.IsNull(dt.Columns[i]);
                            if (isnull)
                            {
                                isEmptyRow++;
                                if (isEmptyRow != dt.Columns.Count)
                                    isnull = false;
                            }
                        }
                        // A fully empty row is skipped with no entry and no dialog, and the next
                        // row starts with its own sleep and progress report.
                        if (isnull && isEmptyRow == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        // Any exception thrown during the empty-row check is swallowed, and the
                        // row goes on to normal field processing.
                        ;
                    }
                    // res and PaymentDate are reused by the three date columns. PaymentDate holds
                    // the text of whichever date column is being handled at the moment, so each
                    // date block overwrites the previous one's text after that value has been
                    // stored.
                    DateTime res = new DateTime();
                    string PaymentDate = string.Empty;
                    // A new entry is built for every row. A property whose column is missing from
                    // the table, holds empty text, or is left unset by an unrecognised dialog
                    // answer stays at the entry's default.
                    ItemFixedAssetQBEntry newEntry = new ItemFixedAssetQBEntry();

                    #region Assign Values to transaction object

                    //Name
                    if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                    {
                        // Name may have at most QBLengthConstants.MAXLENGTH_31 characters. For a
                        // longer name the dialog answer decides the outcome: Cancel drops the
                        // whole row, No ends the import with null, Ignore keeps the first
                        // MAXLENGTH_31 characters, and Abort keeps the full text and switches off
                        // later dialogs. Any other answer leaves Name unset and the row continues.
                        // Every checked field below follows this same four-answer pattern.
                        if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                // The dialog result is compared by its enum name as a string. Only
                                // Cancel, No, Ignore and Abort are recognised here and in every
                                // later field.
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    // continue skips the rest of this row, including coll.Add, so
                                    // any values already copied onto newEntry are discarded with
                                    // it.
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    // Returning null discards every entry collected from earlier
                                    // rows, and the log-directory step at the end does not run.
                                    return null;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // Truncation keeps the leading characters: a name longer than
                                    // the limit keeps its first MAXLENGTH_31 characters and loses
                                    // the rest.
                                    newEntry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // From here on in this call, any field that fails its check is
                                    // stored in full, and no further dialog is shown.
                                    this.isIgnoreAll = true;
                                    newEntry.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                // This branch runs only after an earlier Abort set ignore-all, so
                                // the over-long name is stored untruncated.
                                newEntry.Name = dr["Name"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.Name = dr["Name"].ToString();
                        }
                    }
                    //IsActive
                    if (dt.Columns.Contains("IsActive"))
                    {
                        // The literal <None> and empty text both leave IsActive unset. Integers
                        // map by sign: 1 or 42 become "true", while 0 or -3 become "false". Any
                        // other text must be true or false in some casing, and is stored
                        // lowercased, so TRUE becomes "true".
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int result1 = 0;
                            if (Int32.TryParse(dr["IsActive"].ToString(), out result1))
                            {
                                // TryParse has already succeeded on the same text, so
                                // Convert.ToInt32 reads it again without failing.
                                newEntry.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidValue = string.Empty;

                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    newEntry.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    newEntry.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    // Any other text, for example yes, is marked invalid, which
                                    // leads to the dialog below.
                                    invalidValue = "invalid";
                                }
                                if (invalidValue != string.Empty)
                                {
                                    if (!this.isIgnoreAll)
                                    {
                                        string strMessage = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                            // On Ignore the invalid text is stored exactly as
                                            // entered, in its original casing, unlike the accepted
                                            // true and false values, which are lowercased.
                                            newEntry.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            this.isIgnoreAll = true;
                                            newEntry.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With ignore-all already on, the invalid text is stored
                                        // as entered and no dialog is shown.
                                        newEntry.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }

                    //AcquiredAs
                    if (dt.Columns.Contains("AcquiredAs") && dr["AcquiredAs"].ToString() != string.Empty)
                    {
                        try
                        {
                            // Enum.Parse with ignoreCase set to true matches a member name
                            // regardless of case, and Convert.ToString writes back the member's
                            // declared spelling. The stored text therefore follows the enum's
                            // casing rather than the cell's.
                            newEntry.AcquiredAs = Convert.ToString((AcquiredAs)Enum.Parse(typeof(AcquiredAs), dr["AcquiredAs"].ToString(), true));
                        }
                        catch
                        {
                            // Text that matches no member is stored unchanged and no dialog is
                            // shown, unlike the other checked columns, which prompt the user.
                            newEntry.AcquiredAs = dr["AcquiredAs"].ToString();
                        }
                    }
                    //PurchaseDesc
                    if (dt.Columns.Contains("PurchaseDesc") && dr["PurchaseDesc"].ToString() != string.Empty)
                    {
                        // PurchaseDesc allows 50 characters. A 60-character description keeps its
                        // first 50 characters on Ignore, and is stored whole after Abort or once
                        // ignore-all is on.
                        if (dr["PurchaseDesc"].ToString().Length > 50)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This PurchaseDesc (" + dr["PurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.PurchaseDesc = dr["PurchaseDesc"].ToString().Substring(0, 50);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.PurchaseDesc = dr["PurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.PurchaseDesc = dr["PurchaseDesc"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.PurchaseDesc = dr["PurchaseDesc"].ToString();
                        }
                    }
                    //PurchaseDate
                    if (dt.Columns.Contains("PurchaseDate") && dr["PurchaseDate"].ToString() != string.Empty)
                    {
                        // The cell text is first parsed with the current culture's rules; the
                        // invariant dd/MM/yyyy pattern is tried only if that first parse fails.
                        PaymentDate = dr["PurchaseDate"].ToString();
                        if (!DateTime.TryParse(PaymentDate, out res))
                        {
                            DateTime temp1 = new DateTime();
                            // The return value of TryParseExact is not kept. A failed parse leaves
                            // temp1 at default(DateTime), which the next line tests for.
                            DateTime.TryParseExact(PaymentDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out temp1);
                            // Failure is detected by comparing with new DateTime(), so text that
                            // parses exactly to DateTime.MinValue is also treated as invalid and
                            // goes to the dialog.
                            if (temp1 == new DateTime())
                            {
                                if (!this.isIgnoreAll)
                                {
                                    // A date that fails both parses is shown to the user. On
                                    // Ignore or Abort the original text is stored unconverted, not
                                    // in the yyyy-MM-dd form used for valid dates.
                                    string strMessage = "This PurchaseDate (" + PaymentDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                        newEntry.PurchaseDate = PaymentDate;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        this.isIgnoreAll = true;
                                        newEntry.PurchaseDate = PaymentDate;
                                    }
                                }
                                else
                                {
                                    newEntry.PurchaseDate = PaymentDate;
                                }
                            }
                            else
                            {
                                res = temp1;
                                // Under a culture that reads dates month-first, a day-first value
                                // with a day above 12 fails the first parse and succeeds here. It
                                // is stored in yyyy-MM-dd form, so the day and month end up in
                                // year-month-day order.
                                newEntry.PurchaseDate = temp1.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            res = System.Convert.ToDateTime(PaymentDate);
                            // The culture parse has already succeeded, so both conversions read
                            // the same text the same way. The stored form is always yyyy-MM-dd,
                            // whatever separators or order the cell used.
                            newEntry.PurchaseDate = DateTime.Parse(PaymentDate).ToString("yyyy-MM-dd");
                        }
                    }

                    //PurchaseCost
                    if (dt.Columns.Contains("PurchaseCost") && dr["PurchaseCost"].ToString() != string.Empty)
                    {
                        // A cost that decimal.TryParse accepts is reformatted below with at least
                        // eight integer digits and exactly two decimals.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["PurchaseCost"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                // Text that is not a number, such as a value with letters in it,
                                // leads to this dialog. On Ignore or Abort it is stored exactly as
                                // written, without the zero-padded format.
                                string strMessage = "This Purchase Cost ( " + dr["PurchaseCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    newEntry.PurchaseCost = dr["PurchaseCost"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.PurchaseCost = dr["PurchaseCost"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.PurchaseCost = dr["PurchaseCost"].ToString();
                            }
                        }
                        else
                        {
                            // The zero placeholders pad and round: 1234.5 becomes 00001234.50, and
                            // 7.456 becomes 00000007.46. Digits beyond eight are kept, so
                            // 123456789 becomes 123456789.00.
                            newEntry.PurchaseCost = string.Format("{0:00000000.00}", Convert.ToDouble(dr["PurchaseCost"].ToString()));
                        }
                    }


                    //VendorOrPayeeName
                    if (dt.Columns.Contains("VendorOrPayeeName") && dr["VendorOrPayeeName"].ToString() != string.Empty)
                    {
                        // VendorOrPayeeName allows 50 characters. On Ignore, a longer name keeps
                        // its first 50 characters.
                        if (dr["VendorOrPayeeName"].ToString().Length > 50)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This VendorOrPayeeName (" + dr["VendorOrPayeeName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.VendorOrPayeeName = dr["VendorOrPayeeName"].ToString().Substring(0, 50);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.VendorOrPayeeName = dr["VendorOrPayeeName"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.VendorOrPayeeName = dr["VendorOrPayeeName"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.VendorOrPayeeName = dr["VendorOrPayeeName"].ToString();
                        }
                    }

                    //AssetAccountFullName
                    if (dt.Columns.Contains("AssetAccountFullName") && dr["AssetAccountFullName"].ToString() != string.Empty)
                    {
                        // The asset account is stored as an AssetAccountRef built from the full
                        // name, with a limit of 159 characters. Shorter names are wrapped
                        // unchanged.
                        if (dr["AssetAccountFullName"].ToString().Length > 159)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This AssetAccount FullName (" + dr["AssetAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    // On Ignore, a reference is first built from the full text.
                                    // When its FullName comes back non-null, that reference is
                                    // replaced by one built from the first 159 characters.
                                    newEntry.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                    if (newEntry.AssetAccountRef.FullName == null)
                                    {
                                        newEntry.AssetAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        newEntry.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    // After Abort, the reference is built from the whole name,
                                    // however long it is.
                                    newEntry.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                    if (newEntry.AssetAccountRef.FullName == null)
                                    {
                                        newEntry.AssetAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                newEntry.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                if (newEntry.AssetAccountRef.FullName == null)
                                {
                                    newEntry.AssetAccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            // Names within the limit go straight into a new reference, with no
                            // dialog.
                            newEntry.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                            if (newEntry.AssetAccountRef.FullName == null)
                            {
                                newEntry.AssetAccountRef.FullName = null;
                            }
                        }
                    }
                    //FixedAssetSalesInfo
                    QuickBookEntities.FixedAssetSalesInfo FixedAssetSalesInfoValues = new QuickBookEntities.FixedAssetSalesInfo();

                    //FixedAssetSalesInfoSalesDesc
                    if (dt.Columns.Contains("FixedAssetSalesInfoSalesDesc") && dr["FixedAssetSalesInfoSalesDesc"].ToString() != string.Empty)
                    {
                        // SalesDesc, SalesDate, SalesPrice and SalesExpense are gathered on the
                        // one sales-info object created just above. SalesDesc allows 50
                        // characters, and on Ignore keeps the first 50.
                        if (dr["FixedAssetSalesInfoSalesDesc"].ToString().Length > 50)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This FixedAssetSalesInfo SalesDesc (" + dr["FixedAssetSalesInfoSalesDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    FixedAssetSalesInfoValues.SalesDesc = dr["FixedAssetSalesInfoSalesDesc"].ToString().Substring(0, 50);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    FixedAssetSalesInfoValues.SalesDesc = dr["FixedAssetSalesInfoSalesDesc"].ToString();
                                }
                            }
                            else
                            {
                                FixedAssetSalesInfoValues.SalesDesc = dr["FixedAssetSalesInfoSalesDesc"].ToString();
                            }
                        }
                        else
                        {
                            FixedAssetSalesInfoValues.SalesDesc = dr["FixedAssetSalesInfoSalesDesc"].ToString();
                        }

                    }
                    //FixedAssetSalesInfoSalesDate
                    if (dt.Columns.Contains("FixedAssetSalesInfoSalesDate") && dr["FixedAssetSalesInfoSalesDate"].ToString() != string.Empty)
                    {
                        // The sales date uses the same two-step parse as PurchaseDate, first with
                        // the current culture and then with dd/MM/yyyy. It overwrites PaymentDate,
                        // whose purchase-date text has already been stored.
                        PaymentDate = dr["FixedAssetSalesInfoSalesDate"].ToString();
                        if (!DateTime.TryParse(PaymentDate, out res))
                        {
                            DateTime temp = new DateTime();
                            // As with the purchase date, the parse result is judged only by
                            // whether temp is still default(DateTime).
                            DateTime.TryParseExact(PaymentDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out temp);
                            if (temp == new DateTime())
                            {
                                if (!this.isIgnoreAll)
                                {
                                    string strMessage = "This FixedAssetSalesInfo SalesDate (" + PaymentDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                        FixedAssetSalesInfoValues.SalesDate = PaymentDate;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        this.isIgnoreAll = true;
                                        FixedAssetSalesInfoValues.SalesDate = PaymentDate;
                                    }
                                }
                                else
                                {
                                    FixedAssetSalesInfoValues.SalesDate = PaymentDate;
                                }
                            }
                            else
                            {
                                res = temp;
                                // A value read by the dd/MM/yyyy pattern is stored as yyyy-MM-dd
                                // on the sales-info object, not on the entry itself.
                                FixedAssetSalesInfoValues.SalesDate = temp.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            res = System.Convert.ToDateTime(PaymentDate);
                            FixedAssetSalesInfoValues.SalesDate = DateTime.Parse(PaymentDate).ToString("yyyy-MM-dd");
                        }
                    }
                    //FixedAssetSalesInfoSalesPrice
                    if (dt.Columns.Contains("FixedAssetSalesInfoSalesPrice") && dr["FixedAssetSalesInfoSalesPrice"].ToString() != string.Empty)
                    {
                        // SalesPrice uses the same two-decimal, eight-digit padding as
                        // PurchaseCost, so 250 becomes 00000250.00.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["FixedAssetSalesInfoSalesPrice"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This FixedAssetSalesInfo SalesPrice ( " + dr["FixedAssetSalesInfoSalesPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Text that fails the decimal check is kept as entered on
                                    // Ignore, with no padding.
                                    FixedAssetSalesInfoValues.SalesPrice = dr["FixedAssetSalesInfoSalesPrice"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    FixedAssetSalesInfoValues.SalesPrice = dr["FixedAssetSalesInfoSalesPrice"].ToString();
                                }
                            }
                            else
                            {
                                FixedAssetSalesInfoValues.SalesPrice = dr["FixedAssetSalesInfoSalesPrice"].ToString();
                            }
                        }
                        else
                        {
                            FixedAssetSalesInfoValues.SalesPrice = string.Format("{0:00000000.00}", Convert.ToDouble(dr["FixedAssetSalesInfoSalesPrice"].ToString()));
                        }
                    }
                    //FixedAssetSalesInfoSalesExpense
                    if (dt.Columns.Contains("FixedAssetSalesInfoSalesExpense") && dr["FixedAssetSalesInfoSalesExpense"].ToString() != string.Empty)
                    {
                        // SalesExpense is checked the same way, but valid values get six decimal
                        // places instead of two.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["FixedAssetSalesInfoSalesExpense"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This FixedAssetSalesInfo SalesExpense ( " + dr["FixedAssetSalesInfoSalesExpense"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    FixedAssetSalesInfoValues.SalesExpense = dr["FixedAssetSalesInfoSalesExpense"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    FixedAssetSalesInfoValues.SalesExpense = dr["FixedAssetSalesInfoSalesExpense"].ToString();
                                }
                            }
                            else
                            {
                                FixedAssetSalesInfoValues.SalesExpense = dr["FixedAssetSalesInfoSalesExpense"].ToString();
                            }
                        }
                        else
                        {
                            // Six-decimal format: 12.5 becomes 00000012.500000, and 0.1234567
                            // rounds to 00000000.123457.
                            FixedAssetSalesInfoValues.SalesExpense = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["FixedAssetSalesInfoSalesExpense"].ToString()));
                        }
                    }

                    // add itemfixedasset FixedAssetSalesInfo items
                    if ((FixedAssetSalesInfoValues.SalesDate != null) || (FixedAssetSalesInfoValues.SalesDesc != null) || (FixedAssetSalesInfoValues.SalesExpense != null) || (FixedAssetSalesInfoValues.SalesPrice != null))
                    {
                        // The sales-info object is attached only when at least one of its four
                        // fields is non-null. A row that fills none of these columns therefore
                        // adds nothing to FixedAssetSalesInfo.
                        newEntry.FixedAssetSalesInfo.Add(FixedAssetSalesInfoValues);
                    }
                    //AssetDesc
                    if (dt.Columns.Contains("AssetDesc") && dr["AssetDesc"].ToString() != string.Empty)
                    {
                        // AssetDesc allows 50 characters; on Ignore, an over-long description
                        // keeps its first 50 characters.
                        if (dr["AssetDesc"].ToString().Length > 50)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This AssetDesc (" + dr["AssetDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.AssetDesc = dr["AssetDesc"].ToString().Substring(0, 50);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.AssetDesc = dr["AssetDesc"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.AssetDesc = dr["AssetDesc"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.AssetDesc = dr["AssetDesc"].ToString();
                        }
                    }
                    //Location
                    if (dt.Columns.Contains("Location") && dr["Location"].ToString() != string.Empty)
                    {
                        // Location also allows 50 characters and follows the same four-answer
                        // handling as the description fields.
                        if (dr["Location"].ToString().Length > 50)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This Location (" + dr["Location"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.Location = dr["Location"].ToString().Substring(0, 50);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.Location = dr["Location"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.Location = dr["Location"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.Location = dr["Location"].ToString();
                        }
                    }
                    //PONumber
                    if (dt.Columns.Contains("PONumber") && dr["PONumber"].ToString() != string.Empty)
                    {
                        // PONumber allows 30 characters, so a 35-character purchase order number
                        // keeps its first 30 characters on Ignore.
                        if (dr["PONumber"].ToString().Length > 30)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This PONumber (" + dr["PONumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.PONumber = dr["PONumber"].ToString().Substring(0, 30);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.PONumber = dr["PONumber"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.PONumber = dr["PONumber"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.PONumber = dr["PONumber"].ToString();
                        }
                    }
                    //SerialNumber
                    if (dt.Columns.Contains("SerialNumber") && dr["SerialNumber"].ToString() != string.Empty)
                    {
                        // SerialNumber allows 30 characters and is otherwise handled like
                        // PONumber.
                        if (dr["SerialNumber"].ToString().Length > 30)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This SerialNumber (" + dr["SerialNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.SerialNumber = dr["SerialNumber"].ToString().Substring(0, 30);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.SerialNumber = dr["SerialNumber"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.SerialNumber = dr["SerialNumber"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.SerialNumber = dr["SerialNumber"].ToString();
                        }
                    }

                    //WarrantyExpDate
                    if (dt.Columns.Contains("WarrantyExpDate") && dr["WarrantyExpDate"].ToString() != string.Empty)
                    {
                        // The warranty expiry date goes through the same culture parse, then the
                        // dd/MM/yyyy fallback, then the dialog, as the other two dates.
                        PaymentDate = dr["WarrantyExpDate"].ToString();
                        if (!DateTime.TryParse(PaymentDate, out res))
                        {
                            DateTime temp = new DateTime();
                            DateTime.TryParseExact(PaymentDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out temp);
                            if (temp == new DateTime())
                            {
                                if (!this.isIgnoreAll)
                                {
                                    string strMessage = "This WarrantyExp Date (" + PaymentDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                        newEntry.WarrantyExpDate = PaymentDate;
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        this.isIgnoreAll = true;
                                        newEntry.WarrantyExpDate = PaymentDate;
                                    }
                                }
                                else
                                {
                                    newEntry.WarrantyExpDate = PaymentDate;
                                }
                            }
                            else
                            {
                                res = temp;
                                // A day-first value that only the exact pattern could read is
                                // stored in yyyy-MM-dd form.
                                newEntry.WarrantyExpDate = temp.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            res = System.Convert.ToDateTime(PaymentDate);
                            newEntry.WarrantyExpDate = DateTime.Parse(PaymentDate).ToString("yyyy-MM-dd");
                        }
                    }
                    //Notes
                    if (dt.Columns.Contains("Notes") && dr["Notes"].ToString() != string.Empty)
                    {
                        // Notes allows 4095 characters, so a 5000-character note keeps its first
                        // 4095 characters on Ignore. The warning text includes the whole note,
                        // however long.
                        if (dr["Notes"].ToString().Length > 4095)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This Notes (" + dr["Notes"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.Notes = dr["Notes"].ToString().Substring(0, 4095);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.Notes = dr["Notes"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.Notes = dr["Notes"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.Notes = dr["Notes"].ToString();
                        }
                    }
                    //AssetNumber
                    if (dt.Columns.Contains("AssetNumber") && dr["AssetNumber"].ToString() != string.Empty)
                    {
                        // AssetNumber allows only 10 characters; on Ignore, a 12-character asset
                        // number keeps its first 10 characters.
                        if (dr["AssetNumber"].ToString().Length > 10)
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This AssetNumber (" + dr["AssetNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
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
                                    newEntry.AssetNumber = dr["AssetNumber"].ToString().Substring(0, 10);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.AssetNumber = dr["AssetNumber"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.AssetNumber = dr["AssetNumber"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.AssetNumber = dr["AssetNumber"].ToString();
                        }
                    }

                    //CostBasis
                    if (dt.Columns.Contains("CostBasis") && dr["CostBasis"].ToString() != string.Empty)
                    {
                        // CostBasis is checked like the other money columns, but valid values get
                        // six decimals, so 1500 becomes 00001500.000000.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["CostBasis"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This CostBasis ( " + dr["CostBasis"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Text that fails the decimal check is stored as entered on
                                    // Ignore.
                                    newEntry.CostBasis = dr["CostBasis"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.CostBasis = dr["CostBasis"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.CostBasis = dr["CostBasis"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.CostBasis = string.Format("{0:00000000.000000}", Convert.ToDouble(dr["CostBasis"].ToString()));
                        }
                    }
                    //YearEndAccumulatedDepreciation
                    if (dt.Columns.Contains("YearEndAccumulatedDepreciation") && dr["YearEndAccumulatedDepreciation"].ToString() != string.Empty)
                    {
                        // YearEndAccumulatedDepreciation uses two decimals, so 812.3 becomes
                        // 00000812.30.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["YearEndAccumulatedDepreciation"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This YearEndAccumulatedDepreciation ( " + dr["YearEndAccumulatedDepreciation"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    newEntry.YearEndAccumulatedDepreciation = dr["YearEndAccumulatedDepreciation"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.YearEndAccumulatedDepreciation = dr["YearEndAccumulatedDepreciation"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.YearEndAccumulatedDepreciation = dr["YearEndAccumulatedDepreciation"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.YearEndAccumulatedDepreciation = string.Format("{0:00000000.00}", Convert.ToDouble(dr["YearEndAccumulatedDepreciation"].ToString()));
                        }
                    }
                    //YearEndBookValue
                    if (dt.Columns.Contains("YearEndBookValue") && dr["YearEndBookValue"].ToString() != string.Empty)
                    {
                        // YearEndBookValue uses the same two-decimal padding, so 99.999 rounds to
                        // 00000100.00.
                        decimal result = 0;
                        if (!decimal.TryParse(dr["YearEndBookValue"].ToString(), out result))
                        {
                            if (!this.isIgnoreAll)
                            {
                                string strMessage = "This YearEndBook Value ( " + dr["YearEndBookValue"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                DialogResult result1 = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    newEntry.YearEndBookValue = dr["YearEndBookValue"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    this.isIgnoreAll = true;
                                    newEntry.YearEndBookValue = dr["YearEndBookValue"].ToString();
                                }
                            }
                            else
                            {
                                newEntry.YearEndBookValue = dr["YearEndBookValue"].ToString();
                            }
                        }
                        else
                        {
                            newEntry.YearEndBookValue = string.Format("{0:00000000.00}", Convert.ToDouble(dr["YearEndBookValue"].ToString()));
                        }
                    }

                    // Reached only when no dialog answer dropped the row or ended the import.
                    // Entries keep the order of their rows in dt.
                    coll.Add(newEntry);

                    #endregion
                }
                else
                {
                    // A pending cancellation returns null before the log-directory step, so
                    // earlier request files stay in place.
                    return null;
                }
            }

            //Delete the request files from the log directory.
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
            // A LOGS value beginning with the directory separator is treated as relative to the
            // application's startup folder. The LOGS setting must exist: AppSettings.Get returns
            // null for a missing key, and StartsWith would then throw.
            if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;

                try
                {
                    // A path under Program Files is redirected to the shared public documents
                    // folder, using the older layout when OSName contains XP. A path that does not
                    // contain Program Files is left as it is.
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
                    // A failure while reading OSName is swallowed, and the path stays as built
                    // from the startup folder.
                    ;
                }
            }


            // The same redirection runs again when the folder does not exist, which also covers
            // LOGS values that were not relative. On a path already redirected above, Replace
            // finds nothing and changes nothing.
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
                    ;
                }
                // CreateDirectory also creates any missing parent folders, so the later GetFiles
                // call has an existing directory to list.
                Directory.CreateDirectory(logDirectory);
            }
            // Only files directly inside the folder are listed; subfolders are not searched.
            string[] filePaths = Directory.GetFiles(logDirectory);
            foreach (string temp in filePaths)
            {
                // The match is case-sensitive and is checked against the whole path, not only the
                // file name, so every listed file whose path contains TI_Request is deleted.
                if (temp.Contains("TI_Request"))
                {
                    File.Delete(temp);
                }
            }

            // The collection can be empty when every row was blank or dropped by Cancel; null
            // comes only from the early returns above.
            return coll;
        }
        #endregion
    }

}
