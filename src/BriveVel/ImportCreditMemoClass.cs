/*
 * Turns the rows of a mapped DataTable into a collection of credit memo entries, grouping rows by
 * CreditMemoRefNumber so that one memo gathers many item lines. One ImportRowReader, built from
 * the default account settings, reads each cell by column name and holds the per-row prompt state
 * (quit, cancel) that decides whether a row is kept. Charge lines are appended only after every
 * row has been read. A second pass over the same rows then has the reader add customers and items,
 * and the request logs are cleared. Instances come from a lazily created static field.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using EDI.Constant;

namespace BriveVel
{
    public partial class ImportCreditMemoClass
    {
        /// <summary>
        /// The shared instance handed out by GetInstance, created on the first call and reused
        /// afterwards.
        /// </summary>
        private static ImportCreditMemoClass m_ImportCreditMemoClass;

        public bool isIgnoreAll;

        // constructor of ImportCreditMemoClass class
        public ImportCreditMemoClass()
        {
        }

        // create ImportCreditMemoClass Object
        public static ImportCreditMemoClass GetInstance()
        {
            // The first call creates the instance, and every later call returns that same object.
            if (m_ImportCreditMemoClass == null)
            {
                m_ImportCreditMemoClass = new ImportCreditMemoClass();
            }

            return m_ImportCreditMemoClass;
        }

        #region Import Credit Memo Data

        /// <summary>
        /// Builds one credit memo per distinct CreditMemoRefNumber from the mapped rows: the first row of a
        /// number sets the header and each row adds its item line. Freight, Insurance and Discount add,
        /// after those, a line of the item the default settings name for each. A second pass adds to the
        /// company file the customers and items the rows name and it lacks. Returns null when the import is
        /// cancelled, the user answers No to a prompt, or there are no default settings; logDirectory is
        /// set to the cleared log folder.
        /// </summary>
        public CreditMemoQBEntryCollection ImportCreditMemoData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            CreditMemoQBEntryCollection creditMemoCollection = new CreditMemoQBEntryCollection();
            // The check runs before any reader is built. It returns null rather than an empty
            // collection, so callers cannot tell missing settings apart from a cancelled import.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Parallel to creditMemoCollection: index i holds the charges read from the first row
            // of memo i. Both lists stay aligned because they are appended together further down.
            System.Collections.Generic.List<string[]> chargesOfEntries = new System.Collections.Generic.List<string[]>();
            // The counter starts at 1 and is post-incremented inside the ReadRow call, so it
            // counts every row passed to the reader, including rejected ones; the third row is
            // passed as 3 of dt.Rows.Count.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                CreditMemoQBEntry creditMemo = null;
                // Without a CreditMemoRefNumber column, creditMemo stays null and every row starts
                // its own memo. With numbers A, A, B, the result is two memos, the first holding
                // two lines.
                if (dt.Columns.Contains("CreditMemoRefNumber"))
                    creditMemo = creditMemoCollection.FindCreditMemoEntry(dr["CreditMemoRefNumber"].ToString());
                bool isNewCreditMemo = creditMemo == null;
                string value;
                if (isNewCreditMemo)
                {
                    creditMemo = new CreditMemoQBEntry();
                    if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                        creditMemo.CustomerRef = new QuickBookEntities.CustomerRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        creditMemo.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("ARAccountRefFullName", QBLengthConstants.ACCOUNTFULLNAME1000)) != null)
                        creditMemo.ARAccountRef = new QuickBookEntities.ARAccountRef(value);
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        creditMemo.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    creditMemo.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    creditMemo.RefNumber = reader.Text("CreditMemoRefNumber", QBLengthConstants.MAXLENGTH_21);
                    QuickBookEntities.BillAddress billAddress = reader.Address<QuickBookEntities.BillAddress>("Bill");
                    if (billAddress != null)
                        creditMemo.BillAddress.Add(billAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        creditMemo.ShipAddress.Add(shipAddress);
                    creditMemo.Phone = reader.Text("Phone", 21);
                    creditMemo.Fax = reader.Text("Fax", 21);
                    creditMemo.Email = reader.Text("Email", 1023);
                    creditMemo.IsPending = reader.Flag("IsPending");
                    creditMemo.PONumber = reader.Text("PONumber", 25);
                    if ((value = reader.Text("TermsRefFullName", QBLengthConstants.TERMSFULLNAME100)) != null)
                        creditMemo.TermsRef = new QuickBookEntities.TermsRef(value);
                    creditMemo.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("SalesRepRefFullName", 5)) != null)
                        creditMemo.SalesRepRef = new QuickBookEntities.SalesRepRef(value);
                    creditMemo.FOB = reader.Text("FOB", 13);
                    creditMemo.ShipDate = reader.Date("ShipDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("ShipMethodRefFullName", 15)) != null)
                        creditMemo.ShipMethodRef = new QuickBookEntities.ShipMethodRef { FullName = value };
                    if ((value = reader.Text("ItemSalesTaxRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        creditMemo.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, value);
                    creditMemo.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    if ((value = reader.Text("CustomerMsgRefFullName", 101)) != null)
                        creditMemo.CustomerMsgRef = new QuickBookEntities.CustomerMsgRef { FullName = value };
                    creditMemo.IsToBePrinted = reader.Flag("IsToBePrinted");
                    creditMemo.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    creditMemo.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    if ((value = reader.Text("CustomerSalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                        creditMemo.CustomerSalesTaxCodeRef = new QuickBookEntities.CustomerSalesTaxCodeRef { FullName = value };
                    creditMemo.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                }

                #region Credit memo line
                // The tax rate is read per row from the line's sales tax code and used by both
                // Rate and Amount. IsTaxIncluded comes from the memo header, so on a continuation
                // row it reflects the memo's first row, not this one.
                string taxRate = reader.TaxRate("SalesTaxCodeRefFullName", true);
                CreditMemoLineAdd creditMemoLine = new CreditMemoLineAdd();
                if ((value = reader.Value("ItemRefFullName")) != null)
                    creditMemoLine.ItemRef = new QuickBookEntities.ItemRef(value);
                creditMemoLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                creditMemoLine.Quantity = reader.Value("Quantity");
                creditMemoLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                creditMemoLine.Rate = reader.Amount("Rate", taxRate, creditMemo.IsTaxIncluded, true);
                creditMemoLine.Amount = reader.Amount("Amount", taxRate, creditMemo.IsTaxIncluded, false);
                if ((value = reader.Text("InventorySiteRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    creditMemoLine.InventorySiteRef = new QuickBookEntities.InventorySiteRef(value);
                if ((value = reader.Text("SalesTaxCodeRefFullName", QBLengthConstants.TAXCODE3)) != null)
                    creditMemoLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                creditMemoLine.Other1 = reader.Text("Other1", 29);
                creditMemoLine.Other2 = reader.Text("Other2", 29);
                // Charges are read only for a row that opens a memo. Later rows with the same
                // number leave this null, and nothing is stored for them.
                string[] charges = isNewCreditMemo ? reader.Charges() : null;
                #endregion

                // isQuit abandons the whole import after the row's fields have been read. isCancel
                // drops only this row; if the row opened a memo, its header is discarded too, and
                // a later row with the same number starts that memo afresh.
                if (reader.isQuit)
                    return null;
                if (reader.isCancel)
                    continue;
                // A line is attached only if at least one of its ten fields was set, so a row
                // carrying only header columns adds no empty line.
                if (creditMemoLine.ItemRef != null || creditMemoLine.Desc != null || creditMemoLine.Quantity != null || creditMemoLine.UnitOfMeasure != null || creditMemoLine.Rate != null || creditMemoLine.Amount != null || creditMemoLine.InventorySiteRef != null || creditMemoLine.SalesTaxCodeRef != null || creditMemoLine.Other1 != null || creditMemoLine.Other2 != null)
                    creditMemo.CreditMemoLineAdd.Add(creditMemoLine);
                // The memo joins the collection only after its first row is accepted, which lets
                // FindCreditMemoEntry match it for later rows. Adding memo and charges together
                // keeps both lists index-aligned.
                if (isNewCreditMemo)
                {
                    creditMemoCollection.Add(creditMemo);
                    chargesOfEntries.Add(charges);
                }
            }
            // Charge lines are added after all rows so that they follow every item line of their
            // memo instead of appearing between them.
            for (int i = 0; i < creditMemoCollection.Count; i++)
                reader.AddChargeLines(creditMemoCollection[i].CreditMemoLineAdd, chargesOfEntries[i]);

            // The second pass uses SetRow rather than ReadRow, and it visits every row of the
            // table, including rows skipped or cancelled in the first pass.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddCustomer("CustomerRefFullName");
                // The raw Description and Rate cells are passed to AddItem through Value, not
                // through the Text and Amount readers used for the line.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // logDirectory is assigned only on this success path. Every early null return leaves
            // the caller's value unchanged.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return creditMemoCollection;
        }

        #endregion
    }
}
