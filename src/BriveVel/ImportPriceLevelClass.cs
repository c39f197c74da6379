/*
 * Turns the rows of an imported DataTable into a PriceLevelCollection of price-level add entries,
 * then makes sure each item named in the rows exists in QuickBooks before returning the
 * collection. ImportPriceLevelData runs two passes over the same rows. The first checks each
 * field, asks the user through message boxes what to do with bad values, and groups item lines
 * under entries by Name. The second sends qbXML item queries and, for levels the query reports
 * with Error or Warn, item add requests built from DefaultAccountSettings. Both passes poll the
 * importer form's background worker for cancellation, and the method ends by preparing the log
 * folder and deleting request logs.
 */
using System;

using BriveVel;
using TransactionImporter;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using QuickBookEntities;
using System.Xml;
using System.ComponentModel;



namespace BriveVel
{
    /// <summary>
    /// Holds the isIgnoreAll choice that the import prompts share across rows, and exposes a lazily
    /// created shared instance through GetInstance. The constructor is public as well, so callers
    /// can also make separate instances, each with its own isIgnoreAll flag.
    /// </summary>
    public class ImportPriceLevelClass
    {
        #region Member variables

        /// <summary>
        /// Backing field for GetInstance; it stays null until the first GetInstance call creates
        /// the shared object.
        /// </summary>
        private static ImportPriceLevelClass m_ImportPriceLevelClass;
        /// <summary>
        /// Becomes true when the user answers Abort on any validation prompt. While it is true,
        /// later prompts in the same run are not shown and the failing value is kept as written.
        /// ImportPriceLevelData resets it to false on entry, so the choice lasts for one import
        /// only, though as a public field it can be read or changed from outside between calls.
        /// </summary>
        public bool isIgnoreAll;

        #endregion

        #region Constructor
        /// <summary>
        /// Does no setup; isIgnoreAll starts out false as a default bool field.
        /// </summary>
        public ImportPriceLevelClass()
        {
        }
        #endregion

        #region GetInstance
        /// <summary>
        /// Returns the shared instance, creating it on the first call. Every later call returns
        /// that same object, so all callers going through GetInstance see and change one
        /// isIgnoreAll flag.
        /// </summary>
        public static ImportPriceLevelClass GetInstance()
        {
            if (m_ImportPriceLevelClass == null)
            {
                m_ImportPriceLevelClass = new ImportPriceLevelClass();
            }
            return m_ImportPriceLevelClass;
        }
        #endregion

