/*
 * Turns an imported DataTable into QuickBooks purchase-order add requests, reached through one
 * lazily created shared instance. One ImportRowReader carries the settings, the current row and
 * the cancel or quit state through both passes of ImportPurchaseOrderData. The first pass groups
 * rows into orders and lines. The second pass uses the same reader to register referenced names.
 * The collection is handed back to the caller only when neither pass was stopped.
 */
using System.Windows.Forms;
using EDI.Constant;
using BriveVel;

namespace BriveVel
{
    public partial class ImportPurchaseOrderClass
    {
        public static ImportPurchaseOrderClass m_ImportPurchaseOrderClass;

        public bool isIgnoreAll;

        public ImportPurchaseOrderClass() {}

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call. Because the field is public, code that assigns it directly changes what
        /// later calls return.
        /// </summary>
        public static ImportPurchaseOrderClass GetInstance()
        {
            if (m_ImportPurchaseOrderClass == null)
            {
                m_ImportPurchaseOrderClass = new ImportPurchaseOrderClass();
            }
            return m_ImportPurchaseOrderClass;
        }

        #region Import Purchase Order Data

        /// <summary>
        /// Builds one purchase order per distinct PurchaseOrderRefNumber from the mapped rows: the
        /// first row of a number sets the header and each row adds its item line, with its custom
        /// field (OwnerID, DataExtName, DataExtValue). A second pass adds to the company file the
        /// vendors, customers and items the rows name and it lacks. Returns null when the import
        /// is cancelled, the user answers No to a prompt, or there are no default settings;
        /// logDirectory is set to the cleared log folder.
        /// </summary>
        public PurchaseOrderQBEntryCollection ImportPurchaseOrderData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            PurchaseOrderQBEntryCollection purchaseOrderCollection = new PurchaseOrderQBEntryCollection();
            // Settings are checked before any row is read, so missing settings end the import with
            // no prompts and no partial collection.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Post-increment hands the first row the number 1, then 2, and so on. The counter also
            // advances for rows that ReadRow rejects, so each row keeps its table position. For
            // example, a rejected second row is still reported as 2 of 3.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                // Rows that ReadRow turns down add neither header nor line. They are still visited
                // again by the second pass below.
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                PurchaseOrderQBEntry purchaseOrder = null;
                // Without a PurchaseOrderRefNumber column the lookup never runs, so every row
                // becomes its own one-line order.
                if (dt.Columns.Contains("PurchaseOrderRefNumber"))
                    purchaseOrder = purchaseOrderCollection.FindPurchaseOrderEntry(dr["PurchaseOrderRefNumber"].ToString());
                // Captured before the new entry is created, so the order is added to the
                // collection only once, after its first line is attached.
                bool isNewPurchaseOrder = purchaseOrder == null;
                string value;
                // Header fields come only from the first row of each number. Differing header
                // values on later rows with the same number are not read.
                if (isNewPurchaseOrder)
                {
                    purchaseOrder = new PurchaseOrderQBEntry();
                    if ((value = reader.Text("VendorRefFullName", 1000)) != null)
                        purchaseOrder.VendorRef = new QuickBookEntities.VendorRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        purchaseOrder.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("ShipToEntityRefFullName", 1000)) != null)
                        purchaseOrder.ShipToEntityRef = new QuickBookEntities.ShipToEntityRef { FullName = value };
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        purchaseOrder.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    purchaseOrder.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    purchaseOrder.RefNumber = reader.Text("PurchaseOrderRefNumber", QBLengthConstants.MAXLENGTH_21);
                    QuickBookEntities.VendorAddress vendorAddress = reader.Address<QuickBookEntities.VendorAddress>("Vendor");
                    if (vendorAddress != null)
                        purchaseOrder.VendorAddress.Add(vendorAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        purchaseOrder.ShipAddress.Add(shipAddress);
                    if ((value = reader.Text("TermsRefFullName", QBLengthConstants.TERMSFULLNAME100)) != null)
                        purchaseOrder.TermsRef = new QuickBookEntities.TermsRef(value);
                    purchaseOrder.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    purchaseOrder.ExpectedDate = reader.Date("ExpectedDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("ShipMethodRefFullName", 15)) != null)
                        purchaseOrder.ShipMethodRef = new QuickBookEntities.ShipMethodRef { FullName = value };
                    purchaseOrder.FOB = reader.Text("FOB", 13);
                    purchaseOrder.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    purchaseOrder.VendorMsg = reader.Text("VendorMsg", 99);
                    purchaseOrder.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    purchaseOrder.IsToBePrinted = reader.Flag("IsToBePrinted");
                    purchaseOrder.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    if ((value = reader.Text("SalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                        purchaseOrder.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                    purchaseOrder.Other1 = reader.Text("Other1", 25);
                    purchaseOrder.Other2 = reader.Text("Other2", 29);
                    purchaseOrder.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                    purchaseOrder.Phone = reader.Text("Phone", 21);
                    purchaseOrder.Fax = reader.Text("Fax", 21);
                    purchaseOrder.Email = reader.Text("Email", 1023);
                }

                #region Purchase order line
                // Looked up once per row from the line's tax code. The same value is passed to
                // both the Rate and the Amount conversions, together with the header's
                // IsTaxIncluded flag.
                string taxRate = reader.TaxRate("PurchaseOrdLineSalesTaxCodeName", false);
                PurchaseOrderLineAdd purchaseOrderLine = new PurchaseOrderLineAdd();
                // Read through Value rather than Text, so no length limit is passed for the item
                // name, unlike most fields here.
                if ((value = reader.Value("ItemRefFullName")) != null)
                    purchaseOrderLine.ItemRef = new QuickBookEntities.ItemRef(value);
                purchaseOrderLine.ManufacturerPartNumber = reader.Text("ManufacturerPartNumber", 31);
                purchaseOrderLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                purchaseOrderLine.Quantity = reader.Value("Quantity");
                purchaseOrderLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                purchaseOrderLine.Rate = reader.Amount("Rate", taxRate, purchaseOrder.IsTaxIncluded, true);
                if ((value = reader.Text("PurchaseOrdLineClassName", 1000)) != null)
                    purchaseOrderLine.ClassRef = new QuickBookEntities.ClassRef(value);
                purchaseOrderLine.Amount = reader.Amount("Amount", taxRate, purchaseOrder.IsTaxIncluded, false);
                if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                    purchaseOrderLine.CustomerRef = new QuickBookEntities.CustomerRef(value);
                purchaseOrderLine.ServiceDate = reader.Date("ServiceDate", "yyyy-MM-dd", "dd/MM/yyyy");
                if ((value = reader.Text("PurchaseOrdLineSalesTaxCodeName", QBLengthConstants.TAXCODE3)) != null)
                    purchaseOrderLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                if ((value = reader.Text("OverrideItemAccountFullName", 1000)) != null)
                    purchaseOrderLine.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(value);
                purchaseOrderLine.Other1 = reader.Text("POLineOther1", 29);
                purchaseOrderLine.Other2 = reader.Text("POLineOther2", 29);
                // The custom field is built only when DataExtName is present. OwnerID and
                // DataExtValue are read without a length limit.
                if (reader.Has("DataExtName"))
                {
                    purchaseOrderLine.DataExt = new QuickBookEntities.DataExt();
                    purchaseOrderLine.DataExt.OwnerID = reader.Value("OwnerID");
                    purchaseOrderLine.DataExt.DataExtName = reader.Text("DataExtName", 31);
                    purchaseOrderLine.DataExt.DataExtValue = reader.Value("DataExtValue");
                }
                #endregion

                // Quit is checked only after every field of the row has been read. It discards the
                // whole collection, including orders already finished.
                if (reader.isQuit)
                    return null;
                // A cancelled row leaves its line unattached. If the row would have started a new
                // order, that order is never added, and a later row with the same number starts it
                // afresh.
                if (reader.isCancel)
                    continue;
                // A line is attached only if at least one of its fields was set. A row that
                // carries header data only therefore creates the order without an empty line.
                if (purchaseOrderLine.ItemRef != null || purchaseOrderLine.ManufacturerPartNumber != null || purchaseOrderLine.Desc != null || purchaseOrderLine.Quantity != null || purchaseOrderLine.UnitOfMeasure != null || purchaseOrderLine.Rate != null || purchaseOrderLine.ClassRef != null || purchaseOrderLine.Amount != null || purchaseOrderLine.CustomerRef != null || purchaseOrderLine.ServiceDate != null || purchaseOrderLine.SalesTaxCodeRef != null || purchaseOrderLine.OverrideItemAccountRef != null || purchaseOrderLine.Other1 != null || purchaseOrderLine.Other2 != null || purchaseOrderLine.DataExt != null)
                    purchaseOrder.PurchaseOrderLineAdd.Add(purchaseOrderLine);
                if (isNewPurchaseOrder)
                    purchaseOrderCollection.Add(purchaseOrder);
            }

            // This pass walks every row again, including those skipped or cancelled above. It uses
            // SetRow, not ReadRow, so rows are not numbered or checked again here.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddVendor("VendorRefFullName");
                reader.AddCustomer("CustomerRefFullName");
                // The raw Description and Rate values are passed through untruncated. They are
                // read after SetRow, so they belong to the same row as the item name.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // Reached only when neither pass returned early. On the null returns the caller's
            // logDirectory is left unchanged.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return purchaseOrderCollection;
        }

        #endregion
    }
}
