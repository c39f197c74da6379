/*
 * Turns the rows of a mapped DataTable into QuickBooks check entries, grouping rows that share a
 * RefNumber into one check. GetInstance hands out one shared instance that is created on first
 * use. Each import call makes a single ImportRowReader and uses it for both passes over the rows.
 * The reader moves through the rows, returns typed values such as length-capped text, dates,
 * flags, amounts and tax rates, and holds the cancel and quit state that the loops check. After
 * the second pass, which adds the names the rows refer to, the request logs are cleared and their
 * folder is handed back.
 */
using System.Windows.Forms;
using System.Data.OleDb;


namespace BriveVel
{
    public partial class ImportChequeClass
    {
        /// <summary>
        /// Backing field for GetInstance; it stays null until the first call.
        /// </summary>
        static private ImportChequeClass m_ImportChequeClass;


        public bool isIgnoreAll;

        public ImportChequeClass()
        {
          
        }

        /// <summary>
        /// Creates the instance on the first call, so every later call returns that same object.
        /// </summary>
        public static ImportChequeClass GetInstance()
        {
            if (m_ImportChequeClass == null)
            {
                m_ImportChequeClass = new ImportChequeClass();
            }

            return m_ImportChequeClass;
        }
      

        #region Import Cheque Data

        /// <summary>
        /// Builds one check per distinct RefNumber from the mapped rows: the first row of a number
        /// sets the header and each row adds its expense line and item line. A second pass adds
        /// to the company file the payee (as a vendor), customers and items the rows name and it
        /// lacks. Returns null when the import is cancelled, the user answers No to a prompt, or
        /// there are no default settings; logDirectory is set to the cleared log folder.
        /// </summary>
        public CheckModule.CheckEntryCollection ImportChequeData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            CheckModule.CheckEntryCollection checkCollection = new CheckModule.CheckEntryCollection();
            // Missing settings end the import before any row is read, so the caller gets null
            // rather than an empty collection.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            // One reader serves both passes, so its cancelled state and its current row carry over
            // from the first loop into the second.
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                // The counter is incremented inside the argument, so a row that ReadRow rejects
                // still uses up its number. For example, the third of ten rows is passed as 3 and
                // 10 even if row 2 was skipped.
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                CheckModule.CheckEntry check = null;
                // Without a RefNumber column, check stays null, so every row starts its own check.
                // Rows with RefNumber 100, 100 and 101 give two checks, and the first of them
                // holds the lines of two rows.
                if (dt.Columns.Contains("RefNumber"))
                    check = checkCollection.FindCheckEntry(dr["RefNumber"].ToString());
                // Header fields are set only from the first row of a number; later rows with that
                // number add only their lines.
                bool isNewCheck = check == null;
                string value;
                if (isNewCheck)
                {
                    check = new CheckModule.CheckEntry();
                    // A reference object is created only when Text returns a value, so a missing
                    // column leaves the reference null.
                    if ((value = reader.Text("AccountFullName", QBLengthConstants.ACCOUNTFULLNAME1000)) != null)
                        check.AccountRef = new QuickBookEntities.AccountRef(value);
                    if ((value = reader.Text("PayeeEntityFullName", 1000)) != null)
                        check.PayeeEntityRef = new PayeeEntityRef(value);
                    check.RefNumber = reader.Text("RefNumber", QBLengthConstants.MAXLENGTH_21);
                    check.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    check.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    QuickBookEntities.Address address = reader.Address<QuickBookEntities.Address>(string.Empty);
                    if (address != null)
                        check.Address.Add(address);
                    check.Phone = reader.Text("Phone", 21);
                    check.Fax = reader.Text("Fax", 21);
                    check.Email = reader.Text("Email", 1023);
                    check.IsToBePrinted = reader.Flag("IsToBePrinted");
                    check.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    check.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                    // A missing ApplyCheckToTxnAmount becomes an empty string instead of null.
                    if (reader.Has("ApplyCheckToTxnID"))
                        check.ApplyCheckToTxnAdd = new QuickBookEntities.ApplyCheckToTxnAdd(reader.Value("ApplyCheckToTxnID"), reader.Amount("ApplyCheckToTxnAmount", string.Empty, null, false) ?? string.Empty);
                }

