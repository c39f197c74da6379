/*
 * Asks QuickBooks, through QBCommonUtilities, for credit card charges that match a date range, a
 * reference-number range and an entity filter, and parses each CreditCardChargeRet element of the
 * XML reply into a new CreditCardChargeList that is added to this collection. Header elements fill
 * single properties. Expense lines, item lines, group headers and the item lines nested in groups
 * each fill their own set of parallel arrays, where one shared index ties together the fields of
 * one line. The background worker of the open TransactionImporter form is polled once per charge,
 * and a pending cancellation makes the method return null. The raw reply is kept in XmlFileData,
 * and otherwise the collection itself is returned.
 */
#region Usings

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using BriveVel;

#endregion

namespace Streams
{
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Populates the credit card charge list from QuickBooks.
        /// </summary>
        /// <returns></returns>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum,string entityFilter)
        {
            
            string outputXMLforItemList = string.Empty;
            // Sends a request named CreditCardChargeQueryRq with the file name and all five
            // filters passed through unchanged; the reply is XML text, and an empty string is
            // treated as nothing to parse.
            outputXMLforItemList = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditCardChargeQueryRq", QBFileName,
                                                                                  FromDate, ToDate, FromRefnum, ToRefnum,entityFilter);
            // Declared outside the loop but set to a fresh object at the start of each charge's
            // parse, so no field carries over from one charge to the next.
            CreditCardChargeList CreditCardChargeList;
            // The form named TransactionImporter must be open; its background worker is used here
            // only for its CancellationPending flag.
            TransactionImporter.TransactionImporter parent = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker worker = parent.backgroundWorkerQBItemLoader;
            // An empty reply skips all parsing, leaves XmlFileData untouched and returns this
            // collection as it was.
            if (outputXMLforItemList != string.Empty)
            {
                // The document lives only for this call; its nodes are removed once every charge
                // has been parsed.
                XmlDocument xmldocInput = new XmlDocument();
                string dateFormat = string.Empty;
                // Uses the region's English name, not a culture format string. Only the exact text
                // "United States" selects month-first dates; every other region
                // gets day-first dates.
                dateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
                // Malformed XML makes LoadXml throw an XmlException, which is not caught here, so
                // nothing from that reply is added.
                xmldocInput.LoadXml(outputXMLforItemList);
                // The whole reply is stored before any parsing, so it is kept even if a later
                // charge fails to parse.
                XmlFileData = outputXMLforItemList;

                // GetElementsByTagName finds matching elements at any depth and returns them in
                // document order, so charges are added in the order the reply lists them.
                XmlNodeList customerNodeList =
                    xmldocInput.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                foreach (XmlNode cNode in customerNodeList)
                {
                    // Cancellation is checked once per charge, before its parse starts; a charge
                    // that is already being parsed always finishes and is added.
                    if (worker.CancellationPending == false)
                    {
                        // The four counters restart at zero for each charge, so every charge's
                        // line arrays begin at slot 0.
                        int expenseIndex = 0;
                        int itemIndex = 0;
                        int groupIndex = 0;
                        int groupItemIndex = 0;
                        // The relative path counts item lines nested one level inside the charge's
                        // group lines. For a charge with 10 child elements, three of them groups
                        // holding 5 item lines each, the path finds 15 lines, so groupLineSize is
                        // Math.Max(10, 15) = 15 and every nested line gets a slot.
                        int groupLineSize = Math.Max(cNode.ChildNodes.Count, cNode.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        CreditCardChargeList = new CreditCardChargeList();
                        // Every per-line array is sized to the charge's total child count. That
                        // count includes header elements, so it is always at least the number of
                        // lines of any one kind, and no index can run past the end. Slots past the
                        // last real line stay null. The GroupLine arrays get groupLineSize slots,
                        // enough for every item line nested in the charge's groups.
                        CreditCardChargeList.Cost = new decimal?[cNode.ChildNodes.Count];
                        CreditCardChargeList.Desc = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpAmount = new decimal?[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpBillableStatus = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpMemo = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        CreditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        CreditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        CreditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        CreditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        CreditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        CreditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        CreditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID, like ItemGroupFullName, is indexed by groupIndex with
                        // one slot per group header, so the child count is enough for it even
                        // though nested lines may outnumber the children.
                        CreditCardChargeList.GroupTxnLineID = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemAmount = new decimal?[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemBillableStatus = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemTxnLineID = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.Quantity = new decimal?[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpAccountfullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpClassName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpCustomerFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpSalesTaxCodefullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ExpTxnLineID = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        CreditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        CreditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        CreditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        CreditCardChargeList.ItemClassFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemCustomerFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemGroupFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.ItemSalesTaxCodeFullName = new string[cNode.ChildNodes.Count];
                        CreditCardChargeList.UOM = new string[cNode.ChildNodes.Count];
                        // Each direct child is tested against every header and line name below,
                        // and the element's name decides the target. The same name, such as
                        // Amount, fills different fields depending on whether it sits on the
                        // charge, on an expense line or on an item line. A header element that
                        // appears twice keeps its last value.
                        foreach (XmlNode cNodes in cNode.ChildNodes)
                        {
                            #region CreditCardChargeList.TxnID

                            // Element names are compared with string.Equals, which is ordinal and
                            // case-sensitive, against the text of the named member.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // TxnID is stored exactly as received; unlike the line IDs below,
                                // it is never cut to 36 characters.
                                CreditCardChargeList.TxnID = cNodes.InnerText;
                            }

                            #endregion

                            #region CreditCardChargeList.AccountFullName

                            // Only the FullName child of AccountRef is read and any other children
                            // of the reference are ignored; a missing FullName leaves
                            // AccountFullName unset.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode accountNode in cNodes.ChildNodes)
                                {
                                    if (accountNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeList.AccountFullName = accountNode.InnerText;
                                    }
                                }
                            }

                            #endregion

                            #region CreditCardChargeList.PayeeEntityRef

                            // Same pattern as AccountRef: the payee's FullName is taken and
                            // nothing else from the reference.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode Payee in cNodes.ChildNodes)
                                {
                                    if (Payee.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeList.PayeeEntityFullName = Payee.InnerText;
                                    }
                                }
                            }

                            #endregion


                            #region CreditCardChargeList.TxnDate

                            if (cNodes.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {

                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, so which
                                    // date texts succeed depends on the machine's settings; any
                                    // failure falls to the catch below.
                                    DateTime CreditCardChargeDate = Convert.ToDateTime(cNodes.InnerText);
                                    if (dateFormat == "United States")
                                    {
                                        // In a custom format string "/" stands for the culture's
                                        // date separator, so in a culture whose separator is a dot
                                        // both branches write the parts with dots instead of
                                        // slashes.
                                        CreditCardChargeList.TxnDate = CreditCardChargeDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CreditCardChargeList.TxnDate = CreditCardChargeDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting keeps the raw
                                    // element text, so TxnDate is always a string but is not
                                    // always in one of the two formats above.
                                    CreditCardChargeList.TxnDate = cNodes.InnerText;
                                }
                            }
                            #endregion


                            #region  CreditCardChargeList.Amount

                            if (cNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture, so "12.50" is
                                // read as twelve and a half in any culture.
                                // Unparsable text throws and aborts the whole load; unlike
                                // TxnDate, there is no catch here.
                                CreditCardChargeList.Amount = Convert.ToDecimal(cNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            #endregion

                            #region CreditCardChargeList.CurrencyRef

                            // Takes the currency's FullName only; a charge with no CurrencyRef
                            // keeps CurrencyFullName unset.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode currency in cNodes.ChildNodes)
                                {
                                    if (currency.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeList.CurrencyFullName = currency.InnerText;
                                    }
                                }
                            }

                            #endregion


                            #region  CreditCardChargeList.ExchangeRate

                            if (cNodes.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // Uses the same invariant-culture, non-caught parsing as Amount.
                                CreditCardChargeList.ExchangeRate = Convert.ToDecimal(cNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            #endregion

                            #region  CreditCardChargeList.AmountInHomeCurrency

                            // AmountInHomeCurrency is read as sent and is not recomputed from
                            // Amount and ExchangeRate, so the three values are stored
                            // independently of each other.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                CreditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(cNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            #endregion

                            #region CreditCardChargeList.RefNumber

                            // RefNumber is kept as text, so leading zeros and letters survive; no
                            // check against the FromRefnum and ToRefnum filters is done here.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                CreditCardChargeList.RefNumber = cNodes.InnerText;
                            }

                            #endregion


                            #region CreditCardChargeList.Memo

                            // Memo is raw text: an empty element yields an empty string, while a
                            // missing element leaves Memo unset.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                CreditCardChargeList.Memo = cNodes.InnerText;
                            }

                            #endregion

                            #region CreditCardChargeList.IsTaxIncluded

                            if (cNodes.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded stays as the raw element text rather than a bool,
                                // so any conversion is left to whoever reads it.
                                CreditCardChargeList.IsTaxIncluded = cNodes.InnerText;
                            }

                            #endregion

                            #region CreditCardChargeList.SalesTaxCodeFullName

                            // Matches only a SalesTaxCodeRef that is a direct child of the charge;
                            // the sales tax codes inside expense and item lines go into their own
                            // arrays below.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode salesTaxCode in cNodes.ChildNodes)
                                {
                                    if (salesTaxCode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeList.SalesTaxCodeFullName = salesTaxCode.InnerText;
                                    }
                                }
                            }

                            #endregion

                            #region    CreditCardChargeList.ExpenseLineRet

                            // Every field of one expense line goes to slot expenseIndex of the Exp
                            // arrays, so reading the same index across those arrays rebuilds the
                            // line; fields the line lacks stay null.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode expenseLineRetChildNode in cNodes.ChildNodes)
                                {
                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed, so a 40-character ID loses
                                        // its last 4 characters and any spaces at either end of
                                        // the remaining 36. IDs of 36 characters or fewer are
                                        // stored untrimmed.
                                        if (expenseLineRetChildNode.InnerText.Length > 36)
                                        {
                                            CreditCardChargeList.ExpTxnLineID[expenseIndex] = expenseLineRetChildNode.InnerText.Remove(36, expenseLineRetChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeList.ExpTxnLineID[expenseIndex] = expenseLineRetChildNode.InnerText;
                                        }
                                    }
                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode expenseLineAccountFullName in expenseLineRetChildNode.ChildNodes)
                                        {
                                            if (expenseLineAccountFullName.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ExpAccountfullName[expenseIndex] = expenseLineAccountFullName.InnerText;
                                            }
                                        }

                                    }

                                    // Same parse rules as the header Amount, but the value is
                                    // stored per line in ExpAmount.
                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        CreditCardChargeList.ExpAmount[expenseIndex] =
                                            Convert.ToDecimal(expenseLineRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }

                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        CreditCardChargeList.ExpMemo[expenseIndex] = expenseLineRetChildNode.InnerText;
                                    }

                                    // CustomerRef, ClassRef and SalesTaxCodeRef below all follow
                                    // one pattern: scan the reference's children and keep the
                                    // FullName text, with the last one winning if several appear.
                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode expenseLineCustomerRefNode in expenseLineRetChildNode.ChildNodes)
                                        {
                                            if (expenseLineCustomerRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ExpCustomerFullName[expenseIndex] =
                                                    expenseLineCustomerRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode expenseLineClassName in expenseLineRetChildNode.ChildNodes)
                                        {
                                            if (expenseLineClassName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ExpClassName[expenseIndex] =
                                                    expenseLineClassName.InnerText;
                                            }
                                        }
                                    }

                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode saleTaxCodeNode in expenseLineRetChildNode.ChildNodes)
                                        {
                                            if (saleTaxCodeNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ExpSalesTaxCodefullName[expenseIndex] =
                                                    saleTaxCodeNode.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is stored as the element's raw text.
                                    if (expenseLineRetChildNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        CreditCardChargeList.ExpBillableStatus[expenseIndex] = expenseLineRetChildNode.InnerText;
                                    }
                                }
                                // Advances once per ExpenseLineRet even when none of its children
                                // matched, so an empty expense line still takes a slot of nulls
                                // and later lines keep their document position.
                                expenseIndex++;
                            }

                            #endregion


                            #region CreditCardChargeList.ItemLineRet

                            // Item lines directly under the charge fill the item arrays at
                            // itemIndex; item lines inside a group are handled in the group region
                            // and never touch these arrays.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode itemLineRetChildNode in cNodes.ChildNodes)
                                {
                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut and trim as the expense line IDs.
                                        if (itemLineRetChildNode.InnerText.Length > 36)
                                        {
                                            CreditCardChargeList.ItemTxnLineID[itemIndex] = itemLineRetChildNode.InnerText.Remove(36, itemLineRetChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeList.ItemTxnLineID[itemIndex] = itemLineRetChildNode.InnerText;
                                        }
                                    }

                                    // ItemRef's FullName goes to ItemFullName; Desc, Quantity, UOM
                                    // and Cost carry no Item prefix but are indexed by itemIndex
                                    // the same way.
                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefChildNode in itemLineRetChildNode.ChildNodes)
                                        {
                                            if (itemRefChildNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ItemFullName[itemIndex] = itemRefChildNode.InnerText;
                                            }
                                        }
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        CreditCardChargeList.Desc[itemIndex] = itemLineRetChildNode.InnerText;
                                    }
                                    // Quantity, Cost and Amount use the invariant-culture parse; a
                                    // missing element leaves the nullable slot null rather than
                                    // zero.
                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        CreditCardChargeList.Quantity[itemIndex] = Convert.ToDecimal(itemLineRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    // The element is named UnitOfMeasure in the reply but is
                                    // stored in UOM.
                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        CreditCardChargeList.UOM[itemIndex] = itemLineRetChildNode.InnerText;
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        CreditCardChargeList.Cost[itemIndex] = Convert.ToDecimal(itemLineRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }

                                    // The line's Amount goes to ItemAmount, not to the header
                                    // Amount, because only children of ItemLineRet are tested
                                    // here.
                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        CreditCardChargeList.ItemAmount[itemIndex] = Convert.ToDecimal(itemLineRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode itemLineRetCustomerRefNode in itemLineRetChildNode.ChildNodes)
                                        {
                                            if (itemLineRetCustomerRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ItemCustomerFullName[itemIndex] =
                                                    itemLineRetCustomerRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode itemLineRetClassRefNode in itemLineRetChildNode.ChildNodes)
                                        {
                                            if (itemLineRetClassRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ItemClassFullName[itemIndex] =
                                                    itemLineRetClassRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode itemLineRetSalesTaxCodeRefNode in itemLineRetChildNode.ChildNodes)
                                        {
                                            if (itemLineRetSalesTaxCodeRefNode.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ItemSalesTaxCodeFullName[itemIndex] =
                                                    itemLineRetSalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (itemLineRetChildNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        CreditCardChargeList.ItemBillableStatus[itemIndex] = itemLineRetChildNode.InnerText;
                                    }
                                }
                                // Advances once per ItemLineRet, so the item line at position n
                                // among the charge's direct item lines, counting from zero, always
                                // occupies slot n.
                                itemIndex++;
                            }

                            #endregion


                            #region CreditCardChargeList.ItemGroupLineRet

                            // Group header fields go to slot groupIndex. The group's nested item
                            // lines go to the GroupLine* arrays at groupItemIndex, which carries
                            // on from the previous group.
                            if (cNodes.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // Because the counter carries on, the nested lines of a second
                                // group follow the slots written by the first group.
                                // GroupLineGroupIndex records which group a line came from.
                                foreach (XmlNode itemGroupLineRetChildNode in cNodes.ChildNodes)
                                {

                                    // The group's own TxnLineID goes to slot groupIndex, with the
                                    // same 36-character cut as the other line IDs.
                                    if (itemGroupLineRetChildNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (itemGroupLineRetChildNode.InnerText.Length > 36)
                                        {
                                            CreditCardChargeList.GroupTxnLineID[groupIndex] = itemGroupLineRetChildNode.InnerText.Remove(36, itemGroupLineRetChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeList.GroupTxnLineID[groupIndex] = itemGroupLineRetChildNode.InnerText;
                                        }
                                    }


                                    // ItemGroupRef's FullName names the group in ItemGroupFullName
                                    // at the same groupIndex.
                                    if (itemGroupLineRetChildNode.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode itemGroupRefChild in itemGroupLineRetChildNode.ChildNodes)
                                        {
                                            if (itemGroupRefChild.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeList.ItemGroupFullName[groupIndex] = itemGroupRefChild.InnerText;
                                            }
                                        }
                                    }




                                    // Only ItemLineRet elements that are direct children of the
                                    // group are read; children of the group other than TxnLineID,
                                    // ItemGroupRef and ItemLineRet are not stored.
                                    if (itemGroupLineRetChildNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode itemGroupItemLineChild in itemGroupLineRetChildNode.ChildNodes)
                                        {

                                            // Each field of a nested line lands at groupItemIndex
                                            // in the GroupLine arrays, just as ungrouped item
                                            // fields use itemIndex.
                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (itemGroupItemLineChild.InnerText.Length > 36)
                                                {
                                                    CreditCardChargeList.GroupLineTxnLineID[groupItemIndex] = itemGroupItemLineChild.InnerText.Remove(36, itemGroupItemLineChild.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CreditCardChargeList.GroupLineTxnLineID[groupItemIndex] = itemGroupItemLineChild.InnerText;
                                                }
                                            }

                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemGroupItemLineFullName in itemGroupItemLineChild.ChildNodes)
                                                {
                                                    if (itemGroupItemLineFullName.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeList.GroupLineItemFullName[groupItemIndex] = itemGroupItemLineFullName.InnerText;
                                                    }
                                                }
                                            }




                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                CreditCardChargeList.GroupLineDesc[groupItemIndex] = itemGroupItemLineChild.InnerText;
                                            }

                                             if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                 // Uses the same invariant-culture, non-caught
                                                 // decimal parsing as the header amounts.
                                                 CreditCardChargeList.GroupLineQuantity[groupItemIndex] = Convert.ToDecimal(itemGroupItemLineChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }

                                             // Stored in GroupLineUOM, which matches UOM for
                                             // ungrouped item lines.
                                             if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                             {
                                                  CreditCardChargeList.GroupLineUOM[groupItemIndex] = itemGroupItemLineChild.InnerText;
                                             }

                                            // Cost and Amount of a nested line parse like their
                                            // ungrouped counterparts and stay null when absent.
                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                CreditCardChargeList.GroupLineCost[groupItemIndex] = Convert.ToDecimal(itemGroupItemLineChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                CreditCardChargeList.GroupLineAmount[groupItemIndex] = Convert.ToDecimal(itemGroupItemLineChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }

                                            // CustomerRef, ClassRef and SalesTaxCodeRef of a
                                            // nested line each keep the text of their FullName
                                            // child.
                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode itemGroupItemCustomerChild in itemGroupItemLineChild.ChildNodes)
                                                {

                                                    if (itemGroupItemCustomerChild.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeList.GroupLineCustomerFullName[groupItemIndex] = itemGroupItemCustomerChild.InnerText;
                                                    }
                                                }
                                            }


                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode itemGroupItemClassChild in itemGroupItemLineChild.ChildNodes)
                                                {

                                                    if (itemGroupItemClassChild.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeList.GroupLineClassFullName[groupItemIndex] = itemGroupItemClassChild.InnerText;
                                                    }
                                                }


                                            }


                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode itemGroupItemClassChild in itemGroupItemLineChild.ChildNodes)
                                                {

                                                    if (itemGroupItemClassChild.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeList.GroupLineSalesTaxCodeFullName[groupItemIndex] = itemGroupItemClassChild.InnerText;
                                                    }
                                                }
                                            }

                                            if (itemGroupItemLineChild.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                CreditCardChargeList.GroupLineBillableStatus[groupItemIndex] = itemGroupItemLineChild.InnerText;
                                            }

                                        }
                                        // For example, a first group with two nested lines and a
                                        // second group with three fill slots 0 to 4, with
                                        // GroupLineGroupIndex values 0, 0, 1, 1, 1. That value
                                        // ties a nested line back to GroupTxnLineID and
                                        // ItemGroupFullName.
                                        CreditCardChargeList.GroupLineGroupIndex[groupItemIndex] = groupIndex;
                                        // Advances after every nested ItemLineRet, whether or not
                                        // any of its fields matched.
                                        groupItemIndex++;
                                    }
                                }

                                // Advances once per group after its nested lines, so the next
                                // group header takes the next slot of GroupTxnLineID and
                                // ItemGroupFullName.
                                groupIndex++;
                                
                            }

                            #endregion
                        }
                        // The charge is added even when none of its children matched any field; in
                        // that case all its single fields are unset and its arrays hold only
                        // nulls.
                        Add(CreditCardChargeList);
                    }
                    else
                    {
                        // Charges added before the cancellation stay in this collection, but the
                        // caller receives null instead of it, and the XML document is not cleared.
                        return null;
                    }
                }
                // Removes every node of the parsed document once all charges are read; XmlFileData
                // still holds the reply text.
                xmldocInput.RemoveAll();
            }
            // Returns the same collection instance. Nothing in this method clears it first, so
            // charges from an earlier call remain ahead of the new ones.
            return this;
        }
    }
}
