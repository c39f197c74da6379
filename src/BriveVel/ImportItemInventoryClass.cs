/*
 * Turns the rows of an imported DataTable into a collection of inventory item entries, then makes
 * sure that each parent level named in a row's colon-separated ParentFullName exists in the open
 * company file. The public method makes two passes over the same rows. The first pass checks and
 * converts each column into an ItemInventoryQBEntry, and asks the user through warning dialogs
 * what to do with over-long or unparsable values. The second pass sends qbXML item queries through
 * the shared request processor and session ticket, and sends item add requests where a query
 * reports an error or warning. Between the passes it resolves the log directory and deletes
 * earlier request files there. Both passes poll the import form's background worker on every row,
 * so a cancel request ends either pass with a null result; the shared isIgnoreAll flag lets one
 * dialog answer silence the rest of the run.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Globalization;
using Streams;
using BriveVel;

namespace BriveVel
{
    /// <summary>
    /// This class is used to build the list of Item Inventory data for import.
    /// </summary>
    public class ImportItemInventoryClass
    {
        #region Constructor

        /// <summary>
        /// Constructor of ImportItemInventoryClass class.
        /// </summary>
        public ImportItemInventoryClass()
        {
        }

        #endregion

        #region Member Varibles

        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call and then holds the one
        /// shared instance. Because of this, isIgnoreAll and isQuit on that instance carry over
        /// between runs until ImportItemInventoryData resets them at its start.
        /// </summary>
        private static ImportItemInventoryClass m_ImportItemInventoryClass;

        /// <summary>
        /// A Boolean value hold weathre to set all error as ignore
        /// </summary>
        public bool isIgnoreAll = false;

        /// <summary>
        /// A Boolean value holds weathere to quite the update or not.
        /// </summary>
        public bool isQuit = false;

        #endregion

        #region Public Functions

        /// <summary>
        /// Returns the shared instance and creates it on the first call. An object made through the
        /// public constructor is a separate instance, and its flags are not shared with this one.
        /// </summary>
        public static ImportItemInventoryClass GetInstance()
        {
            if (m_ImportItemInventoryClass == null)
                m_ImportItemInventoryClass = new ImportItemInventoryClass();
            return m_ImportItemInventoryClass;
        }

        /// <summary>
        /// This function is used to get the entire item list which to be sent for Import operation
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="dt"></param>
        /// <param name="logDirectory"></param>
        /// <param name="defaultSettings"></param>
        /// <returns></returns>
        public ItemInventoryQBEntryCollection ImportItemInventoryData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // The first pass fills this collection, and it is returned only if both passes finish.
            // Every early exit replaces it with null: a No answer, missing default settings, or a
            // pending cancel. Callers must therefore read null as an abandoned import, not as an
            // empty result.
            ItemInventoryQBEntryCollection ItemInventoryQBEntryCollections = new ItemInventoryQBEntryCollection();
            // Both flags are reset on each call because the instance is shared. Without the reset,
            // an Abort answer from an earlier import would suppress every dialog in the next one.
            isIgnoreAll = false;
            isQuit = false;
            // One-based row counter for the progress text. It is incremented before the blank-row
            // check, so skipped blank rows still advance it and the number shown follows the row's
            // position in the table.
            int count = 1;
            // The import form is found by name among the open forms, and its background worker is
            // used for progress and cancellation. The method therefore requires that form to be
            // open: if no form has that name, the variable is null and the next line throws.
            TransactionImporter.TransactionImporter objInvoiceForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker backgroundWorkerProcessLoader = objInvoiceForm.backgroundWorkerProcessLoader;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row before any work. A pending cancel goes to
                // the else branch at the bottom of the loop and returns null, which discards the
                // rows already converted.
                if (!(backgroundWorkerProcessLoader.CancellationPending))
                {
                    // Each row pauses for 100 milliseconds and then reports progress with a
                    // percentage of 0, so the worker's progress handler can redraw the status text
                    // set on the next line. A table of 500 rows therefore spends at least 50
                    // seconds in this pass alone.
                    System.Threading.Thread.Sleep(100);
                    backgroundWorkerProcessLoader.ReportProgress(0);
                    // ValidateRowCount receives text such as "Validating row 3 of 10..." for the
                    // progress display. The total is the full row count, including blank rows that
                    // are later skipped.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + count++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // A row is skipped only when every column holds a database null. isValid
                        // is recomputed for each column and forced back to false while the null
                        // count is still below the column count, so it ends true only when the
                        // last column is null and the count has reached the total. Example with 3
                        // all-null columns: iBlank goes 1, 2, 3, and isValid survives only at the
                        // third column. Empty strings are not nulls, so a row of empty text cells
                        // is not skipped. An exception during the check is swallowed and the row
                        // is processed normally.
                        int iBlank = 0;
                        bool isValid = false;
                        for (int l = 0; l < dt.Columns.Count; l++)
                        {
                            isValid = dr.IsNull(dt.Columns[l]);
                            if (isValid)
                            {
                                iBlank++;
                                if (iBlank != dt.Columns.Count)
                                {
                                    isValid = false;
                                }
                            }
                        }
                        if (isValid && iBlank == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch { }
                    // result and inputDateStr serve only the InventoryDate step at the end of the
                    // row. A fresh entry is created for every row, so values set on one row never
                    // leak into the next.
                    DateTime result = new DateTime();
                    string inputDateStr = string.Empty;
                    ItemInventoryQBEntry ItemInventoryQBEntryAdd = new ItemInventoryQBEntry();
                    // Every column is optional. Each block runs only when the table has the column
                    // and, for most columns, when the cell text is non-empty. A missing column or
                    // a null or empty cell leaves the matching entry property at its default.
                    if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                    {
                        // The length-limit pattern used by many fields below works as follows. An
                        // over-long value raises a warning dialog unless isIgnoreAll is set.
                        // Cancel skips the whole row. No abandons the import and returns null.
                        // Ignore keeps the value cut to the limit. Abort keeps the full value and
                        // sets isIgnoreAll, so later problems in this row and later rows are
                        // accepted without asking. Any other answer leaves the property unset, and
                        // the row continues to the next column.
                        if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    // continue moves on to the next DataRow from inside these
                                    // nested blocks. The partly filled entry is dropped and
                                    // nothing from this row reaches the collection.
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    // Answering No returns null at once. The log cleanup and the
                                    // second pass, which sends requests to the company file, then
                                    // never run for this import.
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    // Substring(0, limit) keeps the first MAXLENGTH_31 characters.
                                    // It cannot throw here because this branch is reached only
                                    // when the text is longer than that limit.
                                    ItemInventoryQBEntryAdd.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    // Abort sets the flag before storing the value, so every later
                                    // check in this row and in later rows takes the silent branch.
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                // With isIgnoreAll already set, the over-long value passes through
                                // uncut, exactly as it would after an Abort answer.
                                ItemInventoryQBEntryAdd.Name = dr["Name"].ToString();
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.Name = dr["Name"].ToString();
                        }
                    }
                    // Flag columns accept integers or the words true and false in any letter case.
                    // An integer passes TryParse and maps by sign: "2" gives "true", while "0" or
                    // "-5" give "false". Text is compared after ToLower, so "TRUE" is stored as
                    // "true". The marker "<None>" and empty text leave the property unset. Any
                    // other text, such as "yes", goes to the invalid-value dialog.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int n = 0;

                            if (Int32.TryParse(dr["IsActive"].ToString(), out n))
                            {
                                // Convert.ToInt32 reparses the same text that TryParse has just
                                // accepted, so it cannot throw at this point.
                                ItemInventoryQBEntryAdd.IsActive = (Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false");
                            }
                            else
                            {
                                string isTypeErrorStr = string.Empty;
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    ItemInventoryQBEntryAdd.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    ItemInventoryQBEntryAdd.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    isTypeErrorStr = "invalid";
                                }
                                // An invalid flag uses the same dialog answers as an over-long
                                // value, except that Ignore and Abort both store the raw text
                                // unchanged. A value such as "yes" therefore reaches the entry
                                // exactly as written.
                                if (isTypeErrorStr != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping." +
                                                "If you press cancel this record will not be added to QuickBooks." +
                                                "If Ignore it will proceed.";
                                        DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rslt) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(rslt) == "No")
                                        {
                                            ItemInventoryQBEntryCollections = null;
                                            return ItemInventoryQBEntryCollections;
                                        }
                                        if (Convert.ToString(rslt) == "Ignore")
                                        {
                                            ItemInventoryQBEntryAdd.IsActive = dr["IsActive"].ToString();
                                        }
                                        if (Convert.ToString(rslt) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemInventoryQBEntryAdd.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        ItemInventoryQBEntryAdd.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    // Reference columns are wrapped in a reference object built from the full
                    // text. On Ignore the reference is built first and, if its FullName came out
                    // non-null, rebuilt from the first MAXLENGTH_31 characters. Abort and the
                    // isIgnoreAll path keep the full text. The second pass walks the
                    // colon-separated levels of this same cell to create missing parent items.
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        if (dr["ParentFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This Parent FullName (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.ParentRef.FullName == null)
                                        ItemInventoryQBEntryAdd.ParentRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.ParentRef.FullName == null)
                                        ItemInventoryQBEntryAdd.ParentRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.ParentRef.FullName == null)
                                    ItemInventoryQBEntryAdd.ParentRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.ParentRef.FullName == null)
                                ItemInventoryQBEntryAdd.ParentRef.FullName = null;
                        }
                    }
                    // Uses the same length rule and dialog answers as Name. The manufacturer part
                    // number is stored as plain text, not as a reference object.
                    if (dt.Columns.Contains("ManufacturerPartNumber") && dr["ManufacturerPartNumber"].ToString() != string.Empty)
                    {
                        if (dr["ManufacturerPartNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This ManufacturerPartNumber (" + dr["ManufacturerPartNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                        }
                    }
                    // The unit of measure set name follows the ParentFullName pattern: it becomes
                    // a reference object, and on Ignore it is truncated only when the first
                    // reference's FullName is non-null.
                    if (dt.Columns.Contains("UnitOfMeasureSetFullName") && dr["UnitOfMeasureSetFullName"].ToString() != string.Empty)
                    {
                        if (dr["UnitOfMeasureSetFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This UnitOfMeasureSet FullName (" + dr["UnitOfMeasureSetFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName == null)
                                        ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName == null)
                                        ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName == null)
                                    ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.UnitOfMeasureSetRef = new QuickBookEntities.UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName == null)
                                ItemInventoryQBEntryAdd.UnitOfMeasureSetRef.FullName = null;
                        }
                    }
                    // This flag must be parsed before the money columns below. The gross-to-net
                    // conversion of SalesPrice, PurchaseCost and TotalValue reads the
                    // IsTaxIncluded value set here, so moving this block after them would leave
                    // every amount unconverted. Note that the column is named IsTaxInclude while
                    // the entry property is IsTaxIncluded.
                    if (dt.Columns.Contains("IsTaxInclude"))
                    {
                        if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                        {
                            int n = 0;
                            if (Int32.TryParse(dr["IsTaxInclude"].ToString(), out n))
                            {
                                ItemInventoryQBEntryAdd.IsTaxIncluded = (Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false");
                            }
                            else
                            {
                                string istypeErrorStr = string.Empty;
                                if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                {
                                    ItemInventoryQBEntryAdd.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else if (dr["IsTaxInclude"].ToString().ToLower() == "false")
                                {
                                    ItemInventoryQBEntryAdd.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else
                                {
                                    istypeErrorStr = "invalid";
                                }
                                // An invalid tax-included flag kept by Ignore or Abort is stored
                                // as raw text. That text matches neither "true" nor "1" in the
                                // later checks, so the amounts on that row are only reformatted,
                                // not converted to net.
                                if (istypeErrorStr != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping." +
                                                "If you press cancel this record will not be added to QuickBooks." +
                                                "If Ignore it will proceed.";
                                        DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rslt) == "Cancel")
                                        {
                                            continue;
                                        }
                                        if (Convert.ToString(rslt) == "No")
                                        {
                                            ItemInventoryQBEntryCollections = null;
                                            return ItemInventoryQBEntryCollections;
                                        }
                                        if (Convert.ToString(rslt) == "Ignore")
                                        {
                                            ItemInventoryQBEntryAdd.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                        if (Convert.ToString(rslt) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            ItemInventoryQBEntryAdd.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        ItemInventoryQBEntryAdd.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    // Tax code names are limited by QBLengthConstants.TAXCODE3 instead of
                    // MAXLENGTH_31. On Ignore they are truncated to that limit, using the same
                    // non-null-FullName rebuild as the other references.
                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName == null)
                                        ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName == null)
                                        ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName == null)
                                    ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName == null)
                                ItemInventoryQBEntryAdd.SalesTaxCodeRef.FullName = null;
                        }
                    }
                    // Missing default settings stop the import: the message looked up through
                    // MessageCodes is logged, shown, and null is returned. The check sits inside
                    // the row loop, after several columns, so it fires on the first row that gets
                    // this far, possibly after dialogs for that row were already answered. A table
                    // whose rows are all blank never reaches it.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ItemInventoryQBEntryCollections = null;
                        return ItemInventoryQBEntryCollections;
                    }
                    // Sets up gross-to-net conversion for this row. Only when
                    // defaultSettings.GrossToNet is "1" and the row names a sales tax code is that
                    // code mapped to a tax item name through the company file and the item's rate
                    // fetched as text. An empty taxRatestr turns the conversion below off for this
                    // row.
                    string taxRatestr = string.Empty;
                    string taxItemRef = string.Empty;
                    if ((defaultSettings.GrossToNet == "1") && dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        string fullName = dr["SalesTaxCodeFullName"].ToString();
                        taxItemRef = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, fullName);
                        taxRatestr = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, taxItemRef);
                    }
                    // Sales descriptions allow up to 4095 characters. Longer text goes through the
                    // same dialog, and Ignore keeps the first 4095 characters.
                    if (dt.Columns.Contains("SalesDesc") && dr["SalesDesc"].ToString() != string.Empty)
                    {
                        if (dr["SalesDesc"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This SalesDesc (" + dr["SalesDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.SalesDesc = dr["SalesDesc"].ToString().Substring(0, 4095);
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.SalesDesc = dr["SalesDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.SalesDesc = dr["SalesDesc"].ToString();
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.SalesDesc = dr["SalesDesc"].ToString();
                        }
                    }
                    // Money pattern shared by SalesPrice, PurchaseCost and TotalValue. Text that
                    // decimal.TryParse rejects goes to the dialog, and Ignore, Abort or
                    // isIgnoreAll store it verbatim. Parsed text is either converted from gross to
                    // net or reformatted with the pattern 000000.00 under the current culture. For
                    // example, 12.5 becomes 000012.50 and 1234567.891 becomes 1234567.89, because
                    // the zero padding sets a minimum width but does not cut integer digits.
                    if (dt.Columns.Contains("SalesPrice") && dr["SalesPrice"].ToString() != string.Empty)
                    {
                        decimal num = new decimal(0);
                        if (!decimal.TryParse(dr["SalesPrice"].ToString(), out num))
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This SalesPrice ( " + dr["SalesPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    string strValue = dr["SalesPrice"].ToString();
                                    ItemInventoryQBEntryAdd.SalesPrice = strValue;
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string strValue = dr["SalesPrice"].ToString();
                                    ItemInventoryQBEntryAdd.SalesPrice = strValue;
                                }
                            }
                            else
                            {
                                string strValue = dr["SalesPrice"].ToString();
                                ItemInventoryQBEntryAdd.SalesPrice = strValue;
                            }
                        }
                        else
                        {
                            // Net conversion applies only when GrossToNet is "1", a tax rate was
                            // found, and IsTaxIncluded is "true" or "1". For the AU, UK and CA
                            // country versions, the amount is divided by one plus the rate
                            // percent: 110 at rate 10 gives 110 / 1.1 = 100. For other country
                            // versions, num keeps the value TryParse produced, so the amount is
                            // only rounded.
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (taxRatestr != string.Empty && ItemInventoryQBEntryAdd.IsTaxIncluded != null && ItemInventoryQBEntryAdd.IsTaxIncluded != string.Empty)
                                {
                                    if (ItemInventoryQBEntryAdd.IsTaxIncluded == "true" || ItemInventoryQBEntryAdd.IsTaxIncluded == "1")
                                    {
                                        decimal tdDec = Convert.ToDecimal(dr["SalesPrice"].ToString());
                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" ||
                                            CommonUtilities.GetInstance().CountryVersion == "UK" ||
                                            CommonUtilities.GetInstance().CountryVersion == "CA")
                                        {
                                            decimal tdRate = Convert.ToDecimal(taxRatestr);
                                            num = tdDec / (1 + (tdRate / 100));
                                        }
                                        // The rounding is to 5 decimal places using the default
                                        // half-to-even mode, so 1.234565 becomes 1.23456. The
                                        // result is stored without the 000000.00 padding used
                                        // elsewhere.
                                        ItemInventoryQBEntryAdd.SalesPrice = Convert.ToString(Math.Round(num, 5));
                                    }
                                }

                                // When no net value was set above, because there was no rate or
                                // the flag is false or missing, the amount falls back to the
                                // padded format. The GrossToNet setting alone therefore never
                                // leaves a parsed price empty.
                                if (ItemInventoryQBEntryAdd.SalesPrice == null)
                                    ItemInventoryQBEntryAdd.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesPrice"].ToString()));
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesPrice"].ToString()));
                            }
                        }
                    }
                    // Income account names allow up to 159 characters, and Ignore keeps the first
                    // 159 through a rebuilt IncomeAccountRef. The second pass reads the same cell
                    // again, and there it takes priority over the default income account when a
                    // parent item is created.
                    if (dt.Columns.Contains("IncomeAccountFullName") && dr["IncomeAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["IncomeAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This IncomeAccount FullName (" + dr["IncomeAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.IncomeAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.IncomeAccountRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["IncomeAccountFullName"].ToString().Substring(0, 159));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.IncomeAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.IncomeAccountRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.IncomeAccountRef.FullName == null)
                                    ItemInventoryQBEntryAdd.IncomeAccountRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.IncomeAccountRef = new QuickBookEntities.IncomeAccountRef(dr["IncomeAccountFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.IncomeAccountRef.FullName == null)
                                ItemInventoryQBEntryAdd.IncomeAccountRef.FullName = null;
                        }
                    }
                    // Purchase descriptions use the same 4095-character limit and dialog answers
                    // as SalesDesc.
                    if (dt.Columns.Contains("PurchaseDesc") && dr["PurchaseDesc"].ToString() != string.Empty)
                    {
                        if (dr["PurchaseDesc"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This PurchaseDesc (" + dr["PurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.PurchaseDesc = dr["PurchaseDesc"].ToString().Substring(0, 4095);
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.PurchaseDesc = dr["PurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.PurchaseDesc = dr["PurchaseDesc"].ToString();
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.PurchaseDesc = dr["PurchaseDesc"].ToString();
                        }
                    }
                    // Purchase cost follows the SalesPrice rules exactly, including the
                    // gross-to-net division. That division uses the rate derived from the row's
                    // SalesTaxCodeFullName, because taxRatestr is computed only from that column.
                    if (dt.Columns.Contains("PurchaseCost") && dr["PurchaseCost"].ToString() != string.Empty)
                    {
                        decimal num = new decimal(0);
                        if (!decimal.TryParse(dr["PurchaseCost"].ToString(), out num))
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This PurchaseCost ( " + dr["PurchaseCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    string strValue = dr["PurchaseCost"].ToString();
                                    ItemInventoryQBEntryAdd.PurchaseCost = strValue;
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string strValue = dr["PurchaseCost"].ToString();
                                    ItemInventoryQBEntryAdd.PurchaseCost = strValue;
                                }
                            }
                            else
                            {
                                string strValue = dr["PurchaseCost"].ToString();
                                ItemInventoryQBEntryAdd.PurchaseCost = strValue;
                            }
                        }
                        else
                        {
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (taxRatestr != string.Empty && ItemInventoryQBEntryAdd.IsTaxIncluded != null && ItemInventoryQBEntryAdd.IsTaxIncluded != string.Empty)
                                {
                                    if (ItemInventoryQBEntryAdd.IsTaxIncluded == "true" || ItemInventoryQBEntryAdd.IsTaxIncluded == "1")
                                    {
                                        decimal tdDec = Convert.ToDecimal(dr["PurchaseCost"].ToString());
                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" ||
                                            CommonUtilities.GetInstance().CountryVersion == "UK" ||
                                            CommonUtilities.GetInstance().CountryVersion == "CA")
                                        {
                                            decimal tdRate = Convert.ToDecimal(taxRatestr);
                                            // Example: a cost of 55 at a rate of 10 becomes 55 /
                                            // 1.1 = 50 before rounding to 5 decimal places.
                                            num = tdDec / (1 + (tdRate / 100));
                                        }
                                        ItemInventoryQBEntryAdd.PurchaseCost = Convert.ToString(Math.Round(num, 5));
                                    }
                                }

                                if (ItemInventoryQBEntryAdd.PurchaseCost == null)
                                    ItemInventoryQBEntryAdd.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["PurchaseCost"].ToString()));
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["PurchaseCost"].ToString()));
                            }
                        }
                    }
                    // Purchase tax code names share the TAXCODE3 limit with sales tax codes, and
                    // they are truncated on Ignore in the same way.
                    if (dt.Columns.Contains("PurchaseTaxCodeFullName") && dr["PurchaseTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["PurchaseTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This PurchaseTaxCode FullName (" + dr["PurchaseTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName == null)
                                        ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName == null)
                                        ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName == null)
                                    ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.PurchaseTaxCodeRef = new QuickBookEntities.PurchaseTaxCodeRef(dr["PurchaseTaxCodeFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName == null)
                                ItemInventoryQBEntryAdd.PurchaseTaxCodeRef.FullName = null;
                        }
                    }
                    // Cost of goods sold account names use the same 159-character limit as the
                    // income account. The second pass reads this cell again and prefers it to the
                    // default COGS account for created parent items.
                    if (dt.Columns.Contains("COGSAccountFullName") && dr["COGSAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["COGSAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This COGSAccount FullName (" + dr["COGSAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.COGSAccountRef = new QuickBookEntities.COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.COGSAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.COGSAccountRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.COGSAccountRef = new QuickBookEntities.COGSAccountRef(dr["COGSAccountFullName"].ToString().Substring(0, 159));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.COGSAccountRef = new QuickBookEntities.COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.COGSAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.COGSAccountRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.COGSAccountRef = new QuickBookEntities.COGSAccountRef(dr["COGSAccountFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.COGSAccountRef.FullName == null)
                                    ItemInventoryQBEntryAdd.COGSAccountRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.COGSAccountRef = new QuickBookEntities.COGSAccountRef(dr["COGSAccountFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.COGSAccountRef.FullName == null)
                                ItemInventoryQBEntryAdd.COGSAccountRef.FullName = null;
                        }
                    }
                    // Preferred vendor names are limited to 41 characters; Ignore keeps the first
                    // 41.
                    if (dt.Columns.Contains("PrefVendorFullName") && dr["PrefVendorFullName"].ToString() != string.Empty)
                    {
                        if (dr["PrefVendorFullName"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This PrefVendor FullName (" + dr["PrefVendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.PrefVendorRef.FullName == null)
                                        ItemInventoryQBEntryAdd.PrefVendorRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["PrefVendorFullName"].ToString().Substring(0, 41));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.PrefVendorRef.FullName == null)
                                        ItemInventoryQBEntryAdd.PrefVendorRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["PrefVendorFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.PrefVendorRef.FullName == null)
                                    ItemInventoryQBEntryAdd.PrefVendorRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.PrefVendorRef = new QuickBookEntities.PrefVendorRef(dr["PrefVendorFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.PrefVendorRef.FullName == null)
                                ItemInventoryQBEntryAdd.PrefVendorRef.FullName = null;
                        }
                    }
                    // Asset account names use the 159-character limit. Like the income and COGS
                    // accounts, the row value overrides defaultSettings.AssetAccount in the second
                    // pass.
                    if (dt.Columns.Contains("AssetAccountFullName") && dr["AssetAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["AssetAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This AssetAccountRef FullName (" + dr["AssetAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    ItemInventoryQBEntryAdd.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.AssetAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.AssetAccountRef.FullName = null;
                                    else
                                        ItemInventoryQBEntryAdd.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString().Substring(0, 159));
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    ItemInventoryQBEntryAdd.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                    if (ItemInventoryQBEntryAdd.AssetAccountRef.FullName == null)
                                        ItemInventoryQBEntryAdd.AssetAccountRef.FullName = null;
                                }
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                                if (ItemInventoryQBEntryAdd.AssetAccountRef.FullName == null)
                                    ItemInventoryQBEntryAdd.AssetAccountRef.FullName = null;
                            }
                        }
                        else
                        {
                            ItemInventoryQBEntryAdd.AssetAccountRef = new QuickBookEntities.AssetAccountRef(dr["AssetAccountFullName"].ToString());
                            if (ItemInventoryQBEntryAdd.AssetAccountRef.FullName == null)
                                ItemInventoryQBEntryAdd.AssetAccountRef.FullName = null;
                        }
                    }
                    // ReorderPoint and the quantity column are copied as text with no length or
                    // number check, so malformed numbers are passed on as written. The quantity is
                    // read from a column named QuantityOnHead and stored in QuantityOnHand.
                    if (dt.Columns.Contains("ReorderPoint") && dr["ReorderPoint"].ToString() != string.Empty)
                    {
                        string strValue = dr["ReorderPoint"].ToString();
                        ItemInventoryQBEntryAdd.ReorderPoint = strValue;
                    }
                    if (dt.Columns.Contains("QuantityOnHead") && dr["QuantityOnHead"].ToString() != string.Empty)
                    {
                        string strValue = dr["QuantityOnHead"].ToString();
                        ItemInventoryQBEntryAdd.QuantityOnHand = strValue;
                    }
                    // TotalValue follows the SalesPrice and PurchaseCost money rules, including
                    // the padded format and the gross-to-net division.
                    if (dt.Columns.Contains("TotalValue") && dr["TotalValue"].ToString() != string.Empty)
                    {
                        decimal num = new decimal(0);
                        if (!decimal.TryParse(dr["TotalValue"].ToString(), out num))
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessage = "This TotalValue ( " + dr["TotalValue"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(rslt) == "Cancel")
                                {
                                    continue;
                                }
                                if (Convert.ToString(rslt) == "No")
                                {
                                    ItemInventoryQBEntryCollections = null;
                                    return ItemInventoryQBEntryCollections;
                                }
                                if (Convert.ToString(rslt) == "Ignore")
                                {
                                    string strValue = dr["TotalValue"].ToString();
                                    ItemInventoryQBEntryAdd.TotalValue = strValue;
                                }
                                if (Convert.ToString(rslt) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    string strValue = dr["TotalValue"].ToString();
                                    ItemInventoryQBEntryAdd.TotalValue = strValue;
                                }
                            }
                            else
                            {
                                string strValue = dr["TotalValue"].ToString();
                                ItemInventoryQBEntryAdd.TotalValue = strValue;
                            }
                        }
                        else
                        {
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (taxRatestr != string.Empty && ItemInventoryQBEntryAdd.IsTaxIncluded != null && ItemInventoryQBEntryAdd.IsTaxIncluded != string.Empty)
                                {
                                    if (ItemInventoryQBEntryAdd.IsTaxIncluded == "true" || ItemInventoryQBEntryAdd.IsTaxIncluded == "1")
                                    {
                                        decimal tdDec = Convert.ToDecimal(dr["TotalValue"].ToString());
                                        if (CommonUtilities.GetInstance().CountryVersion == "AU" ||
                                            CommonUtilities.GetInstance().CountryVersion == "UK" ||
                                            CommonUtilities.GetInstance().CountryVersion == "CA")
                                        {
                                            decimal tdRate = Convert.ToDecimal(taxRatestr);
                                            num = tdDec / (1 + (tdRate / 100));
                                        }
                                        ItemInventoryQBEntryAdd.TotalValue = Convert.ToString(Math.Round(num, 5));
                                    }
                                }

                                if (ItemInventoryQBEntryAdd.TotalValue == null)
                                    ItemInventoryQBEntryAdd.TotalValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["TotalValue"].ToString()));
                            }
                            else
                            {
                                ItemInventoryQBEntryAdd.TotalValue = string.Format("{0:000000.00}", Convert.ToDouble(dr["TotalValue"].ToString()));
                            }
                        }
                    }
                    // Dates are first parsed with the current culture. If that fails, the exact
                    // pattern dd/MM/yyyy is tried under the invariant culture, so a day-first
                    // value whose day is above 12 still parses on a month-first system. Either
                    // success stores the date as yyyy-MM-dd. Text that neither parse accepts goes
                    // to the dialog, and Ignore or Abort store it unchanged.
                    if (dt.Columns.Contains("InventoryDate") && dr["InventoryDate"].ToString() != string.Empty)
                    {
                        inputDateStr = dr["InventoryDate"].ToString();
                        if (!DateTime.TryParse(inputDateStr, out result))
                        {
                            DateTime ErrorDate = new DateTime();
                            bool isValidd = false;
                            try
                            {
                                ErrorDate = DateTime.ParseExact(inputDateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                isValidd = true;
                            }
                            catch
                            {
                                isValidd = false;
                            }
                            if (!isValidd)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This InventoryDate (" + inputDateStr + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult rslt = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(rslt) == "Cancel")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToString(rslt) == "No")
                                    {
                                        ItemInventoryQBEntryCollections = null;
                                        return ItemInventoryQBEntryCollections;
                                    }
                                    if (Convert.ToString(rslt) == "Ignore")
                                    {
                                        ItemInventoryQBEntryAdd.InventoryDate = inputDateStr;
                                    }
                                    if (Convert.ToString(rslt) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        ItemInventoryQBEntryAdd.InventoryDate = inputDateStr;
                                    }
                                }
                                else
                                {
                                    ItemInventoryQBEntryAdd.InventoryDate = inputDateStr;
                                }
                            }
                            else
                            {
                                result = ErrorDate;
                                ItemInventoryQBEntryAdd.InventoryDate = (ErrorDate).ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            // The text is parsed again with the current culture, which cannot fail
                            // because TryParse accepted the same text just above.
                            result = Convert.ToDateTime(inputDateStr);
                            ItemInventoryQBEntryAdd.InventoryDate = (DateTime.Parse(inputDateStr)).ToString("yyyy-MM-dd");
                        }
                    }
                    // The entry is added only after every column block has run. Rows skipped by a
                    // blank check or a Cancel answer never get here.
                    ItemInventoryQBEntryCollections.Add(ItemInventoryQBEntryAdd);
                }
                else
                {
                    ItemInventoryQBEntryCollections = null;
                    return ItemInventoryQBEntryCollections;
                }
            }
            // The log directory is resolved only after the whole first pass, so any early return
            // leaves the ref parameter as the caller passed it. The LOGS application setting is
            // read. A value starting with the directory separator is made relative to the
            // program's startup folder, and a Program Files segment is redirected to the shared
            // public documents folder. The older folder layout is chosen when OSName contains XP.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    // Only the text Program Files is replaced; a LOGS value without it keeps the
                    // startup-relative path. Any exception in the OSName lookup or the replacement
                    // is swallowed, and the path is left as it was.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                }
                catch
                {
                }
            }
            // If the folder is still missing, the same redirection is applied again, which covers
            // values that did not start with the separator, and the folder is created. An
            // exception from CreateDirectory is not caught here and ends the method.
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    else
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                }
                catch
                {
                }
                Directory.CreateDirectory(logDirectory);
            }
            // Every file in the log folder whose path contains TI_Request is deleted before the
            // second pass sends any requests.
            string[] filePaths = Directory.GetFiles(logDirectory);
            foreach (string filePath in filePaths)
            {
                if (filePath.Contains("TI_Request"))
                    File.Delete(filePath);
            }
            // Second pass. For each row with a ParentFullName, every level of the colon-separated
            // path is looked up in the company file, and a level is added as an inventory item
            // when its lookup reports an error or warning. Cancellation is checked per row again
            // and still returns null, even though the collection is already complete.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (!(backgroundWorkerProcessLoader.CancellationPending))
                {
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        string parentTemp = dr["ParentFullName"].ToString();
                        // A value without a colon goes into slot 0 of a 15-slot array whose other
                        // slots stay null, so only one level is processed. A value with colons is
                        // replaced by the Split result, which has exactly one slot per segment,
                        // including empty slots for doubled colons.
                        string[] fullNameListParent = new string[15];
                        if (parentTemp.Contains(":"))
                        {
                            fullNameListParent = parentTemp.Split(':');
                        }
                        else
                        {
                            fullNameListParent[0] = dr["ParentFullName"].ToString();
                        }

                        // This is the same guard as in the first pass. It is needed here because
                        // the add request reads TaxCode and the default accounts from
                        // defaultSettings.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ItemInventoryQBEntryCollections = null;
                            return ItemInventoryQBEntryCollections;
                        }
                        string saleTaxRef = string.Empty;
                        string incomeAcntRef = string.Empty, assetActRef = string.Empty, cogsActRef = string.Empty;
                        // The row's own account names are collected so they can override the
                        // defaults in the add request. A missing column or an empty cell leaves
                        // the string empty, which selects the default instead.
                        if (dt.Columns.Contains("IncomeAccountFullName") && dr["IncomeAccountFullName"].ToString() != string.Empty)
                        {
                            incomeAcntRef = dr["IncomeAccountFullName"].ToString();
                        }
                        if (dt.Columns.Contains("AssetAccountFullName") && dr["AssetAccountFullName"].ToString() != string.Empty)
                        {
                            assetActRef = dr["AssetAccountFullName"].ToString();
                        }
                        if (dt.Columns.Contains("COGSAccountFullName") && dr["COGSAccountFullName"].ToString() != string.Empty)
                        {
                            cogsActRef = dr["COGSAccountFullName"].ToString();
                        }
                        if ((defaultSettings.GrossToNet == "1") && dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string fullName = dr["SalesTaxCodeFullName"].ToString();
                            saleTaxRef = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, fullName);
                            QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, saleTaxRef);

                        }
                        // Each non-empty segment j becomes one query. For ParentFullName "A:B:C",
                        // j = 0 queries "A", j = 1 queries "A:B:" and j = 2 queries "A:B:C:". At j
                        // = 1 and above, each earlier segment is trimmed and followed by a colon.
                        // Segment 0 alone is sent as written, without trimming or a trailing
                        // colon.
                        for (int j = 0; j < fullNameListParent.Length; j++)
                        {
                            int k = 0;
                            int l = 0;
                            // Null slots come from the 15-slot array and empty slots from doubled
                            // colons; both are skipped. For "A::B" only A and B are processed, and
                            // B's query is built from indexes 0 to 2, giving "A:B:".
                            if (fullNameListParent[j] != null && fullNameListParent[j] != string.Empty)
                            {
                                // The query document is built fresh for each segment. It holds an
                                // XML declaration, the qbxml processing instruction carrying
                                // CommonUtilities.SuportedVersion, then QBXML and QBXMLMsgsRq with
                                // onError set to stopOnError, and one ItemQueryRq with requestID
                                // 1.
                                XmlDocument inputXMLDocIs = new XmlDocument();
                                inputXMLDocIs.AppendChild(inputXMLDocIs.CreateXmlDeclaration("1.0", null, null));
                                inputXMLDocIs.AppendChild(inputXMLDocIs.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML = inputXMLDocIs.CreateElement("QBXML");
                                inputXMLDocIs.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = inputXMLDocIs.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                XmlElement ItemQueryRq = inputXMLDocIs.CreateElement("ItemQueryRq");
                                qbXMLMsgsRq.AppendChild(ItemQueryRq);
                                ItemQueryRq.SetAttribute("requestID", "1");
                                if (j > 0)
                                {
                                    if (fullNameListParent[j] != null && fullNameListParent[j] != string.Empty)
                                    {
                                        XmlElement FullName = inputXMLDocIs.CreateElement("FullName");
                                        k = 0;
                                        for (; k <= j; k++)
                                        {
                                            // Segments that are only whitespace are left out of
                                            // the joined name, so "A: :C" at j = 2 queries "A:C:".
                                            if (fullNameListParent[k].Trim() != string.Empty)
                                            {
                                                FullName.InnerText = FullName.InnerText + fullNameListParent[k].Trim() + ":";
                                            }
                                        }
                                        // If every segment up to j was blank, the FullName element
                                        // is not appended and the ItemQueryRq carries no name
                                        // filter.
                                        if (FullName.InnerText != string.Empty)
                                        {
                                            ItemQueryRq.AppendChild(FullName);
                                        }
                                    }
                                }
                                else
                                {
                                    XmlElement FullName = inputXMLDocIs.CreateElement("FullName");
                                    FullName.InnerText = fullNameListParent[j];
                                    ItemQueryRq.AppendChild(FullName);
                                }
                                string inputXMLIs = inputXMLDocIs.OuterXml;
                                string outputXMLIs = string.Empty;
                                // The request goes through the shared request processor with the
                                // session ticket held by CommonUtilities, so a session must
                                // already be open. A thrown exception is logged with its stack
                                // trace and leaves outputXMLIs empty, which the finally block
                                // treats as nothing to do for this segment.
                                try
                                {
                                    outputXMLIs = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLIs);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    // The response is parsed in the finally block; if there are
                                    // several ItemQueryRs nodes, the severity of the last one
                                    // wins. Error or Warn starts an add request for this segment.
                                    // Any other severity leaves the segment alone. An exception
                                    // thrown while loading or reading the response is not caught
                                    // inside this method.
                                    if (outputXMLIs != string.Empty)
                                    {
                                        XmlDocument outputXMLDocIs = new XmlDocument();
                                        outputXMLDocIs.XmlResolver = null;
                                        // XmlResolver is cleared before loading, so no external
                                        // resources are resolved while the response is parsed.
                                        outputXMLDocIs.LoadXml(outputXMLIs);
                                        string statusSeverity = string.Empty;
                                        foreach (XmlNode aNode in outputXMLDocIs.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            statusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDocIs.RemoveAll();
                                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                                        {
                                            // The add request uses the same envelope as the query
                                            // but holds ItemInventoryAddRq. Its ItemInventoryAdd
                                            // element gets a Name of segment j alone, not the
                                            // joined path; the levels above it go into ParentRef.
                                            XmlDocument inputXMLDoc = new XmlDocument();
                                            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
                                            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXMLA = inputXMLDoc.CreateElement("QBXML");
                                            inputXMLDoc.AppendChild(qbXMLA);
                                            XmlElement qbXMLMsgsRqA = inputXMLDoc.CreateElement("QBXMLMsgsRq");
                                            qbXMLA.AppendChild(qbXMLMsgsRqA);
                                            qbXMLMsgsRqA.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemInventoryAddRq = inputXMLDoc.CreateElement("ItemInventoryAddRq");
                                            qbXMLMsgsRqA.AppendChild(ItemInventoryAddRq);
                                            ItemInventoryAddRq.SetAttribute("requestID", "1");
                                            XmlElement ItemInventoryAdd = inputXMLDoc.CreateElement("ItemInventoryAdd");
                                            ItemInventoryAddRq.AppendChild(ItemInventoryAdd);
                                            XmlElement NameParent = inputXMLDoc.CreateElement("Name");
                                            NameParent.InnerText = fullNameListParent[j];
                                            ItemInventoryAdd.AppendChild(NameParent);
                                            // ParentRef.FullName joins segments 0 to j - 1 the
                                            // same way as the query. For "A:B:C" at j = 2, the new
                                            // item is named C under "A:B:". At j = 0 no ParentRef
                                            // is added, so the item is created at the top level.
                                            if (j > 0 && fullNameListParent[j] != null && fullNameListParent[j] != string.Empty)
                                            {
                                                XmlElement ParentRefFullName = inputXMLDoc.CreateElement("FullName");
                                                l = 0;
                                                for (; l <= (j - 1); l++)
                                                {
                                                    if (fullNameListParent[l].Trim() != string.Empty)
                                                    {
                                                        ParentRefFullName.InnerText = ParentRefFullName.InnerText + fullNameListParent[l].Trim() + ":";
                                                    }
                                                }
                                                if (ParentRefFullName.InnerText != string.Empty)
                                                {
                                                    XmlElement ParentRef = inputXMLDoc.CreateElement("ParentRef");
                                                    ItemInventoryAdd.AppendChild(ParentRef);
                                                    ParentRef.AppendChild(ParentRefFullName);
                                                }
                                            }
                                            // Child elements are appended in a fixed order: Name,
                                            // ParentRef, SalesTaxCodeRef, IncomeAccountRef,
                                            // COGSAccountRef, AssetAccountRef. Moving a block
                                            // changes that order in the request. The default tax
                                            // code is included only when it is non-empty and
                                            // shorter than 4 characters; the row's own sales tax
                                            // code is not used here.
                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                            {
                                                XmlElement SalesTaxCodeRef = inputXMLDoc.CreateElement("SalesTaxCodeRef");
                                                ItemInventoryAdd.AppendChild(SalesTaxCodeRef);
                                                XmlElement TaxCodefullName = inputXMLDoc.CreateElement("FullName");
                                                TaxCodefullName.InnerText = defaultSettings.TaxCode;
                                                SalesTaxCodeRef.AppendChild(TaxCodefullName);
                                            }

                                            // Each account reference is written when either the
                                            // row or the defaults supply a name, and the row value
                                            // wins. When both are empty, the element is left out.
                                            if (defaultSettings.IncomeAccount != string.Empty || incomeAcntRef != string.Empty)
                                            {
                                                XmlElement IncomeAccountRef = inputXMLDoc.CreateElement("IncomeAccountRef");
                                                ItemInventoryAdd.AppendChild(IncomeAccountRef);
                                                XmlElement IncomeAccountFullName = inputXMLDoc.CreateElement("FullName");
                                                if (incomeAcntRef != string.Empty)
                                                    IncomeAccountFullName.InnerText = incomeAcntRef;
                                                else
                                                    IncomeAccountFullName.InnerText = defaultSettings.IncomeAccount;
                                                IncomeAccountRef.AppendChild(IncomeAccountFullName);
                                            }

                                            if (defaultSettings.COGSAccount != string.Empty || cogsActRef != string.Empty)
                                            {
                                                XmlElement COGSAccountRef = inputXMLDoc.CreateElement("COGSAccountRef");
                                                ItemInventoryAdd.AppendChild(COGSAccountRef);
                                                XmlElement COGSAccountFullName = inputXMLDoc.CreateElement("FullName");
                                                if (cogsActRef != string.Empty)
                                                    COGSAccountFullName.InnerText = cogsActRef;
                                                else
                                                    COGSAccountFullName.InnerText = defaultSettings.COGSAccount;
                                                COGSAccountRef.AppendChild(COGSAccountFullName);
                                            }

                                            if (defaultSettings.AssetAccount != string.Empty || assetActRef != string.Empty)
                                            {
                                                XmlElement AssetAccountRef = inputXMLDoc.CreateElement("AssetAccountRef");
                                                ItemInventoryAdd.AppendChild(AssetAccountRef);
                                                XmlElement AssetAccountFullName = inputXMLDoc.CreateElement("FullName");

                                                if (assetActRef != string.Empty)
                                                    AssetAccountFullName.InnerText = assetActRef;
                                                else
                                                    AssetAccountFullName.InnerText = defaultSettings.AssetAccount;
                                                AssetAccountRef.AppendChild(AssetAccountFullName);
                                            }

                                            string inputXML = inputXMLDoc.OuterXml;
                                            string outputXML = string.Empty;
                                            try
                                            {
                                                // The add request is sent with the same ticket. Its
                                                // severity and message come from the last
                                                // ItemInventoryAddRs node. Error or Warn opens a
                                                // modal ErrorSummary dialog with the message and
                                                // logs it, which holds this pass until the user
                                                // closes the dialog; processing then moves to the
                                                // next segment.
                                                outputXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXML);

                                                XmlDocument outputXMLDoc = new XmlDocument();
                                                outputXMLDoc.XmlResolver = null;
                                                outputXMLDoc.LoadXml(outputXML);
                                                string strStatusSeverity = string.Empty;
                                                string strStatusMessage = string.Empty;
                                                foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                                                {
                                                    strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    strStatusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputXMLDoc.RemoveAll();
                                                if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                                {
                                                    ErrorSummary errorSummaryObj = new ErrorSummary(strStatusMessage);
                                                    errorSummaryObj.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(strStatusMessage);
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
                        }
                    }
                }
                else
                {
                    ItemInventoryQBEntryCollections = null;
                    return ItemInventoryQBEntryCollections;
                }
            }
            // Returns the entries built in the first pass. The parent items created in the second
            // pass are not added to this collection.
            return ItemInventoryQBEntryCollections;
        }


        #endregion
    }
}
