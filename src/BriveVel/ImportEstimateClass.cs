/*
 * Turns the rows of a DataTable into QuickBooks estimate entries, grouping rows that share an
 * estimate reference number into one estimate with several lines. A lazily created shared instance
 * exposes the work. ImportEstimateData drives one ImportRowReader through three passes: rows into
 * estimates, then charge lines appended per estimate, then customers and items added per row.
 * isQuit is reset at the start of each import and set when the reader reports a quit, so after a
 * null result a caller can read it to tell a quit from the other null returns.
 */
namespace BriveVel
{
    public partial class ImportEstimateClass
    {
        /// <summary>
        /// Backs GetInstance; it stays null until the first call and is then reused by every later
        /// call.
        /// </summary>
        private static ImportEstimateClass m_ImportEstimateClass;

        public bool isIgnoreAll;
        /// <summary>
        /// False at the start of each ImportEstimateData call, and set to true only when the reader
        /// reports a quit, at which point the method returns null.
        /// </summary>
        public bool isQuit;

        public ImportEstimateClass()
        {

        }

        /// <summary>
        /// The first call creates the instance and every later call returns that same object, so
        /// isQuit and isIgnoreAll are shared by all callers.
        /// </summary>
        public static ImportEstimateClass GetInstance()
        {
            if (m_ImportEstimateClass == null)
            {
                m_ImportEstimateClass = new ImportEstimateClass();
            }

            return m_ImportEstimateClass;
        }

        #region Import Estimate Data

