/*
 * Flattens three kinds of transaction collections into new DataTables for export: journal entries,
 * time entries and sales orders. Each method first declares every column by name, then walks its
 * collection and adds rows. Journal entries and sales orders are split into detail lines: the
 * transaction's header values are repeated on each row, and each detail line whose ID is not null
 * produces one row. Line values are read from parallel arrays at a position that moves forward
 * once per loop pass. The methods share no state and each returns its own named table, so they can
 * be called in any order.
 */
using System;
using System.Data;
using Streams;

namespace BriveVel
{
    public partial class GenerateExportData
    {
        /// <summary>
        /// Method to create DataTable columns of Journal Entry With DataRow values
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable CreateJournalEntryDataTable(QBJournalEntryListCollection QbJournalEntryListColl)
        {
            // Each journal entry adds one row per debit line and then one row per credit line, all
            // in one table. Debit rows fill DRAmount and credit rows fill CRAmount, so every row
            // carries exactly one of the two amounts while the other columns keep the same meaning
            // for both sides.
            DataTable dt = new DataTable();

            // Columns are added by name only, which gives each one the default string data type.
            // The order in which they are added is the column order of the returned table.
            dt.Columns.Add("TxnID");
            dt.Columns.Add("TxnNumber");
            dt.Columns.Add("TxnDate");
            dt.Columns.Add("RefNumber");
            dt.Columns.Add("IsAdjustment");
            dt.Columns.Add("IsHomeCurrencyAdjustment");
            dt.Columns.Add("IsAmountEnteredInHomeCurrency");
            dt.Columns.Add("CurrencyFullName");
            dt.Columns.Add("ExchangeRate");
            // DRAmount and CRAmount are separate columns. A row never assigns both, and the amount
            // it skips keeps the column default, which is DBNull.
            dt.Columns.Add("DRAmount");
            dt.Columns.Add("CRAmount");
            dt.Columns.Add("AccountFullName");
            dt.Columns.Add("Memo");
            dt.Columns.Add("EntityFullName");
            dt.Columns.Add("ClassFullName");
            dt.Columns.Add("ItemSalesTaxRefFullName");
            dt.Columns.Add("BillableStatus");

            // dr and cr are the read positions into the current entry's debit and credit line
            // arrays. They are declared outside the loop but hold no meaning across entries.
            int dr = 0, cr = 0;

            foreach (JournalEntryList JEList in QbJournalEntryListColl)
            {
                // Both positions must restart at zero for every entry because each entry has its
                // own line arrays. Otherwise the second entry would be read from where the first
                // one stopped.
                dr = 0;
                cr = 0;
                // The pass count comes from DLineTxnLineId, so every other DLine array read at dr
                // must be at least that long. dr and count both start at zero and step once per
                // pass, so they are always equal. Example: DLineTxnLineId of ["a", null, "b"]
                // gives three passes and two rows, from positions 0 and 2.
                for (int count = 0; count < JEList.DLineTxnLineId.Length; count++)
                {

                    // A null line ID marks an empty slot. That position produces no row, but dr
                    // still advances below, so all the DLine arrays stay aligned by position.
                    if (JEList.DLineTxnLineId[dr] != null)
                    {
                        DataRow row = dt.NewRow();
                        // Header values are copied as they are, with no null substitution, and
                        // repeat unchanged on every line row. Rows from one entry therefore share
                        // the same TxnID and can be grouped back together.
                        row["TxnID"] = JEList.TxnID;
                        row["TxnNumber"] = JEList.TxnNumber;
                        row["TxnDate"] = JEList.TxnDate;
                        row["RefNumber"] = JEList.RefNumber;
                        row["IsAdjustment"] = JEList.IsAdjustment;
                        row["IsHomeCurrencyAdjustment"] = JEList.IsHomeCurrencyAdjustment;
                        row["IsAmountEnteredInHomeCurrency"] = JEList.IsAmountEnteredInHomeCurrency;
                        row["CurrencyFullName"] = JEList.CurrencyFullName;
                        row["ExchangeRate"] = JEList.ExchangeRate;
                        // Detail values that are null are written as an empty string, so the cell
                        // holds "" instead of the DBNull that an unassigned cell of a new row
                        // holds.
                        if (JEList.DLineAccountFullName[dr] == null)
                        { row["AccountFullName"] = String.Empty; }
                        else
                        { row["AccountFullName"] = JEList.DLineAccountFullName[dr]; }
                        // Only DRAmount is set on a debit row. CRAmount is left unassigned.
                        if (JEList.DLineAmount[dr] == null)
                        { row["DRAmount"] = String.Empty; }
                        else
                        { row["DRAmount"] = JEList.DLineAmount[dr]; }
                        if (JEList.DLineMemo[dr] == null)
                        { row["Memo"] = String.Empty; }
                        else
                        { row["Memo"] = JEList.DLineMemo[dr]; }
                        if (JEList.DLineEntityFullName[dr] == null)
                        { row["EntityFullName"] = String.Empty; }
                        else
                        { row["EntityFullName"] = JEList.DLineEntityFullName[dr]; }
                        if (JEList.DLineClassFullName[dr] == null)
                        { row["ClassFullName"] = String.Empty; }
                        else
                        { row["ClassFullName"] = JEList.DLineClassFullName[dr]; }
                        if (JEList.DLineBillableStatus[dr] == null)
                        { row["BillableStatus"] = String.Empty; }
                        else
                        { row["BillableStatus"] = JEList.DLineBillableStatus[dr]; }
                        if (JEList.DLineItemSalesTaxRefFullName[dr] == null)
                        { row["ItemSalesTaxRefFullName"] = String.Empty; }
                        else
                        { row["ItemSalesTaxRefFullName"] = JEList.DLineItemSalesTaxRefFullName[dr]; }
                        // The row joins the table only after all its cells are set. A skipped slot
                        // therefore leaves no partial row behind.
                        dt.Rows.Add(row);
                    }
                    // This increment sits outside the null check, so skipped slots still move the
                    // position forward.
                    dr++;
                }
                // Credit rows follow all debit rows of the same entry. For an entry with two debit
                // lines and one credit line, the table gets its rows in the order D0, D1, C0, and
                // then the next entry's rows.
                for (int count = 0; count < JEList.CLineTxnLineId.Length; count++)
                {
                    // This applies the same slot rule to the credit side: the bound and the null
                    // test both come from CLineTxnLineId, and every CLine array read at cr must be
                    // at least as long.
                    if (JEList.CLineTxnLineId[cr] != null)
                    {
                        DataRow row1 = dt.NewRow();
                        row1["TxnID"] = JEList.TxnID;
                        row1["TxnNumber"] = JEList.TxnNumber;
                        row1["TxnDate"] = JEList.TxnDate;
                        row1["RefNumber"] = JEList.RefNumber;
                        row1["IsAdjustment"] = JEList.IsAdjustment;
                        row1["IsHomeCurrencyAdjustment"] = JEList.IsHomeCurrencyAdjustment;
                        row1["IsAmountEnteredInHomeCurrency"] = JEList.IsAmountEnteredInHomeCurrency;
                        row1["CurrencyFullName"] = JEList.CurrencyFullName;
                        row1["ExchangeRate"] = JEList.ExchangeRate;
                        if (JEList.CLineAccountFullName[cr] == null)
                        { row1["AccountFullName"] = String.Empty; }
                        else
                        { row1["AccountFullName"] = JEList.CLineAccountFullName[cr]; }
                        // Only CRAmount is set on a credit row. DRAmount stays at the column
                        // default, which mirrors the debit rows.
                        if (JEList.CLineAmount[cr] == null)
                        { row1["CRAmount"] = String.Empty; }
                        else
                        { row1["CRAmount"] = JEList.CLineAmount[cr]; }
                        if (JEList.CLineMemo[cr] == null)
                        { row1["Memo"] = String.Empty; }
                        else
                        { row1["Memo"] = JEList.CLineMemo[cr]; }
                        if (JEList.CLineEntityFullName[cr] == null)
                        { row1["EntityFullName"] = String.Empty; }
                        else
                        { row1["EntityFullName"] = JEList.CLineEntityFullName[cr]; }
                        if (JEList.CLineClassFullName[cr] == null)
                        { row1["ClassFullName"] = String.Empty; }
                        else
                        { row1["ClassFullName"] = JEList.CLineClassFullName[cr]; }
                        if (JEList.CLineBillableStatus[cr] == null)
                        { row1["BillableStatus"] = String.Empty; }
                        else
                        { row1["BillableStatus"] = JEList.CLineBillableStatus[cr]; }
                        if (JEList.CLineItemSalesTaxRefFullName[cr] == null)
                        { row1["ItemSalesTaxRefFullName"] = String.Empty; }
                        else
                        { row1["ItemSalesTaxRefFullName"] = JEList.CLineItemSalesTaxRefFullName[cr]; }
                        dt.Rows.Add(row1);
                    }
                    // cr advances on every pass, whether the slot was empty or not, and stays
                    // equal to count.
                    cr++;
                }
            }

            // The name is set after all rows are in place. It labels the table for whatever
            // receives the returned DataTable.
            dt.TableName = "Journal Entries";
            return dt;

        }
        /// <summary>
        /// Method to create DataTable columns of TimeEntry With DataRow values
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable CreateTimeEntryDataTable(QBTimeEntryListCollection QbTimeEntryListColl)
        {
            // Time entries have no line arrays. Each entry enumerated becomes exactly one row, so
            // the row count equals the number of entries, and an empty collection yields a table
            // with columns and no rows.
            DataTable dt = new DataTable();

            // Every column is created with the default string type, in the order that the row
            // assignments below also follow.
            dt.Columns.Add("TxnID");
            dt.Columns.Add("TxnNumber");
            dt.Columns.Add("TxnDate");
            dt.Columns.Add("EntityFullName");
            dt.Columns.Add("CustomerFullName");
            dt.Columns.Add("ItemServiceFullName");
            dt.Columns.Add("Duration");
            dt.Columns.Add("ClassFullName");
            dt.Columns.Add("PayrollItemWageFullName");
            dt.Columns.Add("Notes");
            dt.Columns.Add("BillableStatus");
            dt.Columns.Add("ServiceItemPrice");

            // No null substitution is done here. Each property value is copied straight into its
            // column, unlike the line values in the other two methods.
            foreach (TimeEntryList TEList in QbTimeEntryListColl)
            {
                DataRow row = dt.NewRow();
                row["TxnID"] = TEList.TxnID;
                row["TxnNumber"] =TEList.TxnNumber;
                row["TxnDate"] =TEList.TxnDate; 
                row["EntityFullName"] = TEList.EntityFullName;
                row["CustomerFullName"] = TEList.CustomerFullName;
                row["ItemServiceFullName"] = TEList.ItemServiceFullName;
                row["Duration"] = TEList.Duration;
                row["ClassFullName"] = TEList.ClassFullName;
                row["PayrollItemWageFullName"] = TEList.PayrollItemWageFullName;
                row["Notes"] = TEList.Notes;
                row["BillableStatus"] = TEList.BillableStatus;
                row["ServiceItemPrice"] = TEList.ServiceItemPrice;
                dt.Rows.Add(row);
            }

            // As in the other methods, the table is named only after it has been filled.
            dt.TableName = "Time Entries";
            return dt;

        }

