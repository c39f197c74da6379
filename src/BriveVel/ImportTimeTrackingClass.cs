/*
 * Turns the rows of a DataTable into TimeTrackingAddEntry objects, then sends qbXML requests so
 * that the customers, employees and service items those rows name exist in QuickBooks.
 * ImportTimeTrackingData makes two passes over the same rows. The first pass checks and converts
 * each column into an entry, asking the user through CommonUtilities.ShowMessage when a value is
 * invalid or too long. The second pass queries each referenced record and sends an add request
 * when the query status is Error or Warn. The isIgnoreAll field carries an Abort answer across
 * rows. Afterwards the configured log folder is resolved and its TI_Request files are deleted.
 */
using System;
using System.Linq;
using System.Data;
using EDI.Constant;
using System.Windows.Forms;
using System.Xml;
using QuickBookEntities;
using BriveVel;
using System.ComponentModel;
using System.IO;
using System.Configuration;

namespace BriveVel
{
    /// <summary>
    /// This module is used to read time tracking data from the data table and build the time tracking entries.
    /// Customers, employees and service items that are missing in QuickBooks are added before the entries are returned.
    /// </summary>
    public class ImportTimeTrackingClass
    {
        /// <summary>
        /// Backing field for GetInstance. It is null until the first call creates an instance, and
        /// every later call returns that same object. The constructor is public, so an object built
        /// with new is separate from this one and keeps its own isIgnoreAll value.
        /// </summary>
        private static ImportTimeTrackingClass m_ImportTimeTrackingClass;
        /// <summary>
        /// Set to true when the user answers Abort to any prompt in ImportTimeTrackingData. From
        /// then on, each later invalid or overlong value is kept as given without asking. It is
        /// reset at the start of every run. After a run ends it stays as it was on the instance
        /// until the next run, and because it is public, callers can read or change it.
        /// </summary>
        public bool isIgnoreAll = false;

        public ImportTimeTrackingClass()
        {

        }

        // This method returns the single instance of the ImportTimeTrackingClass.
        public static ImportTimeTrackingClass GetInstance()
        {
            if (m_ImportTimeTrackingClass == null)
                m_ImportTimeTrackingClass = new ImportTimeTrackingClass();
            return m_ImportTimeTrackingClass;
        }

        ///<summary>
        /// This method is used to import TimeTracking data into the Quickbooks and return the collection TimeTracking to preview grid
        ///</summary>
        public TimeTrackingAddCollection ImportTimeTrackingData(DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Entries are added in row order, one for each row that gets through the first pass;
            // rows skipped as all-null or by a Cancel answer leave no entry. The collection is
            // only returned if both passes and the log cleanup finish. Any early exit returns null
            // instead.
            TimeTrackingAddCollection TimeTrackingCollection = new TimeTrackingAddCollection();
            // Each run starts with prompting turned on, even if an earlier run on this shared
            // instance ended with isIgnoreAll set.
            isIgnoreAll = false;

            // The progress worker is taken from the form registered under the name
            // TransactionImporter, so that form must be open. If it is not, the FormCollection
            // indexer yields null and reading backgroundWorkerProcessLoader throws before any row
            // is read.
            TransactionImporter.TransactionImporter objFrmTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // CancellationPending is checked once per row in each pass. A cancel request therefore
            // takes effect between rows, never in the middle of one row's prompts or QuickBooks
            // requests.
            BackgroundWorker bgWorker = objFrmTransactionImporter.backgroundWorkerProcessLoader;

            // First pass: builds an entry from each row without contacting QuickBooks. Each field
            // block below reads its column only if the table has that column and the cell's text
            // is non-empty. A missing column and a blank cell both leave the entry's property at
            // its default.
            foreach (DataRow dr in dt.Rows)
            {
                // When cancellation has been requested, the else branch returns null and every
                // entry built so far is dropped. The second pass and the log cleanup then never
                // run.
                if (!bgWorker.CancellationPending)
                {
                    // The all-null check sits in a try with an empty catch. If the check throws,
                    // the exception is swallowed and the row is processed as normal.
                    try
                    {
                        #region checkrow
                        // count tallies null cells, and isColValueEmpty ends true only if every
                        // column is null. Trace with three columns, all null: count goes to 1 and
                        // then 2, and the flag is reset each time because count is below 3. On the
                        // last column count reaches 3, the flag stays true and the row is skipped.
                        // If any column holds a value, the flag is either reset on a null column
                        // or set false by that non-null one.
                        int count = 0;
                        bool isColValueEmpty = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // IsNull tests for DBNull in the column and does not look at the text.
                            // Empty strings and whitespace count as values, so a row of empty
                            // strings is not skipped here.
                            isColValueEmpty = dr.IsNull(dt.Columns[j]);
                            if (isColValueEmpty)
                            {
                                count++;
                                if (count != dt.Columns.Count)
                                {
                                    isColValueEmpty = false;
                                    continue;
                                }
                            }
                        }
                        // The continue leaves the try and moves on to the next row, so a fully
                        // null row gets no entry. The second pass has no such check and still
                        // visits that row.
                        if (isColValueEmpty && count == dt.Columns.Count)
                            continue;
                        #endregion
                    }
                    catch { }

                    #region declaration
                    // One entry per row. It is filled field by field and added at the end of the
                    // loop body, so a continue from any prompt below discards it along with
                    // whatever was already set.
                    TimeTrackingAddEntry TimeTrackingEntry = new TimeTrackingAddEntry();
                    #endregion

                    #region  TxnDate

                    DateTime dtTimeTracking = new DateTime();
                    string strDate = string.Empty;
                    // TxnDate is stored as yyyy-MM-dd text when it parses. DateTime.TryParse is
                    // tried first with the current culture, so the same text can be read
                    // differently on machines with other regional settings. Only when that fails
                    // is an exact dd/MM/yyyy parse with the invariant culture tried. Text that
                    // neither parse accepts goes to the user prompt.
                    if ((dt.Columns.Contains("TxnDate")) && dr["TxnDate"].ToString() != string.Empty)
                    {
                        strDate = dr["TxnDate"].ToString();

                        if (!DateTime.TryParse(strDate, out dtTimeTracking))
                        {
                            bool isValidDate = false;
                            DateTime today = new DateTime();
                            try
                            {
                                // ParseExact needs the whole text to match dd/MM/yyyy exactly: a
                                // two-digit day and month and a four-digit year. A mismatch throws
                                // and is caught just below, which sets isValidDate false instead
                                // of stopping the loop.
                                today = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                isValidDate = true;
                            }
                            catch
                            {
                                isValidDate = false;
                            }

                            if (!isValidDate)
                            {
                                // Prompt handling used by every field block in this loop. The
                                // dialog result is compared by its enum name. Cancel skips this
                                // row, and No abandons the whole import by returning null. Ignore
                                // keeps the raw value for this row only. Abort keeps the raw value
                                // and sets isIgnoreAll, so later bad values are kept without
                                // asking. A result with any other name matches none of the tests,
                                // which leaves the field unset while the row carries on.
                                if (!isIgnoreAll)
                                {
                                    string message = "This TxnDate (" + strDate + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks." +
                                        "If Ignore it will proceed.";
                                    // ShowMessage waits for the user's answer. A run with many bad
                                    // values therefore stops at each one unless Abort is chosen,
                                    // and the same call and answer handling recur for every field
                                    // below.
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // This continue belongs to the foreach over rows, because
                                        // the checks around it are if blocks, not loops. The entry
                                        // being built is simply dropped and never reaches the
                                        // collection.
                                        continue;
                                    }
                                    if (Convert.ToString(result) == "No")
                                    {
                                        // Returning here ends the import with null. Entries
                                        // already built are dropped, and no QuickBooks query, add
                                        // request or log cleanup happens for any row.
                                        return null;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Text that failed both parses is passed through as typed,
                                        // so the entry can carry a TxnDate that is not in
                                        // yyyy-MM-dd form.
                                        TimeTrackingEntry.TxnDate = strDate;
                                    }
                                    // Abort keeps this value and also turns prompting off for the
                                    // rest of the run, including the later fields of this same
                                    // row.
                                    if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        TimeTrackingEntry.TxnDate = strDate;
                                    }
                                }
                                else
                                    TimeTrackingEntry.TxnDate = strDate;

                            }
                            else
                            {
                                // Only the dd/MM/yyyy fallback reaches here. The result is
                                // re-formatted, so day-first text that the current culture
                                // rejected is stored in year-month-day order.
                                dtTimeTracking = today;
                                TimeTrackingEntry.TxnDate = today.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            TimeTrackingEntry.TxnDate = dtTimeTracking.ToString("yyyy-MM-dd");
                        }
                    }

                    #endregion

                    #region EntityFullName

                    // EntityFullName is capped at 1000 characters. Within the limit, or when
                    // isIgnoreAll is already set, the full text is kept. Over the limit with a
                    // prompt, Ignore keeps only the first 1000 characters while Abort keeps the
                    // whole text, so the two answers differ in more than whether later prompts
                    // appear. The EntityRef is built from an empty string and the name.
                    if ((dt.Columns.Contains("EntityFullName")) && dr["EntityFullName"].ToString() != string.Empty)
                    {
                        if (dr["EntityFullName"].ToString().Length > 1000)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This Entity name (" + dr["EntityFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                            "If you press cancel this record will not be added to QuickBooks." +
                            "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.EntityRef = new EntityRef( string.Empty, dr["EntityFullName"].ToString());
                                    // Once the first EntityRef is built, its FullName and ListID
                                    // decide the outcome. If both are null, FullName is set to
                                    // null again and the untruncated ref stays. Otherwise the ref
                                    // is rebuilt from Substring(0, 1000), which cannot run past
                                    // the end because this branch only sees text longer than 1000
                                    // characters.
                                    if (TimeTrackingEntry.EntityRef.FullName == null && TimeTrackingEntry.EntityRef.ListID == null)
                                        TimeTrackingEntry.EntityRef.FullName = null;
                                    else
                                        TimeTrackingEntry.EntityRef = new EntityRef( string.Empty, dr["EntityFullName"].ToString().Substring(0, 1000));
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.EntityRef = new EntityRef( string.Empty, dr["EntityFullName"].ToString());
                                    if (TimeTrackingEntry.EntityRef.FullName == null && TimeTrackingEntry.EntityRef.ListID == null)
                                        TimeTrackingEntry.EntityRef.FullName = null;
                                }
                            }
                            else
                            {
                                // With isIgnoreAll already set, the overlong name is kept whole
                                // without a prompt. This matches the Abort answer, not Ignore.
                                TimeTrackingEntry.EntityRef = new EntityRef(string.Empty, dr["EntityFullName"].ToString());
                                if (TimeTrackingEntry.EntityRef.FullName == null && TimeTrackingEntry.EntityRef.ListID == null)
                                    TimeTrackingEntry.EntityRef.FullName = null;
                            }
                        }
                        else
                        {
                            // A name of 1000 characters or fewer is stored as read, without
                            // trimming. The null test after it only rewrites FullName when
                            // FullName is already null.
                            TimeTrackingEntry.EntityRef = new EntityRef( string.Empty, dr["EntityFullName"].ToString());
                            if (TimeTrackingEntry.EntityRef.FullName == null && TimeTrackingEntry.EntityRef.ListID == null)
                                TimeTrackingEntry.EntityRef.FullName = null;
                        }
                    }

