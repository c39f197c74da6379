/*
 * Turns a bill query response into BillList records and appends them to this collection. The
 * method asks QBCommonUtilities for bills limited by an entity filter and parses the returned text
 * as XML. For each bill element it walks the children once, copying header fields into single
 * properties and line fields into parallel arrays, each filled through a per-bill counter.
 * Expense, item and group lines each have their own arrays, and item lines nested in a group go to
 * the GroupLine arrays, tagged with their group's index. Before each bill it reads the loader
 * worker of the open TransactionImporter form, and a pending cancellation ends the call with null.
 */
namespace Streams
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using BriveVel;
    using System.ComponentModel;
    using System.Globalization;
    #endregion

    /// <summary>
    /// This class contains the properties and methods for Bill List
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {

        # region Member Variables


        # endregion

        # region Public Methods

        ///<summary>
        ///This Method  is used to get the Bill details
        ///</summary>
        public Collection<BillList> PopulateBillListEntityFilter(string QBFileName, string entityFilter)
        {
            string tryToGetOutput = string.Empty;

            // The request name, company file name and entity filter go to the shared helper, and
            // the text it returns is treated as the whole XML response. When that text is empty,
            // all parsing is skipped and the method returns this collection with nothing added.
            tryToGetOutput = QBCommonUtilities.GetListFromQuickBookEntityFilter(Convert.ToString(QBBillList.BillQueryRq), QBFileName, entityFilter);

            // This is declared outside the loop but gets a new BillList at the start of each bill,
            // so no field or array carries over from one bill to the next.
            BillList billListType;
            // The importer form is looked up by its name in the application's open-forms list. Its
            // loader worker is the only source of cancellation this method reads.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method reports no progress to
            // it and makes no other calls on it.
            BackgroundWorker worker = objTransactionImporter.backgroundWorkerQBItemLoader;

            #region Getting Bill Data from QuickBook
            // The comparison is against string.Empty, so only an exactly empty response skips
            // parsing. Any other text, even white space, goes on to LoadXml.
            if (tryToGetOutput != string.Empty)
            {
                XmlDocument xmldoc = new XmlDocument();
                string country = string.Empty;
                // The region is read once per call, not once per bill, so every date in this
                // response uses the same day and month order. RegionInfo.CurrentRegion follows the
                // machine's regional settings, and its English name is compared below as an exact
                // string.
                country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

                // LoadXml throws on text that is not well-formed XML. Nothing here catches that,
                // so the exception reaches the caller before any bill is added.
                xmldoc.LoadXml(tryToGetOutput);
                // The raw response text is kept in XmlFileData before any bill is parsed, so it is
                // already stored even if a later conversion throws.
                XmlFileData = tryToGetOutput;

                // GetElementsByTagName matches elements with this name at any depth, in document
                // order, so each match becomes one BillList and the bills are added in the order
                // they appear in the response.
                XmlNodeList itemInventoryNodeList = xmldoc.GetElementsByTagName(Convert.ToString(QBBillList.BillRet));
                foreach (XmlNode itemInventoryNodes in itemInventoryNodeList)
                {
                    // Cancellation is checked only once per bill, before that bill's arrays are
                    // built. A bill whose parsing has begun is always finished and added before
                    // the next check.
                    if (!worker.CancellationPending)
                    {
                        // The four counters restart at zero for each bill. They give the next
                        // free slot in the expense, item, group and group-line arrays, and each one
                        // advances only when a line element of its own kind is read.
                        int billExpLine = 0;
                        int billItemLine = 0;
                        int billItemGroupLine = 0;
                        int groupItemLine = 0;
                        // Nested item lines of all groups share the GroupLine arrays, so those are
                        // sized to hold every one of them.
                        int groupItemLineSize = Math.Max(itemInventoryNodes.ChildNodes.Count, itemInventoryNodes.SelectNodes(Convert.ToString(QBBillList.ItemGroupLineRet) + "/" + Convert.ToString(QBBillList.ItemLineRet)).Count);

                        // A fresh record for each bill means that header fields missing from this
                        // bill stay at their defaults instead of keeping the previous bill's
                        // values.
                        billListType = new BillList();
                        #region Bill Expense Line

                        // A child of the bill can be at most one line element, so the child count
                        // is an upper bound on the number of expense lines and billExpLine stays
                        // within these arrays. Example: a bill with 12 children, 3 of them expense
                        // lines, gets 12-slot arrays, and only slots 0 to 2 are filled.
                        billListType.TxnLineID = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.AccountRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpAmount = new decimal?[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpBillableStatus = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpclassRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpCustomerRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpMemo = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ExpSalesTaxFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        #endregion

                        #region Bill Item Line

                        // These item-line and group arrays use the same child-count sizing as
                        // the expense arrays, and the GroupLine arrays use the size above, so unused
                        // trailing slots are null for strings and null for the nullable decimals.
                        billListType.ItemTxnLineID = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.Desc = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.Cost = new decimal?[itemInventoryNodes.ChildNodes.Count];
                        billListType.GroupLineAmount = new decimal?[groupItemLineSize];
                        billListType.GroupLineBillableStatus = new string[groupItemLineSize];
                        billListType.GroupLineClassRefFullName = new string[groupItemLineSize];
                        billListType.GroupLineCost = new decimal?[groupItemLineSize];
                        billListType.GroupLineCustomerRefFullName = new string[groupItemLineSize];
                        billListType.GroupLineDesc = new string[groupItemLineSize];
                        billListType.GroupLineItemRefFullName = new string[groupItemLineSize];
                        billListType.GroupLineQuantity = new decimal?[groupItemLineSize];
                        billListType.GroupLineSalesTaxFullName = new string[groupItemLineSize];
                        billListType.GroupLineTxnLineID = new string[groupItemLineSize];
                        // Each filled slot holds the index of the group that the nested line came
                        // from, counted from zero within this bill.
                        billListType.GroupLineGroupIndex = new int?[groupItemLineSize];
                        billListType.GroupLineUOM = new string[groupItemLineSize];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by group, not by
                        // nested line, so the child count is enough for them, since each group
                        // line is one child.
                        billListType.GroupTxnLineID = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemAmount = new decimal?[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemBillableStatus = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemClassRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemCustomerRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemGroupRefFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.ItemSalesTaxFullName = new string[itemInventoryNodes.ChildNodes.Count];
                        billListType.Quantity = new decimal?[itemInventoryNodes.ChildNodes.Count];
                        billListType.UOM = new string[itemInventoryNodes.ChildNodes.Count];
                        #endregion

                        // Children are read in document order, and each one is tested against
                        // every known name with separate if statements. A child whose name matches
                        // none of them is ignored. When a header element appears more than once,
                        // the later one overwrites the earlier value.
                        foreach (XmlNode itemNodes in itemInventoryNodes.ChildNodes)
                        {
                            #region Field Looping
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.TxnID)))
                            {
                                // The transaction ID is stored exactly as received, without the
                                // 36-character cut applied to line IDs below.
                                billListType.TxnID = itemNodes.InnerText;
                            }
                            // Only the FullName child of the vendor reference is kept. If it is
                            // missing, VendorRefFullName stays at its default.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.VendorRef)))
                            {
                                foreach (XmlNode vendorRefNodes in itemNodes.ChildNodes)
                                {
                                    if (vendorRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                    {
                                        billListType.VendorRefFullName = vendorRefNodes.InnerText;
                                    }
                                }
                            }
                            // Like the vendor, the accounts-payable reference contributes only its
                            // FullName text.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.APAccountRef)))
                            {
                                foreach (XmlNode apaccountRefNodes in itemNodes.ChildNodes)
                                {
                                    if (apaccountRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                    {
                                        billListType.APAccountRefFullName = apaccountRefNodes.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. On any failure
                            // the catch keeps the element's raw text, so TxnDate ends up either as
                            // a reformatted date or as the text as received.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.TxnDate)))
                            {
                                try
                                {
                                    // A time part in the parsed value is dropped by both output
                                    // formats below, which write only day, month and year.
                                    DateTime BillTxnDate = Convert.ToDateTime(itemNodes.InnerText);
                                    // The region is matched by its English name, so only an exact
                                    // "United States" gets month-first output. Every other region
                                    // gets day-first output. For example, 7 March 2015 becomes
                                    // 03/07/2015 or 07/03/2015. The "/" in the format is replaced
                                    // by the current culture's date separator.
                                    if (country == "United States")
                                    {
                                        billListType.TxnDate = BillTxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billListType.TxnDate = BillTxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    billListType.TxnDate = itemNodes.InnerText;
                                }
                            }
                            // DueDate goes through the same parsing, region test and fallback as
                            // TxnDate, and uses the region value read once at the start.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.DueDate)))
                            {
                                try
                                {
                                    DateTime BillDueDate = Convert.ToDateTime(itemNodes.InnerText);
                                    if (country == "United States")
                                    {
                                        billListType.DueDate = BillDueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billListType.DueDate = BillDueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When the due date cannot be parsed, the element's text is
                                    // stored unchanged, so callers can see either format in this
                                    // field.
                                    billListType.DueDate = itemNodes.InnerText;
                                }
                            }
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.AmountDue)))
                            {
                                // Convert.ToDecimal uses the invariant culture and is not guarded
                                // here, so non-numeric text throws out of the whole method and
                                // loses the bills already read in this call.
                                billListType.AmountDue = Convert.ToDecimal(itemNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The currency reference contributes only its FullName text. Bills
                            // without a CurrencyRef element leave CurrencyRefFullName at its
                            // default.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.CurrencyRef)))
                            {
                                foreach (XmlNode currencyRefNodes in itemNodes.ChildNodes)
                                {
                                    if (currencyRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                    {
                                        billListType.CurrencyRefFullName = currencyRefNodes.InnerText;
                                    }
                                }
                            }
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.ExchangeRate)))
                            {
                                // The exchange rate is parsed with the same unguarded
                                // conversion as the amounts.
                                billListType.ExchangeRate = Convert.ToDecimal(itemNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The home-currency amount uses the same unguarded invariant-culture
                            // conversion as AmountDue, so a value such as 1234.50 parses, but text
                            // with a comma as the decimal mark does not.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.AmountDueInHomeCurrency)))
                            {
                                billListType.AmountDueInHomecurrency = Convert.ToDecimal(itemNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The reference number is copied as text, with no trimming or length
                            // check.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.RefNumber)))
                            {
                                billListType.RefNumber = itemNodes.InnerText;
                            }
                            // The name that the FullName child is compared against is taken from
                            // QBInvoicesList here, while every other reference uses QBBillList.
                            // The matched child's text becomes TermsRefFullName.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.TermsRef)))
                            {
                                foreach (XmlNode termsRefNodes in itemNodes.ChildNodes)
                                {
                                    if (termsRefNodes.Name.Equals(Convert.ToString(QBInvoicesList.FullName)))
                                    {
                                        billListType.TermsRefFullName = termsRefNodes.InnerText;
                                    }
                                }
                            }
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.Memo)))
                            {
                                billListType.Memo = itemNodes.InnerText;
                            }
                            // The flag is kept as the element's text, not converted to a bool, so
                            // IsTaxIncluded holds whatever text the response gives.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.IsTaxIncluded)))
                            {
                                billListType.IsTaxIncluded = itemNodes.InnerText;
                            }
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                            {
                                foreach (XmlNode saleTaxCodeRefNodes in itemNodes.ChildNodes)
                                {
                                    if (saleTaxCodeRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                    {
                                        billListType.SalesTaxCodeRefFullName = saleTaxCodeRefNodes.InnerText;
                                    }
                                }
                            }
                            // IsPaid is also stored as text, just as the response gives it.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.IsPaid)))
                            {
                                billListType.IsPaid = itemNodes.InnerText;
                            }
                            // Each LinkedTxn element overwrites LinkedTxnID, so when a bill has
                            // several linked transactions, only the TxnID of the last one in
                            // document order is kept.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.LinkedTxn)))
                            {
                                foreach (XmlNode linkedTxnNodes in itemNodes.ChildNodes)
                                {
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.TxnID)))
                                    {
                                        billListType.LinkedTxnID = linkedTxnNodes.InnerText;
                                    }
                                }
                            }
                            // The open amount uses the same unguarded invariant-culture conversion
                            // as the other amounts.
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.OpenAmount)))
                            {
                                billListType.OpenAmount =Convert.ToDecimal( itemNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Bill Expense Line
                            if (itemNodes.Name.Equals(Convert.ToString(QBBillList.ExpenseLineRet)))
                            {
                                // Every field of one expense line is written to slot billExpLine
                                // of its array. A field the line lacks leaves that slot null, and
                                // a field that repeats within the line overwrites its slot.
                                foreach (XmlNode linkedTxnNodes in itemNodes.ChildNodes)
                                {
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                    {
                                        // A line ID longer than 36 characters keeps only its first
                                        // 36, and those are trimmed of white space at either end.
                                        // A shorter or equal ID is stored exactly as received,
                                        // without trimming. Example: a 40-character ID keeps
                                        // characters 0 to 35.
                                        if (linkedTxnNodes.InnerText.Length > 36)
                                        {
                                            billListType.TxnLineID[billExpLine] = linkedTxnNodes.InnerText.Remove(36, linkedTxnNodes.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billListType.TxnLineID[billExpLine] = linkedTxnNodes.InnerText;
                                        }
                                    }
                                    // The account, customer, class and sales-tax references below
                                    // each take only their FullName child. A reference without
                                    // FullName leaves its slot null.
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.AccountRef)))
                                    {
                                        foreach (XmlNode accountRefNodes in linkedTxnNodes.ChildNodes)
                                        {
                                            if (accountRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                            {
                                                billListType.AccountRefFullName[billExpLine] = accountRefNodes.InnerText;
                                            }
                                        }
                                    }
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                    {
                                        // An expense amount that is not invariant-culture numeric
                                        // text throws out of the method, like the header amounts.
                                        billListType.ExpAmount[billExpLine] = Convert.ToDecimal(linkedTxnNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.Memo)))
                                    {
                                        billListType.ExpMemo[billExpLine] = linkedTxnNodes.InnerText;
                                    }
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                    {
                                        foreach (XmlNode customerRefNodes in linkedTxnNodes.ChildNodes)
                                        {
                                            if (customerRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                            {
                                                billListType.ExpCustomerRefFullName[billExpLine] = customerRefNodes.InnerText;
                                            }
                                        }
                                    }
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                    {
                                        foreach (XmlNode classRefNodes in linkedTxnNodes.ChildNodes)
                                        {
                                            if (classRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                            {
                                                billListType.ExpclassRefFullName[billExpLine] = classRefNodes.InnerText;
                                            }
                                        }
                                    }
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                    {
                                        foreach (XmlNode salesTaxCodeRef in linkedTxnNodes.ChildNodes)
                                        {
                                            if (salesTaxCodeRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                            {
                                                billListType.ExpSalesTaxFullName[billExpLine] = salesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    // The billable status is stored as text in the same slot as
                                    // the rest of this expense line's fields.
                                    if (linkedTxnNodes.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                    {
                                        billListType.ExpBillableStatus[billExpLine] = linkedTxnNodes.InnerText;
                                    }
                                }
                                // The counter advances after the line's children have been read,
                                // even when none of them was recognised, so an empty expense line
                                // still takes one slot and keeps later lines aligned.
                                billExpLine++;
                            }
                            {
                                // Bill Item Line
                                if (itemNodes.Name.Equals(Convert.ToString(QBBillList.ItemLineRet)))
                                {
                                    // Item lines follow the same pattern as expense lines, but
                                    // fill the item arrays at slot billItemLine, which advances
                                    // independently of the expense counter.
                                    foreach (XmlNode linkedtxnNodes in itemNodes.ChildNodes)
                                    {
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                        {
                                            // This uses the same 36-character cut and trim as
                                            // expense line IDs. IDs of 36 characters or fewer are
                                            // kept untrimmed.
                                            if (linkedtxnNodes.InnerText.Length > 36)
                                            {
                                                billListType.ItemTxnLineID[billItemLine] = linkedtxnNodes.InnerText.Remove(36, linkedtxnNodes.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                billListType.ItemTxnLineID[billItemLine] = linkedtxnNodes.InnerText;
                                            }
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.ItemRef)))
                                        {
                                            foreach (XmlNode itemRefNodes in linkedtxnNodes.ChildNodes)
                                            {
                                                if (itemRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                {
                                                    billListType.ItemRefFullName[billItemLine] = itemRefNodes.InnerText;
                                                }
                                            }
                                        }
                                        // The description is copied as text into the item's slot,
                                        // so a missing Desc element leaves that slot null.
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.Desc)))
                                        {
                                            billListType.Desc[billItemLine] = linkedtxnNodes.InnerText;
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.Quantity)))
                                        {

                                            // Quantity, Cost and Amount below all use the
                                            // unguarded invariant-culture conversion, so a bad
                                            // value in any item line ends the whole call.
                                            billListType.Quantity[billItemLine] = Convert.ToDecimal(linkedtxnNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        // The unit of measure is stored as text and is not checked
                                        // against the quantity.
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.UnitOfMeasure)))
                                        {
                                            billListType.UOM[billItemLine] = linkedtxnNodes.InnerText;
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.Cost)))
                                        {
                                            billListType.Cost[billItemLine] = Convert.ToDecimal(linkedtxnNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                        {
                                            billListType.ItemAmount[billItemLine] = Convert.ToDecimal(linkedtxnNodes.InnerText, CultureInfo.InvariantCulture);

                                        }
                                        // The customer, class and sales-tax references of an item
                                        // line each keep only their FullName text, in the slot for
                                        // this line.
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                        {
                                            foreach (XmlNode customerRefNodes in linkedtxnNodes.ChildNodes)
                                            {
                                                if (customerRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                {
                                                    billListType.ItemCustomerRefFullName[billItemLine] = customerRefNodes.InnerText;
                                                }
                                            }
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                        {
                                            foreach (XmlNode customerRefNodes in linkedtxnNodes.ChildNodes)
                                            {
                                                if (customerRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                {
                                                    billListType.ItemClassRefFullName[billItemLine] = customerRefNodes.InnerText;
                                                }
                                            }
                                        }
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                        {
                                            foreach (XmlNode customerRefNodes in linkedtxnNodes.ChildNodes)
                                            {
                                                if (customerRefNodes.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                {
                                                    billListType.ItemSalesTaxFullName[billItemLine] = customerRefNodes.InnerText;
                                                }
                                            }
                                        }
                                        // The billable status is stored as text in this item's
                                        // slot.
                                        if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                        {
                                            billListType.ItemBillableStatus[billItemLine] = linkedtxnNodes.InnerText;
                                        }

                                    }
                                    // This advances once per item line, whether or not its
                                    // children were recognised, so the Desc, Quantity and Amount
                                    // values of one line always share an index.
                                    billItemLine++;
                                }
                                {
                                    // Bill Group Line 
                                    if (itemNodes.Name.Equals(Convert.ToString(QBBillList.ItemGroupLineRet)))
                                    {
                                        // The nested line counter is kept per bill, so the nested
                                        // item lines of each group follow the lines of earlier
                                        // groups on the same bill in the GroupLine arrays.
                                        foreach (XmlNode linkedtxnNodes in itemNodes.ChildNodes)
                                        {

                                            // A group line's own ID goes into GroupTxnLineID at
                                            // the group index, with the same 36-character cut and
                                            // trim as other line IDs.
                                            if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                            {
                                                if (linkedtxnNodes.InnerText.Length > 36)
                                                {
                                                    billListType.GroupTxnLineID[billItemGroupLine] = linkedtxnNodes.InnerText.Remove(36, linkedtxnNodes.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    billListType.GroupTxnLineID[billItemGroupLine] = linkedtxnNodes.InnerText;
                                                }

                                            }
                                            // The group reference's FullName is stored at the same
                                            // group index as the group's line ID.
                                            if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.ItemGroupRef)))
                                            {
                                                foreach (XmlNode itemGroupRef in linkedtxnNodes.ChildNodes)
                                                {
                                                    if (itemGroupRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                    {
                                                        billListType.ItemGroupRefFullName[billItemGroupLine] = itemGroupRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Each ItemLineRet directly inside the group takes the
                                            // next GroupLine slot. These are exactly the nodes
                                            // counted by the relative path used to size the
                                            // GroupLine arrays, so groupItemLine stays within
                                            // them.
                                            if (linkedtxnNodes.Name.Equals(Convert.ToString(QBBillList.ItemLineRet)))
                                            {
                                                foreach (XmlNode linkedTxnLines in linkedtxnNodes.ChildNodes)
                                                {
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                                    {
                                                        // Nested line IDs get the same 36-character cut and
                                                        // trim as top-level ones.
                                                        if (linkedTxnLines.InnerText.Length > 36)
                                                        {
                                                            billListType.GroupLineTxnLineID[groupItemLine] = linkedTxnLines.InnerText.Remove(36, linkedTxnLines.InnerText.Length - 36).Trim();
                                                        }
                                                        else
                                                        {
                                                            billListType.GroupLineTxnLineID[groupItemLine] = linkedTxnLines.InnerText;
                                                        }
                                                    }
                                                    // The nested line's item, customer, class and
                                                    // sales-tax references keep only their FullName
                                                    // text, in this nested line's slot.
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.ItemRef)))
                                                    {
                                                        foreach (XmlNode itemRef in linkedTxnLines.ChildNodes)
                                                        {
                                                            if (itemRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                            {
                                                                billListType.GroupLineItemRefFullName[groupItemLine] = itemRef.InnerText;
                                                            }
                                                        }
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.Desc)))
                                                    {
                                                        billListType.GroupLineDesc[groupItemLine] = linkedTxnLines.InnerText;
                                                    }
                                                    // Nested quantities, costs and amounts use the same
                                                    // unguarded invariant-culture conversion as
                                                    // top-level item lines.
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.Quantity)))
                                                    {
                                                        billListType.GroupLineQuantity[groupItemLine] = Convert.ToDecimal(linkedTxnLines.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.UnitOfMeasure)))
                                                    {
                                                        billListType.GroupLineUOM[groupItemLine] = linkedTxnLines.InnerText;
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.Cost)))
                                                    {
                                                        billListType.GroupLineCost[groupItemLine] = Convert.ToDecimal(linkedTxnLines.InnerText, CultureInfo.InvariantCulture);

                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                                    {
                                                        billListType.GroupLineAmount[groupItemLine] = Convert.ToDecimal(linkedTxnLines.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                                    {
                                                        foreach (XmlNode customerRef in linkedTxnLines.ChildNodes)
                                                        {
                                                            if (customerRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                            {
                                                                billListType.GroupLineCustomerRefFullName[groupItemLine] = customerRef.InnerText;
                                                            }
                                                        }
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                                    {
                                                        foreach (XmlNode customerRef in linkedTxnLines.ChildNodes)
                                                        {
                                                            if (customerRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                            {
                                                                billListType.GroupLineClassRefFullName[groupItemLine] = customerRef.InnerText;
                                                            }
                                                        }
                                                    }
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                                    {
                                                        foreach (XmlNode customerRef in linkedTxnLines.ChildNodes)
                                                        {
                                                            if (customerRef.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                            {
                                                                billListType.GroupLineSalesTaxFullName[groupItemLine] = customerRef.InnerText;
                                                            }
                                                        }
                                                    }
                                                    // The billable status is stored as text in this
                                                    // nested line's slot.
                                                    if (linkedTxnLines.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                                    {
                                                        billListType.GroupLineBillableStatus[groupItemLine] = linkedTxnLines.InnerText;
                                                    }

                                                }
                                                // This links the nested line to its group. Example:
                                                // if group A has two nested lines and group B has
                                                // one, GroupLine slots 0 and 1 get index 0, slot 2
                                                // gets index 1, and GroupTxnLineID holds A's ID at 0
                                                // and B's at 1.
                                                billListType.GroupLineGroupIndex[groupItemLine] = billItemGroupLine;
                                                // This advances once per nested line and is not
                                                // reset between groups, which keeps the GroupLine
                                                // slots unique across the bill.
                                                groupItemLine++;
                                            }

                                        }
                                        // This advances once per group line. GroupTxnLineID and
                                        // ItemGroupRefFullName are indexed by group, while the
                                        // GroupLine arrays are indexed by the nested line across
                                        // the bill.
                                        billItemGroupLine++;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region Filling Data
                        // The bill is appended through the Collection base only after all its
                        // children have been read, so a bill whose conversion throws is never
                        // added.
                        base.Add(billListType);

                        #endregion
                    }
                    else
                    {
                        // Returning null gives the caller no collection, but bills added earlier
                        // in this call stay in this instance, and the XML document is not cleared
                        // on this path.
                        return null;
                    }
                }
                // RemoveAll clears the parsed nodes once every bill has been read. This is reached
                // only when no cancellation was seen.
                xmldoc.RemoveAll();
            }
            #endregion
            // The same collection instance is returned, not a copy. Nothing here clears it first,
            // so calling the method again on the same instance appends the new bills after the
            // earlier ones.
            return this;


        }
        #endregion
    }
}
