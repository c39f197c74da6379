/*
 * Loads bills into this collection, one BillList for each BillRet element of an XML response that
 * QBCommonUtilities returns for a given file, date range, reference-number range and paid status.
 * PopulateBillList parses the response with XmlDocument and walks each bill's child elements.
 * Header values are copied into single fields of the BillList, and line values are copied into
 * parallel arrays. Expense lines, item lines and item lines nested inside group lines each fill
 * their own set of arrays, each with its own running index. Before each bill it checks the
 * TransactionImporter form's background worker for cancellation. It returns the collection itself,
 * or null once cancellation is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Xml;

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// All six filter arguments go unchanged to the query call, and this method does not read
        /// them itself. Parsed bills are appended to this collection, and nothing here clears it
        /// first, so a second call adds to the bills already held. The result is this collection.
        /// On cancellation the result is null, but bills added before the cancel was seen stay in
        /// the collection.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName,DateTime FromDate,DateTime ToDate,string FromRefnum, string ToRefnum, string PaidStatus)
        {
            // Starts as empty so that the test against string.Empty below can detect a query that
            // produced no response text.
            string _itemInXml = string.Empty;

            //Get the xml from the QuickBook
            _itemInXml = QBCommonUtilities.GetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus);

            // A fresh BillList is assigned for each BillRet element inside the loop, so this
            // variable never carries values from one bill into the next.
            BillList _billList;
            // Needs an open form registered under the name TransactionImporter. Its
            // backgroundWorkerQBItemLoader is the worker whose CancellationPending flag stops the
            // load between bills, so this lookup has to succeed before any bill is read.
            TransactionImporter.TransactionImporter _transactionImporterHandler = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker worker = _transactionImporterHandler.backgroundWorkerQBItemLoader;
            #region If the Xml Response is not empty
            // An empty response skips all parsing. The method then returns the collection as it
            // already was, and XmlFileData is not updated.
            if (_itemInXml != string.Empty)
            {
                //Loads the Xmldoc from the Response
                XmlDocument xmldoc = new XmlDocument();
                // LoadXml throws on text that is not well-formed XML. Nothing in this method
                // catches that, so a bad response ends the call before any bill is added.
                xmldoc.LoadXml(_itemInXml);
                // The raw response text is kept on the collection in XmlFileData, apart from the
                // parsed bills.
                XmlFileData = _itemInXml;

                // The region name is read once per call and not once per bill. Every TxnDate and
                // DueDate in the response is therefore formatted the same way, even if the region
                // changes during the load.
                string _dateFormat = string.Empty;
                // The English name of the region is read once here and then compared for every
                // date below.
                _dateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

                //Get all the BillRet nodes from the xmldoc 
                XmlNodeList itemNodeList = xmldoc.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());

                //Loop through the itemNodeList
                foreach (XmlNode itemNode in itemNodeList)
                {
                    // Cancellation is checked only at the start of each bill, so a bill already
                    // being parsed is always finished and added. When the flag is set, the method
                    // returns null at once, skipping the remaining bills and the RemoveAll call
                    // below.
                    if (!worker.CancellationPending)
                    {
                        // All four counters restart at zero for every bill, so each bill's arrays
                        // are filled from index 0. iExpLine indexes the expense arrays, iItemLine
                        // the item arrays, iItemGroupLine the group header arrays, and iCounter
                        // the arrays for item lines nested in groups.
                        int iExpLine = 0; int iItemLine = 0;  int iItemGroupLine = 0; int iCounter = 0;
                        // The path selects ItemLineRet elements that are direct children of the
                        // bill's own ItemGroupLineRet children. Example: a bill with 5 child
                        // elements whose single group line holds 7 item lines gives Math.Max(5, 7)
                        // = 7, so seven slots are reserved for the nested lines. A bill with no
                        // group lines gives its child count.
                        int iGroupLineCount = Math.Max(itemNode.ChildNodes.Count, itemNode.SelectNodes(BriveVel.QBBillList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                        // Every array on this BillList is created just below, before any child
                        // element is read, so the index writes in the loop always find an
                        // allocated array.
                        _billList = new BillList();
                        // Every per-line array is sized to the number of child elements of the
                        // bill node, not to the number of lines. Each expense, item or group line
                        // is itself one child, so no line index can pass the array end. The
                        // GroupLine arrays are sized to at least the number of item lines nested in
                        // the bill's group lines. Slots for kinds of line the bill does not have
                        // stay null, which is why the element types are nullable.
                        _billList.TxnLineID = new string[itemNode.ChildNodes.Count];
                        // AccountRefFullName, ExpAmount, ExpBillableStatus and the other Exp
                        // arrays share the iExpLine index with TxnLineID. Slot n of each of them
                        // describes the same expense line.
                        _billList.AccountRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ExpAmount = new decimal?[itemNode.ChildNodes.Count];
                        _billList.ExpBillableStatus = new string[itemNode.ChildNodes.Count];
                        _billList.ExpclassRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ExpCustomerRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ExpMemo = new string[itemNode.ChildNodes.Count];
                        _billList.ExpSalesTaxFullName = new string[itemNode.ChildNodes.Count];

                        // The item line arrays that start here share the iItemLine index. They are
                        // separate from the expense arrays, so a bill whose children are expense,
                        // item, expense fills TxnLineID[0] and TxnLineID[1] for the two expenses,
                        // and ItemTxnLineID[0] for the item.
                        _billList.ItemTxnLineID = new string[itemNode.ChildNodes.Count];
                        _billList.ItemRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.Desc = new string[itemNode.ChildNodes.Count];
                        _billList.Cost = new decimal?[itemNode.ChildNodes.Count];
                        // Only the GroupLine arrays use iGroupLineCount. The count of nested item
                        // lines is exactly how many times iCounter advances, so iCounter always
                        // stays inside these arrays.
                        _billList.GroupLineAmount = new decimal?[iGroupLineCount];
                        _billList.GroupLineBillableStatus = new string[iGroupLineCount];
                        _billList.GroupLineClassRefFullName = new string[iGroupLineCount];
                        _billList.GroupLineCost = new decimal?[iGroupLineCount];
                        _billList.GroupLineCustomerRefFullName = new string[iGroupLineCount];
                        _billList.GroupLineDesc = new string[iGroupLineCount];
                        _billList.GroupLineItemRefFullName = new string[iGroupLineCount];
                        _billList.GroupLineQuantity = new decimal?[iGroupLineCount];
                        _billList.GroupLineSalesTaxFullName = new string[iGroupLineCount];
                        _billList.GroupLineTxnLineID = new string[iGroupLineCount];
                        _billList.GroupLineGroupIndex = new int?[iGroupLineCount];
                        _billList.GroupLineUOM = new string[iGroupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by group line, not
                        // by nested item line. A bill can't have more group lines than child
                        // elements, so the child count is enough room for them.
                        _billList.GroupTxnLineID = new string[itemNode.ChildNodes.Count];
 
                        _billList.ItemAmount = new decimal?[itemNode.ChildNodes.Count];
                        _billList.ItemBillableStatus = new string[itemNode.ChildNodes.Count];
                        _billList.ItemClassRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ItemCustomerRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ItemGroupRefFullName = new string[itemNode.ChildNodes.Count];
                        _billList.ItemSalesTaxFullName = new string[itemNode.ChildNodes.Count];
                        _billList.Quantity = new decimal?[itemNode.ChildNodes.Count];
                        // UOM is allocated only when the new BillList has none yet, while every
                        // other array above is replaced without a check. Whatever UOM array is
                        // present is then indexed by iItemLine below.
                        if (_billList.UOM == null)
                        {
                            _billList.UOM = new string[itemNode.ChildNodes.Count];
                        }

                        //Loop through the child elements of each bill node
                        foreach (XmlNode childNode in itemNode.ChildNodes)
                        {
                            // The tests below are separate if statements and not else-if. Each
                            // child's name is compared against every element name, and a child
                            // that matches none of them is ignored. The comparison is exact and
                            // case-sensitive against the enum member name.
                            if (childNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                            {
                                _billList.TxnID = childNode.InnerText;
                            }
                            // If the reference has no FullName child, VendorRefFullName keeps its
                            // default value. If it has several, the last one read wins. The other
                            // reference lookups below behave the same way.
                            if (childNode.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        _billList.VendorRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        _billList.APAccountRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Text it
                                    // can't read goes to the catch below instead of ending the
                                    // load.
                                    DateTime _tempDateTime = Convert.ToDateTime(childNode.InnerText);
                                    // The date text layout depends on the English name of the
                                    // current region. Only "United States" gives month first. Any
                                    // other region gives day first, so the third of April comes
                                    // out as 04/03 in the United States and as 03/04 elsewhere.
                                    if (_dateFormat == "United States")
                                    {
                                        // Only the date part is kept. Any time of day that was
                                        // parsed is dropped by the format string.
                                        _billList.TxnDate = _tempDateTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        _billList.TxnDate = _tempDateTime.ToString("dd/MM/yyyy");

                                    }
                                }
                                catch
                                {

                                    // Any exception from parsing or formatting leaves TxnDate
                                    // holding the element text exactly as received, so this field
                                    // can mix reformatted dates and raw text across bills.
                                    _billList.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                            {
                                try
                                {

                                    // Same parse-and-format rule as TxnDate, including the region
                                    // test and the fallback to the raw text when parsing fails.
                                    DateTime _tempDateTime = Convert.ToDateTime(childNode.InnerText);
                                    if (_dateFormat == "United States")
                                    {
                                        _billList.DueDate = _tempDateTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        _billList.DueDate = _tempDateTime.ToString("dd/MM/yyyy");

                                    }
                                }
                                catch
                                {

                                    _billList.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal parses using the invariant culture and throws on
                                // text that is not numeric. Nothing here catches that error, so it
                                // ends the whole load.
                                _billList.AmountDue = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        _billList.CurrencyRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                            {
                                // Parsed like AmountDue, with the invariant culture. A value that
                                // is present but not numeric stops the whole load here as well.
                                _billList.ExchangeRate = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                _billList.AmountDueInHomecurrency = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                            {
                                // Kept as text, so any leading zeros or letters in the reference
                                // number come through unchanged.
                                _billList.RefNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                            {
                                // Only the FullName child of TermsRef is copied. Other children of
                                // the reference are not read.
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        _billList.TermsRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                            {
                                _billList.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is stored as the raw element text, with no
                                // conversion to a boolean.
                                _billList.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                    {
                                        _billList.SalesTaxCodeRefFullName = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                            {
                                // IsPaid is stored as the raw element text, with no conversion to
                                // a boolean.
                                _billList.IsPaid = childNode.InnerText;
                            }
                            // LinkedTxnID is a single field, so when a bill has several LinkedTxn
                            // elements each one overwrites it. Only the TxnID of the last
                            // LinkedTxn in document order remains.
                            if (childNode.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                    {
                                        _billList.LinkedTxnID = grandChildNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount is parsed with the invariant culture, like the other
                                // amounts, so its text must use '.' as the decimal separator.
                                _billList.OpenAmount = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Each ExpenseLineRet child is one expense line. Its fields go into
                            // slot iExpLine of the Exp arrays, and the slot is fixed for the whole
                            // inner loop.
                            if (childNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters is cut to its first
                                        // 36 characters and then trimmed. Example: a 40-character
                                        // ID keeps characters 0 to 35. IDs of 36 characters or
                                        // fewer are stored untrimmed, exactly as received.
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            _billList.TxnLineID[iExpLine] = grandChildNode.InnerText.Remove(36, (grandChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            _billList.TxnLineID[iExpLine] = grandChildNode.InnerText;
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeAccountRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeAccountRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.AccountRefFullName[iExpLine] = grandChildNodeAccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        // An expense line with no Amount element leaves
                                        // ExpAmount[iExpLine] null rather than zero.
                                        _billList.ExpAmount[iExpLine] = Convert.ToDecimal(grandChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                    {
                                        _billList.ExpMemo[iExpLine] = grandChildNode.InnerText;
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeCustomerRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeCustomerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ExpCustomerRefFullName[iExpLine] = grandChildNodeCustomerRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeClassRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeClassRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ExpclassRefFullName[iExpLine] = grandChildNodeClassRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeSalesTaxCodeRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeSalesTaxCodeRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ExpSalesTaxFullName[iExpLine] = grandChildNodeSalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        _billList.ExpBillableStatus[iExpLine] = grandChildNode.InnerText;
                                    }
                                }
                                // The index advances once per expense line, even when the line
                                // lacked some elements. This keeps slot n of every Exp array
                                // pointing at the same line.
                                iExpLine++;
                            }
                            // Each ItemLineRet child that sits directly under the bill is one item
                            // line. Item lines nested inside ItemGroupLineRet are handled in the
                            // group branch below and never reach this branch.
                            if (childNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            // Same 36-character cut as for expense line IDs,
                                            // applied to the item line's ID.
                                            _billList.ItemTxnLineID[iItemLine] = grandChildNode.InnerText.Remove(36, (grandChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            _billList.ItemTxnLineID[iItemLine] = grandChildNode.InnerText;
                                        }

                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeItemRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeItemRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ItemRefFullName[iItemLine] = grandChildNodeItemRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                    {
                                        _billList.Desc[iItemLine] = grandChildNode.InnerText;
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are each parsed with the
                                        // invariant culture. An item line missing any of them
                                        // leaves that slot null.
                                        _billList.Quantity[iItemLine] = Convert.ToDecimal(grandChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        // UOM is indexed by iItemLine, like the other item arrays,
                                        // so slot n holds the unit for item line n.
                                        _billList.UOM[iItemLine] = grandChildNode.InnerText;
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                    {
                                        _billList.Cost[iItemLine] = Convert.ToDecimal(grandChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                    {
                                        _billList.ItemAmount[iItemLine] = Convert.ToDecimal(grandChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeCustomerRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeCustomerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ItemCustomerRefFullName[iItemLine] = grandChildNodeCustomerRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeClassRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeClassRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ItemClassRefFullName[iItemLine] = grandChildNodeClassRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeSalesTaxCodeRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeSalesTaxCodeRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ItemSalesTaxFullName[iItemLine] = grandChildNodeSalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                    {
                                        _billList.ItemBillableStatus[iItemLine] = grandChildNode.InnerText;
                                    }
                                }
                                // Advances once per direct item line, whichever of its fields were
                                // present, so the item arrays stay aligned by index.
                                iItemLine++;
                            }
                            // Each ItemGroupLineRet child is one group line. Its own TxnLineID and
                            // ItemGroupRef are stored at iItemGroupLine, and each nested
                            // ItemLineRet is stored at iCounter.
                            if (childNode.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // The iCounter counter runs over the item lines nested inside all
                                // group lines of this bill and does not restart for each group line.
                                // The GroupLine arrays are indexed by it, while GroupTxnLineID and
                                // ItemGroupRefFullName are indexed by iItemGroupLine.
                                foreach (XmlNode grandChildNode in childNode.ChildNodes)
                                {
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (grandChildNode.InnerText.Length > 36)
                                        {
                                            // The group line's own ID gets the same 36-character
                                            // cut as other line IDs.
                                            _billList.GroupTxnLineID[iItemGroupLine] = grandChildNode.InnerText.Remove(36, (grandChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            _billList.GroupTxnLineID[iItemGroupLine] = grandChildNode.InnerText;
                                        }
                                    }
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeItemGroupRef in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeItemGroupRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                _billList.ItemGroupRefFullName[iItemGroupLine] = grandChildNodeItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet elements directly inside the group line are
                                    // read. These are the same nodes the XPath count above
                                    // measured.
                                    if (grandChildNode.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode grandChildNodeItemLineRet in grandChildNode.ChildNodes)
                                        {
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                            {
                                                if (grandChildNodeItemLineRet.InnerText.Length > 36)
                                                {
                                                    // Nested item line IDs get the same 36-character cut
                                                    // and trim as top-level line IDs.
                                                    _billList.GroupLineTxnLineID[iCounter] = grandChildNodeItemLineRet.InnerText.Remove(36, (grandChildNodeItemLineRet.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    _billList.GroupLineTxnLineID[iCounter] = grandChildNodeItemLineRet.InnerText;
                                                }

                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode grandChildNodeItemRef in grandChildNodeItemLineRet.ChildNodes)
                                                {
                                                    if (grandChildNodeItemRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        _billList.GroupLineItemRefFullName[iCounter] = grandChildNodeItemRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                            {
                                                _billList.GroupLineDesc[iCounter] = grandChildNodeItemLineRet.InnerText;
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts are parsed
                                                // with the invariant culture. A missing element
                                                // leaves its slot null.
                                                _billList.GroupLineQuantity[iCounter] = Convert.ToDecimal(grandChildNodeItemLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                _billList.GroupLineUOM[iCounter] = grandChildNodeItemLineRet.InnerText;
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                            {
                                                _billList.GroupLineCost[iCounter] = Convert.ToDecimal(grandChildNodeItemLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                            {
                                                _billList.GroupLineAmount[iCounter] = Convert.ToDecimal(grandChildNodeItemLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode grandChildNodeCustomerRef in grandChildNodeItemLineRet.ChildNodes)
                                                {
                                                    if (grandChildNodeCustomerRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        _billList.GroupLineCustomerRefFullName[iCounter] = grandChildNodeCustomerRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode grandChildNodeClassRef in grandChildNodeItemLineRet.ChildNodes)
                                                {
                                                    if (grandChildNodeClassRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        _billList.GroupLineClassRefFullName[iCounter] = grandChildNodeClassRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode grandChildNodeSalesTaxCodeRef in grandChildNodeItemLineRet.ChildNodes)
                                                {
                                                    if (grandChildNodeSalesTaxCodeRef.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        _billList.GroupLineSalesTaxFullName[iCounter] = grandChildNodeSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChildNodeItemLineRet.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                            {
                                                _billList.GroupLineBillableStatus[iCounter] = grandChildNodeItemLineRet.InnerText;
                                            }
                                        }
                                        // Records which group line owns this nested item line, by
                                        // its zero-based position among the bill's group lines.
                                        // Example: group 0 holding two item lines and group 1
                                        // holding one gives GroupLineGroupIndex [0, 0, 1] at
                                        // iCounter 0, 1 and 2.
                                        _billList.GroupLineGroupIndex[iCounter] = iItemGroupLine;
                                        // iCounter advances once per nested item line, across all
                                        // group lines of the bill, so each nested line gets its
                                        // own slot.
                                        iCounter++;
                                    }
                                }
                                // Advances once per group line, even when it had no nested item
                                // lines, so the group header arrays stay aligned with
                                // GroupLineGroupIndex.
                                iItemGroupLine++;
                            }
                        }
                        // Every parsed bill is added, whichever header elements it had. A bill
                        // with no TxnID is still added, with TxnID left at its default.
                        this.Add(_billList); //Populate the each BillList values to QBBillListCollection
                    }
                    else
                    {
                        return null;
                    }
                }
                // Removes all nodes from the parsed document once every bill has been read. The
                // raw text is still kept in XmlFileData.
                xmldoc.RemoveAll();
            }
            #endregion
            // Returns this same collection object, holding both the bills from this call and any
            // added earlier. The null return above is the only other result.
            return this;
        }
    }
}