                    #endregion

                    #region CustomerFullName

                    // Customer names follow the same 1000-character rule as EntityFullName. Ignore
                    // truncates through Substring(0, 1000) unless the first CustomerRef's FullName
                    // is null, and Abort keeps the full text. The prompt text does not include the
                    // name. The second pass reads the column again and splits it on colons to
                    // check and add customers, so any truncation here does not reach those
                    // requests.
                    if ((dt.Columns.Contains("CustomerFullName")) && dr["CustomerFullName"].ToString() != string.Empty)
                    {
                        string parse_CustomerFullName = dr["CustomerFullName"].ToString();
                        if (parse_CustomerFullName.Length > 1000)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This Customer fullname is exceeded maximum length of quickbooks ." +
                                 "If you press cancel this record will not be added to QuickBooks." +
                                 "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                    if (TimeTrackingEntry.CustomerRef.FullName == null)
                                        TimeTrackingEntry.CustomerRef.FullName = null;
                                    else
                                        TimeTrackingEntry.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString().Substring(0, 1000));
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                    if (TimeTrackingEntry.CustomerRef.FullName == null)
                                        TimeTrackingEntry.CustomerRef.FullName = null;
                                }
                            }
                            else
                            {
                                TimeTrackingEntry.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                                if (TimeTrackingEntry.CustomerRef.FullName == null)
                                    TimeTrackingEntry.CustomerRef.FullName = null;
                            }

                        }
                        else
                        {
                            TimeTrackingEntry.CustomerRef = new CustomerRef(dr["CustomerFullName"].ToString());
                            if (TimeTrackingEntry.CustomerRef.FullName == null)
                                TimeTrackingEntry.CustomerRef.FullName = null;
                        }
                    }
                    #endregion

                    #region ItemServiceFullName

                    // Service item names use the same 1000-character limit and the same answers as
                    // customer names: Ignore truncates, while Abort or an already-set isIgnoreAll
                    // keeps the full text. The second pass reads the cell again and splits it on
                    // colons, so truncation here does not change which items it queries or adds.
                    if ((dt.Columns.Contains("ItemServiceFullName")) && dr["ItemServiceFullName"].ToString() != string.Empty)
                    {
                        if (dr["ItemServiceFullName"].ToString().Length > 1000)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This ItemService full name (" + dr["ItemServiceFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                              "If you press cancel this record will not be added to QuickBooks." +
                              "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.ItemServiceRef = new ItemServiceRef(dr["ItemServiceFullName"].ToString());
                                    if (TimeTrackingEntry.ItemServiceRef.FullName == null)
                                        TimeTrackingEntry.ItemServiceRef.FullName = null;
                                    else
                                        TimeTrackingEntry.ItemServiceRef = new ItemServiceRef(dr["ItemServiceFullName"].ToString().Substring(0, 1000));
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.ItemServiceRef = new ItemServiceRef(dr["ItemServiceFullName"].ToString());
                                    if (TimeTrackingEntry.ItemServiceRef.FullName == null)
                                        TimeTrackingEntry.ItemServiceRef.FullName = null;
                                }
                            }
                            else
                            {
                                TimeTrackingEntry.ItemServiceRef = new ItemServiceRef(dr["ItemServiceFullName"].ToString());
                                if (TimeTrackingEntry.ItemServiceRef.FullName == null)
                                    TimeTrackingEntry.ItemServiceRef.FullName = null;

                            }

                        }
                        else
                        {
                            TimeTrackingEntry.ItemServiceRef = new ItemServiceRef(dr["ItemServiceFullName"].ToString());
                            if (TimeTrackingEntry.ItemServiceRef.FullName == null)
                                TimeTrackingEntry.ItemServiceRef.FullName = null;
                        }
                    }

                    #endregion

                    #region Duration

                    // Duration is converted to the ISO 8601 style PT…H…M…S form. Text that
                    // DateTime.TryParse accepts is read as a time of day. Otherwise, text already
                    // containing PT passes through. Text with ':' or '.' is split into hour,
                    // minute and optional second parts. Anything else is copied unchanged, so a
                    // bare "90" stays "90".
                    if ((dt.Columns.Contains("Duration")) && dr["Duration"].ToString() != string.Empty)
                    {
                        string _strDate = string.Empty;
                        try
                        {
                            DateTime Duration = new DateTime();
                            if (!DateTime.TryParse(dr["Duration"].ToString(), out Duration))
                            {
                                _strDate = dr["Duration"].ToString();
                                // A value containing PT anywhere is taken as already converted and
                                // is stored without checking the rest of it.
                                if (_strDate.Contains("PT"))
                                {
                                    TimeTrackingEntry.Duration = _strDate;
                                }
                                else
                                {
                                    string g_strDate = "PT";

                                    // Colon text is split into parts with no numeric check, and
                                    // each part is appended with its unit letter and no padding.
                                    // Two parts give hours and minutes. For example, "25:10" is
                                    // rejected by TryParse because 25 is not an hour, and it
                                    // becomes "PT25H10M". Three or more parts give hours, minutes
                                    // and seconds from the first three parts, and any further
                                    // parts are dropped.
                                    if (_strDate.Contains(":"))
                                    {
                                        string[] _arrayDur = _strDate.Split(new char[] { ':' });
                                        if (_arrayDur.Length == 2)
                                        {
                                            g_strDate += _arrayDur[0].ToString() + "H";
                                            g_strDate += _arrayDur[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            g_strDate += _arrayDur[0].ToString() + "H";
                                            g_strDate += _arrayDur[1].ToString() + "M";
                                            g_strDate += _arrayDur[2].ToString() + "S";

                                        }
                                        _arrayDur = null;
                                        TimeTrackingEntry.Duration = g_strDate;
                                    }
                                    else if (_strDate.Contains("."))
                                    {
                                        // The dot branch mirrors the colon branch, so the part
                                        // after the dot is read as minutes, not as a fraction of
                                        // an hour. Text "1.5" that TryParse rejects becomes
                                        // "PT1H5M", one hour and five minutes, not ninety minutes.
                                        string[] _arrayDur = _strDate.Split(new char[] { '.' });
                                        if (_arrayDur.Length == 2)
                                        {
                                            g_strDate += _arrayDur[0].ToString() + "H";
                                            g_strDate += _arrayDur[1].ToString() + "M";
                                        }
                                        else
                                        {
                                            g_strDate += _arrayDur[0].ToString() + "H";
                                            g_strDate += _arrayDur[1].ToString() + "M";
                                            g_strDate += _arrayDur[2].ToString() + "S";
                                        }
                                        _arrayDur = null;
                                        TimeTrackingEntry.Duration = g_strDate;
                                    }
                                    else
                                    {
                                        TimeTrackingEntry.Duration = _strDate;
                                    }
                                }
                            }
                            else
                            {
                                // A parsed value keeps only its time of day, formatted as
                                // two-digit 24-hour fields. Text "2:30" parses as 02:30 and
                                // becomes "PT02H30M00S". Text that parses as a date with no time
                                // gives "PT00H00M00S", because the date part is discarded.
                                _strDate = Duration.ToString("HH:mm:ss");
                                string outputDuration = "PT";
                                string[] Durarr = _strDate.Split(new char[] { ':' });
                                outputDuration += Durarr[0].ToString() + "H";
                                outputDuration += Durarr[1].ToString() + "M";
                                outputDuration += Durarr[2].ToString() + "S";
                                TimeTrackingEntry.Duration = outputDuration;
                            }
                        }
                        catch
                        {
                            // Any exception from the conversion above lands here and gets the same
                            // prompt answers as the other fields. Every branch that keeps the
                            // value stores the cell's raw text, not a partial conversion.
                            if (!isIgnoreAll)
                            {
                                string message = "This Duration (" + _strDate + ") is not valid for this mapping." +
                             "If you press cancel this record will not be added to QuickBooks." +
                              "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.Duration = dr["Duration"].ToString();
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.Duration = dr["Duration"].ToString();
                                }
                            }
                            else
                            {
                                TimeTrackingEntry.Duration = dr["Duration"].ToString();
                            }
                        }
                    }

                    #endregion

                    #region ClassFullName

                    // Class names use the same 1000-character limit and the same handling as
                    // customer and item names: Ignore truncates and Abort keeps the full text.
                    // They are only copied into the entry; the second pass does not check or add
                    // classes.
                    if ((dt.Columns.Contains("ClassFullName")) && dr["ClassFullName"].ToString() != string.Empty)
                    {
                        if (dr["ClassFullName"].ToString().Length > 1000)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This Class name (" + dr["ClassFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                "If you press cancel this record will not be added to QuickBooks." +
                                "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                    if (TimeTrackingEntry.ClassRef.FullName == null)
                                        TimeTrackingEntry.ClassRef.FullName = null;
                                    else
                                        TimeTrackingEntry.ClassRef = new ClassRef(dr["ClassFullName"].ToString().Substring(0, 1000));
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                    if (TimeTrackingEntry.ClassRef.FullName == null)
                                        TimeTrackingEntry.ClassRef.FullName = null;
                                }

                            }
                            else
                            {
                                TimeTrackingEntry.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                                if (TimeTrackingEntry.ClassRef.FullName == null)
                                    TimeTrackingEntry.ClassRef.FullName = null;
                            }
                        }
                        else
                        {
                            TimeTrackingEntry.ClassRef = new ClassRef(dr["ClassFullName"].ToString());
                            if (TimeTrackingEntry.ClassRef.FullName == null)
                                TimeTrackingEntry.ClassRef.FullName = null;
                        }
                    }

                    #endregion

                    #region PayrollItemWageFullName
                    // Payroll wage item names are capped at 100 characters, not 1000, so Ignore
                    // here truncates with Substring(0, 100). As with classes, the second pass does
                    // not check or add this item.
                    if ((dt.Columns.Contains("PayrollItemWageFullName")) && dr["PayrollItemWageFullName"].ToString() != string.Empty)
                    {
                        if (dr["PayrollItemWageFullName"].ToString().Length > 100)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This PayrollItemWage name (" + dr["PayrollItemWageFullName"].ToString() + ") is exceeded maximum length of quickbooks ." +
                                "If you press cancel this record will not be added to QuickBooks." +
                                "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    TimeTrackingEntry.PayrollItemWageRef = new PayrollItemWageRef(dr["PayrollItemWageFullName"].ToString());
                                    if (TimeTrackingEntry.PayrollItemWageRef.FullName == null)
                                        TimeTrackingEntry.PayrollItemWageRef.FullName = null;
                                    else
                                        TimeTrackingEntry.PayrollItemWageRef = new PayrollItemWageRef(dr["PayrollItemWageFullName"].ToString().Substring(0, 100));
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.PayrollItemWageRef = new PayrollItemWageRef(dr["PayrollItemWageFullName"].ToString());
                                    if (TimeTrackingEntry.PayrollItemWageRef.FullName == null)
                                        TimeTrackingEntry.PayrollItemWageRef.FullName = null;
                                }

                            }
                            else
                            {
                                TimeTrackingEntry.PayrollItemWageRef = new PayrollItemWageRef(dr["PayrollItemWageFullName"].ToString());
                                if (TimeTrackingEntry.PayrollItemWageRef.FullName == null)
                                    TimeTrackingEntry.PayrollItemWageRef.FullName = null;
                            }
                        }
                        else
                        {
                            TimeTrackingEntry.PayrollItemWageRef = new PayrollItemWageRef(dr["PayrollItemWageFullName"].ToString());
                            if (TimeTrackingEntry.PayrollItemWageRef.FullName == null)
                                TimeTrackingEntry.PayrollItemWageRef.FullName = null;
                        }
                    }

                    #endregion

                    #region Notes

                    // Notes are limited by QBLengthConstants.MAXLENGTH_4000. Over the limit,
                    // Ignore stores the first MAXLENGTH_4000 characters directly, without the ref
                    // rebuilding that the name fields use. Abort, or an already-set isIgnoreAll,
                    // stores the whole text.
                    if ((dt.Columns.Contains("Notes")) && dr["Notes"].ToString() != string.Empty)
                    {
                        string parse_Notes = dr["Notes"].ToString();
                        if (parse_Notes.Length > QBLengthConstants.MAXLENGTH_4000)
                        {
                            if (!isIgnoreAll)
                            {
                                string message = "This Notes (" + dr["Notes"].ToString() + ") is exceeded maximum length of quickbooks ." +
                               "If you press cancel this record will not be added to QuickBooks." +
                                "If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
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
                                    // Substring cannot run past the end here, because this branch
                                    // only sees notes longer than the limit.
                                    TimeTrackingEntry.Notes = dr["Notes"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_4000);
                                }
                                if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    TimeTrackingEntry.Notes = dr["Notes"].ToString();
                                }
                            }
                            else
                            {
                                TimeTrackingEntry.Notes = dr["Notes"].ToString();
                            }
                        }
                        else
                        {
                            TimeTrackingEntry.Notes = dr["Notes"].ToString();
                        }
                    }

                    #endregion

                    #region BillableStatus

                    // BillableStatus is parsed against the BillableStatus enum, ignoring case, and
                    // written back as the enum's name. Text with different casing therefore takes
                    // the declared spelling. Enum.Parse also accepts numeric text, which comes
                    // back as the matching member name or as the number itself.
                    if ((dt.Columns.Contains("BillableStatus")) && dr["BillableStatus"].ToString() != string.Empty)
                    {
                        try
                        {
                            TimeTrackingEntry.BillableStatus = Convert.ToString((BillableStatus)Enum.Parse(typeof(BillableStatus), dr["BillableStatus"].ToString(), true));
                        }
                        catch
                        {
                            // Text that fails to parse is stored as given. Unlike the other
                            // checked fields, no prompt is shown, so no BillableStatus value stops
                            // or skips the row.
                            TimeTrackingEntry.BillableStatus = dr["BillableStatus"].ToString();
                        }
                    }
                    #endregion

                    #region IsBillable

                    // IsBillable accepts integers or the words true and false. Integer text is
                    // mapped by sign: "2" gives "true", while "0" and "-1" give "false". Other
                    // text is compared ignoring case, so "TRUE" is stored as "true". Anything
                    // else, such as "yes", sets message to a non-empty value and reaches the
                    // prompt.
                    if ((dt.Columns.Contains("IsBillable")) && dr["IsBillable"].ToString() != string.Empty)
                    {
                        int result = 0;
                        if (int.TryParse(dr["IsBillable"].ToString(), out result))
                        {
                            // The text is parsed a second time with Convert.ToInt32. It yields the
                            // same number TryParse already accepted, so a value such as "+3" also
                            // counts as true.
                            TimeTrackingEntry.IsBillable = Convert.ToInt32(dr["IsBillable"].ToString()) > 0 ? "true" : "false";
                        }
                        else
                        {
                            string message = string.Empty;
                            if (dr["IsBillable"].ToString().ToLower() == "true")
                                TimeTrackingEntry.IsBillable = dr["IsBillable"].ToString().ToLower();
                            else if (dr["IsBillable"].ToString().ToLower() == "false")
                                TimeTrackingEntry.IsBillable = dr["IsBillable"].ToString().ToLower();
                            else
                                message = "invalid";

                            // At this point message is only a flag. It is replaced with the prompt
                            // text before the dialog is shown.
                            if (message != string.Empty)
                            {
                                if (!isIgnoreAll)
                                {
                                    message = "This IsBillable (" + dr["IsBillable"].ToString() + ") is invalid for this mapping." +
                                     "If you press cancel this record will not be added to QuickBooks." +
                                    "If Ignore it will proceed.";
                                    DialogResult res = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(res) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(res) == "No")
                                    {
                                        return null;
                                    }
                                    if (Convert.ToString(res) == "Ignore")
                                    {
                                        // An invalid IsBillable kept by Ignore or Abort is stored
                                        // as the original text, case included. It is not lowered
                                        // like the two accepted words.
                                        TimeTrackingEntry.IsBillable = dr["IsBillable"].ToString();
                                    }
                                    if (Convert.ToString(res) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        TimeTrackingEntry.IsBillable = dr["IsBillable"].ToString();
                                    }
                                }
                                else
                                    TimeTrackingEntry.IsBillable = dr["IsBillable"].ToString();
                            }
                        }
                    }
                    #endregion

                    // The entry is added even when some or all of its fields were left unset,
                    // because no field is required here.
                    TimeTrackingCollection.Add(TimeTrackingEntry);
                }
                else
                {
                    return null;
                }
            }

            #region Adding into QuickBooks

            // Second pass: for each row, makes sure the named customer path, employee and service
            // item path exist, with one query and, if needed, one add request per record. It
            // visits every row again, including rows the first pass skipped as all-null or by a
            // Cancel answer, so those rows can still create records in QuickBooks. Requests go
            // through CommonUtilities' QBRequestProcessor with its QBSessionTicket.
            foreach (DataRow dr in dt.Rows)
            {
                if (!bgWorker.CancellationPending)
                {
                    if ((dt.Columns.Contains("CustomerFullName")) && dr["CustomerFullName"].ToString() != string.Empty)
                    {
                        string strPaentFullNameCustomer = dr["CustomerFullName"].ToString();
                        // With no colon in the name, a fifteen-slot array holds the whole name in
                        // slot 0 and nulls elsewhere, so the loop below only does work at k = 0.
                        // With a colon, Split replaces the array, and its length is the number of
                        // segments.
                        string[] arrayFullNamePaentCustomer = new string[15];

                        if (strPaentFullNameCustomer.Contains(":"))
                        {
                            // Split keeps empty strings, so leading, trailing or doubled colons
                            // produce empty segments. Those iterations do nothing, but the query
                            // path for later levels still includes them, because string.Join does
                            // not drop empty entries. For "A::B", the pass at k = 2 queries
                            // "A::B".
                            arrayFullNamePaentCustomer = strPaentFullNameCustomer.Split(new char[] { ':' });
                        }
                        else
                        {
                            arrayFullNamePaentCustomer[0] = dr["CustomerFullName"].ToString();
                        }
                        for (int k = 0; k < arrayFullNamePaentCustomer.Length; k++)
                        {
                            if (arrayFullNamePaentCustomer[k] != null && arrayFullNamePaentCustomer[k] != string.Empty)
                            {
                                #region Check Customer
                                // Each query is a fresh qbXML document. The version processing
                                // instruction takes CommonUtilities' SuportedVersion, and the
                                // message set uses stopOnError and holds a single CustomerQueryRq
                                // with requestID 1.
                                XmlDocument inputXmlDocCustomer = new XmlDocument();
                                inputXmlDocCustomer.AppendChild(inputXmlDocCustomer.CreateXmlDeclaration("1.0", null, null));
                                inputXmlDocCustomer.AppendChild(inputXmlDocCustomer.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXMLCustomer = inputXmlDocCustomer.CreateElement("QBXML");
                                inputXmlDocCustomer.AppendChild(qbXMLCustomer);
                                XmlElement qbXMLMsgsRqCustomer = inputXmlDocCustomer.CreateElement("QBXMLMsgsRq");
                                qbXMLCustomer.AppendChild(qbXMLMsgsRqCustomer);
                                qbXMLMsgsRqCustomer.SetAttribute("onError", "stopOnError");
                                XmlElement CustomerQueryRq = inputXmlDocCustomer.CreateElement("CustomerQueryRq");
                                qbXMLMsgsRqCustomer.AppendChild(CustomerQueryRq);
                                CustomerQueryRq.SetAttribute("requestID", "1");
                                XmlElement CustomerFullName = inputXmlDocCustomer.CreateElement("FullName");
                                // The query uses the colon path of segments 0..k, so each level's
                                // own existence decides whether segment k is added. For "A:B:C"
                                // the passes query "A", "A:B" and "A:B:C", and only the missing
                                // ones are attempted: "A", then "B" under "A", then "C" under "A:B".
                                CustomerFullName.InnerText = string.Join(":", arrayFullNamePaentCustomer, 0, k + 1);
                                CustomerQueryRq.AppendChild(CustomerFullName);

                                String inputXMLDocCustomer = inputXmlDocCustomer.OuterXml;
                                string outputXMLCustomer = string.Empty;
                                try
                                {
                                    // If the request throws, its message and stack trace are
                                    // logged and the segment is otherwise passed over. The output
                                    // stays empty, so the finally block does nothing and this
                                    // level is neither confirmed nor added.
                                    outputXMLCustomer = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDocCustomer);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // The query's statusSeverity decides whether to add. If
                                    // several CustomerQueryRs nodes appear, the last one's value
                                    // wins. Error or Warn is taken to mean the customer is absent
                                    // and leads to an add. Any other value, or no node at all,
                                    // leaves the customer alone. The parsed response is cleared
                                    // with RemoveAll before the add is built.
                                    if (outputXMLCustomer != string.Empty)
                                    {
                                        XmlDocument outputXMLDocAccount = new XmlDocument();
                                        // LoadXml throws on a response that is not well-formed
                                        // XML. Because it runs inside finally, the catch above
                                        // does not handle that exception, and it leaves
                                        // ImportTimeTrackingData.
                                        outputXMLDocAccount.LoadXml(outputXMLCustomer);
                                        string _strStatusSeverityCustomer = string.Empty;
                                        foreach (XmlNode aNode in outputXMLDocAccount.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                                        {
                                            _strStatusSeverityCustomer = aNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDocAccount.RemoveAll();
                                        if (_strStatusSeverityCustomer == "Error" || _strStatusSeverityCustomer == "Warn")
                                        {
                                            // The add request uses the same envelope as the query:
                                            // the same qbXML version instruction, stopOnError, and
                                            // a single CustomerAddRq with requestID 1.
                                            XmlDocument inputCustomerDoc = new XmlDocument();
                                            inputCustomerDoc.AppendChild(inputCustomerDoc.CreateXmlDeclaration("1.0", null, null));
                                            inputCustomerDoc.AppendChild(inputCustomerDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXMLInput = inputCustomerDoc.CreateElement("QBXML");
                                            inputCustomerDoc.AppendChild(qbXMLInput);
                                            XmlElement qbXMLMsgsRq = inputCustomerDoc.CreateElement("QBXMLMsgsRq");
                                            qbXMLInput.AppendChild(qbXMLMsgsRq);
                                            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                            XmlElement CustomerAddRq = inputCustomerDoc.CreateElement("CustomerAddRq");
                                            qbXMLMsgsRq.AppendChild(CustomerAddRq);
                                            CustomerAddRq.SetAttribute("requestID", "1");
                                            XmlElement CustomerAdd = inputCustomerDoc.CreateElement("CustomerAdd");
                                            CustomerAddRq.AppendChild(CustomerAdd);

                                            // The add carries only segment k as its Name. Its
                                            // place in the hierarchy comes from ParentRef.
                                            XmlElement Name = inputCustomerDoc.CreateElement("Name");
                                            Name.InnerText = arrayFullNamePaentCustomer[k];
                                            CustomerAdd.AppendChild(Name);

                                            // ParentRef is attached only for the second and third
                                            // levels. For "A:B:C", k = 1 sends parent "A" and k =
                                            // 2 sends parent "A:B". At k = 0, and at any level
                                            // with k of 3 or more, the request has no ParentRef.
                                            if (k > 0 && k <= 2)
                                            {
                                                if (arrayFullNamePaentCustomer[k] != null && arrayFullNamePaentCustomer[k] != string.Empty)
                                                {
                                                    XmlElement ParentRef = inputCustomerDoc.CreateElement("ParentRef");
                                                    CustomerAdd.AppendChild(ParentRef);
                                                    if (k == 2)
                                                    {
                                                        XmlElement Parent = inputCustomerDoc.CreateElement("FullName");
                                                        Parent.InnerText = arrayFullNamePaentCustomer[k - 2] + ":" + arrayFullNamePaentCustomer[k - 1];
                                                        ParentRef.AppendChild(Parent);
                                                    }
                                                    else if (k == 1)
                                                    {
                                                        XmlElement Parent = inputCustomerDoc.CreateElement("FullName");
                                                        Parent.InnerText = arrayFullNamePaentCustomer[k - 1];
                                                        ParentRef.AppendChild(Parent);
                                                    }
                                                }
                                            }
                                            // BillAddress is created when the table has any Bill*
                                            // column at all. If every such cell in this row is
                                            // empty, an empty BillAddress element is sent. The
                                            // same address values go into the add request for
                                            // every missing level of the path, parent and child
                                            // alike.
                                            if (dt.Columns.Contains("BillAddr1") || dt.Columns.Contains("BillAddr2") || dt.Columns.Contains("BillAddr3") || dt.Columns.Contains("BillAddr4") || dt.Columns.Contains("BillAddr5") || dt.Columns.Contains("BillCity") || dt.Columns.Contains("BillState") || dt.Columns.Contains("BillPostalCode") || dt.Columns.Contains("BillCountry") || dt.Columns.Contains("BillNote"))
                                            {
                                                XmlElement BillAddress = inputCustomerDoc.CreateElement("BillAddress");
                                                CustomerAdd.AppendChild(BillAddress);

                                                // Address children are appended in a fixed order:
                                                // Addr1 to Addr5, City, State, PostalCode, Country,
                                                // Note. qbXML expects elements in its schema order,
                                                // so these blocks need to keep this sequence.
                                                if (dt.Columns.Contains("BillAddr1") && dr["BillAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr1 = inputCustomerDoc.CreateElement("Addr1");
                                                    Addr1.InnerText = dr["BillAddr1"].ToString();
                                                    BillAddress.AppendChild(Addr1);

                                                }
                                                if (dt.Columns.Contains("BillAddr2") && dr["BillAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr2 = inputCustomerDoc.CreateElement("Addr2");
                                                    Addr2.InnerText = dr["BillAddr2"].ToString();
                                                    BillAddress.AppendChild(Addr2);

                                                }
                                                if (dt.Columns.Contains("BillAddr3") && dr["BillAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr3 = inputCustomerDoc.CreateElement("Addr3");
                                                    Addr3.InnerText = dr["BillAddr3"].ToString();
                                                    BillAddress.AppendChild(Addr3);

                                                }
                                                if (dt.Columns.Contains("BillAddr4") && dr["BillAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr4 = inputCustomerDoc.CreateElement("Addr4");
                                                    Addr4.InnerText = dr["BillAddr4"].ToString();
                                                    BillAddress.AppendChild(Addr4);

                                                }
                                                if (dt.Columns.Contains("BillAddr5") && dr["BillAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr5 = inputCustomerDoc.CreateElement("Addr5");
                                                    Addr5.InnerText = dr["BillAddr5"].ToString();
                                                    BillAddress.AppendChild(Addr5);

                                                }
                                                if (dt.Columns.Contains("BillCity") && dr["BillCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement City = inputCustomerDoc.CreateElement("City");
                                                    City.InnerText = dr["BillCity"].ToString();
                                                    BillAddress.AppendChild(City);

                                                }
                                                if (dt.Columns.Contains("BillState") && dr["BillState"].ToString() != string.Empty)
                                                {
                                                    XmlElement State = inputCustomerDoc.CreateElement("State");
                                                    State.InnerText = dr["BillState"].ToString();
                                                    BillAddress.AppendChild(State);

                                                }
                                                if (dt.Columns.Contains("BillPostalCode") && dr["BillPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement PostalCode = inputCustomerDoc.CreateElement("PostalCode");
                                                    PostalCode.InnerText = dr["BillPostalCode"].ToString();
                                                    BillAddress.AppendChild(PostalCode);

                                                }
                                                if (dt.Columns.Contains("BillCountry") && dr["BillCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement Country = inputCustomerDoc.CreateElement("Country");
                                                    Country.InnerText = dr["BillCountry"].ToString();
                                                    BillAddress.AppendChild(Country);

                                                }
                                                if (dt.Columns.Contains("BillNote") && dr["BillNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement Note = inputCustomerDoc.CreateElement("Note");
                                                    Note.InnerText = dr["BillNote"].ToString();
                                                    BillAddress.AppendChild(Note);
                                                }
                                            }
                                            // ShipAddress follows the same rule as BillAddress:
                                            // any Ship* column in the table creates the element,
                                            // and only non-empty cells add children, in the same
                                            // order.
                                            if (dt.Columns.Contains("ShipAddr1") || dt.Columns.Contains("ShipAddr2") || dt.Columns.Contains("ShipAddr3") || dt.Columns.Contains("ShipAddr4") || dt.Columns.Contains("ShipAddr5") || dt.Columns.Contains("ShipCity") || dt.Columns.Contains("ShipState") || dt.Columns.Contains("ShipPostalCode") || dt.Columns.Contains("ShipCountry") || dt.Columns.Contains("ShipNote"))
                                            {
                                                XmlElement ShipAddress = inputCustomerDoc.CreateElement("ShipAddress");
                                                CustomerAdd.AppendChild(ShipAddress);

                                                if (dt.Columns.Contains("ShipAddr1") && dr["ShipAddr1"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr1 = inputCustomerDoc.CreateElement("Addr1");
                                                    Addr1.InnerText = dr["ShipAddr1"].ToString();
                                                    ShipAddress.AppendChild(Addr1);

                                                }
                                                if (dt.Columns.Contains("ShipAddr2") && dr["ShipAddr2"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr2 = inputCustomerDoc.CreateElement("Addr2");
                                                    Addr2.InnerText = dr["ShipAddr2"].ToString();
                                                    ShipAddress.AppendChild(Addr2);

                                                }
                                                if (dt.Columns.Contains("ShipAddr3") && dr["ShipAddr3"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr3 = inputCustomerDoc.CreateElement("Addr3");
                                                    Addr3.InnerText = dr["ShipAddr3"].ToString();
                                                    ShipAddress.AppendChild(Addr3);

                                                }
                                                if (dt.Columns.Contains("ShipAddr4") && dr["ShipAddr4"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr4 = inputCustomerDoc.CreateElement("Addr4");
                                                    Addr4.InnerText = dr["ShipAddr4"].ToString();
                                                    ShipAddress.AppendChild(Addr4);

                                                }
                                                if (dt.Columns.Contains("ShipAddr5") && dr["ShipAddr5"].ToString() != string.Empty)
                                                {
                                                    XmlElement Addr5 = inputCustomerDoc.CreateElement("Addr5");
                                                    Addr5.InnerText = dr["ShipAddr5"].ToString();
                                                    ShipAddress.AppendChild(Addr5);

                                                }
                                                if (dt.Columns.Contains("ShipCity") && dr["ShipCity"].ToString() != string.Empty)
                                                {
                                                    XmlElement City = inputCustomerDoc.CreateElement("City");
                                                    City.InnerText = dr["ShipCity"].ToString();
                                                    ShipAddress.AppendChild(City);

                                                }
                                                if (dt.Columns.Contains("ShipState") && dr["ShipState"].ToString() != string.Empty)
                                                {
                                                    XmlElement State = inputCustomerDoc.CreateElement("State");
                                                    State.InnerText = dr["ShipState"].ToString();
                                                    ShipAddress.AppendChild(State);

                                                }
                                                if (dt.Columns.Contains("ShipPostalCode") && dr["ShipPostalCode"].ToString() != string.Empty)
                                                {
                                                    XmlElement PostalCode = inputCustomerDoc.CreateElement("PostalCode");
                                                    PostalCode.InnerText = dr["ShipPostalCode"].ToString();
                                                    ShipAddress.AppendChild(PostalCode);

                                                }
                                                if (dt.Columns.Contains("ShipCountry") && dr["ShipCountry"].ToString() != string.Empty)
                                                {
                                                    XmlElement Country = inputCustomerDoc.CreateElement("Country");
                                                    Country.InnerText = dr["ShipCountry"].ToString();
                                                    ShipAddress.AppendChild(Country);

                                                }
                                                if (dt.Columns.Contains("ShipNote") && dr["ShipNote"].ToString() != string.Empty)
                                                {
                                                    XmlElement Note = inputCustomerDoc.CreateElement("Note");
                                                    Note.InnerText = dr["ShipNote"].ToString();
                                                    ShipAddress.AppendChild(Note);
                                                }
                                            }

                                            // OuterXml serialises the whole document, including
                                            // the declaration and the qbxml processing
                                            // instruction, as the request string.
                                            String inputCustomerXML = inputCustomerDoc.OuterXml;
                                            string outputCustomerXML = string.Empty;
                                            try
                                            {
                                                // As with the query, an add that throws is logged
                                                // and otherwise passed over. The loop then goes on
                                                // to the next segment, which is still queried and,
                                                // if missing, added with this segment named as its
                                                // parent.
                                                outputCustomerXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputCustomerXML);
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                            finally
                                            {
                                                // An add that threw leaves the output empty, so this
                                                // block is skipped. No dialog appears for a request
                                                // that never returned.
                                                if (outputCustomerXML != string.Empty)
                                                {
                                                    XmlDocument outputXMLDoc = new XmlDocument();
                                                    outputXMLDoc.LoadXml(outputCustomerXML);
                                                    // Only an Error status on CustomerAddRs is reported.
                                                    // Its statusMessage is shown in a modal ErrorSummary
                                                    // dialog, which holds up the import until it is
                                                    // closed, and is then written to the error log. Warn
                                                    // and other statuses pass without notice.
                                                    foreach (XmlNode aNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                                    {
                                                        string resStatusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                                                        if (resStatusSeverity == "Error")
                                                        {
                                                            string message = "New Customer could not be created into QuickBooks \n ";
                                                            message = message + aNode.Attributes["statusMessage"].Value.ToString() + "\n";
                                                            ErrorSummary obErSummary = new ErrorSummary(message);
                                                            obErSummary.ShowDialog();
                                                            CommonUtilities.WriteErrorLog(message);
                                                        }
                                                    }
                                                }

                                            }
                                        }

                                    }
                                }
                                #endregion
                            }
                        }
                    }

                    // The employee check runs whenever the EntityFullName column exists. It lacks
                    // the non-empty test the customer and item blocks use, so a row with a blank
                    // name still sends a query.
                    if (dt.Columns.Contains("EntityFullName"))
                    {
                        String EntityName = dr["EntityFullName"].ToString().Trim();
                        // The name is trimmed, and each run of whitespace is collapsed to one
                        // space before splitting, so "  A   B  C " becomes ["A", "B", "C"]. A name
                        // with no space becomes a one-element array. This cleaned-up form is used
                        // only to build the add request.
                        EntityName = System.Text.RegularExpressions.Regex.Replace(EntityName, @"\s+", " ");
                        string[] nameArr = null;
                        if (EntityName.Contains(" "))
                            nameArr = EntityName.Split(' ');
                        else
                        {
                            nameArr = new string[1];
                            nameArr[0] = EntityName;
                        }
                        #region Check Employee
                        // The employee query uses the same single-request envelope as the customer
                        // query, with one EmployeeQueryRq and requestID 1.
                        XmlDocument inputXmlDocEmployee = new XmlDocument();
                        inputXmlDocEmployee.AppendChild(inputXmlDocEmployee.CreateXmlDeclaration("1.0", null, null));
                        inputXmlDocEmployee.AppendChild(inputXmlDocEmployee.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement qbXMLEmployee = inputXmlDocEmployee.CreateElement("QBXML");
                        inputXmlDocEmployee.AppendChild(qbXMLEmployee);
                        XmlElement qbXMLMsgsRqEmployee = inputXmlDocEmployee.CreateElement("QBXMLMsgsRq");
                        qbXMLEmployee.AppendChild(qbXMLMsgsRqEmployee);
                        qbXMLMsgsRqEmployee.SetAttribute("onError", "stopOnError");
                        XmlElement EmployeeQueryRq = inputXmlDocEmployee.CreateElement("EmployeeQueryRq");
                        qbXMLMsgsRqEmployee.AppendChild(EmployeeQueryRq);
                        EmployeeQueryRq.SetAttribute("requestID", "1");
                        XmlElement EmployeeFullName = inputXmlDocEmployee.CreateElement("FullName");
                        // The FullName filter is the cell text as read. Extra spaces in the cell
                        // are sent here, even though the add request below uses the collapsed
                        // words.
                        EmployeeFullName.InnerText = dr["EntityFullName"].ToString();
                        EmployeeQueryRq.AppendChild(EmployeeFullName);

                        String inputXMLDocEmployee = inputXmlDocEmployee.OuterXml;
                        string outputXMLEmployee = string.Empty;
                        try
                        {
                            outputXMLEmployee = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDocEmployee);
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            // An empty output, left after a thrown request, means nothing is
                            // attempted for this row's employee.
                            if (outputXMLEmployee != string.Empty)
                            {
                                XmlDocument outputXMLDocAccount = new XmlDocument();
                                outputXMLDocAccount.LoadXml(outputXMLEmployee);
                                string _strStatusSeverityEmployee = string.Empty;
                                foreach (XmlNode aNode in outputXMLDocAccount.SelectNodes("/QBXML/QBXMLMsgsRs/EmployeeQueryRs"))
                                {
                                    _strStatusSeverityEmployee = aNode.Attributes["statusSeverity"].Value.ToString();
                                }
                                outputXMLDocAccount.RemoveAll();
                                // As for customers, Error or Warn from EmployeeQueryRs means the
                                // employee is added. If several EmployeeQueryRs nodes appear, the
                                // status of the last one is used.
                                if (_strStatusSeverityEmployee == "Error" || _strStatusSeverityEmployee == "Warn")
                                {
                                    XmlDocument inputEmployeeDoc = new XmlDocument();
                                    inputEmployeeDoc.AppendChild(inputEmployeeDoc.CreateXmlDeclaration("1.0", null, null));
                                    inputEmployeeDoc.AppendChild(inputEmployeeDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement qbXMLInput = inputEmployeeDoc.CreateElement("QBXML");
                                    inputEmployeeDoc.AppendChild(qbXMLInput);
                                    XmlElement qbXMLMsgsRq = inputEmployeeDoc.CreateElement("QBXMLMsgsRq");
                                    qbXMLInput.AppendChild(qbXMLMsgsRq);
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement EmployeeAddRq = inputEmployeeDoc.CreateElement("EmployeeAddRq");
                                    qbXMLMsgsRq.AppendChild(EmployeeAddRq);
                                    EmployeeAddRq.SetAttribute("requestID", "1");
                                    XmlElement EmployeeAdd = inputEmployeeDoc.CreateElement("EmployeeAdd");
                                    EmployeeAddRq.AppendChild(EmployeeAdd);

                                    // Words are mapped to name fields by count. One word gives
                                    // FirstName only. Two words give FirstName and LastName. Three
                                    // or more give FirstName, MiddleName and LastName from the
                                    // first three words. For "A B C D", the request carries A, B
                                    // and C, and D is dropped.
                                    for (int k = 0; k < 3; k++)
                                    {
                                        if (k == 0)
                                        {
                                            XmlElement FirstName = inputEmployeeDoc.CreateElement("FirstName");
                                            FirstName.InnerText = nameArr[k].ToString();
                                            EmployeeAdd.AppendChild(FirstName);
                                        }
                                        if (k == 1 && nameArr.Length > 2)
                                        {
                                            XmlElement MiddleName = inputEmployeeDoc.CreateElement("MiddleName");
                                            MiddleName.InnerText = nameArr[k].ToString();
                                            EmployeeAdd.AppendChild(MiddleName);
                                        }
                                        else if (k == 1 && nameArr.Length > 1)
                                        {
                                            XmlElement LastName = inputEmployeeDoc.CreateElement("LastName");
                                            LastName.InnerText = nameArr[k].ToString();
                                            EmployeeAdd.AppendChild(LastName);
                                        }
                                        if (k == 2 && nameArr.Length > 2)
                                        {
                                            XmlElement LastName = inputEmployeeDoc.CreateElement("LastName");
                                            LastName.InnerText = nameArr[k].ToString();
                                            EmployeeAdd.AppendChild(LastName);
                                        }
                                    }
                                    // Every employee added here gets EmployeePayrollInfo with
                                    // UseTimeDataToCreatePaychecks set to DoNotUseTimeData. No
                                    // other payroll, address or contact data from the row is sent.
                                    XmlElement EmployeePayrollInfo = inputEmployeeDoc.CreateElement("EmployeePayrollInfo");
                                    EmployeeAdd.AppendChild(EmployeePayrollInfo);
                                    XmlElement UseTimeDataToCreatePaychecks = inputEmployeeDoc.CreateElement("UseTimeDataToCreatePaychecks");
                                    UseTimeDataToCreatePaychecks.InnerText = "DoNotUseTimeData";
                                    EmployeePayrollInfo.AppendChild(UseTimeDataToCreatePaychecks);

                                    String inputEmpXML = inputEmployeeDoc.OuterXml;
                                    string outputEmpXML = string.Empty;
                                    try
                                    {
                                        outputEmpXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputEmpXML);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        if (outputEmpXML != string.Empty)
                                        {
                                            XmlDocument outputXMLDoc = new XmlDocument();
                                            outputXMLDoc.LoadXml(outputEmpXML);
                                            // An Error status on EmployeeAddRs is only written to
                                            // the error log. There is no dialog, unlike the
                                            // customer add, so the import continues without
                                            // telling the user.
                                            foreach (XmlNode aNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/EmployeeAddRs"))
                                            {
                                                string resStatusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                                                if (resStatusSeverity == "Error")
                                                {
                                                    CommonUtilities.WriteErrorLog(aNode.Attributes["statusMessage"].Value.ToString());
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        #endregion
                    }
                    if ((dt.Columns.Contains("ItemServiceFullName")) && dr["ItemServiceFullName"].ToString() != string.Empty)
                    {
                        string strPaentFullNameService = dr["ItemServiceFullName"].ToString();
                        // Service item names are split the same way as customer names. With no
                        // colon, a fifteen-slot array has only slot 0 filled; otherwise the Split
                        // result is used. Null or empty segments are skipped.
                        string[] arrayFullNamePaentService = new string[15];

                        if (strPaentFullNameService.Contains(":"))
                        {
                            arrayFullNamePaentService = strPaentFullNameService.Split(new char[] { ':' });
                        }
                        else
                        {
                            arrayFullNamePaentService[0] = dr["ItemServiceFullName"].ToString();
                        }
                        for (int k = 0; k < arrayFullNamePaentService.Length; k++)
                        {
                            // j and l are the loop counters for building the parent path and the
                            // query path below. They restart at zero for each segment.
                            int j = 0;
                            int l = 0;
                            if (arrayFullNamePaentService[k] != null && arrayFullNamePaentService[k] != string.Empty)
                            {
                                #region Check Service Item
                                XmlDocument inputXmlDocItemService = new XmlDocument();
                                inputXmlDocItemService.AppendChild(inputXmlDocItemService.CreateXmlDeclaration("1.0", null, null));
                                inputXmlDocItemService.AppendChild(inputXmlDocItemService.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXMLItemService = inputXmlDocItemService.CreateElement("QBXML");
                                inputXmlDocItemService.AppendChild(qbXMLItemService);
                                XmlElement qbXMLMsgsRqItemService = inputXmlDocItemService.CreateElement("QBXMLMsgsRq");
                                qbXMLItemService.AppendChild(qbXMLMsgsRqItemService);
                                qbXMLMsgsRqItemService.SetAttribute("onError", "stopOnError");
                                XmlElement ItemServiceQueryRq = inputXmlDocItemService.CreateElement("ItemServiceQueryRq");
                                qbXMLMsgsRqItemService.AppendChild(ItemServiceQueryRq);
                                ItemServiceQueryRq.SetAttribute("requestID", "1");
                                // For k above zero, the query path is built from trimmed segments
                                // 0..k, each followed by a colon. For "A:B" at k = 1, the FullName
                                // text is "A:B:", with a trailing colon. At k = 0, the untrimmed
                                // segment alone is sent. If every part trims to empty, the
                                // ItemServiceQueryRq is sent without a FullName element.
                                if (k > 0)
                                {
                                    if (arrayFullNamePaentService[k] != null && arrayFullNamePaentService[k] != string.Empty)
                                    {
                                        XmlElement ItemServiceFullName = inputXmlDocItemService.CreateElement("FullName");
                                        for (l = 0; l <= k; l++)
                                        {
                                            // Segments are trimmed here, but not in the k = 0
                                            // query or in the Name of the add request. Spaces
                                            // around a top-level name, or around the new segment's
                                            // Name, are therefore sent as read.
                                            if (arrayFullNamePaentService[l].Trim() != string.Empty)
                                            {
                                                ItemServiceFullName.InnerText += arrayFullNamePaentService[l].Trim() + ":";
                                            }
                                        }

                                        if (ItemServiceFullName.InnerText != string.Empty)
                                        {
                                            ItemServiceQueryRq.AppendChild(ItemServiceFullName);
                                        }
                                    }
                                }

                                else
                                {
                                    XmlElement ItemServiceFullName = inputXmlDocItemService.CreateElement("FullName");
                                    ItemServiceFullName.InnerText = arrayFullNamePaentService[k];
                                    ItemServiceQueryRq.AppendChild(ItemServiceFullName);
                                }


                                String inputXMLDocItemService = inputXmlDocItemService.OuterXml;
                                string outputXMLItemService = string.Empty;
                                try
                                {
                                    outputXMLItemService = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDocItemService);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    if (outputXMLItemService != string.Empty)
                                    {
                                        XmlDocument outputXMLDocItemService = new XmlDocument();
                                        // This LoadXml also runs in finally, as in the customer
                                        // and employee checks. A malformed response escapes the
                                        // method instead of being logged.
                                        outputXMLDocItemService.LoadXml(outputXMLItemService);
                                        string _strStatusSeverityItemService = string.Empty;
                                        foreach (XmlNode aNode in outputXMLDocItemService.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceQueryRs"))
                                        {
                                            _strStatusSeverityItemService = aNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDocItemService.RemoveAll();
                                        if (_strStatusSeverityItemService == "Error" || _strStatusSeverityItemService == "Warn")
                                        {
                                            // A missing service item is only added when
                                            // defaultSettings.Type is "Service". With any other
                                            // type, nothing is created for it and no message is
                                            // shown.
                                            if (defaultSettings.Type == "Service")
                                            {
                                                XmlDocument inputServiceDoc = new XmlDocument();
                                                inputServiceDoc.AppendChild(inputServiceDoc.CreateXmlDeclaration("1.0", null, null));
                                                inputServiceDoc.AppendChild(inputServiceDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXMLInput = inputServiceDoc.CreateElement("QBXML");
                                                inputServiceDoc.AppendChild(qbXMLInput);
                                                XmlElement qbXMLMsgsRq = inputServiceDoc.CreateElement("QBXMLMsgsRq");
                                                qbXMLInput.AppendChild(qbXMLMsgsRq);
                                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                                XmlElement ItemServiceAddRq = inputServiceDoc.CreateElement("ItemServiceAddRq");
                                                qbXMLMsgsRq.AppendChild(ItemServiceAddRq);
                                                ItemServiceAddRq.SetAttribute("requestID", "1");
                                                XmlElement ItemServiceAdd = inputServiceDoc.CreateElement("ItemServiceAdd");
                                                ItemServiceAddRq.AppendChild(ItemServiceAdd);
                                                XmlElement Name = inputServiceDoc.CreateElement("Name");
                                                // Name is the untrimmed segment k. The levels above
                                                // it are expressed only through ParentRef.
                                                Name.InnerText = arrayFullNamePaentService[k];
                                                ItemServiceAdd.AppendChild(Name);

                                                // The parent path joins trimmed segments 0..k-1,
                                                // each followed by a colon, so for "A:B:C" at k = 2
                                                // the ParentRef's FullName is "A:B:". Unlike the
                                                // customer block, there is no depth limit: every
                                                // level after the first gets a ParentRef.
                                                if (k > 0)
                                                {
                                                    if (arrayFullNamePaentService[k] != null && arrayFullNamePaentService[k] != string.Empty)
                                                    {
                                                        XmlElement ParentRef = inputServiceDoc.CreateElement("FullName");
                                                        for (j = 0; j <= k - 1; j++)
                                                        {
                                                            if (arrayFullNamePaentService[j].Trim() != string.Empty)
                                                            {
                                                                ParentRef.InnerText += arrayFullNamePaentService[j].Trim() + ":";
                                                            }

                                                        }
                                                        // ParentRef is attached only when at least one
                                                        // earlier segment is non-blank after trimming. If
                                                        // all of them are blank, the item is added at the
                                                        // top level.
                                                        if (ParentRef.InnerText != string.Empty)
                                                        {
                                                            XmlElement Parentcheck = inputServiceDoc.CreateElement("ParentRef");
                                                            ItemServiceAdd.AppendChild(Parentcheck);
                                                            Parentcheck.AppendChild(ParentRef);
                                                        }
                                                    }
                                                }
                                                // SalesTaxCodeRef is sent only when the default tax
                                                // code is non-empty and shorter than four
                                                // characters. Longer codes are left out of the
                                                // request.
                                                if (defaultSettings.TaxCode != string.Empty)
                                                {
                                                    if (defaultSettings.TaxCode.Length < 4)
                                                    {
                                                        XmlElement SalesTaxCodeRef = inputServiceDoc.CreateElement("SalesTaxCodeRef");
                                                        ItemServiceAdd.AppendChild(SalesTaxCodeRef);
                                                        XmlElement FullName = inputServiceDoc.CreateElement("FullName");
                                                        FullName.InnerText = defaultSettings.TaxCode;
                                                        SalesTaxCodeRef.AppendChild(FullName);
                                                    }
                                                }
                                                // SalesOrPurchase is built first but only attached
                                                // when an income account is set, and then it holds
                                                // just AccountRef with its FullName. With no income
                                                // account, the request has no SalesOrPurchase
                                                // element.
                                                XmlElement SalesOrPurchase = inputServiceDoc.CreateElement("SalesOrPurchase");
                                                bool SalesorPurchase = false;
                                                if (defaultSettings.IncomeAccount != string.Empty)
                                                {
                                                    XmlElement AccountRef = inputServiceDoc.CreateElement("AccountRef");
                                                    SalesOrPurchase.AppendChild(AccountRef);
                                                    XmlElement accountincometype = inputServiceDoc.CreateElement("FullName");
                                                    accountincometype.InnerText = defaultSettings.IncomeAccount;
                                                    AccountRef.AppendChild(accountincometype);
                                                    SalesorPurchase = true;
                                                }
                                                if (SalesorPurchase)
                                                {
                                                    ItemServiceAdd.AppendChild(SalesOrPurchase);
                                                }
                                                String inputXMLDoc = inputServiceDoc.OuterXml;
                                                string outputXMLDocqb = string.Empty;
                                                try
                                                {
                                                    // Here the response is parsed inside the try, so a
                                                    // failure to parse it is logged along with request
                                                    // errors. Error and Warn both show the statusMessage
                                                    // in an ErrorSummary dialog and log it, unlike the
                                                    // customer add, which reports only Error.
                                                    outputXMLDocqb = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc);
                                                    XmlDocument _outputXMLDoc = new XmlDocument();
                                                    _outputXMLDoc.LoadXml(outputXMLDocqb);
                                                    string _strStatusSeverity = string.Empty;
                                                    string _strstatusMessage = string.Empty;
                                                    foreach (XmlNode aNode in _outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs"))
                                                    {
                                                        _strStatusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                                                        _strstatusMessage = aNode.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    // Both statusSeverity and statusMessage come from
                                                    // the last ItemServiceAddRs node. When there is no
                                                    // such node, both stay empty and nothing is
                                                    // reported.
                                                    _outputXMLDoc.RemoveAll();
                                                    if (_strStatusSeverity == "Error" || _strStatusSeverity == "Warn")
                                                    {
                                                        ErrorSummary obErSummary = new ErrorSummary(_strstatusMessage);
                                                        obErSummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(_strstatusMessage);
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
                                #endregion
                            }
                        }
                    }
                }
                else
                {
                    // Cancelling during the second pass also returns null. This happens even
                    // though the entries are complete and any adds already sent to QuickBooks
                    // remain; the log cleanup is skipped.
                    return null;
                }
            }
            #endregion

            #region Process Report and File path

            // The log folder comes from the LOGS appSettings key and is written back through the
            // ref parameter for the caller. The key must be present, because the StartsWith call
            // below needs a non-null string.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");

            // A value starting with a directory separator is relative to the application folder.
            // After Application.StartupPath is prefixed, the text Program Files is replaced by the
            // shared documents folder, chosen by whether OSName contains XP. For example, an
            // install under C:\Program Files\App with LOGS set to \Logs gives
            // C:\Users\Public\Documents\App\Logs.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // The OSName check is wrapped in a try with an empty catch. If the check
                    // throws, the path keeps only the StartupPath prefix, with Program Files
                    // unreplaced.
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
            // When the resolved folder does not exist, the same Program Files replacement is
            // applied again. This also redirects an absolute LOGS value under Program Files, and
            // it changes nothing on a path already redirected. CreateDirectory then creates the
            // folder and any missing parent folders.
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

                // CreateDirectory is not wrapped in a try. A folder that cannot be created stops
                // the method with an exception after both passes have already run.
                Directory.CreateDirectory(logDirectory);
            }

            // Every file in the log folder whose full path contains TI_Request is deleted. The
            // test is on the whole path GetFiles returns, not just the file name, and subfolders
            // are not searched.
            string[] files = Directory.GetFiles(logDirectory);
            foreach (string file in files)
            {
                if (file.Contains("TI_Request"))
                {
                    // File.Delete is not wrapped either. A file held open elsewhere makes this
                    // call throw, and the collection is then never returned.
                    File.Delete(file);
                }
            }
            #endregion

            // The returned collection holds only the first-pass entries. Records created in the
            // second pass do not change them.
            return TimeTrackingCollection;
        }
    }
}