                #region Expense line
                // The tax rate is read before the amount so Amount can take it into account
                // together with IsTaxIncluded. For later rows of a check, IsTaxIncluded still
                // comes from the first row.
                string taxRate = reader.TaxRate("ExpenseSalesTaxCodeFullName", false);
                CheckModule.ExpenseLineAdd expenseLine = new CheckModule.ExpenseLineAdd();
                if ((value = reader.Text("ExpenseAccountFullName", QBLengthConstants.ACCOUNTFULLNAME1000)) != null)
                    expenseLine.AccountRef = new QuickBookEntities.AccountRef(value);
                expenseLine.Amount = reader.Amount("ExpenseAmount", taxRate, check.IsTaxIncluded, false);
                expenseLine.Memo = reader.Text("ExpenseMemo", QBLengthConstants.MAXLENGTH_4000);
                if ((value = reader.Text("ExpenseCustomerFullName", 1000)) != null)
                    expenseLine.CustomerRef = new QuickBookEntities.CustomerRef(value);
                if ((value = reader.Text("ExpenseClassFullName", 1000)) != null)
                    expenseLine.ClassRef = new QuickBookEntities.ClassRef(value);
                if ((value = reader.Text("ExpenseSalesTaxCodeFullName", QBLengthConstants.TAXCODE3)) != null)
                    expenseLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                expenseLine.BillableStatus = reader.BillableStatus("ExpenseBillableStatus");
                #endregion

                #region Item line
                // The item line uses its own tax code column, so the rate is read again here.
                taxRate = reader.TaxRate("ItemSalesTaxCodeFullName", false);
                CheckModule.ItemLineAdd itemLine = new CheckModule.ItemLineAdd();
                // ItemFullName is read with Value, not Text, so it gets no length cap.
                if ((value = reader.Value("ItemFullName")) != null)
                    itemLine.ItemRef = new QuickBookEntities.ItemRef(value);
                itemLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                itemLine.Quantity = reader.Value("Quantity");
                itemLine.UnitOfMeasure = reader.Text("UnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                itemLine.Cost = reader.Amount("Cost", taxRate, check.IsTaxIncluded, true);
                itemLine.Amount = reader.Amount("ItemAmount", taxRate, check.IsTaxIncluded, false);
                if ((value = reader.Text("ItemCustomerFullName", 1000)) != null)
                    itemLine.CustomerRef = new QuickBookEntities.CustomerRef(value);
                if ((value = reader.Text("ItemClassFullName", 1000)) != null)
                    itemLine.ClassRef = new QuickBookEntities.ClassRef(value);
                if ((value = reader.Text("ItemSalesTaxCodeFullName", QBLengthConstants.TAXCODE3)) != null)
                    itemLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                itemLine.BillableStatus = reader.BillableStatus("ItemBillableStatus");
                if ((value = reader.Text("OverrideItemAccountFullName", 1000)) != null)
                    itemLine.OverrideItemAccountRef = new QuickBookEntities.OverrideItemAccountRef(value);
                #endregion

                // Quit is checked only after the row's fields are read, and it throws away every
                // check built so far.
                if (reader.isQuit)
                    return null;
                // A cancelled row adds no lines, and a check started on that row never reaches the
                // collection because the Add below is skipped.
                if (reader.isCancel)
                    continue;
                // A line is kept only if at least one of its fields is set, so a row with only
                // header columns adds no empty expense line.
                if (expenseLine.AccountRef != null || expenseLine.Amount != null || expenseLine.Memo != null || expenseLine.CustomerRef != null || expenseLine.ClassRef != null || expenseLine.SalesTaxCodeRef != null || expenseLine.BillableStatus != null)
                    check.ExpenseLineAdd.Add(expenseLine);
                if (itemLine.ItemRef != null || itemLine.Desc != null || itemLine.Quantity != null || itemLine.UnitOfMeasure != null || itemLine.Cost != null || itemLine.Amount != null || itemLine.CustomerRef != null || itemLine.ClassRef != null || itemLine.SalesTaxCodeRef != null || itemLine.BillableStatus != null || itemLine.OverrideItemAccountRef != null)
                    check.ItemLineAdd.Add(itemLine);
                // The check is added once, after its first row's lines, and later rows change it
                // in place.
                if (isNewCheck)
                    checkCollection.Add(check);
            }

            // The second pass uses SetRow instead of ReadRow, so it visits every row, including
            // rows the first pass rejected or cancelled.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddVendor("PayeeEntityFullName");
                reader.AddCustomer("ExpenseCustomerFullName");
                reader.AddCustomer("ItemCustomerFullName");
                // Description and Cost are passed as raw values, without the length cap or tax
                // adjustment used for the lines.
                reader.AddItem("ItemFullName", reader.Value("Description"), reader.Value("Cost"));
            }
            // Clearing the logs is reached only if neither pass was cancelled; otherwise
            // logDirectory keeps the value the caller passed in.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return checkCollection;
        }

        #endregion
    }
}