        /// <summary>
        /// Builds one estimate per distinct EstimateRefNumber from the mapped rows: the first row of a
        /// number sets the header and each row adds its item line. Freight, Insurance and Discount add,
        /// after those, a line of the item the default settings name for each. A second pass adds to the
        /// company file the customers and items the rows name and it lacks. Returns null when the import is
        /// cancelled, the user answers No to a prompt (isQuit), or there are no default settings;
        /// logDirectory is set to the cleared log folder.
        /// </summary>
        public EstimateQBEntryCollection ImportEstimateData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            EstimateQBEntryCollection estimateCollection = new EstimateQBEntryCollection();
            isQuit = false;
            // Checked before any row is read, so missing settings end the import with null while
            // isQuit stays false.
            if (ImportRowReader.IsSettingsMissing(defaultSettings))
                return null;
            ImportRowReader reader = new ImportRowReader("QuickBooks", QBFileName, defaultSettings);
            // Kept parallel to estimateCollection: entry i holds the charges read from the first
            // row of estimate i, so the two lists must always be appended together and in the same
            // order.
            System.Collections.Generic.List<string[]> chargesOfEntries = new System.Collections.Generic.List<string[]>();
            // One-based position passed to ReadRow with the total row count; it advances even for
            // rows that ReadRow rejects.
            int rowcounter = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                if (!reader.ReadRow(dr, rowcounter++, dt.Rows.Count))
                    continue;
                EstimateQBEntry estimate = null;
                // Without this column the lookup never runs, so every row becomes its own
                // estimate. With it, rows numbered A, A, B yield two estimates, and the first one
                // has two lines.
                if (dt.Columns.Contains("EstimateRefNumber"))
                    estimate = estimateCollection.FindEstimateEntry(dr["EstimateRefNumber"].ToString());
                bool isNewEstimate = estimate == null;
                string value;
                if (isNewEstimate)
                {
                    estimate = new EstimateQBEntry();
                    if ((value = reader.Text("CustomerRefFullName", 1000)) != null)
                        estimate.CustomerRef = new QuickBookEntities.CustomerRef(value);
                    if ((value = reader.Text("ClassRefFullName", 1000)) != null)
                        estimate.ClassRef = new QuickBookEntities.ClassRef(value);
                    if ((value = reader.Text("TemplateRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        estimate.TemplateRef = new QuickBookEntities.TemplateRef(value);
                    estimate.TxnDate = reader.Date("TxnDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    estimate.RefNumber = reader.Text("EstimateRefNumber", QBLengthConstants.MAXLENGTH_21);
                    QuickBookEntities.BillAddress billAddress = reader.Address<QuickBookEntities.BillAddress>("Bill");
                    if (billAddress != null)
                        estimate.BillAddress.Add(billAddress);
                    QuickBookEntities.ShipAddress shipAddress = reader.Address<QuickBookEntities.ShipAddress>("Ship");
                    if (shipAddress != null)
                        estimate.ShipAddress.Add(shipAddress);
                    estimate.Phone = reader.Text("Phone", 21);
                    estimate.Fax = reader.Text("Fax", 21);
                    estimate.Email = reader.Text("Email", 1023);
                    estimate.IsActive = reader.Flag("IsActive");
                    estimate.PONumber = reader.Text("PONumber", 25);
                    if ((value = reader.Text("TermsRefFullName", QBLengthConstants.TERMSFULLNAME100)) != null)
                        estimate.TermsRef = new QuickBookEntities.TermsRef(value);
                    estimate.DueDate = reader.Date("DueDate", "yyyy-MM-dd", "dd/MM/yyyy");
                    if ((value = reader.Text("SalesRepRefFullName", 5)) != null)
                        estimate.SalesRepRef = new QuickBookEntities.SalesRepRef(value);
                    estimate.FOB = reader.Text("FOB", 13);
                    if ((value = reader.Text("ItemSalesTaxRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                        estimate.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, value);
                    estimate.Memo = reader.Text("Memo", QBLengthConstants.MAXLENGTH_4000);
                    if ((value = reader.Text("CustomerMsgRefFullName", 101)) != null)
                        estimate.CustomerMsgRef = new QuickBookEntities.CustomerMsgRef { FullName = value };
                    estimate.IsToBeEmailed = reader.Flag("IsToBeEmailed");
                    estimate.IsTaxIncluded = reader.Flag("IsTaxIncluded");
                    if ((value = reader.Text("CustomerSalesTaxCodeFullName", QBLengthConstants.TAXCODE3)) != null)
                        estimate.CustomerSalesTaxCodeRef = new QuickBookEntities.CustomerSalesTaxCodeRef { FullName = value };
                    estimate.ExchangeRate = reader.ExchangeRate("ExchangeRate");
                }

                #region Estimate line
                // Read before Rate and Amount, which use it together with the header's
                // IsTaxIncluded; on a continuation row, that flag comes from the estimate's first
                // row.
                string taxRate = reader.TaxRate("SalesTaxCodeFullName", true);
                EstimateLineAdd estimateLine = new EstimateLineAdd();
                // Read with Value, so unlike the other names here no length bound is passed.
                if ((value = reader.Value("ItemRefFullName")) != null)
                    estimateLine.ItemRef = new QuickBookEntities.ItemRef(value);
                estimateLine.Desc = reader.Text("Description", QBLengthConstants.MAXLENGTH_4000);
                estimateLine.Quantity = reader.Value("Quantity");
                estimateLine.UnitOfMeasure = reader.Text("EstimateUnitOfMeasure", QBLengthConstants.MAXLENGTH_31);
                estimateLine.Rate = reader.Amount("Rate", taxRate, estimate.IsTaxIncluded, true);
                if ((value = reader.Text("EstLineClassRefFullName", 1000)) != null)
                    estimateLine.ClassRef = new QuickBookEntities.ClassRef(value);
                estimateLine.Amount = reader.Amount("Amount", taxRate, estimate.IsTaxIncluded, false);
                if ((value = reader.Text("InventorySiteRefFullName", QBLengthConstants.MAXLENGTH_31)) != null)
                    estimateLine.InventorySiteRef = new QuickBookEntities.InventorySiteRef(value);
                if ((value = reader.Text("SalesTaxCodeFullName", QBLengthConstants.TAXCODE3)) != null)
                    estimateLine.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(value);
                estimateLine.MarkupRate = reader.Number("MarkupRate");
                estimateLine.MarkupRatePercent = reader.Number("MarkupRatePercent");
                // Charges come only from the first row of each estimate, and continuation rows
                // keep null here.
                string[] charges = isNewEstimate ? reader.Charges() : null;
                #endregion

                // Checked only after every field of the row has been read; a quit discards
                // everything built so far, including estimates that are already complete.
                if (reader.isQuit)
                {
                    isQuit = true;
                    return null;
                }
                // A cancelled row is dropped whole. If it was the first row of a number, the
                // estimate is never added, so a later row with that same number starts it again as
                // new.
                if (reader.isCancel)
                    continue;
                // A line is kept only when at least one of its fields was read, so a header-only
                // row still adds a new estimate, just without a line from that row.
                if (estimateLine.ItemRef != null || estimateLine.Desc != null || estimateLine.Quantity != null || estimateLine.UnitOfMeasure != null || estimateLine.Rate != null || estimateLine.ClassRef != null || estimateLine.Amount != null || estimateLine.InventorySiteRef != null || estimateLine.SalesTaxCodeRef != null || estimateLine.MarkupRate != null || estimateLine.MarkupRatePercent != null)
                    estimate.EstimateLineAdd.Add(estimateLine);
                if (isNewEstimate)
                {
                    estimateCollection.Add(estimate);
                    chargesOfEntries.Add(charges);
                }
            }
            // Runs after all rows so that each estimate's charge lines follow its item lines;
            // index i pairs an estimate with its charges because both lists grew together.
            for (int i = 0; i < estimateCollection.Count; i++)
                reader.AddChargeLines(estimateCollection[i].EstimateLineAdd, chargesOfEntries[i]);

            // Revisits every row of the table, including rows that ReadRow skipped or isCancel
            // dropped in the first pass; SetRow points the reader at each row before the Add
            // calls.
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (reader.IsCancelled)
                    return null;
                reader.SetRow(dr);
                reader.AddCustomer("CustomerRefFullName");
                // Description and Rate are passed as raw column values for use when the item is
                // added.
                reader.AddItem("ItemRefFullName", reader.Value("Description"), reader.Value("Rate"));
            }
            // Reached only when no cancel or quit occurred; on any null return, logDirectory keeps
            // the value the caller passed in.
            logDirectory = ImportRowReader.ClearRequestLogs();
            return estimateCollection;
        }

        #endregion
    }
}
