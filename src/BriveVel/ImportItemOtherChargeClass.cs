/*
 * Turns the rows of a DataTable into a collection of other-charge item entries for QuickBooks. For
 * each field it checks length, booleans and decimals, and asks the user through a dialog how to
 * handle bad values. A second pass over the same rows makes sure every level of each row's parent
 * path exists in the open company file: it sends an item query per level and an add request when
 * that query reports an error or warning. The shared instance's isIgnoreAll flag carries the
 * user's Abort choice across rows. Cancellation, a "No" answer or missing default settings make
 * the import return null.
 */
#region USING DIRECTIVES
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Data;
using EDI.Constant;
using System.Xml;
using TransactionImporter;
using System.ComponentModel;
#endregion
namespace BriveVel
{
    using QuickBookEntities;

   /// <summary>
   /// Keeps the prompt flags that the import reads and writes while walking the rows. Callers
   /// normally reach it through GetInstance, so they all share one set of flags.
   /// </summary>
   public class ImportItemOtherChargeClass
    {
        #region MEMBER VARIABLES
       /// <summary>
       /// Holds the lazily created shared instance that GetInstance hands out; it stays null until
       /// the first call.
       /// </summary>
       static ImportItemOtherChargeClass m_ImportItemOtherChargeClass;      
       /// <summary>
       /// Once true, over-long or invalid values are kept as they are without a dialog, for every
       /// remaining field and row of the current import. It is set by an Abort answer and reset at
       /// the start of each import.
       /// </summary>
       public bool isIgnoreAll;
        /// <summary>
        /// Reset to false at the start of each import together with isIgnoreAll.
        /// </summary>
        public bool isQuit;
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Public, so separate instances can still be created with new; each such instance has its
        /// own flags, apart from the shared one.
        /// </summary>
        public ImportItemOtherChargeClass()
        {
        }
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// State left in its public flags by one caller is therefore seen by the next.
        /// </summary>
        public static ImportItemOtherChargeClass GetInstance()
        {
            if (m_ImportItemOtherChargeClass == null)
                m_ImportItemOtherChargeClass = new ImportItemOtherChargeClass();
            return m_ImportItemOtherChargeClass as ImportItemOtherChargeClass;
        }
        /// <summary>
        /// To import the Item OtherCharge data
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="dt"></param>
        /// <param name="logDirectory"></param>
        /// <param name="defaultSettings"></param>
        /// <returns></returns>
        public ItemOtherChargeQBEntryCollection ImportItemOtherChargeData(string QBFileName, DataTable dt, ref  string logDirectory,DefaultAccountSettings defaultSettings)
        {
            // Collects one entry per row that survives validation, in row order. It reaches the
            // caller only if both passes finish without an early null return.
            ItemOtherChargeQBEntryCollection itemOtherChargeColl = new ItemOtherChargeQBEntryCollection();
            
            // Both flags are cleared here, so an Abort chosen during an earlier import on the
            // shared instance does not silence prompts in this one.
            isIgnoreAll = false;
            isQuit = false;
         
            // The first row shown to the user is numbered 1. Because the increment happens while
            // the message is built, blank rows that are skipped later still advance the count.
            int rowCount = 1;
            // Looks the importer window up by its form name in the application's open forms. If no
            // form with that name is open, importer is null and reading its worker on the next
            // step throws.
            TransactionImporter.TransactionImporter importer = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The importer's worker is used in both passes, for progress reports and for polling
            // CancellationPending before each row.
            BackgroundWorker backGroundWorker = importer.backgroundWorkerProcessLoader;
            #region Creating ItemOtherCharge
            // First pass: validate each row and build its entry. Rows are visited in table order,
            // and a dialog answer can skip a row or end the whole import.
            foreach (DataRow dr in dt.Rows)
            {
                // Checked once per row, before any work on it. When cancellation is pending the
                // method returns null at once, dropping entries already collected, and neither the
                // log setup nor the second pass runs.
                if (!backGroundWorker.CancellationPending)
                {
                    // Pauses the worker thread for 100 ms per row, so a 50-row table spends at
                    // least 5 seconds here. ReportProgress always passes 0; the readable status is
                    // the ValidateRowCount text set next.
                    System.Threading.Thread.Sleep(100);
                    backGroundWorker.ReportProgress(0);
                    // For a three-row table this reads "Validating row 1 of 3..." on the first row
                    // and "Validating row 3 of 3..." on the last. The total comes from
                    // dt.Rows.Count, so it includes blank rows.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowCount++ + " of " + dt.Rows.Count + "...";
                    // Any exception thrown while testing for a blank row is swallowed by the empty
                    // catch, and the row is then handled as a normal row.
                    try
                    {
                        // Counts DBNull cells. isNull is forced back to false until the count
                        // reaches the column count, so it stays true only when every column is
                        // null. With three columns all null the count goes 1, 2, 3 and isNull ends
                        // true. If only the last two are null the count ends at 2 and isNull is
                        // false. Empty strings are not DBNull, so a row of empty strings is not
                        // treated as blank.
                        int emptyCell = 0;
                        bool isNull = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            isNull = dr.IsNull(dt.Columns[j]);
                            if (isNull)
                            {
                                emptyCell++;
                                if (emptyCell != dt.Columns.Count)
                                {
                                    isNull = false;
                                }

                            }
                        }

                        // A fully blank row gets no entry and no dialogs. The second pass still
                        // visits it, but its empty ParentFullName keeps it from sending any
                        // request.
                        if (isNull && emptyCell == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch { }
                    // A fresh entry for this row. It is added to the collection only at the end of
                    // the row, so a Cancel answer anywhere below discards it together with
                    // everything already set on it.
                    ItemOtherChargeQBEntry itemOtherCharge = new ItemOtherChargeQBEntry();

                    #region QBItemOtherCharge Fields
                    //check for Name field
                    if (dt.Columns.Contains("Name"))
                    {
                        // A DBNull cell turns into an empty string through ToString, so null and
                        // empty cells both leave Name unset.
                        if (dr["Name"].ToString() != string.Empty)
                        {
                            // A name longer than QBLengthConstants.MAXLENGTH_31 characters goes to
                            // the prompt below. Anything at or under the limit is copied
                            // unchanged.
                            if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                // The same prompt protocol repeats for every field below. Cancel
                                // skips this row, No ends the whole import with null, Ignore
                                // usually truncates or keeps the value, and Abort keeps the value
                                // and silences later prompts. Any other answer leaves the field
                                // unset and the row goes on.
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    // The DialogResult is compared through its enum name as a
                                    // string, so the branches match the names Cancel, No, Ignore
                                    // and Abort exactly.
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    // continue moves the enclosing foreach to the next row. This
                                    // row's entry is never added, while entries from earlier rows
                                    // stay in the collection.
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        // Returning null here abandons the whole import: entries
                                        // already built are dropped, no log directory is prepared,
                                        // and the second pass never runs.
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                        itemOtherCharge.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort turns the flag on for the rest of this import and
                                        // keeps the full untruncated name. From now on every
                                        // over-long or invalid value, in any field and any later
                                        // row, is kept silently.
                                        isIgnoreAll = true;
                                        itemOtherCharge.Name = dr["Name"].ToString();
                                    }

                                }
                                else
                                {
                                    // Reached when an earlier Abort set isIgnoreAll: the over-long
                                    // name is stored in full, with no dialog.
                                    itemOtherCharge.Name = dr["Name"].ToString();
                                }
                            }
                            else
                                itemOtherCharge.Name = dr["Name"].ToString();
                        }
                    }
                    //check for IsActive field
                    if (dt.Columns.Contains("IsActive"))
                    {
                        // The literal "<None>" is treated the same as an empty cell, so IsActive
                        // stays unset.
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            // j only receives the parse result; what matters is whether TryParse
                            // succeeds. Whole numbers then map to booleans by sign: "2" becomes
                            // "true", while "0" and "-1" become "false".
                            int j = 0;
                            // Non-numeric text goes through the word check below. Numeric text is
                            // mapped in the else branch, where Convert.ToInt32 reads the same
                            // string TryParse has just accepted.
                            if (!(Int32.TryParse(dr["IsActive"].ToString(), out j)))
                            {
                                string s = string.Empty;
                                // The comparison is case-insensitive and the stored value is
                                // lowercased, so "TRUE" or "False" become "true" or "false".
                                if (dr["IsActive"].ToString().ToLower() == "true" || dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    itemOtherCharge.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    // s only marks that the text was neither numeric nor a
                                    // true/false word; its content is never read.
                                    s = "invalid";
                                }
                                // Only invalid text reaches the prompt. Both Ignore and Abort then
                                // store the raw text, for example "yes", unchanged, because a
                                // boolean cannot be truncated into validity.
                                if (s != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessage = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                            continue; //skip
                                        else if (System.Convert.ToString(result) == "No")                                          
                                        {
                                            return null;
                                        }
                                        else if (System.Convert.ToString(result) == "Ignore")
                                            itemOtherCharge.IsActive = dr["IsActive"].ToString();
                                        else if (System.Convert.ToString(result) == "Abort")
                                        {
                                            // Abort stores the raw text and sets isIgnoreAll, so
                                            // later invalid booleans and over-long values are
                                            // accepted without asking.
                                            isIgnoreAll = true;
                                            itemOtherCharge.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll already set, the invalid text is stored
                                        // as given, with no dialog.
                                        itemOtherCharge.IsActive = dr["IsActive"].ToString();
                                    }

                                }
                            }
                            else
                                itemOtherCharge.IsActive = (Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false");

                        }
                    }
                    //check for ParentRef FullName field
                    if (dt.Columns.Contains("ParentFullName"))
                    {
                        // An empty or DBNull parent cell leaves ParentRef null. The second pass
                        // also uses this column, to create the parent path in QuickBooks.
                        if (dr["ParentFullName"].ToString() != string.Empty)
                        {
                            // The whole colon-separated path is measured against MAXLENGTH_31, not
                            // each segment on its own.
                            if (dr["ParentFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This Parent FullName (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                     
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Builds the ref from the full text first, then replaces
                                        // it with one built from only the first MAXLENGTH_31
                                        // characters whenever the constructor left a non-null
                                        // FullName.
                                        itemOtherCharge.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                        if (itemOtherCharge.ParentRef.FullName == null)
                                            itemOtherCharge.ParentRef.FullName = null;
                                        else
                                            itemOtherCharge.ParentRef = new ParentRef(dr["ParentFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        // Abort keeps the whole parent path and turns on
                                        // isIgnoreAll for the rest of the import.
                                        itemOtherCharge.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                        if (itemOtherCharge.ParentRef.FullName == null)
                                            itemOtherCharge.ParentRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    // isIgnoreAll is already on, so the over-long parent path is
                                    // kept whole without prompting.
                                    itemOtherCharge.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                    if (itemOtherCharge.ParentRef.FullName == null)
                                        itemOtherCharge.ParentRef.FullName = null;
                                }
                            }
                            else
                            {
                                // Within the limit, the parent path is wrapped in a ParentRef as
                                // given.
                                itemOtherCharge.ParentRef = new ParentRef(dr["ParentFullName"].ToString());
                                if (itemOtherCharge.ParentRef.FullName == null)
                                    itemOtherCharge.ParentRef.FullName = null;
                            }
                        }
                    }
                    //check for IsTaxInclude field
                    if (dt.Columns.Contains("IsTaxInclude"))
                    {
                        // This must run before the price and cost fields: their gross-to-net
                        // conversion reads the IsTaxIncluded value set here. "<None>" and empty
                        // cells leave it null, which turns that conversion off.
                        if (dr["IsTaxInclude"].ToString() != "<None>" && dr["IsTaxInclude"].ToString() != string.Empty)
                        {
                            int j = 0;
                            // Same mapping as IsActive: numbers become "true" when greater than
                            // zero and "false" otherwise, and true/false words are lowercased.
                            if (!(Int32.TryParse(dr["IsTaxInclude"].ToString(), out j)))
                            {
                                string s = string.Empty;
                                if (dr["IsTaxInclude"].ToString().ToLower() == "true" || dr["IsTaxInclude"].ToString().ToLower() == "false")
                                {
                                    // A stored "true" from this line is one of the values the
                                    // price conversions accept as tax included.
                                    itemOtherCharge.IsTaxIncluded = dr["IsTaxInclude"].ToString().ToLower();
                                }
                                else
                                {
                                    s = "invalid";
                                }
                                if (s != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        // Invalid text, such as "Y", triggers the prompt. Ignore,
                                        // Abort and isIgnoreAll all keep that text as it is, and
                                        // the price conversions below then treat it as not tax
                                        // included.
                                        string strMessage = "This IsTaxInclude (" + dr["IsTaxInclude"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                            continue; //skip
                                        else if (System.Convert.ToString(result) == "No")                                          
                                        {
                                            return null;
                                        }
                                        else if (System.Convert.ToString(result) == "Ignore")
                                            itemOtherCharge.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        else if (System.Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            itemOtherCharge.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                        }

                                    }
                                    else
                                    {
                                        // isIgnoreAll is on, so the invalid text is stored without
                                        // asking.
                                        itemOtherCharge.IsTaxIncluded = dr["IsTaxInclude"].ToString();
                                    }
                                }
                            }
                            else
                                itemOtherCharge.IsTaxIncluded = (Convert.ToInt32(dr["IsTaxInclude"].ToString()) > 0 ? "true" : "false");

                        }

                    }
                    //check for SalesTaxCodeRef FullName field
                    if (dt.Columns.Contains("SalesTaxCodeFullName"))
                    {
                        // When GrossToNet is on, this column also drives the tax-rate lookup that
                        // follows the field checks.
                        if (dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            // Tax code names are limited to QBLengthConstants.TAXCODE3 characters.
                            // Ignore truncates to that length, and Abort or isIgnoreAll keep the
                            // full name.
                            if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Truncation happens only when the first SalesTaxCodeRef
                                        // built from the full text has a non-null FullName.
                                        itemOtherCharge.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (itemOtherCharge.SalesTaxCodeRef.FullName == null)
                                            itemOtherCharge.SalesTaxCodeRef.FullName = null;
                                        else
                                            itemOtherCharge.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        itemOtherCharge.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                        if (itemOtherCharge.SalesTaxCodeRef.FullName == null)
                                            itemOtherCharge.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    itemOtherCharge.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (itemOtherCharge.SalesTaxCodeRef.FullName == null)
                                        itemOtherCharge.SalesTaxCodeRef.FullName = null;
                                }
                            }
                            else
                            {
                                // Within the limit, the code name is wrapped unchanged.
                                itemOtherCharge.SalesTaxCodeRef = new SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (itemOtherCharge.SalesTaxCodeRef.FullName == null)
                                    itemOtherCharge.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }

                    #endregion

                    #region QB SalesOrPurchase Fields
                    // The defaults are checked only once a non-blank row gets this far, so an
                    // empty or all-blank table never reaches this check. Missing defaults log and
                    // show the message looked up by MessageCodes, then return null, dropping
                    // earlier rows.
                    if (defaultSettings == null)
                    {
                        CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    // taxRate is reset for each row. It stays empty unless GrossToNet is "1" and
                    // the row names a sales tax code, and an empty taxRate turns the net-price
                    // conversion off for this row.
                    string taxRate = string.Empty;
                    string itemSaleTax=string.Empty;
                    if (defaultSettings.GrossToNet == "1" && dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        string saleTaxFullName = dr["SalesTaxCodeFullName"].ToString();
                        // Two lookups against the company file named by QBFileName: first the item
                        // sales tax linked to the row's tax code, then that item's rate as text.
                        // The rate is parsed with Convert.ToDecimal below, so it must be numeric
                        // text when a conversion runs.
                        itemSaleTax = Streams.QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, saleTaxFullName);
                        taxRate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemSaleTax);

                    }
                    // Holds the single-account sales-or-purchase fields. It is attached to the
                    // entry only if at least one of them ends up set.
                    SalesOrPurchase salesOrPurchase = new SalesOrPurchase();

                    //check for SalesOrPurchaseDesc field
                    if (dt.Columns.Contains("SalesOrPurchaseDesc"))
                    {
                        if (dr["SalesOrPurchaseDesc"].ToString() != string.Empty)
                        {
                            // Descriptions may hold up to 4095 characters. Ignore keeps the first
                            // 4095, while Abort or isIgnoreAll keep the whole text.
                            if (dr["SalesOrPurchaseDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesOrPurchaseDesc (" + dr["SalesOrPurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                        salesOrPurchase.Desc = dr["SalesOrPurchaseDesc"].ToString().Substring(0, 4095);
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort keeps the full description and stops all further
                                        // prompts for this import.
                                        isIgnoreAll = true;
                                        salesOrPurchase.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                    }

                                }
                                else
                                {
                                    salesOrPurchase.Desc = dr["SalesOrPurchaseDesc"].ToString();
                                }
                            }
                            else
                                salesOrPurchase.Desc = dr["SalesOrPurchaseDesc"].ToString();
                        }
                    }

                    //check for SalesOrPurchasePrice field
                    if (dt.Columns.Contains("SalesOrPurchasePrice"))
                    {
                        // A non-empty price is parsed as a decimal. outValue keeps the parsed
                        // number for the tax-included branch below.
                        if (dr["SalesOrPurchasePrice"].ToString() != string.Empty)
                        {
                            decimal outValue = 0;
                            // Text that does not parse, such as "12,50 EUR", goes to the prompt.
                            // Nothing below formats or converts it.
                            if (!decimal.TryParse(dr["SalesOrPurchasePrice"].ToString(), out outValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesOrPurchasePrice ( " + dr["SalesOrPurchasePrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        
                                        // Ignore passes the unparsable text through as the price
                                        // unchanged, since there is no length to truncate to.
                                        string price = dr["SalesOrPurchasePrice"].ToString();
                                        salesOrPurchase.Price = price;
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string price = dr["SalesOrPurchasePrice"].ToString();
                                        salesOrPurchase.Price = price;
                                    }
                                }
                                else
                                {
                                    // With isIgnoreAll on, the unparsable price text is stored
                                    // without asking.
                                    string price = dr["SalesOrPurchasePrice"].ToString();
                                    salesOrPurchase.Price = price;
                                }
                            }
                            else
                            {
                                // When GrossToNet is "1", a tax-inclusive price may be turned into
                                // a net price. Without it the price is only reformatted.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    // All three conditions must hold for the net conversion: a tax
                                    // rate was found for this row, IsTaxIncluded is set, and it
                                    // equals "true" or "1".
                                    if (taxRate != string.Empty)
                                    {
                                        if (itemOtherCharge.IsTaxIncluded != null && itemOtherCharge.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemOtherCharge.IsTaxIncluded == "true" || itemOtherCharge.IsTaxIncluded =="1")
                                            {
                                                // Convert.ToDecimal reads the same text that
                                                // decimal.TryParse has just accepted, so this cannot
                                                // fail on format.
                                                decimal itemTotalAmount = Convert.ToDecimal(dr["SalesOrPurchasePrice"].ToString());
                                                // The tax is taken out only for the AU, UK and CA
                                                // country versions. For any other version outValue
                                                // keeps the parsed price, which is then only
                                                // rounded.
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxAmount = Convert.ToDecimal(taxRate);
                                                    // Divides out the tax. With a price of 115 and a
                                                    // rate of "15", 115 / (0.15 + 1) gives 100. With
                                                    // 99.99 and "10", 99.99 / 1.1 gives about 90.9,
                                                    // rounded on the next step to 90.90000.
                                                    outValue = itemTotalAmount / ((taxAmount / 100) + 1);
                                                }
                                                // Rounds to five decimal places. Once Price is set,
                                                // the fixed-width fallback below is skipped for this
                                                // row.
                                                salesOrPurchase.Price = Convert.ToString(Math.Round(outValue, 5));
                                            }
                                        }
                                    }
                                    // Any gross-to-net case that did not convert lands here. The
                                    // format pads to six integer digits and two decimals: 12.5
                                    // becomes "000012.50" and 1234567.891 becomes "1234567.89".
                                    if (salesOrPurchase.Price == null)
                                        salesOrPurchase.Price = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                }
                                else
                                {
                                    //For Non grossToNet
                                    salesOrPurchase.Price = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesOrPurchasePrice"].ToString()));
                                }

                            }
                        }
                    }


