/*
 * Flattens collections of invoice, employee, inventory-transfer and vendor records into DataTables
 * whose columns all hold text. Each row stands for one line item or one filled slot of an ID
 * array, and the parent record's single-valued fields are repeated on every row. Each
 * Create...DataTable method first builds its own fixed schema. It then walks the collection and,
 * for each record, walks parallel arrays by a shared index, skipping slots whose ID is null.
 * Invoices produce two kinds of rows: plain line rows and group-line rows, and each kind leaves
 * the other kind's columns unset. The employee and vendor builders also add columns at run time
 * from custom field name/value pairs, while GetInstance hands out one shared instance and a static
 * report value is held beside it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Streams;
using EDI.Constant;
using TransactionImporter;

namespace BriveVel
{
    public partial class GenerateExportData
    {
        #region Private Members
        /// <summary>
        /// The lazily created shared instance returned by GetInstance. It stays null until the
        /// first call and, once set, is never replaced by the code here.
        /// </summary>
        static GenerateExportData m_GenerateExportData;
        /// <summary>
        /// Static, so one value is shared by every instance and by callers that never obtain one.
        /// Only the GeneralReportValue property reads or writes it here.
        /// </summary>
        static string m_GeneralReportValue;
        /// <summary>
        /// This initializer runs for each new instance, before the constructor body. Creating the
        /// shared instance therefore also calls CommonUtilities.GetInstance() and stores the
        /// CountryVersion string it has at that moment; later changes to CountryVersion do not
        /// reach this field.
        /// </summary>
        string versions = CommonUtilities.GetInstance().CountryVersion;
        #endregion

        #region Constructors
        /// <summary>
        /// Public and empty, so callers can create separate instances besides the shared one from
        /// GetInstance. Each such instance still runs the field initializer above and reads
        /// CountryVersion again.
        /// </summary>
        public GenerateExportData()
        {

        }
        #endregion

        #region property
        /// <summary>
        /// Static pass-through to m_GeneralReportValue with no checks or conversion. Null and empty
        /// values are stored and returned exactly as given, and every caller sees the same value.
        /// </summary>
        public static string GeneralReportValue
        {
            get { return GenerateExportData.m_GeneralReportValue; }
            set { GenerateExportData.m_GeneralReportValue = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// On the first call the null test is true and a new instance is stored. Every later call
        /// finds the field set and returns that same object, so all callers share its state.
        /// </summary>
        public static GenerateExportData GetInstance()
        {
            if (m_GenerateExportData == null)
            {
                m_GenerateExportData = new GenerateExportData();
            }
            return m_GenerateExportData;
        }
        /// <summary>
        /// Returns a table named Invoice. It holds one row per non-null slot of each invoice's
        /// TxnLineID array, followed by one row per group line whose group slot is non-null and
        /// whose GroupLineGroupIndex points at that group. Header fields are copied onto every row.
        /// An empty collection returns the full schema with no rows.
        /// </summary>
        public System.Data.DataTable CreateInvoiceDataTable(QBInvoicesListCollection QbInvoiceListColl)
        {
            // Every column is added by name only, so each has the default string type. Numbers,
            // dates and flags assigned later are stored in their text form.
            DataTable ExportDataTable = new DataTable();
            // Invoice header columns, down to LinkedTxnID. Their values come from single fields of
            // the invoice and are copied unchanged onto every row built for it.
            ExportDataTable.Columns.Add("TxnID");
            ExportDataTable.Columns.Add("TxnNumber");
            ExportDataTable.Columns.Add("CustomerRefFullName");
            ExportDataTable.Columns.Add("ClassRefFullName");
            ExportDataTable.Columns.Add("ARAccountRefFullName");
            ExportDataTable.Columns.Add("TemplateRefFullName");
            ExportDataTable.Columns.Add("TxnDate");
            ExportDataTable.Columns.Add("RefNumber");
            ExportDataTable.Columns.Add("Addr1");
            ExportDataTable.Columns.Add("Addr2");
            ExportDataTable.Columns.Add("City");
            ExportDataTable.Columns.Add("State");
            ExportDataTable.Columns.Add("PostalCode");
            ExportDataTable.Columns.Add("Country");
            ExportDataTable.Columns.Add("ShipAddr1");
            ExportDataTable.Columns.Add("ShipAddr2");
            ExportDataTable.Columns.Add("ShipCity");
            ExportDataTable.Columns.Add("ShipState");
            ExportDataTable.Columns.Add("ShipPostalCode");
            ExportDataTable.Columns.Add("ShipCountry");
            ExportDataTable.Columns.Add("IsPending");
            ExportDataTable.Columns.Add("IsFinanceCharge");
            ExportDataTable.Columns.Add("PONumber");
            ExportDataTable.Columns.Add("TermsFullName");
            ExportDataTable.Columns.Add("DueDate");
            ExportDataTable.Columns.Add("SalesRepFullName");
            ExportDataTable.Columns.Add("FOB");
            // The column is named shipDate with a lower-case s, unlike the other Ship columns.
            // Code that reads it by name relies on this exact spelling.
            ExportDataTable.Columns.Add("shipDate");
            ExportDataTable.Columns.Add("ShipMethodFullName");
            ExportDataTable.Columns.Add("Memo");
            ExportDataTable.Columns.Add("ItemSalesTaxFullName");
            ExportDataTable.Columns.Add("SalesTaxPercentage");
            ExportDataTable.Columns.Add("AppliedAmount");
            ExportDataTable.Columns.Add("BalanceRemaining");
            ExportDataTable.Columns.Add("CurrencyFullName");
            ExportDataTable.Columns.Add("ExchangeRate");
            ExportDataTable.Columns.Add("BalanceRemainingInHomeCurrency");
            ExportDataTable.Columns.Add("IsPaid");
            ExportDataTable.Columns.Add("CustomerMsgFullName");
            ExportDataTable.Columns.Add("IsToBePrinted");
            ExportDataTable.Columns.Add("IsToBeEmailed");
            ExportDataTable.Columns.Add("IsTaxIncluded");
            ExportDataTable.Columns.Add("CustomerSalesTaxcodeFullName");
            ExportDataTable.Columns.Add("SuggestedDiscountAmount");
            ExportDataTable.Columns.Add("SuggestedDiscountDate");
            ExportDataTable.Columns.Add("LinkedTxnID");
            // Per-line columns, from TxnLineID through SalesTaxCodeFullName. Only plain line rows
            // fill them; group-line rows leave them DBNull.
            ExportDataTable.Columns.Add("TxnLineID");
            ExportDataTable.Columns.Add("ItemRefFullName");
            ExportDataTable.Columns.Add("Desc");
            ExportDataTable.Columns.Add("Quantity");
            ExportDataTable.Columns.Add("UOM");
                ExportDataTable.Columns.Add("OverrideUOMFullName");
            ExportDataTable.Columns.Add("Rate");
            ExportDataTable.Columns.Add("Amount");
            ExportDataTable.Columns.Add("InventorySiteRefFullName");
            ExportDataTable.Columns.Add("ServiceDate");
            ExportDataTable.Columns.Add("SalesTaxCodeFullName");
            // Other holds a single invoice value. Other1 and Other2 hold per-line values and are
            // filled on both plain line rows and group-line rows.
            ExportDataTable.Columns.Add("Other");
            ExportDataTable.Columns.Add("Other1");
            ExportDataTable.Columns.Add("Other2");
            // Group columns, filled only on group-line rows; plain line rows leave them DBNull.
            // The GroupLine columns after IsPrintItemsInGroup describe the one group line that a
            // row stands for.
            ExportDataTable.Columns.Add("GroupTxnLineID");
            ExportDataTable.Columns.Add("GroupItemFullName");
            ExportDataTable.Columns.Add("GroupDesc");
            ExportDataTable.Columns.Add("GroupQuantity");
            ExportDataTable.Columns.Add("GroupUOM");
            ExportDataTable.Columns.Add("IsPrintItemsInGroup");
            ExportDataTable.Columns.Add("GroupLineTxnLineID");
            ExportDataTable.Columns.Add("GroupLineItemFullName");
            ExportDataTable.Columns.Add("GroupLineDesc");
            ExportDataTable.Columns.Add("GroupLineQuantity");
            ExportDataTable.Columns.Add("GroupLineUOM");
                ExportDataTable.Columns.Add("GroupLineOverrideUOM");
            ExportDataTable.Columns.Add("GroupLineRate");
            ExportDataTable.Columns.Add("GroupLineAmount");
            ExportDataTable.Columns.Add("GroupLineServiceDate");
            ExportDataTable.Columns.Add("GroupLineSalesTaxCodeFullName");

            // n1 and J are reset for each invoice and advanced once per pass of their loops, so n1
            // always equals m and J always equals k. m is reused by each invoice's line loop.
            int n1, J, m;
            DataRow ExportRows;
            // Rows are appended in collection order. All plain line rows of an invoice come first,
            // then its group-line rows, before the next invoice begins.
            foreach (InvoicesList InvoiceObj in QbInvoiceListColl)
            {
                n1 = 0;
                J = 0;
                // Runs over the full length of TxnLineID. ItemFullName, Desc, Quantity, UOM,
                // OverrideUOMFullName, Rate, Amount, InventorySiteRefFullName, ServiceDate and
                // SalesTaxCodeFullName are indexed by n1, so each must be at least that long or
                // indexing throws.
                for (m = 0; m < InvoiceObj.TxnLineID.Length; m++)
                {
                    // A null slot produces no row. n1 still advances below, so the lines after it
                    // keep reading their own positions in every parallel array.
                    if (InvoiceObj.TxnLineID[n1] != null)
                    {
                        // A new row starts with every column set to DBNull. Any column not
                        // assigned before Rows.Add keeps that value in the output.
                        ExportRows = ExportDataTable.NewRow();
                        // The full set of header fields is copied onto each line row. An invoice
                        // with three non-null lines therefore shows its CustomerRefFullName,
                        // TxnDate and totals three times.
                        ExportRows["TxnID"] = InvoiceObj.TxnID;
                        ExportRows["TxnNumber"] = InvoiceObj.TxnNumber;
                        ExportRows["CustomerRefFullName"] = InvoiceObj.CustomerFullName;
                        ExportRows["ClassRefFullName"] = InvoiceObj.ClassFullName;
                        ExportRows["ARAccountRefFullName"] = InvoiceObj.ARAccountFullName;
                        ExportRows["TemplateRefFullName"] = InvoiceObj.TemplateFullName;
                        ExportRows["TxnDate"] = InvoiceObj.TxnDate;
                        ExportRows["RefNumber"] = InvoiceObj.RefNumber;
                        ExportRows["Addr1"] = InvoiceObj.Addr1;
                        ExportRows["Addr2"] = InvoiceObj.Addr2;
                        ExportRows["City"] = InvoiceObj.City;
                        ExportRows["State"] = InvoiceObj.State;
                        ExportRows["PostalCode"] = InvoiceObj.PostalCode;
                        ExportRows["Country"] = InvoiceObj.Country;
                        ExportRows["ShipAddr1"] = InvoiceObj.shipAddr1;
                        ExportRows["ShipAddr2"] = InvoiceObj.ShipAddr2;
                        ExportRows["ShipCity"] = InvoiceObj.ShipCity;
                        ExportRows["ShipState"] = InvoiceObj.ShipState;
                        ExportRows["ShipPostalCode"] = InvoiceObj.ShipPostalCode;
                        ExportRows["ShipCountry"] = InvoiceObj.ShipCountry;
                        ExportRows["IsPending"] = InvoiceObj.ISPending;
                        ExportRows["IsFinanceCharge"] = InvoiceObj.IsFinanceCharge;
                        ExportRows["PONumber"] = InvoiceObj.PONumber;
                        ExportRows["TermsFullName"] = InvoiceObj.TermsFullName;
                        ExportRows["DueDate"] = InvoiceObj.DueDate;
                        ExportRows["SalesRepFullName"] = InvoiceObj.SalesRepFullName;
                        ExportRows["FOB"] = InvoiceObj.FOB;
                        ExportRows["shipDate"] = InvoiceObj.ShipDate;
                        ExportRows["ShipMethodFullName"] = InvoiceObj.ShipMethodFullName;
                        ExportRows["Memo"] = InvoiceObj.Memo;
                        ExportRows["ItemSalesTaxFullName"] = InvoiceObj.ItemSalesTaxFullName;
                        ExportRows["SalesTaxPercentage"] = InvoiceObj.SalesTaxPercentage;
                        ExportRows["AppliedAmount"] = InvoiceObj.AppliedAmount;
                        ExportRows["BalanceRemaining"] = InvoiceObj.BalanceRemaining;
                        ExportRows["CurrencyFullName"] = InvoiceObj.CurrencyFullName;
                        ExportRows["ExchangeRate"] = InvoiceObj.ExchangeRate;
                        ExportRows["BalanceRemainingInHomeCurrency"] = InvoiceObj.BalanceRemainingInHomeCurrency;
                        ExportRows["IsPaid"] = InvoiceObj.IsPaid;
                        ExportRows["CustomerMsgFullName"] = InvoiceObj.CustomerMsgFullName;
                        ExportRows["IsToBePrinted"] = InvoiceObj.IsToBePrinted;
                        ExportRows["IsToBeEmailed"] = InvoiceObj.IsToBeEmailed;
                        ExportRows["IsTaxIncluded"] = InvoiceObj.IsTaxIncluded;
                        ExportRows["CustomerSalesTaxcodeFullName"] = InvoiceObj.CustomerSalesTaxCodeFullName;
                        ExportRows["SuggestedDiscountAmount"] = InvoiceObj.SuggestedDiscountAmount;
                        ExportRows["SuggestedDiscountDate"] = InvoiceObj.SuggestedDiscountDate;
                        ExportRows["LinkedTxnID"] = InvoiceObj.LinkTxnID;
                        ExportRows["Other"] = InvoiceObj.Other;
                        if (InvoiceObj.TxnLineID[n1] == null)
                        {
                            ExportRows["TxnLineID"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["TxnLineID"] = InvoiceObj.TxnLineID[n1];
                        }
                        // A null reference value is written as an empty string rather than left as
                        // DBNull. A line with no item name therefore shows an empty cell, just
                        // like a name that is empty.
                        if (InvoiceObj.ItemFullName[n1] == null)
                        {
                            ExportRows["ItemRefFullName"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["ItemRefFullName"] = InvoiceObj.ItemFullName[n1];
                        }
                        if (InvoiceObj.Desc[n1] == null)
                        {
                            ExportRows["Desc"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Desc"] = InvoiceObj.Desc[n1];
                        }
                        // Quantity, Rate and Amount are nullable per slot. A slot without a value
                        // becomes an empty string, and a slot with a value is stored as its text.
                        if (!(InvoiceObj.Quantity[n1].HasValue))
                        {
                            ExportRows["Quantity"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Quantity"] = InvoiceObj.Quantity[n1];
                        }
                        if (InvoiceObj.UOM[n1] == null)
                        {
                            ExportRows["UOM"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["UOM"] = InvoiceObj.UOM[n1];
                        }
                            // Follows the same rule as UOM: a null override name becomes an empty
                            // string, and any other value is copied from the slot at n1.
                            if (InvoiceObj.OverrideUOMFullName[n1] == null)
                            {
                                ExportRows["OverrideUOMFullName"] = string.Empty;
                            }
                            else
                            {
                                ExportRows["OverrideUOMFullName"] = InvoiceObj.OverrideUOMFullName[n1];
                            }
                        if (!(InvoiceObj.Rate[n1].HasValue))
                        {
                            ExportRows["Rate"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Rate"] = InvoiceObj.Rate[n1];
                        }
                        if (!(InvoiceObj.Amount[n1].HasValue))
                        {
                            ExportRows["Amount"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Amount"] = InvoiceObj.Amount[n1];
                        }
                        // The inventory site name, service date and tax code for the line are all
                        // read at n1, the same index as the line's TxnLineID. They follow the same
                        // null-to-empty rule.
                        if (InvoiceObj.InventorySiteRefFullName[n1] == null)
                        {
                            ExportRows["InventorySiteRefFullName"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["InventorySiteRefFullName"] = InvoiceObj.InventorySiteRefFullName[n1];
                        }
                        if (InvoiceObj.ServiceDate[n1] == null)
                        {
                            ExportRows["ServiceDate"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["ServiceDate"] = InvoiceObj.ServiceDate[n1];
                        }
                        if (InvoiceObj.SalesTaxCodeFullName[n1] == null)
                        {
                            ExportRows["SalesTaxCodeFullName"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["SalesTaxCodeFullName"] = InvoiceObj.SalesTaxCodeFullName[n1];
                        }
                        // This tests the whole Other1 array rather than the slot. A null array
                        // gives an empty string, while a non-null array copies the slot at n1 as
                        // it stands. When the array is present, it has to be at least as long as
                        // TxnLineID.
                        if (InvoiceObj.Other1 == null)
                        {
                            ExportRows["Other1"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Other1"] = InvoiceObj.Other1[n1];
                        }
                        // Follows the same array-level test as Other1, applied to the Other2 array
                        // at index n1.
                        if (InvoiceObj.Other2 == null)
                        {
                            ExportRows["Other2"] = string.Empty;
                        }
                        else
                        {
                            ExportRows["Other2"] = InvoiceObj.Other2[n1];
                        }
                        // The row joins the table only after all its line fields are set, and it
                        // lands after any rows already added for earlier lines.
                        ExportDataTable.Rows.Add(ExportRows);
                    }
                    // Advances on every pass, including null slots that were skipped, so n1 stays
                    // equal to m.
                    n1 = n1 + 1;
                }
                // Walks every group slot, with J equal to k. ItemGroupFullName, GroupDesc,
                // GroupQuantity, GroupUOM and IsPrintItemsInGroup are indexed by J, so each must
                // be at least as long as GroupTxnLineID. Example: GroupTxnLineID {G0, G1} with
                // GroupLineTxnLineID {a, b, c} and GroupLineGroupIndex {0, 1, 1} gives one row for
                // a under G0, then rows for b and c under G1.
                for (int k = 0; k < InvoiceObj.GroupTxnLineID.Length; k++)
                {
                    // Set back to 0 for each group, because each group scans the group-line arrays
                    // again from the start. It always equals i.
                    int GroupLineTxnId = 0;
                    // A null group slot produces no rows. Any group lines whose
                    // GroupLineGroupIndex points at this J are therefore left out of the table as
                    // well.
                    if (InvoiceObj.GroupTxnLineID[J] != null)
                    {
                        // Every non-null group line of this group gets its own row, so an
                        // invoice with 2 non-null groups and 3 non-null group lines yields 3 group
                        // rows. The inner index restarts at 0 for each group.
                        for (int i = 0; i < InvoiceObj.GroupLineTxnLineID.Length; i++)
                        {
                            // Matching GroupLineGroupIndex to J ties a line to the group at that
                            // position. A group with no matching lines produces no row, so its
                            // fields never appear. GroupLineGroupIndex and every other GroupLine
                            // array are read at this index, so each must be at least as long as
                            // GroupLineTxnLineID.
                            if (InvoiceObj.GroupLineTxnLineID[GroupLineTxnId] != null && InvoiceObj.GroupLineGroupIndex[GroupLineTxnId] == J)
                            {
                                // Gets the same header copy as a plain line row. The per-line
                                // columns from TxnLineID through SalesTaxCodeFullName are left
                                // DBNull on this row.
                                DataRow dr = ExportDataTable.NewRow();
                                dr["TxnID"] = InvoiceObj.TxnID;

                                dr["TxnNumber"] = InvoiceObj.TxnNumber;
                                dr["CustomerRefFullName"] = InvoiceObj.CustomerFullName;
                                dr["ClassRefFullName"] = InvoiceObj.ClassFullName;
                                dr["ARAccountRefFullName"] = InvoiceObj.ARAccountFullName;
                                dr["TemplateRefFullName"] = InvoiceObj.TemplateFullName;
                                dr["TxnDate"] = InvoiceObj.TxnDate;
                                dr["RefNumber"] = InvoiceObj.RefNumber;
                                dr["Addr1"] = InvoiceObj.Addr1;
                                dr["Addr2"] = InvoiceObj.Addr2;
                                dr["City"] = InvoiceObj.City;
                                dr["State"] = InvoiceObj.State;
                                dr["PostalCode"] = InvoiceObj.PostalCode;
                                dr["Country"] = InvoiceObj.Country;
                                dr["ShipAddr1"] = InvoiceObj.shipAddr1;
                                dr["ShipAddr2"] = InvoiceObj.ShipAddr2;
                                dr["ShipCity"] = InvoiceObj.ShipCity;
                                dr["ShipState"] = InvoiceObj.ShipState;
                                dr["ShipPostalCode"] = InvoiceObj.ShipPostalCode;
                                dr["ShipCountry"] = InvoiceObj.ShipCountry;
                                dr["IsPending"] = InvoiceObj.ISPending;
                                dr["IsFinanceCharge"] = InvoiceObj.IsFinanceCharge;
                                dr["PONumber"] = InvoiceObj.PONumber;
                                dr["TermsFullName"] = InvoiceObj.TermsFullName;
                                dr["DueDate"] = InvoiceObj.DueDate;
                                dr["SalesRepFullName"] = InvoiceObj.SalesRepFullName;
                                dr["FOB"] = InvoiceObj.FOB;
                                dr["shipDate"] = InvoiceObj.ShipDate;
                                dr["ShipMethodFullName"] = InvoiceObj.ShipMethodFullName;
                                dr["Memo"] = InvoiceObj.Memo;
                                dr["ItemSalesTaxFullName"] = InvoiceObj.ItemSalesTaxFullName;
                                dr["SalesTaxPercentage"] = InvoiceObj.SalesTaxPercentage;
                                dr["AppliedAmount"] = InvoiceObj.AppliedAmount;
                                dr["BalanceRemaining"] = InvoiceObj.BalanceRemaining;
                                dr["CurrencyFullName"] = InvoiceObj.CurrencyFullName;
                                dr["ExchangeRate"] = InvoiceObj.ExchangeRate;
                                dr["BalanceRemainingInHomeCurrency"] = InvoiceObj.BalanceRemainingInHomeCurrency;
                                dr["IsPaid"] = InvoiceObj.IsPaid;
                                dr["CustomerMsgFullName"] = InvoiceObj.CustomerMsgFullName;
                                dr["IsToBePrinted"] = InvoiceObj.IsToBePrinted;
                                dr["IsToBeEmailed"] = InvoiceObj.IsToBeEmailed;
                                dr["IsTaxIncluded"] = InvoiceObj.IsTaxIncluded;
                                dr["CustomerSalesTaxcodeFullName"] = InvoiceObj.CustomerSalesTaxCodeFullName;
                                dr["SuggestedDiscountAmount"] = InvoiceObj.SuggestedDiscountAmount;
                                dr["SuggestedDiscountDate"] = InvoiceObj.SuggestedDiscountDate;
                                dr["LinkedTxnID"] = InvoiceObj.LinkTxnID;
                                dr["Other"] = InvoiceObj.Other;
                                // The group's own fields are read at J and repeated on every row
                                // of its lines. A group with three matching lines therefore shows
                                // its GroupItemFullName and GroupDesc three times.
                                if (InvoiceObj.GroupTxnLineID[J] == null)
                                {
                                    dr["GroupTxnLineID"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupTxnLineID"] = InvoiceObj.GroupTxnLineID[J];
                                }
                                if (InvoiceObj.ItemGroupFullName[J] == null)
                                {
                                    dr["GroupItemFullName"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupItemFullName"] = InvoiceObj.ItemGroupFullName[J];
                                }
                                if (InvoiceObj.GroupDesc[J] == null)
                                {
                                    dr["GroupDesc"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupDesc"] = InvoiceObj.GroupDesc[J];
                                }
                                // GroupQuantity is nullable per group slot. A missing value
                                // becomes an empty string, and a present one is stored as its
                                // text.
                                if (!(InvoiceObj.GroupQuantity[J].HasValue))
                                {
                                    dr["GroupQuantity"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupQuantity"] = InvoiceObj.GroupQuantity[J];
                                }
                                if (InvoiceObj.GroupUOM[J] == null)
                                {
                                    dr["GroupUOM"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupUOM"] = InvoiceObj.GroupUOM[J];
                                }
                                if (InvoiceObj.IsPrintItemsInGroup[J] == null)
                                {
                                    dr["IsPrintItemsInGroup"] = string.Empty;
                                }
                                else
                                {
                                    dr["IsPrintItemsInGroup"] = InvoiceObj.IsPrintItemsInGroup[J];
                                }

                                // From here on, fields are read at GroupLineTxnId, the position of
                                // this group line in the GroupLine arrays, not at the group
                                // position J.
                                if (InvoiceObj.GroupLineTxnLineID[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineTxnLineID"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineTxnLineID"] = InvoiceObj.GroupLineTxnLineID[GroupLineTxnId];
                                }
                                if (InvoiceObj.GroupLineItemFullName[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineItemFullName"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineItemFullName"] = InvoiceObj.GroupLineItemFullName[GroupLineTxnId];
                                }
                                if (InvoiceObj.GroupLineDesc[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineDesc"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineDesc"] = InvoiceObj.GroupLineDesc[GroupLineTxnId];
                                }
                                // GroupLineQuantity, GroupLineRate and GroupLineAmount are
                                // nullable. Each follows the rule used for plain lines: a missing
                                // value becomes an empty string, and a present one is stored as
                                // text.
                                if (!(InvoiceObj.GroupLineQuantity[GroupLineTxnId].HasValue))
                                {
                                    dr["GroupLineQuantity"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineQuantity"] = InvoiceObj.GroupLineQuantity[GroupLineTxnId];
                                }
                                if (InvoiceObj.GroupLineUOM[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineUOM"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineUOM"] = InvoiceObj.GroupLineUOM[GroupLineTxnId];
                                }
                                    // The override unit for the group line, read at the same index
                                    // as its GroupLineTxnLineID and turned into an empty string
                                    // when null.
                                    if (InvoiceObj.GroupLineOverrideUOM[GroupLineTxnId] == null)
                                    {
                                        dr["GroupLineOverrideUOM"] = string.Empty;
                                    }
                                    else
                                    {
                                        dr["GroupLineOverrideUOM"] = InvoiceObj.GroupLineOverrideUOM[GroupLineTxnId];
                                    }
                                if (!(InvoiceObj.GroupLineRate[GroupLineTxnId].HasValue))
                                {
                                    dr["GroupLineRate"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineRate"] = InvoiceObj.GroupLineRate[GroupLineTxnId];
                                }
                                if (!(InvoiceObj.GroupLineAmount[GroupLineTxnId].HasValue))
                                {
                                    dr["GroupLineAmount"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineAmount"] = InvoiceObj.GroupLineAmount[GroupLineTxnId];
                                }
                                if (InvoiceObj.GroupLineServiceDate[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineServiceDate"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineServiceDate"] = InvoiceObj.GroupLineServiceDate[GroupLineTxnId];
                                }
                                if (InvoiceObj.GroupLineSalesTaxCodeFullName[GroupLineTxnId] == null)
                                {
                                    dr["GroupLineSalesTaxCodeFullName"] = string.Empty;
                                }
                                else
                                {
                                    dr["GroupLineSalesTaxCodeFullName"] = InvoiceObj.GroupLineSalesTaxCodeFullName[GroupLineTxnId];
                                }

                                // The group line's Other1 and Other2 come from the GroupLine
                                // arrays, at the same index as its other fields.
                                dr["Other1"] = InvoiceObj.GroupLineOther1[GroupLineTxnId] ?? string.Empty;
                                dr["Other2"] = InvoiceObj.GroupLineOther2[GroupLineTxnId] ?? string.Empty;
                                ExportDataTable.Rows.Add(dr);
                            }
                            // Advances even for lines skipped by the null test or the group-index
                            // test, so it stays equal to i and the next pass reads the next group
                            // line.
                            GroupLineTxnId = GroupLineTxnId + 1;
                        }
                    }
                    // Advances even for null groups, so J stays equal to k and the next pass reads
                    // the next group slot.
                    J = J + 1;
                }
            }
            // The name is set once all rows are in place. It is the name callers see on the table,
            // and DataTable's XML writer uses it as the element name for each row.
            ExportDataTable.TableName = "Invoice";
            return ExportDataTable;
        }

        /// <summary>
        /// Returns a table named Employee. It holds one row for each non-null slot among the first
        /// 200 of each employee's ListID array. Every other field comes from the employee itself
        /// and is repeated on each such row. Columns for custom fields are added as their names are
        /// first met.
        /// </summary>
        public System.Data.DataTable CreateEmployeeDataTable(QBEmployeeListCollection QbEmployeeListColl)
        {

            // All columns are added by name and so hold strings. The fixed columns end at OwnerID,
            // and any custom-field columns follow in the order their names are first seen across
            // the collection.
            DataTable ExportDataTable = new DataTable();
            ExportDataTable.Columns.Add("ListID");
            ExportDataTable.Columns.Add("Name");
            ExportDataTable.Columns.Add("IsActive");
            ExportDataTable.Columns.Add("Salutation");
            ExportDataTable.Columns.Add("FirstName");
            ExportDataTable.Columns.Add("MiddleName");
            ExportDataTable.Columns.Add("LastName");
            ExportDataTable.Columns.Add("Addr1");
            ExportDataTable.Columns.Add("Addr2");
            ExportDataTable.Columns.Add("City");
            ExportDataTable.Columns.Add("State");
            ExportDataTable.Columns.Add("PostalCode");
            ExportDataTable.Columns.Add("PrintAs");
            ExportDataTable.Columns.Add("Phone");
            ExportDataTable.Columns.Add("Mobile");
            ExportDataTable.Columns.Add("Pager");
            ExportDataTable.Columns.Add("PagerPin");
            ExportDataTable.Columns.Add("AltPhone");
            ExportDataTable.Columns.Add("Fax");
            ExportDataTable.Columns.Add("SSN");
            ExportDataTable.Columns.Add("Email");
            ExportDataTable.Columns.Add("EmployeeType");
            ExportDataTable.Columns.Add("Gender");
            ExportDataTable.Columns.Add("HiredDate");
            ExportDataTable.Columns.Add("ReleasedDate");
            ExportDataTable.Columns.Add("BirthDate");
            ExportDataTable.Columns.Add("AccountNumber");
            ExportDataTable.Columns.Add("Notes");
            ExportDataTable.Columns.Add("BillingRateFullName");
            ExportDataTable.Columns.Add("PayPeriod");
            ExportDataTable.Columns.Add("Rate");
            ExportDataTable.Columns.Add("ClassFullName");
            ExportDataTable.Columns.Add("ClearEarnings");
            ExportDataTable.Columns.Add("PayrollItemWageFullName");
            ExportDataTable.Columns.Add("IsUsingTimeDataToCreatePaychecks");
            ExportDataTable.Columns.Add("UseTimeDataToCreatePaychecks");
            ExportDataTable.Columns.Add("SickHoursAvailable");
            ExportDataTable.Columns.Add("SickAccrualPeriod");
            ExportDataTable.Columns.Add("SickHoursAccrued");
            ExportDataTable.Columns.Add("SickMaximumHours");
            ExportDataTable.Columns.Add("SickIsResettingHoursEachNewYear");
            ExportDataTable.Columns.Add("SickHoursUsed");
            ExportDataTable.Columns.Add("SickAccrualStartDate");
            ExportDataTable.Columns.Add("VacationHoursAvailable");
            ExportDataTable.Columns.Add("VacationAccrualPeriod");
            ExportDataTable.Columns.Add("VacationHoursAccrued");
            ExportDataTable.Columns.Add("VacationMaximumHours");
            ExportDataTable.Columns.Add("VacationIsResettingHoursEachNewYear");
            ExportDataTable.Columns.Add("VacationHoursUsed");
            ExportDataTable.Columns.Add("VacationAccrualStartDate");
            ExportDataTable.Columns.Add("ExternalGUID");
            ExportDataTable.Columns.Add("OwnerID");
            // j is reset for each employee and advanced once per pass, so it always equals k.
            int j; 
            DataRow ExportRows;
            int i;
            foreach (EmployeeList EmployeeObj in QbEmployeeListColl)
            {
                j = 0;
                // The loop is fixed at 200 slots rather than using ListID.Length. ListID must have
                // at least 200 elements or indexing throws, and slots past index 199 are never
                // read.
                for (int k = 0; k < 200; k++)
                {
                    // A null ListID slot produces no row. j still advances, so the next slot is
                    // tested on the next pass.
                    if (EmployeeObj.ListID[j] != null)
                    {
                        ExportRows = ExportDataTable.NewRow();
                        ExportRows["ListID"] = EmployeeObj.ListID[j];
                        // Name through OwnerID are single values on the employee. Two non-null
                        // ListID slots therefore give two rows that differ only in ListID.
                        ExportRows["Name"] = EmployeeObj.Name;
                        ExportRows["IsActive"] = EmployeeObj.IsActive;
                        ExportRows["Salutation"] = EmployeeObj.Salutation;
                        ExportRows["FirstName"] = EmployeeObj.FirstName;
                        ExportRows["MiddleName"] = EmployeeObj.MiddleName;
                        ExportRows["LastName"] = EmployeeObj.LastName;
                        ExportRows["Addr1"] = EmployeeObj.Addr1;
                        ExportRows["Addr2"] = EmployeeObj.Addr2;
                        ExportRows["City"] = EmployeeObj.City;
                        ExportRows["State"] = EmployeeObj.State;
                        ExportRows["PostalCode"] = EmployeeObj.PostalCode;
                        ExportRows["PrintAs"] = EmployeeObj.PrintAs;
                        ExportRows["Phone"] = EmployeeObj.Phone;
                        ExportRows["Mobile"] = EmployeeObj.Mobile;
                        ExportRows["Pager"] = EmployeeObj.Pager;
                        ExportRows["PagerPin"] = EmployeeObj.PagerPin;
                        ExportRows["AltPhone"] = EmployeeObj.AltPhone;
                        ExportRows["Fax"] = EmployeeObj.Fax;
                        ExportRows["SSN"] = EmployeeObj.SSN;
                        ExportRows["Email"] = EmployeeObj.Email;
                        ExportRows["EmployeeType"] = EmployeeObj.EmployeeType;
                        ExportRows["Gender"] = EmployeeObj.Gender;
                        ExportRows["HiredDate"] = EmployeeObj.HiredDate;
                        ExportRows["ReleasedDate"] = EmployeeObj.ReleasedDate;
                        ExportRows["BirthDate"] = EmployeeObj.BirthDate;
                        ExportRows["AccountNumber"] = EmployeeObj.AccountNumber;
                        ExportRows["Notes"] = EmployeeObj.Notes;
                        ExportRows["BillingRateFullName"] = EmployeeObj.BillingRateFullName;
                        ExportRows["PayPeriod"] = EmployeeObj.PayPeriod;
                        ExportRows["Rate"] = EmployeeObj.Rate;
                        ExportRows["ClassFullName"] = EmployeeObj.ClassFullName;
                        ExportRows["ClearEarnings"] = EmployeeObj.ClearEarnings;
                        ExportRows["PayrollItemWageFullName"] = EmployeeObj.PayrollItemWageFullName;
                        ExportRows["IsUsingTimeDataToCreatePaychecks"] = EmployeeObj.IsUsingTimeDataToCreatePaychecks;
                        ExportRows["UseTimeDataToCreatePaychecks"] = EmployeeObj.UseTimeDataToCreatePaychecks;
                        ExportRows["SickHoursAvailable"] = EmployeeObj.SickHoursAvailable;
                        ExportRows["SickAccrualPeriod"] = EmployeeObj.SickAccrualPeriod;
                        ExportRows["SickHoursAccrued"] = EmployeeObj.SickHoursAccrued;
                        ExportRows["SickMaximumHours"] = EmployeeObj.SickMaximumHours;
                        ExportRows["SickIsResettingHoursEachNewYear"] = EmployeeObj.SickIsResettingHoursEachNewYear;
                        ExportRows["SickHoursUsed"] = EmployeeObj.SickHoursUsed;
                        ExportRows["SickAccrualStartDate"] = EmployeeObj.SickAccrualStartDate;
                        ExportRows["VacationHoursAvailable"] = EmployeeObj.VacationHoursAvailable;
                        ExportRows["VacationAccrualPeriod"] = EmployeeObj.VacationAccrualPeriod;
                        ExportRows["VacationHoursAccrued"] = EmployeeObj.VacationHoursAccrued;
                        ExportRows["VacationMaximumHours"] = EmployeeObj.VacationMaximumHours;
                        ExportRows["VacationIsResettingHoursEachNewYear"] = EmployeeObj.VacationIsResettingHoursEachNewYear;
                        ExportRows["VacationHoursUsed"] = EmployeeObj.VacationHoursUsed;
                        ExportRows["VacationAccrualStartDate"] = EmployeeObj.VacationAccrualStartDate;
                        ExportRows["ExternalGUID"] = EmployeeObj.ExternalGUID;
                        ExportRows["OwnerID"] = EmployeeObj.OwnerID;
                            // Custom fields come from the parallel arrays DataExtName and
                            // DataExtValue, read at the same index. Names that are null or empty
                            // are skipped along with their values. DataExtValue must reach every
                            // index that has a name.
                            for (i = 0; i < EmployeeObj.DataExtName.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(EmployeeObj.DataExtName[i]))
                                {
                                    // A column is created the first time a name appears, whichever
                                    // employee carries it. Rows already in the table get DBNull in
                                    // the new column, and later rows without that name leave it
                                    // DBNull too. Example: if only the third employee has a field
                                    // named Dept, the first two rows show DBNull under Dept.
                                    if (!(ExportDataTable.Columns.Contains(EmployeeObj.DataExtName[i])))
                                    {
                                        ExportDataTable.Columns.Add(EmployeeObj.DataExtName[i]);
                                    }

                                    // If the same name appears twice in DataExtName, the later
                                    // value overwrites the earlier one in this row. Each row built
                                    // from the same employee receives the same custom values.
                                    ExportRows[EmployeeObj.DataExtName[i]] = EmployeeObj.DataExtValue[i];

                                }
                            }
                        // Appended after the custom fields are written, so the row reaches the
                        // table with its extension cells already set.
                        ExportDataTable.Rows.Add(ExportRows);
                    }
                    // Advances on every pass, including skipped slots, so j stays equal to k.
                    j = j + 1;
                }
            }
            // Gives the table the name Employee, which callers see on the returned table and which
            // DataTable's XML writer uses for row elements.
            ExportDataTable.TableName = "Employee";
            return ExportDataTable;
        }

        /// <summary>
        /// Returns one row for each non-null slot among the first 200 of each transfer's TxnID
        /// array, paired with ItemRefFullName at the same slot. TxnNumber, TxnDate, RefNumber, both
        /// site names and Memo come from the transfer itself and repeat on each row.
        /// </summary>
        public System.Data.DataTable CreateTransferInventoryDataTable(QBTransferInventoryListCollection QbTransferInventoryListColl)
        {
            // Eight fixed string columns. Unlike the employee and vendor tables, no columns are
            // added at run time.
            DataTable ExportDataTable = new DataTable();
            ExportDataTable.Columns.Add("TxnID");
            ExportDataTable.Columns.Add("TxnNumber");
            ExportDataTable.Columns.Add("TxnDate");
            ExportDataTable.Columns.Add("RefNumber");
            ExportDataTable.Columns.Add("FromInventorySiteRef");
            ExportDataTable.Columns.Add("ToInventorySiteRef");
            ExportDataTable.Columns.Add("ItemRef");
            ExportDataTable.Columns.Add("Memo");

            int i;
            DataRow ExportRows;
            foreach (QBTransferInventoryList InventoryObj in QbTransferInventoryListColl)
            {
                // i is reset for each transfer and advanced once per pass, so it always equals k.
                i = 0;
                // The loop is fixed at 200 slots. TxnID and ItemRefFullName must each have at
                // least 200 elements or indexing throws, and later slots are never read.
                for (int k = 0; k < 200; k++)
                {
                    // A null TxnID slot produces no row, and its ItemRefFullName entry is not
                    // read.
                    if (InventoryObj.TxnID[i] != null)
                    {
                        ExportRows = ExportDataTable.NewRow();
                        ExportRows["TxnID"] = InventoryObj.TxnID[i];
                        ExportRows["TxnNumber"] = InventoryObj.TxnNumber;
                        ExportRows["TxnDate"] = InventoryObj.TxnDate;
                        ExportRows["RefNumber"] = InventoryObj.RefNumber;
                        // The FromInventorySiteRef and ToInventorySiteRef columns receive the site
                        // FullName properties. Column names differ from property names, so lookups
                        // by column name use the shorter names.
                        ExportRows["FromInventorySiteRef"] = InventoryObj.FromInventorySiteRefFullName;
                        ExportRows["ToInventorySiteRef"] = InventoryObj.ToInventorySiteRefFullName;
                        // The only per-slot field besides TxnID. Each row pairs the ID at slot i
                        // with the item name at slot i.
                        ExportRows["ItemRef"] = InventoryObj.ItemRefFullName[i];
                        ExportRows["Memo"] = InventoryObj.Memo;
                        ExportDataTable.Rows.Add(ExportRows);
                    }
                    i = i + 1;
                }
            }
            // No TableName is assigned here, so the table keeps the name it had when constructed.
            // The Invoice, Employee and Vendor tables, by contrast, are named before being
            // returned.
            return ExportDataTable;
        }

        /// <summary>
        /// Returns a table named Vendor. It holds one row for each non-null slot among the first
        /// 200 of each vendor's ListID array, with the vendor's single-valued fields repeated on
        /// each row. Custom-field columns are added as their names are first met, as in the
        /// employee table.
        /// </summary>
        public System.Data.DataTable CreateVendorDataTable(QBVendorListCollection QbVendorListColl)
        {
            // All columns are added by name and so hold strings. The fixed columns end at OwnerID,
            // and custom-field columns are appended after it in first-seen order.
            DataTable ExportDataTable = new DataTable();
            ExportDataTable.Columns.Add("ListID");
            ExportDataTable.Columns.Add("Name");
            ExportDataTable.Columns.Add("IsActive");
            ExportDataTable.Columns.Add("CompanyName");
            ExportDataTable.Columns.Add("Salutation");
            ExportDataTable.Columns.Add("FirstName");
            ExportDataTable.Columns.Add("MiddleName");
            ExportDataTable.Columns.Add("LastName");
            ExportDataTable.Columns.Add("Addr1");
            ExportDataTable.Columns.Add("Addr2");
            ExportDataTable.Columns.Add("Addr3");
            ExportDataTable.Columns.Add("Addr4");
            ExportDataTable.Columns.Add("Addr5");
            ExportDataTable.Columns.Add("City");
            ExportDataTable.Columns.Add("State");
            ExportDataTable.Columns.Add("PostalCode");
            ExportDataTable.Columns.Add("Country");
            ExportDataTable.Columns.Add("Note");
            ExportDataTable.Columns.Add("Phone");
            ExportDataTable.Columns.Add("AltPhone");
            ExportDataTable.Columns.Add("Fax");
            ExportDataTable.Columns.Add("Email");
            ExportDataTable.Columns.Add("Contact");
            ExportDataTable.Columns.Add("AltContact");
            ExportDataTable.Columns.Add("NameOnCheck");
            ExportDataTable.Columns.Add("AccountNumber");
            ExportDataTable.Columns.Add("Notes");
            ExportDataTable.Columns.Add("VendorTypeFullName");
            ExportDataTable.Columns.Add("TermFullName");
            ExportDataTable.Columns.Add("CreditLimit");
            ExportDataTable.Columns.Add("VendorTaxIndent");
            ExportDataTable.Columns.Add("IsVendorEligibleFor1099");
            ExportDataTable.Columns.Add("Balance");
            ExportDataTable.Columns.Add("BillingRateFullName");
            ExportDataTable.Columns.Add("ExternalGUID");
            ExportDataTable.Columns.Add("PrefillAccountFullName");
            ExportDataTable.Columns.Add("CurrencyFullName");
            ExportDataTable.Columns.Add("OwnerID");

            int j;
            DataRow ExportRows;
            int i;
            foreach (VendorList VendorObj in QbVendorListColl)
            {
                // j is reset for each vendor and advanced once per pass, so it always equals k.
                j = 0;
                // The loop is fixed at 200 slots. ListID must have at least 200 elements or
                // indexing throws, and slots past index 199 are never read.
                for (int k = 0; k < 200; k++)
                {
                    // A null ListID slot produces no row. j still advances to the next slot.
                    if (VendorObj.ListID[j] != null)
                    {
                        ExportRows = ExportDataTable.NewRow();
                        ExportRows["ListID"] = VendorObj.ListID[j];
                        // Name through OwnerID come from single vendor fields. Several non-null
                        // ListID slots on one vendor give rows that differ only in ListID.
                        ExportRows["Name"] = VendorObj.Name;
                        ExportRows["IsActive"] = VendorObj.IsActive;
                        ExportRows["CompanyName"] = VendorObj.CompanyName;
                        ExportRows["Salutation"] = VendorObj.Salutation;
                        ExportRows["FirstName"] = VendorObj.FirstName;
                        ExportRows["MiddleName"] = VendorObj.MiddleName;
                        ExportRows["LastName"] = VendorObj.LastName;
                        ExportRows["Addr1"] = VendorObj.Addr1;
                        ExportRows["Addr2"] = VendorObj.Addr2;
                        ExportRows["Addr3"] = VendorObj.Addr3;
                        ExportRows["Addr4"] = VendorObj.Addr4;
                        ExportRows["Addr5"] = VendorObj.Addr5;
                        ExportRows["City"] = VendorObj.City;
                        ExportRows["State"] = VendorObj.State;
                        ExportRows["PostalCode"] = VendorObj.PostalCode;
                        ExportRows["Country"] = VendorObj.Country;
                        ExportRows["Note"] = VendorObj.Note;
                        ExportRows["Phone"] = VendorObj.Phone;
                        ExportRows["AltPhone"] = VendorObj.AltPhone;
                        ExportRows["Fax"] = VendorObj.Fax;
                        ExportRows["Email"] = VendorObj.Email;
                        ExportRows["Contact"] = VendorObj.Contact;
                        ExportRows["AltContact"] = VendorObj.AltContact;
                        ExportRows["NameOnCheck"] = VendorObj.NameOnCheck;
                        ExportRows["AccountNumber"] = VendorObj.AccountNumber;
                        ExportRows["Notes"] = VendorObj.Notes;
                        ExportRows["VendorTypeFullName"] = VendorObj.VendorTypeFullName;
                        ExportRows["TermFullName"] = VendorObj.TermFullName;
                        ExportRows["CreditLimit"] = VendorObj.CreditLimit;
                        ExportRows["VendorTaxIndent"] = VendorObj.VendorTaxIndent;
                        ExportRows["IsVendorEligibleFor1099"] = VendorObj.IsVendorEligibleFor1099;
                        ExportRows["Balance"] = VendorObj.Balance;
                        ExportRows["BillingRateFullName"] = VendorObj.BillingRateFullName;
                        ExportRows["ExternalGUID"] = VendorObj.ExternalGUID;
                        // The PrefillAccountFullName and CurrencyFullName columns are filled from
                        // the properties whose names end in RefFullName. Column and property names
                        // differ here.
                        ExportRows["PrefillAccountFullName"] = VendorObj.PrefillAccountRefFullName;
                        ExportRows["CurrencyFullName"] = VendorObj.CurrencyRefFullName;
                        ExportRows["OwnerID"] = VendorObj.OwnerID;
                            // Custom fields are read in pairs from DataExtName and DataExtValue at
                            // the same index. Null or empty names are skipped along with their
                            // values.
                            for (i = 0; i < VendorObj.DataExtName.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(VendorObj.DataExtName[i]))
                                {
                                    // The column is created on the first vendor that carries the
                                    // name. Earlier rows get DBNull in it, and later rows without
                                    // that name keep DBNull.
                                    if (!(ExportDataTable.Columns.Contains(VendorObj.DataExtName[i])))
                                    {
                                        ExportDataTable.Columns.Add(VendorObj.DataExtName[i]);
                                    }

                                    // A name repeated within DataExtName leaves the last of its
                                    // values in the row.
                                    ExportRows[VendorObj.DataExtName[i]] = VendorObj.DataExtValue[i];

                                }
                            }
                        ExportDataTable.Rows.Add(ExportRows);
                    }
                    j = j + 1;
                }
            }
            // Gives the table the name Vendor, which callers see on the returned table and which
            // DataTable's XML writer uses for row elements.
            ExportDataTable.TableName = "Vendor";
            return ExportDataTable;
        }
        #endregion
    }
}
