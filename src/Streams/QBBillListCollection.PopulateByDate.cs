/*
 * Builds BillList records from a bill query ("BillQueryRq") over a date range and appends them to
 * this collection. The XML text from QBCommonUtilities is loaded into an XmlDocument. Each BillRet
 * element becomes one BillList: header fields are plain values, and expense, item and item-group
 * lines go into parallel arrays with one slot per line. Each line type fills its arrays through
 * its own counter, and nested item lines of groups point back to their group slot through
 * GroupLineGroupIndex. Before each bill the method polls the background worker of the open
 * TransactionImporter form, and a pending cancellation ends the call with null.
 */
using System;
using System.Collections.Generic;

using Streams;
using System.Xml;
using System.Globalization;
using BriveVel;

namespace Streams
{
    public partial class QBBillListCollection : System.Collections.ObjectModel.Collection<BillList>
    {
        /// <summary>
        /// The file name and both dates go straight to the query helper. The method returns this
        /// same collection, or null when cancelled. Nothing here clears the collection first, so a
        /// second call appends its bills after those of the first; a caller that wants only one
        /// range has to clear it before calling.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string XmlAllData = string.Empty;
            // The request name and date range go to the helper, and its returned string is the
            // only input parsed below. An empty result skips all parsing, so the method then
            // returns the collection unchanged.
            XmlAllData = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate);
            BillList BilllistObj;
            // Finds the open form by the name "TransactionImporter" to reach its background
            // worker. The form must be open: FormCollection's indexer gives null for an unknown
            // name, and reading the worker on the next line then throws a NullReferenceException.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker; this method reports no progress
            // through it.
            System.ComponentModel.BackgroundWorker worker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string RegionName = string.Empty;
            // The region's English name is read once per call and picks the date format for every
            // bill. If the region changes during the loop, this call does not see it.
            RegionName = RegionInfo.CurrentRegion.EnglishName;
            if (XmlAllData != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well-formed XML. Nothing here
                // catches it, so the exception reaches the caller and no bills are added.
                outputXMLDoc.LoadXml(XmlAllData);
                // Keeps the raw response text on the instance. It is set only for a non-empty
                // response, so an empty one leaves any earlier value in place.
                XmlFileData = XmlAllData;
                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are added in the order the response lists them.
                XmlNodeList BillRetNodeList = outputXMLDoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                foreach (XmlNode BillRetNode in BillRetNodeList)
                {
                       // Cancellation is checked once per bill, before any of its fields are read.
                       // A bill that has started parsing is always finished and added before the
                       // next check.
                       if (!worker.CancellationPending)
                    {
                        // These counters give the next free slot in the expense, item, item-group
                        // and group item-line arrays. They start at zero for each bill, so one
                        // bill's lines never move another bill's indexes.
                        int TxnLineCnt = 0;
                        int ItemTxnLineCnt = 0;
                        int ItemGroupTxnLineCnt = 0;
                        int GroupLineItemTotal = 0;
                        // A fresh BillList for each bill. Any field whose element is absent from
                        // the bill's XML keeps its default, and every line-array slot that is
                        // never written stays null.
                        BilllistObj = new BillList();
                        // Every line array is sized to the bill's total child-node count, so a
                        // bill can never hold more expense, item or group lines than it has direct
                        // children. The GroupLine arrays are also large enough for every item line
                        // nested in the bill's groups. Each line type then writes from index 0
                        // upward with its own counter.
                        int GroupLineSize = Math.Max(BillRetNode.ChildNodes.Count, BillRetNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // Expense-line arrays are indexed by TxnLineCnt. Example: a bill with 12
                        // direct children gets 12-slot arrays even if it has only two expense
                        // lines, so slots 2 to 11 stay null.
                        BilllistObj.TxnLineID = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.AccountRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpclassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpMemo = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ExpSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];

                        //BillList for item
                        BilllistObj.ItemTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.Desc = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.Cost = new decimal?[BillRetNode.ChildNodes.Count];
                        // Worked GroupLineSize: a bill with 10 direct children and two item groups
                        // of 8 nested item lines each has 16 nested lines. These GroupLine arrays
                        // get max(10, 16) = 16 slots, while the per-child arrays keep 10.
                        BilllistObj.GroupLineAmount = new decimal?[GroupLineSize];
                        BilllistObj.GroupLineBillableStatus = new string[GroupLineSize];
                        BilllistObj.GroupLineClassRefFullName = new string[GroupLineSize];
                        BilllistObj.GroupLineCost = new decimal?[GroupLineSize];
                        BilllistObj.GroupLineCustomerRefFullName = new string[GroupLineSize];
                        BilllistObj.GroupLineDesc = new string[GroupLineSize];
                        BilllistObj.GroupLineItemRefFullName = new string[GroupLineSize];
                        BilllistObj.GroupLineQuantity = new decimal?[GroupLineSize];
                        BilllistObj.GroupLineSalesTaxFullName = new string[GroupLineSize];
                        BilllistObj.GroupLineTxnLineID = new string[GroupLineSize];
                        // For each nested item line, holds the ItemGroupTxnLineCnt slot of the
                        // group it came from. This is how a GroupLine entry is matched to
                        // GroupTxnLineID and ItemGroupRefFullName.
                        BilllistObj.GroupLineGroupIndex = new int?[GroupLineSize];
                        BilllistObj.GroupLineUOM = new string[GroupLineSize];
                        // Group-level arrays (this one and ItemGroupRefFullName) are indexed by
                        // ItemGroupTxnLineCnt, with one slot per ItemGroupLineRet rather than per
                        // nested item.
                        BilllistObj.GroupTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemClassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemGroupRefFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.ItemSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];
                        BilllistObj.Quantity = new decimal?[BillRetNode.ChildNodes.Count];
                        

                        // Each direct child is tested against every known element name in turn. No
                        // branch stops the others, and a child with an unknown name matches
                        // nothing and is skipped. The order of line elements among the children
                        // decides which slot each line gets.
                        foreach (XmlNode childnode in BillRetNode.ChildNodes)
                        {
                            if (childnode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // If a header element appears more than once, each later copy
                                // overwrites the earlier value, so the last one wins.
                                BilllistObj.TxnID = childnode.InnerText;
                            }
                            if (childnode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Reference elements are walked only for their FullName child;
                                // every other child of the reference is ignored.
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BilllistObj.VendorRefFullName = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            // The bill's payables account name is kept apart from the per-line
                            // AccountRefFullName array filled by expense lines.
                            if (childnode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BilllistObj.APAccountRefFullName = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            if (childnode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Any
                                    // failure falls to the catch below, which keeps the raw text
                                    // instead of stopping the load.
                                    DateTime date = Convert.ToDateTime(childnode.InnerText);
                                    // Only the exact English name "United States" gives
                                    // month-first output. Every other region gets day-first, so
                                    // 2014-03-05 becomes 03/05/2014 or 05/03/2014.
                                    if (RegionName == "United States")
                                        BilllistObj.TxnDate = date.ToString("MM/dd/yyyy");
                                    else
                                        BilllistObj.TxnDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The catch takes every exception, so an unparseable date is
                                    // stored exactly as received, in whatever format the response
                                    // used.
                                    BilllistObj.TxnDate = childnode.InnerText;
                                }

                            }
                            if (childnode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // DueDate follows the same parse, region choice and raw-text
                                    // fallback as TxnDate.
                                    DateTime date = Convert.ToDateTime(childnode.InnerText);
                                    if (RegionName == "United States")
                                        BilllistObj.DueDate = date.ToString("MM/dd/yyyy");
                                    else
                                        BilllistObj.DueDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    BilllistObj.DueDate = childnode.InnerText;
                                }
                            }
                            if (childnode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture here and throws on
                                // text it cannot parse. A malformed amount ends the whole load,
                                // because this conversion has no catch around it.
                                BilllistObj.AmountDue = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childnode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BilllistObj.CurrencyRefFullName = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate, AmountDueInHomeCurrency and OpenAmount are also parsed
                            // with the invariant culture, and like AmountDue they have no catch
                            // around them.
                            if (childnode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                BilllistObj.ExchangeRate = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childnode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                BilllistObj.AmountDueInHomecurrency = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber, Memo, IsTaxIncluded and IsPaid are stored as the raw text
                            // of their elements. IsTaxIncluded and IsPaid are kept as strings, not
                            // turned into booleans.
                            if (childnode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                BilllistObj.RefNumber = childnode.InnerText;
                            }
                            if (childnode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        BilllistObj.TermsRefFullName = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            if (childnode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                BilllistObj.Memo = childnode.InnerText;
                            }
                            if (childnode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                BilllistObj.IsTaxIncluded = childnode.InnerText;
                            }
                            // This reads only the bill-level SalesTaxCodeRef. The loop sees only
                            // direct children, so SalesTaxCodeRef elements inside lines are
                            // reached only through the line branches below and never overwrite
                            // this value.
                            if (childnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BilllistObj.SalesTaxCodeRefFullName = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            if (childnode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                BilllistObj.IsPaid = childnode.InnerText;
                            }
                            // Only the TxnID child is read. With several LinkedTxn elements each
                            // one overwrites LinkedTxnID, so only the last linked transaction's ID
                            // is kept.
                            if (childnode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode ValueListChildNode in childnode.ChildNodes)
                                {
                                    if (ValueListChildNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        BilllistObj.LinkedTxnID = ValueListChildNode.InnerText;
                                    }
                                }
                            }
                            if (childnode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                BilllistObj.OpenAmount = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
                            }
                            

                            // Each ExpenseLineRet fills the slot at TxnLineCnt. Example: children
                            // TxnID, ExpenseLineRet, ItemLineRet, ExpenseLineRet give expense
                            // slots 0 and 1 and item slot 0, because each line type counts on its
                            // own.
                            if (childnode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode ExpLine in childnode.ChildNodes)
                                {
                                    if (ExpLine.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters is cut to its
                                        // first 36 and trimmed. A shorter or exactly 36-character
                                        // ID is stored as received, untrimmed. Example: a
                                        // 40-character ID keeps characters 0 to 35.
                                        if (ExpLine.InnerText.Length > 36)
                                        {
                                            BilllistObj.TxnLineID[TxnLineCnt] = ExpLine.InnerText.Remove(36, ExpLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            BilllistObj.TxnLineID[TxnLineCnt] = ExpLine.InnerText;
                                        }
                                    }
                                    // An expense line's account reference is stored per slot in
                                    // AccountRefFullName, separate from the bill's
                                    // APAccountRefFullName.
                                    if (ExpLine.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ExpLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.AccountRefFullName[TxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // The same Amount element name is routed by the line type
                                        // that contains it: here it goes to ExpAmount, and in item
                                        // lines to ItemAmount.
                                        BilllistObj.ExpAmount[TxnLineCnt] = Convert.ToDecimal(ExpLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        BilllistObj.ExpMemo[TxnLineCnt] = ExpLine.InnerText;
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ExpLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ExpCustomerRefFullName[TxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ExpLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ExpclassRefFullName[TxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ExpLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ExpSalesTaxFullName[TxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        BilllistObj.ExpBillableStatus[TxnLineCnt] = ExpLine.InnerText;
                                    }
                                }
                                // The counter moves on after the whole line, even if none of its
                                // children matched, so an empty ExpenseLineRet still takes a slot
                                // of all-null values.
                                TxnLineCnt = TxnLineCnt + 1;
                            }

                            // Item lines mirror expense lines with their own counter
                            // ItemTxnLineCnt, so item slot numbers do not depend on how many
                            // expense lines came before.
                            if (childnode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemLine in childnode.ChildNodes)
                                {
                                    if (ItemLine.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Item line IDs get the same 36-character cut and trim as
                                        // expense line IDs.
                                        if (ItemLine.InnerText.Length > 36)
                                        {
                                            BilllistObj.ItemTxnLineID[ItemTxnLineCnt] = ItemLine.InnerText.Remove(36, ItemLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            BilllistObj.ItemTxnLineID[ItemTxnLineCnt] = ItemLine.InnerText;
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ItemRefFullName[ItemTxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        BilllistObj.Desc[ItemTxnLineCnt] = ItemLine.InnerText;
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // A missing Quantity or Cost leaves that slot null, since
                                        // these arrays hold nullable decimals.
                                        BilllistObj.Quantity[ItemTxnLineCnt] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        BilllistObj.UOM[ItemTxnLineCnt] = ItemLine.InnerText;
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        BilllistObj.Cost[ItemTxnLineCnt] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        BilllistObj.ItemAmount[ItemTxnLineCnt] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ItemCustomerRefFullName[ItemTxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ItemClassRefFullName[ItemTxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ItemSalesTaxFullName[ItemTxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        BilllistObj.ItemBillableStatus[ItemTxnLineCnt] = ItemLine.InnerText;
                                    }
                                }
                                // Advanced once per ItemLineRet that sits directly under the bill.
                                // Item lines nested inside groups do not move this counter.
                                ItemTxnLineCnt = ItemTxnLineCnt + 1;
                            }

                            // An ItemGroupLineRet fills one slot of the group arrays at
                            // ItemGroupTxnLineCnt, and one GroupLine slot for each ItemLineRet
                            // nested directly inside it.
                            if (childnode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // This counter continues from the previous ItemGroupLineRet of the
                                // bill, so each group's nested item lines follow those of earlier
                                // groups in the GroupLine arrays.
                                int GroupLineItemCount = GroupLineItemTotal;
                                foreach (XmlNode ItemGroupLine in childnode.ChildNodes)
                                {
                                    if (ItemGroupLine.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupLine.InnerText.Length > 36)
                                        {
                                            BilllistObj.GroupTxnLineID[ItemGroupTxnLineCnt] = ItemGroupLine.InnerText.Remove(36, ItemGroupLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            BilllistObj.GroupTxnLineID[ItemGroupTxnLineCnt] = ItemGroupLine.InnerText;
                                        }
                                    }
                                    // The FullName of ItemGroupRef names the group itself, so it
                                    // goes to the per-group slot and not to any nested line.
                                    if (ItemGroupLine.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemGroupLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BilllistObj.ItemGroupRefFullName[ItemGroupTxnLineCnt] = ValueListChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet children directly under the group are read.
                                    // Their fields go to the GroupLine arrays at
                                    // GroupLineItemCount, never to the plain item arrays.
                                    if (ItemGroupLine.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode ValueListChildNode in ItemGroupLine.ChildNodes)
                                        {
                                            if (ValueListChildNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (ValueListChildNode.InnerText.Length > 36)
                                                {
                                                    BilllistObj.GroupLineTxnLineID[GroupLineItemCount] = ValueListChildNode.InnerText.Remove(36, ValueListChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    BilllistObj.GroupLineTxnLineID[GroupLineItemCount] = ValueListChildNode.InnerText;
                                                }
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemgroupSubNode in ValueListChildNode.ChildNodes)
                                                {
                                                    if (itemgroupSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        BilllistObj.GroupLineItemRefFullName[GroupLineItemCount] = itemgroupSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                BilllistObj.GroupLineDesc[GroupLineItemCount] = ValueListChildNode.InnerText;
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts are parsed
                                                // with the invariant culture. A missing one leaves
                                                // its GroupLine slot null.
                                                BilllistObj.GroupLineQuantity[GroupLineItemCount] = Convert.ToDecimal(ValueListChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                BilllistObj.GroupLineUOM[GroupLineItemCount] = ValueListChildNode.InnerText;
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                BilllistObj.GroupLineCost[GroupLineItemCount] = Convert.ToDecimal(ValueListChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                BilllistObj.GroupLineAmount[GroupLineItemCount] = Convert.ToDecimal(ValueListChildNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode itemgroupSubNode in ValueListChildNode.ChildNodes)
                                                {
                                                    if (itemgroupSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        BilllistObj.GroupLineCustomerRefFullName[GroupLineItemCount] = itemgroupSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode itemgroupSubNode in ValueListChildNode.ChildNodes)
                                                {
                                                    if (itemgroupSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        BilllistObj.GroupLineClassRefFullName[GroupLineItemCount] = itemgroupSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode itemgroupSubNode in ValueListChildNode.ChildNodes)
                                                {
                                                    if (itemgroupSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        BilllistObj.GroupLineSalesTaxFullName[GroupLineItemCount] = itemgroupSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ValueListChildNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                BilllistObj.GroupLineBillableStatus[GroupLineItemCount] = ValueListChildNode.InnerText;
                                            }

                                        }
                                        // Tags the nested line with its group's slot before the
                                        // counter advances. Example: group 0 with two item lines
                                        // and group 1 with one give GroupLine slots 0 and 1 tagged
                                        // 0, and slot 2 tagged 1.
                                        BilllistObj.GroupLineGroupIndex[GroupLineItemCount] = ItemGroupTxnLineCnt;
                                        GroupLineItemCount = GroupLineItemCount + 1;
                                    }
                                }
                                // Saves the running count, so the next group in this bill
                                // continues after the slots just used instead of overwriting them.
                                GroupLineItemTotal = GroupLineItemCount;
                                // Advances only after all nested lines are tagged, so every line
                                // of this group carries the same group index.
                                ItemGroupTxnLineCnt = ItemGroupTxnLineCnt + 1;
                            }
                        }
                        // Collection<T>.Add appends the finished bill, and only after every child
                        // has been read. A bill interrupted by an exception is never added.
                        Add(BilllistObj);
                    }
                       else
                       {
                           //This return null is using to overcome error while cancelling the process
                           return null;
                       }
                    
                }

                // RemoveAll empties the parsed document after the last bill. A cancellation
                // returns before this point and skips it.
                outputXMLDoc.RemoveAll();
            }
            // Returns this instance itself, which holds the bills added now together with any that
            // were already present.
            return this;
        }
    }
}
