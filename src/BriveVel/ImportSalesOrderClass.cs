/*
 * Turns the rows of a mapped DataTable into QuickBooks sales order entries and returns them as one
 * collection. One shared instance comes from GetInstance. ImportSalesOrderData leaves all cell
 * parsing, length limits, prompts and cancellation to an ImportRowReader. It first builds orders
 * and their item lines. It then appends each order's charge lines from a list kept in step with
 * the collection. A last pass over the rows adds missing customers and items, and the request logs
 * are cleared before the collection is returned.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Microsoft.Office.Interop.Excel;
using TransactionImporter;
namespace BriveVel
{
   public partial class ImportSalesOrderClass
    {
       
        /// <summary>
        /// Stays null until the first GetInstance call, which stores the instance every later call
        /// returns.
        /// </summary>
        public static ImportSalesOrderClass m_ImportSalesOrderClass;
       public bool isIgnoreAll= false;
        public ImportSalesOrderClass()
        {
        }

       

        /// <summary>
        /// Creates the instance lazily, so all callers share one object and its fields, such as
        /// isIgnoreAll.
        /// </summary>
        public static ImportSalesOrderClass GetInstance()
        {
            if (m_ImportSalesOrderClass == null)
            {
                //Create Instance
                m_ImportSalesOrderClass = new ImportSalesOrderClass();
            }
            return m_ImportSalesOrderClass;
           
        }

        #region Import Sales Order Data

        /// <summary>
        /// Builds one sales order per distinct SalesOrderRefNumber from the mapped rows: the first row of a
        /// number sets the header and each row adds its item line. Freight, Insurance and Discount add,
        /// after those, a line of the item the default settings name for each. A second pass adds to the
        /// company file the customers and items the rows name and it lacks. Returns null when the import is
        /// cancelled, the user answers No to a prompt, or there are no default settings; logDirectory is
        /// set to the cleared log folder.
        /// </summary>
        public SaleOrderQBEntryCollection ImportSalesOrderData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            SaleOrderQBEntryCollection salesOrderCollection = new SaleOrderQBEntryCollection();
            // This runs before the reader exists, so no row is read and no prompt is shown when
            // settings are missing.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Runs parallel to salesOrderCollection: index i holds the charge values of order i,
            // because both lists only grow together at the end of the loop.
            System.Collections.Generic.List<string[]> chargesOfEntries = new System.Collections.Generic.List<string[]>();
            // Starts at 1 and goes to the reader with the row total, so the reader gets a 1-based
            // position such as row 3 of 10.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // This is checked before each row, so a cancel takes effect before the next row is
                // read.
                if (reader.IsCancelled)
                    return null;
                // When the reader rejects a row, that row gives no header, no line and no charges.
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                SalesOrderQBEntry salesOrder = null;
                // If the column is absent, salesOrder stays null and every row becomes its own
                // order.
                if (dt.Columns.Contains("SalesOrderRefNumber"))
                    salesOrder = salesOrderCollection.FindSalesOrderEntry(dr["SalesOrderRefNumber"].ToString());
                // For rows numbered A, A, B, the first A starts an order, the second A only adds a
                // line to it, and B starts a second order.
                bool isNewSalesOrder = salesOrder == null;
                string value;
                if (isNewSalesOrder)
                {
                    salesOrder = new SalesOrderQBEntry();
                    if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                        salesOrder.CustomerRef = new QuickBookEntities.CustomerRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        salesOrder.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        salesOrder.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    // Each date column is parsed with both the yyyy-MM-dd and dd/MM/yyyy patterns.
                    salesOrder.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    salesOrder.RefNumber = reader.Text("SalesOrderRefNumber", QBLengthConstants.MAXLENGTH_21);
                    if ((value = reader.Text("TermsRefFullName", QBLengthConstants.TERMSFULLNAME100)) != null)
                        salesOrder.TermsRef = new QuickBookEntities.TermsRef(value);
                    salesOrder.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    QuickBookEntities.BillAddress billAddress = reader.Address<QuickBookEntities.BillAddress>("Bill");
                    if (billAddress != null)
                        salesOrder.BillAddress.Add(billAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        salesOrder.ShipAddress.Add(shipAddress);
                    salesOrder.Phone = reader.Text("Phone", 21);
                    salesOrder.Fax = reader.Text("Fax", 21);
                    salesOrder.Email = reader.Text("Email", 1023);
                    if ((value = reader.Text("SalesRepRefFullName", 5)) != null)
                        salesOrder.SalesRepRef = new QuickBookEntities.SalesRepRef(value);
                    if ((value = reader.Text("ItemSalesTaxRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        salesOrder.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, value);
                    salesOrder.FOB = reader.Text("FOB", 13);
                    salesOrder.ShipDate = reader.Date("ShipDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("ShipMethodRefFullName", 15)) != null)
                        salesOrder.ShipMethodRef = new QuickBookEntities.ShipMethodRef { FullName = value };
                    salesOrder.PONumber = reader.Text("PONumber", 25);
                    salesOrder.IsManuallyClosed = reader.Flag("IsManuallyClosed");
                    if ((value = reader.Text("CustomerMsgRefFullName", 101)) != null)
                        salesOrder.CustomerMsgRef = new QuickBookEntities.CustomerMsgRef { FullName = value };
                    salesOrder.IsToBePrinted = reader.Flag("IsToBePrinted");
                    salesOrder.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    salesOrder.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    salesOrder.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                    if ((value = reader.Text("CustomerSalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                        salesOrder.CustomerSalesTaxCodeRef = new QuickBookEntities.CustomerSalesTaxCodeRef { FullName = value };
                    salesOrder.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                }

                #region Sales order line
                // The tax rate is looked up for every row, but IsTaxIncluded comes from the
                // order's first row, so later rows of the same number are priced under that row's
                // flag.
                string taxRate = reader.TaxRate("CustomerSalesTaxCodeRefFullName", true);
                SalesOrderLineAdd salesOrderLine = new SalesOrderLineAdd();
                if ((value = reader.Value("ItemRefFullName")) != null)
                    salesOrderLine.ItemRef = new QuickBookEntities.ItemRef(value);
                salesOrderLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                salesOrderLine.Quantity = reader.Value("Quantity");
                // Rate and Amount are read the same way and differ only in the final flag given to
                // the reader.
                salesOrderLine.Rate = reader.Amount("Rate", taxRate, salesOrder.IsTaxIncluded, true);
                if ((value = reader.Text("SalesOrderLineClassName", 1000)) != null)
                    salesOrderLine.ClassRef = new QuickBookEntities.ClassRef(value);
                salesOrderLine.Amount = reader.Amount("Amount", taxRate, salesOrder.IsTaxIncluded, false);
                salesOrderLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                if ((value = reader.Text("InventorySiteRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    salesOrderLine.InventorySiteRef = new QuickBookEntities.InventorySiteRef(value);
                if ((value = reader.Text("PriceLevelRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    salesOrderLine.PriceLevelRef = new QuickBookEntities.PriceLevelRef(value);
                salesOrderLine.Other1 = reader.Text("Other1", 29);
                salesOrderLine.Other2 = reader.Text("Other2", 29);
                // Charges are read only on an order's first row; charge columns on later rows with
                // the same number are ignored.
                string[] charges = isNewSalesOrder ? reader.Charges() : null;
                #endregion

                // Quitting abandons the whole import. A cancel drops only this row before anything
                // is added, so a later row with the same number starts the order afresh.
                if (reader.isQuit)
                    return null;
                if (reader.isCancel)
                    continue;
                // A line is added only when at least one line field is set, so a row holding only
                // header values adds an order with no line of its own.
                if (salesOrderLine.ItemRef != null || salesOrderLine.Desc != null || salesOrderLine.Quantity != null || salesOrderLine.Rate != null || salesOrderLine.ClassRef != null || salesOrderLine.Amount != null || salesOrderLine.UnitOfMeasure != null || salesOrderLine.InventorySiteRef != null || salesOrderLine.PriceLevelRef != null || salesOrderLine.Other1 != null || salesOrderLine.Other2 != null)
                    salesOrder.SalesOrderLineAdd.Add(salesOrderLine);
                // The order and its charges are added together, and only after its first line,
                // which keeps the index pairing that the charge loop relies on.
                if (isNewSalesOrder)
                {
                    salesOrderCollection.Add(salesOrder);
                    chargesOfEntries.Add(charges);
                }
            }
            // This runs after all rows are read, so each order's charge lines come after every one
            // of its item lines.
            for (int i = 0; i < salesOrderCollection.Count; i++)
                reader.AddChargeLines(salesOrderCollection[i].SalesOrderLineAdd, chargesOfEntries[i]);

            // This pass uses SetRow rather than ReadRow and does not skip any row, so rows
            // rejected or cancelled earlier still get their customers and items added.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddCustomer("CustomerRefFullName");
                // Description and Rate are passed as raw column values, without the length
                // trimming or tax handling of the first pass.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // Only this successful path sets logDirectory; every early null return leaves the
            // caller's value unchanged.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return salesOrderCollection;
        }

        #endregion
    }
}
