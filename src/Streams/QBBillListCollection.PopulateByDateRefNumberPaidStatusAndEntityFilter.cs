/*
 * Fetches bills that match a date range, reference-number range, paid status and entity filter,
 * parses the returned XML, and appends one BillList to this collection for each BillRet element
 * before returning the collection. The response string comes from QBCommonUtilities and is loaded
 * into an XmlDocument. Each BillRet's children are then walked once. Scalar header fields go to
 * single properties, while expense lines, item lines and item groups (with their nested item
 * lines) go into parallel arrays filled through per-bill slot counters. Cancellation is checked
 * once per bill through the background worker of the open TransactionImporter form; on cancel the
 * method returns null, and bills already added stay in the collection. The collection is never
 * cleared here, so repeated calls add to what earlier calls left.
 */
using System;
using System.Collections.Generic;
using BriveVel;
using Streams;
using System.Xml;
using QuickBookEntities;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
       
        /// <summary>
        /// Returns this same collection after appending to it, or null when cancellation is seen
        /// part-way through. The seven filter arguments are passed unchanged to the query helper,
        /// and this method does no filtering of its own, so every BillRet in the response becomes
        /// one entry. An empty response leaves the collection as it was and still returns it.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string PaidStatus, string entityFilter)
        {
            string getList = string.Empty;
            // The request name "BillQueryRq" selects the bill query. The helper's string result is
            // the whole response XML, and an empty string is treated below as nothing to load.
            getList = QBCommonUtilities.GetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus, entityFilter);
            BillList BillListObj;
            // The form is found by name in the open-forms list so the loop can see a cancel
            // request raised on that form's background worker.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is only read for CancellationPending below; this method reports no
            // progress through it.
            BackgroundWorker bgWorkerItemLoder = objTransactionImporter.backgroundWorkerQBItemLoader;
            // Only a non-empty response is parsed. Otherwise control goes straight to the final
            // return with the collection unchanged.
            if (getList != string.Empty)
            {
                XmlDocument outputXMLDoc = new XmlDocument();
                // LoadXml parses the whole response in memory, and malformed XML raises an
                // XmlException that this method does not catch.
                outputXMLDoc.LoadXml(getList);
                // The raw response text is kept on the collection in XmlFileData and replaces
                // whatever an earlier call stored there.
                XmlFileData = getList;
                // GetElementsByTagName matches BillRet at any depth in document order, so bills
                // are appended in the order the response lists them.
                XmlNodeList nodeBillRetList = outputXMLDoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                // Cancellation is polled once per bill, so a bill already being parsed is always
                // finished before a cancel takes effect.
                foreach (XmlNode BillNodes in nodeBillRetList)
                {
                    //add a condition to end the process on cancel click
                    if (bgWorkerItemLoder.CancellationPending == false)
                    {
                        // Each counter is the next free slot for its kind of line and restarts at
                        // zero for every bill, so slot 0 always holds the bill's first line of
                        // that kind.
                        int intExpCounter = 0;
                        // Only direct ItemLineRet children of the bill are counted here. Item
                        // lines inside a group are counted by _GroupCounter.
                        int intItemCounter = 0;
                        // Indexes the group header arrays (GroupTxnLineID and
                        // ItemGroupRefFullName). It is also written into GroupLineGroupIndex to
                        // tie each nested line back to its group.
                        int intGroupCounter = 0;
                        // Next free slot for item lines nested in groups, shared by all groups of
                        // this bill so that later groups do not overwrite earlier ones.
                        int _GroupCounter = 0;
                        // The nested-line arrays need room for every ItemLineRet inside every
                        // ItemGroupLineRet, and that count can exceed the bill's direct child
                        // count. The relative XPath counts those grandchildren, and the larger of
                        // the two counts is used. Example: 5 children, two of them groups holding
                        // 4 and 3 item lines, gives Math.Max(5, 7) = 7 slots.
                        int intGroupLineCount = Math.Max(BillNodes.ChildNodes.Count, BillNodes.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);

                        // A new BillList is created for every bill, so no line data carries over
                        // from the previous bill.
                        BillListObj = new BillList();
                        // Every line array is sized to the bill's total number of child nodes. A
                        // bill cannot have more direct lines of one kind than it has children, so the
                        // counters stay in range. Nested group lines use arrays sized to fit them
                        // all. Slots past the last line read stay null.
                        // Example: a bill with 12 children and 3 expense lines gives 12-slot
                        // arrays where only expense slots 0 to 2 are set.
                        BillListObj.TxnLineID = new string[BillNodes.ChildNodes.Count];
                        BillListObj.AccountRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ExpAmount = new decimal?[BillNodes.ChildNodes.Count];
                        BillListObj.ExpBillableStatus = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ExpclassRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ExpCustomerRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ExpMemo = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ExpSalesTaxFullName = new string[BillNodes.ChildNodes.Count];
                        //Item
                        BillListObj.ItemTxnLineID = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.Desc = new string[BillNodes.ChildNodes.Count];
                        BillListObj.Cost = new decimal?[BillNodes.ChildNodes.Count];
                        //ItemGroup
                        BillListObj.GroupLineAmount = new decimal?[intGroupLineCount];
                        BillListObj.GroupLineBillableStatus = new string[intGroupLineCount];
                        BillListObj.GroupLineClassRefFullName = new string[intGroupLineCount];
                        BillListObj.GroupLineCost = new decimal?[intGroupLineCount];
                        BillListObj.GroupLineCustomerRefFullName = new string[intGroupLineCount];
                        BillListObj.GroupLineDesc = new string[intGroupLineCount];
                        BillListObj.GroupLineItemRefFullName = new string[intGroupLineCount];
                        BillListObj.GroupLineQuantity = new decimal?[intGroupLineCount];
                        BillListObj.GroupLineSalesTaxFullName = new string[intGroupLineCount];
                        BillListObj.GroupLineTxnLineID = new string[intGroupLineCount];
                        // Holds, for each nested line, the index of the group header it came from.
                        // The type is int? so unused slots read null rather than 0.
                        BillListObj.GroupLineGroupIndex = new int?[intGroupLineCount];
                        BillListObj.GroupLineUOM = new string[intGroupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are filled at intGroupCounter,
                        // one slot per ItemGroupLineRet.
                        BillListObj.GroupTxnLineID = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemAmount = new decimal?[BillNodes.ChildNodes.Count];
                        BillListObj.ItemBillableStatus = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemClassRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemCustomerRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemGroupRefFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.ItemSalesTaxFullName = new string[BillNodes.ChildNodes.Count];
                        BillListObj.Quantity = new decimal?[BillNodes.ChildNodes.Count];
                        // Each child is tested against every known element name as independent
                        // ifs, and a child that matches none is ignored. string.Equals is ordinal
                        // and case-sensitive, so element names must match the enum member names
                        // exactly.
                        foreach (XmlNode BillandNodes in BillNodes.ChildNodes)
                        {
                            if (BillandNodes.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // If TxnID appears more than once, the last value read is kept.
                                // The same last-wins rule applies to every scalar header field
                                // below.
                                BillListObj.TxnID = BillandNodes.InnerText;
                            }
                            if (BillandNodes.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept. Any other
                                // children of the reference are skipped.
                                foreach (XmlNode BillandVendorRefNodes in BillandNodes.ChildNodes)
                                {
                                    if (BillandVendorRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BillListObj.VendorRefFullName = BillandVendorRefNodes.InnerText;
                                    }
                                }

                            }
                            if (BillandNodes.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                // The AP account reference follows the same rule: only its
                                // FullName child is stored.
                                foreach (XmlNode BillandAccountRefNodes in BillandNodes.ChildNodes)
                                {
                                    if (BillandAccountRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BillListObj.APAccountRefFullName = BillandAccountRefNodes.InnerText;
                                    }
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, and text
                                    // it cannot read goes to the catch below.
                                    DateTime dtaetime = System.Convert.ToDateTime(BillandNodes.InnerText);
                                    string _result = string.Empty;
                                    // The output order depends on the machine's region, not on the
                                    // response. Example: day 5 of month 4 is written with 04/05
                                    // before the year when the region's English name is "United
                                    // States", and with 05/04 before the year for any other
                                    // region.
                                    _result = RegionInfo.CurrentRegion.EnglishName;
                                    if (_result == "United States")
                                    {
                                        BillListObj.TxnDate = dtaetime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        BillListObj.TxnDate = dtaetime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When parsing fails, the raw text is stored as it is, so
                                    // TxnDate may not be in either display format.
                                    BillListObj.TxnDate = BillandNodes.InnerText;
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // DueDate goes through the same parse-then-format steps as
                                    // TxnDate, with the same region test and the same fallback to
                                    // raw text.
                                    DateTime dtaetime = System.Convert.ToDateTime(BillandNodes.InnerText);
                                    string _result = string.Empty;
                                    _result = RegionInfo.CurrentRegion.EnglishName;
                                    if (_result == "United States")
                                    {
                                        BillListObj.DueDate = dtaetime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        BillListObj.DueDate = dtaetime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // As with TxnDate, unreadable text is stored unchanged instead
                                    // of stopping the load.
                                    BillListObj.DueDate = BillandNodes.InnerText;
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.AmountDue.ToString()))
                            {

                                // Convert.ToDecimal uses the invariant culture. A non-numeric value
                                // throws here and stops the whole load, because only the date
                                // fields are wrapped in try/catch.
                                BillListObj.AmountDue = Convert.ToDecimal(BillandNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillandNodes.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                // CurrencyRef keeps only its FullName, the same as the other
                                // references.
                                foreach (XmlNode BillandVendorRefNodes in BillandNodes.ChildNodes)
                                {
                                    if (BillandVendorRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BillListObj.CurrencyRefFullName = BillandVendorRefNodes.InnerText;
                                    }
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {

                                // Same invariant-culture conversion as the other amounts. A bad
                                // value is not caught.
                                BillListObj.ExchangeRate = Convert.ToDecimal(BillandNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillandNodes.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {

                                // Under the invariant culture a point is the decimal separator
                                // whatever the machine's culture, so "12.50" reads as 12.50 on any
                                // system. A bad value is not caught.
                                BillListObj.AmountDueInHomecurrency = Convert.ToDecimal(BillandNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillandNodes.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is stored as text, so leading zeros and non-numeric
                                // reference numbers are kept as given.
                                BillListObj.RefNumber = BillandNodes.InnerText;
                            }
                            if (BillandNodes.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode BillandTermsRefNodes in BillandNodes.ChildNodes)
                                {
                                    // The test uses QBInvoicesList.FullName rather than
                                    // QBBillList, so it depends on that enum member's name text
                                    // being equal to the element name.
                                    if (BillandTermsRefNodes.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        BillListObj.TermsRefFullName = BillandTermsRefNodes.InnerText;
                                    }
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                // The bill-level Memo is a direct child of BillRet. Memo elements
                                // inside expense lines are handled separately below and go to
                                // ExpMemo.
                                BillListObj.Memo = BillandNodes.InnerText;
                            }
                            if (BillandNodes.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded is kept as the raw element text and is not
                                // converted to a bool.
                                BillListObj.IsTaxIncluded = BillandNodes.InnerText;

                            }
                            if (BillandNodes.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                // The bill-level sales tax code keeps only its FullName.
                                // Line-level sales tax codes are stored per line further down.
                                foreach (XmlNode SalesTaxNode in BillandNodes.ChildNodes)
                                {
                                    if (SalesTaxNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        BillListObj.SalesTaxCodeRefFullName = SalesTaxNode.InnerText;
                                    }
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                // IsPaid is also kept as text, so it holds whatever the response
                                // gives rather than a bool.
                                BillListObj.IsPaid = BillandNodes.InnerText;

                            }
                            if (BillandNodes.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID of the linked transaction is taken. When a bill
                                // has several LinkedTxn elements, each one overwrites LinkedTxnID,
                                // so the last one in the response is the one kept.
                                foreach (XmlNode SalesTaxNode in BillandNodes.ChildNodes)
                                {
                                    if (SalesTaxNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        BillListObj.LinkedTxnID = SalesTaxNode.InnerText;
                                    }
                                }
                            }
                            if (BillandNodes.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount uses the same invariant-culture conversion, and a bad
                                // value is not caught.
                                BillListObj.OpenAmount =Convert.ToDecimal(BillandNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            //Expense
                            if (BillandNodes.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Every field of one expense line writes to the slot at
                                // intExpCounter. The counter moves on only after the whole line
                                // has been read.
                                foreach (XmlNode ExpNodes in BillandNodes.ChildNodes)
                                {
                                    if (ExpNodes.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and trimmed. Shorter IDs are stored
                                        // as they are, without trimming. Example: for a
                                        // 40-character value, Remove(36, 4) keeps characters 0 to
                                        // 35.
                                        if (ExpNodes.InnerText.Length > 36)
                                        {
                                            BillListObj.TxnLineID[intExpCounter] = ExpNodes.InnerText.Remove(36, ExpNodes.InnerText.Length - 36).Trim();

                                        }
                                        else
                                        {
                                            BillListObj.TxnLineID[intExpCounter] = ExpNodes.InnerText;
                                        }
                                    }

                                    // Expense lines carry an AccountRef instead of an ItemRef, and
                                    // only its FullName is kept.
                                    if (ExpNodes.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ExpNodes.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                BillListObj.AccountRefFullName[intExpCounter] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpNodes.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Expense amounts use the invariant culture, and a value
                                        // that is not a number throws and is not caught.
                                        BillListObj.ExpAmount[intExpCounter] = Convert.ToDecimal(ExpNodes.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // The expense line's own Memo goes to ExpMemo at this line's
                                    // slot and does not touch the bill-level Memo.
                                    if (ExpNodes.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        BillListObj.ExpMemo[intExpCounter] = ExpNodes.InnerText;

                                    }

                                     // Customer, class and sales tax references on the expense
                                     // line each keep only their FullName, at the same slot as the
                                     // line's other fields.
                                     if (ExpNodes.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ExpNodes.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ExpCustomerRefFullName[intExpCounter] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpNodes.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ExpNodes.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ExpclassRefFullName[intExpCounter] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpNodes.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ExpNodes.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ExpSalesTaxFullName[intExpCounter] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is stored as raw text.
                                    if (ExpNodes.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        BillListObj.ExpBillableStatus[intExpCounter] = ExpNodes.InnerText;
                                        
                                    }
                                }
                                // Incremented once per ExpenseLineRet even when the line has none
                                // of the known fields. Slots therefore follow the order of the
                                // expense lines, and an empty line leaves a null slot.
                                intExpCounter++;
                            }
                            //End Expense
                            //Start Item
                            if (BillandNodes.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // Direct item lines fill the item arrays at intItemCounter, the
                                // same way expense lines fill theirs.
                                foreach (XmlNode ItemNodes in BillandNodes.ChildNodes)
                                {
                                    if (ItemNodes.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Item line IDs are cut to 36 characters in the same way
                                        // as expense line IDs.
                                        if (ItemNodes.InnerText.Length > 36)
                                        {
                                            BillListObj.ItemTxnLineID[intItemCounter] = ItemNodes.InnerText.Remove(36, ItemNodes.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            BillListObj.ItemTxnLineID[intItemCounter] = ItemNodes.InnerText;
                                        }
                                    }

                                    // The item reference keeps only its FullName, stored in
                                    // ItemRefFullName at this item line's slot.
                                    if (ItemNodes.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ItemNodes.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ItemRefFullName[intItemCounter] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        BillListObj.Desc[intItemCounter] = ItemNodes.InnerText;
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are converted with the invariant
                                        // culture. A bad value throws and ends the load.
                                        BillListObj.Quantity[intItemCounter] = Convert.ToDecimal(ItemNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        BillListObj.UOM[intItemCounter] =ItemNodes.InnerText;
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        // Cost and Amount are separate values in the response, and
                                        // each is stored as read. Neither is derived from Quantity
                                        // here.
                                        BillListObj.Cost[intItemCounter] = Convert.ToDecimal(ItemNodes.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        BillListObj.ItemAmount[intItemCounter] = Convert.ToDecimal(ItemNodes.InnerText, CultureInfo.InvariantCulture); 
                                    }
                                     // Customer, class and sales tax references on the item line
                                     // keep only their FullName, each at intItemCounter.
                                     if (ItemNodes.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ItemNodesRef in ItemNodes.ChildNodes)
                                        {
                                            if (ItemNodesRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ItemCustomerRefFullName[intItemCounter] = ItemNodesRef.InnerText;
                                            }
                                        }
                                    }

                                    if (ItemNodes.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ItemNodesRef in ItemNodes.ChildNodes)
                                        {
                                            if (ItemNodesRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {

                                                BillListObj.ItemClassRefFullName[intItemCounter] = ItemNodesRef.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemNodes.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ItemNodesRef in ItemNodes.ChildNodes)
                                        {
                                            if (ItemNodesRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ItemSalesTaxFullName[intItemCounter] = ItemNodesRef.InnerText;
                                            }
                                        }
                                    }
                                    // The item line's billable status is stored as raw text, like
                                    // the expense version.
                                    if (ItemNodes.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        
                                        BillListObj.ItemBillableStatus[intItemCounter] = ItemNodes.InnerText;
                                        
                                    }
                                }
                                // Advances once per direct ItemLineRet, whatever fields that line
                                // held.
                                intItemCounter++;
                            }
                            //End item
                            //Start item Group
                            if (BillandNodes.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                
                                // Nested item lines use _GroupCounter, which continues across
                                // groups. The group's own header values use intGroupCounter instead.
                                foreach (XmlNode ItemGroupNodes in BillandNodes.ChildNodes)
                                {
                                    // The group's own TxnLineID goes to GroupTxnLineID at
                                    // intGroupCounter and is cut to 36 characters like the other
                                    // line IDs.
                                    if (ItemGroupNodes.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupNodes.InnerText.Length > 36)
                                        {
                                            BillListObj.GroupTxnLineID[intGroupCounter] = ItemGroupNodes.InnerText.Remove(36, ItemGroupNodes.InnerText.Length - 36).Trim();

                                        }
                                        else
                                        {
                                            BillListObj.GroupTxnLineID[intGroupCounter] = ItemGroupNodes.InnerText;
                                        }
                                    }
                                    // ItemGroupRef names the group item, and its FullName goes
                                    // into this group's header slot.
                                    if (ItemGroupNodes.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupCopNodes in ItemGroupNodes.ChildNodes)
                                        {
                                            if (ItemGroupCopNodes.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                
                                                BillListObj.ItemGroupRefFullName[intGroupCounter] = ItemGroupCopNodes.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills one slot of the GroupLine
                                    // arrays at _GroupCounter, so the nested lines of all groups
                                    // sit one after another in those arrays.
                                    if (ItemGroupNodes.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupIDNodes in ItemGroupNodes.ChildNodes)
                                        {
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs are cut to 36 characters in the
                                                // same way as direct line IDs.
                                                if (ItemGroupIDNodes.InnerText.Length > 36)
                                                {
                                                    BillListObj.GroupLineTxnLineID[_GroupCounter] = ItemGroupIDNodes.InnerText.Remove(36, ItemGroupIDNodes.InnerText.Length - 36).Trim();

                                                }
                                                else
                                                {
                                                    BillListObj.GroupLineTxnLineID[_GroupCounter] = ItemGroupIDNodes.InnerText;
                                                }
                                            }
                                            // The nested line's item reference keeps only its
                                            // FullName, at the nested slot rather than the group's
                                            // header slot.
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemGroupRefNodes in ItemGroupIDNodes.ChildNodes)
                                                {
                                                    if (ItemGroupRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        
                                                        BillListObj.GroupLineItemRefFullName[_GroupCounter] = ItemGroupRefNodes.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                BillListObj.GroupLineDesc[_GroupCounter] = ItemGroupIDNodes.InnerText;
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts go through
                                                // the same invariant-culture conversion, and they
                                                // are not caught either.
                                                BillListObj.GroupLineQuantity[_GroupCounter] = Convert.ToDecimal(ItemGroupIDNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested line's unit of measure goes to
                                            // GroupLineUOM, which was sized with the other
                                            // nested-line arrays.
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                BillListObj.GroupLineUOM[_GroupCounter] = ItemGroupIDNodes.InnerText;
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                BillListObj.GroupLineCost[_GroupCounter] = Convert.ToDecimal(ItemGroupIDNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                BillListObj.GroupLineAmount[_GroupCounter] = Convert.ToDecimal(ItemGroupIDNodes.InnerText, CultureInfo.InvariantCulture);
                                            }
                                             // Customer, class and sales tax references on a
                                             // nested line keep only their FullName, each at
                                             // _GroupCounter.
                                             if (ItemGroupIDNodes.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode ItemGroupRefNodes in ItemGroupIDNodes.ChildNodes)
                                                {
                                                    if (ItemGroupRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        
                                                        BillListObj.GroupLineCustomerRefFullName[_GroupCounter] = ItemGroupRefNodes.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ItemGroupRefNodes in ItemGroupIDNodes.ChildNodes)
                                                {
                                                    if (ItemGroupRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        
                                                        BillListObj.GroupLineClassRefFullName[_GroupCounter] = ItemGroupRefNodes.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ItemGroupRefNodes in ItemGroupIDNodes.ChildNodes)
                                                {
                                                    if (ItemGroupRefNodes.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        
                                                        BillListObj.GroupLineSalesTaxFullName[_GroupCounter] = ItemGroupRefNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested billable status is stored as raw text,
                                            // the same as on direct lines.
                                            if (ItemGroupIDNodes.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                
                                                BillListObj.GroupLineBillableStatus[_GroupCounter] = ItemGroupIDNodes.InnerText;
                                            }

                                        }
                                        // Records which group this nested line belongs to, because
                                        // the flat GroupLine arrays do not otherwise keep the
                                        // grouping. Example: group 0 with two lines and group 1
                                        // with one line gives GroupLineGroupIndex = [0, 0, 1],
                                        // with header slots 0 and 1.
                                        BillListObj.GroupLineGroupIndex[_GroupCounter] = intGroupCounter;
                                        // Advances once per nested item line across all groups of
                                        // the bill.
                                        _GroupCounter++;
                                    }

                                }
                                // Moves to the next header slot once the whole group, including
                                // its nested lines, has been read.
                                intGroupCounter++;
                            }
                            //End Group ITem
                        }
                        // A bill is added only after all its children are read. A bill that lacks
                        // some fields is still added, with those fields left null or at their
                        // defaults.
                        this.Add(BillListObj);
                    }
                    else
                    {
                        // On cancel the remaining bills are skipped and the caller gets null.
                        // Bills added before this point remain in the collection, and the
                        // RemoveAll below is not reached.
                        return null;
                    }
                }
                
                // RemoveAll empties the parsed document once every bill has been read. The
                // BillList objects keep only strings and numbers taken from it, so they are
                // unaffected.
                outputXMLDoc.RemoveAll();
            }
            // Returns the collection itself, so the result and this object are the same instance.
            // Nothing here clears it, so it also still holds bills from earlier calls.
            return this;
        }
    }
}
