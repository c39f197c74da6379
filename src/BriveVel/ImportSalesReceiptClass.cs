/*
 * Turns the rows of a DataTable into QuickBooks sales receipt entries, grouping the rows by
 * reference number. One ImportRowReader does the work for the whole import: it holds the current
 * row, parses and trims column values, and carries the cancel and quit state that can stop the
 * import. Charge data is collected in a list that runs parallel to the receipt collection and is
 * turned into lines only after every row has been read. A second pass over the same rows adds
 * missing customers and items, and then the request logs are cleared.
 */
using System.Windows.Forms;
using EDI.Constant;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.SqlClient;
namespace BriveVel
{
    public partial class ImportSalesReceiptClass
    {

        /// <summary>
        /// Backing field for GetInstance. It stays null until the first call.
        /// </summary>
        static ImportSalesReceiptClass m_ImportSalesReceiptClass;
        public bool isIgnoreAll = false;
        public ImportSalesReceiptClass()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ImportSalesReceiptClass GetInstance()
        {
            if (m_ImportSalesReceiptClass == null)
            {
                m_ImportSalesReceiptClass = new ImportSalesReceiptClass();
            }
            return m_ImportSalesReceiptClass;
        }

        #region Import Sales Receipt Data

        /// <summary>
        /// Builds one sales receipt per distinct SalesReceiptRefNumber from the mapped rows: the first row
        /// of a number sets the header and each row adds its item line. Freight, Insurance and Discount
        /// add, after those, a line of the item the default settings name for each. A second pass adds to
        /// the company file the customers and items the rows name and it lacks. Returns null when the
        /// import is cancelled, the user answers No to a prompt, or there are no default settings;
        /// logDirectory is set to the cleared log folder.
        /// </summary>
        public SalesReceiptQBEntryCollection ImportSalesReceiptData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            SalesReceiptQBEntryCollection salesReceiptCollection = new SalesReceiptQBEntryCollection();
            // Missing settings end the import before any row is read.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            // The reader's flags are checked between steps below: IsCancelled, isQuit and
            // isCancel.
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Holds one entry per receipt, in the same order as salesReceiptCollection, because
            // both are appended together. For example, rows with refs A, A, B give receipts [A, B]
            // and charges [chargesA, chargesB].
            System.Collections.Generic.List<string[]> chargesOfEntries = new System.Collections.Generic.List<string[]>();
            // One-based row number, passed to ReadRow together with the total row count.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                // The post-increment runs even when ReadRow rejects the row, so the numbering
                // still counts skipped rows.
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                SalesReceiptQBEntry salesReceipt = null;
                // Without this column salesReceipt stays null, so every row starts its own
                // receipt.
                if (dt.Columns.Contains("SalesReceiptRefNumber"))
                    salesReceipt = salesReceiptCollection.FindSalesReceiptEntry(dr["SalesReceiptRefNumber"].ToString());
                bool isNewSalesReceipt = salesReceipt == null;
                string value;
                if (isNewSalesReceipt)
                {
                    salesReceipt = new SalesReceiptQBEntry();
                    // Each reference object is created only when the reader returns a non-null
                    // value, so blank columns leave the reference unset.
                    if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                        salesReceipt.CustomerRef = new QuickBookEntities.CustomerRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        salesReceipt.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        salesReceipt.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    // The date is parsed with either of these two format patterns.
                    salesReceipt.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    salesReceipt.RefNumber = reader.Text("SalesReceiptRefNumber", QBLengthConstants.MAXLENGTH_21);
                    QuickBookEntities.BillAddress billAddress = reader.Address<QuickBookEntities.BillAddress>("Bill");
                    if (billAddress != null)
                        salesReceipt.BillAddress.Add(billAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        salesReceipt.ShipAddress.Add(shipAddress);
                    salesReceipt.Phone = reader.Text("Phone", 21);
                    salesReceipt.Fax = reader.Text("Fax", 21);
                    salesReceipt.Email = reader.Text("Email", 1023);
                    salesReceipt.IsPending = reader.Flag("IsPending");
                    salesReceipt.CheckNumber = reader.Text("CheckNumber", 25);
                    if ((value = reader.Text("PaymentMethodRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        salesReceipt.PaymentMethodRef = new QuickBookEntities.PaymentMethodRef(value);
                    salesReceipt.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("SalesRepRefFullName", 5)) != null)
                        salesReceipt.SalesRepRef = new QuickBookEntities.SalesRepRef(value);
                    salesReceipt.ShipDate = reader.Date("ShipDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("ShipMethodRefFullName", 15)) != null)
                        salesReceipt.ShipMethodRef = new QuickBookEntities.ShipMethodRef { FullName = value };
                    salesReceipt.FOB = reader.Text("FOB", 13);
                    if ((value = reader.Text("ItemSalesTaxRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        salesReceipt.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, value);
                    salesReceipt.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    if ((value = reader.Text("CustomerMsgRefFullName", 101)) != null)
                        salesReceipt.CustomerMsgRef = new QuickBookEntities.CustomerMsgRef { FullName = value };
                    salesReceipt.IsToBePrinted = reader.Flag("IsToBePrinted");
                    salesReceipt.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    salesReceipt.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    if ((value = reader.Text("CustomerSalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                        salesReceipt.CustomerSalesTaxCodeRef = new QuickBookEntities.CustomerSalesTaxCodeRef { FullName = value };
                    if ((value = reader.Text("DepositToAccountRefFullName", QBLengthConstants.ACCOUNTFULLNAME1000)) != null)
                        salesReceipt.DepositToAccountRef = new QuickBookEntities.DepositToAccountRef(value);
                    salesReceipt.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                }

                #region Sales receipt line
                // The line's tax rate is worked out first because Rate and Amount both need it.
                // Both also use IsTaxIncluded from the receipt header, so a continuation row uses
                // the flag set by the first row with that number.
                string taxRate = reader.TaxRate("SalesTaxCodeRefFullName", true);
                SalesReceiptLineAdd salesReceiptLine = new SalesReceiptLineAdd();
                // The item name is read with Value rather than Text, so no length limit is passed
                // for it.
                if ((value = reader.Value("ItemRefFullName")) != null)
                    salesReceiptLine.ItemRef = new QuickBookEntities.ItemRef(value);
                salesReceiptLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                salesReceiptLine.Quantity = reader.Value("Quantity");
                salesReceiptLine.Rate = reader.Amount("Rate", taxRate, salesReceipt.IsTaxIncluded, true);
                if ((value = reader.Text("SalesReceiptLineClassName", 1000)) != null)
                    salesReceiptLine.ClassRef = new QuickBookEntities.ClassRef(value);
                salesReceiptLine.Amount = reader.Amount("Amount", taxRate, salesReceipt.IsTaxIncluded, false);
                salesReceiptLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                if ((value = reader.Text("InventorySiteRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    salesReceiptLine.InventorySiteRef = new QuickBookEntities.InventorySiteRef(value);
                if ((value = reader.Text("SalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                    salesReceiptLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                salesReceiptLine.Other1 = reader.Text("Other1", 29);
                salesReceiptLine.Other2 = reader.Text("Other2", 29);
                // Charges are read only on a receipt's first row. Charge columns on later rows
                // with the same number are ignored.
                string[] charges = isNewSalesReceipt ? reader.Charges() : null;
                #endregion

                // isQuit abandons the whole import and returns null.
                if (reader.isQuit)
                    return null;
                // isCancel skips only this row. Because the receipt is added further down, a
                // receipt started by a cancelled row is discarded, and a later row with the same
                // number begins a fresh one.
                if (reader.isCancel)
                    continue;
                // A line is kept only if at least one of its fields was read. A row that carries
                // only header columns therefore adds a receipt without an item line.
                if (salesReceiptLine.ItemRef != null || salesReceiptLine.Desc != null || salesReceiptLine.Quantity != null || salesReceiptLine.Rate != null || salesReceiptLine.ClassRef != null || salesReceiptLine.Amount != null || salesReceiptLine.UnitOfMeasure != null || salesReceiptLine.InventorySiteRef != null || salesReceiptLine.SalesTaxCodeRef != null || salesReceiptLine.Other1 != null || salesReceiptLine.Other2 != null)
                    salesReceipt.SalesReceiptLineAdd.Add(salesReceiptLine);
                // Adding the receipt to the collection here lets FindSalesReceiptEntry attach
                // later rows with the same number to it. Adding the charges at the same time keeps
                // both lists at matching indexes.
                if (isNewSalesReceipt)
                {
                    salesReceiptCollection.Add(salesReceipt);
                    chargesOfEntries.Add(charges);
                }
            }
            // Charge lines go after all item lines of each receipt. The shared index i pairs each
            // receipt with its own charges.
            for (int i = 0; i < salesReceiptCollection.Count; i++)
                reader.AddChargeLines(salesReceiptCollection[i].SalesReceiptLineAdd, chargesOfEntries[i]);

            // This pass visits every row again, including rows the first pass skipped or
            // cancelled, because it uses SetRow rather than ReadRow.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddCustomer("CustomerRefFullName");
                // Description and Rate are passed as raw column values, not trimmed or
                // tax-adjusted.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // logDirectory is assigned only on this successful path. Every early return of null
            // leaves the caller's value unchanged.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return salesReceiptCollection;
        }

        #endregion
    }
}
