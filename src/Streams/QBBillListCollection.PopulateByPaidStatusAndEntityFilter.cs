/*
 * Fetches bills from the accounting company file as an XML query response and turns each BillRet
 * element into a BillList object appended to this collection. The response text comes from
 * QBCommonUtilities and is loaded into an XmlDocument. Each bill's direct children are matched by
 * element name against QBBillList values, filling scalar header fields and parallel per-line
 * arrays for expense lines, item lines, item groups and the item lines nested in those groups.
 * Between bills the method checks the importer form's background worker for cancellation and stops
 * with a null result if it is set. Otherwise the collection itself is returned, so callers read
 * the bills through the return value or this instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using BriveVel;
namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {

        /// <summary>
        /// Returns this collection after appending one BillList per BillRet in the response, or
        /// null if the importer's background worker asks to cancel between bills. Nothing clears
        /// the collection first, so a second call on the same instance appends after the earlier
        /// results. Bills appended before a cancellation stay in the collection even though the
        /// caller receives null. An empty query result adds nothing and returns the collection
        /// unchanged.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, string PaidStatus, string entityFilter, bool flag)
        {
            string _outputXMLList = string.Empty;
            // The request name, company file, paid status and entity filter are passed to the
            // query helper; an empty string result is treated as no data and skips all of the
            // parsing below.
            _outputXMLList = QBCommonUtilities.GetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, PaidStatus, entityFilter);
            // The importer must be among the open forms under the name TransactionImporter; if it
            // is not, the cast yields null and reading its worker on the next line throws before
            // any bill is parsed.
            TransactionImporter.TransactionImporter TI = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker; the method never reports progress
            // through it.
            System.ComponentModel.BackgroundWorker bgWorker = TI.backgroundWorkerQBItemLoader;
            XmlDocument _xmlDocList = new XmlDocument();
            string CurrentRegion = string.Empty;
            // The region's English name is read once and reused to choose the date layout for
            // every TxnDate and DueDate in the response.
            CurrentRegion = RegionInfo.CurrentRegion.EnglishName;
            if (_outputXMLList != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text and nothing here catches it, so
                // such a response ends the call with no bill added from it.
                _xmlDocList.LoadXml(_outputXMLList);
                // The raw response text is kept in XmlFileData before any bill is parsed, so it is
                // set even when parsing later fails or is cancelled.
                XmlFileData = _outputXMLList;
                // GetElementsByTagName matches BillRet elements at any depth in document order, so
                // bills are appended in the order the response lists them.
                XmlNodeList _nodeList = _xmlDocList.GetElementsByTagName(QBBillList.BillRet.ToString());
                foreach (XmlNode _childNode in _nodeList)
                {
                    // Cancellation is checked only at the start of each bill, so a bill that has
                    // begun parsing is finished and added before the next check.
                    if (!bgWorker.CancellationPending)
                    {
                        // These counters restart at zero for every bill: expIndex, itemIndex and
                        // groupIndex count the bill's expense lines, item lines and item groups,
                        // while grpIndex counts the item lines nested inside any of its groups.
                        int expIndex = 0;
                        int itemIndex = 0;
                        int groupIndex = 0;
                        int grpIndex = 0;
                        BillList billList = new BillList();
                        // Lines nested inside item groups are not direct children, so the GroupLine
                        // arrays are sized to at least the number of such nested lines in this bill.
                        int grpLineCount = Math.Max(_childNode.ChildNodes.Count, _childNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // Every other per-line array is sized to the number of direct children of this
                        // BillRet. Each expense, item or group line is one such child, so those
                        // line counts can never exceed the size. Example: a bill with 12 child
                        // elements, 3 of them ExpenseLineRet, gets arrays of 12 with entries 0 to
                        // 2 filled and the rest left null.
                        billList.TxnLineID = new string[_childNode.ChildNodes.Count];
                        billList.AccountRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ExpAmount = new decimal?[_childNode.ChildNodes.Count];
                        billList.ExpBillableStatus = new string[_childNode.ChildNodes.Count];
                        billList.ExpclassRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ExpCustomerRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ExpMemo = new string[_childNode.ChildNodes.Count];
                        billList.ExpSalesTaxFullName = new string[_childNode.ChildNodes.Count];
                        //For Item Line
                        billList.ItemTxnLineID = new string[_childNode.ChildNodes.Count];
                        billList.ItemRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.Desc = new string[_childNode.ChildNodes.Count];
                        billList.Cost = new decimal?[_childNode.ChildNodes.Count];
                        //For Item Group Line
                        billList.GroupLineAmount = new decimal?[grpLineCount];
                        billList.GroupLineBillableStatus = new string[grpLineCount];
                        billList.GroupLineClassRefFullName = new string[grpLineCount];
                        billList.GroupLineCost = new decimal?[grpLineCount];
                        billList.GroupLineCustomerRefFullName = new string[grpLineCount];
                        billList.GroupLineDesc = new string[grpLineCount];
                        billList.GroupLineItemRefFullName = new string[grpLineCount];
                        billList.GroupLineQuantity = new decimal?[grpLineCount];
                        billList.GroupLineSalesTaxFullName = new string[grpLineCount];
                        billList.GroupLineTxnLineID = new string[grpLineCount];
                        billList.GroupLineGroupIndex = new int?[grpLineCount];
                        billList.GroupLineUOM = new string[grpLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by groupIndex, one
                        // slot per group, so they use the direct-child size like the other
                        // per-line arrays rather than grpLineCount.
                        billList.GroupTxnLineID = new string[_childNode.ChildNodes.Count];
                        billList.ItemAmount = new decimal?[_childNode.ChildNodes.Count];
                        billList.ItemBillableStatus = new string[_childNode.ChildNodes.Count];
                        billList.ItemClassRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ItemCustomerRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ItemGroupRefFullName = new string[_childNode.ChildNodes.Count];
                        billList.ItemSalesTaxFullName = new string[_childNode.ChildNodes.Count];
                        billList.Quantity = new decimal?[_childNode.ChildNodes.Count];
                        billList.UOM = new string[_childNode.ChildNodes.Count];
                        //ExpenseLine
                        foreach (XmlNode xNode in _childNode.ChildNodes)
                        {

                            // Each direct child is tested against every known element name in
                            // turn. A name that matches none is ignored, and a scalar element that
                            // appears more than once leaves the value of its last occurrence.
                            if (xNode.Name.Equals(QBBillList.TxnID.ToString()))
                                billList.TxnID = xNode.InnerText;
                            // For reference elements only the FullName child is kept; the other
                            // children of the reference are skipped.
                            if (xNode.Name.Equals(QBBillList.VendorRef.ToString()))
                                foreach (XmlNode xNode1 in xNode.ChildNodes)
                                {
                                    if (xNode1.Name.Equals(QBBillList.FullName.ToString()))
                                        billList.VendorRefFullName = xNode1.InnerText;
                                }
                            if (xNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                                foreach (XmlNode xNode2 in xNode.ChildNodes)
                                {
                                    if (xNode2.Name.Equals(QBBillList.FullName.ToString()))
                                        billList.APAccountRefFullName = xNode2.InnerText;
                                }
                            if (xNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {

                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, so an
                                    // ISO form such as 2015-03-07 reads the same on any machine;
                                    // text it cannot parse drops into the catch below.
                                    DateTime dt = Convert.ToDateTime(xNode.InnerText);
                                    // The date is written month-first only when the machine's
                                    // region's English name is exactly "United States", and
                                    // day-first for every other region. Example: 7 March 2015
                                    // becomes "03/07/2015" in the first case and "07/03/2015"
                                    // otherwise.
                                    if (CurrentRegion == "United States")
                                    {
                                        billList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The unparsed text is stored as the date, so a value that is
                                    // not a date neither stops the bill nor is lost.
                                    billList.TxnDate = xNode.InnerText;
                                }

                            }
                            if (xNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(xNode.InnerText);
                                    // Same region rule as the transaction date above: month-first
                                    // only for the United States, day-first otherwise, and the raw
                                    // text if parsing fails.
                                    if (CurrentRegion == "United States")
                                    {
                                        billList.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        billList.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    billList.DueDate = xNode.InnerText;
                                }

                            }
                            if (xNode.Name.Equals(QBBillList.AmountDue.ToString()))
                                billList.AmountDue = Convert.ToDecimal(xNode.InnerText, CultureInfo.InvariantCulture);
                            if (xNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                                foreach (XmlNode xNode3 in xNode.ChildNodes)
                                {
                                    if (xNode3.Name.Equals(QBBillList.FullName.ToString()))
                                        billList.CurrencyRefFullName = xNode3.InnerText;
                                }
                            // ExchangeRate and AmountDueInHomecurrency are set only when the
                            // response contains those elements; otherwise the properties are left
                            // untouched.
                            if (xNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                                billList.ExchangeRate = Convert.ToDecimal(xNode.InnerText, CultureInfo.InvariantCulture);
                            if (xNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                                billList.AmountDueInHomecurrency = Convert.ToDecimal(xNode.InnerText, CultureInfo.InvariantCulture);
                            if (xNode.Name.Equals(QBBillList.RefNumber.ToString()))
                                billList.RefNumber = xNode.InnerText;
                            if (xNode.Name.Equals(QBBillList.TermsRef.ToString()))
                                foreach (XmlNode xNode4 in xNode.ChildNodes)
                                {
                                    if (xNode4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        billList.TermsRefFullName = xNode4.InnerText;
                                }
                            if (xNode.Name.Equals(QBBillList.Memo.ToString()))
                                billList.Memo = xNode.InnerText;
                            if (xNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                                billList.IsTaxIncluded = xNode.InnerText;
                            if (xNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                foreach (XmlNode xNode5 in xNode.ChildNodes)
                                {
                                    if (xNode5.Name.Equals(QBBillList.FullName.ToString()))
                                        billList.SalesTaxCodeRefFullName = xNode5.InnerText;
                                }
                            if (xNode.Name.Equals(QBBillList.IsPaid.ToString()))
                                billList.IsPaid = xNode.InnerText;
                            // A bill may list several LinkedTxn elements; each one overwrites
                            // LinkedTxnID, so only the TxnID of the last one in document order is
                            // kept.
                            if (xNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                                foreach (XmlNode xNode9 in xNode.ChildNodes)
                                {
                                    if (xNode9.Name.Equals(QBBillList.TxnID.ToString()))
                                        billList.LinkedTxnID = xNode9.InnerText;
                                }
                            if (xNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                                if (xNode.InnerText.ToString() != null)
                                {
                                    billList.OpenAmount = Convert.ToDecimal(xNode.InnerText, CultureInfo.InvariantCulture);
                                }
                            // Each ExpenseLineRet fills slot expIndex of the expense arrays from
                            // its children, and the counter moves on only after all of those
                            // children are read. The first expense line therefore lands in slot 0
                            // and the second in slot 1, and any field a line lacks stays null.
                            if (xNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode xNode1 in xNode.ChildNodes)
                                {
                                    if (xNode1.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // When the ID is cut, Trim also removes spaces at either
                                        // end of the kept part; an ID of 36 characters or fewer is
                                        // stored exactly as received, untrimmed. For example, a
                                        // 40-character ID keeps its leading 36 characters.
                                        if (xNode1.InnerText.Length > 36)
                                        {
                                            //omit the characters after 36
                                            billList.TxnLineID[expIndex] = xNode1.InnerText.Remove(36, xNode1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            billList.TxnLineID[expIndex] = xNode1.InnerText;
                                    }
                                    if (xNode1.Name.Equals(QBBillList.AccountRef.ToString()))
                                        foreach (XmlNode xNode2 in xNode1.ChildNodes)
                                        {
                                            if (xNode2.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.AccountRefFullName[expIndex] = xNode2.InnerText;
                                        }
                                    // Amount here goes to ExpAmount; the same element name inside
                                    // an item line goes to ItemAmount, so the parent element
                                    // decides which array is written.
                                    if (xNode1.Name.Equals(QBBillList.Amount.ToString()))
                                        billList.ExpAmount[expIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                    if (xNode1.Name.Equals(QBBillList.Memo.ToString()))
                                        billList.ExpMemo[expIndex] = xNode1.InnerText;
                                    if (xNode1.Name.Equals(QBBillList.CustomerRef.ToString()))
                                        foreach (XmlNode xNode3 in xNode1.ChildNodes)
                                        {
                                            if (xNode3.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ExpCustomerRefFullName[expIndex] = xNode3.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.ClassRef.ToString()))
                                        foreach (XmlNode xNode4 in xNode1.ChildNodes)
                                        {
                                            if (xNode4.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ExpclassRefFullName[expIndex] = xNode4.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                        foreach (XmlNode xNode5 in xNode1.ChildNodes)
                                        {
                                            if (xNode5.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ExpSalesTaxFullName[expIndex] = xNode5.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.BillableStatus.ToString()))
                                        billList.ExpBillableStatus[expIndex] = xNode1.InnerText;
                                }
                                expIndex++;
                            }
                            //For Item Line
                            if (xNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // Item lines use their own itemIndex, independent of expIndex. A
                                // bill with two expense lines followed by one item line stores
                                // that item in slot 0 of the item arrays, not slot 2.
                                foreach (XmlNode xNode1 in xNode.ChildNodes)
                                {
                                    if (xNode1.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (xNode1.InnerText.Length > 36)
                                        {
                                            //omit the characters after 36
                                            billList.ItemTxnLineID[itemIndex] = xNode1.InnerText.Remove(36, xNode1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            billList.ItemTxnLineID[itemIndex] = xNode1.InnerText;
                                    }
                                    if (xNode1.Name.Equals(QBBillList.ItemRef.ToString()))
                                        foreach (XmlNode xNode2 in xNode1.ChildNodes)
                                        {
                                            if (xNode2.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ItemRefFullName[itemIndex] = xNode2.InnerText;
                                        }
                                    // Desc, Quantity, UnitOfMeasure and Cost are stored only for
                                    // item lines; the expense arrays have no slots for them.
                                    if (xNode1.Name.Equals(QBBillList.Desc.ToString()))
                                        billList.Desc[itemIndex] = xNode1.InnerText;
                                    if (xNode1.Name.Equals(QBBillList.Quantity.ToString()))
                                        billList.Quantity[itemIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                    if (xNode1.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                        billList.UOM[itemIndex] = xNode1.InnerText;
                                    if (xNode1.Name.Equals(QBBillList.Cost.ToString()))
                                        billList.Cost[itemIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                    if (xNode1.Name.Equals(QBBillList.Amount.ToString()))
                                        billList.ItemAmount[itemIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                    if (xNode1.Name.Equals(QBBillList.CustomerRef.ToString()))
                                        foreach (XmlNode xNode3 in xNode1.ChildNodes)
                                        {
                                            if (xNode3.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ItemCustomerRefFullName[itemIndex] = xNode3.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.ClassRef.ToString()))
                                        foreach (XmlNode xNode4 in xNode1.ChildNodes)
                                        {
                                            if (xNode4.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ItemClassRefFullName[itemIndex] = xNode4.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                        foreach (XmlNode xNode5 in xNode1.ChildNodes)
                                        {
                                            if (xNode5.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ItemSalesTaxFullName[itemIndex] = xNode5.InnerText;
                                        }
                                    if (xNode1.Name.Equals(QBBillList.BillableStatus.ToString()))
                                        billList.ItemBillableStatus[itemIndex] = xNode1.InnerText;

                                }
                                itemIndex++;
                            }
                            //for Item Group line
                            if (xNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // The grpIndex counter is kept across every ItemGroupLineRet of
                                // the bill, so the GroupLine arrays are indexed across the whole
                                // bill, not by position inside the current group.
                                foreach (XmlNode xItemNodes in xNode.ChildNodes)
                                {
                                    // The group's own TxnLineID and ItemGroupRef go into the group
                                    // arrays at groupIndex, which counts groups, while its nested
                                    // lines go into the GroupLine arrays at grpIndex.
                                    if (xItemNodes.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (xItemNodes.InnerText.Length > 36)
                                        {
                                            //omit the characters after 36
                                            billList.GroupTxnLineID[groupIndex] = xItemNodes.InnerText.Remove(36, xItemNodes.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            billList.GroupTxnLineID[groupIndex] = xItemNodes.InnerText;
                                    }
                                    if (xItemNodes.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                        foreach (XmlNode xNode1 in xItemNodes.ChildNodes)
                                        {
                                            if (xNode1.Name.Equals(QBBillList.FullName.ToString()))
                                                billList.ItemGroupRefFullName[groupIndex] = xNode1.InnerText;
                                        }
                                    // Only ItemLineRet children of the group are read as lines.
                                    // Each one fills slot grpIndex of the GroupLine arrays, which
                                    // were sized earlier from at least the count of such nested
                                    // lines.
                                    if (xItemNodes.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode xNode1 in xItemNodes.ChildNodes)
                                        {
                                            if (xNode1.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (xNode1.InnerText.Length > 36)
                                                {
                                                    //omit the characters after 36
                                                    billList.GroupLineTxnLineID[grpIndex] = xNode1.InnerText.Remove(36, xNode1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                    billList.GroupLineTxnLineID[grpIndex] = xNode1.InnerText;
                                            }
                                            if (xNode1.Name.Equals(QBBillList.ItemRef.ToString()))
                                                foreach (XmlNode xNode2 in xNode1.ChildNodes)
                                                {
                                                    if (xNode2.Name.Equals(QBBillList.FullName.ToString()))
                                                        billList.GroupLineItemRefFullName[grpIndex] = xNode2.InnerText;
                                                }
                                            if (xNode1.Name.Equals(QBBillList.Desc.ToString()))
                                                billList.GroupLineDesc[grpIndex] = xNode1.InnerText;
                                            // Nested line quantities, costs and amounts are parsed
                                            // with the invariant culture like the item-line
                                            // values, and a non-numeric value throws out of the
                                            // whole call.
                                            if (xNode1.Name.Equals(QBBillList.Quantity.ToString()))
                                                billList.GroupLineQuantity[grpIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                            if (xNode1.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                                billList.GroupLineUOM[grpIndex] = xNode1.InnerText;
                                            if (xNode1.Name.Equals(QBBillList.Cost.ToString()))
                                                billList.GroupLineCost[grpIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                            if (xNode1.Name.Equals(QBBillList.Amount.ToString()))
                                                billList.GroupLineAmount[grpIndex] = Convert.ToDecimal(xNode1.InnerText, CultureInfo.InvariantCulture);
                                            if (xNode1.Name.Equals(QBBillList.CustomerRef.ToString()))
                                                foreach (XmlNode xNode3 in xNode1.ChildNodes)
                                                {
                                                    if (xNode3.Name.Equals(QBBillList.FullName.ToString()))
                                                        billList.GroupLineCustomerRefFullName[grpIndex] = xNode3.InnerText;
                                                }
                                            if (xNode1.Name.Equals(QBBillList.ClassRef.ToString()))
                                                foreach (XmlNode xNode4 in xNode1.ChildNodes)
                                                {
                                                    if (xNode4.Name.Equals(QBBillList.FullName.ToString()))
                                                        billList.GroupLineClassRefFullName[grpIndex] = xNode4.InnerText;
                                                }
                                            if (xNode1.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                                foreach (XmlNode xNode5 in xNode1.ChildNodes)
                                                {
                                                    if (xNode5.Name.Equals(QBBillList.FullName.ToString()))
                                                        billList.GroupLineSalesTaxFullName[grpIndex] = xNode5.InnerText;
                                                }
                                            if (xNode1.Name.Equals(QBBillList.BillableStatus.ToString()))
                                                billList.GroupLineBillableStatus[grpIndex] = xNode1.InnerText;
                                        }
                                        // Each nested line records the position of its owning
                                        // group, so consumers can rejoin lines to GroupTxnLineID
                                        // and ItemGroupRefFullName. For example, a first group of
                                        // two lines and a second of one line give grpIndex 0 and 1
                                        // the group index 0, and grpIndex 2 the group index 1.
                                        billList.GroupLineGroupIndex[grpIndex] = groupIndex;
                                        grpIndex++;
                                    }
                                }
                                // The group counter advances after every group, including one with
                                // no nested lines, so group positions stay aligned with the order
                                // of the ItemGroupLineRet elements.
                                groupIndex++;
                            }
                        }
                        // The bill is added only after all its children are read, so a conversion
                        // error thrown while reading a bill leaves that bill out of the
                        // collection.
                        this.Add(billList);
                    }
                    else
                    {
                        // Returning here skips the document cleanup below and leaves the earlier
                        // bills already added in the collection.
                        return null;
                    }
                }
                // RemoveAll drops every node of the parsed document once all bills are read; the
                // raw text stays in XmlFileData.
                _xmlDocList.RemoveAll();
            }
            // Also reached when the query result was empty, in which case the collection is
            // returned with nothing added.
            return this;
        }

    }
}