        /// <summary>
        /// Method to create DataTable columns of SalesOrder With DataRow values
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable CreateSalesOrderDataTable(QBSalesOrderCollection QSalesOrderListColl)
        {
            // Each sales order yields one row per item line, followed by one row per group-member
            // line. Every row repeats the order's header columns. Item rows leave the Group
            // columns unassigned. Group rows fill the Group and GroupLine columns and Other1 and
            // Other2, and leave the other item-line columns unassigned.
            DataTable dt = new DataTable();

            // Column order: first the order header columns, then the item-line columns from
            // TxnLineID on, then the group columns.
            dt.Columns.Add("TxnID");
            dt.Columns.Add("TxnNumber");
            dt.Columns.Add("CustomerRefFullName");
            dt.Columns.Add("ClassRefFullName");
            dt.Columns.Add("TemplateRefFullName");
            dt.Columns.Add("TxnDate");
            dt.Columns.Add("RefNumber");
            dt.Columns.Add("Addr1");
            dt.Columns.Add("Addr2");
            dt.Columns.Add("Addr3");
            dt.Columns.Add("ShipAddr1");
            dt.Columns.Add("ShipAddr2");
            dt.Columns.Add("ShipAddr3");
            dt.Columns.Add("ShipAddr4");
            dt.Columns.Add("ShipCity");
            dt.Columns.Add("ShipState");
            dt.Columns.Add("ShipPostalCode");
            dt.Columns.Add("ShipCountry");
            dt.Columns.Add("City");
            dt.Columns.Add("State");
            dt.Columns.Add("PostalCode");
            dt.Columns.Add("Country");
            dt.Columns.Add("Note");
            dt.Columns.Add("PONumber");
            dt.Columns.Add("TermsRefFullName");
            dt.Columns.Add("SalesRepRefFullName");
            dt.Columns.Add("ShipDate");
            dt.Columns.Add("ShipMethodRefFullName");
            dt.Columns.Add("DueDate");
            dt.Columns.Add("Subtotal");
            dt.Columns.Add("ItemSalesTaxRefFullName");
            dt.Columns.Add("SalesTaxPercentage");
            dt.Columns.Add("SalesTaxTotal");
            dt.Columns.Add("CurrencyRefFullName");
            dt.Columns.Add("TotalAmount");
            dt.Columns.Add("ExchangeRate");
            dt.Columns.Add("TotalAmountInHomeCurrency");
            dt.Columns.Add("CustomerMsgRefFullName");
            dt.Columns.Add("IsToBePrinted");
            dt.Columns.Add("IsToBeEmailed");
            dt.Columns.Add("CustomerSalesTaxCodeRefFullName");
            dt.Columns.Add("Other");
            dt.Columns.Add("FOB");
            dt.Columns.Add("IsManuallyClosed");
            dt.Columns.Add("IsFullyInvoiced");
            dt.Columns.Add("Memo");
            dt.Columns.Add("LinkedTxnID");
            dt.Columns.Add("TxnLineID");
            dt.Columns.Add("ItemRefFullName");
            dt.Columns.Add("Desc");
            dt.Columns.Add("Quantity");
            dt.Columns.Add("UnitOfMeasure");
            dt.Columns.Add("OverrideUOMFullName");
            dt.Columns.Add("Rate");
            dt.Columns.Add("Amount");
            dt.Columns.Add("InventorySiteRefFullName");
            dt.Columns.Add("SalesTaxCodeRefFullName");
            // Other1 and Other2 are shared between both row kinds. Item rows fill them from Other1
            // and Other2, and group rows fill them from GroupLineOther1 and GroupLineOther2.
            dt.Columns.Add("Other1");
            dt.Columns.Add("Other2");
            dt.Columns.Add("Invoiced");
            dt.Columns.Add("LineIsManuallyClosed");
            dt.Columns.Add("LineClass");
            // The five columns from GroupTxnLineID through IsPrintItemsInGroup describe the group
            // itself. The GroupLine columns describe the member line that the row stands for.
            dt.Columns.Add("GroupTxnLineID");
            dt.Columns.Add("GroupItemFullName");
            dt.Columns.Add("GroupDesc");
            dt.Columns.Add("GroupQuantity");
            dt.Columns.Add("IsPrintItemsInGroup");
            dt.Columns.Add("RatePercent");
            dt.Columns.Add("GroupLineTxnLineID");
            dt.Columns.Add("GroupLineItemFullName");
            dt.Columns.Add("GroupLineDesc");
            dt.Columns.Add("GroupLineQuantity");
            dt.Columns.Add("GroupLineUOM");
            dt.Columns.Add("GroupLineOverrideUOM");
            dt.Columns.Add("GroupLineRate");
            dt.Columns.Add("GroupLineAmount");
            dt.Columns.Add("GroupLineServiceDate");
            dt.Columns.Add("GroupLineSalesTaxCodeFullName");

            // Count indexes the item-line arrays and reCount indexes the group-line arrays of the
            // current order.
            int Count = 0, reCount = 0;
            foreach (SalesOrderList SOList in QSalesOrderListColl)
            {
                // Both positions restart at zero for every order, because each order carries its
                // own arrays.
                Count = 0;
                reCount = 0;

                // The pass count comes from TxnLineID, so every per-line item array read at Count
                // must be at least that long. Count equals tLcount on every pass.
                for (int tLcount = 0; tLcount < SOList.TxnLineID.Length; tLcount++)
                {
                    // A null item line ID skips the slot. Count still advances, so the parallel
                    // arrays keep their alignment.
                    if (SOList.TxnLineID[Count] != null)
                    {
                        DataRow row = dt.NewRow();
                        row["TxnID"] = SOList.TxnID;
                        row["TxnNumber"] = SOList.TxnNumber;
                        // Several property names differ from their column names: CustomerFullName
                        // goes to CustomerRefFullName, ShipToAdd1 to ShipAddr1, ShipMethodFullName
                        // to ShipMethodRefFullName, SubTotal to Subtotal, and LinkedTxn to
                        // LinkedTxnID. A rename on either side has to keep this mapping.
                        row["CustomerRefFullName"] = SOList.CustomerFullName;
                        row["ClassRefFullName"] = SOList.ClassRefFullName;
                        row["TemplateRefFullName"] = SOList.TemplateRefFullName;
                        row["TxnDate"] = SOList.TxnDate;
                        row["RefNumber"] = SOList.RefNumber;
                        row["Addr1"] = SOList.Addr1;
                        row["Addr2"] = SOList.Addr2;
                        row["Addr3"] = SOList.Addr3;
                        row["City"] = SOList.City;
                        row["State"] = SOList.State;
                        row["PostalCode"] = SOList.PostalCode;
                        row["Country"] = SOList.Country;
                        row["Note"] = SOList.Note;
                        row["ShipAddr1"] = SOList.ShipToAdd1;
                        row["ShipAddr2"] = SOList.ShipToAdd2;
                        row["ShipAddr3"] = SOList.ShipToAdd3;
                        row["ShipAddr4"] = SOList.ShipToAdd4;
                        row["ShipCity"] = SOList.ShipCity;
                        row["ShipState"] = SOList.ShipState;
                        row["ShipPostalCode"] = SOList.ShipPostalCode;
                        row["ShipCountry"] = SOList.ShipCountry;
                        row["PONumber"] = SOList.PONumber;
                        row["TermsRefFullName"] = SOList.TermsRefFullName;
                        row["DueDate"] = SOList.DueDate;
                        row["SalesRepRefFullName"] = SOList.SalesRepRefFullName;
                        row["ShipDate"] = SOList.ShipDate;
                        row["ShipMethodRefFullName"] = SOList.ShipMethodFullName;
                        row["Subtotal"] = SOList.SubTotal;
                        row["ItemSalesTaxRefFullName"] = SOList.ItemSalesTaxRefFullName;
                        row["SalesTaxPercentage"] = SOList.SalesTaxPercentage;
                        row["SalesTaxTotal"] = SOList.SalesTaxTotal;
                        row["CurrencyRefFullName"] = SOList.CurrencyRefFullName;
                        row["TotalAmount"] = SOList.TotalAmount;
                        row["ExchangeRate"] = SOList.ExchangeRate;
                        row["TotalAmountInHomeCurrency"] = SOList.TotalAmountInHomeCurrency;
                        row["CustomerMsgRefFullName"] = SOList.CustomerMsgRefFullName;
                        row["IsToBePrinted"] = SOList.IsToBePrinted;
                        row["IsToBeEmailed"] = SOList.IsToBeEmailed;
                        row["CustomerSalesTaxCodeRefFullName"] = SOList.CustomerSalesTaxCodeRefFullName;
                        row["Other"] = SOList.Other;
                        row["FOB"] = SOList.FOB;
                        row["IsManuallyClosed"] = SOList.IsManuallyClosed;
                        row["IsFullyInvoiced"] = SOList.IsFullyInvoiced;
                        row["Memo"] = SOList.Memo;
                        // LinkedTxn is read as a single order-level value, not per line, so each
                        // row of the order carries the same linked value.
                        row["LinkedTxnID"] = SOList.LinkedTxn;
                        if (SOList.TxnLineID[Count] == null)
                        { row["TxnLineID"] = String.Empty; }
                        else { row["TxnLineID"] = SOList.TxnLineID[Count]; }
                        // Each per-line array is read at Count, and a null element becomes an
                        // empty string.
                        if (SOList.ItemFullName[Count] == null)
                        { row["ItemRefFullName"] = String.Empty; }
                        else { row["ItemRefFullName"] = SOList.ItemFullName[Count]; }
                        if (SOList.Desc[Count] == null)
                        { row["Desc"] = String.Empty; }
                        else { row["Desc"] = SOList.Desc[Count]; }
                        if (SOList.Quantity[Count] == null)
                        { row["Quantity"] = String.Empty; }
                        else { row["Quantity"] = SOList.Quantity[Count]; }
                        if (SOList.UOM[Count] == null)
                        { row["UnitOfMeasure"] = String.Empty; }
                        else { row["UnitOfMeasure"] = SOList.UOM[Count]; }
                        if (SOList.OverrideUOMFullName[Count] == null)
                        { row["OverrideUOMFullName"] = String.Empty; }
                        else { row["OverrideUOMFullName"] = SOList.OverrideUOMFullName[Count]; }
                        if (SOList.Rate[Count] == null)
                        { row["Rate"] = String.Empty; }
                        else { row["Rate"] = SOList.Rate[Count]; }
                        if (SOList.Amount[Count] == null)
                        { row["Amount"] = String.Empty; }
                        else { row["Amount"] = SOList.Amount[Count]; }
                        if (SOList.InventorySiteRefFullName[Count] == null)
                        { row["InventorySiteRefFullName"] = String.Empty; }
                        else { row["InventorySiteRefFullName"] = SOList.InventorySiteRefFullName[Count]; }
                        if (SOList.SalesTaxCodeFullName[Count] == null)
                        { row["SalesTaxCodeRefFullName"] = String.Empty; }
                        else { row["SalesTaxCodeRefFullName"] = SOList.SalesTaxCodeFullName[Count]; }
                        // For Other1, Other2, Invoiced, LineIsManuallyClosed and LineClass, the
                        // null test is on the whole array. A missing array gives "" on every row.
                        // A present array is read at Count with its element copied as it is, so it
                        // must be at least as long as TxnLineID.
                        if (SOList.Other1 == null)
                        { row["Other1"] = String.Empty; }
                        else { row["Other1"] = SOList.Other1[Count]; }
                        if (SOList.Other2 == null)
                        { row["Other2"] = String.Empty; }
                        else { row["Other2"] = SOList.Other2[Count]; }
                        if (SOList.Invoiced == null)
                        { row["Invoiced"] = String.Empty; }
                        else { row["Invoiced"] = SOList.Invoiced[Count]; }
                        if (SOList.LineIsManuallyClosed == null)
                        { row["LineIsManuallyClosed"] = String.Empty; }
                        else { row["LineIsManuallyClosed"] = SOList.LineIsManuallyClosed[Count]; }
                        if (SOList.LineClass == null)
                        { row["LineClass"] = String.Empty; }
                        else { row["LineClass"] = SOList.LineClass[Count]; }
                        // All item rows of an order are added before any of its group rows.
                        dt.Rows.Add(row);

                    }
                    // Count moves on whether or not the slot produced a row.
                    Count++;
                }
                // The pass count comes from GroupLineTxnLineID, so every GroupLine array read at
                // reCount must be at least that long. reCount equals gLnCount on every pass.
                for (int gLnCount = 0; gLnCount < SOList.GroupLineTxnLineID.Length; gLnCount++)
                {
                    // A null group-line ID skips the position. reCount still advances, which keeps
                    // the positions in GroupLineGroupIndex lined up with the other GroupLine
                    // arrays.
                    if (SOList.GroupLineTxnLineID[reCount] != null)
                    {
                        DataRow row1 = dt.NewRow();
                        // The same order header values as on the item rows are repeated here, so
                        // item and group rows of one order share TxnID.
                        row1["TxnID"] = SOList.TxnID;
                        row1["TxnNumber"] = SOList.TxnNumber;
                        row1["CustomerRefFullName"] = SOList.CustomerFullName;
                        row1["ClassRefFullName"] = SOList.ClassRefFullName;
                        row1["TemplateRefFullName"] = SOList.TemplateRefFullName;
                        row1["TxnDate"] = SOList.TxnDate;
                        row1["RefNumber"] = SOList.RefNumber;
                        row1["Addr1"] = SOList.Addr1;
                        row1["Addr2"] = SOList.Addr2;
                        row1["Addr3"] = SOList.Addr3;
                        row1["City"] = SOList.City;
                        row1["State"] = SOList.State;
                        row1["PostalCode"] = SOList.PostalCode;
                        row1["Country"] = SOList.Country;
                        row1["Note"] = SOList.Note;
                        row1["ShipAddr1"] = SOList.ShipToAdd1;
                        row1["ShipAddr2"] = SOList.ShipToAdd2;
                        row1["ShipAddr3"] = SOList.ShipToAdd3;
                        row1["ShipAddr4"] = SOList.ShipToAdd4;
                        row1["ShipCity"] = SOList.ShipCity;
                        row1["ShipState"] = SOList.ShipState;
                        row1["ShipPostalCode"] = SOList.ShipPostalCode;
                        row1["ShipCountry"] = SOList.ShipCountry;
                        row1["PONumber"] = SOList.PONumber;
                        row1["TermsRefFullName"] = SOList.TermsRefFullName;
                        row1["DueDate"] = SOList.DueDate;
                        row1["SalesRepRefFullName"] = SOList.SalesRepRefFullName;
                        row1["ShipDate"] = SOList.ShipDate;
                        row1["ShipMethodRefFullName"] = SOList.ShipMethodFullName;
                        row1["Subtotal"] = SOList.SubTotal;
                        row1["ItemSalesTaxRefFullName"] = SOList.ItemSalesTaxRefFullName;
                        row1["SalesTaxPercentage"] = SOList.SalesTaxPercentage;
                        row1["SalesTaxTotal"] = SOList.SalesTaxTotal;
                        row1["CurrencyRefFullName"] = SOList.CurrencyRefFullName;
                        row1["TotalAmount"] = SOList.TotalAmount;
                        row1["ExchangeRate"] = SOList.ExchangeRate;
                        row1["TotalAmountInHomeCurrency"] = SOList.TotalAmountInHomeCurrency;
                        row1["CustomerMsgRefFullName"] = SOList.CustomerMsgRefFullName;
                        row1["IsToBePrinted"] = SOList.IsToBePrinted;
                        row1["IsToBeEmailed"] = SOList.IsToBeEmailed;
                        row1["CustomerSalesTaxCodeRefFullName"] = SOList.CustomerSalesTaxCodeRefFullName;
                        row1["Other"] = SOList.Other;
                        row1["FOB"] = SOList.FOB;
                        row1["IsManuallyClosed"] = SOList.IsManuallyClosed;
                        row1["IsFullyInvoiced"] = SOList.IsFullyInvoiced;
                        row1["Memo"] = SOList.Memo;
                        row1["LinkedTxnID"] = SOList.LinkedTxn;
                        // The group header fields (GroupTxnLineID, ItemGroupFullName, GroupDesc
                        // and so on) are indexed by the line's group, which GroupLineGroupIndex
                        // holds at reCount. These arrays hold one entry per group.
                        int groupIndex = SOList.GroupLineGroupIndex[reCount].Value;
                        if (SOList.GroupTxnLineID[groupIndex] == null)
                        { row1["GroupTxnLineID"] = String.Empty; }
                        else { row1["GroupTxnLineID"] = SOList.GroupTxnLineID[groupIndex]; }
                        if (SOList.ItemGroupFullName[groupIndex] == null)
                        { row1["GroupItemFullName"] = String.Empty; }
                        else { row1["GroupItemFullName"] = SOList.ItemGroupFullName[groupIndex]; }
                        if (SOList.GroupDesc[groupIndex] == null)
                        { row1["GroupDesc"] = String.Empty; }
                        else { row1["GroupDesc"] = SOList.GroupDesc[groupIndex]; }
                        if (SOList.GroupQuantity[groupIndex] == null)
                        { row1["GroupQuantity"] = String.Empty; }
                        else { row1["GroupQuantity"] = SOList.GroupQuantity[groupIndex]; }
                        if (SOList.IsPrintItemsInGroup[groupIndex] == null)
                        { row1["IsPrintItemsInGroup"] = String.Empty; }
                        else { row1["IsPrintItemsInGroup"] = SOList.IsPrintItemsInGroup[groupIndex]; }
                        // The member line's own values are read at reCount, and each null element
                        // becomes an empty string.
                        if (SOList.GroupLineTxnLineID[reCount] == null)
                        { row1["GroupLineTxnLineID"] = String.Empty; }
                        else { row1["GroupLineTxnLineID"] = SOList.GroupLineTxnLineID[reCount]; }
                        if (SOList.GroupLineItemFullName[reCount] == null)
                        { row1["GroupLineItemFullName"] = String.Empty; }
                        else { row1["GroupLineItemFullName"] = SOList.GroupLineItemFullName[reCount]; }
                        if (SOList.GroupLineDesc[reCount] == null)
                        { row1["GroupLineDesc"] = String.Empty; }
                        else { row1["GroupLineDesc"] = SOList.GroupLineDesc[reCount]; }
                        if (SOList.GroupLineQuantity[reCount] == null)
                        { row1["GroupLineQuantity"] = String.Empty; }
                        else { row1["GroupLineQuantity"] = SOList.GroupLineQuantity[reCount]; }
                        if (SOList.GroupLineUOM[reCount] == null)
                        { row1["GroupLineUOM"] = String.Empty; }
                        else { row1["GroupLineUOM"] = SOList.GroupLineUOM[reCount]; }
                        if (SOList.GroupLineOverrideUOM[reCount] == null)
                        { row1["GroupLineOverrideUOM"] = String.Empty; }
                        else { row1["GroupLineOverrideUOM"] = SOList.GroupLineOverrideUOM[reCount]; }
                        if (SOList.GroupLineRate[reCount] == null)
                        { row1["GroupLineRate"] = String.Empty; }
                        else { row1["GroupLineRate"] = SOList.GroupLineRate[reCount]; }
                        if (SOList.GroupLineAmount[reCount] == null)
                        { row1["GroupLineAmount"] = String.Empty; }
                        else { row1["GroupLineAmount"] = SOList.GroupLineAmount[reCount]; }
                        if (SOList.GroupLineServiceDate[reCount] == null)
                        { row1["GroupLineServiceDate"] = String.Empty; }
                        else { row1["GroupLineServiceDate"] = SOList.GroupLineServiceDate[reCount]; }
                        if (SOList.GroupLineSalesTaxCodeFullName[reCount] == null)
                        { row1["GroupLineSalesTaxCodeFullName"] = String.Empty; }
                        else { row1["GroupLineSalesTaxCodeFullName"] = SOList.GroupLineSalesTaxCodeFullName[reCount]; }
                        // The group line's Other1 and Other2 come from the GroupLine arrays,
                        // indexed by reCount. When present, they must also be long enough to
                        // cover every group line position.
                        if (SOList.GroupLineOther1 == null)
                        { row1["Other1"] = String.Empty; }
                        else { row1["Other1"] = SOList.GroupLineOther1[reCount]; }
                        if (SOList.GroupLineOther2 == null)
                        { row1["Other2"] = String.Empty; }
                        else { row1["Other2"] = SOList.GroupLineOther2[reCount]; }
                        // A group row is added after all the order's item rows and after earlier
                        // group rows, keeping the member-line order.
                        dt.Rows.Add(row1);
                    }
                    // reCount advances on every pass, skipped or not.
                    reCount++;
                }

            }

            // As in the other methods, the name is set only after all orders have been flattened
            // into rows.
            dt.TableName = "Sales Order";
            return dt;
        }
    }
}
