/*
 * Queries checks for a date range and entity filter through QBCommonUtilities, parses each
 * CheckRet element of the XML response into a CheckList, and appends it to this collection. The
 * method walks each check's direct children. It copies header fields, then fills parallel per-line
 * arrays for expense lines, item lines, item-group lines and the item lines nested in groups, with
 * a separate running index for each kind. Between checks it polls the TransactionImporter form's
 * background worker, so a cancel request ends the load with a null result. The raw response text
 * is kept in XmlFileData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TransactionImporter;
using BriveVel;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{    
    public partial class QBCheckListCollection : Collection<CheckList>
    {
        /// <summary>
        /// Returns this same collection with one CheckList appended per CheckRet in the response.
        /// It returns null instead if the background worker asks to cancel before a check is
        /// parsed. Checks already held by the collection stay, because nothing here clears it, so a
        /// second call appends to the first call's results. An empty response skips parsing and
        /// returns the collection unchanged.
        /// </summary>
        public Collection<CheckList> ModifiedPopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string resXmlOut = string.Empty;
            // The request name and the four arguments go straight to the shared query helper. Its
            // result is the raw response text, and an empty string is treated below as no data.
            resXmlOut = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            CheckList chkLst;
            // The worker used for cancellation is found through the open form named
            // TransactionImporter, so this method expects that form to be open. The cast and the
            // field read run before any response is parsed.
            TransactionImporter.TransactionImporter transImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker bgWorker = transImporter.backgroundWorkerQBItemLoader;
            // One XmlDocument holds the whole response. Its nodes are cleared with RemoveAll only
            // after every check has been read.
            System.Xml.XmlDocument vendorDoc = new System.Xml.XmlDocument();
            string RegionName = string.Empty;
            // The region's English name is read once here and decides the TxnDate text format for
            // every check in this call.
            RegionName = RegionInfo.CurrentRegion.EnglishName;
            // With an empty response, no XML is loaded and XmlFileData keeps its earlier value.
            // The method then falls through and returns the collection as it is.
            if (resXmlOut != string.Empty)
            {
                // LoadXml throws on text that isn't well-formed XML. Nothing here catches it, so
                // the exception reaches the caller before any check is added.
                vendorDoc.LoadXml(resXmlOut);
                // The raw response is stored on the collection before parsing starts, so it is set
                // even if a later check fails to parse.
                this.XmlFileData = resXmlOut;
                // GetElementsByTagName searches the whole document at any depth, so every element
                // with this tag name becomes one check, in document order.
                XmlNodeList vendorNodeLst = vendorDoc.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                foreach (XmlNode aNode in vendorNodeLst)
                {
                    // Cancellation is polled once per check, before that check is built, so a
                    // check that has started parsing is always finished before the next poll.
                    if (!bgWorker.CancellationPending)
                    {
                        // These four counters are the next free slot for expense lines, item
                        // lines, item-group lines and item lines nested in groups. They restart at
                        // zero for every check, so slot 0 always holds that check's first line of
                        // each kind.
                        int outerCount = 0;
                        int innerCount = 0;
                        int innerCountGroup = 0;
                        int groupInnerCount = 0;
                        // Nested item lines sit one level deeper than the CheckRet children,
                        // inside each ItemGroupLineRet, so this relative XPath counts them across
                        // all groups. For example, a check with 5 children, one of them a group
                        // holding 12 item lines, gets 12 slots in each GroupLine array. A check
                        // with 9 children and 2 nested lines gets 9.
                        int groupLineCount = Math.Max(aNode.ChildNodes.Count, aNode.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                        // A fresh CheckList is built for each check. Every array below is
                        // allocated before any child is read, so the index-based writes further
                        // down can rely on the arrays existing.
                        chkLst = new CheckList();
                        // Every line array is sized to the number of direct children of this
                        // CheckRet. Each line element is itself one of those children, so no line
                        // kind can have more entries than the array length. For example, a check
                        // with 6 header elements and 3 expense lines has 9 children, so each array
                        // has 9 slots and only slots 0 to 2 of the expense arrays get filled.
                        // Unused slots stay null. The arrays for item lines nested in groups are
                        // sized to hold every nested line of all groups, if that is larger.
                        chkLst.Cost = new Nullable<decimal>[aNode.ChildNodes.Count];
                        chkLst.Desc = new string[aNode.ChildNodes.Count];
                        chkLst.ExpAmount = new Nullable<decimal>[aNode.ChildNodes.Count];
                        chkLst.ExpBillableStatus = new string[aNode.ChildNodes.Count];
                        chkLst.ExpMemo = new string[aNode.ChildNodes.Count];
                        chkLst.GroupLineAmount = new Nullable<decimal>[groupLineCount];
                        chkLst.GroupLineBillableStatus = new string[groupLineCount];
                        chkLst.GroupLineCost = new Nullable<decimal>[groupLineCount];
                        chkLst.GroupLineDesc = new string[groupLineCount];
                        chkLst.GroupLineQuantity = new Nullable<decimal>[groupLineCount];
                        chkLst.GroupLineTxnLineID = new string[groupLineCount];
                        // GroupLineGroupIndex ties each nested line back to the slot of its group
                        // in GroupTxnLineID and ItemGroupFullName. It is written at the end of
                        // each nested line.
                        chkLst.GroupLineGroupIndex = new int?[groupLineCount];
                        chkLst.GroupLineUOM = new string[groupLineCount];
                        // GroupTxnLineID and ItemGroupFullName hold one entry per group line,
                        // indexed by the group counter. Because a group line is itself a direct
                        // child, the child count is enough for them.
                        chkLst.GroupTxnLineID = new string[aNode.ChildNodes.Count];
                        chkLst.ItemAmount = new Nullable<decimal>[aNode.ChildNodes.Count];
                        chkLst.ItemBillableStatus = new string[aNode.ChildNodes.Count];
                        chkLst.ItemTxnLineID = new string[aNode.ChildNodes.Count];
                        chkLst.Quantity = new Nullable<decimal>[aNode.ChildNodes.Count];
                        chkLst.ExpAccountfullName = new string[aNode.ChildNodes.Count];
                        chkLst.ExpClassName = new string[aNode.ChildNodes.Count];
                        chkLst.ExpCustomerFullName = new string[aNode.ChildNodes.Count];
                        chkLst.ExpSalesTaxCodefullName = new string[aNode.ChildNodes.Count];
                        chkLst.ExpTxnLineID = new string[aNode.ChildNodes.Count];
                        chkLst.GroupLineClassFullName = new string[groupLineCount];
                        chkLst.GroupLineCustomerFullName = new string[groupLineCount];
                        chkLst.GroupLineItemFullName = new string[groupLineCount];
                        chkLst.GroupLineSalesTaxCodeFullName = new string[groupLineCount];
                        chkLst.ItemClassFullName = new string[aNode.ChildNodes.Count];
                        chkLst.ItemCustomerFullName = new string[aNode.ChildNodes.Count];
                        chkLst.ItemFullName = new string[aNode.ChildNodes.Count];
                        chkLst.ItemGroupFullName = new string[aNode.ChildNodes.Count];
                        chkLst.ItemSalesTaxCodeFullName = new string[aNode.ChildNodes.Count];
                        chkLst.UOM = new string[aNode.ChildNodes.Count];
                        // Each direct child is tested against every name below, and an element
                        // that matches none is skipped. Since the tests are separate ifs with no
                        // early exit, a repeated header element overwrites the earlier value, so
                        // the last one wins.
                        foreach (XmlNode node in aNode)
                        {
                            // Only direct children are tested here, so the TxnID inside LinkedTxn
                            // never reaches this branch. That one is handled in the LinkedTxn
                            // block.
                            if (node.Name.Equals(QBCheckList.TxnID.ToString())) chkLst.TxnID = node.InnerText;

                            // A reference element carries the name in a FullName child. Any other
                            // children of the reference are ignored, and if FullName appears twice
                            // the later text is kept.
                            if (node.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode chldNode in node.ChildNodes)
                                {
                                    if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        chkLst.AccountFullName = chldNode.InnerText;
                                    }
                                }
                            }

                            if (node.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode chldNode in node.ChildNodes)
                                {
                                    if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        chkLst.PayeeEntityFullName = chldNode.InnerText;
                                    }
                                }
                            }

                            if (node.Name.Equals(QBCheckList.RefNumber.ToString())) chkLst.RefNumber = node.InnerText;
                            
                            // The date text is parsed with Convert.ToDateTime, which uses the
                            // current culture, and is then rewritten in a fixed order for display.
                            if (node.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime date = Convert.ToDateTime(node.InnerText);
                                    // Only an exact match on the English region name picks
                                    // month-first order, and every other region gets day-first.
                                    // For example, day 5 of month 3 becomes 03/05 followed by the
                                    // year in the first case, and 05/03 followed by the year in
                                    // the second.
                                    if (RegionName == "United States")
                                    {
                                        // In a custom format string the slash stands for the
                                        // current culture's date separator, so the written
                                        // separator may not be a slash. The same holds for the
                                        // day-first format below.
                                        chkLst.TxnDate = date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        chkLst.TxnDate = date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Text that Convert.ToDateTime rejects is kept exactly as it
                                    // came. TxnDate is therefore always set when the element
                                    // exists, but in that case it is not in either fixed order.
                                    chkLst.TxnDate = node.InnerText;
                                }
                            }
                            // Convert.ToDecimal parses using the invariant culture. Text it cannot
                            // parse throws, and unlike the date, nothing here catches it, so the
                            // whole load stops. This applies to every amount, rate, quantity and
                            // cost below.
                            if (node.Name.Equals(QBCheckList.Amount.ToString())) chkLst.Amount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            
                            if (node.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode chldNode in node.ChildNodes)
                                {
                                    if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        chkLst.CurrencyFullName = chldNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and AmountInHomeCurrency are only assigned when their
                            // elements are present. A check without them leaves those properties
                            // untouched.
                            if (node.Name.Equals(QBCheckList.ExchangeRate.ToString())) chkLst.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            if (node.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString())) chkLst.AmountInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            if (node.Name.Equals(QBCheckList.Memo.ToString())) chkLst.Memo = node.InnerText;
                           
                            //Address
                            if (node.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                // Addr1 to Addr5 map one to one onto Address1 to Address5, and any
                                // other address children are ignored.
                                foreach (XmlNode chldNode in node.ChildNodes)
                                {
                                    if (chldNode.Name.Equals(QBCheckList.Addr1.ToString())) chkLst.Address1 = chldNode.InnerText;
                                    if (chldNode.Name.Equals(QBCheckList.Addr2.ToString())) chkLst.Address2 = chldNode.InnerText;
                                    if (chldNode.Name.Equals(QBCheckList.Addr3.ToString())) chkLst.Address3 = chldNode.InnerText;
                                    if (chldNode.Name.Equals(QBCheckList.Addr4.ToString())) chkLst.Address4 = chldNode.InnerText;
                                    if (chldNode.Name.Equals(QBCheckList.Addr5.ToString())) chkLst.Address5 = chldNode.InnerText;
                                }
                            }
                            
                            // Both flags are stored as the raw element text. They are not
                            // converted to bool, so callers compare strings.
                            if (node.Name.Equals(QBCheckList.IsToBePrinted.ToString())) chkLst.IsToBePrinted = node.InnerText;
                            if (node.Name.Equals(QBCheckList.IsTaxIncluded.ToString())) chkLst.IsTaxIncluded = node.InnerText;
                            
                            //Link Txn
                            if (node.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                // Only one linked transaction is kept. If a check lists several
                                // LinkedTxn elements, each overwrites the ID and reference number
                                // of the one before, so the last one wins.
                                foreach (XmlNode chldNode in node.ChildNodes)
                                {
                                    if (chldNode.Name.Equals(QBCheckList.TxnID.ToString())) chkLst.LinkedTxnID = chldNode.InnerText;
                                    if (chldNode.Name.Equals(QBCheckList.RefNumber.ToString())) chkLst.LinkedRefNumber = chldNode.InnerText;
                                }
                            }

                            // The expense tag is matched by the name of a QBBillList member, while
                            // the other tags use QBCheckList. Every field of the line is written
                            // to slot outerCount, and the counter moves on only after the whole
                            // line is read. So one line's values share one index across all the
                            // Exp arrays.
                            if (node.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode curNode in node.ChildNodes)
                                {
                                    if (curNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36, which are then trimmed of leading and trailing
                                        // white space. For example, a 40-character value is cut to
                                        // its first 36. A value of 36 characters or fewer is
                                        // stored unchanged and untrimmed. The item, group and
                                        // nested-line IDs below follow the same rule.
                                        if (curNode.InnerText.Length > 36)
                                        {
                                            chkLst.ExpTxnLineID[outerCount] = curNode.InnerText.Remove(36, (curNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            chkLst.ExpTxnLineID[outerCount] = curNode.InnerText;
                                        }
                                            
                                    }
                                    // On an expense line, each reference stores only its FullName
                                    // text, in the matching Exp array at the current slot.
                                    if (curNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ExpAccountfullName[outerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // This is the line's own amount, stored in ExpAmount. The
                                        // check total comes from the Amount child of CheckRet
                                        // itself, since only direct children reach the header
                                        // branch.
                                        chkLst.ExpAmount[outerCount] = Convert.ToDecimal(curNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        chkLst.ExpMemo[outerCount] = curNode.InnerText;
                                    }
                                    if (curNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ExpCustomerFullName[outerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ExpClassName[outerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ExpSalesTaxCodefullName[outerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        chkLst.ExpBillableStatus[outerCount] = curNode.InnerText;
                                    }
                                }
                                // The counter moves on even if the line had none of the listed
                                // children. Such a line still takes a slot, and its entries stay
                                // null.
                                outerCount++;
                            }
                            // Item lines use their own counter. A check with two expense lines and
                            // one item line writes expense slots 0 and 1 and item slot 0. A slot's
                            // index does not show where the line sat among the other kinds of
                            // line.
                            if (node.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode curNode in node.ChildNodes)
                                {
                                    if (curNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (curNode.InnerText.Length > 36)
                                        {
                                            chkLst.ItemTxnLineID[innerCount] = curNode.InnerText.Remove(36, (curNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                            chkLst.ItemTxnLineID[innerCount] = curNode.InnerText;
                                    }
                                    if (curNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                chkLst.ItemFullName[innerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        chkLst.Desc[innerCount] = curNode.InnerText;
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are each parsed on their own,
                                        // so an item line may have any of them null. None of them
                                        // is derived from the others.
                                        chkLst.Quantity[innerCount] = Convert.ToDecimal(curNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (curNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        chkLst.UOM[innerCount] = curNode.InnerText;
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        chkLst.Cost[innerCount] = Convert.ToDecimal(curNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (curNode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // The line amount goes to ItemAmount, kept apart from the
                                        // check's Amount and from the expense amounts.
                                        chkLst.ItemAmount[innerCount] = Convert.ToDecimal(curNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (curNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ItemCustomerFullName[innerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ItemClassFullName[innerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ItemSalesTaxCodeFullName[innerCount] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    if (curNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        chkLst.ItemBillableStatus[innerCount] = curNode.InnerText;
                                    }
                                }
                                innerCount++;
                            }

                            if (node.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // The nested-line index carries on across group lines, so each
                                // group's nested lines follow those of the earlier groups.

                                foreach (XmlNode curNode in node.ChildNodes)
                                {
                                    // The group's own TxnLineID and ItemGroupRef go to the group
                                    // slot. Its nested item lines are read from the ItemLineRet
                                    // children of this same group element.
                                    if (curNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (curNode.InnerText.Length > 36)
                                        {
                                            chkLst.GroupTxnLineID[innerCountGroup] = curNode.InnerText.Remove(36, (curNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                            chkLst.GroupTxnLineID[innerCountGroup] = curNode.InnerText;
                                    }
                                    if (curNode.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                chkLst.ItemGroupFullName[innerCountGroup] = chldNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested item line fills one slot of the GroupLine
                                    // arrays. It reads the same fields as a top-level item line,
                                    // including the same 36-character ID rule.
                                    if (curNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode chldNode in curNode.ChildNodes)
                                        {
                                            if (chldNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                if (chldNode.InnerText.Length > 36)
                                                {
                                                    chkLst.GroupLineTxnLineID[groupInnerCount] = chldNode.InnerText.Remove(36, (chldNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                    chkLst.GroupLineTxnLineID[groupInnerCount] = chldNode.InnerText;
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode chldSubNode in chldNode.ChildNodes)
                                                {
                                                    if (chldSubNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        chkLst.GroupLineItemFullName[groupInnerCount] = chldSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                chkLst.GroupLineDesc[groupInnerCount] = chldNode.InnerText;
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                chkLst.GroupLineQuantity[groupInnerCount] = Convert.ToDecimal(chldNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                chkLst.GroupLineUOM[groupInnerCount] = chldNode.InnerText;
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                chkLst.GroupLineCost[groupInnerCount] = Convert.ToDecimal(chldNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                chkLst.GroupLineAmount[groupInnerCount] = Convert.ToDecimal(chldNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode chldSubNode in chldNode.ChildNodes)
                                                {
                                                    if (chldSubNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        chkLst.GroupLineCustomerFullName[groupInnerCount] = chldSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode chldSubNode in chldNode.ChildNodes)
                                                {
                                                    if (chldSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        chkLst.GroupLineClassFullName[groupInnerCount] = chldSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode chldSubNode in chldNode.ChildNodes)
                                                {
                                                    if (chldSubNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        chkLst.GroupLineSalesTaxCodeFullName[groupInnerCount] = chldSubNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (chldNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                chkLst.GroupLineBillableStatus[groupInnerCount] = chldNode.InnerText;
                                            }
                                        }
                                        // The group's slot number is recorded for the nested line
                                        // before the nested counter moves on. For example, a first
                                        // group with two nested lines and a second group with one
                                        // give GroupLineGroupIndex values 0, 0 and 1 in slots 0, 1
                                        // and 2.
                                        chkLst.GroupLineGroupIndex[groupInnerCount] = innerCountGroup;
                                        groupInnerCount++;
                                    }
                                    
                                }
                                // The group counter moves on only after all of the group's
                                // children are read. The group's own ID, its name and the index
                                // stored on its nested lines therefore all use the same value.
                                innerCountGroup++;
                            }
                        }
                        // The check is added only after all its children are read. If a parse
                        // exception is thrown part way through, earlier checks stay in the
                        // collection and the one being read is dropped.
                        this.Add(chkLst);
                    }
                    else
                    {
                        // A cancel request returns null, not the collection. Checks added on
                        // earlier passes stay in it, but the caller gets no reference back from
                        // this call, and RemoveAll below is skipped.
                        return null;
                    }
                }
                // RemoveAll clears the parsed nodes once every check has been read. The response
                // text stays available in XmlFileData.
                vendorDoc.RemoveAll();
            }
            // The collection itself is returned, so the caller's reference and this object are the
            // same, and later calls keep adding to it.
            return this;
        }
    }
}
