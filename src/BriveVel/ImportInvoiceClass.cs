/*
 * Turns the rows of a mapped DataTable into QuickBooks invoices, grouping rows by InvoiceRefNumber
 * so that one invoice gathers the item and group lines of all its rows. An ImportRowReader made
 * for the company file reads, trims and checks every field. The first row of each number fixes the
 * header and captures its charges. Charge lines are appended only after every row is read, then a
 * second pass over the table adds missing customers and items. GetInstance hands out one shared
 * instance.
 */
using EDI.Constant;

namespace BriveVel
{
    public partial class ImportInvoiceClass
    {
        #region InvoiceImportVar

        /// <summary>
        /// Shared instance, created on the first GetInstance call and returned by every later call.
        /// </summary>
        private static ImportInvoiceClass m_ImportInvoiceClass;

        public bool isIgnoreAll;

        public ImportInvoiceClass()
        {

        }

        #endregion

        #region Globals

        /// <summary>
        /// Creates the instance lazily, so the first call decides the object that all later callers
        /// share.
        /// </summary>
        public static ImportInvoiceClass GetInstance()
        {
            if (m_ImportInvoiceClass == null)
            {
                m_ImportInvoiceClass = new ImportInvoiceClass();
            }

            return m_ImportInvoiceClass;
        }

        #endregion

        #region Import Invoice Data