                    //check for SalesOrPurchasePricePercent field
                    if (dt.Columns.Contains("SalesOrPurchasePricePercent"))
                    {
                        // The percent text is checked only for length. It is never parsed as a
                        // number.
                        if (dr["SalesOrPurchasePricePercent"].ToString() != string.Empty)
                        {
                            // Percent text longer than 15 characters prompts. Ignore keeps the
                            // first 15 characters, and Abort or isIgnoreAll keep all of it.
                            if (dr["SalesOrPurchasePricePercent"].ToString().Length > 15)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesOrPurchase PricePercent (" + dr["SalesOrPurchasePricePercent"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                        salesOrPurchase.PricePercent = dr["SalesOrPurchasePricePercent"].ToString().Substring(0, 15);
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort stores the full percent text and silences later
                                        // prompts.
                                        isIgnoreAll = true;
                                        salesOrPurchase.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                    }

                                }
                                else
                                {
                                    salesOrPurchase.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                                }
                            }
                            else
                                salesOrPurchase.PricePercent = dr["SalesOrPurchasePricePercent"].ToString();
                        }
                    }

                    // The account name is limited to 159 characters. The second pass also reads
                    // this column when it creates parent items.
                    if (dt.Columns.Contains("SalesOrPurchaseAccountFullName"))
                    {
                        if (dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                        {
                            // Over 159 characters prompts. Ignore rebuilds the AccountRef from the
                            // first 159 characters, and Abort or isIgnoreAll keep the full name.
                            if (dr["SalesOrPurchaseAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesOrPurchase Account FullName (" + dr["SalesOrPurchaseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // The truncated ref replaces the first one only when the
                                        // first one's FullName is non-null.
                                        salesOrPurchase.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (salesOrPurchase.AccountRef.FullName == null)
                                            salesOrPurchase.AccountRef.FullName = null;
                                        else
                                            salesOrPurchase.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString().Substring(0, 159));

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        salesOrPurchase.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                        if (salesOrPurchase.AccountRef.FullName == null)
                                            salesOrPurchase.AccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    salesOrPurchase.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                    if (salesOrPurchase.AccountRef.FullName == null)
                                        salesOrPurchase.AccountRef.FullName = null;
                                }

                            }
                            else
                            {
                                salesOrPurchase.AccountRef = new AccountRef(dr["SalesOrPurchaseAccountFullName"].ToString());
                                if (salesOrPurchase.AccountRef.FullName == null)
                                    salesOrPurchase.AccountRef.FullName = null;
                            }
                        }
                    }
                    // An empty SalesOrPurchase is not attached, so a row with none of these four
                    // columns filled sends no such block.
                    if (salesOrPurchase.AccountRef != null || salesOrPurchase.Desc != null || salesOrPurchase.Price != null || salesOrPurchase.PricePercent != null)
                    {
                        itemOtherCharge.SalesOrPurchase.Add(salesOrPurchase);
                    }
                    #endregion

                    #region QB SalesAndPurchase Fields
                    //check for SalesAndPurchaseSalesDesc field
                    SalesAndPurchase salesAndPurchase = new SalesAndPurchase();

                    // SalesAndPurchase holds the separate sales and purchase sides. It follows the
                    // same validate-then-attach pattern as the block above, and nothing here stops
                    // a row from filling both blocks.
                    if (dt.Columns.Contains("SalesAndPurchaseSalesDesc"))
                    {
                        // Sales descriptions share the 4095-character limit. Ignore truncates to
                        // 4095, and Abort or isIgnoreAll keep the full text.
                        if (dr["SalesAndPurchaseSalesDesc"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseSalesDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchaseSalesDesc (" + dr["SalesAndPurchaseSalesDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                        salesAndPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString().Substring(0, 4095);
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort keeps the whole sales description and turns on
                                        // isIgnoreAll.
                                        isIgnoreAll = true;
                                        salesAndPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                                    }

                                }
                                else
                                    salesAndPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                            }
                            else
                                salesAndPurchase.SalesDesc = dr["SalesAndPurchaseSalesDesc"].ToString();
                        }
                    }


                    //check for SalesAndPurchaseSalesPrice field
                    if (dt.Columns.Contains("SalesAndPurchaseSalesPrice"))
                    {
                        // The sales price follows the same rules as SalesOrPurchasePrice: raw text
                        // when it does not parse, a net value when tax-included gross-to-net
                        // applies, and the 000000.00 format otherwise.
                        if (dr["SalesAndPurchaseSalesPrice"].ToString() != string.Empty)
                        {
                            decimal outValue = 0;
                            if (!decimal.TryParse(dr["SalesAndPurchaseSalesPrice"].ToString(), out outValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchaseSalesPrice ( " + dr["SalesAndPurchaseSalesPrice"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore keeps the unparsable sales price text unchanged.
                                        string salesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();
                                        salesAndPurchase.SalesPrice = salesPrice;
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string salesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();
                                        salesAndPurchase.SalesPrice = salesPrice;
                                    }

                                }
                                else
                                {
                                    string salesPrice = dr["SalesAndPurchaseSalesPrice"].ToString();
                                    salesAndPurchase.SalesPrice = salesPrice;
                                }
                            }
                            else
                            {
                                // The gross-to-net check reuses this row's taxRate and the
                                // IsTaxIncluded value set earlier for the same row.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (taxRate != string.Empty)
                                    {
                                        if (itemOtherCharge.IsTaxIncluded != null && itemOtherCharge.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemOtherCharge.IsTaxIncluded == "true" || itemOtherCharge.IsTaxIncluded == "1")
                                            {
                                                decimal itemTotalAmount = Convert.ToDecimal(dr["SalesAndPurchaseSalesPrice"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxAmount = Convert.ToDecimal(taxRate);
                                                    // With a sales price of 220 and a rate of "10", the
                                                    // result is 220 / 1.1 = 200.
                                                    outValue = itemTotalAmount / ((taxAmount / 100) + 1);
                                                }
                                                // A value set here skips the fixed-width formatting.
                                                // Outside AU, UK and CA it is simply the parsed
                                                // price rounded to five places.
                                                salesAndPurchase.SalesPrice = Convert.ToString(Math.Round(outValue, 5));
                                            }
                                        }
                                    }
                                    // For example, a sales price of "7" with no conversion becomes
                                    // "000007.00".
                                    if (salesAndPurchase.SalesPrice == null)
                                        salesAndPurchase.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                }
                                else
                                {
                                    //For Non grossToNet
                                    salesAndPurchase.SalesPrice = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchaseSalesPrice"].ToString()));
                                }

                            }
                        }
                    }


                    // The income account name is limited to 159 characters. The second pass also
                    // uses this column for parent items.
                    if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName"))
                    {
                        if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                        {
                            // Over 159 characters prompts. Ignore rebuilds the ref from the first
                            // 159 characters, and Abort or isIgnoreAll keep the whole name.
                            if (dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchaseIncomeAccountFullName (" + dr["SalesAndPurchaseIncomeAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // The truncated replacement is built only when the first
                                        // ref's FullName is non-null.
                                        salesAndPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (salesAndPurchase.IncomeAccountRef.FullName == null)
                                            salesAndPurchase.IncomeAccountRef.FullName = null;
                                        else
                                            salesAndPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString().Substring(0, 159));

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        salesAndPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                        if (salesAndPurchase.IncomeAccountRef.FullName == null)
                                            salesAndPurchase.IncomeAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    // With isIgnoreAll on, the long income account name is kept
                                    // whole without asking.
                                    salesAndPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                    if (salesAndPurchase.IncomeAccountRef.FullName == null)
                                        salesAndPurchase.IncomeAccountRef.FullName = null;
                                }
                            }
                            else
                            {
                                salesAndPurchase.IncomeAccountRef = new IncomeAccountRef(dr["SalesAndPurchaseIncomeAccountFullName"].ToString());
                                if (salesAndPurchase.IncomeAccountRef.FullName == null)
                                    salesAndPurchase.IncomeAccountRef.FullName = null;
                            }
                        }
                    }

                    //check for SalesAndPurchasePurchaseDesc field

                    if (dt.Columns.Contains("SalesAndPurchasePurchaseDesc"))
                    {
                        // Purchase descriptions use the same 4095-character rule as the other
                        // descriptions.
                        if (dr["SalesAndPurchasePurchaseDesc"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseDesc"].ToString().Length > 4095)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchasePurchaseDesc (" + dr["SalesAndPurchasePurchaseDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                        salesAndPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString().Substring(0, 4095);
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort keeps the full purchase description and silences
                                        // later prompts.
                                        isIgnoreAll = true;
                                        salesAndPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();
                                    }

                                }
                                else
                                    salesAndPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();

                            }
                            else
                                salesAndPurchase.PurchaseDesc = dr["SalesAndPurchasePurchaseDesc"].ToString();

                        }
                    }

                    //check for SalesAndPurchasePurchaseCost field
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseCost"))
                    {
                        // Purchase cost follows the same price rules, so a tax-inclusive cost can
                        // also be reduced to net under GrossToNet.
                        if (dr["SalesAndPurchasePurchaseCost"].ToString() != string.Empty)
                        {
                            decimal outValue = 0;
                            if (!decimal.TryParse(dr["SalesAndPurchasePurchaseCost"].ToString(), out outValue))
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchasePurchaseCost ( " + dr["SalesAndPurchasePurchaseCost"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore stores the unparsable cost text unchanged.
                                        string price = dr["SalesAndPurchasePurchaseCost"].ToString();
                                        salesAndPurchase.PurchaseCost = price;

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        string price = dr["SalesAndPurchasePurchaseCost"].ToString();
                                        salesAndPurchase.PurchaseCost = price;
                                    }
                                }
                                else
                                {
                                    string price = dr["SalesAndPurchasePurchaseCost"].ToString();
                                    salesAndPurchase.PurchaseCost = price;
                                }
                            }
                        
                            else
                            {
                                // The net conversion for cost depends on this row's sales tax code
                                // rate, not on the purchase tax code column.
                                if (defaultSettings.GrossToNet == "1")
                                {
                                    if (taxRate != string.Empty)
                                    {
                                        if (itemOtherCharge.IsTaxIncluded != null && itemOtherCharge.IsTaxIncluded != string.Empty)
                                        {
                                            if (itemOtherCharge.IsTaxIncluded == "true" || itemOtherCharge.IsTaxIncluded == "1")
                                            {
                                                decimal itemTotalAmount = Convert.ToDecimal(dr["SalesAndPurchasePurchaseCost"].ToString());
                                                if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                                {
                                                    decimal taxAmount = Convert.ToDecimal(taxRate);
                                                    // With a cost of 57.5 and a rate of "15", 57.5 /
                                                    // 1.15 gives 50.
                                                    outValue = itemTotalAmount / ((taxAmount / 100) + 1);
                                                }
                                                salesAndPurchase.PurchaseCost = Convert.ToString(Math.Round(outValue, 5));
                                            }
                                        }
                                    }
                                    // For example, a cost of 3.456 with no conversion is rounded
                                    // and padded to "000003.46".
                                    if (salesAndPurchase.PurchaseCost == null)
                                        salesAndPurchase.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                }
                                else
                                {
                                    //For Non grossToNet
                                    salesAndPurchase.PurchaseCost = string.Format("{0:000000.00}", Convert.ToDouble(dr["SalesAndPurchasePurchaseCost"].ToString()));
                                }

                            }

                        }
                    }



                    //check for SalesAndPurchasePurchaseTaxCodeFullName field
                    if (dt.Columns.Contains("SalesAndPurchasePurchaseTaxCodeFullName"))
                    {
                        // The purchase tax code is checked against the same TAXCODE3 limit as the
                        // sales tax code, with the same Ignore truncation.
                        if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchasePurchaseTaxCodeFullName (" + dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Truncation to TAXCODE3 characters applies only when the
                                        // first ref has a non-null FullName.
                                        salesAndPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (salesAndPurchase.PurchaseTaxCodeRef.FullName == null)
                                            salesAndPurchase.PurchaseTaxCodeRef.FullName = null;
                                        else
                                            salesAndPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        salesAndPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                        if (salesAndPurchase.PurchaseTaxCodeRef.FullName == null)
                                            salesAndPurchase.PurchaseTaxCodeRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    salesAndPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                    if (salesAndPurchase.PurchaseTaxCodeRef.FullName == null)
                                        salesAndPurchase.PurchaseTaxCodeRef.FullName = null;
                                }
                            }
                            else
                            {
                                salesAndPurchase.PurchaseTaxCodeRef = new PurchaseTaxCodeRef(dr["SalesAndPurchasePurchaseTaxCodeFullName"].ToString());
                                if (salesAndPurchase.PurchaseTaxCodeRef.FullName == null)
                                    salesAndPurchase.PurchaseTaxCodeRef.FullName = null;
                            }
                        }
                    }


                    //check for SalesAndPurchaseExpenseAccountFullName field
                    if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName"))
                    {
                        // The expense account name is limited to 159 characters. The second pass
                        // also reads it when it adds parent items.
                        if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            if (dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Length > 159)
                            {
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchaseExpenseAccountFullName (" + dr["SalesAndPurchaseExpenseAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore rebuilds the expense ref from the first 159
                                        // characters when the first ref's FullName is non-null.
                                        salesAndPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (salesAndPurchase.ExpenseAccountRef.FullName == null)
                                            salesAndPurchase.ExpenseAccountRef.FullName = null;
                                        else
                                            salesAndPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString().Substring(0, 159));
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        salesAndPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                        if (salesAndPurchase.ExpenseAccountRef.FullName == null)
                                            salesAndPurchase.ExpenseAccountRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    salesAndPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                    if (salesAndPurchase.ExpenseAccountRef.FullName == null)
                                        salesAndPurchase.ExpenseAccountRef.FullName = null;
                                }
                            }
                            else
                            {
                                salesAndPurchase.ExpenseAccountRef = new ExpenseAccountRef(dr["SalesAndPurchaseExpenseAccountFullName"].ToString());
                                if (salesAndPurchase.ExpenseAccountRef.FullName == null)
                                    salesAndPurchase.ExpenseAccountRef.FullName = null;
                            }
                        }
                    }


                    //check for SalesAndPurchasePrefVendorFullName field

                    if (dt.Columns.Contains("SalesAndPurchasePrefVendorFullName"))
                    {
                        // Preferred vendor names are limited to 41 characters, tighter than the
                        // account fields.
                        if (dr["SalesAndPurchasePrefVendorFullName"].ToString() != string.Empty)
                        {
                            // A vendor name over 41 characters prompts. Ignore keeps the first 41
                            // characters, and Abort or isIgnoreAll keep the full name.
                            if (dr["SalesAndPurchasePrefVendorFullName"].ToString().Length > 41)
                            {
                                
                                if (!isIgnoreAll)
                                {
                                    string strMessage = "This SalesAndPurchasePrefVendorFullName (" + dr["SalesAndPurchasePrefVendorFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                        continue; //skip
                                    else if (System.Convert.ToString(result) == "No")                                      
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        salesAndPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (salesAndPurchase.PrefVendorRef.FullName == null)
                                            salesAndPurchase.PrefVendorRef.FullName = null;
                                        else
                                            salesAndPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString().Substring(0, 41));

                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        // Abort keeps the full vendor name and turns on
                                        // isIgnoreAll.
                                        isIgnoreAll = true;
                                        salesAndPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                        if (salesAndPurchase.PrefVendorRef.FullName == null)
                                            salesAndPurchase.PrefVendorRef.FullName = null;
                                    }
                                }
                                else
                                {
                                    salesAndPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                    if (salesAndPurchase.PrefVendorRef.FullName == null)
                                        salesAndPurchase.PrefVendorRef.FullName = null;
                                }
                            }
                            else
                            {
                                salesAndPurchase.PrefVendorRef = new PrefVendorRef(dr["SalesAndPurchasePrefVendorFullName"].ToString());
                                if (salesAndPurchase.PrefVendorRef.FullName == null)
                                    salesAndPurchase.PrefVendorRef.FullName = null;
                            }
                        }


                    }
                    // The block is attached only when at least one of its eight fields was set, so
                    // a row without these columns adds nothing here.
                    if (salesAndPurchase.ExpenseAccountRef != null || salesAndPurchase.IncomeAccountRef != null || salesAndPurchase.PrefVendorRef != null || salesAndPurchase.PurchaseCost != null || salesAndPurchase.PurchaseDesc != null || salesAndPurchase.PurchaseTaxCodeRef != null || salesAndPurchase.SalesDesc != null || salesAndPurchase.SalesPrice != null)
                    {

                        itemOtherCharge.SalesAndPurchase.Add(salesAndPurchase);
                    }

                    #endregion

                    // Reached only when no dialog answer skipped the row or ended the import.
                    itemOtherChargeColl.Add(itemOtherCharge);
                }
                else
                {
                    return null;
                }
            }

            #endregion
            #region Creating the xml
            //To set log directory
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // The LOGS app setting must exist, because StartsWith is called on it directly. A
            // value starting with a directory separator is taken as relative to the program
            // folder.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // For example, a startup path of C:\Program Files\App and a setting of \Logs give
                // C:\Program Files\App\Logs. Outside XP the next step turns this into
                // C:\Users\Public\Documents\App\Logs.
                logDirectory = Application.StartupPath + logDirectory;
                // The empty catch keeps a failed OS check, such as a null OSName, from stopping
                // the import. The path is then left with its Program Files part.
                try
                {
                    // XP is told apart only by "XP" appearing in OSName. Every other name gets the
                    // public documents folder.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }

                }
                catch { }

            }
            // When the folder is missing, the same replacement runs again before it is created.
            // This covers settings that were not relative and so skipped the first replacement.
            if (!System.IO.Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }

                }
                catch { }
                // CreateDirectory also creates any missing parent folders. Because logDirectory is
                // a ref parameter, the caller sees the final path.
                System.IO.Directory.CreateDirectory(logDirectory);
            }
            //Deleting Log files
            string[] files = Directory.GetFiles(logDirectory);
            // Deletes every file in the log folder whose full path contains "TI_Request", before
            // this import makes its own requests.
            foreach (string s in files)
            {
                if (s.Contains("TI_Request"))
                {
                    File.Delete(s);
                }
            }
            // Second pass: for each row, the parent path is checked in QuickBooks level by level
            // and missing levels are added. Rows skipped in the first pass by Cancel are visited
            // here too.
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation returns null, so the caller gets nothing even though pass one
                // finished and some parents may already have been added.
                if (!backGroundWorker.CancellationPending)
                {
                    // Rows without a parent path send no requests. Blank rows also end here,
                    // because DBNull reads as an empty string.
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        string parentFullname = dr["ParentFullName"].ToString();
                        // The 15-slot array is used only when there is no colon. Slot 0 holds the
                        // whole name and the other slots stay null, so only one level is checked.
                        string[] subAccount = new string[15];
                        if (parentFullname.Contains(":"))
                        {
                            // Split replaces the array, so its length equals the number of
                            // segments. "Fees:Freight:Local" gives three levels: Fees, Freight and
                            // Local.
                            subAccount = parentFullname.Split(':');
                        }
                        else
                            subAccount[0] = dr["ParentFullName"].ToString();

                        // Repeats the first-pass check on the defaults, with the same log, message
                        // and null return.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                   
                        // These account names are read from the row only to fill in the add
                        // request for missing parent levels.
                        string iSalesFullName = string.Empty;
                        string arrFullName = string.Empty;
                        string expFullName = string.Empty;
                        string itemSaleTax = string.Empty;

                        // A non-empty sales-or-purchase account decides which account block the
                        // add request gets: it takes precedence over the income and expense names.
                        if (dt.Columns.Contains("SalesOrPurchaseAccountFullName") && dr["SalesOrPurchaseAccountFullName"].ToString() != string.Empty)
                        {
                            arrFullName = dr["SalesOrPurchaseAccountFullName"].ToString();
                        }
                       if (dt.Columns.Contains("SalesAndPurchaseIncomeAccountFullName") && dr["SalesAndPurchaseIncomeAccountFullName"].ToString() != string.Empty)
                        {
                            iSalesFullName = dr["SalesAndPurchaseIncomeAccountFullName"].ToString();
                        }
                        if (dt.Columns.Contains("SalesAndPurchaseExpenseAccountFullName") && dr["SalesAndPurchaseExpenseAccountFullName"].ToString() != string.Empty)
                        {
                            expFullName = dr["SalesAndPurchaseExpenseAccountFullName"].ToString();
                        }

                        if (defaultSettings.GrossToNet == "1" && dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                        {
                            string saleTaxFullName = dr["SalesTaxCodeFullName"].ToString();
                            itemSaleTax = Streams.QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, saleTaxFullName);
                            Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, itemSaleTax);

                        }

                        // The loop walks the levels from the top of the path downward, so each
                        // parent is checked, and added if needed, before its child.
                        for (int i = 0; i < subAccount.Length; i++)
                        {
                            int j = 0;
                            int l = 0;
                            // Null or empty levels, such as the middle of "Fees::Local", send no
                            // query.
                            if (subAccount[i] != null && subAccount[i] != string.Empty)
                            {
                                //checking For avalaible subAccounts in QB
                                XmlDocument inputXmlDocSub = new XmlDocument();
                                // Each level gets its own QBXML request document. The version
                                // comes from SuportedVersion in the shared utilities.
                                inputXmlDocSub.AppendChild(inputXmlDocSub.CreateXmlDeclaration("1.0", null, null));
                                inputXmlDocSub.AppendChild(inputXmlDocSub.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXML = inputXmlDocSub.CreateElement("QBXML");
                                inputXmlDocSub.AppendChild(qbXML);
                                XmlElement qbXMLMsgsRq = inputXmlDocSub.CreateElement("QBXMLMsgsRq");
                                qbXML.AppendChild(qbXMLMsgsRq);
                                // stopOnError makes QuickBooks stop at the first failing request
                                // in the message set; here the set holds one query.
                                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                // The request is an ItemQueryRq, which covers items of any type,
                                // not only other-charge items.
                                XmlElement customerQueryRq = inputXmlDocSub.CreateElement("ItemQueryRq");
                                qbXMLMsgsRq.AppendChild(customerQueryRq);
                                customerQueryRq.SetAttribute("requestID", "1");
                                // Level 0 queries its name as it stands. Deeper levels query a
                                // path joined from the trimmed segments.
                                if (i > 0)
                                {

                                    if (subAccount[i] != null && subAccount[i] != string.Empty)
                                    {
                                        XmlElement fullName = inputXmlDocSub.CreateElement("FullName");
                                        // The trimmed segments 0 through i are joined, each
                                        // followed by a colon. For "Fees:Freight:Local" at i = 1
                                        // this gives "Fees:Freight:". Blank segments are left out.
                                        for (j = 0; j <= i; j++)
                                        {

                                            if (subAccount[j].Trim() != string.Empty)
                                            {
                                                fullName.InnerText = fullName.InnerText + subAccount[j].Trim() + ":";
                                            }

                                        }
                                        // If every segment trims to empty, no FullName is added
                                        // and the query goes out without a filter.
                                        if (fullName.InnerText != string.Empty)
                                            customerQueryRq.AppendChild(fullName);
                                    }
                                }
                                else
                                {
                                    // The top level is queried untrimmed, so " Fees" is sent with
                                    // its leading space.
                                    XmlElement fullName = inputXmlDocSub.CreateElement("FullName");
                                    fullName.InnerText = subAccount[i];
                                    customerQueryRq.AppendChild(fullName);
                                }

                                string cmpInfoXmlSub = inputXmlDocSub.OuterXml;
                                string strStatus = string.Empty;
                                try
                                {
                                    // Sends the request over the shared session. On any exception
                                    // strStatus stays empty, so the finally block below skips both
                                    // the status check and the add.
                                    strStatus = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, cmpInfoXmlSub);
                                }
                                catch (System.Exception ex)
                                {
                                    // Only the message and the stack trace are logged. The loop
                                    // goes on to the next level.
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                                finally
                                {
                                    #region Error checking
                                    //Error checking and status
                                    if (strStatus != string.Empty)
                                    {
                                        // Runs whether or not the request threw. The parsing here
                                        // sits outside the try, so an exception while reading the
                                        // response leaves the method.
                                        XmlDocument outputXmlDocSub = new XmlDocument();
                                        outputXmlDocSub.LoadXml(strStatus);
                                        string strStatusSeverity = string.Empty;

                                        // If the response holds several ItemQueryRs nodes, only
                                        // the last one's statusSeverity is kept.
                                        foreach (XmlNode oNodeStatus in outputXmlDocSub.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                        {
                                            strStatusSeverity = oNodeStatus.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXmlDocSub.RemoveAll();

                                        // An Error or Warn severity on the query is taken as this
                                        // level being absent, and an add request is built for it.
                                        // Info means the item exists, so nothing is sent.
                                        if (strStatusSeverity == "Error" || strStatusSeverity == "Warn")
                                        {
                                            #region Query request
                                            //Creating Query request

                                            //Starting with the XML

                                            XmlDocument inputXmlDoc = new XmlDocument();
                                            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", null, null));
                                            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement qbXMLQ = inputXmlDoc.CreateElement("QBXML");
                                            inputXmlDoc.AppendChild(qbXMLQ);
                                            XmlElement qbXMLMsgsRqQ = inputXmlDoc.CreateElement("QBXMLMsgsRq");
                                            qbXMLQ.AppendChild(qbXMLMsgsRqQ);
                                            qbXMLMsgsRqQ.SetAttribute("onError", "stopOnError");
                                            // The missing level is always added as an other-charge
                                            // item, whatever type its children are.
                                            XmlElement ItemOtherChargeAddRq = inputXmlDoc.CreateElement("ItemOtherChargeAddRq");
                                            qbXMLMsgsRqQ.AppendChild(ItemOtherChargeAddRq);
                                            ItemOtherChargeAddRq.SetAttribute("requestID", "1");

                                            XmlElement ItemOtherChargeAdd = inputXmlDoc.CreateElement("ItemOtherChargeAdd");
                                            ItemOtherChargeAddRq.AppendChild(ItemOtherChargeAdd);

                                            XmlElement Name = inputXmlDoc.CreateElement("Name");
                                            // The new item's name is this level's segment
                                            // untrimmed, for example "Freight" at i = 1.
                                            Name.InnerText = subAccount[i];
                                            ItemOtherChargeAdd.AppendChild(Name);

                                            // For deeper levels, ParentRef is built from the
                                            // trimmed segments 0 through i - 1, each followed by a
                                            // colon. For "Freight" that gives "Fees:", which links
                                            // it under the level added or found just before.
                                            if (i > 0 && subAccount[i] != null && subAccount[i] != string.Empty)
                                            {
                                                XmlElement refFullname = inputXmlDoc.CreateElement("FullName");
                                                for (l = 0; l <= i - 1; l++)
                                                {

                                                    if (subAccount[l].Trim() != string.Empty)
                                                    {
                                                        refFullname.InnerText = refFullname.InnerText + subAccount[l].Trim() + ":";
                                                    }

                                                }
                                                if (refFullname.InnerText != string.Empty)
                                                {
                                                    XmlElement parentRef = inputXmlDoc.CreateElement("ParentRef");
                                                    ItemOtherChargeAdd.AppendChild(parentRef);
                                                    parentRef.AppendChild(refFullname);
                                                }
                                            }
                                            // A default tax code is attached only when it is
                                            // non-empty and shorter than four characters. Longer
                                            // codes are left out of the request.
                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                            {
                                                XmlElement SalesTaxCodeRef = inputXmlDoc.CreateElement("SalesTaxCodeRef");
                                                ItemOtherChargeAdd.AppendChild(SalesTaxCodeRef);

                                                XmlElement saleTaxFullName = inputXmlDoc.CreateElement("FullName");
                                                saleTaxFullName.InnerText = defaultSettings.TaxCode;
                                                SalesTaxCodeRef.AppendChild(saleTaxFullName);
                                            }
                                            // With a sales-or-purchase account on the row, the
                                            // SalesOrPurchase form is used, and only when a
                                            // default income account or an income account on the
                                            // row also exists. Otherwise no account block is sent,
                                            // and the SalesAndPurchase branch is not tried.
                                            if (arrFullName != string.Empty)
                                            {
                                                // Even though this checks the income names, the
                                                // AccountRef written inside this branch uses
                                                // arrFullName.
                                                if (defaultSettings.IncomeAccount != string.Empty || iSalesFullName != string.Empty)
                                                {
                                                    XmlElement salesOrPurchase = inputXmlDoc.CreateElement("SalesOrPurchase");
                                                    ItemOtherChargeAdd.AppendChild(salesOrPurchase);

                                                    XmlElement AccountRef = inputXmlDoc.CreateElement("AccountRef");
                                                    salesOrPurchase.AppendChild(AccountRef);

                                                    XmlElement accFullname = inputXmlDoc.CreateElement("FullName");
                                                    
                                                    if (arrFullName != string.Empty)
                                                    {
                                                        accFullname.InnerText = arrFullName;
                                                    }
                                                    else
                                                    {
                                                        accFullname.InnerText = defaultSettings.IncomeAccount;
                                                    }
                                                    AccountRef.AppendChild(accFullname);
                                                }
                                            }

                                            else if (expFullName != string.Empty || iSalesFullName != string.Empty)
                                            {
                                                // Without a sales-or-purchase account, the two-sided
                                                // form is used when the row names an income or
                                                // expense account.
                                                XmlElement SalesAndPurchase = inputXmlDoc.CreateElement("SalesAndPurchase");
                                                ItemOtherChargeAdd.AppendChild(SalesAndPurchase);
                                               // The income ref prefers the row's income account
                                               // over the default. If both are empty the block is
                                               // left out, so the request can carry only an expense
                                               // account.
                                               if(defaultSettings.IncomeAccount!=string.Empty || iSalesFullName != string.Empty){
                                                XmlElement IncomeAccount = inputXmlDoc.CreateElement("IncomeAccountRef");
                                                SalesAndPurchase.AppendChild(IncomeAccount);

                                                XmlElement isalfullname = inputXmlDoc.CreateElement("FullName");
                                                if (iSalesFullName != string.Empty)
                                                {
                                                    isalfullname.InnerText = iSalesFullName;
                                                }
                                                else
                                                {
                                                    isalfullname.InnerText = defaultSettings.IncomeAccount;
                                                }
                                                IncomeAccount.AppendChild(isalfullname);
                                               }
                                                // The expense ref is added only when the row names
                                                // one. There is no default expense account to fall
                                                // back on.
                                                if (expFullName != string.Empty)
                                                {
                                                    XmlElement ExpenseAccount = inputXmlDoc.CreateElement("ExpenseAccountRef");
                                                    SalesAndPurchase.AppendChild(ExpenseAccount);

                                                    XmlElement expAccFullname = inputXmlDoc.CreateElement("FullName");
                                                    if (expFullName != string.Empty)
                                                    {
                                                        expAccFullname.InnerText = expFullName;
                                                    }
                                                    ExpenseAccount.AppendChild(expAccFullname);
                                                }

                                            }
                                            // The finished add request is serialized and sent over
                                            // the same session as the query.
                                            string reqXml = inputXmlDoc.OuterXml;
                                            string result = string.Empty;
                                            try
                                            {
                                                // Unlike the query, parsing the add response sits
                                                // inside the try. An empty or malformed result is
                                                // therefore caught and logged below instead of
                                                // leaving the method.
                                                result = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, reqXml);

                                                XmlDocument outputXmlDoc = new XmlDocument();
                                                outputXmlDoc.LoadXml(result);

                                                string strStats = string.Empty;
                                                string strStatusMessage = string.Empty;
                                                // As with the query, only the last
                                                // ItemOtherChargeAddRs node's severity and message
                                                // are kept.
                                                foreach (XmlNode oNodeStatus in outputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemOtherChargeAddRs"))
                                                {
                                                    strStats = oNodeStatus.Attributes["statusSeverity"].Value.ToString();

                                                    strStatusMessage = oNodeStatus.Attributes["statusMessage"].Value.ToString();

                                                }
                                                outputXmlDoc.RemoveAll();
                                                #endregion
                                                #region Error log
                                                // A failed or warned add shows a modal error summary
                                                // with QuickBooks' status message, then logs that
                                                // message. Pass two then goes on with the next
                                                // level.
                                                if (strStats == "Error" || strStats == "Warn")
                                                {
                                                    // ShowDialog blocks until the user closes the
                                                    // summary, so each failure pauses the import.
                                                    ErrorSummary summary = new ErrorSummary(strStatusMessage);
                                                    summary.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(strStatusMessage);
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                // Exceptions from sending or parsing are logged, and
                                                // the loop carries on with the next level and row.
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                        }
                                        #endregion //Error log
                                    }
                                }
                            }
                        }
                    }
                    #endregion //Qbxml

                }
                else
                {
                    // As in the first pass, cancelling here returns null even after the entries
                    // were all built.
                    return null;
                }
            }
        #endregion //Import xml

            // Returns the entries built in pass one. Missing parent levels have already been sent
            // to QuickBooks at this point, while the entries themselves are left for the caller.
            return itemOtherChargeColl;

        }
     #endregion
    }
    }
