/*
 * Asks for a bill query filtered by a paid-status value, parses the XML reply and appends one
 * BillList entry per bill element to this collection. The reply comes from
 * QBCommonUtilities.GetListFromQuickBookPaidStatus and is also kept in XmlFileData. Header fields
 * of each bill become single values. Expense lines, item lines, item groups and the item lines
 * nested in groups fill parallel arrays, and each kind has its own counter. Before each bill, a
 * background worker on the open main form is checked for a pending cancellation, and a pending
 * cancellation makes the method return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// A collection of BillList entries built from one bill query response. Each entry carries a
    /// bill's header fields and parallel per-line arrays for expense, item and item-group lines.
    /// </summary>
    public partial class QBBillListCollection:Collection<BillList>
    {

        /// <summary>
        /// To get Bill response in list collection
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <returns>element of class type BillList</returns>
        public Collection<BillList> PopulateBillList(String QBFileName,string PaidStatus)
        {
            string outputXMLResponse = string.Empty;
            // The query name is fixed, and the company file name and paid-status value are passed
            // through as given. Only an exactly empty reply is treated as no data by the check
            // below. Any other text goes to LoadXml, which throws on malformed XML, and that
            // exception is not caught anywhere in this method.
            outputXMLResponse = QBCommonUtilities.GetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, PaidStatus);
            // A new instance is assigned for every bill, so no two entries share header values or
            // line arrays.
            BillList objbilllist;
            // The main form must be open under the name "TransactionImporter". Its background
            // worker is the only source of the cancellation flag checked for each bill, so calling
            // this with that form closed fails before any bill is read.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the CancellationPending flag of this worker is read here. That flag stays false
            // until CancelAsync is called on the worker, so with no cancel request every bill in
            // the reply is read.
            System.ComponentModel.BackgroundWorker QBItemsLoader = TransactionImporterObj.backgroundWorkerQBItemLoader;

            // Created on every call but loaded only when the reply is non-empty. With an empty
            // reply it is never used.
            XmlDocument itemsXmlDoc = new XmlDocument();
            string regionName = string.Empty;
            // Read once before any bill is parsed, so every TxnDate and DueDate in one call uses
            // the same format. The comparison further down tests this English display name, not a
            // culture code.
            regionName = RegionInfo.CurrentRegion.EnglishName;

            // An empty response adds nothing, and the collection is returned as it stands.
            if (outputXMLResponse != string.Empty)
            {

                /// Parse the response from QB
                itemsXmlDoc.LoadXml(outputXMLResponse);
                // Keeps the raw response text alongside the parsed entries.
                XmlFileData = outputXMLResponse;

                XmlNodeList objBillList;

                // GetElementsByTagName matches bill elements at any depth and in document order,
                // so entries are added in the order the bills appear in the reply, whatever
                // element wraps them. A reply with no bill elements leaves the collection
                // unchanged, and the method still returns it.
                objBillList = itemsXmlDoc.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());

                // Entries are appended to whatever this collection already holds, and nothing
                // clears it first. On cancellation the method returns null at once. Entries
                // already added for earlier bills stay in this collection, and XmlFileData already
                // holds the full reply.
                foreach (XmlNode objBill in objBillList)
                {


                    // Cancellation is checked once per bill, before that bill is read. A bill that
                    // has started is always finished and added.
                    if (QBItemsLoader.CancellationPending != true)
                    {
                        // These counters index the next free slot in the matching arrays. They
                        // restart at zero for each bill, so index n is the n-th line of that kind
                        // within this bill.
                        int expLines = 0;
                        // itemLines indexes the bill-level item arrays, such as ItemTxnLineID,
                        // ItemRefFullName, Desc, Quantity, UOM, Cost and ItemAmount. Item lines
                        // nested inside a group never advance it.
                        int itemLines = 0;
                        // GroupLines numbers the group elements of the bill. Its current value is
                        // also stored with each nested line in GroupLineGroupIndex, which links
                        // that line back to its group.
                        int GroupLines = 0;
                        // GLine is not reset when a new group starts within the same bill. Nested
                        // lines from all groups therefore share one index range, and the counter
                        // restarts only for the next bill.
                        int GLine = 0;
                    // Header fields whose elements are absent from this bill keep whatever values
                    // a new BillList starts with.
                    objbilllist = new BillList();

                    // Every expense, item or group line is a direct child of the bill element, so
                    // the child count is an upper bound on the lines of any one kind. For example,
                    // a bill with 12 children can have at most 12 expense lines, so the counters
                    // below cannot run past these arrays. Slots not filled stay null. Item lines
                    // nested in groups are not direct children, so the GroupLine arrays are sized
                    // to hold all of them as well.
                    int GLineSize = Math.Max(objBill.ChildNodes.Count, objBill.SelectNodes(BriveVel.QBBillList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                    // For example, a bill with 10 header elements and 2 expense lines has 12 child
                    // nodes. TxnLineID gets 12 slots, slots 0 and 1 are filled, and slots 2 to 11
                    // stay null. The array length is therefore not the line count. A null slot can
                    // mean an unused slot, or a line that lacked that one field.
                    objbilllist.TxnLineID = new string[objBill.ChildNodes.Count];
                    objbilllist.AccountRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ExpAmount = new decimal?[objBill.ChildNodes.Count];
                    objbilllist.ExpBillableStatus = new string[objBill.ChildNodes.Count];
                    objbilllist.ExpclassRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ExpCustomerRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ExpMemo = new string[objBill.ChildNodes.Count];
                    objbilllist.ExpSalesTaxFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemTxnLineID = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.Desc = new string[objBill.ChildNodes.Count];
                    objbilllist.Cost = new decimal?[objBill.ChildNodes.Count];
                    // For example, take a bill with 5 child nodes, one of them a group holding 8
                    // item lines. It gives Math.Max(5, 8) = 8 slots. The path counts only item
                    // lines directly inside a group that is itself a direct child of the bill.
                    objbilllist.GroupLineAmount = new decimal?[GLineSize];
                    objbilllist.GroupLineBillableStatus = new string[GLineSize];
                    objbilllist.GroupLineClassRefFullName = new string[GLineSize];
                    objbilllist.GroupLineCost = new decimal?[GLineSize];
                    objbilllist.GroupLineCustomerRefFullName = new string[GLineSize];
                    objbilllist.GroupLineDesc = new string[GLineSize];
                    objbilllist.GroupLineItemRefFullName = new string[GLineSize];
                    objbilllist.GroupLineQuantity = new decimal?[GLineSize];
                    objbilllist.GroupLineSalesTaxFullName = new string[GLineSize];
                    objbilllist.GroupLineTxnLineID = new string[GLineSize];
                    // The type is nullable, so an unused slot reads null rather than 0. A 0 would
                    // look like a line of the first group.
                    objbilllist.GroupLineGroupIndex = new int?[GLineSize];
                    objbilllist.GroupLineUOM = new string[GLineSize];
                    // GroupTxnLineID and ItemGroupRefFullName are indexed by GroupLines, with one
                    // slot per group element. The GroupLine arrays above are indexed by GLine,
                    // with one slot per nested item line.
                    objbilllist.GroupTxnLineID = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemAmount = new decimal?[objBill.ChildNodes.Count];
                    objbilllist.ItemBillableStatus = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemClassRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemCustomerRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemGroupRefFullName = new string[objBill.ChildNodes.Count];
                    objbilllist.ItemSalesTaxFullName = new string[objBill.ChildNodes.Count];
                    // Quantity and UOM belong to bill-level item lines and share the itemLines
                    // index with ItemRefFullName. Index n of each therefore describes the same
                    // item line.
                    objbilllist.Quantity = new decimal?[objBill.ChildNodes.Count];
                    objbilllist.UOM = new string[objBill.ChildNodes.Count];

                    // The same element name seen twice in one bill overwrites the earlier value.
                    // Only the line arrays keep one value per occurrence.
                    foreach (XmlNode objNode in objBill.ChildNodes)
                    {
                        // Each test compares the node's full name exactly and with case. The tests
                        // are separate ifs rather than an else chain, so every child node is
                        // checked against every name in turn.
                        if (objNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                        {
                            // The element text is stored as given, without trimming or conversion.
                            objbilllist.TxnID = objNode.InnerText;
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                        {
                            // Only the FullName child of the reference is read, and any other
                            // child is ignored. If FullName is missing, VendorRefFullName keeps
                            // its starting value. Every other reference element below follows the
                            // same pattern.
                            foreach (XmlNode objVendorNode in objNode.ChildNodes)
                            {
                                if (objVendorNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    objbilllist.VendorRefFullName = objVendorNode.InnerText;
                                }
                            }
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                        {
                            foreach (XmlNode objVendorNode in objNode.ChildNodes)
                            {
                                if (objVendorNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    objbilllist.APAccountRefFullName = objVendorNode.InnerText;
                                }
                            }
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                        {
                            try
                            {
                                // Convert.ToDateTime reads the text with the current culture. A
                                // text such as 03/04/2015 is taken as day-first or month-first by
                                // that culture before it is reformatted. Text it cannot read
                                // throws and falls to the catch below.
                                DateTime dt = System.Convert.ToDateTime(objNode.InnerText);
                                // The match is on the exact English name of the current region.
                                // Only that name selects month-first output, and every other
                                // region gets day-first. For example, 2015-03-04 becomes
                                // "03/04/2015" in the first case and "04/03/2015" in the second.
                                if (regionName == "United States")
                                {
                                    objbilllist.TxnDate = dt.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    objbilllist.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Any parse failure stores the element text unchanged. TxnDate can
                                // therefore hold either a reformatted date or the raw reply text.
                                objbilllist.TxnDate = objNode.InnerText;
                            }

                        }
                        // DueDate is read and formatted by the same rules as TxnDate, including
                        // the region test and the raw-text fallback.
                        if (objNode.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                        {
                            try
                            {
                                DateTime dt = System.Convert.ToDateTime(objNode.InnerText);
                                if (regionName == "United States")
                                {
                                    objbilllist.DueDate = dt.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    objbilllist.DueDate = dt.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                objbilllist.DueDate = objNode.InnerText;
                            }
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                        {
                            // Convert.ToDecimal parses with the invariant culture and is not caught
                            // here. A value it cannot read aborts the whole load, not just this
                            // bill.
                            objbilllist.AmountDue  = Convert.ToDecimal(objNode.InnerText, CultureInfo.InvariantCulture);

                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode objCurrencyNode in objNode.ChildNodes)
                            {
                                if (objCurrencyNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    objbilllist.CurrencyRefFullName = objCurrencyNode.InnerText;
                                }
                            }
                        }
                        // ExchangeRate uses the same invariant parse as AmountDue, so 1.25 reads
                        // as 1.25 on any machine. A value it cannot read here also ends the whole
                        // load.
                        if (objNode.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                        {
                            objbilllist.ExchangeRate = Convert.ToDecimal(objNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                        {
                            // AmountDueInHomecurrency follows the same parse, and an unreadable
                            // value fails in the same way.
                            objbilllist.AmountDueInHomecurrency = Convert.ToDecimal(objNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                        {
                            // RefNumber is kept as raw text, so leading zeros or letters in it
                            // survive unchanged.
                            objbilllist.RefNumber = objNode.InnerText;
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                        {
                            foreach (XmlNode objTermNode in objNode.ChildNodes)
                            {
                                if (objTermNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                {
                                    objbilllist.TermsRefFullName = objTermNode.InnerText;
                                }
                            }
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                        {
                            objbilllist.Memo = objNode.InnerText;
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                        {
                            // Kept as the raw element text, not converted to a bool.
                            objbilllist.IsTaxIncluded = objNode.InnerText;
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode objSalesNode in objNode.ChildNodes)
                            {
                                if (objSalesNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                {
                                    objbilllist.SalesTaxCodeRefFullName = objSalesNode.InnerText;
                                }
                            }
                        }

                        if (objNode.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                        {
                            // Stored as raw text, like IsTaxIncluded.
                            objbilllist.IsPaid = objNode.InnerText;
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                        {
                            // With several linked transactions, only the last TxnID found is kept.
                            foreach (XmlNode objLinkedTxnNode in objNode.ChildNodes)
                            {
                                // This TxnID sits inside the linked-transaction element. Matching
                                // it here never touches the bill's own TxnID, which is read only
                                // from direct children of the bill.
                                if (objLinkedTxnNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                {
                                    objbilllist.LinkedTxnID = objLinkedTxnNode.InnerText;
                                }
                            }
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                        {
                            // Same invariant parse as the other amounts. If the bill has no such
                            // element, OpenAmount keeps its starting value.
                            objbilllist.OpenAmount = Convert.ToDecimal(objNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (objNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                        {
                            // Every field of this expense line is written at slot expLines. Index
                            // n across TxnLineID, AccountRefFullName, ExpAmount and the other
                            // expense arrays therefore describes the same line. The slot is valid
                            // because expLines is below the child count until the last expense
                            // element.
                            foreach (XmlNode objExpNode in objNode.ChildNodes)
                            {
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    // Line IDs longer than 36 characters keep only their first 36,
                                    // trimmed of surrounding spaces. For example, a 40-character
                                    // ID loses its last 4 characters. IDs of 36 characters or
                                    // fewer are stored unchanged.
                                    if (objExpNode.InnerText.Length > 36)
                                    {
                                        objbilllist.TxnLineID[expLines] = objExpNode.InnerText.Remove(36, objExpNode.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        objbilllist.TxnLineID[expLines] = objExpNode.InnerText;
                                    }

                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode objchilExpNode in objExpNode.ChildNodes)
                                    {
                                        if (objchilExpNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.AccountRefFullName[expLines] = objchilExpNode.InnerText;
                                        }
                                    }

                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                {
                                    // ExpAmount is nullable, so a line with no Amount element
                                    // leaves null in its slot rather than 0. An unreadable amount
                                    // throws and ends the load.
                                    objbilllist.ExpAmount[expLines] = Convert.ToDecimal(objExpNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                {
                                    objbilllist.ExpMemo[expLines] = objExpNode.InnerText;
                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode objchilExpNode in objExpNode.ChildNodes)
                                    {
                                        if (objchilExpNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ExpCustomerRefFullName[expLines] = objchilExpNode.InnerText;
                                        }
                                    }

                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode objchilExpNode in objExpNode.ChildNodes)
                                    {
                                        if (objchilExpNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ExpclassRefFullName[expLines] = objchilExpNode.InnerText;
                                        }
                                    }

                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode objchilExpNode in objExpNode.ChildNodes)
                                    {
                                        if (objchilExpNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ExpSalesTaxFullName[expLines] = objchilExpNode.InnerText;
                                        }
                                    }

                                }
                                if (objExpNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                {
                                    objbilllist.ExpBillableStatus[expLines] = objExpNode.InnerText;
                                }
                            }
                            // The count advances once per expense line element, even if that line
                            // had no TxnLineID. This keeps all expense arrays aligned by line.
                            expLines++;
                        }

                        // Only item lines that are direct children of the bill reach this branch.
                        // Lines nested in a group are read in the group branch below and fill the
                        // GroupLine arrays instead.
                        if (objNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                        {
                            foreach (XmlNode objItemNode in objNode.ChildNodes)
                            {
                                // Item line IDs get the same 36-character cut as expense line IDs,
                                // and shorter IDs are stored as given.
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    if (objItemNode.InnerText.Length > 36)
                                    {
                                        objbilllist.ItemTxnLineID[itemLines] = objItemNode.InnerText.Remove(36, objItemNode.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        objbilllist.ItemTxnLineID[itemLines] = objItemNode.InnerText;
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode objChildItemNode in objItemNode.ChildNodes)
                                    {
                                        if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ItemRefFullName[itemLines] = objChildItemNode.InnerText;
                                        }
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                {
                                    objbilllist.Desc[itemLines] = objItemNode.InnerText;
                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                {
                                    // Quantity, Cost and Amount on item lines use the invariant
                                    // parse. Like the bill amounts, unreadable text throws out of
                                    // the whole load.
                                    objbilllist.Quantity[itemLines] = Convert.ToDecimal(objItemNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                {
                                    objbilllist.UOM[itemLines] = objItemNode.InnerText;
                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                {
                                    objbilllist.Cost[itemLines] = Convert.ToDecimal(objItemNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                {
                                    objbilllist.ItemAmount[itemLines] = Convert.ToDecimal(objItemNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode objChildItemNode in objItemNode.ChildNodes)
                                    {
                                        if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ItemCustomerRefFullName[itemLines] = objChildItemNode.InnerText;
                                        }
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode objChildItemNode in objItemNode.ChildNodes)
                                    {
                                        if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ItemClassRefFullName[itemLines] = objChildItemNode.InnerText;
                                        }
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode objChildItemNode in objItemNode.ChildNodes)
                                    {
                                        if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            objbilllist.ItemSalesTaxFullName[itemLines] = objChildItemNode.InnerText;
                                        }
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                {
                                    objbilllist.ItemBillableStatus[itemLines] = objItemNode.InnerText;
                                }
                            }
                            // Advances once per item line element, keeping the item arrays aligned
                            // by index.
                            itemLines++;
                        }

                        // Each group element fills one slot at GroupLines in GroupTxnLineID and
                        // ItemGroupRefFullName. It also fills one slot at GLine in the GroupLine
                        // arrays for each item line nested in it.
                        if (objNode.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                        {
                            // GLine counts the item lines inside all groups of the bill, so the
                            // GroupLine arrays are indexed across the bill.
                            foreach (XmlNode objItemNode in objNode.ChildNodes)
                            {
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                {
                                    if (objItemNode.InnerText.Length > 36)
                                    {
                                        // The group's own line ID goes here, separate from the IDs
                                        // of the item lines inside it, with the same 36-character
                                        // cut.
                                        objbilllist.GroupTxnLineID[GroupLines] = objItemNode.InnerText.Remove(36, objItemNode.InnerText.Length - 36).Trim();
                                    }
                                    else
                                    {
                                        objbilllist.GroupTxnLineID[GroupLines] = objItemNode.InnerText;
                                    }

                                }
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode objChildItemNode in objItemNode.ChildNodes)
                                    {
                                        if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            // ItemGroupRefFullName shares the GroupLines index
                                            // with GroupTxnLineID, so slot n of both describes the
                                            // n-th group of the bill.
                                            objbilllist.ItemGroupRefFullName[GroupLines] = objChildItemNode.InnerText;
                                        }
                                    }

                                }

                                // Item lines nested in a group go to the GroupLine arrays, not the
                                // bill-level item arrays filled above.
                                if (objItemNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                {
                                    // Every field of this nested line is written at slot GLine,
                                    // and GroupLineGroupIndex receives the same index once the
                                    // line is read. Slots stay within bounds because GLineSize
                                    // counts these nested lines.
                                    foreach (XmlNode objchildItemNode in objItemNode.ChildNodes)
                                    {

                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                        {
                                            if (objchildItemNode.InnerText.Length > 36)
                                            {
                                                // Nested line IDs follow the same rule as other line
                                                // IDs: only IDs over 36 characters are cut and
                                                // trimmed.
                                                objbilllist.GroupLineTxnLineID[GLine] = objchildItemNode.InnerText.Remove(36, objchildItemNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                objbilllist.GroupLineTxnLineID[GLine] = objchildItemNode.InnerText;
                                            }

                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode objChildItemNode in objchildItemNode.ChildNodes)
                                            {
                                                if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    objbilllist.GroupLineItemRefFullName[GLine] = objChildItemNode.InnerText;
                                                }
                                            }

                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                        {
                                            objbilllist.GroupLineDesc[GLine] = objchildItemNode.InnerText;
                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                        {
                                            // Quantity, Cost and Amount on a nested line parse the
                                            // same way as on a bill-level item line, and fail the
                                            // same way.
                                            objbilllist.GroupLineQuantity[GLine] = Convert.ToDecimal(objchildItemNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                        {
                                            objbilllist.GroupLineUOM[GLine] = objchildItemNode.InnerText;
                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                        {
                                            objbilllist.GroupLineCost[GLine] = Convert.ToDecimal(objchildItemNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        {
                                            objbilllist.GroupLineAmount[GLine] = Convert.ToDecimal(objchildItemNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode objChildItemNode in objchildItemNode.ChildNodes)
                                            {
                                                if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    objbilllist.GroupLineCustomerRefFullName[GLine] = objChildItemNode.InnerText;
                                                }
                                            }

                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode objChildItemNode in objchildItemNode.ChildNodes)
                                            {
                                                if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    objbilllist.GroupLineClassRefFullName[GLine] = objChildItemNode.InnerText;
                                                }
                                            }

                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode objChildItemNode in objchildItemNode.ChildNodes)
                                            {
                                                if (objChildItemNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    objbilllist.GroupLineSalesTaxFullName[GLine] = objChildItemNode.InnerText;
                                                }
                                            }

                                        }
                                        if (objchildItemNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        {
                                            objbilllist.GroupLineBillableStatus[GLine] = objchildItemNode.InnerText;
                                        }
                                    }
                                    // For example, take two groups where the first holds 2 lines
                                    // and the second 3. GLine 0 and 1 record group 0, and GLine 2,
                                    // 3 and 4 record group 1, because GroupLines advances only
                                    // after all of a group's children are read.
                                    objbilllist.GroupLineGroupIndex[GLine] = GroupLines;
                                    // Advances once per nested item line, even when that line
                                    // carried none of the fields read above.
                                    GLine++;
                                }
                            }
                            // Advances once per group element, so GroupTxnLineID and
                            // ItemGroupRefFullName stay aligned by group.
                            GroupLines++;
                        }

                    }

                        // A bill is added only after all of its children have been read.
                        Add(objbilllist);
                    }
                    else
                        return null;
                }

                // Frees the parsed document's nodes once every bill has been copied out. The
                // stored raw text is unaffected.
                itemsXmlDoc.RemoveAll();
            }
            // Returns this same collection, holding every entry added by this call and any earlier
            // ones. The only null return is the cancellation branch inside the loop.
            return this;
        }
     }
}
