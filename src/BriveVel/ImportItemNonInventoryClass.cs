/*
 * Turns the rows of an imported DataTable into non-inventory item entries for QuickBooks, and then
 * tries to create any level of a row's ParentFullName path that a qbXML query answers with an
 * Error or Warn status. A first pass goes through each row. It checks field lengths and formats,
 * asks the user through a dialog how to handle each bad value, and collects one entry per accepted
 * row. A second pass resolves the log folder and deletes earlier request logs. It then queries and
 * adds parent items level by level over the shared request processor and session ticket. Both
 * passes poll the importer form's background worker for cancellation, and isIgnoreAll carries the
 * user's Abort choice from row to row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Interop.QBXMLRP2;
using System.Xml;
using QuickBookEntities;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Configuration;
using Streams;

namespace BriveVel
{
/// <summary>
/// Holds the prompt state of one import run. GetInstance hands out a single shared object, so its
/// flags reflect whichever import last ran on that object.
/// </summary>
public	class ImportItemNonInventoryClass
    {
        /// <summary>
        /// Created on the first GetInstance call. Objects made through the public constructor do
        /// not share it or its flags.
        /// </summary>
        private static ImportItemNonInventoryClass m_ImportItemNonInventoryClass;
        /// <summary>
        /// Set when the user answers Abort at any field prompt. While it is true, every later
        /// over-length or invalid value in this row and in following rows is kept exactly as typed,
        /// and no dialog is shown. ImportItemNonInventoryData resets it at the start of each call.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Cleared together with isIgnoreAll at the start of each import call, so no earlier run's
        /// value carries over.
        /// </summary>
        public bool isQuit = false;

        public ImportItemNonInventoryClass()
        {
        }

        /// <summary>
        /// Builds the shared instance the first time it is asked for, and returns that same object
        /// on every later call.
        /// </summary>
        public static ImportItemNonInventoryClass GetInstance()
        {
            if (m_ImportItemNonInventoryClass == null)
            {
                m_ImportItemNonInventoryClass = new ImportItemNonInventoryClass();
            }
            return m_ImportItemNonInventoryClass;
        }

        /// <summary>
        /// Importing Item Non Inventory
        /// </summary>
        public ItemNonInventoryQBEntryCollection ImportItemNonInventoryData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Rows are mapped into this collection in table order. The collection is returned only
            // after the parent pass. Null is returned instead when the user answers No at any
            // prompt, when the background worker is cancelled, or when defaultSettings is null.
            // Before the parent pass, logDirectory is overwritten with the resolved log folder.
            ItemNonInventoryQBEntryCollection coll = new ItemNonInventoryQBEntryCollection();
            // The shared instance may still carry an Abort choice from an earlier import, so both
            // flags start false here. Otherwise an old choice would silently skip every prompt in
            // this run.
            isIgnoreAll = false;
            isQuit = false;
            // 1-based counter used in the progress text. It is post-incremented before the
            // blank-row check, so skipped rows still count. For example, the third row shows
            // "Validating row 3 of 10..." even when that row is blank.
            int rowNumber = 1;
            // The open TransactionImporter form supplies the background worker. Both passes read
            // its CancellationPending flag, and each row is reported through its ReportProgress
            // method.
            TransactionImporter.TransactionImporter objForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bw = objForm.backgroundWorkerProcessLoader;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // A cancellation request seen before a row ends the import at once with a null
                // result. Entries already mapped for earlier rows are discarded with the
                // collection.
                if (bw.CancellationPending == false)
                {
                    // Pauses 100 ms per row and reports progress 0. It then publishes the row
                    // counter text through the shared CommonUtilities instance.
                    System.Threading.Thread.Sleep(100);
                    bw.ReportProgress(0);
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowNumber++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // cnt counts DBNull cells. isBlank can only leave the loop true when the
                        // last column is null and cnt has just reached the column count, meaning
                        // every cell is DBNull. With three columns holding (null, null, null), cnt
                        // ends at 3 and the row is skipped. With (null, "", null), cnt ends at 2
                        // and the row is mapped. Empty strings are not DBNull, so a row of empty
                        // strings is still processed.
                        int cnt = 0;
                        bool isBlank = false;
                        for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                        {
                            isBlank = dr.IsNull(dt.Columns[iCol]);
                            if (isBlank)
                            {
                                cnt++;
                                if (cnt != dt.Columns.Count)
                                    isBlank = false;
                            }
                        }

                        // Skipping here leaves the row out of the collection, although its number
                        // was already shown. Any exception thrown during the check is swallowed by
                        // the empty catch, and the row is then mapped as usual.
                        if (isBlank && cnt == dt.Columns.Count)
                            continue;
                    }
                    catch { }

                    // Scratch target for int.TryParse in the IsActive and IsTaxInclude checks.
                    // Only the success flag matters; the number is read again with
                    // Convert.ToInt32.
                    int outValue = 0;

                    // One entry per mapped row. A field whose column is absent from dt, or whose
                    // cell text is empty, stays unset on the entry.
                    ItemNonInventoryQBEntry addItemNonInventory = new ItemNonInventoryQBEntry();
                    // Each text field follows the same pattern. Text within the limit is copied.
                    // Text over the limit, unless isIgnoreAll is set, goes to a prompt, and the
                    // answer decides: Cancel drops this row and moves to the next, No abandons the
                    // whole import with a null result, Ignore keeps the first MAXLENGTH_31
                    // characters, and Abort keeps the full text and sets isIgnoreAll. Any other
                    // answer leaves Name unset and the row carries on.
                    if (dt.Columns.Contains("Name"))
                    {
                        if (dr["Name"].ToString() != string.Empty)
                        {
                            // The comparison is strict, so a name exactly MAXLENGTH_31 characters
                            // long is copied without a prompt. One extra character triggers the
                            // dialog.
                            if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    // The answer is compared as the text of the DialogResult
                                    // value, so only the names Cancel, No, Ignore and Abort have
                                    // an effect here.
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        // No ends everything, not just this row. Entries collected
                                        // for earlier rows are thrown away, and the parent pass
                                        // never runs.
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addItemNonInventory.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        // Abort applies to this value and to every later prompt in
                                        // the run. From here on, values over the limit are stored
                                        // in full.
                                        isIgnoreAll = true;
                                        addItemNonInventory.Name = dr["Name"].ToString();
                                    }
                                }
                                else
                                {
                                    // With isIgnoreAll already set by an earlier Abort, the
                                    // over-length name goes through untruncated without asking.
                                    addItemNonInventory.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                addItemNonInventory.Name = dr["Name"].ToString();
                            }
                        }
                    }
                    // Blank text or the literal <None> leaves IsActive unset. A whole number maps
                    // to "true" when it is above zero and to "false" otherwise, so "1" gives
                    // "true" while "0" or "-2" give "false". The words true and false in any
                    // letter case are lowercased. Anything else, such as "yes", is flagged invalid
                    // and prompts the user.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            outValue = 0;
                            bool result = int.TryParse(dr["IsActive"].ToString(), out outValue);
                            if (result)
                            {
                                // int.TryParse has just succeeded on the same text, so
                                // Convert.ToInt32 re-reads it with the same result and does not
                                // throw.
                                addItemNonInventory.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                // status stays empty for the recognised words and becomes
                                // "invalid" otherwise. Only a non-empty status reaches the prompt
                                // below.
                                string status = string.Empty;
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                    addItemNonInventory.IsActive = dr["IsActive"].ToString().ToLower();
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                    addItemNonInventory.IsActive = dr["IsActive"].ToString().ToLower();
                                else
                                    status = "invalid";
                                if (status != string.Empty)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        // The prompt offers the same four outcomes as the length
                                        // checks. Here, though, no answer truncates: the text is
                                        // either kept, or the row or the import is dropped.
                                        string message = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            coll = null;
                                            return coll;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            // Ignore and Abort keep the unrecognised text exactly
                                            // as typed, for example "Yes" rather than a normalised
                                            // true or false.
                                            addItemNonInventory.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            addItemNonInventory.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        addItemNonInventory.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    // The parent path is wrapped in a ParentRef and checked against MAXLENGTH_31
                    // as one whole colon-separated string. The second pass of this method reads
                    // the same column again to query and create the levels of the path.
                    if (dt.Columns.Contains("ParentFullName"))
                    {
                        if (dr["ParentFullName"].ToString() != string.Empty)
                        {
                            if (dr["ParentFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This Parent FullName (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // The reference is first built from the full text. Since
                                        // it was just built from a non-empty string, the usual
                                        // outcome is the else branch, which rebuilds it from the
                                        // truncated text.
                                        addItemNonInventory.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                        if (addItemNonInventory.ParentRef.FullName == null)
                                        {
                                            addItemNonInventory.ParentRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Truncation cuts the whole path, including colons. A
                                            // path longer than MAXLENGTH_31 keeps only its leading
                                            // characters, even when that cuts the last level name
                                            // in half.
                                            addItemNonInventory.ParentRef = new ParentRef(dr["ParentFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));//Full Name should be 31 char 
                                        }
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full-length path in the reference and
                                        // stops all later prompts for this run.
                                        addItemNonInventory.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                        if (addItemNonInventory.ParentRef.FullName == null)
                                        {
                                            addItemNonInventory.ParentRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached only when an earlier Abort set isIgnoreAll; the
                                    // over-length path is stored unchanged.
                                    addItemNonInventory.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                    if (addItemNonInventory.ParentRef.FullName == null)
                                    {
                                        addItemNonInventory.ParentRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addItemNonInventory.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                if (addItemNonInventory.ParentRef.FullName == null)
                                {
                                    addItemNonInventory.ParentRef.FullName = null;
                                }
                            }
                        }
                    }
                    // A plain string field, checked against MAXLENGTH_31 with the same Cancel, No,
                    // Ignore and Abort handling as Name.
                    if (dt.Columns.Contains("ManufacturerPartNumber"))
                    {
                        if (dr["ManufacturerPartNumber"].ToString() != string.Empty)
                        {
                            if (dr["ManufacturerPartNumber"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This ManufacturerPartNumber (" + dr["ManufacturerPartNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore stores only the leading MAXLENGTH_31 characters
                                        // of the part number; the remainder is lost from the
                                        // entry.
                                        addItemNonInventory.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addItemNonInventory.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                                    }
                                }
                                else
                                {
                                    addItemNonInventory.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                                }
                            }
                            else
                            {
                                addItemNonInventory.ManufacturerPartNumber = dr["ManufacturerPartNumber"].ToString();
                            }
                        }
                    }
                    
                    // Wrapped in a UnitOfMeasureSetRef. Over-length text gets the same prompt, and
                    // Ignore rebuilds the reference from the first MAXLENGTH_31 characters.
                    if (dt.Columns.Contains("UnitOfMeasureSetFullName"))
                    {
                        if (dr["UnitOfMeasureSetFullName"].ToString() != string.Empty)
                        {
                            if (dr["UnitOfMeasureSetFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This UnitOfMeasureSet Full Name (" + dr["UnitOfMeasureSetFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        addItemNonInventory.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (addItemNonInventory.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            addItemNonInventory.UnitOfMeasureSetRef.FullName = null;
                                        }
                                        else
                                        {
                                            addItemNonInventory.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));//Full Name should be 31 char 
                                        }
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort stores the full unit-of-measure set name and
                                        // switches off prompting for the rest of the run.
                                        addItemNonInventory.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                        if (addItemNonInventory.UnitOfMeasureSetRef.FullName == null)
                                        {
                                            addItemNonInventory.UnitOfMeasureSetRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addItemNonInventory.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                    if (addItemNonInventory.UnitOfMeasureSetRef.FullName == null)
                                    {
                                        addItemNonInventory.UnitOfMeasureSetRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addItemNonInventory.UnitOfMeasureSetRef = new UnitOfMeasureSetRef(dr["UnitOfMeasureSetFullName"].ToString());
                                if (addItemNonInventory.UnitOfMeasureSetRef.FullName == null)
                                {
                                    addItemNonInventory.UnitOfMeasureSetRef.FullName = null;
                                }
                            }
                        }
                    }

                    
                    // Parsed exactly like IsActive, into IsTaxIncluded. This block must stay ahead
                    // of the price blocks below. Gross-to-net conversion only happens when
                    // IsTaxIncluded has already been set to "true", so moving it later would leave
                    // every price unconverted.
                    if (dt.Columns.Contains("IsTaxInclude"))
                    {
                        if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                        {
                            outValue = 0;
                            bool result = int.TryParse(dr["IsTaxInclude"].ToString(), out outValue);
                            if (result)
                            {
                                // A numeric flag becomes "true" when above zero. For example, "2"
                                // gives "true", which then allows the price netting further down.
                                addItemNonInventory.IsTaxIncluded = Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string status = string.Empty;
                                if (dr["IsTaxInclude"].ToString().ToLower() == "true")
                                    addItemNonInventory.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                else if (dr["IsTaxInclude"].ToString().ToLower() == "false")
                                    addItemNonInventory.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                else
                                    status = "invalid";
                                if (status != string.Empty)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        // Unrecognised tax-included text prompts the user. When
                                        // kept through Ignore or Abort, it is neither "true" nor
                                        // "1", so the prices of this row are not netted.
                                        string message = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            coll = null;
                                            return coll;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            addItemNonInventory.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            addItemNonInventory.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        addItemNonInventory.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                    }
                                }
                            }
                        }
                    }

                    // The sales tax code name is limited by QBLengthConstants.TAXCODE3 rather than
                    // MAXLENGTH_31. Ignore keeps that many leading characters.
                    if (dt.Columns.Contains("SalesTaxCodeFullName"))
                    {
                        if (dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // The same column is read again further down, when
                                        // GrossToNet is "1", to look up the tax rate used for
                                        // netting prices.
                                        addItemNonInventory.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (addItemNonInventory.SalesTaxCodeRef.FullName == null)
                                        {
                                            addItemNonInventory.SalesTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            addItemNonInventory.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    else if (Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addItemNonInventory.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (addItemNonInventory.SalesTaxCodeRef.FullName == null)
                                        {
                                            addItemNonInventory.SalesTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addItemNonInventory.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (addItemNonInventory.SalesTaxCodeRef.FullName == null)
                                    {
                                        addItemNonInventory.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addItemNonInventory.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (addItemNonInventory.SalesTaxCodeRef.FullName == null)
                                {
                                    addItemNonInventory.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                    }


                    // Checked once per row, after the header fields and before any price logic,
                    // because GrossToNet is read next. A null settings object logs and shows the
                    // same message text and abandons the import with null, discarding this row's
                    // partly mapped entry with the rest.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        coll = null;
                        return coll;
                    }

                    // taxRate stays empty unless gross-to-net is on and the row names a sales tax
                    // code. An empty taxRate later leaves prices in their plain formatted form.
                    string taxRate = string.Empty;
                    string taxCode = string.Empty;
                    if (defaultSettings.GrossToNet == "1")
                    {
                        if (dt.Columns.Contains("SalesTaxCodeFullName"))
                        {
                            if (dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string itemStaxFullName = dr["SalesTaxCodeFullName"].ToString();
                                // Looks up the item sales tax code name in the company file, then
                                // the rate behind that code. The rate is used below as a
                                // percentage: "10" becomes a divisor of 1.10.
                                taxCode = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemStaxFullName);
                                taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, taxCode);
                            }
                        }
                    }



                    // Collects the single-account price block. It is attached to the item only if
                    // at least one of its four fields ends up set.
                    SalesOrPurchase addSales = new SalesOrPurchase();
                    if (dt.Columns.Contains("SalesOrPurchaseDesc"))
                    {
                        if (dr["SalesOrPurchaseDesc"].ToString() != string.Empty)
                        {
                            // Descriptions are capped at 4095 characters, and Ignore keeps the
                            // first 4095. The same limit applies to both descriptions of the
                            // SalesAndPurchase block.
                            if (dr["SalesOrPurchaseDesc"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesOrPurchaseDesc (" + dr["SalesOrPurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSales.Desc = dr["SalesOrPurchaseDesc"].ToString().Substring(0, 4095);
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSales.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    addSales.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                addSales.Desc = dr["SalesOrPurchaseDesc"].ToString();
                            }
                        }
                    }
                    // A non-numeric price prompts the user. Ignore, Abort or an earlier Abort
                    // store the raw text as Price unchanged. A numeric price is either converted
                    // from gross to net or formatted with at least six integer digits and two
                    // decimals.
                    if (dt.Columns.Contains("SalesOrPurchasePrice"))
                    {
                        if (dr["SalesOrPurchasePrice"].ToString().ToString() != string.Empty)
                        {
                            decimal itemPrice = 0;
                            // decimal.TryParse leaves the parsed value in itemPrice. That value is
                            // used as the unconverted price in the gross-to-net branch when the
                            // country is not AU, UK or CA.
                            if (!decimal.TryParse(dr["SalesOrPurchasePrice"].ToString(), out itemPrice))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesOrPurchasePrice ( " + dr["SalesOrPurchasePrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        // Unlike the length checks, there is nothing to truncate
                                        // here, so Ignore and Abort both store the text as
                                        // entered, for example "12,50abc".
                                        string num = dr["SalesOrPurchasePrice"].ToString();
                                        addSales.Price = num;
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string num = dr["SalesOrPurchasePrice"].ToString();
                                        addSales.Price = num;
                                    }
                                }
                                else
                                {
                                    string num = dr["SalesOrPurchasePrice"].ToString();
                                    addSales.Price = num;
                                }
                            }
                            else
                            {
                                // With GrossToNet "1", a tax rate found and IsTaxIncluded "true",
                                // the price is divided by 1 + rate/100 when CountryVersion is AU,
                                // UK or CA. For example, 110 at rate 10 gives 110 / 1.10 = 100,
                                // rounded to five decimals. In other countries itemPrice keeps the
                                // TryParse value, so the price is only rounded, not divided.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (taxRate != string.Empty && addItemNonInventory.IsTaxIncluded != null && addItemNonInventory.IsTaxIncluded != string.Empty)
                                    {
                                        if (addItemNonInventory.IsTaxIncluded == "true" || addItemNonInventory.IsTaxIncluded == "1")
                                        {
                                            // The cell text already parsed as a decimal above, so
                                            // this conversion yields the same gross amount.
                                            decimal ItemPrice = Convert.ToDecimal(dr["SalesOrPurchasePrice"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                // A rate of 12.5 gives a divisor of 1.125, so a
                                                // gross price of 45 becomes 40.
                                                decimal ptage = 1 + ((Convert.ToDecimal(taxRate)) / 100);
                                                itemPrice = ItemPrice / ptage;
                                            }
                                            // Math.Round to five places keeps results such as 100
                                            // / 1.15 = 86.95652 rather than the full decimal
                                            // expansion.
                                            addSales.Price = Convert.ToString(Math.Round(itemPrice, 5));
                                        }
                                    }
                                    //For import Price
                                    if (addSales.Price == null)
                                    {
                                        // Reached when no net price was set above: no rate, tax
                                        // not included, or IsTaxIncluded unset. The price then
                                        // uses the 000000.00 pattern. For example, 12.5 becomes
                                        // "000012.50" and 1234567.891 becomes "1234567.89", with
                                        // the current culture's decimal separator.
                                        addSales.Price = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                    }
                                }
                                else
                                {
                                    // Without gross-to-net, every numeric price takes this
                                    // formatted path. A price of 3 is sent as "000003.00".
                                    addSales.Price = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                }
                            }
                        }
                    }
                    // PricePercent is only checked for length, never parsed. Text longer than 15
                    // characters prompts the user, and Ignore keeps the first 15.
                    if (dt.Columns.Contains("SalesOrPurchasePricePercent"))
                    {
                        if (dr["SalesOrPurchasePricePercent"].ToString() != string.Empty)
                        {
                            if (dr["SalesOrPurchasePricePercent"].ToString().Length > 15)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesOrPurchase PricePercent (" + dr["SalesOrPurchasePricePercent"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSales.PricePercent = dr["SalesOrPurchasePricePercent"].ToString().Substring(0, 15);
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSales.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                    }
                                }
                                else
                                {
                                    addSales.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                }
                            }
                            else
                            {
                                addSales.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                            }
                        }
                    }
                    // Account full names are capped at 159 characters, as are the income and
                    // expense accounts below. Ignore rebuilds the AccountRef from the leading 159
                    // characters.
                    if (dt.Columns.Contains("SalesOrPurchaseAccountFullName"))
                    {
                        if (dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesOrPurchaseAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesOrPurchase Account FullName (" + dr["SalesOrPurchaseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        // The first reference uses the full name. In the usual
                                        // case the else branch then replaces it with the truncated
                                        // one.
                                        addSales.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (addSales.AccountRef.FullName == null)
                                        {
                                            addSales.AccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            addSales.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString().Substring(0, 159));//Account Full Name should be 159 char 
                                        }
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the full-length account name and turns off
                                        // later prompts for the whole run.
                                        addSales.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (addSales.AccountRef.FullName == null)
                                        {
                                            addSales.AccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addSales.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                    if (addSales.AccountRef.FullName == null)
                                    {
                                        addSales.AccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addSales.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                if (addSales.AccountRef.FullName == null)
                                {
                                    addSales.AccountRef.FullName = null;
                                }
                            }
                        }
                    }
                    // The block is added only when something was filled in, so a row without any
                    // SalesOrPurchase columns yields an item without that block. The same row can
                    // also fill the SalesAndPurchase block below, and the two are attached
                    // independently.
                    if (addSales.AccountRef != null || addSales.Desc != null || addSales.Price != null || addSales.PricePercent != null)
                    {
                        addItemNonInventory.SalesOrPurchase.Add(addSales);
                    }

                    // Collects the separate sales and purchase fields: two descriptions, a sales
                    // price, a purchase cost, income and expense accounts, a purchase tax code and
                    // a preferred vendor.
                    SalesAndPurchase addSalesPurchase = new SalesAndPurchase();
                    if (dt.Columns.Contains("SalesAndPurchaseSalesDesc"))
                    {
                        if (dr["SalesAndPurchaseSalesDesc"].ToString() != string.Empty)
                        {
                            // The sales description uses the same 4095-character cap and prompt as
                            // SalesOrPurchaseDesc.
                            if (dr["SalesAndPurchaseSalesDesc"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchaseSalesDesc (" + dr["SalesAndPurchaseSalesDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        // Ignore keeps characters 0 through 4094 of the sales
                                        // description.
                                        addSalesPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString().Substring(0, 4095);
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                                }
                            }
                            else
                            {
                                addSalesPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                            }
                        }
                    }
                    // The sales price follows the same rules as SalesOrPurchasePrice. Raw text is
                    // kept after a prompt when it is non-numeric; otherwise the value is netted or
                    // formatted.
                    if (dt.Columns.Contains("SalesAndPurchaseSalesPrice"))
                    {
                        if (dr["SalesAndPurchaseSalesPrice"].ToString().ToString() != string.Empty)
                        {
                            decimal salesprice = 0;

                            // A failed parse leaves salesprice at 0, but that value is never used
                            // on this branch; the raw text is stored instead.
                            if (!decimal.TryParse(dr["SalesAndPurchaseSalesPrice"].ToString(), out salesprice))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchaseSalesPrice ( " + dr["SalesAndPurchaseSalesPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        string num = dr["SalesAndPurchaseSalesPrice"].ToString();
                                        addSalesPurchase.SalesPrice = num;
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string num = dr["SalesAndPurchaseSalesPrice"].ToString();
                                        addSalesPurchase.SalesPrice = num;
                                    }
                                }
                                else
                                {
                                    string num = dr["SalesAndPurchaseSalesPrice"].ToString();
                                    addSalesPurchase.SalesPrice = num;
                                }
                            }
                            else
                            {
                                // Netting uses the rate found from SalesTaxCodeFullName. For
                                // example, 57.50 at rate 15 gives 57.50 / 1.15 = 50 when
                                // CountryVersion is AU, UK or CA.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (taxRate != string.Empty && addItemNonInventory.IsTaxIncluded != null && addItemNonInventory.IsTaxIncluded != string.Empty)
                                    {
                                        if (addItemNonInventory.IsTaxIncluded == "true" || addItemNonInventory.IsTaxIncluded == "1")
                                        {
                                            decimal salesPrice = Convert.ToDecimal(dr["SalesAndPurchaseSalesPrice"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal ptage = 1 + ((Convert.ToDecimal(taxRate)) / 100);
                                                salesprice = salesPrice / ptage;
                                            }
                                            // Outside AU, UK and CA, salesprice still holds the
                                            // parsed gross value, so it is only rounded to five
                                            // decimals.
                                            addSalesPurchase.SalesPrice = Convert.ToString(Math.Round(salesprice, 5));
                                        }
                                    }
                                    if (addSalesPurchase.SalesPrice == null)
                                    {
                                        // Used when netting did not apply. For example, 7.1
                                        // becomes "000007.10".
                                        addSalesPurchase.SalesPrice = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.SalesPrice = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                }
                            }
                        }
                    }
                    // The income account is wrapped in an IncomeAccountRef with the 159-character
                    // cap. The second pass reads this column again as the income account for any
                    // parent it creates.
                    if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName"))
                    {
                        if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchaseIncomeAccountFullName (" + dr["SalesAndPurchaseIncomeAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSalesPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (addSalesPurchase.IncomeAccountRef.FullName == null)
                                        {
                                            addSalesPurchase.IncomeAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            addSalesPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Substring(0, 159));//Account Full Name should be 159 char 
                                        }
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (addSalesPurchase.IncomeAccountRef.FullName == null)
                                        {
                                            addSalesPurchase.IncomeAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                    if (addSalesPurchase.IncomeAccountRef.FullName == null)
                                    {
                                        addSalesPurchase.IncomeAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addSalesPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                if (addSalesPurchase.IncomeAccountRef.FullName == null)
                                {
                                    addSalesPurchase.IncomeAccountRef.FullName = null;
                                }
                            }
                        }
                    }

                    // The purchase description uses the 4095-character cap; Ignore keeps the first
                    // 4095 characters.
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseDesc"))
                    {
                        if (dr["SalesAndPurchasePurchaseDesc"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseDesc"].ToString().Length > 4095)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchasePurchaseDesc (" + dr["SalesAndPurchasePurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSalesPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString().Substring(0, 4095);
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                                }
                            }
                            else
                            {
                                addSalesPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                            }
                        }
                    }
                    // The purchase cost is netted with the same rate taken from
                    // SalesTaxCodeFullName, not from the purchase tax code column below.
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseCost"))
                    {
                        if (dr["SalesAndPurchasePurchaseCost"].ToString().ToString() != string.Empty)
                        {
                            decimal purchasecost = 0;

                            // Non-numeric cost text goes to the prompt. Kept text is stored as is,
                            // without the 000000.00 formatting.
                            if (!decimal.TryParse(dr["SalesAndPurchasePurchaseCost"].ToString(), out purchasecost))
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchasePurchaseCost ( " + dr["SalesAndPurchasePurchaseCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        string num = dr["SalesAndPurchasePurchaseCost"].ToString();
                                        addSalesPurchase.PurchaseCost = num;
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string num = dr["SalesAndPurchasePurchaseCost"].ToString();
                                        addSalesPurchase.PurchaseCost = num;
                                    }
                                }
                                else
                                {
                                    string num = dr["SalesAndPurchasePurchaseCost"].ToString();
                                    addSalesPurchase.PurchaseCost = num;
                                }
                            }
                            else
                            {
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (taxRate != string.Empty && addItemNonInventory.IsTaxIncluded != null && addItemNonInventory.IsTaxIncluded != string.Empty)
                                    {
                                        if (addItemNonInventory.IsTaxIncluded == "true" || addItemNonInventory.IsTaxIncluded == "1")
                                        {
                                            decimal purchaseCost = Convert.ToDecimal(dr["SalesAndPurchasePurchaseCost"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal ptage = 1 + ((Convert.ToDecimal(taxRate)) / 100);
                                                // For example, a cost of 22 at rate 10 becomes 22 /
                                                // 1.10 = 20 when CountryVersion is AU, UK or CA.
                                                purchasecost = purchaseCost / ptage;
                                            }
                                            addSalesPurchase.PurchaseCost = Convert.ToString(Math.Round(purchasecost, 5));
                                        }
                                    }
                                    if (addSalesPurchase.PurchaseCost == null)
                                    {
                                        // Without netting, a cost of 1500 is sent as "001500.00".
                                        addSalesPurchase.PurchaseCost = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.PurchaseCost = String.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                }
                            }
                        }
                    }
                    // The purchase tax code name shares the TAXCODE3 length limit with the sales
                    // tax code; Ignore keeps that many leading characters.
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseTaxCodeFullName"))
                    {
                        if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchasePurchaseTaxCodeFullName (" + dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSalesPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (addSalesPurchase.PurchaseTaxCodeRef.FullName == null)
                                        {
                                            addSalesPurchase.PurchaseTaxCodeRef.FullName = null;
                                        }
                                        else
                                        {
                                            // The reference is rebuilt from the truncated name; a
                                            // name one character over TAXCODE3 loses its last
                                            // character.
                                            addSalesPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                        }
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (addSalesPurchase.PurchaseTaxCodeRef.FullName == null)
                                        {
                                            addSalesPurchase.PurchaseTaxCodeRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                    if (addSalesPurchase.PurchaseTaxCodeRef.FullName == null)
                                    {
                                        addSalesPurchase.PurchaseTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addSalesPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                if (addSalesPurchase.PurchaseTaxCodeRef.FullName == null)
                                {
                                    addSalesPurchase.PurchaseTaxCodeRef.FullName = null;
                                }
                            }
                        }
                    }

                    // The expense account is wrapped in an ExpenseAccountRef with the
                    // 159-character cap. The second pass also reads it, as the expense account for
                    // new parent items.
                    if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName"))
                    {
                        if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Length > 159)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchaseExpenseAccountFullName (" + dr["SalesAndPurchaseExpenseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSalesPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (addSalesPurchase.ExpenseAccountRef.FullName == null)
                                        {
                                            addSalesPurchase.ExpenseAccountRef.FullName = null;
                                        }
                                        else
                                        {
                                            // Ignore keeps the leading 159 characters of the
                                            // expense account path.
                                            addSalesPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Substring(0, 159));//Account Full Name should be 159 char 
                                        }
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (addSalesPurchase.ExpenseAccountRef.FullName == null)
                                        {
                                            addSalesPurchase.ExpenseAccountRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                    if (addSalesPurchase.ExpenseAccountRef.FullName == null)
                                    {
                                        addSalesPurchase.ExpenseAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addSalesPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                if (addSalesPurchase.ExpenseAccountRef.FullName == null)
                                {
                                    addSalesPurchase.ExpenseAccountRef.FullName = null;
                                }
                            }
                        }
                    }

                    // The preferred vendor name is capped at 41 characters; Ignore keeps the first
                    // 41.
                    if (dt.Columns.Contains("SalesAndPurchasePrefVendorFullName"))
                    {
                        if (dr["SalesAndPurchasePrefVendorFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePrefVendorFullName"].ToString().Length > 41)
                            {
                                if (isIgnoreAll == false)
                                {
                                    string message = "This SalesAndPurchasePrefVendorFullName (" + dr["SalesAndPurchasePrefVendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                    DialogResult result2 = CommonUtilities.ShowMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result2) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result2) == "No")
                                    {
                                        coll = null;
                                        return coll;
                                    }
                                    else if (Convert.ToString(result2) == "Ignore")
                                    {
                                        addSalesPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (addSalesPurchase.PrefVendorRef.FullName == null)
                                        {
                                            addSalesPurchase.PrefVendorRef.FullName = null;
                                        }
                                        else
                                        {
                                            // The reference built from the full vendor name is
                                            // replaced by one built from the truncated text.
                                            addSalesPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString().Substring(0, 41));
                                        }
                                    }
                                    else if (Convert.ToString(result2) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        addSalesPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (addSalesPurchase.PrefVendorRef.FullName == null)
                                        {
                                            addSalesPurchase.PrefVendorRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    addSalesPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                    if (addSalesPurchase.PrefVendorRef.FullName == null)
                                    {
                                        addSalesPurchase.PrefVendorRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                addSalesPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                if (addSalesPurchase.PrefVendorRef.FullName == null)
                                {
                                    addSalesPurchase.PrefVendorRef.FullName = null;
                                }
                            }
                        }
                    }


                    // Any one of the eight fields is enough to attach the block. For example, a
                    // row giving only a preferred vendor still gets a SalesAndPurchase block
                    // holding just that vendor.
                    if (addSalesPurchase.ExpenseAccountRef != null || addSalesPurchase.IncomeAccountRef != null || addSalesPurchase.PrefVendorRef != null || addSalesPurchase.PurchaseCost != null || addSalesPurchase.PurchaseDesc != null || addSalesPurchase.PurchaseTaxCodeRef != null || addSalesPurchase.SalesDesc != null || addSalesPurchase.SalesPrice != null)
                    {
                        addItemNonInventory.SalesAndPurchase.Add(addSalesPurchase);
                    }

                    // Only rows that passed every prompt without Cancel reach here. Each becomes
                    // one entry, in the order of the table's rows.
                    coll.Add(addItemNonInventory);
                }
                else
                {
                    // Cancellation during the first pass returns null straight away, so the log
                    // folder is not touched and no parent requests are sent.
                    coll = null;
                    return coll;
                }
            }

            // logDirectory comes from the LOGS app setting and is handed back to the caller
            // through ref. A value starting with a directory separator is treated as relative to
            // the startup folder: "\Logs" becomes the startup path followed by "\Logs".
            logDirectory = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;
                try
                {
                    // A "Program Files" segment in the path is swapped for the public documents
                    // folder, using the older "Documents and Settings" layout when OSName contains
                    // XP. Exceptions from this lookup are swallowed, and the path is then left as
                    // it was.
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
            // If the folder is missing, the same substitution runs again. It changes nothing when
            // the text no longer contains "Program Files". Exceptions in the substitution are
            // swallowed, but a CreateDirectory failure is not, and it ends the method with an
            // exception.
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

            // Deletes every file in the log folder whose path contains TI_Request, before any
            // parent request of this import is sent.
            string[] filePaths = Directory.GetFiles(logDirectory);
            foreach (string filePath in filePaths)
                if (filePath.Contains("TI_Request"))
                    File.Delete(filePath);


            #region Import Item Non Inventory First
            // The second pass revisits every row of dt, including blank rows and rows dropped by
            // Cancel in the first pass. It acts only on rows with a non-empty ParentFullName.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Cancellation here discards the collection and stops looping, so the method
                // returns null even though the first pass finished.
                if (bw.CancellationPending == false)
                {                   
                    #region Check Parents
                    if (dt.Columns.Contains("ParentFullName"))
                    {
                        if (dr["ParentFullName"].ToString() != string.Empty)
                        {
                            // The path is split on colons into levels. For example,
                            // "Parts:Bolts:Hex" gives three segments. Without a colon, only
                            // parents[0] is filled; the other 14 slots stay null and are skipped
                            // by the loop's null check.
                            string fullName = dr["ParentFullName"].ToString();
                            string[] parents = new string[15];
                            if (fullName.Contains(":"))
                            {
                                parents = fullName.Split(':');
                            }
                            else
                            {
                                parents[0] = dr["ParentFullName"].ToString();
                            }

                            // A null settings object stops the second pass with a null result,
                            // because the add request below reads TaxCode and IncomeAccount from
                            // it.
                            if (defaultSettings == null)
                            {
                                CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                coll = null;
                                break;
                            }

                            // Account names from the row are reused for any parent created below.
                            // Which of them are non-empty decides the account block written into
                            // the add request.
                            string SalesOrPurchaseAccnt = string.Empty;
                            string salesAccnt = string.Empty;
                            string purchaseAccnt = string.Empty;
                            string taxCode = string.Empty;
                            if (dt.Columns.Contains("SalesOrPurchaseAccountFullName"))
                            {
                                if (dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                                {
                                    SalesOrPurchaseAccnt = dr["SalesOrPurchaseAccountFullName"].ToString();
                                }
                            }
                            if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName"))
                            {
                                if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                                {
                                    salesAccnt = dr["SalesAndPurchaseIncomeAccountFullName"].ToString();
                                }
                            }
                            if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName"))
                            {
                                if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                                {
                                    purchaseAccnt = dr["SalesAndPurchaseExpenseAccountFullName"].ToString();
                                }
                            }
                            if (defaultSettings.GrossToNet == "1")
                            {
                                if (dt.Columns.Contains("SalesTaxCodeFullName"))
                                {
                                    if (dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                                    {
                                        string itemStaxFullName = dr["SalesTaxCodeFullName"].ToString();
                                        taxCode = QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, itemStaxFullName);
                                        QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, taxCode);
                                    }
                                }
                            }

                            // Goes through the path from the top level down, so each level is
                            // checked and, if needed, added before its children. For
                            // "Parts:Bolts:Hex", queries are sent for Parts, then for the first
                            // two levels, then for all three.
                            for (int i = 0; i < parents.Length; i++)
                            {
                                int j = 0;
                                int k = 0;
                                // Null or empty segments are skipped, which covers the unused
                                // slots of the 15-element array and empty parts from a split such
                                // as "Parts::Hex".
                                if (parents[i] != null && parents[i] != string.Empty)
                                {
                                    XmlDocument requestXmlDoc = new XmlDocument();
                                    requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                    // The qbXML processing instruction carries the version held in
                                    // CommonUtilities.SuportedVersion, and the message set uses
                                    // stopOnError.
                                    requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                    XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
                                    requestXmlDoc.AppendChild(qbXML);
                                    XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
                                    qbXML.AppendChild(qbXMLMsgsRq);
                                    qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                    XmlElement itemQueryRq = requestXmlDoc.CreateElement("ItemQueryRq");
                                    qbXMLMsgsRq.AppendChild(itemQueryRq);
                                    itemQueryRq.SetAttribute("requestID", "1");
                                    // For deeper levels, the FullName text is built from the
                                    // trimmed segments 0 through i, each followed by a colon,
                                    // leaving out blank segments. The top level uses its segment
                                    // text untrimmed.
                                    if (i > 0)
                                    {
                                        if (parents[i] != null && parents[i] != string.Empty)
                                        {
                                            XmlElement fullNameElement1 = requestXmlDoc.CreateElement("FullName");
                                            j = 0;
                                            for (j = 0; j <= i; j++)
                                            {
                                                if (parents[j].Trim() != string.Empty)
                                                {
                                                    fullNameElement1.InnerText = fullNameElement1.InnerText + parents[j].Trim() + ":";
                                                }
                                            }
                                            if (fullNameElement1.InnerText != string.Empty)
                                                itemQueryRq.AppendChild(fullNameElement1);
                                        }
                                    }
                                    else
                                    {
                                        // At i = 0 the element is always appended, so the first
                                        // query names exactly the first segment.
                                        XmlElement fullNameElement1 = requestXmlDoc.CreateElement("FullName");
                                        fullNameElement1.InnerText = parents[i];
                                        itemQueryRq.AppendChild(fullNameElement1);
                                    }

                                    string inputXMLDoc1 = requestXmlDoc.OuterXml;

                                    string resp = string.Empty;
                                    try
                                    {
                                        // Sends the query over the shared request processor and
                                        // session ticket. An exception is logged and leaves resp
                                        // empty, which the finally block treats as nothing to do.
                                        resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc1);
                                    }
                                    catch (Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog(ex.Message);
                                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                                    }
                                    finally
                                    {
                                        // Parsing happens in finally, so it runs whether or not
                                        // ProcessRequest threw. It does nothing unless a response
                                        // arrived.
                                        if (resp != string.Empty)
                                        {
                                            XmlDocument xmldoc;
                                            xmldoc = new XmlDocument();
                                            // With no resolver, loading the response does not
                                            // fetch any external resource it refers to.
                                            xmldoc.XmlResolver = null;

                                            xmldoc.LoadXml(resp);

                                            string statusSeverity = string.Empty;


                                            // Takes statusSeverity from the last ItemQueryRs node.
                                            // With no such node it stays empty and no add is
                                            // attempted for this level.
                                            foreach (XmlNode oNodes in xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                            {
                                                statusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                                            }
                                            xmldoc.RemoveAll();
                                            // An Error or Warn status on the query leads to an
                                            // ItemNonInventoryAddRq for this level. Any other
                                            // status, or none, leaves the level alone and moves
                                            // on.
                                            if ((statusSeverity == "Error" || statusSeverity == "Warn"))
                                            {
                                                XmlDocument requestXmlDoc1 = new XmlDocument();
                                                requestXmlDoc1.AppendChild(requestXmlDoc1.CreateXmlDeclaration("1.0", null, null));
                                                requestXmlDoc1.AppendChild(requestXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                                XmlElement qbXML1 = requestXmlDoc1.CreateElement("QBXML");
                                                requestXmlDoc1.AppendChild(qbXML1);
                                                XmlElement qbXMLMsgsRq1 = requestXmlDoc1.CreateElement("QBXMLMsgsRq");
                                                qbXML1.AppendChild(qbXMLMsgsRq1);
                                                qbXMLMsgsRq1.SetAttribute("onError", "stopOnError");
                                                XmlElement itemNoninventoryAddRq = requestXmlDoc1.CreateElement("ItemNonInventoryAddRq");
                                                qbXMLMsgsRq1.AppendChild(itemNoninventoryAddRq);
                                                itemNoninventoryAddRq.SetAttribute("requestID", "1");
                                                XmlElement itemNonInventoryAdd = requestXmlDoc1.CreateElement("ItemNonInventoryAdd");
                                                itemNoninventoryAddRq.AppendChild(itemNonInventoryAdd);

                                                XmlElement nameElement1 = requestXmlDoc1.CreateElement("Name");
                                                // Name holds the untrimmed segment text. ParentRef
                                                // below is built from the trimmed segments 0 through
                                                // i-1, so at i = 1 in "Parts:Bolts" the item Bolts
                                                // is added with a ParentRef built from Parts.
                                                nameElement1.InnerText = parents[i];
                                                itemNonInventoryAdd.AppendChild(nameElement1);

                                                // The top level (i = 0) gets no ParentRef. The
                                                // element is also left out when all earlier segments
                                                // are blank.
                                                if (i > 0 && parents[i] != null && parents[i] != string.Empty)
                                                {
                                                    XmlElement fullNameElement1 = requestXmlDoc1.CreateElement("FullName");
                                                    k = 0;
                                                    for (k = 0; k <= i - 1; k++)
                                                    {
                                                        if (parents[k].Trim() != string.Empty)
                                                        {
                                                            fullNameElement1.InnerText = fullNameElement1.InnerText + parents[k].Trim() + ":";
                                                        }
                                                    }
                                                    if (fullNameElement1.InnerText != string.Empty)
                                                    {
                                                        XmlElement parentElement1 = requestXmlDoc1.CreateElement("ParentRef");
                                                        itemNonInventoryAdd.AppendChild(parentElement1);
                                                        parentElement1.AppendChild(fullNameElement1);
                                                    }

                                                }
                                                // The default tax code is written only when it is
                                                // non-empty and shorter than four characters. For
                                                // example, "ABC" is sent but "ABCD" is not.
                                                if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                                {
                                                    XmlElement itemSaleTaxRefElement1 = requestXmlDoc1.CreateElement("SalesTaxCodeRef");
                                                    itemNonInventoryAdd.AppendChild(itemSaleTaxRefElement1);

                                                    XmlElement itemSaleTaxRefFullNameElement1 = requestXmlDoc1.CreateElement("FullName");
                                                    itemSaleTaxRefFullNameElement1.InnerText = defaultSettings.TaxCode;
                                                    itemSaleTaxRefElement1.AppendChild(itemSaleTaxRefFullNameElement1);
                                                }
                                                // A single account from
                                                // SalesOrPurchaseAccountFullName wins. It is written
                                                // only when an income account, from the row or the
                                                // defaults, is also available, and its FullName is
                                                // always that single account. For example, an
                                                // account "Sales" with an empty default income
                                                // account and no row income account produces no
                                                // account block at all.
                                                if (SalesOrPurchaseAccnt != string.Empty)
                                                {
                                                    if (defaultSettings.IncomeAccount != string.Empty || salesAccnt != string.Empty)
                                                    {
                                                        XmlElement SalesOrPurchaseElement = requestXmlDoc1.CreateElement("SalesOrPurchase");
                                                        itemNonInventoryAdd.AppendChild(SalesOrPurchaseElement);

                                                        XmlElement accountRefElementSNE = requestXmlDoc1.CreateElement("AccountRef");
                                                        SalesOrPurchaseElement.AppendChild(accountRefElementSNE);
                                                        XmlElement AccountRefFullNameElementSNE = requestXmlDoc1.CreateElement("FullName");
                                                        if (SalesOrPurchaseAccnt != string.Empty)
                                                        {
                                                            AccountRefFullNameElementSNE.InnerText = SalesOrPurchaseAccnt;
                                                        }
                                                        else
                                                        {
                                                            AccountRefFullNameElementSNE.InnerText = defaultSettings.IncomeAccount;
                                                        }
                                                        accountRefElementSNE.AppendChild(AccountRefFullNameElementSNE);
                                                    }
                                                }
                                                else if (purchaseAccnt != string.Empty || salesAccnt != string.Empty)
                                                {

                                                    // When no single account was given, income and
                                                    // expense accounts go into a SalesAndPurchase block.
                                                    // The income side falls back to
                                                    // defaultSettings.IncomeAccount when the row has
                                                    // none, but that fallback is reached only when the
                                                    // row has an expense account.
                                                    XmlElement SalesAndPurchaseElement = requestXmlDoc1.CreateElement("SalesAndPurchase");
                                                    itemNonInventoryAdd.AppendChild(SalesAndPurchaseElement);
                                                    if (defaultSettings.IncomeAccount != string.Empty || salesAccnt != string.Empty)
                                                    {
                                                        XmlElement IncomeAccountRefElement = requestXmlDoc1.CreateElement("IncomeAccountRef");
                                                        SalesAndPurchaseElement.AppendChild(IncomeAccountRefElement);
                                                        XmlElement IncomeAccountRefFullNameElement = requestXmlDoc1.CreateElement("FullName");
                                                        if (salesAccnt != string.Empty)
                                                        {
                                                            IncomeAccountRefFullNameElement.InnerText = salesAccnt;
                                                        }
                                                        else
                                                        {
                                                            IncomeAccountRefFullNameElement.InnerText = defaultSettings.IncomeAccount;
                                                        }
                                                        IncomeAccountRefElement.AppendChild(IncomeAccountRefFullNameElement);
                                                    }
                                                    // The expense reference is written only from the
                                                    // row's value; there is no default expense account
                                                    // to fall back on.
                                                    if (purchaseAccnt != string.Empty)
                                                    {
                                                        XmlElement ExpenseAccountRefElement = requestXmlDoc1.CreateElement("ExpenseAccountRef");
                                                        SalesAndPurchaseElement.AppendChild(ExpenseAccountRefElement);
                                                        XmlElement ExpenseAccountRefFullNameElement = requestXmlDoc1.CreateElement("FullName");
                                                        if (purchaseAccnt != string.Empty)
                                                        {
                                                            ExpenseAccountRefFullNameElement.InnerText = purchaseAccnt;
                                                        }
                                                        ExpenseAccountRefElement.AppendChild(ExpenseAccountRefFullNameElement);
                                                    }
                                                }
                                                string requestXml = requestXmlDoc1.OuterXml;

                                                string resp1 = string.Empty;
                                                try
                                                {
                                                    // A failed add does not stop the import. An Error or
                                                    // Warn status opens the ErrorSummary dialog with the
                                                    // status message and logs it, an exception is only
                                                    // logged, and the loop moves on to the next level.
                                                    resp1 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXml);
                                                    XmlDocument xmldoc1;
                                                    xmldoc1 = new XmlDocument();
                                                    xmldoc1.XmlResolver = null;

                                                    xmldoc1.LoadXml(resp1);

                                                    string statusSeverity1 = string.Empty;
                                                    string statusMessage1 = string.Empty;

                                                    foreach (XmlNode oNodes in xmldoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                                                    {
                                                        // Severity and message come from the last
                                                        // ItemNonInventoryAddRs node. With no such node both
                                                        // stay empty, and no dialog is shown.
                                                        statusSeverity1 = oNodes.Attributes["statusSeverity"].Value.ToString();
                                                        statusMessage1 = oNodes.Attributes["statusMessage"].Value.ToString();
                                                    }
                                                    xmldoc1.RemoveAll();
                                                    if ((statusSeverity1 == "Error" || statusSeverity1 == "Warn"))
                                                    {
                                                        ErrorSummary ErrSummary = new ErrorSummary(statusMessage1);
                                                        ErrSummary.ShowDialog();
                                                        CommonUtilities.WriteErrorLog(statusMessage1);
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
                    #endregion

                }
                else
                {
                    // Cancellation during parent creation returns null, although parent items
                    // already added stay in the company file.
                    coll = null;
                    break;
                }
            }

            #endregion

            // Returns the first pass's collection, or null if the second pass was cancelled or
            // found no settings. Failures while creating parents do not change the result.
            return coll;
        }    
    }
}
