/*
 * Fetches bills from a QuickBooks company file with a BillQueryRq request filtered by date range,
 * paid status and entity filter, and turns each BillRet element of the XML reply into a BillList
 * appended to this collection. The reply string comes from QBCommonUtilities. The method parses
 * it, keeps the raw text in XmlFileData, then walks each bill's child elements. Header values go
 * into scalar fields, while expense, item and item-group lines go into parallel arrays indexed by
 * per-bill counters. Before each bill it polls the background worker of the open
 * TransactionImporter form and stops with null when cancellation is pending. Dates are rewritten
 * by region, every decimal is parsed with the invariant culture, and the collection itself is
 * returned, so results add to whatever it already held.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using TransactionImporter;
using EDI.Constant;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BriveVel;


namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {

        /// <summary>
        /// Populate Bill List with from date to Todate and Paid/UnPaid Status
        /// </summary>
        /// <returns>Collection Of BillList</returns>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus, string entityFilter, bool flag)
        {
            string output = string.Empty;
            // Sends a BillQueryRq for the given file, date range, paid status and entity filter
            // and gets the reply back as one XML string. An empty string means the rest of the
            // method is skipped and the collection is returned unchanged.
            output = QBCommonUtilities.ModifiedGetListFromQuickBookDatePaid("BillQueryRq", QBFileName, FromDate, ToDate, PaidStatus, entityFilter);
            BillList objBillList = null;
            // Looks up the open form by the name TransactionImporter. If no such form is open, the
            // indexer yields null and the next line throws NullReferenceException, so this method
            // must run while that form is open. The query above has already been sent by then.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read below; the method reports no
            // progress through it.
            BackgroundWorker bgWorker = frm.backgroundWorkerQBItemLoader;
            XmlDocument outputxmlDoc = new XmlDocument();
            // With no resolver set, LoadXml fetches no external DTDs or entities named in the
            // reply.
            outputxmlDoc.XmlResolver = null;
            string currentRegion = string.Empty;
            // Read once per call and reused for every TxnDate and DueDate in every bill of this
            // run.
            currentRegion = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips parsing entirely, and XmlFileData then keeps whatever value it
            // had before this call.
            if (output != string.Empty)
            {
                // LoadXml throws XmlException on malformed text. Nothing catches it here, so it
                // reaches the caller before this call has added any bill.
                outputxmlDoc.LoadXml(output);
                // Stores the whole raw reply before any bill is parsed, so it holds the text even
                // if parsing later stops through cancellation or an exception.
                XmlFileData = output;

                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are added in the order they appear in the reply.
                XmlNodeList BillRetNodeList = outputxmlDoc.GetElementsByTagName(QBBillList.BillRet.ToString());

                foreach (XmlNode BillList in BillRetNodeList)
                {
                    // Cancellation is polled once per bill, not inside the line loops. A bill
                    // whose parsing has begun is always finished and added before a stop takes
                    // effect.
                    if (!bgWorker.CancellationPending)
                    {
                        // Four per-bill counters hold the next free slot for expense lines, for
                        // top-level item lines, for item-group lines, and for item lines nested
                        // inside groups. They restart at zero for each bill, so every array index
                        // is local to one bill.
                        int expencelinecount = 0;
                        int itemlinecount = 0;
                        int groupitemlinecount = 0;
                        int grpline = 0;
                        // Group-line arrays must hold every nested ItemLineRet, and those can
                        // outnumber the bill's own children. For example, a bill with 12 children,
                        // two of them groups holding 5 and 9 item lines, gets grouplinesize =
                        // max(12, 14) = 14. The XPath is relative to this BillRet, so it counts
                        // only this bill's nested lines.
                        int grouplinesize = Math.Max(BillList.ChildNodes.Count, BillList.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // A fresh object per bill, so no array or scalar value carries over from
                        // the previous bill.
                        objBillList = new BillList();

                        // Every per-line array except GroupLine* is sized by the number of child
                        // elements of this BillRet, because each expense, item or group line is
                        // itself one child. GroupLine* arrays also fit every item line nested in a group.
                        // The running line counters can therefore never pass this length. Slots
                        // for lines that never appear stay null.
                        objBillList.TxnLineID = new string[BillList.ChildNodes.Count];
                        objBillList.AccountRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ExpAmount = new decimal?[BillList.ChildNodes.Count];
                        objBillList.ExpBillableStatus = new string[BillList.ChildNodes.Count];
                        objBillList.ExpclassRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ExpCustomerRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ExpMemo = new string[BillList.ChildNodes.Count];
                        objBillList.ExpSalesTaxFullName = new string[BillList.ChildNodes.Count];
                        // ItemTxnLineID, ItemRefFullName, Desc, Cost and the Item-prefixed arrays
                        // below, plus Quantity and UOM, are filled only from top-level ItemLineRet
                        // elements.
                        objBillList.ItemTxnLineID = new string[BillList.ChildNodes.Count];
                        objBillList.ItemRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.Desc = new string[BillList.ChildNodes.Count];
                        objBillList.Cost = new decimal?[BillList.ChildNodes.Count];
                        objBillList.GroupLineAmount = new decimal?[grouplinesize];
                        objBillList.GroupLineBillableStatus = new string[grouplinesize];
                        objBillList.GroupLineClassRefFullName = new string[grouplinesize];
                        objBillList.GroupLineCost = new decimal?[grouplinesize];
                        objBillList.GroupLineCustomerRefFullName = new string[grouplinesize];
                        objBillList.GroupLineDesc = new string[grouplinesize];
                        objBillList.GroupLineItemRefFullName = new string[grouplinesize];
                        objBillList.GroupLineQuantity = new decimal?[grouplinesize];
                        objBillList.GroupLineSalesTaxFullName = new string[grouplinesize];
                        objBillList.GroupLineTxnLineID = new string[grouplinesize];
                        objBillList.GroupLineGroupIndex = new int?[grouplinesize];
                        objBillList.GroupLineUOM = new string[grouplinesize];
                        // GroupTxnLineID and ItemGroupRefFullName have one slot per group rather
                        // than per nested line, so the child count is enough for them.
                        objBillList.GroupTxnLineID = new string[BillList.ChildNodes.Count];
                        objBillList.ItemAmount = new decimal?[BillList.ChildNodes.Count];
                        objBillList.ItemBillableStatus = new string[BillList.ChildNodes.Count];
                        objBillList.ItemClassRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ItemCustomerRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ItemGroupRefFullName = new string[BillList.ChildNodes.Count];
                        objBillList.ItemSalesTaxFullName = new string[BillList.ChildNodes.Count];
                        objBillList.Quantity = new decimal?[BillList.ChildNodes.Count];
                        objBillList.UOM = new string[BillList.ChildNodes.Count];


                        // Each child is tested against every element name with independent if
                        // statements. A header element that repeats overwrites the earlier value,
                        // while each line element fills the next slot of its arrays.
                        foreach (XmlNode BillNode in BillList.ChildNodes)
                        {

                            // string.Equals compares ordinally and case-sensitively against the
                            // enum member name, so the element name must match that spelling
                            // exactly.
                            if (BillNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                objBillList.TxnID = BillNode.InnerText;
                            }
                            // Only the FullName child of the reference is kept, and any other
                            // child of it is skipped. VendorRefFullName stays unassigned when the
                            // bill has no VendorRef.
                            if (BillNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode VendorRefNode in BillNode.ChildNodes)
                                {
                                    if (VendorRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBillList.VendorRefFullName = VendorRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode APAccountNode in BillNode.ChildNodes)
                                {
                                    if (APAccountNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBillList.APAccountRefFullName = APAccountNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture, and the result
                            // is stored back as text, so TxnDate always holds a string and never a
                            // DateTime.
                            if (BillNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // When parsing fails, the catch below keeps the raw element
                                    // text, so TxnDate may hold either the rewritten form or the
                                    // reply's own form.
                                    DateTime _date = Convert.ToDateTime(BillNode.InnerText);
                                    // Dates are re-rendered as month-first only when the region
                                    // English name equals this exact string. Any other name gets
                                    // day-first. The comparison is ordinal and case-sensitive.
                                    if (currentRegion == "United States")
                                    {
                                        // In a custom format string the / is replaced by the
                                        // current culture's date separator, so the stored text may
                                        // use a different separator than a slash.
                                        objBillList.TxnDate = _date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.TxnDate = _date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from the parse or the format lands here
                                    // because the catch has no type filter.
                                    objBillList.TxnDate = BillNode.InnerText;
                                }
                            }
                            // DueDate follows the same region rule and the same fallback to raw
                            // text as TxnDate.
                            if (BillNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime _date = Convert.ToDateTime(BillNode.InnerText);
                                    if (currentRegion == "United States")
                                    {
                                        objBillList.DueDate = _date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objBillList.DueDate = _date.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    objBillList.DueDate = BillNode.InnerText;
                                }
                            }
                            if (BillNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal is not guarded here, so non-numeric text
                                // throws out of the whole method, and bills already added stay in
                                // the collection. It parses with the invariant culture.
                                objBillList.AmountDue = Convert.ToDecimal(BillNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Currency, exchange rate and home-currency amount are each optional.
                            // A bill without them leaves the matching fields unassigned.
                            if (BillNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in BillNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBillList.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                // Like AmountDue, this parse is unguarded and uses the invariant
                                // culture, so a dot is always the decimal separator, whatever the
                                // machine's regional settings are.
                                objBillList.ExchangeRate = Convert.ToDecimal(BillNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                objBillList.AmountDueInHomecurrency = Convert.ToDecimal(BillNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber, Memo, IsTaxIncluded and IsPaid are copied as plain
                            // element text. IsPaid therefore holds a string from the reply, not a
                            // bool.
                            if (BillNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                objBillList.RefNumber = BillNode.InnerText;
                            }
                            // Only the FullName child of TermsRef is stored in TermsRefFullName.
                            if (BillNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefNode in BillNode.ChildNodes)
                                {
                                    if (TermsRefNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.TermsRefFullName = TermsRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                objBillList.Memo = BillNode.InnerText;
                            }
                            if (BillNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                objBillList.IsTaxIncluded = BillNode.InnerText;
                            }
                            // The header-level sales tax code goes to SalesTaxCodeRefFullName. A
                            // SalesTaxCodeRef inside a line is reached only by the line loops
                            // below and goes to that line's own array instead.
                            if (BillNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxCodeRefNode in BillNode.ChildNodes)
                                {
                                    if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objBillList.SalesTaxCodeRefFullName = SalesTaxCodeRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                objBillList.IsPaid = BillNode.InnerText;
                            }

                            // A bill may carry several LinkedTxn elements. Each one overwrites
                            // LinkedTxnID, so only the TxnID of the last one in document order
                            // remains.
                            if (BillNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkTxn in BillNode.ChildNodes)
                                {
                                    if (LinkTxn.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        objBillList.LinkedTxnID = LinkTxn.InnerText;
                                    }
                                }
                            }

                            // OpenAmount uses the same unguarded invariant-culture parse as
                            // AmountDue.
                            if (BillNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                objBillList.OpenAmount = Convert.ToDecimal(BillNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Each ExpenseLineRet fills slot expencelinecount of TxnLineID,
                            // AccountRefFullName and every Exp-prefixed array. The unprefixed
                            // TxnLineID array belongs to expense lines only.
                            if (BillNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode expenseline in BillNode.ChildNodes)
                                {
                                    if (expenseline.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Text longer than 36 characters is cut to its first 36
                                        // and then trimmed, because Remove deletes everything from
                                        // index 36 on. Shorter text is stored as-is and untrimmed.
                                        // A 40-character value, for example, keeps characters 0 to
                                        // 35.
                                        if (expenseline.InnerText.Length > 36)
                                        {
                                            objBillList.TxnLineID[expencelinecount] = expenseline.InnerText.Remove(36, expenseline.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.TxnLineID[expencelinecount] = expenseline.InnerText;
                                        }
                                    }
                                    if (expenseline.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRefNode in expenseline.ChildNodes)
                                        {
                                            if (AccountRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.AccountRefFullName[expencelinecount] = AccountRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (expenseline.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Amount inside an expense line goes to ExpAmount, while
                                        // the same element name inside an item line goes to
                                        // ItemAmount. The target depends only on which loop is
                                        // running.
                                        objBillList.ExpAmount[expencelinecount] = Convert.ToDecimal(expenseline.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (expenseline.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        objBillList.ExpMemo[expencelinecount] = expenseline.InnerText;
                                    }
                                    if (expenseline.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefnode in expenseline.ChildNodes)
                                        {
                                            if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpCustomerRefFullName[expencelinecount] = CustomerRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (expenseline.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefNode in expenseline.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpclassRefFullName[expencelinecount] = ClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (expenseline.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in expenseline.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpSalesTaxFullName[expencelinecount] = SalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (expenseline.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBillList.ExpBillableStatus[expencelinecount] = expenseline.InnerText;
                                    }
                                }
                                // The counter moves once per expense line after all its children
                                // are read, even when the line lacks some fields. Index k in every
                                // expense array therefore refers to the same kth expense line, and
                                // its missing fields stay null.
                                expencelinecount++;
                            }
                            // Top-level item lines use their own counter. Take a bill whose line
                            // children run expense, item, expense: its expense lines land at slots
                            // 0 and 1 of the expense arrays, and its item line lands at slot 0 of
                            // the item arrays.
                            if (BillNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode lineitemnode in BillNode.ChildNodes)
                                {
                                    if (lineitemnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Item line IDs get the same cut to the first 36
                                        // characters, with the trim applied only when cutting.
                                        if (lineitemnode.InnerText.Length > 36)
                                        {
                                            objBillList.ItemTxnLineID[itemlinecount] = lineitemnode.InnerText.Remove(36, lineitemnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.ItemTxnLineID[itemlinecount] = lineitemnode.InnerText;
                                        }
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefnode in lineitemnode.ChildNodes)
                                        {
                                            if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemRefFullName[itemlinecount] = ItemRefnode.InnerText;
                                            }
                                        }
                                    }
                                    // Desc, Quantity, UOM and Cost without a prefix hold top-level
                                    // item lines only. Nested group lines write to the
                                    // GroupLine-prefixed arrays instead.
                                    if (lineitemnode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        objBillList.Desc[itemlinecount] = lineitemnode.InnerText;
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // A line with no Quantity element leaves its slot null, so
                                        // a caller can tell an absent quantity from a zero one.
                                        objBillList.Quantity[itemlinecount] = Convert.ToDecimal(lineitemnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        objBillList.UOM[itemlinecount] = lineitemnode.InnerText;
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        objBillList.Cost[itemlinecount] = Convert.ToDecimal(lineitemnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        objBillList.ItemAmount[itemlinecount] = Convert.ToDecimal(lineitemnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefnode in lineitemnode.ChildNodes)
                                        {
                                            if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemCustomerRefFullName[itemlinecount] = CustomerRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefNode in lineitemnode.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemClassRefFullName[itemlinecount] = ClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in lineitemnode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemSalesTaxFullName[itemlinecount] = SalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBillList.ItemBillableStatus[itemlinecount] = lineitemnode.InnerText;
                                    }
                                }
                                // Advanced once per ItemLineRet, after its children, for the same
                                // reason as the expense counter. This keeps all item arrays
                                // aligned by line.
                                itemlinecount++;
                            }

                            if (BillNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // grpline runs across every ItemGroupLineRet of the bill, so
                                // lines of a later group follow those of an earlier one.
                                foreach (XmlNode lineitemnode in BillNode.ChildNodes)
                                {
                                    // Group-level TxnLineID and ItemGroupRef go to slot
                                    // groupitemlinecount of GroupTxnLineID and
                                    // ItemGroupRefFullName, one slot per group.
                                    if (lineitemnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (lineitemnode.InnerText.Length > 36)
                                        {
                                            objBillList.GroupTxnLineID[groupitemlinecount] = lineitemnode.InnerText.Remove(36, lineitemnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.GroupTxnLineID[groupitemlinecount] = lineitemnode.InnerText;
                                        }
                                    }
                                    if (lineitemnode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefnode in lineitemnode.ChildNodes)
                                        {
                                            if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemGroupRefFullName[groupitemlinecount] = ItemRefnode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet is written to slot grpline of the
                                    // GroupLine arrays, which are separate from the top-level item
                                    // arrays, so top-level and grouped lines never share slots.
                                    if (lineitemnode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode itemlinenode in lineitemnode.ChildNodes)
                                        {
                                            if (itemlinenode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the same cut to the first 36
                                                // characters as top-level line IDs.
                                                if (itemlinenode.InnerText.Length > 36)
                                                {
                                                    objBillList.GroupLineTxnLineID[grpline] = itemlinenode.InnerText.Remove(36, itemlinenode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objBillList.GroupLineTxnLineID[grpline] = itemlinenode.InnerText;
                                                }
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefnode in itemlinenode.ChildNodes)
                                                {
                                                    if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineItemRefFullName[grpline] = ItemRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                objBillList.GroupLineDesc[grpline] = itemlinenode.InnerText;
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                objBillList.GroupLineQuantity[grpline] = Convert.ToDecimal(itemlinenode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                objBillList.GroupLineUOM[grpline] = itemlinenode.InnerText;
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                objBillList.GroupLineCost[grpline] = Convert.ToDecimal(itemlinenode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                objBillList.GroupLineAmount[grpline] = Convert.ToDecimal(itemlinenode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustomerRefnode in itemlinenode.ChildNodes)
                                                {
                                                    if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineCustomerRefFullName[grpline] = CustomerRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRefNode in itemlinenode.ChildNodes)
                                                {
                                                    if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineClassRefFullName[grpline] = ClassRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefNode in itemlinenode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineSalesTaxFullName[grpline] = SalesTaxCodeRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (itemlinenode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                objBillList.GroupLineBillableStatus[grpline] = itemlinenode.InnerText;
                                            }
                                        }
                                        // Records which group this nested line belongs to. For two
                                        // groups holding 2 and 3 item lines, GroupLineGroupIndex
                                        // becomes 0, 0, 1, 1, 1. The matching group data then sits
                                        // at GroupTxnLineID[0] and GroupTxnLineID[1].
                                        objBillList.GroupLineGroupIndex[grpline] = groupitemlinecount;
                                        // Counts only ItemLineRet children of the group, so the
                                        // GroupLine* arrays hold every group's item lines in
                                        // document order.
                                        grpline++;

                                    }
                                }
                                // Advanced only after the group's children are read, so every
                                // nested line just recorded carries this group's index.
                                groupitemlinecount++;
                            }
                        }
                        // Appends to this collection. Nothing clears it first, so bills from an
                        // earlier call stay ahead of the new ones.
                        Add(objBillList);
                    }
                    else
                    {
                        // Returning null abandons the remaining bills, but those already added
                        // stay in this collection and the RemoveAll below is skipped. A caller
                        // must treat null as cancelled, not as empty.
                        return null;
                    }
                }
                // Drops the parsed nodes once every bill has been copied. The BillList objects
                // were filled only with strings and numbers taken from the nodes, so they do not
                // depend on the document.
                outputxmlDoc.RemoveAll();
            }
            // Returns the collection itself rather than a copy, so the caller sees the same
            // instance the bills were added to.
            return this;
        }
    }
}