        /// <summary>
        /// Builds and returns the price-level collection for dt, or returns null when the user
        /// answers No on any prompt or the background worker is cancelled in either pass.
        /// logDirectory is overwritten with the resolved log folder only when the method reaches
        /// its end; on a null return it keeps the value the caller passed in. defaultSettings is
        /// read only in the second pass, where it decides the item type, tax code and accounts of
        /// items that are created.
        /// </summary>
        public PriceLevelCollection ImportPriceLevelData(System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            PriceLevelCollection priceLevelCollections = new PriceLevelCollection();
            // Reset here so that an Abort answered during an earlier import does not silence the
            // prompts of this one.
            isIgnoreAll = false;
            // One-based counter for the progress text. It is advanced for every row before the
            // blank-row check, so blank rows that are skipped still use up a number.
            int rowcount = 1;
            // Precondition: the form registered under the name TransactionImporter must be open,
            // because its backgroundWorkerProcessLoader supplies both progress reporting and the
            // cancellation flag polled for every row in both passes. If no form with that name is
            // open, con is null and the next line throws.
            TransactionImporter.TransactionImporter con = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = con.backgroundWorkerProcessLoader;
            // First pass, validation and grouping. Each non-blank row either starts a new
            // PriceLevelAddEntry or adds one PriceLevelPerItem line to an entry that an earlier
            // row already put into the collection.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Checked once per row. A pending cancel makes the whole method return null rather
                // than a partly built collection.
                if (!bgWorker.CancellationPending)
                {
                    // Pauses 100 milliseconds per row, so a table of 50 rows spends at least five
                    // seconds in this pass alone, before any prompt time.
                    System.Threading.Thread.Sleep(100);
                    // ReportProgress needs the worker's WorkerReportsProgress property set to
                    // true; otherwise BackgroundWorker throws InvalidOperationException. Only the
                    // percentage 0 is sent; the visible progress is the ValidateRowCount text set
                    // next.
                    bgWorker.ReportProgress(0);
                    // Example: on a table of 5 rows the first row shows "Validating row 1 of 5..."
                    // and rowcount becomes 2 for the next row.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowcount++ + " of " + dt.Rows.Count + "...";

                    // Detects rows in which every column holds DBNull. Any exception raised by the
                    // check is swallowed by the empty catch, and the row then goes on to normal
                    // processing.
                    try
                    {
                        int JournalBlankCounter = 0;
                        bool isJournalBlank = false;
                        // isJournalBlank ends true only when the last column is null and the
                        // running count of null columns has reached the column count. Example with
                        // three columns all null: after the first the count is 1 and the flag is
                        // reset to false, after the second 2 and false, after the third 3 and
                        // true. If any column holds a value the count never reaches 3. Only DBNull
                        // counts here, so a row made of empty strings is not treated as blank.
                        for (int l = 0; l < dt.Columns.Count; l++)
                        {
                            isJournalBlank = dr.IsNull(dt.Columns[l]);
                            if (isJournalBlank == true)
                            {
                                JournalBlankCounter++;
                                if (JournalBlankCounter != dt.Columns.Count)
                                {
                                    isJournalBlank = false;
                                }
                            }
                        }

                        // Blank rows are dropped before any lookup or prompt, so they add nothing
                        // to the collection and show no message.
                        if (isJournalBlank == true && JournalBlankCounter == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch { }
                    // With a Name column present, rows that share a Name are gathered into one
                    // entry; without it, the else branch further down makes a separate entry for
                    // every row.
                    if (dt.Columns.Contains("Name"))
                    {
                        PriceLevelAddEntry entry = new PriceLevelAddEntry();
                        // The lookup uses the Name text as it stands, empty included. When it
                        // returns an entry, only this row's item fields are read and added to that
                        // entry; its Name length and its CurrencyRefFullName are not checked or
                        // used.
                        entry = priceLevelCollections.FindPriceLevelEntry(dr["Name"].ToString());
                        // No matching entry: a new one is built from this row and placed in the
                        // collection only at the end of this branch, after every prompt has been
                        // passed.
                        if (entry == null)
                        {
                            entry = new PriceLevelAddEntry();
                            // An empty Name leaves entry.Name unset, yet the entry is still built
                            // and added.
                            if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                            {
                                string name = dr["Name"].ToString();

                                // Names longer than QBLengthConstants.MAXLENGTH_31 lead to a
                                // prompt unless isIgnoreAll is already set; shorter names are
                                // taken as they are.
                                if (name.Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        String strName = "This Name is exceeded maximum length of quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        // The answer decides the row. Cancel skips the whole row,
                                        // since the new entry has not been added yet; No abandons
                                        // the import and returns null; Ignore keeps the name cut
                                        // to its first MAXLENGTH_31 characters; Abort keeps the
                                        // full name and sets isIgnoreAll. Any other result leaves
                                        // entry.Name unset and the row carries on.
                                        DialogResult dlgName = CommonUtilities.ShowMessage(strName, MessageBoxIcon.Exclamation);
                                        // The DialogResult is compared through its enum name, so
                                        // the string "Cancel" matches DialogResult.Cancel; the
                                        // other branches work the same way.
                                        if (Convert.ToString(dlgName) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgName) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgName) == "Ignore")
                                        {
                                            // Substring cannot run past the end here, because the
                                            // length check above guarantees the name is longer
                                            // than the cut length.
                                            entry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                        }
                                        // This is a separate if rather than another else if, but
                                        // dlgName holds one value, so at most one of these
                                        // branches runs for a given answer.
                                        if (Convert.ToString(dlgName) == "Abort")
                                        {
                                            // From here on every failing field in this row and all
                                            // later rows is accepted unchanged, with no prompt
                                            // shown.
                                            isIgnoreAll = true;
                                            entry.Name = dr["Name"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll already set, the over-long name is kept
                                        // in full rather than cut.
                                        entry.Name = dr["Name"].ToString(); ;
                                    }
                                }
                                else
                                {
                                    entry.Name = dr["Name"].ToString();
                                }
                            }

                            // One line per row: the four item fields below are gathered into a
                            // single PriceLevelPerItem, which is attached to the entry only if at
                            // least one of them was set.
                            PriceLevelPerItem LevelPerItem = new PriceLevelPerItem();
                            // ItemRefFullName is stored as written. Whether the item exists in
                            // QuickBooks is checked later, in the second pass, not here.
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                LevelPerItem.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                if (LevelPerItem.ItemRef.FullName == null)
                                    LevelPerItem.ItemRef.FullName = null;
                            }
                            // CustomPrice is tested with decimal.TryParse under the current
                            // culture. Text that parses is reformatted below; text that does not
                            // goes to a prompt.
                            if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty )
                            {
                                decimal outValue;
                                if (!decimal.TryParse(dr["CustomPrice"].ToString(), out outValue))
                                {
                                    // The answers work as for Name, except that Ignore and Abort
                                    // both keep the unparsed text unchanged as the CustomPrice
                                    // instead of cutting anything.
                                    if (!isIgnoreAll)
                                    {

                                        String strCustomPrice = "This CustomPrice ( " + dr["CustomPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgCustomPrice = CommonUtilities.ShowMessage(strCustomPrice, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgCustomPrice) == "Cancel")
                                        {
                                            // Skips the row. Because the new entry is added only
                                            // at the end of this branch, nothing from this row
                                            // reaches the collection, including its Name and item
                                            // line.
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgCustomPrice) == "No")
                                        {
                                            // Returns null for the whole import, discarding every
                                            // entry built from earlier rows.
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgCustomPrice) == "Ignore")
                                        {
                                            String _money = dr["CustomPrice"].ToString();

                                            LevelPerItem.CustomPrice = _money;
                                        }
                                        if (Convert.ToString(dlgCustomPrice) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            String _money = dr["CustomPrice"].ToString();

                                            LevelPerItem.CustomPrice = _money;
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll set, text that does not parse as a
                                        // number is passed on silently.
                                        String _money = dr["CustomPrice"].ToString();

                                        LevelPerItem.CustomPrice = _money;
                                    }
                                }
                                else
                                {
                                    // Formats to five decimal places with no forced leading digit:
                                    // 12.5 becomes 12.50000 and 0.5 becomes .50000, using the
                                    // current culture's decimal separator.
                                    LevelPerItem.CustomPrice = string.Format("{0:.00000}", Convert.ToDouble(dr["CustomPrice"].ToString()));
                                }
                            }
                            // AdjustPercentage follows the same parse, prompt and keep-as-text
                            // rules as CustomPrice, only with its own message and a two-place
                            // format.
                            if (dt.Columns.Contains("AdjustPercentage") && dr["AdjustPercentage"].ToString() != string.Empty)
                            {
                                decimal outValue;
                                if (!decimal.TryParse(dr["AdjustPercentage"].ToString(), out outValue))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        // The message quotes the failing value so the user can see
                                        // which text did not parse.
                                        String strAdjustPercentage = "This AdjustPercentage ( " + dr["AdjustPercentage"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgAdjustPercentage = CommonUtilities.ShowMessage(strAdjustPercentage, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgAdjustPercentage) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgAdjustPercentage) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgAdjustPercentage) == "Ignore")
                                        {
                                            String _money = dr["AdjustPercentage"].ToString();

                                            LevelPerItem.AdjustPercentage = _money;
                                        }
                                        if (Convert.ToString(dlgAdjustPercentage) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            String _money = dr["AdjustPercentage"].ToString();

                                            LevelPerItem.AdjustPercentage = _money;
                                        }
                                    }
                                    else
                                    {
                                        String _money = dr["AdjustPercentage"].ToString();

                                        LevelPerItem.AdjustPercentage = _money;
                                    }
                                }
                                else
                                {
                                    // Formats to two decimal places, rounding: 10 becomes 10.00,
                                    // -5.5 becomes -5.50 and 0.25 becomes .25, because the pattern
                                    // has no digit placeholder before the point.
                                    LevelPerItem.AdjustPercentage = string.Format("{0:.00}", Convert.ToDouble(dr["AdjustPercentage"].ToString()));
                                }
                            }
                            // Only StandardPrice, Cost and CurrentCustomPrice are accepted without
                            // a prompt, compared case-sensitively, so cost or COST goes to the
                            // prompt.
                            if (dt.Columns.Contains("AdjustRelativeTo") && dr["AdjustRelativeTo"].ToString() != string.Empty)

