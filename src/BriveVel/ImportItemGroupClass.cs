/*
 * Turns the rows of a DataTable into a collection of item group entries, each holding item lines
 * read from its rows. Rows whose Name matches an entry already in the collection only add a line
 * to that entry. ImportItemGroupData reports progress and checks for cancellation through the
 * background worker of the open TransactionImporter form. It checks each mapped column against a
 * length or boolean rule and asks the user through CommonUtilities.ShowMessage what to do with a
 * bad value. After the rows are done, it resolves and creates the log folder, deletes its
 * TI_Request files and passes the folder back through the ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using EDI.Constant;
using System.Data.SqlClient;
using System.Threading;
using System.Data;
using BriveVel;
using QuickBookEntities;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// Holds the item group import and two public prompt flags, both reset at the start of every
    /// import; GetInstance hands out one shared object of it.
    /// </summary>
    public class ImportItemGroupClass
    {
        //Declaration Of Members

        static ImportItemGroupClass m_ImportItemGroupClass;
        /// <summary>
        /// Set when the user answers Abort to any prompt; while true, every over-length or invalid
        /// value is kept as typed and no further prompt is shown. It is reset on each
        /// ImportItemGroupData call, so it lasts for one import only.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Reset to false together with isIgnoreAll at the start of each import.
        /// </summary>
        public bool isQuit = false;

        // Constructor
        public ImportItemGroupClass()
        {

        }
        //To Return object of The Class
        public static ImportItemGroupClass GetInstance()
        {
            // Creates the shared instance on the first call and returns that same object on every
            // later call, so its flags are shared by all callers of GetInstance.
            if (m_ImportItemGroupClass == null)
            {
                m_ImportItemGroupClass = new ImportItemGroupClass();
            }
            return m_ImportItemGroupClass;
        }
        /// <summary>
        /// Returns the built collection, or null if the user answers No to any prompt or the worker
        /// has a cancellation pending when a row is reached. The TransactionImporter form must be
        /// open, because its worker is read before any row is processed. logDirectory is
        /// overwritten with the resolved log folder only when the loop ends without returning null.
        /// </summary>
        public ItemGroupQBEntryCollection ImportItemGroupData(string QBFileName, System.Data.DataTable dt, ref string logDirectory,
            DefaultAccountSettings defaultSettings)
        {
            // Variable Declaration
            ItemGroupQBEntryCollection ItemGroupMapCol = new ItemGroupQBEntryCollection();
            // Clearing the flags here means an Abort answered in an earlier import does not
            // silence the prompts of this one.
            isIgnoreAll = false;
            isQuit = false;

            // One-based row number for the progress text; it advances for every row reached,
            // including empty rows and rows later skipped by a Cancel answer.
            int count = 1;
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker bgWorker = objTransactionImporter.backgroundWorkerProcessLoader;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Cancellation is checked before each row; once pending, the method returns null
                // at once and every entry built so far is dropped.
                if (!bgWorker.CancellationPending)
                {
                    // Waits 100 ms per row before reporting, so validating 500 rows takes at least
                    // 50 seconds.
                    System.Threading.Thread.Sleep(100);
                    // Always reports 0 percent; the row position is passed separately through
                    // ValidateRowCount on the shared CommonUtilities instance.
                    bgWorker.ReportProgress(0);
                    // count is read before it is incremented, so for a 12-row table the first row
                    // shows "Validating row 1 of 12..." and the last "Validating row 12 of 12...".
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + System.Convert.ToString(count++) + " of " + dt.Rows.Count + "...";
                    // Check Whether Row is Empty i.e any Row in Excell has all cells as NULl
                    try
                    {
                        // Skips rows in which every cell is DBNull. Any exception raised by this
                        // check is swallowed, and the row is then processed as non-empty.
                        int EmptyCount = 0;
                        Boolean isRowEmpty = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Only DBNull cells count as empty; a cell holding an empty string
                            // makes the row non-empty.
                            isRowEmpty = dr.IsNull(dt.Columns[j]);
                            if (isRowEmpty)
                            {
                                EmptyCount++;
                                if (EmptyCount != dt.Columns.Count)
                                {
                                    isRowEmpty = false;
                                }
                            }
                        }
                        // isRowEmpty holds the value from the last column, and stays true only
                        // when that column and all the others were null. With three columns all
                        // null, EmptyCount reaches 3 on the last pass and the row is skipped. With
                        // null, "x", null it reaches only 2, and the row goes on to validation.
                        if (isRowEmpty)
                        {
                            if (EmptyCount == dt.Columns.Count)
                            {
                                continue;
                            }
                        }
                    }
                    catch
                    {
                    }
                    string strDuplicateInfo = string.Empty;
                    // Check whether the required field Name exists
                    if (dt.Columns.Contains("Name"))
                    {
                        ItemGroupQBEntry itemGroupQBEntry = new ItemGroupQBEntry();
                            // Rows are grouped by Name: a match already in the collection sends
                            // the row to the else branch, which only adds a line to that entry.
                            // When the table has no Name column, every row passes through with
                            // nothing added and no prompt.
                            itemGroupQBEntry =ItemGroupMapCol.FindItemGroupEntry(dr["Name"].ToString());
                            if (itemGroupQBEntry == null && dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                // A long name kept with Ignore is stored truncated, so this second
                                // lookup with the first MAXLENGTH_31 characters lets later rows
                                // with the same long Name find that entry.
                                itemGroupQBEntry = ItemGroupMapCol.FindItemGroupEntry(dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                            }
                            //If Doesnot Exist Code to Add to List
                            if (itemGroupQBEntry == null)
                            {
                           // The new entry goes into the collection only at the end of this
                           // branch, so a Cancel answer anywhere in the row leaves no entry
                           // behind, and a later row with the same Name starts again. The header
                           // columns IsActive, ItemDesc, UnitOfMeasureSetFullName and
                           // IsPrintItemsInGroup are read only here, so their values on later rows
                           // with the same Name are not read. An empty Name cell leaves Name
                           // unassigned.
                           itemGroupQBEntry = new ItemGroupQBEntry();
                                // For  Name of Type String
                                if (dt.Columns.Contains("Name") && dr["Name"].ToString() != String.Empty)
                                {
                                    // An over-length name needs an answer unless isIgnoreAll is
                                    // already set; in that case the full name is kept without
                                    // asking.
                                    if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                    {
                                        if (!isIgnoreAll)
                                        {
                                            string strMsg = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            // The answer is compared by its enum name as text.
                                            // Cancel skips the whole row, No ends the import with
                                            // null, Ignore truncates, and Abort keeps the full
                                            // value and turns on isIgnoreAll. Any other answer
                                            // leaves Name unassigned and the row carries on.
                                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                            if (System.Convert.ToString(result) == "Cancel")
                                            {
                                                continue;
                                            }
                                            if (System.Convert.ToString(result) == "No")
                                            {
                                                return null;
                                            }
                                            if (System.Convert.ToString(result) == "Ignore")
                                            {
                                        // Keeps the first MAXLENGTH_31 characters, the same prefix
                                        // that the second lookup above searches for.
                                        itemGroupQBEntry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                            }
                                            if (System.Convert.ToString(result) == "Abort")
                                            {
                                                // From here on, every later prompt in this import is
                                                // skipped and every bad value is kept whole.
                                                isIgnoreAll = true;
                                                itemGroupQBEntry.Name = dr["Name"].ToString();
                                            }
                                        }
                                        else
                                        {
                                    itemGroupQBEntry.Name = dr["Name"].ToString();
                                        }
                                    }
                                    else
                                    {
                                itemGroupQBEntry.Name = dr["Name"].ToString();
                                    }
                                }
                                // For optional Field IsActive of type true or false
                                if (dt.Columns.Contains("IsActive"))
                                {
                                    // The text "<None>" and an empty cell both leave IsActive
                                    // unassigned.
                                    if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                                    {
                                        int errorcode = 0;
                                        if (Int32.TryParse(dr["IsActive"].ToString(), out errorcode))
                                        {
                                    // Any integer is read as a flag: "1" or "7" give "true", while
                                    // "0" or "-2" give "false".
                                    itemGroupQBEntry.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                                        }
                                        else
                                        {
                                            string strErrorMessage = string.Empty;
                                            // Non-numeric text is matched without regard to case,
                                            // so "TRUE" is stored as "true"; anything else, such
                                            // as "yes", is marked invalid and leads to a prompt.
                                            if (dr["IsActive"].ToString().ToLower() == "true")
                                            {
                                        itemGroupQBEntry.IsActive = dr["IsActive"].ToString().ToLower();
                                            }
                                            else if (dr["IsActive"].ToString().ToLower() == "false")
                                            {
                                        itemGroupQBEntry.IsActive = dr["IsActive"].ToString().ToLower();
                                            }
                                            else
                                            {
                                                strErrorMessage = "invalid";
                                            }
                                            if (strErrorMessage != string.Empty)
                                            {
                                                // The answers work as they do for Name, except that
                                                // Ignore and Abort both store the raw text
                                                // unchanged, so "yes" is passed on as "yes".
                                                if (!isIgnoreAll)
                                                {
                                                    string strMsg = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                                    if (System.Convert.ToString(result) == "Cancel")
                                                    {
                                                        continue;
                                                    }
                                                    if (System.Convert.ToString(result) == "No")
                                                    {
                                                        return null;
                                                    }
                                                    if (System.Convert.ToString(result) == "Ignore")
                                                    {
                                                    itemGroupQBEntry.IsActive = dr["IsActive"].ToString();
                                                    }
                                                    if (System.Convert.ToString(result) == "Abort")
                                                    {
                                                        isIgnoreAll = true;
                                                    itemGroupQBEntry.IsActive = dr["IsActive"].ToString();
                                                    }
                                                }
                                                else
                                                {
                                                itemGroupQBEntry.IsActive = dr["IsActive"].ToString();
                                                    }
                                            }
                                        }
                                    }
                            }
                            // For ItemDesc of type String
                            if (dt.Columns.Contains("ItemDesc") && dr["ItemDesc"].ToString() != String.Empty)
                            {
                                // The description limit is a fixed 4095 characters. For a
                                // 5000-character description, Ignore keeps the first 4095, while
                                // Abort or an earlier Abort keeps all 5000.
                                if (dr["ItemDesc"].ToString().Length > 4095)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMsg = "This ItemDesc (" + dr["ItemDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (System.Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(result) == "Ignore")
                                        {
                                            itemGroupQBEntry.ItemDesc = dr["ItemDesc"].ToString().Substring(0, 4095);
                                        }
                                        if (System.Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemGroupQBEntry.ItemDesc = dr["ItemDesc"].ToString();
                                        }
                                    }
                                    else
                                    {
                                    itemGroupQBEntry.ItemDesc = dr["ItemDesc"].ToString();
                                }
                                }
                                else
                                {
                                itemGroupQBEntry.ItemDesc = dr["ItemDesc"].ToString();
                                }
                            }
                            // For UnitOfMeasureFullName of type String
                            if (dt.Columns.Contains("UnitOfMeasureSetFullName") && dr["UnitOfMeasureSetFullName"].ToString() != string.Empty)
                            {
                                // The set name is checked against MAXLENGTH_31 and stored as a
                                // UnitOfMeasureSetRef built from the cell text.
                                if (dr["UnitOfMeasureSetFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string strMsg = "This UnitOfMeasureSet Full Name (" + dr["UnitOfMeasureSetFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (System.Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        if (System.Convert.ToString(result) == "Ignore")
                                        {
                                            // On Ignore the reference is built from the full text
                                            // first; when that one has a FullName, it is replaced
                                            // by one built from the first MAXLENGTH_31 characters,
                                            // and that second one is kept.
                                            itemGroupQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                            if (itemGroupQBEntry.UnitOfMeasureSetRef.FullName == null)
                                            {
                                            itemGroupQBEntry.UnitOfMeasureSetRef.FullName = null;
                                            }
                                            else
                                            {
                                                itemGroupQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                        }
                                        }
                                        if (System.Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            // Abort keeps the reference with the full name and
                                            // stops all later prompts.
                                            itemGroupQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                            if (itemGroupQBEntry.UnitOfMeasureSetRef.FullName == null)
                                            {
                                                itemGroupQBEntry.UnitOfMeasureSetRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemGroupQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (itemGroupQBEntry.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            itemGroupQBEntry.UnitOfMeasureSetRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemGroupQBEntry.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (itemGroupQBEntry.UnitOfMeasureSetRef.FullName == null)
                                    {
                                        itemGroupQBEntry.UnitOfMeasureSetRef.FullName = null;
                                    }
                                }
                            }
                            // For IsPrintItemsInGroup of type boolean
                            if (dt.Columns.Contains("IsPrintItemsInGroup"))
                            {
                                // Parsed by the same rules as IsActive: integers above zero give
                                // "true", other integers give "false", true or false text in any
                                // case is lowercased, and any other text prompts and is kept raw
                                // on Ignore, Abort or an earlier Abort.
                                if (dr["IsPrintItemsInGroup"].ToString() != "<None>" && dr["IsPrintItemsInGroup"].ToString() != string.Empty)
                                {
                                    int errorcode = 0;
                                    if (Int32.TryParse(dr["IsPrintItemsInGroup"].ToString(), out errorcode))
                                    {
                                    itemGroupQBEntry.IsPrintItemsInGroup = Convert.ToInt32(dr["IsPrintItemsInGroup"].ToString()) > 0 ? "true" : "false";
                                    }
                                    else
                                    {
                                        string strErrorMessage = string.Empty;
                                        if (dr["IsPrintItemsInGroup"].ToString().ToLower() == "true")
                                        {
                                        itemGroupQBEntry.IsPrintItemsInGroup = dr["IsPrintItemsInGroup"].ToString().ToLower();
                                        }
                                        else if (dr["IsPrintItemsInGroup"].ToString().ToLower() == "false")
                                        {
                                        itemGroupQBEntry.IsPrintItemsInGroup = dr["IsPrintItemsInGroup"].ToString().ToLower();
                                        }
                                        else
                                        {
                                            strErrorMessage = "invalid";
                                        }
                                        if (strErrorMessage != string.Empty)
                                        {
                                            if (!isIgnoreAll)
                                            {
                                                string strMsg = "This IsPrintItemsInGroup (" + dr["IsPrintItemsInGroup"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                                if (System.Convert.ToString(result) == "Cancel")
                                                {
                                                    continue;
                                                }
                                                if (System.Convert.ToString(result) == "No")
                                                {
                                                    return null;
                                                }
                                                if (System.Convert.ToString(result) == "Ignore")
                                                {
                                                itemGroupQBEntry.IsPrintItemsInGroup = dr["IsPrintItemsInGroup"].ToString();
                                                }
                                                if (System.Convert.ToString(result) == "Abort")
                                                {
                                                    isIgnoreAll = true;
                                                itemGroupQBEntry.IsPrintItemsInGroup = dr["IsPrintItemsInGroup"].ToString();
                                                }
                                            }
                                            else
                                            {
                                            itemGroupQBEntry.IsPrintItemsInGroup = dr["IsPrintItemsInGroup"].ToString();
                                            }
                                        }
                                    }
                                }
                        }
                        //  ItemGroup Line
                        ItemGroupLine itemGroupLine = new ItemGroupLine();
                        // For ItemGroupLineItemFullName of type string
                        if (dt.Columns.Contains("ItemGroupLineItemFullName") && dr["ItemGroupLineItemFullName"].ToString() != string.Empty)
                        {
                            // Line columns are read for every row, whether it creates an entry or
                            // not. The item full name is limited to a fixed 100 characters and
                            // stored as an ItemRef.
                            if (dr["ItemGroupLineItemFullName"].ToString().Length > 100)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMsg = "This ItemGroupLineItem FullName (" + dr["ItemGroupLineItemFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                        if (itemGroupLine.ItemRef.FullName == null)
                                        {
                                            itemGroupLine.ItemRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Replaces the full-name reference with one holding
                                            // the first 100 characters, so a 130-character name
                                            // keeps its first 100.
                                            itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString().Substring(0, 100));
                                        }
                                    }
                                    if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                        if (itemGroupLine.ItemRef.FullName == null)
                                        {
                                            itemGroupLine.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                    if (itemGroupLine.ItemRef.FullName == null)
                                    {
                                        itemGroupLine.ItemRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                if (itemGroupLine.ItemRef.FullName == null)
                                {
                                    itemGroupLine.ItemRef.FullName = null;
                                }
                            }
                        }
                        // For ItemGroupLineQuantity of type string
                        if (dt.Columns.Contains("ItemGroupLineQuantity") && dr["ItemGroupLineQuantity"].ToString() != string.Empty)
                        {
                            // Quantity is kept as text, and only its length is checked, against
                            // 100; its content is not parsed here, so "2.5" and "abc" both pass.
                            if (dr["ItemGroupLineQuantity"].ToString().Length > 100)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMsg = "This ItemGroupLine Quantity (" + dr["ItemGroupLineQuantity"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // A quantity longer than 100 characters is cut to its
                                        // first 100 on Ignore.
                                        itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString().Substring(0, 100);
                                    }
                                    if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                                    }
                                }
                                else
                                {
                                    itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                                }
                            }
                            else
                            {
                                itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                            }
                        }
                        // For ItemGroupLineUnitOfMeasure of type string
                        if (dt.Columns.Contains("ItemGroupLineUnitOfMeasure") && dr["ItemGroupLineUnitOfMeasure"].ToString() != string.Empty)
                        {
                            // The line's unit of measure uses the MAXLENGTH_31 limit, unlike the
                            // fixed 100 of the other two line fields.
                            if (dr["ItemGroupLineUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMsg = "This ItemGroupLine UnitOfMeasure (" + dr["ItemGroupLineUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                            }
                        }
                        // A line is attached only when at least one of its three fields was set,
                        // so a row carrying only header data gives an entry with no lines.
                        if (itemGroupLine.ItemRef != null || itemGroupLine.UnitOfMeasure != null || itemGroupLine.Quantity != null)
                        {
                            itemGroupQBEntry.ItemGroupLine.Add(itemGroupLine);
                        }

                        // Added only after every check in the row has passed, so later rows with
                        // the same Name can find this entry.
                        ItemGroupMapCol.Add(itemGroupQBEntry);
                    }
                    else
                    {
                        //  ItemGroup Line
                        ItemGroupLine itemGroupLine = new ItemGroupLine();
                        // For ItemGroupLineItemFullName of type string
                            if (dt.Columns.Contains("ItemGroupLineItemFullName") && dr["ItemGroupLineItemFullName"].ToString() != string.Empty)
                            {
                                // This branch runs for rows whose Name already has an entry. Only
                                // the line columns are read, with the same limits and answers as
                                // for a new entry, and the line is appended to the entry found
                                // above.
                                if (dr["ItemGroupLineItemFullName"].ToString().Length > 100)
                                {
                                    if (!isIgnoreAll)
                                    {

                                        string strMsg = "This ItemGroupLineItem FullName (" + dr["ItemGroupLineItemFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                        {
                                            // Here Cancel drops only this row's line; lines added
                                            // by earlier rows stay on the entry.
                                            continue;
                                        }
                                        if (System.Convert.ToString(result) == "No")
                                        {
                                            // No still ends the whole import with null, even
                                            // though entries for earlier rows are already built.
                                            return null;
                                        }
                                        if (System.Convert.ToString(result) == "Ignore")
                                        {
                                            itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                            if (itemGroupLine.ItemRef.FullName == null)
                                            {
                                                itemGroupLine.ItemRef.FullName = null;
                                            }
                                            else
                                            {
                                                // As in the new-entry branch, Ignore ends with an
                                                // ItemRef holding the first 100 characters.
                                                itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString().Substring(0, 100));
                                            }
                                        }
                                        if (System.Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                            if (itemGroupLine.ItemRef.FullName == null)
                                            {
                                                itemGroupLine.ItemRef.FullName = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                        if (itemGroupLine.ItemRef.FullName == null)
                                        {
                                            itemGroupLine.ItemRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    itemGroupLine.ItemRef = new ItemRef(dr["ItemGroupLineItemFullName"].ToString());
                                    if (itemGroupLine.ItemRef.FullName == null)
                                    {
                                        itemGroupLine.ItemRef.FullName = null;
                                    }
                                }
                            }
                        // For ItemGroupLineQuantity of type string
                        if (dt.Columns.Contains("ItemGroupLineQuantity") && dr["ItemGroupLineQuantity"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineQuantity"].ToString().Length > 100)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMsg = "This ItemGroupLine Quantity (" + dr["ItemGroupLineQuantity"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Cut to 100 characters on Ignore, as for a new entry.
                                        itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString().Substring(0, 100);
                                    }
                                    if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                                    }
                                }
                                else
                                {
                                    itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                                }
                            }
                            else
                            {
                                itemGroupLine.Quantity = dr["ItemGroupLineQuantity"].ToString();
                            }
                        }
                        // For ItemGroupLineUnitOfMeasure of type string
                        if (dt.Columns.Contains("ItemGroupLineUnitOfMeasure") && dr["ItemGroupLineUnitOfMeasure"].ToString() != string.Empty)
                        {
                            if (dr["ItemGroupLineUnitOfMeasure"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {

                                    string strMsg = "This ItemGroupLine UnitOfMeasure (" + dr["ItemGroupLineUnitOfMeasure"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Cut to MAXLENGTH_31 characters on Ignore, as for a new
                                        // entry.
                                        itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                                    }
                                }
                                else
                                {
                                    itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                                }
                            }
                            else
                            {
                                itemGroupLine.UnitOfMeasure = dr["ItemGroupLineUnitOfMeasure"].ToString();
                            }
                        }
                        if (itemGroupLine.ItemRef != null || itemGroupLine.UnitOfMeasure != null || itemGroupLine.Quantity != null)
                        {
                            // Appends to the entry already in the collection, so rows that share a
                            // Name become successive lines of one group, in row order.
                            itemGroupQBEntry.ItemGroupLine.Add(itemGroupLine);
                        }
                    }
                    }
                }
                else
                {
                    // A cancellation ends the import with null before the log folder is touched,
                    // so logDirectory keeps the value the caller passed in.
                    return null;
                }
            }
            //Create Log file directory
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

            // A LOGS value that begins with the separator is taken as relative to the
            // application's folder. For example, "\Logs" under "C:\Program Files\App" becomes
            // "C:\Program Files\App\Logs". Outside XP it then becomes
            // "C:\Users\Public\Documents\App\Logs" once "Program Files" is replaced.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;
                try
                {
                    // OSName chooses between the all-users documents path used on XP and the
                    // public documents path used otherwise. Any exception here is swallowed, and
                    // the path without the replacement is kept.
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

            // For a folder that does not exist, the same replacement runs again. This changes a
            // path that did not start with the separator if it contains "Program Files"; a path
            // already replaced above is left as it is.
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
                // Creates the folder, with any missing parent folders, before its files are
                // listed.
                System.IO.Directory.CreateDirectory(logDirectory);
            }
            // Every file whose full path contains "TI_Request" is deleted before the collection is
            // returned; other files in the folder are left in place.
            string[] logFiles = Directory.GetFiles(logDirectory);
            foreach (string file in logFiles)
            {
                if (file.Contains("TI_Request"))
                {
                    File.Delete(file);
                }
            }

            // Returned once every row has been processed. It may hold entries with no lines, and
            // fields left unassigned by an empty cell or an answer that matched none of the four
            // handled ones.
            return ItemGroupMapCol;
        }


    }
}
