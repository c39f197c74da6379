/*
 * Asks for credit card charges through QBCommonUtilities.ModifiedGetListFromQuickBook, using a
 * date range and an entity filter, and turns the XML it returns into CreditCardChargeList objects
 * that are appended to this collection. Each CreditCardChargeRet element becomes one object. Its
 * header fields are copied straight across. Its expense lines, item lines and item group lines are
 * spread over parallel arrays, and each kind of line has its own running counter as the index. The
 * raw response is kept in XmlFileData. Before each charge, the background worker on the open
 * TransactionImporter form is checked for a cancel request; if one is pending, parsing stops and
 * the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Globalization;
using BriveVel;
using System.ComponentModel;
namespace Streams
{
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Returns this collection once every charge in the response has been added, or null if
        /// cancellation is seen partway through. Charges added before that point stay in the
        /// collection. Nothing here clears the collection, so charges from earlier calls are kept
        /// and new ones go after them. FromDate and ToDate are passed on unchanged to the query
        /// helper, along with entityFilter and QBFileName.
        /// </summary>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(string QBFileName, DateTime FromDate, string ToDate,string entityFilter)
        {
            string ResXmlData = string.Empty;
            // The request name and all filters go to the helper. If the helper returns an empty
            // string, none of the parsing below runs and the collection is returned as it was.
            ResXmlData = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            CreditCardChargeList QBCCChargeListObj;
            // The form is looked up by the name "TransactionImporter" in the application's open
            // forms. The next line reads its worker, so that form has to be open whenever this
            // method is called.
            TransactionImporter.TransactionImporter mainform = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = mainform.backgroundWorkerQBItemLoader;
            XmlDocument Doc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external entities or DTDs that the
            // response text refers to while it loads.
            Doc.XmlResolver = null;
            string CultureName = string.Empty;
            // The region name is read once per call, and every TxnDate in this response is
            // formatted with it.
            CultureName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (ResXmlData != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well formed. Nothing here
                // catches it, so a bad response leaves the method before any charge is added.
                Doc.LoadXml(ResXmlData);
             
                // The unparsed response is kept in XmlFileData, so the rest of the class can reach
                // the XML as it was received.
                XmlFileData = ResXmlData;
                // GetElementsByTagName matches elements with this name at any depth, in document
                // order. Every CreditCardChargeRet in the response is therefore handled, wherever
                // it is nested.
                XmlNodeList ChargeNodeList = Doc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());

                foreach (XmlNode ChargeNode in ChargeNodeList)
                {
                    // The cancel flag is checked only between charges. A charge that has already
                    // started is always parsed to the end and added before the next check.
                    if (!worker.CancellationPending)
                    {
                        // The four counters start again at zero for each charge. ExpCount indexes
                        // the expense arrays and ItemCount the item arrays. groupCount indexes
                        // GroupTxnLineID and ItemGroupFullName. grpLineCount indexes the GroupLine
                        // arrays.
                        int ExpCount = 0;
                        int ItemCount = 0;
                        int groupCount = 0;
                        int grpLineCount = 0;
                        // The relative XPath counts only the ItemLineRet elements found directly
                        // under this charge's own ItemGroupLineRet children. For example, a charge
                        // with 5 direct children, two of them groups holding 4 and 3 item lines,
                        // gives max(5, 7) = 7 slots.
                        int groupLineSize = Math.Max(ChargeNode.ChildNodes.Count, ChargeNode.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        // A new object is created for each charge, so no line data carries over
                        // from one charge to the next.
                        QBCCChargeListObj = new CreditCardChargeList();
                        // Every per-line array is sized to the charge's direct child count. Each
                        // expense, item or group line is one direct child, so a charge with 12
                        // children can hold at most 12 lines of any one kind. The slots not filled
                        // stay null. The GroupLine arrays get groupLineSize slots, enough for
                        // every item line nested in the charge's groups.
                        QBCCChargeListObj.Cost = new decimal?[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.Desc = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpAmount = new decimal?[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpBillableStatus = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpMemo = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.GroupLineAmount = new decimal?[groupLineSize];
                        QBCCChargeListObj.GroupLineBillableStatus = new string[groupLineSize];
                        QBCCChargeListObj.GroupLineCost = new decimal?[groupLineSize];
                        QBCCChargeListObj.GroupLineDesc = new string[groupLineSize];
                        QBCCChargeListObj.GroupLineQuantity = new decimal?[groupLineSize];
                        QBCCChargeListObj.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupLineGroupIndex ties each group line to the groupCount value of the
                        // group that holds it. This is how a consumer can tell which group a flat
                        // GroupLine slot belongs to.
                        QBCCChargeListObj.GroupLineGroupIndex = new int?[groupLineSize];
                        QBCCChargeListObj.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName hold one entry per group, not per
                        // group line, and both are indexed by groupCount.
                        QBCCChargeListObj.GroupTxnLineID = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemAmount = new decimal?[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemBillableStatus = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemTxnLineID = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.Quantity = new decimal?[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpAccountfullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpClassName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpCustomerFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpSalesTaxCodefullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ExpTxnLineID = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.GroupLineClassFullName = new string[groupLineSize];
                        QBCCChargeListObj.GroupLineCustomerFullName = new string[groupLineSize];
                        QBCCChargeListObj.GroupLineItemFullName = new string[groupLineSize];
                        QBCCChargeListObj.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        QBCCChargeListObj.ItemClassFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemCustomerFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemGroupFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.ItemSalesTaxCodeFullName = new string[ChargeNode.ChildNodes.Count];
                        QBCCChargeListObj.UOM = new string[ChargeNode.ChildNodes.Count];

                        // Only the charge's direct children are visited. Each child's name is
                        // compared with every enum name below, and a child that matches none is
                        // ignored. If the same header element appears twice, the later value
                        // overwrites the earlier one.
                        foreach (XmlNode ChargeDetailNode in ChargeNode.ChildNodes)
                        {
                            // The comparison is an exact, case-sensitive match between the element
                            // name and the enum member's name.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                                QBCCChargeListObj.TxnID = ChargeDetailNode.InnerText;

                            // Only the FullName child of the reference is read. Any other child
                            // elements of the reference are skipped.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode AccountRefNode in ChargeDetailNode.ChildNodes)
                                    if (AccountRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                        QBCCChargeListObj.AccountFullName = AccountRefNode.InnerText;


                            }
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode PayEntityRefNode in ChargeDetailNode.ChildNodes)
                                    if (PayEntityRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                        QBCCChargeListObj.PayeeEntityFullName = PayEntityRefNode.InnerText;


                            }
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If it
                                    // throws for any reason, the catch below stores the raw
                                    // element text as TxnDate instead.
                                    DateTime dt = Convert.ToDateTime(ChargeDetailNode.InnerText);
                                    // The display date pattern follows the current region's
                                    // English name. Only the exact text "United States" gives
                                    // month-first order. Every other region gets day-first, so
                                    // 2024-03-05 shows as 03/05/2024 in the first case and
                                    // 05/03/2024 in the second.
                                    if (CultureName == "United States")
                                    {
                                        QBCCChargeListObj.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBCCChargeListObj.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBCCChargeListObj.TxnDate = ChargeDetailNode.InnerText;
                                }
                            }
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                QBCCChargeListObj.Amount = Convert.ToDecimal(ChargeDetailNode.InnerText, CultureInfo.InvariantCulture);


                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in ChargeDetailNode.ChildNodes)
                                    if (CurrencyRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                        QBCCChargeListObj.CurrencyFullName = CurrencyRefNode.InnerText;


                            }
                            // Parsed the same way as Amount, with the invariant culture and no
                            // catch around it.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                                QBCCChargeListObj.ExchangeRate = Convert.ToDecimal(ChargeDetailNode.InnerText, CultureInfo.InvariantCulture);

                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                                QBCCChargeListObj.AmountInHomeCurrency = Convert.ToDecimal(ChargeDetailNode.InnerText, CultureInfo.InvariantCulture);

                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                                QBCCChargeListObj.RefNumber = ChargeDetailNode.InnerText;

                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                QBCCChargeListObj.Memo = ChargeDetailNode.InnerText;

                            // The flag is kept as the element's text and is not converted to a
                            // bool.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                                QBCCChargeListObj.IsTaxIncluded = ChargeDetailNode.InnerText;
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxRefNode in ChargeDetailNode.ChildNodes)
                                    if (SalesTaxRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                        QBCCChargeListObj.SalesTaxCodeFullName = SalesTaxRefNode.InnerText;


                            }
                            // Every field of one expense line goes into slot ExpCount of the Exp
                            // arrays. The counter goes up once per ExpenseLineRet, after all of
                            // that line's children have been read.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode CCExpChargeLineRetNode in ChargeDetailNode.ChildNodes)
                                {
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // An ID longer than 36 characters is cut to its first 36
                                        // and then trimmed. A 40-character value loses its last 4
                                        // characters. An ID of 36 characters or fewer is stored
                                        // exactly as received, without trimming.
                                        if (CCExpChargeLineRetNode.InnerText.Length > 36)
                                        {
                                            QBCCChargeListObj.ExpTxnLineID[ExpCount] = CCExpChargeLineRetNode.InnerText.Remove(36, CCExpChargeLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCCChargeListObj.ExpTxnLineID[ExpCount] = CCExpChargeLineRetNode.InnerText;
                                        }
                                    }
                                    // The account, customer, class and sales tax references on an
                                    // expense line each contribute only their FullName text. All
                                    // of it is stored in slot ExpCount.
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode ExpAccRefNode in CCExpChargeLineRetNode.ChildNodes)
                                        {
                                            if (ExpAccRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ExpAccountfullName[ExpCount] = ExpAccRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // The expense amount is parsed with the invariant culture and
                                    // has no catch around it.
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                        QBCCChargeListObj.ExpAmount[ExpCount] = Convert.ToDecimal(CCExpChargeLineRetNode.InnerText, CultureInfo.InvariantCulture);

                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                        QBCCChargeListObj.ExpMemo[ExpCount] = CCExpChargeLineRetNode.InnerText;

                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ExpCusFullRefNode in CCExpChargeLineRetNode.ChildNodes)
                                        {
                                            if (ExpCusFullRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ExpCustomerFullName[ExpCount] = ExpCusFullRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ExpClassRefNode in CCExpChargeLineRetNode.ChildNodes)
                                        {
                                            if (ExpClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ExpClassName[ExpCount] = ExpClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ExpSalesTaxRefNode in CCExpChargeLineRetNode.ChildNodes)
                                        {
                                            if (ExpSalesTaxRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ExpSalesTaxCodefullName[ExpCount] = ExpSalesTaxRefNode.InnerText;
                                            }
                                        }

                                    }
                                    // The billable status is stored as text, just as it appears in
                                    // the line.
                                    if (CCExpChargeLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        QBCCChargeListObj.ExpBillableStatus[ExpCount] = CCExpChargeLineRetNode.InnerText;
                                    }
                                }
                                // The counter goes up even for a line with no recognized children,
                                // so slot n always belongs to the (n+1)th expense line and leaves
                                // a null-filled slot when nothing was read.
                                ExpCount++;

                            }
                            // Only item lines that sit directly under the charge land here. Item
                            // lines inside a group are one level deeper, so this loop never sees
                            // them; they are handled by the ItemGroupLineRet branch.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemLineRetNode in ChargeDetailNode.ChildNodes)
                                {
                                    // The same 36-character cut used for expense line IDs applies
                                    // here, with the result stored at slot ItemCount.
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (ItemLineRetNode.InnerText.Length > 36)
                                        {
                                            QBCCChargeListObj.ItemTxnLineID[ItemCount] = ItemLineRetNode.InnerText.Remove(36, ItemLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCCChargeListObj.ItemTxnLineID[ItemCount] = ItemLineRetNode.InnerText;
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ItemLineRetNode.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ItemFullName[ItemCount] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Desc, Quantity, UOM and Cost hold only item-line data, even
                                    // though their names carry no Item prefix. Expense lines never
                                    // write to them.
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                        QBCCChargeListObj.Desc[ItemCount] = ItemLineRetNode.InnerText;

                                    // Quantity is parsed with the invariant culture and has no
                                    // catch, like the other numeric fields.
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                        QBCCChargeListObj.Quantity[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);

                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                        QBCCChargeListObj.UOM[ItemCount] = ItemLineRetNode.InnerText;
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                        QBCCChargeListObj.Cost[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    // The item amount goes into ItemAmount, not ExpAmount, so the
                                    // two line kinds can be told apart by array.
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                        QBCCChargeListObj.ItemAmount[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ItemCusRefNode in ItemLineRetNode.ChildNodes)
                                        {
                                            if (ItemCusRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ItemCustomerFullName[ItemCount] = ItemCusRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ItemClassRefNode in ItemLineRetNode.ChildNodes)
                                        {
                                            if (ItemClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ItemClassFullName[ItemCount] = ItemClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ItemSalesTaxRetNode in ItemLineRetNode.ChildNodes)
                                        {
                                            if (ItemSalesTaxRetNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ItemSalesTaxCodeFullName[ItemCount] = ItemSalesTaxRetNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        QBCCChargeListObj.ItemBillableStatus[ItemCount] = ItemLineRetNode.InnerText;
                                    }
                                }
                                // The counter goes up once per ItemLineRet, which keeps item slot
                                // n aligned with the (n+1)th direct item line.
                                ItemCount++;

                            }
                            // Line IDs inside a group go into the GroupLine arrays indexed by
                            // grpLineCount, which carries on from the previous ItemGroupLineRet,
                            // like the group's own ID and name, which use groupCount and run
                            // across the whole charge.
                            if (ChargeDetailNode.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // A group's children are read in one pass: its own TxnLineID and
                                // ItemGroupRef, and then any number of nested ItemLineRet
                                // elements.
                                foreach (XmlNode ItemGrpLineRetNode in ChargeDetailNode.ChildNodes)
                                {
                                    // The group's ID uses the same 36-character cut and goes into
                                    // slot groupCount.
                                    if (ItemGrpLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (ItemGrpLineRetNode.InnerText.Length > 36)
                                        {
                                            QBCCChargeListObj.GroupTxnLineID[groupCount] = ItemGrpLineRetNode.InnerText.Remove(36, ItemGrpLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCCChargeListObj.GroupTxnLineID[groupCount] = ItemGrpLineRetNode.InnerText;
                                        }
                                    }

                                    // Only the FullName child of the group reference is kept, and
                                    // it is stored in ItemGroupFullName at the group's index.
                                    if (ItemGrpLineRetNode.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRetNode in ItemGrpLineRetNode.ChildNodes)
                                        {
                                            if (ItemGroupRetNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                QBCCChargeListObj.ItemGroupFullName[groupCount] = ItemGroupRetNode.InnerText;
                                            }
                                        }
                                    }

                                    // Each nested item line takes one GroupLine slot, whatever
                                    // children it has. The slot index does not restart when a new
                                    // group begins.
                                    if (ItemGrpLineRetNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode GroupItemLineRetNode in ItemGrpLineRetNode.ChildNodes)
                                        {
                                            // The nested line's ID is shortened by the same
                                            // 36-character rule and stored at slot grpLineCount.
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (GroupItemLineRetNode.InnerText.Length > 36)
                                                {
                                                    QBCCChargeListObj.GroupLineTxnLineID[grpLineCount] = GroupItemLineRetNode.InnerText.Remove(36, GroupItemLineRetNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBCCChargeListObj.GroupLineTxnLineID[grpLineCount] = GroupItemLineRetNode.InnerText;
                                                }
                                            }
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode GroupItemRefNode in GroupItemLineRetNode.ChildNodes)
                                                {
                                                    if (GroupItemRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCCChargeListObj.GroupLineItemFullName[grpLineCount] = GroupItemRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                                QBCCChargeListObj.GroupLineDesc[grpLineCount] = GroupItemLineRetNode.InnerText;

                                            // Nested quantity, cost and amount are parsed with the
                                            // invariant culture, and none of them has a catch.
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                                QBCCChargeListObj.GroupLineQuantity[grpLineCount] = Convert.ToDecimal(GroupItemLineRetNode.InnerText, CultureInfo.InvariantCulture);

                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                                QBCCChargeListObj.GroupLineUOM[grpLineCount] = GroupItemLineRetNode.InnerText;

                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                                QBCCChargeListObj.GroupLineCost[grpLineCount] = Convert.ToDecimal(GroupItemLineRetNode.InnerText, CultureInfo.InvariantCulture);

                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                                QBCCChargeListObj.GroupLineAmount[grpLineCount] = Convert.ToDecimal(GroupItemLineRetNode.InnerText, CultureInfo.InvariantCulture);

                                            // The customer, class and sales tax references of a
                                            // nested line each give only their FullName text,
                                            // stored at slot grpLineCount.
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode GroupItemCusRefNode in GroupItemLineRetNode.ChildNodes)
                                                {
                                                    if (GroupItemCusRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCCChargeListObj.GroupLineCustomerFullName[grpLineCount] = GroupItemCusRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode GroupItemClassRefNode in GroupItemLineRetNode.ChildNodes)
                                                {
                                                    if (GroupItemClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCCChargeListObj.GroupLineClassFullName[grpLineCount] = GroupItemClassRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode GroupItemSalesTaxRetNode in GroupItemLineRetNode.ChildNodes)
                                                {
                                                    if (GroupItemSalesTaxRetNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        QBCCChargeListObj.GroupLineSalesTaxCodeFullName[grpLineCount] = GroupItemSalesTaxRetNode.InnerText;
                                                    }
                                                }
                                            }
                                            // The billable status of a nested line is stored as
                                            // raw text, just as for expense and item lines.
                                            if (GroupItemLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                QBCCChargeListObj.GroupLineBillableStatus[grpLineCount] = GroupItemLineRetNode.InnerText;
                                            }

                                        }
                                        // This records which group the line came from. For a first
                                        // group with 2 lines and a second with 1,
                                        // GroupLineGroupIndex becomes [0, 0, 1], and any other
                                        // slots stay null.
                                        QBCCChargeListObj.GroupLineGroupIndex[grpLineCount] = groupCount;
                                        // The counter goes up after the nested line is fully read,
                                        // so the next nested line in this group or a later group
                                        // takes the next slot.
                                        grpLineCount++;
                                    }
                                }
                                // The counter goes up once per ItemGroupLineRet, after all of its
                                // nested lines, so the next group's ID and name land in the next
                                // slot.
                                groupCount++;

                            }
                        }
                        // The charge is added only after all of its children are parsed. A numeric
                        // parse that throws partway through keeps that charge out of the
                        // collection.
                        this.Add(QBCCChargeListObj);
                    }
                    else
                    {
                        // On cancellation the method returns at once. The remaining charges are
                        // skipped, and charges added earlier in this call stay in the collection.
                        return null;
                    }
                }
                // The loaded nodes are cleared once every charge has been read. XmlFileData still
                // holds the response text.
                Doc.RemoveAll();
            }
            // This collection is returned both when charges were added and when the response was
            // empty and nothing was parsed.
            return this;
        }     
    }
}