                            {
                                string fieldData = dr["AdjustRelativeTo"].ToString();
                                if (fieldData == "StandardPrice")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else if (fieldData == "Cost")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else if (fieldData == "CurrentCustomPrice")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else
                                {
                                    // For an unrecognised value, Ignore and Abort both store it
                                    // unchanged; Cancel skips the row and No returns null, as in
                                    // the other prompts.
                                    if (!isIgnoreAll)
                                    {
                                        String strAdjustRelative = "This AdjustRelativeTo (" + dr["AdjustRelativeTo"].ToString() + ") is not valid for quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgAdjustRelative = CommonUtilities.ShowMessage(strAdjustRelative, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgAdjustRelative) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgAdjustRelative) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgAdjustRelative) == "Ignore")
                                        {
                                            LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                        }
                                        if (Convert.ToString(dlgAdjustRelative) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                    }
                                }
                            }
                            // A row that supplied none of the four item fields adds no empty line
                            // to the entry, though the entry itself is still created.
                            if (LevelPerItem.ItemRef != null || LevelPerItem.CustomPrice != null || LevelPerItem.AdjustPercentage != null || LevelPerItem.AdjustRelativeTo != null)
                            {
                                entry.PriceLevelPerItem.Add(LevelPerItem);
                            }

                            // Currency is read only when a new entry is created, so for a Name
                            // seen before, the first row's currency is the one the entry keeps.
                            if (dt.Columns.Contains("CurrencyRefFullName") && dr["CurrencyRefFullName"].ToString() != string.Empty)
                            {
                                string currency = dr["CurrencyRefFullName"].ToString();

                                // 64 characters is the limit checked for the currency full name;
                                // longer values go to a prompt unless isIgnoreAll is set.
                                if (currency.Length > 64)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        String strCurrency = "This CurrencyRefFullName is exceeded maximum length of quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgCurrency = CommonUtilities.ShowMessage(strCurrency, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgCurrency) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgCurrency) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgCurrency) == "Ignore")
                                        {
                                            // Ignore keeps the first 64 characters, unless the
                                            // constructed reference reports a null FullName, in
                                            // which case the entry ends up with no currency
                                            // reference at all.
                                            entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                            if (entry.CurrencyRef.FullName == null)
                                                entry.CurrencyRef = null;
                                            else
                                                entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString().Substring(0, 64));
                                        }
                                        if (Convert.ToString(dlgCurrency) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort keeps the full, over-long currency name and
                                            // turns off later prompts.
                                            entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                            if (entry.CurrencyRef.FullName == null)
                                                entry.CurrencyRef = null;
                                        }
                                    }
                                    else
                                    {
                                        entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                        if (entry.CurrencyRef.FullName == null)
                                            entry.CurrencyRef = null;
                                    }
                                }
                                else
                                {
                                    // Within the limit the name is used as is; a reference whose
                                    // FullName comes back null is dropped, so the entry carries no
                                    // currency.
                                    entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                    if (entry.CurrencyRef.FullName == null)
                                        entry.CurrencyRef = null;
                                }
                            }
                            // Reached only after every prompt for the row was passed; each earlier
                            // continue leaves the collection without this entry.
                            priceLevelCollections.Add(entry);
                        }
                        else
                        {
                            // Existing entry for this Name: the row adds only an item line, built
                            // with the same rules as in the new-entry branch; its currency column
                            // is not read.
                            PriceLevelPerItem LevelPerItem = new PriceLevelPerItem();
                            if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                            {
                                LevelPerItem.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                                if (LevelPerItem.ItemRef.FullName == null)
                                    LevelPerItem.ItemRef.FullName = null;
                            }
                            // Same CustomPrice handling as for a new entry: parsed values get five
                            // decimals, failing ones go to the prompt.
                            if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty )
                            {
                                decimal outValue;
                                if (!decimal.TryParse(dr["CustomPrice"].ToString(), out outValue))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        String strCustomPrice = "This CustomPrice ( " + dr["CustomPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgCustomPrice = CommonUtilities.ShowMessage(strCustomPrice, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgCustomPrice) == "Cancel")
                                        {
                                            // Here Cancel drops only this row's item line, because
                                            // the entry it would join is already in the collection
                                            // with the lines of earlier rows.
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgCustomPrice) == "No")
                                        {
                                            // No still returns null for the entire import, even
                                            // though the entry was already collected.
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgCustomPrice) == "Ignore")
                                        {
                                            String _money = dr["CustomPrice"].ToString();

                                            LevelPerItem.CustomPrice = _money;
                                        }
                                        if (Convert.ToString(dlgCustomPrice) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            String _money = dr["CustomPrice"].ToString();

                                            LevelPerItem.CustomPrice = _money;
                                        }
                                    }
                                    else
                                    {
                                        String _money = dr["CustomPrice"].ToString();

                                        LevelPerItem.CustomPrice = _money;
                                    }
                                }
                                else
                                {
                                    // Example: 7 becomes 7.00000.
                                    LevelPerItem.CustomPrice = string.Format("{0:.00000}", Convert.ToDouble(dr["CustomPrice"].ToString()));
                                }
                            }
                            // Same AdjustPercentage rules as above, with the two-place format.
                            if (dt.Columns.Contains("AdjustPercentage") && dr["AdjustPercentage"].ToString() != string.Empty)
                            {
                                decimal outValue;
                                if (!decimal.TryParse(dr["AdjustPercentage"].ToString(), out outValue))
                                {
                                    if (!isIgnoreAll)
                                    {

                                        String strAdjustPercentage = "This AdjustPercentage ( " + dr["AdjustPercentage"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgAdjustPercentage = CommonUtilities.ShowMessage(strAdjustPercentage, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgAdjustPercentage) == "Cancel")
                                        {
                                            // Cancel drops only this row's line; the entry and its
                                            // earlier lines stay.
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgAdjustPercentage) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgAdjustPercentage) == "Ignore")
                                        {
                                            String _money = dr["AdjustPercentage"].ToString();

                                            LevelPerItem.AdjustPercentage = _money;
                                        }
                                        if (Convert.ToString(dlgAdjustPercentage) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            String _money = dr["AdjustPercentage"].ToString();

                                            LevelPerItem.AdjustPercentage = _money;
                                        }
                                    }
                                    else
                                    {
                                        String _money = dr["AdjustPercentage"].ToString();

                                        LevelPerItem.AdjustPercentage = _money;
                                    }
                                }
                                else
                                {
                                    // Example: 3.456 becomes 3.46, rounded to two places.
                                    LevelPerItem.AdjustPercentage = string.Format("{0:.00}", Convert.ToDouble(dr["AdjustPercentage"].ToString()));
                                }
                            }
                            // The same three values are accepted, compared case-sensitively.
                            if (dt.Columns.Contains("AdjustRelativeTo") && dr["AdjustRelativeTo"].ToString() != string.Empty)

                            {
                                string fieldData = dr["AdjustRelativeTo"].ToString();
                                if (fieldData == "StandardPrice")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else if (fieldData == "Cost")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else if (fieldData == "CurrentCustomPrice")
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                                else
                                {
                                    if (!isIgnoreAll)
                                    {
                                        String strAdjustRelative = "This AdjustRelativeTo (" + dr["AdjustRelativeTo"].ToString() + ") is not valid for quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgAdjustRelative = CommonUtilities.ShowMessage(strAdjustRelative, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dlgAdjustRelative) == "Cancel")
                                        {
                                            // Cancel drops only this line, not the entry already
                                            // collected.
                                            continue;
                                        }
                                        else if (Convert.ToString(dlgAdjustRelative) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(dlgAdjustRelative) == "Ignore")
                                        {
                                            LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                        }
                                        if (Convert.ToString(dlgAdjustRelative) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                    }
                                }
                            }
                            // The line joins the found entry's PriceLevelPerItem list; nothing is
                            // added to priceLevelCollections again because the entry is already in
                            // it.
                            if (LevelPerItem.ItemRef != null || LevelPerItem.CustomPrice != null || LevelPerItem.AdjustPercentage != null || LevelPerItem.AdjustRelativeTo != null)
                            {
                                entry.PriceLevelPerItem.Add(LevelPerItem);
                            }
                        }

                    }
                    else
                    {
                        // No Name column: every non-blank row becomes an entry of its own, so rows
                        // are never grouped in this branch.
                        PriceLevelAddEntry entry = new PriceLevelAddEntry();

                        if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                        {
                            string name = dr["Name"].ToString();

                            if (name.Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    String strName = "This Name is exceeded maximum length of quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dlgName = CommonUtilities.ShowMessage(strName, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlgName) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(dlgName) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(dlgName) == "Ignore")
                                    {
                                        entry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (Convert.ToString(dlgName) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        entry.Name = dr["Name"].ToString();
                                    }
                                }
                                else
                                {
                                    entry.Name = dr["Name"].ToString(); ;
                                }
                            }
                            else
                            {
                                entry.Name = dr["Name"].ToString();
                            }
                        }

                        // The item fields are handled exactly as in the grouped branch, with one
                        // line per row.
                        PriceLevelPerItem LevelPerItem = new PriceLevelPerItem();
                        if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                        {
                            LevelPerItem.ItemRef = new ItemRef(dr["ItemRefFullName"].ToString());
                            if (LevelPerItem.ItemRef.FullName == null)
                                LevelPerItem.ItemRef.FullName = null;
                        }
                        // Same CustomPrice parse and prompt rules; Cancel here skips the row
                        // before its entry is added.
                        if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                        {
                            decimal outValue;
                            if (!decimal.TryParse(dr["CustomPrice"].ToString(), out outValue))
                            {
                                if (!isIgnoreAll)
                                {

                                    String strCustomPrice = "This CustomPrice ( " + dr["CustomPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dlgCustomPrice = CommonUtilities.ShowMessage(strCustomPrice, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlgCustomPrice) == "Cancel")
                                    {
                                        // Nothing from this row is collected after Cancel, because
                                        // the entry is added only at the end of the branch.
                                        continue;
                                    }
                                    else if (Convert.ToString(dlgCustomPrice) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(dlgCustomPrice) == "Ignore")
                                    {
                                        String _money = dr["CustomPrice"].ToString();

                                        LevelPerItem.CustomPrice = _money;
                                    }
                                    if (Convert.ToString(dlgCustomPrice) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        String _money = dr["CustomPrice"].ToString();

                                        LevelPerItem.CustomPrice = _money;
                                    }
                                }
                                else
                                {
                                    String _money = dr["CustomPrice"].ToString();

                                    LevelPerItem.CustomPrice = _money;
                                }
                            }
                            else
                            {
                                // Example: 100 becomes 100.00000.
                                LevelPerItem.CustomPrice = string.Format("{0:.00000}", Convert.ToDouble(dr["CustomPrice"].ToString()));
                            }
                        }
                        // Same AdjustPercentage rules as in the grouped branch.
                        if (dt.Columns.Contains("AdjustPercentage") && dr["AdjustPercentage"].ToString() != string.Empty)
                        {
                            decimal outValue;
                            if (!decimal.TryParse(dr["AdjustPercentage"].ToString(), out outValue))
                            {
                                if (!isIgnoreAll)
                                {

                                    String strAdjustPercentage = "This AdjustPercentage ( " + dr["AdjustPercentage"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dlgAdjustPercentage = CommonUtilities.ShowMessage(strAdjustPercentage, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlgAdjustPercentage) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(dlgAdjustPercentage) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(dlgAdjustPercentage) == "Ignore")
                                    {
                                        String _money = dr["AdjustPercentage"].ToString();

                                        LevelPerItem.AdjustPercentage = _money;
                                    }
                                    if (Convert.ToString(dlgAdjustPercentage) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        String _money = dr["AdjustPercentage"].ToString();

                                        LevelPerItem.AdjustPercentage = _money;
                                    }
                                }
                                else
                                {
                                    String _money = dr["AdjustPercentage"].ToString();

                                    LevelPerItem.AdjustPercentage = _money;
                                }
                            }
                            else
                            {
                                // Example: 2 becomes 2.00.
                                LevelPerItem.AdjustPercentage = string.Format("{0:.00}", Convert.ToDouble(dr["AdjustPercentage"].ToString()));
                            }
                        }
                        // Only the three accepted values pass without a prompt.
                        if (dt.Columns.Contains("AdjustRelativeTo") && dr["AdjustRelativeTo"].ToString() != string.Empty)

                        {
                            string fieldData = dr["AdjustRelativeTo"].ToString();
                            if (fieldData == "StandardPrice")
                            {
                                LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                            }
                            else if (fieldData == "Cost")
                            {
                                LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                            }
                            else if (fieldData == "CurrentCustomPrice")
                            {
                                LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                            }
                            else
                            {
                                if (!isIgnoreAll)
                                {
                                    String strAdjustRelative = "This AdjustRelativeTo (" + dr["AdjustRelativeTo"].ToString() + ") is not valid for quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dlgAdjustRelative = CommonUtilities.ShowMessage(strAdjustRelative, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlgAdjustRelative) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(dlgAdjustRelative) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(dlgAdjustRelative) == "Ignore")
                                    {
                                        LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                    }
                                    if (Convert.ToString(dlgAdjustRelative) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                    }
                                }
                                else
                                {
                                    LevelPerItem.AdjustRelativeTo = dr["AdjustRelativeTo"].ToString();
                                }
                            }
                        }
                        // Rows with no item fields give an entry with an empty line list.
                        if (LevelPerItem.ItemRef != null || LevelPerItem.CustomPrice != null || LevelPerItem.AdjustPercentage != null || LevelPerItem.AdjustRelativeTo != null)
                        {
                            entry.PriceLevelPerItem.Add(LevelPerItem);
                        }

                        // Each entry in this branch takes its currency from its own row, with the
                        // same 64-character limit and prompt.
                        if (dt.Columns.Contains("CurrencyRefFullName") && dr["CurrencyRefFullName"].ToString() != string.Empty)
                        {
                            string currency = dr["CurrencyRefFullName"].ToString();

                            if (currency.Length > 64)
                            {
                                if (!isIgnoreAll)
                                {
                                    String strCurrency = "This CurrencyRefFullName is exceeded maximum length of quickbooks.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult dlgCurrency = CommonUtilities.ShowMessage(strCurrency, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlgCurrency) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(dlgCurrency) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(dlgCurrency) == "Ignore")
                                    {
                                        // Ignore keeps the first 64 characters unless the
                                        // reference reports a null FullName.
                                        entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                        if (entry.CurrencyRef.FullName == null)
                                            entry.CurrencyRef = null;
                                        else
                                            entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString().Substring(0, 64));
                                    }
                                    if (Convert.ToString(dlgCurrency) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                        if (entry.CurrencyRef.FullName == null)
                                            entry.CurrencyRef = null;
                                    }
                                }
                                else
                                {
                                    entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                    if (entry.CurrencyRef.FullName == null)
                                        entry.CurrencyRef = null;
                                }
                            }
                            else
                            {
                                entry.CurrencyRef = new CurrencyRef(dr["CurrencyRefFullName"].ToString());
                                if (entry.CurrencyRef.FullName == null)
                                    entry.CurrencyRef = null;
                            }
                        }                        
                        // Every row that passes its prompts gives its own entry, so two rows
                        // naming the same item produce two separate entries.
                        priceLevelCollections.Add(entry);
                    }

                }
                else
                {
                    return null;
                }
            }

            // Second pass: for every row with an ItemRefFullName, each colon-separated level of
            // the item path is looked up in QuickBooks and created when the query comes back with
            // Error or Warn. It rereads dt directly, so it also covers rows that the first pass
            // skipped through Cancel, and it starts only after the whole first pass has finished.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Cancellation is checked again for each row and returns null, discarding the
                // collection built in the first pass.
                if (!bgWorker.CancellationPending)
                {

                    if (dt.Columns.Contains("ItemRefFullName") && dr["ItemRefFullName"].ToString() != string.Empty)
                    {
                        string strItemRefnamefullname = dr["ItemRefFullName"].ToString();
                        // The array of 15 is used only when the name has no colon: slot 0 then
                        // holds the whole name and the other 14 stay null, so the loop below skips
                        // them. A name with colons replaces the array with the Split result, whose
                        // length equals the number of segments.
                        string[] itemnameTemp = new string[15];

                        if (strItemRefnamefullname.Contains(":"))
                        {
                            // Example: Parts:Bolts:Hex splits into three segments, Parts, Bolts
                            // and Hex, which are handled parent first.
                            itemnameTemp = strItemRefnamefullname.Split(':');
                        }
                        else
                            itemnameTemp[0] = dr["ItemRefFullName"].ToString();

                        // Walks the path from the top level down, so a parent is queried, and
                        // created if needed, before its child is.
                        for (int iTemp = 0; iTemp < itemnameTemp.Length; iTemp++)
                        {
                            int count = 0; int count1 = 0;

                            #region QbXmla

                            // Empty segments, as from a doubled colon, and the null slots of the
                            // fixed array are skipped, so no request is sent for them.
                            if (itemnameTemp[iTemp] != null && itemnameTemp[iTemp] != string.Empty)
                            {
                       

                            // Builds an ItemQueryRq with the SuportedVersion from CommonUtilities
                            // in the qbxml processing instruction; stopOnError asks QuickBooks to
                            // stop at the first failing request in the message set.
                            XmlDocument inputxmldoc = new XmlDocument();
                            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
                            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            XmlElement qbXML = inputxmldoc.CreateElement("QBXML");
                            inputxmldoc.AppendChild(qbXML);
                            XmlElement qbXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
                            qbXML.AppendChild(qbXMLMsgsRq);
                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                            XmlElement ItemQueryRq = inputxmldoc.CreateElement("ItemQueryRq");
                            qbXMLMsgsRq.AppendChild(ItemQueryRq);
                            ItemQueryRq.SetAttribute("requestID", "1");


                            // Below the top level the FullName is built from segments 0 through
                            // iTemp, each trimmed and followed by a colon, leaving out segments
                            // that are blank after trimming. Example for Parts:Bolts at iTemp 1:
                            // the query asks for Parts:Bolts: with a trailing colon.
                            if (iTemp > 0)
                            {

                                if (itemnameTemp[iTemp] != null && itemnameTemp[iTemp] != string.Empty)
                                {
                                    XmlElement EntryFullName = inputxmldoc.CreateElement("FullName");
                                    count1 = 0;

                                    for (; count1 <= iTemp; count1++)
                                    {
                                        if (itemnameTemp[count1].Trim() != string.Empty)
                                        {
                                            EntryFullName.InnerText = EntryFullName.InnerText + itemnameTemp[count1].Trim() + ":";

                                        }

                                    }

                                    if (EntryFullName.InnerText != string.Empty)
                                        ItemQueryRq.AppendChild(EntryFullName);

                                }

                            
                            }
                            else{

                                    // At the top level the segment is sent as it stands, untrimmed
                                    // and without a colon, for example Parts.
                                    XmlElement EntryFullName = inputxmldoc.CreateElement("FullName");
                                    EntryFullName.InnerText = itemnameTemp[iTemp];
                                    ItemQueryRq.AppendChild(EntryFullName);
                            }



                            string inputxmlstring = inputxmldoc.OuterXml;
                            string outxmlItemLine = string.Empty;

                            try
                            {
                                // Sends the request over the session ticket held by
                                // CommonUtilities. On an exception the error is logged and
                                // outxmlItemLine stays empty.
                                outxmlItemLine = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputxmlstring);

                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            finally
                            {
                                // Runs in finally so the response is handled right after the call.
                                // An empty outxmlItemLine, left by a failed call, skips the lookup
                                // and no item is created for this segment.
                                if (outxmlItemLine != string.Empty)
                                {
                                    XmlDocument outputExistItemXMLDoc = new XmlDocument();
                                    outputExistItemXMLDoc.LoadXml(outxmlItemLine);
                              
                                    string responseStatus = string.Empty;

                                    // If several ItemQueryRs nodes were present, the severity of
                                    // the last one is the one kept.
                                    foreach (XmlNode outputXMLNode in outputExistItemXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                    {
                                        responseStatus = outputXMLNode.Attributes["statusSeverity"].Value.ToString();
                                    }

                                    outputExistItemXMLDoc.RemoveAll(); //Clears the outputXMLDoc contents

                                    //Proceed to item add if not found
                                    if (responseStatus == "Error" || responseStatus =="Warn")
                                    {


                                        // The item type comes from defaultSettings.Type. Only
                                        // NonInventoryPart, Service and InventoryPart are handled;
                                        // any other value creates nothing for a missing item.
                                        if (defaultSettings.Type == "NonInventoryPart")
                                        {
                                            #region NonInventoryPart

                                            // Builds an ItemNonInventoryAddRq with the same
                                            // envelope as the query: declaration, qbxml version,
                                            // QBXML and QBXMLMsgsRq with stopOnError.
                                            XmlDocument inputxmldoc3 = new XmlDocument();
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateXmlDeclaration("1.0", null, null));
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXML3 = inputxmldoc3.CreateElement("QBXML");
                                            inputxmldoc3.AppendChild(qbXML3);
                                            XmlElement qbXMLMsgsRq3 = inputxmldoc3.CreateElement("QBXMLMsgsRq");
                                            qbXML3.AppendChild(qbXMLMsgsRq3);
                                            qbXMLMsgsRq3.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemAddRqAgain = inputxmldoc3.CreateElement("ItemNonInventoryAddRq");
                                            qbXMLMsgsRq3.AppendChild(ItemAddRqAgain);
                                            ItemAddRqAgain.SetAttribute("requestID", "1");
                                            XmlElement ItemAdd = inputxmldoc3.CreateElement("ItemNonInventoryAdd");
                                            ItemAddRqAgain.AppendChild(ItemAdd);

                                            XmlElement Name = inputxmldoc3.CreateElement("Name");
                                            // Name holds only this segment, untrimmed; the levels
                                            // above it are sent in ParentRef.
                                            Name.InnerText = itemnameTemp[iTemp];
                                            ItemAdd.AppendChild(Name);


                                            // ParentRef FullName joins segments 0 through iTemp -
                                            // 1, each trimmed and followed by a colon. Example:
                                            // for Parts:Bolts:Hex at iTemp 2 the Name is Hex and
                                            // the ParentRef FullName is Parts:Bolts:. At iTemp 0
                                            // there is no ParentRef and the item is created at the
                                            // top level.
                                            if (iTemp > 0)
                                            {
                                                if (itemnameTemp[iTemp] != null && itemnameTemp[iTemp] != string.Empty)
                                                {
                                                    XmlElement Fullname = inputxmldoc3.CreateElement("FullName");

                                                    count = 0;

                                                    for (; count <= iTemp - 1; count++)
                                                    {
                                                        if (itemnameTemp[count].Trim() != string.Empty)
                                                        {
                                                            Fullname.InnerText = Fullname.InnerText + itemnameTemp[count].Trim() + ":";
                                                        }
                                                    }

                                                    if (Fullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputxmldoc3.CreateElement("ParentRef");
                                                        ItemAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(Fullname);
                                                    }
                                                }
                                            }
                                          
                     
                                                // The default tax code is sent only when it has one
                                                // to three characters; an empty or longer code
                                                // leaves SalesTaxCodeRef out of the request.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement salesTaxCodeRef = inputxmldoc3.CreateElement("SalesTaxCodeRef");
                                                    ItemAdd.AppendChild(salesTaxCodeRef);
                                                    XmlElement salesTaxFullName = inputxmldoc3.CreateElement("FullName");
                                                    salesTaxFullName.InnerText = defaultSettings.TaxCode;
                                                    salesTaxCodeRef.AppendChild(salesTaxFullName);
                                                }

                                            // SalesOrPurchase is appended only if at least one of
                                            // Desc, Price or AccountRef was filled, so an item
                                            // with none of them carries no such element.
                                            XmlElement SalesOrPurchase = inputxmldoc3.CreateElement("SalesOrPurchase");
                                            bool blnSalesOrPurchase3 = false;
                                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                            {
                                            
                                                XmlElement Desc = inputxmldoc3.CreateElement("Desc");
                                                Desc.InnerText = dr["Description"].ToString();
                                                SalesOrPurchase.AppendChild(Desc);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            // Price takes the raw CustomPrice text from the row,
                                            // not the value reformatted in the first pass. Every
                                            // level created for this row, parents included, gets
                                            // the same Description and price.
                                            if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                            {
                                                XmlElement Price = inputxmldoc3.CreateElement("Price");
                                                Price.InnerText = dr["CustomPrice"].ToString();
                                                SalesOrPurchase.AppendChild(Price);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            // The default income account goes into AccountRef
                                            // inside SalesOrPurchase when it is non-empty.
                                            if (defaultSettings.IncomeAccount != string.Empty )
                                            {
                                                XmlElement AccountRefIncome = inputxmldoc3.CreateElement("AccountRef");
                                                SalesOrPurchase.AppendChild(AccountRefIncome);
                                                XmlElement IncomeAccountFullName3 = inputxmldoc3.CreateElement("FullName");
                                                IncomeAccountFullName3.InnerText = defaultSettings.IncomeAccount;
                                                AccountRefIncome.AppendChild(IncomeAccountFullName3);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            if (blnSalesOrPurchase3)
                                            {
                                                ItemAdd.AppendChild(SalesOrPurchase); 
                                            }
                                            string inputxml3 = inputxmldoc3.OuterXml;
                                            string outxml3 = string.Empty;
                                            try
                                            {
                                                // Any exception from the call or from parsing the
                                                // response is logged, and the loop goes on to the
                                                // next segment.
                                                outxml3 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputxml3);
                                                XmlDocument outputXMLDoc3 = new XmlDocument();
                                                outputXMLDoc3.LoadXml(outxml3);
                                                string responseStatus3 = string.Empty;
                                                string strstatusMessage = string.Empty;

                                                // statusMessage is read alongside statusSeverity
                                                // from the ItemNonInventoryAddRs node so that a
                                                // failure can be shown in words.
                                                foreach (XmlNode outputXMLNode in outputXMLDoc3.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                {
                                                    responseStatus3 = outputXMLNode.Attributes["statusSeverity"].Value.ToString();
                                                    strstatusMessage = outputXMLNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputXMLDoc3.RemoveAll();

                                                // A failed add shows the message in a modal
                                                // ErrorSummary and writes it to the error log; the
                                                // import continues either way.
                                                if (responseStatus3 == "Error" || responseStatus3 == "Warn")
                                                {
                                                    ErrorSummary es = new ErrorSummary(strstatusMessage);
                                                    es.ShowDialog();

                                                   CommonUtilities.WriteErrorLog(strstatusMessage);
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                              #endregion
                                        }

                                        else if (defaultSettings.Type == "Service")
                                        {
                                            #region Service

                                            // Same request shape as the non-inventory case, using
                                            // ItemServiceAddRq and ItemServiceAdd.
                                            XmlDocument inputxmldoc3 = new XmlDocument();
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateXmlDeclaration("1.0", null, null));
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXML3 = inputxmldoc3.CreateElement("QBXML");
                                            inputxmldoc3.AppendChild(qbXML3);
                                            XmlElement qbXMLMsgsRq3 = inputxmldoc3.CreateElement("QBXMLMsgsRq");
                                            qbXML3.AppendChild(qbXMLMsgsRq3);
                                            qbXMLMsgsRq3.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemAddRqAgain = inputxmldoc3.CreateElement("ItemServiceAddRq");
                                            qbXMLMsgsRq3.AppendChild(ItemAddRqAgain);
                                            ItemAddRqAgain.SetAttribute("requestID", "1");
                                            XmlElement ItemAdd = inputxmldoc3.CreateElement("ItemServiceAdd");
                                            ItemAddRqAgain.AppendChild(ItemAdd);

                                            XmlElement Name = inputxmldoc3.CreateElement("Name");
                                            // As before, Name holds only the current segment and
                                            // the parents go in ParentRef.
                                            Name.InnerText = itemnameTemp[iTemp];
                                            ItemAdd.AppendChild(Name);


                                            if (iTemp > 0)
                                            {
                                                if (itemnameTemp[iTemp] != null && itemnameTemp[iTemp] != string.Empty)
                                                {
                                                    XmlElement Fullname = inputxmldoc3.CreateElement("FullName");

                                                    count = 0;


                                                    // Joins segments 0 through iTemp - 1 with trailing
                                                    // colons; for Services:Install at iTemp 1 the
                                                    // ParentRef is Services:.
                                                    for (; count <= iTemp - 1; count++)
                                                    {
                                                        if (itemnameTemp[count].Trim() != string.Empty)
                                                        {
                                                            Fullname.InnerText = Fullname.InnerText + itemnameTemp[count].Trim() + ":";
                                                        }
                                                    }

                                                    if (Fullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputxmldoc3.CreateElement("ParentRef");
                                                        ItemAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(Fullname);
                                                    }
                                                }
                                            }


                                            // Tax code sent only when it has one to three
                                            // characters.
                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                            {
                                                XmlElement salesTaxCodeRef = inputxmldoc3.CreateElement("SalesTaxCodeRef");
                                                ItemAdd.AppendChild(salesTaxCodeRef);
                                                XmlElement salesTaxFullName = inputxmldoc3.CreateElement("FullName");
                                                salesTaxFullName.InnerText = defaultSettings.TaxCode;
                                                salesTaxCodeRef.AppendChild(salesTaxFullName);
                                            }
                                            // Desc, Price and the income AccountRef are grouped in
                                            // SalesOrPurchase, appended only if one of them is
                                            // set.
                                            XmlElement SalesOrPurchase = inputxmldoc3.CreateElement("SalesOrPurchase");
                                            bool blnSalesOrPurchase3 = false;
                                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                            {
                                                XmlElement Desc = inputxmldoc3.CreateElement("Desc");
                                                Desc.InnerText = dr["Description"].ToString();
                                                SalesOrPurchase.AppendChild(Desc);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                            {
                                                XmlElement Price = inputxmldoc3.CreateElement("Price");
                                                Price.InnerText = dr["CustomPrice"].ToString();
                                                SalesOrPurchase.AppendChild(Price);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            if (defaultSettings.IncomeAccount != string.Empty )
                                            {
                                                XmlElement AccountRefIncome = inputxmldoc3.CreateElement("AccountRef");
                                                SalesOrPurchase.AppendChild(AccountRefIncome);
                                                XmlElement IncomeAccountFullName3 = inputxmldoc3.CreateElement("FullName");
                                                IncomeAccountFullName3.InnerText = defaultSettings.IncomeAccount;
                                                AccountRefIncome.AppendChild(IncomeAccountFullName3);
                                                blnSalesOrPurchase3 = true;
                                            }
                                            if (blnSalesOrPurchase3)
                                            {
                                                ItemAdd.AppendChild(SalesOrPurchase);
                                            }
                                            string inputxml3 = inputxmldoc3.OuterXml;
                                            string outxml3 = string.Empty;
                                            try
                                            {
                                                // Errors from the call or parsing are logged and the
                                                // loop moves on.
                                                outxml3 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputxml3);
                                                XmlDocument outputXMLDoc3 = new XmlDocument();
                                                outputXMLDoc3.LoadXml(outxml3);
                                                string responseStatus3 = string.Empty;
                                                string strstatusMessage = string.Empty;

                                                foreach (XmlNode outputXMLNode in outputXMLDoc3.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                {
                                                    responseStatus3 = outputXMLNode.Attributes["statusSeverity"].Value.ToString();
                                                    strstatusMessage = outputXMLNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputXMLDoc3.RemoveAll();

                                                // A failed service add is shown in ErrorSummary and
                                                // logged, without stopping the import.
                                                if (responseStatus3 == "Error" || responseStatus3 == "Warn")
                                                {
                                                    ErrorSummary es = new ErrorSummary(strstatusMessage);
                                                    es.ShowDialog();

                                                    CommonUtilities.WriteErrorLog(strstatusMessage);
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }

                                            #endregion
                                        }

                                        else if (defaultSettings.Type == "InventoryPart")
                                        {
                                            #region InventoryPart

                                            // Inventory items take their sales fields directly
                                            // under ItemInventoryAdd rather than inside
                                            // SalesOrPurchase, and can also carry COGS and asset
                                            // accounts.
                                            XmlDocument inputxmldoc3 = new XmlDocument();
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateXmlDeclaration("1.0", null, null));
                                            inputxmldoc3.AppendChild(inputxmldoc3.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXML3 = inputxmldoc3.CreateElement("QBXML");
                                            inputxmldoc3.AppendChild(qbXML3);
                                            XmlElement qbXMLMsgsRq3 = inputxmldoc3.CreateElement("QBXMLMsgsRq");
                                            qbXML3.AppendChild(qbXMLMsgsRq3);
                                            qbXMLMsgsRq3.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemAddRqAgain = inputxmldoc3.CreateElement("ItemInventoryAddRq");
                                            qbXMLMsgsRq3.AppendChild(ItemAddRqAgain);
                                            ItemAddRqAgain.SetAttribute("requestID", "1");
                                            XmlElement ItemAdd = inputxmldoc3.CreateElement("ItemInventoryAdd");
                                            ItemAddRqAgain.AppendChild(ItemAdd);

                                            XmlElement Name = inputxmldoc3.CreateElement("Name");
                                            Name.InnerText = itemnameTemp[iTemp];
                                            ItemAdd.AppendChild(Name);


                                            // ParentRef is built from the earlier segments exactly
                                            // as for the other item types.
                                            if (iTemp > 0)
                                            {
                                                if (itemnameTemp[iTemp] != null && itemnameTemp[iTemp] != string.Empty)
                                                {
                                                    XmlElement Fullname = inputxmldoc3.CreateElement("FullName");

                                                    count = 0;


                                                    for (; count <= iTemp - 1; count++)
                                                    {
                                                        if (itemnameTemp[count].Trim() != string.Empty)
                                                        {
                                                            Fullname.InnerText = Fullname.InnerText + itemnameTemp[count].Trim() + ":";
                                                        }
                                                    }

                                                    if (Fullname.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputxmldoc3.CreateElement("ParentRef");
                                                        ItemAdd.AppendChild(ParentRef);
                                                        ParentRef.AppendChild(Fullname);
                                                    }
                                                }
                                            }



                                            
                                                // Tax code sent only when it has one to three
                                                // characters.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement salesTaxCodeRef = inputxmldoc3.CreateElement("SalesTaxCodeRef");
                                                    ItemAdd.AppendChild(salesTaxCodeRef);
                                                    XmlElement salesTaxFullName = inputxmldoc3.CreateElement("FullName");
                                                    salesTaxFullName.InnerText = defaultSettings.TaxCode;
                                                    salesTaxCodeRef.AppendChild(salesTaxFullName);
                                                }

                                               

                                            if (dt.Columns.Contains("Description") && dr["Description"].ToString() != string.Empty)
                                            {
                                                // Description goes to SalesDesc for inventory items.
                                                XmlElement Desc = inputxmldoc3.CreateElement("SalesDesc");
                                                Desc.InnerText = dr["Description"].ToString();
                                                ItemAdd.AppendChild(Desc);
                                            }
                                            if (dt.Columns.Contains("CustomPrice") && dr["CustomPrice"].ToString() != string.Empty)
                                            {
                                                // SalesPrice carries the raw CustomPrice text from
                                                // the row.
                                                XmlElement Price = inputxmldoc3.CreateElement("SalesPrice");
                                                Price.InnerText = dr["CustomPrice"].ToString();
                                                ItemAdd.AppendChild(Price);
                                            }
                                            if (defaultSettings.IncomeAccount != string.Empty )
                                            {
                                                XmlElement AccountRefIncome = inputxmldoc3.CreateElement("IncomeAccountRef");
                                                ItemAdd.AppendChild(AccountRefIncome);
                                                XmlElement IncomeAccountFullName3 = inputxmldoc3.CreateElement("FullName");
                                                IncomeAccountFullName3.InnerText = defaultSettings.IncomeAccount;
                                                AccountRefIncome.AppendChild(IncomeAccountFullName3);
                                            }
                                            // COGSAccountRef and AssetAccountRef are each added
                                            // only when their default account is non-empty.
                                            if (defaultSettings.COGSAccount != string.Empty)
                                            {
                                                XmlElement AccountRefExpense = inputxmldoc3.CreateElement("COGSAccountRef");
                                                ItemAdd.AppendChild(AccountRefExpense);
                                                XmlElement ExpenseFullName3 = inputxmldoc3.CreateElement("FullName");
                                                ExpenseFullName3.InnerText = defaultSettings.COGSAccount;
                                                AccountRefExpense.AppendChild(ExpenseFullName3);
                                            }
                                            if (defaultSettings.AssetAccount != string.Empty)
                                            {
                                                XmlElement AccountRefAssests = inputxmldoc3.CreateElement("AssetAccountRef");
                                                ItemAdd.AppendChild(AccountRefAssests);
                                                XmlElement AssestsFullName3 = inputxmldoc3.CreateElement("FullName");
                                                AssestsFullName3.InnerText = defaultSettings.AssetAccount;
                                                AccountRefAssests.AppendChild(AssestsFullName3);
                                            }
                                            string inputxml3 = inputxmldoc3.OuterXml;
                                            string outxml3 = string.Empty;
                                            try
                                            {
                                                outxml3 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputxml3);
                                                XmlDocument outputXMLDoc3 = new XmlDocument();
                                                outputXMLDoc3.LoadXml(outxml3);
                                                string responseStatus3 = string.Empty;
                                                string strstatusMessage = string.Empty;

                                                // Severity and message are read from
                                                // ItemInventoryAddRs; a failure is shown and logged
                                                // as in the other item types.
                                                foreach (XmlNode outputXMLNode in outputXMLDoc3.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                {
                                                    responseStatus3 = outputXMLNode.Attributes["statusSeverity"].Value.ToString();
                                                    strstatusMessage = outputXMLNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputXMLDoc3.RemoveAll();

                                                if (responseStatus3 == "Error" || responseStatus3 == "Warn")
                                                {
                                                    ErrorSummary es = new ErrorSummary(strstatusMessage);
                                                    es.ShowDialog();

                                                    CommonUtilities.WriteErrorLog(strstatusMessage);
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }

                                            #endregion

                                        }

                                    }
                                }
                                  
                            }
                            }

                            #endregion
                        }
                    }



                }
                else
                {
                    return null;
                }
            }

            // Log folder: read from the LOGS app setting. A value that starts with the directory
            // separator is taken as relative to the application's startup folder, which has no
            // trailing separator.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // The Program Files part of the path is swapped for the shared documents
                    // folder, choosing the XP layout when OSName contains XP. Replace is
                    // case-sensitive, so only the exact text Program Files is changed; exceptions
                    // here are swallowed and the path stays as it was.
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
            // When the folder does not exist the same substitution is tried again, which also
            // covers LOGS values that did not begin with a separator, and the folder is then
            // created.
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
            // Deletes every file in the folder whose full path contains TI_Request; all other
            // files are kept.
            string[] strLogfiles = Directory.GetFiles(logDirectory);
            foreach (string strLogfileName in strLogfiles)
            {
                if (strLogfileName.Contains("TI_Request"))
                {
                    File.Delete(strLogfileName);
                }
            }

            // Reached only after both passes finish with no cancellation and no No answer on any
            // prompt.
            return priceLevelCollections;
          }
        }
}
