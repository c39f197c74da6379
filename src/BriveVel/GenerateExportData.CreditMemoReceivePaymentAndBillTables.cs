/*
 * Flattens three transaction collections (credit memos, received payments and bills) into
 * DataTables for export. Each Create method declares its column names, then walks every record's
 * per-line arrays by index. For each line whose line ID is non-null it adds one row, repeating the
 * record's header fields in every row through FillCreditMemoHeader or FillBillHeader. Group lines
 * are tied to their parent group through GroupLineGroupIndex. A record with no non-null lines adds
 * no row, and the table name is set only after all rows are in.
 */
using System.Data;

namespace BriveVel
{
    public partial class GenerateExportData
    {
        /// <summary>
        /// Builds the export table for credit memos, one row per item line and per group line.
        /// </summary>
        public DataTable CreateCreditMemoDataTable(Streams.QBCreditMemoListCollection QbCreditMemoListColl)
        {
            // The table is built fresh on each call and returned to the caller, so each call gives
            // an independent table.
            DataTable creditMemoTable = new DataTable();
            // Every name in this list must match, spelling included, the keys used by the row
            // assignments below and in FillCreditMemoHeader, because the DataRow indexer throws
            // for an unknown column.
            string[] columns =
            {
                "TxnID", "CustomerRefFullName", "ClassRefFullName", "ARAccountRefFullName", "TemplateRefFullName",
                "TxnDate", "RefNumber", "Addr1", "Addr2", "City", "State", "PostalCode", "Country",
                "ShipAddr1", "ShipAddr2", "ShipCity", "ShipState", "ShipPostalCode", "ShipCountry",
                "IsPending", "PONumber", "TermsFullName", "DueDate", "SalesRepFullName", "FOB", "shipDate",
                "ShipMethodFullName", "ItemSalesTaxFullName", "SalesTaxPercentage", "TotalAmount", "CreditRemaining",
                "CurrencyFullName", "ExchangeRate", "CreditRemainingInHomeCurrency", "Memo", "CustomerMsgFullName",
                "IsToBePrinted", "IsToBeEmailed", "IsTaxIncluded", "CustomerSalesTaxcodeFullName", "LinkedTxnID",
                "ItemRefFullName", "Desc", "Quantity", "UOM", "Rate", "Amount", "InventorySiteRefFullName",
                "ServiceDate", "SalesTaxCodeFullName", "GroupItemFullName", "GroupLineItemFullName", "GroupLineDesc",
                "GroupLineQuantity", "GroupLineUOM", "GroupLineRate", "GroupLineAmount", "GroupLineServiceDate",
                "GroupLineSalesTaxCodeFullName"
            };
            // Columns.Add(string) creates string-typed columns with a DBNull default, so numeric
            // and boolean values assigned later are stored as their string form.
            foreach (string column in columns)
                creditMemoTable.Columns.Add(column);

            // Rows come out grouped per credit memo: first all its item lines in array order, then
            // its group lines ordered by group.
            foreach (Streams.CreditMemoList creditMemo in QbCreditMemoListColl)
            {
                // TxnLineID sets the line count, so every per-line array read below
                // (ItemRefFullName, Desc, Quantity and the rest) must be at least as long, or
                // indexing throws.
                for (int lineIndex = 0; lineIndex < creditMemo.TxnLineID.Length; lineIndex++)
                {
                    // A null line ID marks an empty slot, and the whole line is skipped, even if
                    // other arrays hold values at that index.
                    if (creditMemo.TxnLineID[lineIndex] == null)
                        continue;

                    // Columns left unset keep DBNull, so an item-line row has DBNull in all
                    // GroupLine columns. Within the item columns, a missing value becomes an empty
                    // string instead.
                    DataRow lineRow = creditMemoTable.NewRow();
                    // The header is copied into every row, so a memo with three item lines repeats
                    // its TxnID, customer and totals three times.
                    FillCreditMemoHeader(lineRow, creditMemo);
                    lineRow["ItemRefFullName"] = creditMemo.ItemRefFullName[lineIndex] ?? string.Empty;
                    lineRow["Desc"] = creditMemo.Desc[lineIndex] ?? string.Empty;
                    // The cast to object is needed because the conditional operator must have one
                    // type for both the numeric value and string.Empty. A null Quantity exports as
                    // an empty string.
                    lineRow["Quantity"] = creditMemo.Quantity[lineIndex].HasValue ? (object)creditMemo.Quantity[lineIndex].Value : string.Empty;
                    lineRow["UOM"] = creditMemo.UOM[lineIndex] ?? string.Empty;
                    lineRow["Rate"] = creditMemo.Rate[lineIndex].HasValue ? (object)creditMemo.Rate[lineIndex].Value : string.Empty;
                    lineRow["Amount"] = creditMemo.Amount[lineIndex].HasValue ? (object)creditMemo.Amount[lineIndex].Value : string.Empty;
                    lineRow["InventorySiteRefFullName"] = creditMemo.InventorySiteRefFullName[lineIndex] ?? string.Empty;
                    lineRow["ServiceDate"] = creditMemo.ServiceDate[lineIndex] ?? string.Empty;
                    lineRow["SalesTaxCodeFullName"] = creditMemo.SalesTaxCodeRefFullName[lineIndex] ?? string.Empty;
                    creditMemoTable.Rows.Add(lineRow);
                }

                // Each non-null group slot gets its lines by scanning all group lines. This costs
                // groups × group lines per memo, and a group with no matching lines adds no row.
                for (int groupIndex = 0; groupIndex < creditMemo.GroupTxnLineID.Length; groupIndex++)
                {
                    if (creditMemo.GroupTxnLineID[groupIndex] == null)
                        continue;

                    for (int groupLineIndex = 0; groupLineIndex < creditMemo.GroupLineTxnLineID.Length; groupLineIndex++)
                    {
                        // A group line is emitted only under the group whose index it names. A
                        // line pointing at a null group, or at an index outside GroupTxnLineID, is
                        // never exported.
                        if (creditMemo.GroupLineTxnLineID[groupLineIndex] == null || creditMemo.GroupLineGroupIndex[groupLineIndex] != groupIndex)
                            continue;

                        DataRow groupRow = creditMemoTable.NewRow();
                        FillCreditMemoHeader(groupRow, creditMemo);
                        // The group's name is indexed by groupIndex but the line fields by
                        // groupLineIndex, so each row pairs the parent group name with one of its
                        // lines.
                        groupRow["GroupItemFullName"] = creditMemo.GroupItemRefFullName[groupIndex] ?? string.Empty;
                        groupRow["GroupLineItemFullName"] = creditMemo.GroupLineItemRefFullName[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineDesc"] = creditMemo.GroupLineDesc[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineQuantity"] = creditMemo.GroupLineQuantity[groupLineIndex].HasValue ? (object)creditMemo.GroupLineQuantity[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineUOM"] = creditMemo.GroupLineUOM[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineRate"] = creditMemo.GroupLineRate[groupLineIndex].HasValue ? (object)creditMemo.GroupLineRate[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineAmount"] = creditMemo.GroupLineAmount[groupLineIndex].HasValue ? (object)creditMemo.GroupLineAmount[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineServiceDate"] = creditMemo.GroupLineServiceDate[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineSalesTaxCodeFullName"] = creditMemo.GroupLineSalesTaxCodeRefFullName[groupLineIndex] ?? string.Empty;
                        creditMemoTable.Rows.Add(groupRow);
                    }
                }
            }
            // Downstream code may tell tables apart by this name, so it must stay distinct from
            // the other two tables.
            creditMemoTable.TableName = "CreditMemo";
            return creditMemoTable;
        }

        /// <summary>
        /// Copies the credit memo header fields into an export row.
        /// </summary>
        private static void FillCreditMemoHeader(DataRow row, Streams.CreditMemoList creditMemo)
        {
            // Values are assigned as they are, with no empty-string substitution, unlike the
            // per-line fields in the callers. Any conversion to the column's string type is left
            // to DataRow.
            row["TxnID"] = creditMemo.TxnID;
            row["CustomerRefFullName"] = creditMemo.CustomerRefFullName;
            row["ClassRefFullName"] = creditMemo.ClassRefFullName;
            row["ARAccountRefFullName"] = creditMemo.ARAccountRefFullName;
            row["TemplateRefFullName"] = creditMemo.TemplateRefFullName;
            row["TxnDate"] = creditMemo.TxnDate;
            row["RefNumber"] = creditMemo.RefNumber;
            row["Addr1"] = creditMemo.Addr1;
            row["Addr2"] = creditMemo.Addr2;
            row["City"] = creditMemo.City;
            row["State"] = creditMemo.State;
            row["PostalCode"] = creditMemo.PostalCode;
            row["Country"] = creditMemo.Country;
            row["ShipAddr1"] = creditMemo.ShipAddr1;
            row["ShipAddr2"] = creditMemo.ShipAddr2;
            row["ShipCity"] = creditMemo.ShipCity;
            row["ShipState"] = creditMemo.ShipState;
            row["ShipPostalCode"] = creditMemo.ShipPostalCode;
            row["ShipCountry"] = creditMemo.ShipCountry;
            row["IsPending"] = creditMemo.IsPending;
            row["PONumber"] = creditMemo.PONumber;
            row["TermsFullName"] = creditMemo.TermsRefFullName;
            row["DueDate"] = creditMemo.DueDate;
            row["SalesRepFullName"] = creditMemo.SalesRepRefFullName;
            row["FOB"] = creditMemo.FOB;
            // The key keeps the lower-case spelling used in the column list in
            // CreateCreditMemoDataTable.
            row["shipDate"] = creditMemo.ShipDate;
            row["ShipMethodFullName"] = creditMemo.ShipMethodRefFullName;
            row["ItemSalesTaxFullName"] = creditMemo.ItemSalesTaxRefFullName;
            row["SalesTaxPercentage"] = creditMemo.SalesTaxPercentage;
            row["TotalAmount"] = creditMemo.TotalAmount;
            row["CreditRemaining"] = creditMemo.CreditRemaining;
            row["CurrencyFullName"] = creditMemo.CurrencyRefFullName;
            row["ExchangeRate"] = creditMemo.ExchangeRate;
            row["CreditRemainingInHomeCurrency"] = creditMemo.CreditRemainingInHomeCurrency;
            row["Memo"] = creditMemo.Memo;
            row["CustomerMsgFullName"] = creditMemo.CustomerMsgRefFullName;
            row["IsToBePrinted"] = creditMemo.IsToBePrinted;
            row["IsToBeEmailed"] = creditMemo.IsToBeEmailed;
            row["IsTaxIncluded"] = creditMemo.IsTaxIncluded;
            row["CustomerSalesTaxcodeFullName"] = creditMemo.CustomerSalesTaxCodeRefFullName;
            // LinkedTxnID is a single header value here, so every line row of a memo carries the
            // same link.
            row["LinkedTxnID"] = creditMemo.LinkedTxnID;
        }

        /// <summary>
        /// Builds the export table for received payments, one row per applied transaction.
        /// </summary>
        public DataTable CreateReceivePaymentsDataTable(Streams.QBReceivedPaymentsListCollection QbReceivedPaymentsListColl)
        {
            // This table has no line-item columns; each row is one payment paired with one
            // transaction it was applied to.
            DataTable paymentsTable = new DataTable();
            string[] columns =
            {
                "TxnID", "CustomerRefFullName", "ARAccountRefFullName", "TxnDate", "RefNumber", "TotalAmount",
                "CurrencyFullName", "ExchangeRate", "TotalAmountInHomeCurrency", "PaymentMethodRefFullName", "Memo",
                "DepositToAccountRefFullName", "UnusedPayment", "UnusedCredits", "AppliedToTxnRetTxnID",
                "AppliedToTxnRetRefNumber", "AppliedToTxnRetAmount", "AppliedToTxnDiscountAmount",
                "AppliedToTxnDiscountAccountFullName"
            };
            foreach (string column in columns)
                paymentsTable.Columns.Add(column);

            // A payment with an empty ATRTxnID array, or only null entries, contributes no row, so
            // it does not appear in the export at all.
            foreach (Streams.ReceivedPaymentsList payment in QbReceivedPaymentsListColl)
            {
                // ATRTxnID sets the count, so ATRRefNumber, ATRAmount, ATRDiscountAmount and
                // ATRDiscountAmountName must be at least as long.
                for (int appliedIndex = 0; appliedIndex < payment.ATRTxnID.Length; appliedIndex++)
                {
                    if (payment.ATRTxnID[appliedIndex] == null)
                        continue;

                    // Payment-level fields such as TotalAmount and UnusedPayment repeat in every
                    // applied row. Summing TotalAmount over the rows counts a payment once per
                    // applied transaction.
                    DataRow paymentRow = paymentsTable.NewRow();
                    paymentRow["TxnID"] = payment.TxnID;
                    paymentRow["CustomerRefFullName"] = payment.CustomerRefFullName;
                    paymentRow["ARAccountRefFullName"] = payment.ARAccountRefFullName;
                    paymentRow["TxnDate"] = payment.TxnDate;
                    paymentRow["RefNumber"] = payment.RefNumber;
                    paymentRow["TotalAmount"] = payment.TotalAmount;
                    paymentRow["CurrencyFullName"] = payment.CurrencyRefFullName;
                    paymentRow["ExchangeRate"] = payment.ExchangeRate;
                    paymentRow["TotalAmountInHomeCurrency"] = payment.TotalAmountInHomeCurrency;
                    paymentRow["PaymentMethodRefFullName"] = payment.PaymentMethodRefFullName;
                    paymentRow["Memo"] = payment.Memo;
                    paymentRow["DepositToAccountRefFullName"] = payment.DepositToAccountRefFullName;
                    paymentRow["UnusedPayment"] = payment.UnusedPayment;
                    paymentRow["UnusedCredits"] = payment.UnusedCredits;
                    paymentRow["AppliedToTxnRetTxnID"] = payment.ATRTxnID[appliedIndex] ?? string.Empty;
                    paymentRow["AppliedToTxnRetRefNumber"] = payment.ATRRefNumber[appliedIndex] ?? string.Empty;
                    // Example: an applied amount of 150 stored as a nullable value is boxed and
                    // written, while a null amount becomes an empty string.
                    paymentRow["AppliedToTxnRetAmount"] = payment.ATRAmount[appliedIndex].HasValue ? (object)payment.ATRAmount[appliedIndex].Value : string.Empty;
                    paymentRow["AppliedToTxnDiscountAmount"] = payment.ATRDiscountAmount[appliedIndex].HasValue ? (object)payment.ATRDiscountAmount[appliedIndex].Value : string.Empty;
                    paymentRow["AppliedToTxnDiscountAccountFullName"] = payment.ATRDiscountAmountName[appliedIndex] ?? string.Empty;
                    paymentsTable.Rows.Add(paymentRow);
                }
            }
            // The table name contains a space, unlike the other two table names.
            paymentsTable.TableName = "Receive Payments";
            return paymentsTable;
        }

        /// <summary>
        /// Builds the export table for bills, one row per expense line, item line and group line.
        /// </summary>
        public DataTable CreateBillDataTable(Streams.QBBillListCollection QbBillListcoll)
        {
            // Bill rows come in three kinds sharing one column set: expense lines, item lines and
            // group lines. Each kind fills only its own columns and leaves the others DBNull.
            DataTable billTable = new DataTable();
            string[] columns =
            {
                "TxnID", "VendorFullName", "APAccountFullName", "TxnDate", "DueDate", "AmountDue", "CurrencyFullName",
                "ExchangeRate", "AmountDueInHomeCurrency", "RefNumber", "TermsFullName", "Memo", "IsTaxIncluded",
                "SalesTaxCodeFullName", "IsPaid", "LinkedTxnID", "OpenAmount", "ExpAccountFullName", "ExpAmount",
                "ExpMemo", "ExpCustomerFullName", "ExpClassFullName", "ExpSalesTaxFullName", "ExpBillableStatus",
                "ItemFullName", "Desc", "Quantity", "UOM", "Cost", "ItemAmount", "ItemCustomerFullName",
                "ItemClassFullName", "ItemSalesTaxFullName", "ItemBillableStatus", "ItemGroupFullName",
                "GroupLineItemFullName", "GroupLineDesc", "GroupLineQuantity", "GroupLineUOM", "GroupLineCost",
                "GroupLineAmount", "GroupLineCustomerFullName", "GroupLineClassFullName", "GroupLineSalesTaxFullName",
                "GroupLineBillableStatus"
            };
            // As with the other tables, these are string columns whose default is DBNull.
            foreach (string column in columns)
                billTable.Columns.Add(column);

            // For each bill, rows are added in a fixed order: all expense lines, then all item
            // lines, then group lines by group.
            foreach (Streams.BillList bill in QbBillListcoll)
            {
                // Expense lines are counted by TxnLineID, while item lines use ItemTxnLineID. The
                // Exp arrays must be at least as long as TxnLineID.
                for (int expenseIndex = 0; expenseIndex < bill.TxnLineID.Length; expenseIndex++)
                {
                    if (bill.TxnLineID[expenseIndex] == null)
                        continue;

                    DataRow expenseRow = billTable.NewRow();
                    FillBillHeader(expenseRow, bill);
                    // The expense account comes from AccountRefFullName at the same index, and a
                    // null account becomes an empty string.
                    expenseRow["ExpAccountFullName"] = bill.AccountRefFullName[expenseIndex] ?? string.Empty;
                    expenseRow["ExpAmount"] = bill.ExpAmount[expenseIndex].HasValue ? (object)bill.ExpAmount[expenseIndex].Value : string.Empty;
                    expenseRow["ExpMemo"] = bill.ExpMemo[expenseIndex] ?? string.Empty;
                    expenseRow["ExpCustomerFullName"] = bill.ExpCustomerRefFullName[expenseIndex] ?? string.Empty;
                    expenseRow["ExpClassFullName"] = bill.ExpclassRefFullName[expenseIndex] ?? string.Empty;
                    expenseRow["ExpSalesTaxFullName"] = bill.ExpSalesTaxFullName[expenseIndex] ?? string.Empty;
                    expenseRow["ExpBillableStatus"] = bill.ExpBillableStatus[expenseIndex] ?? string.Empty;
                    billTable.Rows.Add(expenseRow);
                }

                // Item lines are indexed on their own, so item index 0 and expense index 0 are
                // unrelated lines of the same bill.
                for (int itemIndex = 0; itemIndex < bill.ItemTxnLineID.Length; itemIndex++)
                {
                    if (bill.ItemTxnLineID[itemIndex] == null)
                        continue;

                    DataRow itemRow = billTable.NewRow();
                    FillBillHeader(itemRow, bill);
                    itemRow["ItemFullName"] = bill.ItemRefFullName[itemIndex] ?? string.Empty;
                    itemRow["Desc"] = bill.Desc[itemIndex] ?? string.Empty;
                    itemRow["Quantity"] = bill.Quantity[itemIndex].HasValue ? (object)bill.Quantity[itemIndex].Value : string.Empty;
                    itemRow["UOM"] = bill.UOM[itemIndex] ?? string.Empty;
                    // The unit cost and ItemAmount are copied separately. Nothing here derives one
                    // from the other or from Quantity.
                    itemRow["Cost"] = bill.Cost[itemIndex].HasValue ? (object)bill.Cost[itemIndex].Value : string.Empty;
                    itemRow["ItemAmount"] = bill.ItemAmount[itemIndex].HasValue ? (object)bill.ItemAmount[itemIndex].Value : string.Empty;
                    itemRow["ItemCustomerFullName"] = bill.ItemCustomerRefFullName[itemIndex] ?? string.Empty;
                    itemRow["ItemClassFullName"] = bill.ItemClassRefFullName[itemIndex] ?? string.Empty;
                    itemRow["ItemSalesTaxFullName"] = bill.ItemSalesTaxFullName[itemIndex] ?? string.Empty;
                    itemRow["ItemBillableStatus"] = bill.ItemBillableStatus[itemIndex] ?? string.Empty;
                    billTable.Rows.Add(itemRow);
                }

                // Same grouping rule as for credit memos: a non-null group emits every non-null
                // group line whose GroupLineGroupIndex equals this group's index.
                for (int groupIndex = 0; groupIndex < bill.GroupTxnLineID.Length; groupIndex++)
                {
                    if (bill.GroupTxnLineID[groupIndex] == null)
                        continue;

                    for (int groupLineIndex = 0; groupLineIndex < bill.GroupLineTxnLineID.Length; groupLineIndex++)
                    {
                        // Group lines that point at a skipped null group, or at an index beyond
                        // GroupTxnLineID, produce no row.
                        if (bill.GroupLineTxnLineID[groupLineIndex] == null || bill.GroupLineGroupIndex[groupLineIndex] != groupIndex)
                            continue;

                        DataRow groupRow = billTable.NewRow();
                        FillBillHeader(groupRow, bill);
                        // The group's item name is read at groupIndex. The per-line arrays below
                        // use groupLineIndex and must be at least as long as GroupLineTxnLineID.
                        groupRow["ItemGroupFullName"] = bill.ItemGroupRefFullName[groupIndex] ?? string.Empty;
                        groupRow["GroupLineItemFullName"] = bill.GroupLineItemRefFullName[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineDesc"] = bill.GroupLineDesc[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineQuantity"] = bill.GroupLineQuantity[groupLineIndex].HasValue ? (object)bill.GroupLineQuantity[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineUOM"] = bill.GroupLineUOM[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineCost"] = bill.GroupLineCost[groupLineIndex].HasValue ? (object)bill.GroupLineCost[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineAmount"] = bill.GroupLineAmount[groupLineIndex].HasValue ? (object)bill.GroupLineAmount[groupLineIndex].Value : string.Empty;
                        groupRow["GroupLineCustomerFullName"] = bill.GroupLineCustomerRefFullName[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineClassFullName"] = bill.GroupLineClassRefFullName[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineSalesTaxFullName"] = bill.GroupLineSalesTaxFullName[groupLineIndex] ?? string.Empty;
                        groupRow["GroupLineBillableStatus"] = bill.GroupLineBillableStatus[groupLineIndex] ?? string.Empty;
                        billTable.Rows.Add(groupRow);
                    }
                }
            }
            // Set after all rows are added; the name identifies this table as the bills export.
            billTable.TableName = "Bills";
            return billTable;
        }

        /// <summary>
        /// Copies the bill header fields into an export row.
        /// </summary>
        private static void FillBillHeader(DataRow row, Streams.BillList bill)
        {
            // The header fields are shared by all three kinds of bill row. Changing a key here
            // changes it for expense, item and group rows alike.
            row["TxnID"] = bill.TxnID;
            row["VendorFullName"] = bill.VendorRefFullName;
            row["APAccountFullName"] = bill.APAccountRefFullName;
            row["TxnDate"] = bill.TxnDate;
            row["DueDate"] = bill.DueDate;
            row["AmountDue"] = bill.AmountDue;
            row["CurrencyFullName"] = bill.CurrencyRefFullName;
            row["ExchangeRate"] = bill.ExchangeRate;
            row["AmountDueInHomeCurrency"] = bill.AmountDueInHomecurrency;
            row["RefNumber"] = bill.RefNumber;
            row["TermsFullName"] = bill.TermsRefFullName;
            row["Memo"] = bill.Memo;
            row["IsTaxIncluded"] = bill.IsTaxIncluded;
            row["SalesTaxCodeFullName"] = bill.SalesTaxCodeRefFullName;
            row["IsPaid"] = bill.IsPaid;
            row["LinkedTxnID"] = bill.LinkedTxnID;
            // OpenAmount is copied as stored, with no null-to-empty-string replacement like the
            // one applied to per-line fields.
            row["OpenAmount"] = bill.OpenAmount;
        }
    }
}
