/*
 * Fetches the checks in a date range through QBCommonUtilities.ModifiedGetListFromQuickBook and
 * turns each CheckRet element of the XML response into a CheckList added to this collection.
 * ModifiedPopulateCheckList keeps the raw response in XmlFileData and then walks the direct
 * children of each check. Header values go into scalar properties of the CheckList, and line
 * values go into parallel arrays indexed by separate counters for expense lines, item lines, item
 * groups and item lines nested in groups. Before each check it reads the cancellation flag of the
 * background worker on the open TransactionImporter form. The collection is never cleared here, so
 * each call appends to what earlier calls added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.Globalization;
using Streams;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TransactionImporter;
namespace Streams
{
   public partial class QBCheckListCollection : Collection<CheckList>
        {
            #region Field Declaration
            #endregion
            #region Public Methods
            /// <summary>
            /// Returns this collection with one new CheckList per CheckRet found, added after any
            /// items already present. Returns null as soon as cancellation is seen, but the checks
            /// added before that point stay in the collection. An empty response adds nothing and
            /// returns this unchanged. A parse failure in any Convert.ToDecimal call, or XML that
            /// LoadXml rejects, ends the method with an exception. When that happens, the checks
            /// already added remain.
            /// </summary>
            public Collection<CheckList> ModifiedPopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate)
            {
                //for store xml response
                string strQueryCheckResponse = string.Empty;

                //query the checks in the date range
                strQueryCheckResponse = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate);
                // Reassigned for every check element, and each instance is passed to Add, so no
                // CheckList object is shared between checks.
                CheckList newCheck;
                XmlNodeList CheckLineNodeList;
                 // The form is looked up by its name in Application.OpenForms, so a form with that
                 // name must be open when this runs. If none is open, the indexer yields null and
                 // reading the worker on the next line throws a NullReferenceException.
                 TransactionImporter.TransactionImporter objCustomerImport = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
                 // The worker is only read for its CancellationPending flag here. This method does
                 // not report progress or start the worker.
                 BackgroundWorker bkWorker = objCustomerImport.backgroundWorkerQBItemLoader;

                //if there is a response
                if (strQueryCheckResponse != string.Empty)
                {
                    //create a new xml document
                    XmlDocument outputXMLDoc = new XmlDocument();
                    //load into xml document
                    outputXMLDoc.LoadXml(strQueryCheckResponse);
                    // Stores the full raw response, including checks that a later cancellation
                    // leaves unread, so it can outlive the parsed results.
                    XmlFileData = strQueryCheckResponse;
                    //find the tag "CheckRet"
                    string Country = string.Empty;
                    // Read once per call and reused for every TxnDate below. A change to the
                    // region during the loop therefore has no effect on checks already being read.
                    Country = RegionInfo.CurrentRegion.EnglishName;
                    // GetElementsByTagName matches CheckRet elements at any depth and returns them
                    // in document order, so checks are added in the order the response lists them.
                    CheckLineNodeList = outputXMLDoc.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                    //take each 'Check' node, get each of its child node values and store in the variable
                    foreach (XmlNode CheckLineNodes in CheckLineNodeList)
                    {
                        // The flag is tested once per check, before any of that check is parsed. A
                        // check that is already being read is therefore always finished and added
                        // before cancellation takes effect.
                        if (!bkWorker.CancellationPending)
                        {
                            // j, k, m and l count expense lines, item lines, item-group lines and
                            // item lines nested in groups separately. Slot n of every Exp* array
                            // describes the same expense line, and the Item* and Group* arrays pair
                            // up the same way. They start at zero for each check.
                            int j = 0;
                            // Each counter moves forward only when a whole line element of its
                            // kind has been read, even if that line lacked some fields. This keeps
                            // slot n of every related array pointing at the same line.
                            int k = 0;
                            int m = 0;
                            int l = 0;
                            // The XPath is relative to the check node. It counts only ItemLineRet
                            // elements that sit directly under an ItemGroupLineRet that is itself
                            // a direct child, which is the same nesting the group loop reads. For
                            // example, a check with 6 children, including 2 groups that hold 5 and
                            // 3 item lines, gets max(6, 8) = 8 slots for the GroupLine* arrays.
                            int groupLineSize = Math.Max(CheckLineNodes.ChildNodes.Count, CheckLineNodes.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                            //CheckList Declaration.
                            newCheck = new CheckList();
                            // Every line array is sized to the number of direct children of the
                            // check node. Each expense, item or group line is itself one of those
                            // children, so no line counter can pass this bound. For example, a
                            // check with 9 children of which 3 are ExpenseLineRet gets arrays of
                            // length 9, and only slots 0 to 2 of ExpTxnLineID are filled. The
                            // GroupLine* arrays also hold every item line nested in the groups, if
                            // those are more. The slots that are never used stay null.
                            newCheck.Cost = new decimal?[CheckLineNodes.ChildNodes.Count];
                            newCheck.Desc = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpAmount = new decimal?[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpBillableStatus = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpMemo = new string[CheckLineNodes.ChildNodes.Count];
                            // Sized with groupLineSize because these slots are indexed by l, which
                            // counts nested item lines across all groups of the check rather than
                            // direct children.
                            newCheck.GroupLineAmount = new decimal?[groupLineSize];
                            newCheck.GroupLineBillableStatus = new string[groupLineSize];
                            newCheck.GroupLineCost = new decimal?[groupLineSize];
                            newCheck.GroupLineDesc = new string[groupLineSize];
                            newCheck.GroupLineQuantity = new decimal?[groupLineSize];
                            newCheck.GroupLineTxnLineID = new string[groupLineSize];
                            newCheck.GroupLineGroupIndex = new int?[groupLineSize];
                            newCheck.GroupLineUOM = new string[groupLineSize];
                            // GroupTxnLineID and ItemGroupFullName are indexed by the group
                            // counter m. Every group is a direct child, so the child count is
                            // enough for them.
                            newCheck.GroupTxnLineID = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemAmount = new decimal?[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemBillableStatus = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemTxnLineID = new string[CheckLineNodes.ChildNodes.Count];
                            // Cost, Desc, Quantity and UOM carry no Item prefix but are filled
                            // only from ItemLineRet elements at index k. They sit in step with
                            // ItemFullName and ItemAmount, not with the expense or group arrays.
                            newCheck.Quantity = new decimal?[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpAccountfullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpClassName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpCustomerFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpSalesTaxCodefullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ExpTxnLineID = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.GroupLineClassFullName = new string[groupLineSize];
                            newCheck.GroupLineCustomerFullName = new string[groupLineSize];
                            newCheck.GroupLineItemFullName = new string[groupLineSize];
                            newCheck.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                            newCheck.ItemClassFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemCustomerFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemGroupFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.ItemSalesTaxCodeFullName = new string[CheckLineNodes.ChildNodes.Count];
                            newCheck.UOM = new string[CheckLineNodes.ChildNodes.Count];

                            // The tag tests below are independent ifs, not else-ifs. Every child
                            // is compared with every tag name, and only the block whose name
                            // matches does anything. If the same tag occurs twice in a check, the
                            // later value overwrites the earlier one.
                            foreach (XmlNode CheckLineNode in CheckLineNodes.ChildNodes)
                            {
                                //TransactionID
                                if (CheckLineNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                {
                                    // Kept as the raw text of the element, with no trimming or
                                    // length check, unlike the line IDs below.
                                    newCheck.TxnID = CheckLineNode.InnerText;
                                }

                                // Only the FullName child of the reference is kept. Any other
                                // children of AccountRef are passed over.
                                if (CheckLineNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode CustomerName in CheckLineNode.ChildNodes)
                                    {
                                        if (CustomerName.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            newCheck.AccountFullName = CustomerName.InnerText;
                                        }
                                    }
                                }
                                // Same pattern as AccountRef: the payee's FullName goes into
                                // PayeeEntityFullName and nothing else under the reference is
                                // read.
                                if (CheckLineNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                                {
                                    foreach (XmlNode CustomerName in CheckLineNode.ChildNodes)
                                    {
                                        if (CustomerName.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            newCheck.PayeeEntityFullName = CustomerName.InnerText;
                                        }
                                    }
                                }
                                //Ref Number
                                if (CheckLineNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                {
                                    // Copied as text and not parsed, so a reference number that
                                    // has letters or leading zeros keeps them.
                                    newCheck.RefNumber = CheckLineNode.InnerText;
                                }
                                //Check Date
                                if (CheckLineNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                                {
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture. If
                                        // it throws, the catch below stores the element's text
                                        // unchanged, so TxnDate can end up in either of the two
                                        // formats or in the response's own format.
                                        DateTime dt = Convert.ToDateTime(CheckLineNode.InnerText);
                                        // The date is written month-first only when the current
                                        // region's English name is exactly "United States". Every
                                        // other region gets day-first. For example, the 5th of
                                        // March becomes 03/05/yyyy in the first case and
                                        // 05/03/yyyy otherwise.
                                        if (Country == "United States")
                                        {
                                            newCheck.TxnDate = dt.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            newCheck.TxnDate = dt.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch { newCheck.TxnDate = CheckLineNode.InnerText; }
                                   
                                }
                                //Amount
                                if (CheckLineNode.Name.Equals(QBCheckList.Amount.ToString()))
                                {
                                    // Decimal conversions like this one are not wrapped in a try.
                                    // Text that cannot be parsed in the invariant culture throws out
                                    // of the method and stops the whole read.
                                    newCheck.Amount = Convert.ToDecimal(CheckLineNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Only the currency's FullName is taken from the reference.
                                if (CheckLineNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode CustomerName in CheckLineNode.ChildNodes)
                                    {
                                        if (CustomerName.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            newCheck.CurrencyFullName = CustomerName.InnerText;
                                        }
                                    }
                                }
                                // Parsed in the invariant culture, so a dot is always the decimal
                                // separator, whatever the machine's region.
                                if (CheckLineNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                                {
                                    newCheck.ExchangeRate = Convert.ToDecimal(CheckLineNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Parsed the same way as Amount. A value the invariant culture
                                // cannot read ends the whole method with an exception.
                                if (CheckLineNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                                {
                                    newCheck.AmountInHomeCurrency = Convert.ToDecimal(CheckLineNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Header memo only. Expense lines keep their own memo in ExpMemo.
                                if (CheckLineNode.Name.Equals(QBCheckList.Memo.ToString()))
                                {
                                    newCheck.Memo = CheckLineNode.InnerText;
                                }

                                // Only Addr1 to Addr5 are read from the address. Any other child
                                // elements of Address are passed over.
                                if (CheckLineNode.Name.Equals(QBCheckList.Address.ToString()))
                                {
                                    foreach (XmlNode CustomerName in CheckLineNode.ChildNodes)
                                    {
                                        if (CustomerName.Name.Equals(QBCheckList.Addr1.ToString()))
                                        {
                                            newCheck.Address1 = CustomerName.InnerText;
                                        }
                                        if (CustomerName.Name.Equals(QBCheckList.Addr2.ToString()))
                                        {
                                            newCheck.Address2 = CustomerName.InnerText;
                                        }
                                        if (CustomerName.Name.Equals(QBCheckList.Addr3.ToString()))
                                        {
                                            newCheck.Address3 = CustomerName.InnerText;
                                        }
                                        if (CustomerName.Name.Equals(QBCheckList.Addr4.ToString()))
                                        {
                                            newCheck.Address4 = CustomerName.InnerText;
                                        }
                                        if (CustomerName.Name.Equals(QBCheckList.Addr5.ToString()))
                                        {
                                            newCheck.Address5 = CustomerName.InnerText;
                                        }
                                    }
                                }
                                // Kept as the element's text and not converted to a bool, so
                                // callers compare against the text QuickBooks sent.
                                if (CheckLineNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                                {
                                    newCheck.IsToBePrinted = CheckLineNode.InnerText;
                                }
                                // Also left as raw text, like IsToBePrinted.
                                if (CheckLineNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                                {
                                    newCheck.IsTaxIncluded = CheckLineNode.InnerText;
                                }
                                // Each LinkedTxn element writes the same two scalar properties.
                                // When a check links to several transactions, only the last one's
                                // TxnID and RefNumber remain.
                                if (CheckLineNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                                {
                                    foreach (XmlNode LinkedTxn in CheckLineNode.ChildNodes)
                                    {
                                        if (LinkedTxn.Name.Equals(QBCheckList.TxnID.ToString()))
                                        {
                                            newCheck.LinkedTxnID = LinkedTxn.InnerText;
                                        }
                                        if (LinkedTxn.Name.Equals(QBCheckList.RefNumber.ToString()))
                                        {
                                            newCheck.LinkedRefNumber =LinkedTxn.InnerText;
                                        }
                                    }
                                }
                                // The tag name for expense lines comes from the QBBillList enum,
                                // not QBCheckList. The match still works only on the text that
                                // ToString gives.
                                if (CheckLineNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                                {
                                    foreach (XmlNode ExpenseLineRet in CheckLineNode.ChildNodes)
                                    {
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            // IDs longer than 36 characters keep their first 36,
                                            // which are then trimmed. For example, a 40 character
                                            // ID keeps characters 0 to 35. An ID of 36 or fewer
                                            // characters is stored as is, without trimming.
                                            if (ExpenseLineRet.InnerText.Length > 36)
                                            {
                                                newCheck.ExpTxnLineID[j] = ExpenseLineRet.InnerText.Remove(36, ExpenseLineRet.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {

                                                newCheck.ExpTxnLineID[j] = ExpenseLineRet.InnerText;
                                            }

                                        }
                                        // Account, customer, class and sales tax code references
                                        // on the line each keep only their FullName child, at slot
                                        // j.
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.AccountRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ExpenseLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ExpAccountfullName[j] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.Amount.ToString()))
                                        {
                                            // A parse failure here, as in every decimal line
                                            // field, throws out of the method and leaves this
                                            // check unadded.
                                            newCheck.ExpAmount[j] = Convert.ToDecimal(ExpenseLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.Memo.ToString()))
                                        {
                                            newCheck.ExpMemo[j] = ExpenseLineRet.InnerText;
                                        }
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ExpenseLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ExpCustomerFullName[j] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ExpenseLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ExpClassName[j] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ExpenseLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ExpSalesTaxCodefullName[j] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        // Stored as raw text at slot j, alongside the other values
                                        // of this expense line.
                                        if (ExpenseLineRet.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        {
                                            newCheck.ExpBillableStatus[j] = ExpenseLineRet.InnerText;
                                        }
                                    }
                                    // Runs once per ExpenseLineRet, whether or not the line
                                    // carried a TxnLineID. A line with missing fields still takes
                                    // a slot, and its gaps stay null.
                                    j++;
                                }
                                if (CheckLineNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                {
                                    foreach (XmlNode ItemLineRet in CheckLineNode.ChildNodes)
                                    {
                                        // Trimmed to 36 characters on the same rule as expense
                                        // line IDs.
                                        if (ItemLineRet.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            if (ItemLineRet.InnerText.Length > 36)
                                            {
                                                newCheck.ItemTxnLineID[k] = ItemLineRet.InnerText.Remove(36, ItemLineRet.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                newCheck.ItemTxnLineID[k] = ItemLineRet.InnerText;
                                            
                                            }
                                           
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ItemLineRet.ChildNodes)
                                            {
                                                // Matches on QBBillList.FullName. It still selects
                                                // the FullName child only if that enum gives the
                                                // same name text.
                                                if (Exp.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    newCheck.ItemFullName[k] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.Desc.ToString()))
                                        {
                                            newCheck.Desc[k] = ItemLineRet.InnerText;
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.Quantity.ToString()))
                                        {
                                            // Quantity, Cost and Amount of an item line are parsed
                                            // in the invariant culture. A missing one leaves its
                                            // slot null rather than zero.
                                            newCheck.Quantity[k] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                        {
                                            newCheck.UOM[k] = ItemLineRet.InnerText;
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.Cost.ToString()))
                                        {
                                            newCheck.Cost[k] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.Amount.ToString()))
                                        {
                                            newCheck.ItemAmount[k] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ItemLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ItemCustomerFullName[k] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ItemLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ItemClassFullName[k] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ItemLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ItemSalesTaxCodeFullName[k] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLineRet.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        {
                                            newCheck.ItemBillableStatus[k] = ItemLineRet.InnerText;
                                        }
                                    }
                                    // Moves to the next item slot after the whole ItemLineRet has
                                    // been read, as j does for expense lines.
                                    k++;
                                }
                                if (CheckLineNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                                {
                                    // l counts the item lines nested in the groups of this check
                                    // and carries on from the previous ItemGroupLineRet, while m
                                    // counts the groups themselves.
                                    foreach (XmlNode ItemLineRet in CheckLineNode.ChildNodes)
                                    {
                                        // This TxnLineID is the group's own, stored at slot m. The
                                        // TxnLineIDs of nested item lines go into
                                        // GroupLineTxnLineID at slot l instead.
                                        if (ItemLineRet.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            if (ItemLineRet.InnerText.Length > 36)
                                            {
                                                newCheck.GroupTxnLineID[m] = ItemLineRet.InnerText.Remove(36, ItemLineRet.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                newCheck.GroupTxnLineID[m] = ItemLineRet.InnerText;
                                            
                                            }

                                        }
                                        // The group's item name is kept in ItemGroupFullName at
                                        // slot m, in step with GroupTxnLineID.
                                        if (ItemLineRet.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode Exp in ItemLineRet.ChildNodes)
                                            {
                                                if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    newCheck.ItemGroupFullName[m] = Exp.InnerText;
                                                }
                                            }
                                        }
                                        // Each nested item line fills the GroupLine* arrays at
                                        // slot l. Slot l then records which group it came from.
                                        if (ItemLineRet.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                        {
                                            foreach (XmlNode ItemLine in ItemLineRet.ChildNodes)
                                            {
                                                if (ItemLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                                {
                                                   
                                                    // Nested line IDs use the same 36 character
                                                    // truncation as the other line IDs.
                                                    if (ItemLine.InnerText.Length > 36)
                                                    {
                                                        newCheck.GroupLineTxnLineID[l] = ItemLine.InnerText.Remove(36, ItemLine.InnerText.Length - 36).Trim();
                                                    }
                                                    else
                                                    {
                                                        newCheck.GroupLineTxnLineID[l] = ItemLine.InnerText;
                                                    
                                                    }
                                                   
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode Exp in ItemLine.ChildNodes)
                                                    {
                                                        if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            newCheck.GroupLineItemFullName[l] = Exp.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.Desc.ToString()))
                                                {
                                                    newCheck.GroupLineDesc[l] = ItemLine.InnerText;
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.Quantity.ToString()))
                                                {
                                                    // Quantity, Cost and Amount of nested lines are
                                                    // parsed in the invariant culture, as for item
                                                    // lines.
                                                    newCheck.GroupLineQuantity[l] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                                {
                                                    newCheck.GroupLineUOM[l] = ItemLine.InnerText;
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.Cost.ToString()))
                                                {
                                                    newCheck.GroupLineCost[l] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.Amount.ToString()))
                                                {
                                                    newCheck.GroupLineAmount[l] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                                {
                                                    foreach (XmlNode Exp in ItemLine.ChildNodes)
                                                    {
                                                        if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            newCheck.GroupLineCustomerFullName[l] = Exp.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                                {
                                                    foreach (XmlNode Exp in ItemLine.ChildNodes)
                                                    {
                                                        // The class FullName child is matched through
                                                        // QBBillList, while the other references in the
                                                        // nested line use QBCheckList.
                                                        if (Exp.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            newCheck.GroupLineClassFullName[l] = Exp.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                                {

                                                    foreach (XmlNode Exp in ItemLine.ChildNodes)
                                                    {
                                                        if (Exp.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            newCheck.GroupLineSalesTaxCodeFullName[l] = Exp.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ItemLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                                {
                                                    newCheck.GroupLineBillableStatus[l] = ItemLine.InnerText;
                                                }
                                            }
                                            // Links the nested line to its group's slot in
                                            // GroupTxnLineID and ItemGroupFullName. For example,
                                            // with a first group of 2 lines and a second group of
                                            // 1, slots l = 0 and 1 get 0, and slot l = 2 gets 1.
                                            newCheck.GroupLineGroupIndex[l] = m;
                                            // l is not reset between groups, so nested lines from
                                            // all groups of one check fill one continuous run of
                                            // slots.
                                            l++;
                                        }
                                    }
                                    // Runs after the group's children have all been read, so every
                                    // nested line of this group recorded the same m.
                                    m++;
                                }

                            }
                            // Calls Collection<CheckList>.Add on this collection. Only a check
                            // that was read to the end is added, and arrays with unused slots are
                            // added as they are.
                            Add(newCheck);
                        }
                        else
                            return null;
                    }
                    // Clears the parsed document once every check has been read. It is not reached
                    // when the method returns null on cancellation.
                    outputXMLDoc.RemoveAll();
                }
                // Returns the collection itself, not a new one, so the result also holds any
                // checks that were in it before this call.
                return this;
            }
        #endregion
       }
}
