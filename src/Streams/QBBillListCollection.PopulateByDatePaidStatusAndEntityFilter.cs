/*
 * Turns a bill query response from the company file named by QBFileName into BillList objects and
 * appends them to this collection. PopulateBillList gets the response as XML text from
 * QBCommonUtilities, filtered by date range, paid status and entity filter, and loads it into one
 * XmlDocument. For each BillRet element it reads the header values, then fills parallel per-line
 * arrays for expense lines, direct item lines, item group lines and the item lines nested in those
 * groups. Counters that restart for each bill index these arrays. Before each bill it checks the
 * importer form's background worker, and it returns null as soon as cancellation is pending.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using TransactionImporter;

#endregion

namespace Streams
{
    public partial class QBBillListCollection : System.Collections.ObjectModel.Collection<BillList>
    {
        #region Fields
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the collection
        /// </summary>
        /// <param name="QBFileName">QBFileName </param>
        /// <param name="FromDate">FromDate</param>
        /// <param name="ToDate">ToDate</param>
        /// <param name="PaidStatus">PaidStatus </param>
        /// <returns>PopulateList</returns>
        public System.Collections.ObjectModel.Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus, string entityFilter, bool flag)
        {
            string XMlList = string.Empty;
            // Sends a request named BillQueryRq for the company file in QBFileName, limited by
            // FromDate, ToDate, PaidStatus and entityFilter, and gets the whole response back as
            // one XML string. An empty string is the only result the check below treats as having
            // nothing to parse.
            XMlList = QBCommonUtilities.GetListFromQuickBookDatePaid("BillQueryRq", QBFileName, FromDate, ToDate, PaidStatus, entityFilter);
            BillList billlist;
            // Looks up the open form named TransactionImporter in Application.OpenForms and casts
            // it, so this method can use the same background worker that form runs. That form has
            // to be open while this method runs.
            TransactionImporter.TransactionImporter f1 = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from the worker. No progress is reported here, and
            // the flag is checked once per bill in the loop below.
            BackgroundWorker worker = f1.backgroundWorkerQBItemLoader;
            // One document holds the whole response for the length of the call and is emptied once
            // every bill is read.
            XmlDocument xmldoc = new XmlDocument();
            // The region name is kept as a plain string and compared by exact text further down.
            string CurrentCulture = string.Empty;
            // The region's English name decides the date layout used for TxnDate and DueDate
            // below. This is read once per call, not per bill.
            CurrentCulture = RegionInfo.CurrentRegion.EnglishName;

            // An empty response skips all parsing. The collection then comes back unchanged, with
            // no bills added and XmlFileData left as it was.
            if (XMlList != string.Empty)
            {
                // LoadXml throws XmlException on malformed text. Nothing here catches it, so the
                // exception reaches the caller before any bill is added.
                xmldoc.LoadXml(XMlList);
                // Stores the raw response text on the collection before any bill is parsed, so the
                // text is kept even when parsing later stops or is cancelled.
                this.XmlFileData = XMlList;
                // GetElementsByTagName matches BillRet elements at any depth, in document order.
                // Bills are therefore added in the same order the response lists them.
                XmlNodeList BillRetNodeList = xmldoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                foreach (XmlNode BillRetNode in BillRetNodeList)
                {
                    // Cancellation is checked before a bill starts, not while it is read. A bill
                    // that is already being parsed always finishes and is added first.
                    if (!worker.CancellationPending)
                    {
                        // exp, item and group are slot indexes for ExpenseLineRet, direct
                        // ItemLineRet and ItemGroupLineRet elements of the current bill. They
                        // restart at zero for every bill, so slot 0 always holds the bill's first
                        // line of that kind.
                        int exp = 0;
                        int item = 0;
                        int group = 0;
                        // lineitem counts item lines nested inside groups. It does not restart
                        // between groups of the same bill, so the nested lines of every group
                        // share one run of GroupLine* slots.
                        int lineitem = 0;
                        // A new BillList for each bill, so no header or line value carries over
                        // from the bill before it.
                        billlist = new BillList();
                        // Every per-line array is sized to at least the number of child elements of
                        // this bill, and the GroupLine* arrays also fit every item line nested in
                        // the bill's groups. A bill can never have more lines of
                        // one kind than it has child elements, so exp, item and group stay in
                        // range. Slots past the last line read stay null.
                        int groupLineCount = Math.Max(BillRetNode.ChildNodes.Count, BillRetNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // Example: a bill with 12 child elements and only 2 expense lines still
                        // gets 12-slot arrays. Slots 0 and 1 are filled, and slots 2 to 11 stay
                        // null, so readers must allow for trailing nulls.
                        billlist.TxnLineID = new String[BillRetNode.ChildNodes.Count];
                        billlist.AccountRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ExpAmount = new Nullable<decimal>[BillRetNode.ChildNodes.Count];
                        billlist.ExpBillableStatus = new String[BillRetNode.ChildNodes.Count];
                        billlist.ExpclassRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ExpCustomerRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ExpMemo = new String[BillRetNode.ChildNodes.Count];
                        billlist.ExpSalesTaxFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemTxnLineID = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.Desc = new String[BillRetNode.ChildNodes.Count];
                        billlist.Cost = new Nullable<decimal>[BillRetNode.ChildNodes.Count];
                        // Example: a bill with 8 child elements and two groups holding 6 and 5
                        // item lines has 11 nested lines. That makes groupLineCount Max(8, 11) =
                        // 11, and every GroupLine* array gets 11 slots.
                        billlist.GroupLineAmount = new Nullable<decimal>[groupLineCount];
                        billlist.GroupLineBillableStatus = new String[groupLineCount];
                        billlist.GroupLineClassRefFullName = new String[groupLineCount];
                        billlist.GroupLineCost = new Nullable<decimal>[groupLineCount];
                        billlist.GroupLineCustomerRefFullName = new String[groupLineCount];
                        billlist.GroupLineDesc = new String[groupLineCount];
                        billlist.GroupLineItemRefFullName = new String[groupLineCount];
                        billlist.GroupLineQuantity = new Nullable<decimal>[groupLineCount];
                        billlist.GroupLineSalesTaxFullName = new String[groupLineCount];
                        billlist.GroupLineTxnLineID = new String[groupLineCount];
                        billlist.GroupLineGroupIndex = new int?[groupLineCount];
                        billlist.GroupLineUOM = new String[groupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by group, one slot
                        // per group element, so the child count is enough for them and
                        // groupLineCount is not needed.
                        billlist.GroupTxnLineID = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemAmount = new Nullable<decimal>[BillRetNode.ChildNodes.Count];
                        billlist.ItemBillableStatus = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemClassRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemCustomerRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemGroupRefFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.ItemSalesTaxFullName = new String[BillRetNode.ChildNodes.Count];
                        billlist.Quantity = new Nullable<decimal>[BillRetNode.ChildNodes.Count];
                        // Each direct child is tested against every name below in turn. When a
                        // header name repeats within one bill, the later element overwrites the
                        // earlier value, so the last one wins. Line elements instead each take a
                        // new slot.
                        foreach (XmlNode BillRetChildNode in BillRetNode.ChildNodes)
                        {
                            if (BillRetChildNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // TxnID is copied as text, with no length cut, unlike the line IDs
                                // below.
                                billlist.TxnID = BillRetChildNode.InnerText;
                            }
                            // Only the FullName child of the reference is read, and any other
                            // child is passed over. APAccountRef, CurrencyRef and SalesTaxCodeRef
                            // below work the same way.
                            if (BillRetChildNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode VendorRefChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (VendorRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        billlist.VendorRefFullName = VendorRefChileNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode AccountRefChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (AccountRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        billlist.APAccountRefFullName = AccountRefChileNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses the text with the current culture. A
                            // parsed date is rewritten in the region's layout, while text it
                            // cannot parse goes to the catch and is stored as received, so TxnDate
                            // may hold either form.
                            if (BillRetChildNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime TxnDate = Convert.ToDateTime(BillRetChildNode.InnerText);
                                    // Month first is used only when the region's English name is
                                    // exactly United States. Every other region, including other
                                    // English-speaking ones, gets day first, and both layouts drop
                                    // the time part.
                                    if (CurrentCulture == "United States")
                                        billlist.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    else
                                        billlist.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The catch takes any exception, not only a format error, and
                                    // falls back to the element's raw text.
                                    billlist.TxnDate = BillRetChildNode.InnerText;
                                }
                            }
                            // DueDate follows the same parse, layout choice and raw-text fallback
                            // as TxnDate.
                            if (BillRetChildNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDate = Convert.ToDateTime(BillRetChildNode.InnerText);
                                    if (CurrentCulture == "United States")
                                        billlist.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    else
                                        billlist.DueDate = DueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    billlist.DueDate = BillRetChildNode.InnerText;
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and throws on text it
                                // cannot read. No try block surrounds it, so one bad amount stops
                                // the whole load.
                                billlist.AmountDue = Convert.ToDecimal(BillRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (CurrencyRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        billlist.CurrencyRefFullName = CurrencyRefChileNode.InnerText;
                                    }
                                }
                            }
                            // Parsed with the invariant culture like AmountDue. The text 1234.56
                            // becomes 1234.56 whatever the machine's culture is, and a failed
                            // parse ends the load.
                            if (BillRetChildNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                billlist.ExchangeRate = Convert.ToDecimal(BillRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Same invariant-culture parse with no fallback. A bill without this
                            // element keeps whatever value BillList starts with.
                            if (BillRetChildNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                billlist.AmountDueInHomecurrency = Convert.ToDecimal(BillRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber is copied as text, so leading zeros and any letters are
                            // kept.
                            if (BillRetChildNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                billlist.RefNumber = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (TermsRefChileNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        billlist.TermsRefFullName = TermsRefChileNode.InnerText;
                                    }
                                }
                            }
                            // The header Memo is read only from direct children of the bill. Memo
                            // elements inside expense lines go to ExpMemo instead, because the
                            // line branches read their own children.
                            if (BillRetChildNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                billlist.Memo = BillRetChildNode.InnerText;
                            }
                            // Kept as the element's text, not converted to a bool, so callers
                            // compare strings.
                            if (BillRetChildNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                billlist.IsTaxIncluded = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxCodeRefChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (SalesTaxCodeRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        billlist.SalesTaxCodeRefFullName = SalesTaxCodeRefChileNode.InnerText;
                                    }
                                }
                            }
                            // IsPaid is also kept as raw text, whatever the PaidStatus filter sent
                            // with the query.
                            if (BillRetChildNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                billlist.IsPaid = BillRetChildNode.InnerText;
                            }
                            // Only the TxnID child of a LinkedTxn is kept, and LinkedTxnID holds a
                            // single value. With several LinkedTxn elements, only the last one's
                            // TxnID remains.
                            if (BillRetChildNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (LinkedTxnChileNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        billlist.LinkedTxnID = LinkedTxnChileNode.InnerText;
                                    }
                                }
                            }
                            // OpenAmount parses like AmountDue, with the invariant culture and no
                            // fallback.
                            if (BillRetChildNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                billlist.OpenAmount = Convert.ToDecimal(BillRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Each ExpenseLineRet fills slot exp of TxnLineID, AccountRefFullName
                            // and the Exp* arrays. A field the line lacks leaves its slot null.
                            if (BillRetChildNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode ExpenseLineRetChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36,
                                        // then trimmed. Example: a 40-character ID keeps
                                        // characters 0 to 35, and if character 35 is a space the
                                        // stored value is 35 long. IDs of 36 characters or fewer
                                        // are stored as they are, untrimmed.
                                        if (ExpenseLineRetChileNode.InnerText.Length > 36)
                                        {
                                            billlist.TxnLineID[exp] = ExpenseLineRetChileNode.InnerText.Remove(36, (ExpenseLineRetChileNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            billlist.TxnLineID[exp] = ExpenseLineRetChileNode.InnerText;
                                        }
                                    }
                                    // AccountRef reads only FullName into AccountRefFullName at
                                    // the same slot as this line's TxnLineID, so the two stay
                                    // paired by index.
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRefChileNode in ExpenseLineRetChileNode.ChildNodes)
                                        {
                                            if (AccountRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.AccountRefFullName[exp] = AccountRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Expense amounts parse with the invariant culture and no
                                        // fallback, like the header amounts.
                                        billlist.ExpAmount[exp] = Convert.ToDecimal(ExpenseLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        billlist.ExpMemo[exp] = ExpenseLineRetChileNode.InnerText;
                                    }
                                    // CustomerRef, ClassRef and SalesTaxCodeRef each store only
                                    // their FullName child, at slot exp.
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefChileNode in ExpenseLineRetChileNode.ChildNodes)
                                        {
                                            if (CustomerRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ExpCustomerRefFullName[exp] = CustomerRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefChileNode in ExpenseLineRetChileNode.ChildNodes)
                                        {
                                            if (ClassRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ExpclassRefFullName[exp] = ClassRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefChileNode in ExpenseLineRetChileNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ExpSalesTaxFullName[exp] = SalesTaxCodeRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetChileNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        billlist.ExpBillableStatus[exp] = ExpenseLineRetChileNode.InnerText;
                                    }
                                }
                                // exp moves on once per expense line, even when the line had no
                                // known fields, so slot n always belongs to the nth expense line.
                                // Two expense lines fill slots 0 and 1 and leave exp at 2.
                                exp++;
                            }
                            // Only item lines directly under the bill land here. Item lines inside
                            // an ItemGroupLineRet are read by the group branch below and never
                            // move item.
                            if (BillRetChildNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemLineRetChileNode in BillRetChildNode.ChildNodes)
                                {
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut and trim as the expense TxnLineID.
                                        if (ItemLineRetChileNode.InnerText.Length > 36)
                                        {
                                            billlist.ItemTxnLineID[item] = ItemLineRetChileNode.InnerText.Remove(36, (ItemLineRetChileNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            billlist.ItemTxnLineID[item] = ItemLineRetChileNode.InnerText;
                                        }
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefChileNode in ItemLineRetChileNode.ChildNodes)
                                        {
                                            if (ItemRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ItemRefFullName[item] = ItemRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        billlist.Desc[item] = ItemLineRetChileNode.InnerText;
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are parsed separately with the
                                        // invariant culture. Nothing here multiplies them or
                                        // checks one against another.
                                        billlist.Quantity[item] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        billlist.UOM[item] = ItemLineRetChileNode.InnerText;
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        billlist.Cost[item] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        billlist.ItemAmount[item] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The reference children store only their FullName, at slot
                                    // item, matching the pattern used for expense lines.
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefChileNode in ItemLineRetChileNode.ChildNodes)
                                        {
                                            if (CustomerRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ItemCustomerRefFullName[item] = CustomerRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefChileNode in ItemLineRetChileNode.ChildNodes)
                                        {
                                            if (ClassRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ItemClassRefFullName[item] = ClassRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefChileNode in ItemLineRetChileNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ItemSalesTaxFullName[item] = SalesTaxCodeRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetChileNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        billlist.ItemBillableStatus[item] = ItemLineRetChileNode.InnerText;
                                    }
                                }
                                // item moves on once per direct item line, keeping slot n for the
                                // nth such line even when some of its fields are missing.
                                item++;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // The group-line index carries on across every ItemGroupLineRet
                                // of the bill. Each item line inside the group goes to the next
                                // GroupLine* slot.
                                foreach (XmlNode ItemGroupLineRetChileNode in BillRetChildNode.ChildNodes)
                                {
                                    // The group's own TxnLineID gets the same 36-character cut and
                                    // is stored at slot group, not at lineitem.
                                    if (ItemGroupLineRetChileNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupLineRetChileNode.InnerText.Length > 36)
                                        {
                                            billlist.GroupTxnLineID[group] = ItemGroupLineRetChileNode.InnerText.Remove(36, (ItemGroupLineRetChileNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            billlist.GroupTxnLineID[group] = ItemGroupLineRetChileNode.InnerText;
                                        }
                                    }
                                    // ItemGroupRefFullName is indexed by group, so it lines up
                                    // with GroupTxnLineID for the same group.
                                    if (ItemGroupLineRetChileNode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefChileNode in ItemGroupLineRetChileNode.ChildNodes)
                                        {
                                            if (ItemGroupRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                billlist.ItemGroupRefFullName[group] = ItemGroupRefChileNode.InnerText;
                                            }
                                        }
                                    }
                                    // A nested item line fills slot lineitem of every GroupLine*
                                    // array. Because lineitem runs across groups, the second
                                    // group's lines start where the first group's ended.
                                    if (ItemGroupLineRetChileNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode ItemLineRetChileNode in ItemGroupLineRetChileNode.ChildNodes)
                                        {
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut and trim as for direct item
                                                // lines.
                                                if (ItemLineRetChileNode.InnerText.Length > 36)
                                                {
                                                    billlist.GroupLineTxnLineID[lineitem] = ItemLineRetChileNode.InnerText.Remove(36, (ItemLineRetChileNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    billlist.GroupLineTxnLineID[lineitem] = ItemLineRetChileNode.InnerText;
                                                }
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefChileNode in ItemLineRetChileNode.ChildNodes)
                                                {
                                                    if (ItemRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        billlist.GroupLineItemRefFullName[lineitem] = ItemRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                billlist.GroupLineDesc[lineitem] = ItemLineRetChileNode.InnerText;
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Nested Quantity, Cost and Amount parse with the
                                                // invariant culture and no fallback, like the direct
                                                // item lines.
                                                billlist.GroupLineQuantity[lineitem] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                // GroupLineUOM is allocated above with
                                                // groupLineCount slots, so every nested line has
                                                // room for a unit of measure.
                                                billlist.GroupLineUOM[lineitem] = ItemLineRetChileNode.InnerText;
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                billlist.GroupLineCost[lineitem] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                billlist.GroupLineAmount[lineitem] = Convert.ToDecimal(ItemLineRetChileNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested reference children store only their
                                            // FullName, at slot lineitem.
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustomerRefChileNode in ItemLineRetChileNode.ChildNodes)
                                                {
                                                    if (CustomerRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        billlist.GroupLineCustomerRefFullName[lineitem] = CustomerRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRefChileNode in ItemLineRetChileNode.ChildNodes)
                                                {
                                                    if (ClassRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        billlist.GroupLineClassRefFullName[lineitem] = ClassRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefChileNode in ItemLineRetChileNode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefChileNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        billlist.GroupLineSalesTaxFullName[lineitem] = SalesTaxCodeRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetChileNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                billlist.GroupLineBillableStatus[lineitem] = ItemLineRetChileNode.InnerText;
                                            }
                                        }
                                        // Records the group each nested line came from, because
                                        // the GroupLine* arrays themselves are flat. Example: a
                                        // first group with two item lines and a second with one
                                        // give lineitem 0 and 1 group 0, and lineitem 2 group 1.
                                        billlist.GroupLineGroupIndex[lineitem] = group;
                                        // Moves on once per nested item line, after its group
                                        // index is stored, so the index and the line data share
                                        // the same slot.
                                        lineitem++;
                                    }
                                }
                                group++;
                            }

                        }
                        // A bill is added only after all of its children are read, so a bill whose
                        // parse throws is never added.
                        this.Add(billlist);
                    }
                    else
                    {
                        // On cancellation the caller gets null, though bills parsed before it stay
                        // in this collection and XmlFileData still holds the response.
                        return null;
                    }
                }
                // Empties the working document once every bill is read, while the raw text stays
                // in XmlFileData. This step is not reached when the loop returns null.
                xmldoc.RemoveAll();
            }
            // Returns this collection itself, with the new bills added after any it already held.
            // Nothing in this method clears it first.
            return this;
        }
        #endregion
    }
}
