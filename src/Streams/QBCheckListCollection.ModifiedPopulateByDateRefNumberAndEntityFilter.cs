/*
 * Requests cheque records as XML through QBCommonUtilities.ModifiedGetListFromQuickBook, filtered
 * by a date range, a reference number range and an entity filter, and turns each CheckRet element
 * into a CheckList object that it adds to this collection. Header values such as payee, account,
 * amount, currency, address and linked transaction are stored as single fields. Expense lines,
 * item lines and item group lines go into parallel arrays, indexed by counters that restart for
 * each cheque. GroupLineGroupIndex ties each item line nested in a group back to that group.
 * Before each cheque the loop checks the TransactionImporter form's background worker, and a user
 * cancellation ends the parse with a null result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using EDI.Constant;
using TransactionImporter;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using BriveVel;
using Streams;

namespace Streams
{
    public partial class QBCheckListCollection : Collection<CheckList>
    {
        /// <summary>
        /// Returns this same collection with one CheckList appended per CheckRet in the response,
        /// or null if the user cancels part way. The six arguments are only passed on to the query
        /// call. The collection is not cleared first, so a second call on the same instance adds to
        /// whatever an earlier call left there.
        /// </summary>
        public Collection<CheckList> ModifiedPopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string Qbxml = string.Empty;

            // The request name and all filters go to the query helper in one call, and the XML
            // text it returns is the only input parsed below.
            Qbxml = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            // Declared once but assigned a fresh CheckList for every cheque, so no array or field
            // carries over from one cheque to the next.
            CheckList objCheckList;

            //Code added to Get the ProdView Object
            TransactionImporter.TransactionImporter ProdViewObj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            //Code added to Get the Handle to the Background Worker process.
            BackgroundWorker ProcessWorker = ProdViewObj.backgroundWorkerQBItemLoader;

            // One XmlDocument holds the whole response, and its nodes are cleared at the end of a
            // completed parse.
            XmlDocument XMLDoc = new XmlDocument();

            string DateStr = string.Empty;
            // This is the English name of the current region, not a date format. It is compared
            // below to choose between month-first and day-first output.
            DateStr = RegionInfo.CurrentRegion.EnglishName;

            // Only a non-empty response is loaded and parsed. With an empty one the block is
            // skipped and the method returns the collection unchanged.
            if (Qbxml != string.Empty)
            {
                // LoadXml throws an XmlException on text that is not well-formed XML, and no
                // handler here catches it, so the exception leaves the method.
                XMLDoc.LoadXml(Qbxml);
                // The raw response text is kept in XmlFileData, replacing any value from an
                // earlier call. It stays there even after the parsed nodes are discarded.
                XmlFileData = Qbxml;
                // GetElementsByTagName matches CheckRet elements at any depth and in document
                // order, so cheques are added in the order the response lists them.
                XmlNodeList CheckRetList = XMLDoc.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                // Cancellation is checked once per cheque, before that cheque is built. A cheque
                // already being parsed when the user cancels is still finished and added, and the
                // null return happens at the next iteration.
                foreach (XmlNode IteratorNode in CheckRetList)
                {
                    //Code to Check whether the process is cancelled by the user.
                    if (ProcessWorker.CancellationPending != true)
                    {
                        // The four counters restart at zero for each cheque. ExpCount, ItemCount
                        // and GrpLineCount count direct ExpenseLineRet, ItemLineRet and
                        // ItemGroupLineRet children. GrpLnCount counts ItemLineRet elements nested
                        // inside the group lines.
                        int ExpCount = 0, ItemCount = 0, GrpLineCount = 0, GrpLnCount = 0;
                        objCheckList = new CheckList();
                        // GrpLnSize is the larger of the direct child count and the number of
                        // ItemLineRet elements at any depth under this CheckRet. For example, 5
                        // direct children that include 2 item lines, plus 7 item lines nested in
                        // groups, give Max(5, 9) = 9 slots.
                        int GrpLnSize = Math.Max(IteratorNode.ChildNodes.Count, ((XmlElement)IteratorNode).GetElementsByTagName(QBCheckList.ItemLineRet.ToString()).Count);
                        // Every line array has at least as many slots as the CheckRet has direct
                        // children. Each expense, item or group line is itself one child, and the
                        // GroupLine* arrays also have one slot per ItemLineRet at any depth, so no
                        // counter can go past the array length. For example, a cheque with 12 children where 3
                        // are ExpenseLineRet gets 12 slots, and only indexes 0 to 2 are filled.
                        // The unused slots stay null.
                        objCheckList.Cost = new decimal?[IteratorNode.ChildNodes.Count];
                        // Desc, Cost, Quantity and UOM have no Item prefix, but they are item line
                        // arrays indexed by ItemCount.
                        objCheckList.Desc = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpAmount = new decimal?[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpBillableStatus = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpMemo = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.GroupLineAmount = new decimal?[GrpLnSize];
                        objCheckList.GroupLineBillableStatus = new string[GrpLnSize];
                        objCheckList.GroupLineCost = new decimal?[GrpLnSize];
                        objCheckList.GroupLineDesc = new string[GrpLnSize];
                        objCheckList.GroupLineQuantity = new decimal?[GrpLnSize];
                        objCheckList.GroupLineTxnLineID = new string[GrpLnSize];
                        // GroupLineGroupIndex is the only int array. Each filled slot holds the
                        // GrpLineCount of the group that owns that nested item line.
                        objCheckList.GroupLineGroupIndex = new int?[GrpLnSize];
                        objCheckList.GroupLineUOM = new string[GrpLnSize];
                        // GroupTxnLineID and ItemGroupFullName are sized by the direct child count
                        // and indexed by GrpLineCount, one slot per group. The GroupLine* arrays,
                        // sized by GrpLnSize, are indexed by GrpLnCount, one slot per nested item
                        // line.
                        objCheckList.GroupTxnLineID = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemAmount = new decimal?[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemBillableStatus = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemTxnLineID = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.Quantity = new decimal?[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpAccountfullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpClassName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpCustomerFullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpSalesTaxCodefullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ExpTxnLineID = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.GroupLineClassFullName = new string[GrpLnSize];
                        objCheckList.GroupLineCustomerFullName = new string[GrpLnSize];
                        objCheckList.GroupLineItemFullName = new string[GrpLnSize];
                        objCheckList.GroupLineSalesTaxCodeFullName = new string[GrpLnSize];
                        objCheckList.ItemClassFullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemCustomerFullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemFullName = new string[IteratorNode.ChildNodes.Count];
                        // Despite the Item prefix, this array is indexed by GrpLineCount and holds
                        // one group name per ItemGroupLineRet.
                        objCheckList.ItemGroupFullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.ItemSalesTaxCodeFullName = new string[IteratorNode.ChildNodes.Count];
                        objCheckList.UOM = new string[IteratorNode.ChildNodes.Count];
                        // Each direct child is tested against every tag name with separate if
                        // statements, not else-if. Because the names differ, at most one branch
                        // does work for a given child. Children matching no name are skipped, and
                        // a repeated tag overwrites the earlier value of a single-valued field.
                        foreach (XmlNode ChildNode in IteratorNode.ChildNodes)
                        {
                            // TxnID is read only from a direct child of CheckRet. The TxnID inside
                            // LinkedTxn is one level deeper and goes to LinkedTxnID instead.
                            if (ChildNode.Name.Equals(QBCheckList.TxnID.ToString()))
                            {
                                objCheckList.TxnID = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                // Only the FullName child of AccountRef is kept, and any other
                                // children are passed over. Expense lines carry their own
                                // AccountRef, but those are nested inside ExpenseLineRet and never
                                // reach this branch.
                                foreach (XmlNode ChildFillName in ChildNode.ChildNodes)
                                {
                                    if (ChildFillName.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.AccountFullName = ChildFillName.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                // Same pattern as AccountRef: the payee's FullName is stored, and
                                // a PayeeEntityRef without a FullName leaves PayeeEntityFullName
                                // unset.
                                foreach (XmlNode ChildFillName in ChildNode.ChildNodes)
                                {
                                    if (ChildFillName.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.PayeeEntityFullName = ChildFillName.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                            {
                                objCheckList.RefNumber = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                // Any exception from the conversion is caught, so an unparsable
                                // date never stops the import.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, so which
                                    // input forms it accepts depends on the machine's regional
                                    // settings.
                                    DateTime dtInBillCollection = Convert.ToDateTime(ChildNode.InnerText);
                                    // Only the exact English name "United States" gets MM/dd/yyyy.
                                    // Every other region gets dd/MM/yyyy. For example, a parsed 3
                                    // April 2015 becomes 04/03/2015 or 03/04/2015.
                                    if(DateStr == "United States")
                                        objCheckList.TxnDate = dtInBillCollection.ToString("MM/dd/yyyy");
                                    else
                                        objCheckList.TxnDate = dtInBillCollection.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // When parsing fails, the original text is stored unchanged.
                                    // TxnDate can therefore hold either a reformatted date or the
                                    // raw response text.
                                    objCheckList.TxnDate = ChildNode.InnerText; 
                                }
                                
                            }
                            // Only the cheque's own Amount is read here. Line amounts sit inside
                            // line elements and are read in the line branches further down.
                            if (ChildNode.Name.Equals(QBCheckList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and is not guarded.
                                // Text it cannot parse throws out of the whole method.
                                objCheckList.Amount = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the FullName under CurrencyRef is kept, in CurrencyFullName.
                            if (ChildNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ChildNodeFull in ChildNode.ChildNodes)
                                {
                                    if (ChildNodeFull.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.CurrencyFullName = ChildNodeFull.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate and AmountInHomeCurrency use the same
                                // invariant-culture parse as Amount. A period is the decimal
                                // separator, so text such as 1.25 reads as 1.25 whatever the
                                // machine's region.
                                objCheckList.ExchangeRate = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (ChildNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                objCheckList.AmountInHomeCurrency = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (ChildNode.Name.Equals(QBCheckList.Memo.ToString()))
                            {
                                objCheckList.Memo = ChildNode.InnerText;
                            }
                            // Address1 to Address5 are filled from Addr1 to Addr5 by element name.
                            // A missing Addr line leaves its own field unset rather than shifting
                            // later lines up.
                            if (ChildNode.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode ChildAddr in ChildNode.ChildNodes)
                                {
                                    if (ChildAddr.Name.Equals(QBCheckList.Addr1.ToString()))
                                    {
                                        objCheckList.Address1 = ChildAddr.InnerText;
                                    }
                                    if (ChildAddr.Name.Equals(QBCheckList.Addr2.ToString()))
                                    {
                                        objCheckList.Address2 = ChildAddr.InnerText;
                                    }
                                    if (ChildAddr.Name.Equals(QBCheckList.Addr3.ToString()))
                                    {
                                        objCheckList.Address3 = ChildAddr.InnerText;
                                    }
                                    if (ChildAddr.Name.Equals(QBCheckList.Addr4.ToString()))
                                    {
                                        objCheckList.Address4 = ChildAddr.InnerText;
                                    }
                                    if (ChildAddr.Name.Equals(QBCheckList.Addr5.ToString()))
                                    {
                                        objCheckList.Address5 = ChildAddr.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted and IsTaxIncluded are stored as the raw element text,
                            // not converted to bool.
                            if (ChildNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                            {
                                objCheckList.IsToBePrinted = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                            {
                                objCheckList.IsTaxIncluded = ChildNode.InnerText;
                            }
                            // Each LinkedTxn overwrites LinkedTxnID and LinkedRefNumber. When a
                            // cheque links to several transactions, only the last one in document
                            // order is kept.
                            if (ChildNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode ChildLinkd in ChildNode.ChildNodes)
                                {
                                    if (ChildLinkd.Name.Equals(QBCheckList.TxnID.ToString()))
                                    {
                                        objCheckList.LinkedTxnID = ChildLinkd.InnerText;
                                    }
                                    if (ChildLinkd.Name.Equals(QBCheckList.RefNumber.ToString()))
                                    {
                                        objCheckList.LinkedRefNumber = ChildLinkd.InnerText;
                                    }
                                }
                            }
                            //Code to get the Expense Line Details for each Check
                            if (ChildNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Everything from one expense line goes into index ExpCount of the
                                // Exp* arrays, which keeps them parallel. For example, slot 0 of
                                // ExpAmount, ExpMemo and ExpAccountfullName all describe the first
                                // expense line.
                                foreach (XmlNode ExpLnRetChild in ChildNode.ChildNodes)
                                {
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36, which are then trimmed. An ID of 36 characters
                                        // or fewer is stored as it is, untrimmed. For example, a
                                        // 40-character ID loses its last 4 characters.
                                        if (ExpLnRetChild.InnerText.Length > 36)
                                        {
                                            objCheckList.ExpTxnLineID[ExpCount] = ExpLnRetChild.InnerText.Remove(36, ((ExpLnRetChild.InnerText).Length) - 36).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.ExpTxnLineID[ExpCount] = ExpLnRetChild.InnerText;
                                        }

                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccFullChild in ExpLnRetChild.ChildNodes)
                                        {
                                            if (AccFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpAccountfullName[ExpCount] = AccFullChild.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        objCheckList.ExpAmount[ExpCount] = Convert.ToDecimal(ExpLnRetChild.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        objCheckList.ExpMemo[ExpCount] = ExpLnRetChild.InnerText;
                                    }
                                    // Customer, class and sales tax code each store only the
                                    // FullName under their Ref element, in the same ExpCount slot
                                    // as the rest of the line.
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustFullChild in ExpLnRetChild.ChildNodes)
                                        {
                                            if (CustFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpCustomerFullName[ExpCount] = CustFullChild.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClsFullChlid in ExpLnRetChild.ChildNodes)
                                        {
                                            if (ClsFullChlid.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpClassName[ExpCount] = ClsFullChlid.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode STaxFullChld in ExpLnRetChild.ChildNodes)
                                        {
                                            if (STaxFullChld.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpSalesTaxCodefullName[ExpCount] = STaxFullChld.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLnRetChild.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        objCheckList.ExpBillableStatus[ExpCount] = ExpLnRetChild.InnerText;
                                    }
                                }
                                // ExpCount advances once per ExpenseLineRet even when none of its
                                // children matched. A line with no recognised fields still uses a
                                // slot, and every array entry in that slot stays null.
                                ExpCount++;
                            }
                            //Code added to get the Item Line Details for Each Check
                            if (ChildNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                // Item lines fill Desc, Quantity, UOM, Cost, ItemAmount and the
                                // Item* name arrays at index ItemCount. Only ItemLineRet elements
                                // that are direct children of CheckRet reach this branch, so item
                                // lines inside a group never advance ItemCount.
                                foreach (XmlNode ItemLnRetChild in ChildNode.ChildNodes)
                                {
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut as the expense line ID.
                                        if (ItemLnRetChild.InnerText.Length > 36)
                                        {
                                            objCheckList.ItemTxnLineID[ItemCount] = ItemLnRetChild.InnerText.Remove(36, ((ItemLnRetChild.InnerText).Length) - 36).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.ItemTxnLineID[ItemCount] = ItemLnRetChild.InnerText;
                                        }
                                    }
                                    // Only the FullName under ItemRef is stored in ItemFullName,
                                    // and other children of ItemRef are ignored.
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemFullChild in ItemLnRetChild.ChildNodes)
                                        {
                                            if (ItemFullChild.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objCheckList.ItemFullName[ItemCount] = ItemFullChild.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        objCheckList.Desc[ItemCount] = ItemLnRetChild.InnerText;
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        objCheckList.Quantity[ItemCount] = Convert.ToDecimal(ItemLnRetChild.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        objCheckList.UOM[ItemCount] = ItemLnRetChild.InnerText;
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        objCheckList.Cost[ItemCount] = Convert.ToDecimal(ItemLnRetChild.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        objCheckList.ItemAmount[ItemCount] = Convert.ToDecimal(ItemLnRetChild.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // As with expense lines, customer, class and sales tax code
                                    // store just the FullName under their Ref element, at the same
                                    // ItemCount slot as the rest of the item line.
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustFullChild in ItemLnRetChild.ChildNodes)
                                        {
                                            if (CustFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemCustomerFullName[ItemCount] = CustFullChild.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClsFullChlid in ItemLnRetChild.ChildNodes)
                                        {
                                            if (ClsFullChlid.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemClassFullName[ItemCount] = ClsFullChlid.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode STaxFullChld in ItemLnRetChild.ChildNodes)
                                        {
                                            if (STaxFullChld.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemSalesTaxCodeFullName[ItemCount] = STaxFullChld.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLnRetChild.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        objCheckList.ItemBillableStatus[ItemCount] = ItemLnRetChild.InnerText;
                                    }
                                }
                                // Advanced after each direct item line, under the same rule as
                                // ExpCount, so unmatched lines still take a slot.
                                ItemCount++;
                            }
                            //Code to get the Item Group line details for each Check
                            if (ChildNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // GrpLnCount indexes the GroupLine* arrays and runs on across every
                                // ItemGroupLineRet of the cheque. Item lines of a later group follow
                                // those of earlier groups.
                                foreach (XmlNode GrpLnRetChild in ChildNode.ChildNodes)
                                {
                                    // The group's own TxnLineID goes into GroupTxnLineID at
                                    // GrpLineCount, with the same 36-character cut. The IDs of
                                    // nested item lines go into GroupLineTxnLineID at GrpLnCount.
                                    if (GrpLnRetChild.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (GrpLnRetChild.InnerText.Length > 36)
                                        {
                                            objCheckList.GroupTxnLineID[GrpLineCount] = GrpLnRetChild.InnerText.Remove(36, ((GrpLnRetChild.InnerText).Length) - 36).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.GroupTxnLineID[GrpLineCount] = GrpLnRetChild.InnerText;
                                        }
                                    }
                                    // ItemGroupFullName is written at GrpLineCount, so it lines up
                                    // with GroupTxnLineID and not with the ItemCount-indexed item
                                    // arrays.
                                    if (GrpLnRetChild.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode GrpLnFullChild in GrpLnRetChild.ChildNodes)
                                        {
                                            if (GrpLnFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemGroupFullName[GrpLineCount] = GrpLnFullChild.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills one slot of the GroupLine*
                                    // arrays at GrpLnCount, reading the same element names as a
                                    // direct item line does.
                                    if (GrpLnRetChild.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode GrpItemRetChild in GrpLnRetChild.ChildNodes)
                                        {
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut as the other line IDs,
                                                // applied to the nested item line's ID.
                                                if (GrpItemRetChild.InnerText.Length > 36)
                                                {
                                                    objCheckList.GroupLineTxnLineID[GrpLnCount] = GrpItemRetChild.InnerText.Remove(36, ((GrpItemRetChild.InnerText).Length) - 36).Trim();
                                                }
                                                else
                                                {
                                                    objCheckList.GroupLineTxnLineID[GrpLnCount] = GrpItemRetChild.InnerText;
                                                }
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode GrpItemFullChild in GrpItemRetChild.ChildNodes)
                                                {
                                                    if (GrpItemFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineItemFullName[GrpLnCount] = GrpItemFullChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                objCheckList.GroupLineDesc[GrpLnCount] = GrpItemRetChild.InnerText;
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                objCheckList.GroupLineQuantity[GrpLnCount] = Convert.ToDecimal(GrpItemRetChild.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                objCheckList.GroupLineUOM[GrpLnCount] = GrpItemRetChild.InnerText;
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                objCheckList.GroupLineCost[GrpLnCount] = Convert.ToDecimal(GrpItemRetChild.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                objCheckList.GroupLineAmount[GrpLnCount] = Convert.ToDecimal(GrpItemRetChild.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // Customer, class and sales tax code again keep only
                                            // the FullName under their Ref element, now at the
                                            // GrpLnCount slot.
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustFullChild in GrpItemRetChild.ChildNodes)
                                                {
                                                    if (CustFullChild.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineCustomerFullName[GrpLnCount] = CustFullChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClsFullChlid in GrpItemRetChild.ChildNodes)
                                                {
                                                    if (ClsFullChlid.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineClassFullName[GrpLnCount] = ClsFullChlid.InnerText;
                                                    }
                                                }
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode STaxFullChld in GrpItemRetChild.ChildNodes)
                                                {
                                                    if (STaxFullChld.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineSalesTaxCodeFullName[GrpLnCount] = STaxFullChld.InnerText;
                                                    }
                                                }
                                            }
                                            if (GrpItemRetChild.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                objCheckList.GroupLineBillableStatus[GrpLnCount] = GrpItemRetChild.InnerText;
                                            }
                                        }
                                        // Links the nested line back to its group. For example, a
                                        // first group with two item lines and a second group with
                                        // one give GroupLineGroupIndex values 0, 0, 1 in slots 0,
                                        // 1, 2, while GroupTxnLineID[0] and [1] hold the two
                                        // groups' own IDs.
                                        objCheckList.GroupLineGroupIndex[GrpLnCount] = GrpLineCount;
                                        // Advanced only after a nested item line, so children of a
                                        // group that are not ItemLineRet take no GroupLine* slot.
                                        GrpLnCount++;
                                    }
                                }
                                // Advanced once per ItemGroupLineRet, after all its nested lines
                                // have been tagged with the current value.
                                GrpLineCount++;
                            }
                        }
                        // The cheque is added only after all its children are read. If a decimal
                        // conversion throws first, the partly built object is never added.
                        this.Add(objCheckList);
                    }
                    //If the process is cancelled by the user, then this block of code is executed.
                    else
                    {
                        // The caller gets null instead of the collection, but cheques added before
                        // the cancellation stay in it. XMLDoc is not cleared on this path.
                        return null;
                    }
                }

                // Clears the parsed nodes once every cheque has been read. XmlFileData still holds
                // the response text.
                XMLDoc.RemoveAll();
            }
            // Returns the collection itself, which includes any cheques from earlier calls. When
            // the response was empty, nothing was added by this call.
            return this;
        }
    }
}
