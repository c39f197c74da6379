/*
 * Reads a bill query response and turns each BillRet element into a BillList that is appended to
 * this collection. ModifiedPopulateBillList first gets the response text from QBCommonUtilities,
 * passing date, reference-number and paid-status filters. It loads that text into an XmlDocument
 * and walks every bill. Header elements map to single fields, while expense lines, item lines and
 * item groups fill parallel arrays, each kind with its own counter. Between bills it polls the
 * cancel flag of the TransactionImporter form's loader worker. The raw response is kept in
 * XmlFileData, so GetXmlFileData reflects the most recent non-empty populate call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using TransactionImporter;
using BriveVel;
namespace Streams
{
   /// <summary>
   /// Collection of bills read from one bill query response. Each BillList holds the header fields
   /// plus parallel arrays for expense, item and item-group lines.
   /// </summary>
   public partial class QBBillListCollection:Collection<BillList>
    {
       /// <summary>
       /// Raw response XML from the last non-empty query, returned by GetXmlFileData. It stays at
       /// its previous value when a query returns nothing.
       /// </summary>
       private string XmlFileData = string.Empty;
       /// <summary>
        /// collection of billList
        /// </summary>
        /// <param name="QBFileName">QBFileName</param>
        /// <param name="FromDate">DateTime FromDate</param>
        /// <param name="ToDate">DateTime ToDate</param>
        /// <param name="FromRefnum">string FromRefnum</param>
        /// <param name="ToRefnum">string ToRefnum</param>
        /// <param name="PaidStatus">string PaidStatus</param>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string PaidStatus)
        {
            // Starts empty so the later comparison with string.Empty always has a defined value,
            // even though the call below replaces it at once.
            string BillListData = string.Empty;
            // "BillQueryRq" names the request, and the two dates, the two reference numbers and
            // the paid status are passed through unchanged as filters. The whole response comes
            // back as one XML string. Any exception from this call is not caught here, and it
            // leaves the collection untouched because nothing has been added yet.
            BillListData = QBCommonUtilities.ModifiedGetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus);
            // Reassigned to a fresh BillList for each bill inside the loop, so no field values
            // carry over from one bill to the next.
            BillList objBillList;
            // The cancel flag is read from the open TransactionImporter form's loader worker. If
            // that form is not open, ti is null and the next line throws.
            TransactionImporter.TransactionImporter ti = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method never reports progress
            // to it or sets a result on it.
            System.ComponentModel.BackgroundWorker BGW = ti.backgroundWorkerQBItemLoader;
            // The document lives only for this call. Its content is cleared after the loop, but on
            // cancellation the method returns before reaching that step.
            XmlDocument billDoc = new XmlDocument();
            // Overwritten before first use. The value is used only in the string comparisons that
            // choose a date format.
            string currentRegion = string.Empty;
            // The region's English name picks the date format below. Only the exact text "United
            // States" gives month-first output, and any other region gets day-first.
            currentRegion = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips parsing. LoadXml would throw on an empty string.
            if (BillListData != string.Empty)
            {
                // Malformed XML makes LoadXml throw before XmlFileData is assigned. A bad response
                // therefore adds no bills and leaves the raw text from the previous call in place.
                billDoc.LoadXml(BillListData);
                // Stored before any bill is parsed, so the field holds this response even if a
                // later bill throws or the loop is cancelled.
                XmlFileData = BillListData;
                // GetElementsByTagName searches the whole document, so every BillRet element at
                // any depth becomes a bill.
                XmlNodeList BillListNodeList = billDoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                // Bills are added in the same order as their BillRet elements appear in the
                // response.
                foreach (XmlNode node in BillListNodeList)
                {
                    // Cancellation is checked once per bill, before it is built. A bill already
                    // being parsed is always completed and added.
                    if (!BGW.CancellationPending)
                    {
                        // Each bill gets its own BillList and its own freshly allocated arrays, so
                        // no array is shared between bills.
                        objBillList = new BillList();
                        // All four counters restart at zero for each bill. ItemLinecurNo indexes
                        // top-level item lines, ExpenseLinecurNo expense lines, ItemGroupcurNo
                        // item groups, and lineNo the item lines nested inside groups. Each
                        // counter indexes only its own set of arrays.
                        int ItemLinecurNo = 0;
                        int ExpenseLinecurNo = 0;
                        int ItemGroupcurNo = 0;
                        int lineNo = 0;
                        // The XPath is relative to the bill, so it counts the ItemLineRet elements
                        // directly under each ItemGroupLineRet child, which are exactly the
                        // elements that advance lineNo below. For example, a bill with 6 children
                        // and two groups holding 4 and 5 lines gives Math.Max(6, 9) = 9 slots.
                        // With no groups, the result is simply the child count.
                        int groupLineCount = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // Every line array is sized to the bill's direct child count. Each
                        // expense, item or group line is itself a child, so a top-level line index
                        // can never exceed that size. For example, a bill with 12 children and 3
                        // expense lines fills TxnLineID[0..2] and leaves 9 null slots. Consumers
                        // must tolerate these trailing nulls.
                        objBillList.TxnLineID = new string[node.ChildNodes.Count];
                        objBillList.AccountRefFullName = new string[node.ChildNodes.Count];
                        // ExpAmount is decimal?, so an expense line without an Amount element
                        // keeps null rather than zero. Consumers can tell a missing amount from an
                        // explicit 0.
                        objBillList.ExpAmount = new decimal?[node.ChildNodes.Count];
                        objBillList.ExpBillableStatus = new string[node.ChildNodes.Count];
                        objBillList.ExpclassRefFullName = new string[node.ChildNodes.Count];
                        objBillList.ExpCustomerRefFullName = new string[node.ChildNodes.Count];
                        objBillList.ExpMemo = new string[node.ChildNodes.Count];
                        objBillList.ExpSalesTaxFullName = new string[node.ChildNodes.Count];
                        objBillList.ItemTxnLineID = new string[node.ChildNodes.Count];
                        objBillList.ItemRefFullName = new string[node.ChildNodes.Count];
                        objBillList.Desc = new string[node.ChildNodes.Count];
                        // Cost, like the other numeric line arrays, is nullable for the same
                        // reason: a missing element leaves null in that slot.
                        objBillList.Cost = new decimal?[node.ChildNodes.Count];
                        // The GroupLine arrays are indexed by lines inside groups, not by children
                        // of the bill, so they are sized to at least the number of those lines.
                        objBillList.GroupLineAmount = new decimal?[groupLineCount];
                        objBillList.GroupLineBillableStatus = new string[groupLineCount];
                        objBillList.GroupLineClassRefFullName = new string[groupLineCount];
                        objBillList.GroupLineCost = new decimal?[groupLineCount];
                        objBillList.GroupLineCustomerRefFullName = new string[groupLineCount];
                        objBillList.GroupLineDesc = new string[groupLineCount];
                        objBillList.GroupLineItemRefFullName = new string[groupLineCount];
                        objBillList.GroupLineQuantity = new decimal?[groupLineCount];
                        objBillList.GroupLineSalesTaxFullName = new string[groupLineCount];
                        objBillList.GroupLineTxnLineID = new string[groupLineCount];
                        // Slots past the last nested line stay null, so a non-null
                        // GroupLineGroupIndex marks a slot that was actually filled by a group
                        // line.
                        objBillList.GroupLineGroupIndex = new int?[groupLineCount];
                        objBillList.GroupLineUOM = new string[groupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by ItemGroupcurNo,
                        // one slot per group. Each group is a direct child, so the child count
                        // bounds them like the top-level line arrays.
                        objBillList.GroupTxnLineID = new string[node.ChildNodes.Count];
                        objBillList.ItemAmount = new decimal?[node.ChildNodes.Count];
                        objBillList.ItemBillableStatus = new string[node.ChildNodes.Count];
                        objBillList.ItemClassRefFullName = new string[node.ChildNodes.Count];
                        objBillList.ItemCustomerRefFullName = new string[node.ChildNodes.Count];
                        objBillList.ItemGroupRefFullName = new string[node.ChildNodes.Count];
                        objBillList.ItemSalesTaxFullName = new string[node.ChildNodes.Count];
                        // Quantity, UOM, Cost, Desc, ItemRefFullName and the other Item arrays all
                        // use ItemLinecurNo. The same index across them describes one item line.
                        objBillList.Quantity = new decimal?[node.ChildNodes.Count];
                        objBillList.UOM = new string[node.ChildNodes.Count];
                        // Child elements are matched by name in document order. A repeated header
                        // element overwrites the earlier value, so the last one wins.
                        foreach (XmlNode chileNode in node.ChildNodes)
                        {

                            // TxnID is copied as text with no length limit, unlike the line IDs
                            // below, which are cut at 36 characters.
                            if (chileNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                objBillList.TxnID = chileNode.InnerText;
                            }
                            // A reference element is read by scanning its children for FullName
                            // and ignoring the rest. A VendorRef without FullName leaves
                            // VendorRefFullName unassigned by this loop.
                            if (chileNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    // The FullName element name comes from the invoice-list enum.
                                    // This works only while it matches the bill enum's FullName
                                    // text.
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.VendorRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // APAccountRef is read with the same FullName scan as VendorRef.
                            if (chileNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.APAccountRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // The date is reformatted for display. If Convert.ToDateTime cannot
                            // parse the text under the current culture, the raw text is kept
                            // instead of failing the bill.
                            if (chileNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                // The try covers both parsing and formatting, so an exception from
                                // either falls through to the catch.
                                try
                                {
                                    // Convert.ToDateTime parses using the current culture, so the
                                    // same text can be read differently on machines with different
                                    // regional settings.
                                    DateTime dt = Convert.ToDateTime(chileNode.InnerText);
                                    // For example, 2014-03-07 becomes 03/07/2014 in the United
                                    // States and 07/03/2014 everywhere else.
                                    if (currentRegion == "United States")
                                        objBillList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objBillList.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Because of this fallback, TxnDate may hold either a
                                    // reformatted date or the response's own text. Consumers
                                    // cannot rely on a single format.
                                    objBillList.TxnDate = chileNode.InnerText;
                                }
                            }
                            // DueDate is handled exactly like TxnDate: same region check, same two
                            // formats, same raw-text fallback.
                            if (chileNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(chileNode.InnerText);
                                    if (currentRegion == "United States")
                                        objBillList.DueDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        objBillList.DueDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    objBillList.DueDate = chileNode.InnerText;
                                }
                            }

                            // Amounts use Convert.ToDecimal with no try/catch. A value that does
                            // not parse throws out of the whole method, unlike the dates above.
                            if (chileNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // InvariantCulture makes the period the decimal separator whatever
                                // the machine's region. For example, "1234.50" becomes 1234.50
                                // even where a comma is the local separator.
                                objBillList.AmountDue = Convert.ToDecimal(chileNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CurrencyRef is read with the same FullName scan as the other header
                            // references.
                            if (chileNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.CurrencyRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate is parsed under the same invariant rules as the
                            // amounts, and it throws the same way on text that is not a number.
                            if (chileNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                objBillList.ExchangeRate = Convert.ToDecimal(chileNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Parsed like AmountDue and stored in the field
                            // AmountDueInHomecurrency.
                            if (chileNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                objBillList.AmountDueInHomecurrency = Convert.ToDecimal(chileNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber stays text, so any leading zeros or letters are kept as
                            // they appear in the response.
                            if (chileNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                objBillList.RefNumber = chileNode.InnerText;
                            }
                            // TermsRef is read with the same FullName scan.
                            if (chileNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.TermsRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // This matches only a Memo that is a direct child of the bill. A Memo
                            // inside an expense line is handled in the expense branch and goes to
                            // ExpMemo instead.
                            if (chileNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                objBillList.Memo = chileNode.InnerText;
                            }
                            // Stored as the response text, not converted to a boolean.
                            if (chileNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                objBillList.IsTaxIncluded = chileNode.InnerText;
                            }
                            // This is the header-level SalesTaxCodeRef. Line-level ones are
                            // matched inside the line branches and written to the line arrays.
                            if (chileNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objBillList.SalesTaxCodeRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // IsPaid is also kept as text, with no conversion.
                            if (chileNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                objBillList.IsPaid = chileNode.InnerText;
                            }
                            // Only the TxnID of the last LinkedTxn survives, because each one
                            // overwrites LinkedTxnID.
                            if (chileNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID children of each LinkedTxn are read. Any other
                                // linked-transaction fields are skipped.
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                    {
                                        objBillList.LinkedTxnID = subNode.InnerText;
                                    }
                                }
                            }
                            // OpenAmount follows the same invariant decimal parsing as AmountDue
                            // and throws the same way on bad text.
                            if (chileNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                objBillList.OpenAmount = Convert.ToDecimal(chileNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Each ExpenseLineRet takes the next slot in the Exp arrays. Fields
                            // missing from a line leave that slot null, so the index still lines
                            // up with the other arrays.
                            if (chileNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Fields of the expense line are matched by name, so their order
                                // within the line does not matter. A repeated field overwrites the
                                // same slot.
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    // For example, a 40-character ID keeps its first 36
                                    // characters, and Trim then removes any spaces at either end
                                    // of that 36-character prefix.
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed. Shorter IDs are stored as is,
                                        // untrimmed.
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // TxnLineID holds expense line IDs only. Item lines
                                            // use ItemTxnLineID and groups use GroupTxnLineID.
                                            objBillList.TxnLineID[ExpenseLinecurNo] = subNode.InnerText.Remove(36, subNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.TxnLineID[ExpenseLinecurNo] = subNode.InnerText;
                                        }
                                    }
                                    // The account's FullName goes to AccountRefFullName at the
                                    // current expense index.
                                    if (subNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.AccountRefFullName[ExpenseLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // A non-numeric Amount throws here, and nothing catches
                                        // it, so the whole call ends. Bills already added stay in
                                        // the collection.
                                        objBillList.ExpAmount[ExpenseLinecurNo] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Line-level memo, kept separate from the bill's header Memo.
                                    if (subNode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        objBillList.ExpMemo[ExpenseLinecurNo] = subNode.InnerText;
                                    }
                                    // Customer, class and sales-tax references on the line all use
                                    // the same FullName scan, each writing its own Exp array at
                                    // the current expense index.
                                    if (subNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpCustomerRefFullName[ExpenseLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpclassRefFullName[ExpenseLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ExpSalesTaxFullName[ExpenseLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is stored as text, like the header flags.
                                    if (subNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBillList.ExpBillableStatus[ExpenseLinecurNo] = subNode.InnerText;
                                    }
                                }
                                // The counter advances once per expense line, even if the line had
                                // no recognised fields.
                                ExpenseLinecurNo++;
                            }
                            // Item lines use their own counter, so ItemAmount[0] is the first item
                            // line regardless of how many expense lines come before it.
                            if (chileNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // Item-line fields are matched by name just like expense-line
                                // fields. The item arrays are written only at ItemLinecurNo.
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Applies the same 36-character cut-and-trim rule as
                                        // expense line IDs, but writes to ItemTxnLineID.
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            objBillList.ItemTxnLineID[ItemLinecurNo] = subNode.InnerText.Remove(36, subNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.ItemTxnLineID[ItemLinecurNo] = subNode.InnerText;
                                        }
                                    }
                                    // The item's FullName goes to ItemRefFullName at the current
                                    // item index.
                                    if (subNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemRefFullName[ItemLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        objBillList.Desc[ItemLinecurNo] = subNode.InnerText;
                                    }
                                    // Quantity is parsed with InvariantCulture. Text that is not a
                                    // number throws and ends the call.
                                    if (subNode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        objBillList.Quantity[ItemLinecurNo] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The UnitOfMeasure element is stored in the UOM array.
                                    if (subNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        objBillList.UOM[ItemLinecurNo] = subNode.InnerText;
                                    }
                                    // Cost is parsed the same invariant way as Quantity.
                                    if (subNode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        objBillList.Cost[ItemLinecurNo] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Both expense and item lines have an element named Amount.
                                    // The branch being run decides the target: here it is
                                    // ItemAmount, never ExpAmount.
                                    if (subNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        objBillList.ItemAmount[ItemLinecurNo] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The customer, class and sales-tax references of an item line
                                    // go to the matching Item arrays at ItemLinecurNo.
                                    if (subNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemCustomerRefFullName[ItemLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemClassRefFullName[ItemLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemSalesTaxFullName[ItemLinecurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    // Stored as text, like the expense line's billable status.
                                    if (subNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objBillList.ItemBillableStatus[ItemLinecurNo] = subNode.InnerText;
                                    }
                                }
                                // Advances once per item line, after all its fields are read, so
                                // the next item line starts at a new slot.
                                ItemLinecurNo++;
                            }
                            // Group lines fill the Group arrays at ItemGroupcurNo. The nested item
                            // lines fill the GroupLine arrays in order across all groups.
                            if (chileNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // lineNo continues across groups, so each nested line keeps its
                                // own slot. GroupLineGroupIndex keeps its group index.
                                foreach (XmlNode subNode in chileNode.ChildNodes)
                                {
                                    // The group's own TxnLineID goes to GroupTxnLineID at the
                                    // group index, under the same 36-character rule. IDs of the
                                    // lines inside the group go to GroupLineTxnLineID instead.
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            objBillList.GroupTxnLineID[ItemGroupcurNo] = subNode.InnerText.Remove(36, subNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objBillList.GroupTxnLineID[ItemGroupcurNo] = subNode.InnerText;
                                        }
                                    }
                                    // ItemGroupRef's FullName goes to ItemGroupRefFullName at the
                                    // same group index as GroupTxnLineID, so the two arrays line
                                    // up per group.
                                    if (subNode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            if (subNodefordata.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objBillList.ItemGroupRefFullName[ItemGroupcurNo] = subNodefordata.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills exactly one GroupLine slot at
                                    // lineNo. groupLineCount counted these same elements, so
                                    // lineNo stays within the arrays.
                                    if (subNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode subNodefordata in subNode.ChildNodes)
                                        {
                                            // Nested line IDs follow the same 36-character rule as
                                            // top-level line IDs.
                                            if (subNodefordata.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (subNodefordata.InnerText.Length > 36)
                                                {
                                                    objBillList.GroupLineTxnLineID[lineNo] = subNodefordata.InnerText.Remove(36, subNodefordata.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objBillList.GroupLineTxnLineID[lineNo] = subNodefordata.InnerText;
                                                }
                                            }
                                            // The nested line's item, customer, class and
                                            // sales-tax references use the same FullName scan and
                                            // write the matching GroupLine arrays at lineNo.
                                            if (subNodefordata.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode subNodedata in subNodefordata.ChildNodes)
                                                {
                                                    if (subNodedata.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineItemRefFullName[lineNo] = subNodedata.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                objBillList.GroupLineDesc[lineNo] = subNodefordata.InnerText;
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Parsed with InvariantCulture. A bad value here
                                                // throws and ends the call, just as at the top
                                                // level.
                                                objBillList.GroupLineQuantity[lineNo] = Convert.ToDecimal(subNodefordata.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                objBillList.GroupLineUOM[lineNo] = subNodefordata.InnerText;
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                objBillList.GroupLineCost[lineNo] = Convert.ToDecimal(subNodefordata.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                // The nested line's Amount goes to GroupLineAmount,
                                                // separate from both ItemAmount and ExpAmount.
                                                objBillList.GroupLineAmount[lineNo] = Convert.ToDecimal(subNodefordata.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode subNodedata in subNodefordata.ChildNodes)
                                                {
                                                    if (subNodedata.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineCustomerRefFullName[lineNo] = subNodedata.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode subNodedata in subNodefordata.ChildNodes)
                                                {
                                                    if (subNodedata.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineClassRefFullName[lineNo] = subNodedata.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode subNodedata in subNodefordata.ChildNodes)
                                                {
                                                    if (subNodedata.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objBillList.GroupLineSalesTaxFullName[lineNo] = subNodedata.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNodefordata.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                objBillList.GroupLineBillableStatus[lineNo] = subNodefordata.InnerText;
                                            }
                                        }
                                        // For example, group 0 with 2 lines and group 1 with 3
                                        // lines give lineNo 0 to 4 and GroupLineGroupIndex [0, 0,
                                        // 1, 1, 1]. A consumer finds a group's lines by matching
                                        // this index against the group's slot.
                                        objBillList.GroupLineGroupIndex[lineNo] = ItemGroupcurNo;
                                        // Only ItemLineRet children of the group advance lineNo.
                                        // Other group children do not.
                                        lineNo++;

                                    }

                                }
                                // Advances only after all of this group's nested lines are read,
                                // so each of them recorded the index of the group it belongs to.
                                ItemGroupcurNo++;

                            }
                        }
                        // A bill is added only after all of its children are read, so a parse
                        // exception never leaves a half-filled bill in the collection.
                        this.Add(objBillList);
                    }
                    else
                        return null;

                }
                // Clears the parsed DOM. The raw text stays in XmlFileData.
                billDoc.RemoveAll();
            }
            // Returns the collection itself. It holds this call's bills plus any added by earlier
            // calls on the same instance, because nothing here clears it. On cancellation the
            // method returns null instead, yet the bills added before the cancel remain in the
            // collection.
            return this;

        }
        /// <summary>
        /// Returns the raw XML from the last non-empty query, or an empty string if no query has
        /// returned data.
        /// </summary>
        public string GetXmlFileData()
        {
            // Returns the field directly. An empty response or a failed LoadXml leaves it at its
            // previous value.
            return XmlFileData;
        }
    }
}