        /// <summary>
        /// Builds one invoice per distinct InvoiceRefNumber from the mapped rows: the first row of a number
        /// sets the header and each row adds its item line (and group line). Freight, Insurance and
        /// Discount add, after those, a line of the item the default settings name for each. A second pass
        /// adds to the company file the customers and items the rows name and it lacks. Returns null when
        /// the import is cancelled, the user answers No to a prompt, or there are no default settings;
        /// logDirectory is set to the cleared log folder.
        /// </summary>
        public InVoiceQBEntryCollection ImportInvoiceData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            InVoiceQBEntryCollection invoiceCollection = new InVoiceQBEntryCollection();
            // Checked before any row is read, so missing settings give null without prompting or
            // touching the company file.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Kept parallel to invoiceCollection: entry i holds the charges captured for invoice
            // i, which the loop after the rows depends on.
            System.Collections.Generic.List<string[]> chargesOfEntries = new System.Collections.Generic.List<string[]>();
            // Starts at 1 and advances for every row, including rows ReadRow rejects, so the
            // position passed on matches the row's place among dt.Rows.Count.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                InvoiceQBEntry invoice = null;
                // Without an InvoiceRefNumber column the lookup is skipped, invoice stays null,
                // and every row becomes an invoice of its own.
                if (dt.Columns.Contains("InvoiceRefNumber"))
                    invoice = invoiceCollection.FindInvoiceEntry(dr["InvoiceRefNumber"].ToString());
                // Header fields come only from the first row of a number; a later row with the
                // same number adds lines, and any header values it holds are not read.
                bool isNewInvoice = invoice == null;
                string value;
                if (isNewInvoice)
                {
                    invoice = new InvoiceQBEntry();
                    if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                        invoice.CustomerRef = new QuickBookEntities.CustomerRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        invoice.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("AccountRef", QBLengthConstants.ACCOUNTFULLNAME1000)) != null)
                        invoice.ARAccountRef = new QuickBookEntities.ARAccountRef(value);
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        invoice.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    // The date is read with the two formats given here, for example 2024-03-05 or
                    // 05/03/2024.
                    invoice.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    invoice.RefNumber = reader.Text("InvoiceRefNumber", QBLengthConstants.MAXLENGTH_21);
                    QuickBookEntities.BillAddress billAddress = reader.Address<QuickBookEntities.BillAddress>("Bill");
                    if (billAddress != null)
                        invoice.BillAddress.Add(billAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        invoice.ShipAddress.Add(shipAddress);
                    invoice.Phone = reader.Text("Phone", 21);
                    invoice.Fax = reader.Text("Fax", 21);
                    invoice.Email = reader.Text("Email", 1023);
                    invoice.IsPending = reader.Flag("IsPending");
                    invoice.IsFinanceCharge = reader.Flag("IsFinanceCharge");
                    if ((value = reader.Text("ItemSalesTaxRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        invoice.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, value);
                    if ((value = reader.Text("ShipMethodRefFullName", 15)) != null)
                        invoice.ShipMethodRef = new QuickBookEntities.ShipMethodRef { FullName = value };
                    invoice.PONumber = reader.Text("PONumber", 25);
                    if ((value = reader.Text("TermsRefFullName", QBLengthConstants.TERMSFULLNAME100)) != null)
                        invoice.TermsRef = new QuickBookEntities.TermsRef(value);
                    invoice.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("SalesRepRefFullName", 5)) != null)
                        invoice.SalesRepRef = new QuickBookEntities.SalesRepRef(value);
                    invoice.FOB = reader.Text("FOB", 13);
                    invoice.ShipDate = reader.Date("ShipDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("CustomerMsgRefFullName", 101)) != null)
                        invoice.CustomerMsgRef = new QuickBookEntities.CustomerMsgRef { FullName = value };
                    invoice.IsToBePrinted = reader.Flag("IsToBePrinted");
                    invoice.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    invoice.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    if ((value = reader.Text("CustomerSalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                        invoice.CustomerSalesTaxCodeRef = new QuickBookEntities.CustomerSalesTaxCodeRef { FullName = value };
                    invoice.Other = reader.Text("Other", 29);
                    invoice.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    invoice.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                }

                #region Invoice line
                // The line's tax code gives the rate used to read both Rate and Amount, together
                // with IsTaxIncluded as set from the invoice's first row.
                string taxRate = reader.TaxRate("SalesTaxCodeRefFullName", true);
                InvoiceLineAdd invoiceLine = new InvoiceLineAdd();
                // Read with Value rather than Text, so no length limit is passed for the item name
                // here.
                if ((value = reader.Value("ItemRefFullName")) != null)
                    invoiceLine.ItemRef = new QuickBookEntities.ItemRef(value);
                invoiceLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                invoiceLine.Quantity = reader.Value("Quantity");
                invoiceLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                invoiceLine.Rate = reader.Amount("Rate", taxRate, invoice.IsTaxIncluded, true);
                if ((value = reader.Text("InvoiceLineClassFullName", 1000)) != null)
                    invoiceLine.ClassRef = new QuickBookEntities.ClassRef(value);
                invoiceLine.Amount = reader.Amount("Amount", taxRate, invoice.IsTaxIncluded, false);
                if ((value = reader.Text("InventorySiteRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    invoiceLine.InventorySiteRef = new QuickBookEntities.InventorySiteRef(value);
                invoiceLine.ServiceDate = reader.Date("ServiceDate", "yyyy-MM-dd", "dd/MM/yyyy");
                if ((value = reader.Text("SalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                    invoiceLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                invoiceLine.Other1 = reader.Text("Other1", 29);
                invoiceLine.Other2 = reader.Text("Other2", 29);
                // A link is made when either id is present; the missing one is passed as an empty
                // string.
                if (reader.Has("TxnID") || reader.Has("TxnLineID"))
                    invoiceLine.LinkToTxn = new QuickBookEntities.LinkToTxn(reader.Value("TxnID") ?? string.Empty, reader.Value("TxnLineID") ?? string.Empty);

                InvoiceLineGroupAdd invoiceLineGroup = new InvoiceLineGroupAdd();
                if ((value = reader.Text("ItemGroupFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    invoiceLineGroup.ItemGroupRef = new QuickBookEntities.ItemGroupRef(value);
                invoiceLineGroup.Quantity = reader.Value("ItemGroupQuantity");
                invoiceLineGroup.UnitOfMeasure = reader.Text("ItemGroupUOM", QBLengthConstants.MAXLENGTH_31);

                // Charges are read only on an invoice's first row, so Freight, Insurance and
                // Discount on later rows of the same number are not read.
                string[] charges = isNewInvoice ? reader.Charges() : null;
                #endregion

                // A quit answer abandons the whole import and discards every invoice built so far.
                if (reader.isQuit)
                    return null;
                // A cancelled row adds no lines; if it was an invoice's first row the invoice is
                // never stored, so a later row with that number starts a new invoice.
                if (reader.isCancel)
                    continue;
                // The line is added only when at least one of its fields was set, so a row holding
                // only header or group data gives no empty item line.
                if (invoiceLine.ItemRef != null || invoiceLine.Desc != null || invoiceLine.Quantity != null || invoiceLine.UnitOfMeasure != null || invoiceLine.Rate != null || invoiceLine.ClassRef != null || invoiceLine.Amount != null || invoiceLine.InventorySiteRef != null || invoiceLine.ServiceDate != null || invoiceLine.SalesTaxCodeRef != null || invoiceLine.Other1 != null || invoiceLine.Other2 != null || invoiceLine.LinkToTxn != null)
                    invoice.InvoiceLineAdd.Add(invoiceLine);
                // Same test for the group line: only a group with a name, quantity or unit is
                // added.
                if (invoiceLineGroup.ItemGroupRef != null || invoiceLineGroup.Quantity != null || invoiceLineGroup.UnitOfMeasure != null)
                    invoice.InvoiceLineGroupAdd.Add(invoiceLineGroup);
                // Invoice and charges are stored together so their indexes stay aligned for the
                // charge loop.
                if (isNewInvoice)
                {
                    invoiceCollection.Add(invoice);
                    chargesOfEntries.Add(charges);
                }
            }
            // Running after all rows places charge lines after every item line of the invoice,
            // whatever the row order.
            for (int i = 0; i < invoiceCollection.Count; i++)
                reader.AddChargeLines(invoiceCollection[i].InvoiceLineAdd, chargesOfEntries[i]);

            // This pass visits every row again, including rows ReadRow rejected or a cancel
            // dropped in the first pass.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                // SetRow only points the reader at the row, so the reads below work on it
                // directly.
                reader.SetRow(dr);
                reader.AddCustomer("CustomerRefFullName");
                // The row's raw Description and Rate are handed on for an item the company file
                // lacks.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // Reached only when no pass was cancelled, so the ref argument is set only on a
            // completed import.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return invoiceCollection;
        }

        #endregion
    }
}
