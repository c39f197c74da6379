/*
 * Pulls bill records for a date range and entity filter as an XML response string, walks every
 * bill element in it, and turns each one into a BillList that is appended to this collection.
 * Header fields are copied onto scalar properties. Expense lines, item lines, group lines and the
 * item lines inside groups go into parallel arrays, each indexed by its own counter. The importer
 * form's background worker is polled before each bill so that a cancel stops the walk. Dates are
 * reformatted by the machine's region, and amounts are parsed in the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using TransactionImporter;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BriveVel;

namespace Streams
{
    public partial class QBBillListCollection : Collection<Streams.BillList>
    {

        /// <summary>
        /// Returns this same collection with the new bills appended after any bills it already
        /// held, since nothing clears it first. Returns null when a cancellation is seen.
        /// </summary>
        public Collection<Streams.BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter,bool flag)
        {
            string ResString = string.Empty;
            // The query helper builds a bill query for the given file, date range and entity
            // filter and returns the raw response. An empty string means nothing is parsed and the
            // collection comes back unchanged.
            ResString = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // Reassigned for each bill element; it stays null only when no bill is read.
            Streams.BillList coll = null;
            // The importer form must be open under this exact name, because its loader worker is
            // read straight from it to check for cancellation.
            TransactionImporter.TransactionImporter OpenForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read here; the worker belongs to the
            // form.
            BackgroundWorker ImportBGWorker = OpenForm.backgroundWorkerQBItemLoader;
            XmlDocument doc = new XmlDocument();
            string cultureinfo = string.Empty;
            // Gets the region name
            cultureinfo = RegionInfo.CurrentRegion.EnglishName;

            if (ResString != string.Empty)
            {
                // Malformed XML makes LoadXml throw, and that exception is not caught in this
                // method.
                doc.LoadXml(ResString);
                // The raw response is kept on the collection as well as being parsed.
                XmlFileData = ResString;
                // GetElementsByTagName finds bill elements at any depth of the response in
                // document order, so bills are added in the order the response lists them.
                XmlNodeList nodelist = doc.GetElementsByTagName(Convert.ToString(QBBillList.BillRet));
                foreach (XmlNode node in nodelist)
                {
                    // Cancellation is checked once per bill, before its parsing begins. When it is
                    // set, the method returns null at once. Bills added earlier in the loop remain
                    // in this collection, but the caller gets null instead of the collection.
                    if (ImportBGWorker.CancellationPending == false)
                    {

                        // All four counters restart at zero for each bill, so line indexes are
                        // local to one bill. Each counter advances once per matching line element,
                        // whether or not that line carries every field. This keeps the parallel
                        // arrays of one line kind aligned on the same index.
                        int _expLineIndexCounter = 0, _itemLineIndexCounter = 0, _groupLineCounter = 0, _itemGrpInnerLineTxnCounter = 0;
                        // A fresh BillList is built per bill, so no array or field carries over
                        // between bills.
                        coll = new Streams.BillList();
                        // Every per-line array is sized to the bill's number of child elements.
                        // Each expense, item or group line is itself one child element, so none
                        // of those counters can go past this size. For example, a bill with 12
                        // children holds at most 12 top-level lines of any kind. Item lines nested
                        // inside groups are counted across the whole bill, so their arrays also
                        // cover that count. The unused slots stay null.
                        coll.TxnLineID = new string[node.ChildNodes.Count];
                        coll.AccountRefFullName = new string[node.ChildNodes.Count];
                        coll.ExpAmount = new decimal?[node.ChildNodes.Count];
                        coll.ExpBillableStatus = new string[node.ChildNodes.Count];
                        coll.ExpclassRefFullName = new string[node.ChildNodes.Count];
                        coll.ExpCustomerRefFullName = new string[node.ChildNodes.Count];
                        coll.ExpMemo = new string[node.ChildNodes.Count];
                        coll.ExpSalesTaxFullName = new string[node.ChildNodes.Count];
                        coll.ItemTxnLineID = new string[node.ChildNodes.Count];
                        coll.ItemRefFullName = new string[node.ChildNodes.Count];
                        coll.Desc = new string[node.ChildNodes.Count];
                        coll.Cost = new decimal?[node.ChildNodes.Count];
                        coll.UOM = new string[node.ChildNodes.Count];
                        // The XPath is relative to the bill node, so it counts item lines that sit
                        // directly inside the bill's group lines. Example: a bill with 10 child
                        // elements and 3 group lines holding 5 item lines each gives 15 inner
                        // lines, so these arrays get 15 slots instead of 10.
                        int _groupInnerLineCount = Math.Max(node.ChildNodes.Count, node.SelectNodes(Convert.ToString(QBBillList.ItemGroupLineRet) + "/" + Convert.ToString(QBBillList.ItemLineRet)).Count);
                        coll.GroupLineAmount = new decimal?[_groupInnerLineCount];
                        coll.GroupLineBillableStatus = new string[_groupInnerLineCount];
                        coll.GroupLineClassRefFullName = new string[_groupInnerLineCount];
                        coll.GroupLineCost = new decimal?[_groupInnerLineCount];
                        coll.GroupLineCustomerRefFullName = new string[_groupInnerLineCount];
                        coll.GroupLineDesc = new string[_groupInnerLineCount];
                        coll.GroupLineItemRefFullName = new string[_groupInnerLineCount];
                        coll.GroupLineQuantity = new decimal?[_groupInnerLineCount];
                        coll.GroupLineSalesTaxFullName = new string[_groupInnerLineCount];
                        coll.GroupLineTxnLineID = new string[_groupInnerLineCount];
                        coll.GroupLineGroupIndex = new int?[_groupInnerLineCount];
                        coll.GroupLineUOM = new string[_groupInnerLineCount];
                        // Group-level arrays use the plain child count, because each group line is
                        // one child element of the bill.
                        coll.GroupTxnLineID = new string[node.ChildNodes.Count];
                        coll.ItemAmount = new decimal?[node.ChildNodes.Count];
                        coll.ItemBillableStatus = new string[node.ChildNodes.Count];
                        coll.ItemClassRefFullName = new string[node.ChildNodes.Count];
                        coll.ItemCustomerRefFullName = new string[node.ChildNodes.Count];
                        coll.ItemGroupRefFullName = new string[node.ChildNodes.Count];
                        coll.ItemSalesTaxFullName = new string[node.ChildNodes.Count];
                        coll.Quantity = new decimal?[node.ChildNodes.Count];


                        // Every child is tested against every known tag in turn rather than with
                        // else-if, and a tag that matches none is skipped. When a scalar tag
                        // appears more than once, the last occurrence wins.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {

                            // TxnID is copied as text with no length cut, unlike the line IDs
                            // below.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.TxnID)))
                                coll.TxnID = childNode.InnerText;
                            // Reference elements are stepped into, and only their FullName child
                            // is kept; any other children are ignored.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.VendorRef)))
                            {
                                foreach (XmlNode VendorRefNode in childNode.ChildNodes)
                                {
                                    if (VendorRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                        coll.VendorRefFullName = VendorRefNode.InnerText;

                                }
                            }
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.APAccountRef)))
                            {
                                foreach (XmlNode CustomerRefNode in childNode.ChildNodes)
                                {
                                    if (CustomerRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                        coll.APAccountRefFullName = CustomerRefNode.InnerText;

                                }
                            }
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.TxnDate)))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Both
                                    // branches output a two-digit month and day and a four-digit
                                    // year, so only the order of day and month changes between
                                    // regions.
                                    DateTime txnDate = Convert.ToDateTime(childNode.InnerText);
                                    // The match is on the region's English name, so only that
                                    // exact text picks the month-first format.
                                    if (cultureinfo == "United States")
                                        coll.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    else
                                        coll.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Text that cannot be parsed as a date is kept as it came, so
                                    // TxnDate may hold an unformatted value.
                                    coll.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.DueDate)))
                            {
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(childNode.InnerText);
                                    // The same region rule and fallback apply as for the
                                    // transaction date.
                                    if (cultureinfo == "United States")
                                        coll.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    else
                                        coll.DueDate = dueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    coll.DueDate = childNode.InnerText;
                                }
                            }
                            // Amounts are parsed with the invariant culture, so a dot is the
                            // decimal separator: "1234.50" gives 1234.50 in any region. Text that
                            // is not a number throws a FormatException that is not caught inside
                            // this method.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.AmountDue)))
                                coll.AmountDue = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.CurrencyRef)))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                        coll.CurrencyRefFullName = CurrencyRefNode.InnerText;

                                }
                            }
                            // ExchangeRate and the home-currency amount are set only when their
                            // elements are present; otherwise those properties keep whatever value
                            // a new BillList starts with.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.ExchangeRate)))
                                coll.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.AmountDueInHomeCurrency)))
                                coll.AmountDueInHomecurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.RefNumber)))
                                coll.RefNumber = childNode.InnerText;
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.TermsRef)))
                            {
                                foreach (XmlNode TermsNode in childNode.ChildNodes)
                                {
                                    if (TermsNode.Name.Equals(Convert.ToString(QBInvoicesList.FullName)))
                                        coll.TermsRefFullName = TermsNode.InnerText;
                                }
                            }
                            // This is the bill-level memo. A Memo inside an expense line is not a
                            // direct child of the bill, so it is read by the line loop below and
                            // goes to ExpMemo.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.Memo)))
                                coll.Memo = childNode.InnerText;
                            // IsTaxIncluded and IsPaid are stored as the raw element text, not
                            // parsed to booleans.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.IsTaxIncluded)))
                                coll.IsTaxIncluded = childNode.InnerText;
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                            {
                                foreach (XmlNode SalesTaxCodeRefNode in childNode.ChildNodes)
                                {
                                    if (SalesTaxCodeRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                        coll.SalesTaxCodeRefFullName = SalesTaxCodeRefNode.InnerText;
                                }
                            }

                            if (childNode.Name.Equals(Convert.ToString(QBBillList.IsPaid)))
                                coll.IsPaid = childNode.InnerText;
                            // A bill may list several linked transactions. Each TxnID found
                            // overwrites the previous one, so only the final one is kept.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.LinkedTxn)))
                            {
                                foreach (XmlNode LinkedTxn in childNode.ChildNodes)
                                {
                                    if (LinkedTxn.Name.Equals(Convert.ToString(QBBillList.TxnID)))
                                        coll.LinkedTxnID = LinkedTxn.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.OpenAmount)))
                                coll.OpenAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Each expense line fills slot _expLineIndexCounter in TxnLineID,
                            // AccountRefFullName and all the Exp arrays. Example: the second
                            // ExpenseLineRet of a bill writes index 1. If the first line had no
                            // Memo, ExpMemo[0] stays null.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.ExpenseLineRet)))
                            {
                                foreach (XmlNode expListNode in childNode.ChildNodes)
                                {
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed; a 40-character value keeps
                                        // characters 0 through 35. Shorter values are stored
                                        // unchanged and untrimmed.
                                        if (expListNode.InnerText.Length > 36)
                                        {
                                            coll.TxnLineID[_expLineIndexCounter] = expListNode.InnerText.Remove(36, expListNode.InnerText.Length - 36).Trim();
                                              
                                        }
                                        else
                                        {
                                            coll.TxnLineID[_expLineIndexCounter] = expListNode.InnerText;
                                        }

                                    }
                                    // Only the account's FullName is stored for the line.
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.AccountRef)))
                                    {
                                        foreach (XmlNode AccountRefNode in expListNode.ChildNodes)
                                        {
                                            if (AccountRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.AccountRefFullName[_expLineIndexCounter] = AccountRefNode.InnerText;
                                        }
                                    }
                                    // This goes to ExpAmount for the line; the bill-level
                                    // AmountDue is a separate value read from its own element.
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                        coll.ExpAmount[_expLineIndexCounter] = Convert.ToDecimal(expListNode.InnerText, CultureInfo.InvariantCulture);
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.Memo)))
                                        coll.ExpMemo[_expLineIndexCounter] = expListNode.InnerText;
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                    {
                                        foreach (XmlNode CustomerRefNode in expListNode.ChildNodes)
                                        {
                                            if (CustomerRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ExpCustomerRefFullName[_expLineIndexCounter] = CustomerRefNode.InnerText;
                                        }
                                    }
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                    {
                                        foreach (XmlNode ClassRefNode in expListNode.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ExpclassRefFullName[_expLineIndexCounter] = ClassRefNode.InnerText;
                                        }
                                    }
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in expListNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ExpSalesTaxFullName[_expLineIndexCounter] = SalesTaxCodeRefNode.InnerText;
                                        }
                                    }
                                    if (expListNode.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                        coll.ExpBillableStatus[_expLineIndexCounter] = expListNode.InnerText;
                                }

                                // Incremented after the whole line is read, so every field of one
                                // expense line shares one index.
                                _expLineIndexCounter++;
                            }

                            // Item lines use their own counter, so the first item line gets index
                            // 0 even if expense lines came before it. Example: a bill with two
                            // expense lines and then one item line writes the item to index 0 of
                            // ItemTxnLineID, Desc, Quantity and the other item arrays.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.ItemLineRet)))
                            {
                                foreach (XmlNode itemListNode in childNode.ChildNodes)
                                {
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                    {
                                        if (itemListNode.InnerText.Length > 36)
                                        {
                                            coll.ItemTxnLineID[_itemLineIndexCounter] = itemListNode.InnerText.Remove(36, itemListNode.InnerText.Length - 36).Trim();
                                             
                                        }
                                        else
                                        {
                                            coll.ItemTxnLineID[_itemLineIndexCounter] = itemListNode.InnerText;
                                        }


                                    }
                                    // Only the item's FullName is kept, at the current item line's
                                    // index.
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.ItemRef)))
                                    {
                                        foreach (XmlNode ItemRefNode in itemListNode.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ItemRefFullName[_itemLineIndexCounter] = ItemRefNode.InnerText;
                                        }
                                    }
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.Desc)))
                                        coll.Desc[_itemLineIndexCounter] = itemListNode.InnerText;
                                    // Quantity and Cost are parsed in the invariant culture like
                                    // the other amounts, and bad text throws the same uncaught
                                    // exception.
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.Quantity)))
                                        coll.Quantity[_itemLineIndexCounter] = Convert.ToDecimal(itemListNode.InnerText, CultureInfo.InvariantCulture);
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.UnitOfMeasure)))
                                        coll.UOM[_itemLineIndexCounter] = itemListNode.InnerText;
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.Cost)))
                                        coll.Cost[_itemLineIndexCounter] = Convert.ToDecimal(itemListNode.InnerText, CultureInfo.InvariantCulture);
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                        coll.ItemAmount[_itemLineIndexCounter] = Convert.ToDecimal(itemListNode.InnerText, CultureInfo.InvariantCulture);
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                    {
                                        foreach (XmlNode CustomerRefNode in itemListNode.ChildNodes)
                                        {
                                            if (CustomerRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ItemCustomerRefFullName[_itemLineIndexCounter] = CustomerRefNode.InnerText;
                                        }
                                    }
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                    {
                                        foreach (XmlNode ClassRefNode in itemListNode.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ItemClassRefFullName[_itemLineIndexCounter] = ClassRefNode.InnerText;
                                        }
                                    }
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in itemListNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ItemSalesTaxFullName[_itemLineIndexCounter] = SalesTaxCodeRefNode.InnerText;
                                        }
                                    }
                                    if (itemListNode.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                        coll.ItemBillableStatus[_itemLineIndexCounter] = itemListNode.InnerText;
                                }

                                // Advanced once per item line, doing for item lines what
                                // _expLineIndexCounter does for expense lines.
                                _itemLineIndexCounter++;
                            }

                            // Nested item lines can sit anywhere among the group's children,
                            // because each child is matched by name as it comes.
                            if (childNode.Name.Equals(Convert.ToString(QBBillList.ItemGroupLineRet)))
                            {
                                // _itemGrpInnerLineTxnCounter indexes the item lines inside groups.
                                // It runs on across all group lines of the bill, while the
                                // group-level fields use _groupLineCounter.
                                foreach (XmlNode itemGroupListNode in childNode.ChildNodes)
                                {
                                    // The same 36-character cut is applied to the group line's own
                                    // ID.
                                    if (itemGroupListNode.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                    {
                                        if (itemGroupListNode.InnerText.Length > 36)
                                        {
                                            coll.GroupTxnLineID[_groupLineCounter] = itemGroupListNode.InnerText.Remove(36, itemGroupListNode.InnerText.Length - 36).Trim();
                                              
                                        }
                                        else
                                        {
                                            coll.GroupTxnLineID[_groupLineCounter] = itemGroupListNode.InnerText;
                                        }


                                    }
                                    // Only the group's FullName is stored.
                                    if (itemGroupListNode.Name.Equals(Convert.ToString(QBBillList.ItemGroupRef)))
                                    {
                                        foreach (XmlNode ItemGroupRefNode in itemGroupListNode.ChildNodes)
                                        {
                                            if (ItemGroupRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                coll.ItemGroupRefFullName[_groupLineCounter] = ItemGroupRefNode.InnerText;
                                        }
                                    }

                                    // Each nested item line fills one slot of the GroupLine arrays
                                    // and is read the same way as a top-level item line.
                                    if (itemGroupListNode.Name.Equals(Convert.ToString(QBBillList.ItemLineRet)))
                                    {
                                        foreach (XmlNode itemGroupLineListNode in itemGroupListNode.ChildNodes)
                                        {
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.TxnLineID)))
                                            {
                                                // The same 36-character cut applies as on the other
                                                // line IDs.
                                                if (itemGroupLineListNode.InnerText.Length > 36)
                                                {
                                                    coll.GroupLineTxnLineID[_itemGrpInnerLineTxnCounter] = itemGroupLineListNode.InnerText.Remove(36, itemGroupLineListNode.InnerText.Length - 36).Trim();
                                                     
                                                }
                                                else
                                                {
                                                    coll.GroupLineTxnLineID[_itemGrpInnerLineTxnCounter] = itemGroupLineListNode.InnerText;
                                                }

                                            }
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.ItemRef)))
                                            {
                                                foreach (XmlNode ItemRefNode in itemGroupLineListNode.ChildNodes)
                                                {
                                                    if (ItemRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                        coll.GroupLineItemRefFullName[_itemGrpInnerLineTxnCounter] = ItemRefNode.InnerText;
                                                }
                                            }
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.Desc)))
                                                coll.GroupLineDesc[_itemGrpInnerLineTxnCounter] = itemGroupLineListNode.InnerText;
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.Quantity)))
                                                coll.GroupLineQuantity[_itemGrpInnerLineTxnCounter] = Convert.ToDecimal(itemGroupLineListNode.InnerText, CultureInfo.InvariantCulture);
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.UnitOfMeasure)))
                                                coll.GroupLineUOM[_itemGrpInnerLineTxnCounter] = itemGroupLineListNode.InnerText;
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.Cost)))
                                                coll.GroupLineCost[_itemGrpInnerLineTxnCounter] = Convert.ToDecimal(itemGroupLineListNode.InnerText, CultureInfo.InvariantCulture);
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.Amount)))
                                                coll.GroupLineAmount[_itemGrpInnerLineTxnCounter] = Convert.ToDecimal(itemGroupLineListNode.InnerText, CultureInfo.InvariantCulture);
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.CustomerRef)))
                                            {
                                                foreach (XmlNode CustomerRefNode in itemGroupLineListNode.ChildNodes)
                                                {
                                                    if (CustomerRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                        coll.GroupLineCustomerRefFullName[_itemGrpInnerLineTxnCounter] = CustomerRefNode.InnerText;
                                                }
                                            }
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.ClassRef)))
                                            {
                                                foreach (XmlNode ClassRefNode in itemGroupLineListNode.ChildNodes)
                                                {
                                                    if (ClassRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                        coll.GroupLineClassRefFullName[_itemGrpInnerLineTxnCounter] = ClassRefNode.InnerText;
                                                }
                                            }
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.SalesTaxCodeRef)))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefNode in itemGroupLineListNode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefNode.Name.Equals(Convert.ToString(QBBillList.FullName)))
                                                        coll.GroupLineSalesTaxFullName[_itemGrpInnerLineTxnCounter] = SalesTaxCodeRefNode.InnerText;
                                                }
                                            }
                                            // Billable status is kept as raw text, as on expense
                                            // and item lines.
                                            if (itemGroupLineListNode.Name.Equals(Convert.ToString(QBBillList.BillableStatus)))
                                                coll.GroupLineBillableStatus[_itemGrpInnerLineTxnCounter] = itemGroupLineListNode.InnerText;
                                        }

                                        // Records which group this inner line belongs to, as that
                                        // group's zero-based position among the bill's group
                                        // lines. Example: group 0 with two item lines and group 1
                                        // with one give GroupLineGroupIndex [0, 0, 1] and leave
                                        // the inner counter at 3.
                                        coll.GroupLineGroupIndex[_itemGrpInnerLineTxnCounter] = _groupLineCounter;
                                        _itemGrpInnerLineTxnCounter++;
                                    }
                                }
                                // Advanced only after all of the group's nested lines are read, so
                                // they all record the same group index.
                                _groupLineCounter++;
                            }
                        }
                        // The bill joins the collection only after all its children are read, so
                        // an exception partway through a bill leaves that bill out.
                        Add(coll);

                    }
                    else
                        return null;
                }

                // Clears the parsed document after all bills are read. This line is not reached
                // when the loop returns null on a cancel.
                doc.RemoveAll();
            }
            // Returns this instance rather than a copy, so the caller gets the same object that
            // now holds the added bills.
            return this;
        }
    }
}
