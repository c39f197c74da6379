/*
 * Loads bills from a QuickBooks query response into this collection, one BillList per bill
 * element, with header fields as single values and line fields as parallel arrays. The response
 * text comes from QBCommonUtilities and is parsed as an XML document. Each bill element's direct
 * children are matched by name, and three of them open nested loops: expense lines, item lines,
 * and item group lines with their own nested item lines. Every bill is added to the collection as
 * soon as it is parsed. The importer form's background worker is polled before each bill so a
 * cancelled load stops between bills.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
#endregion

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        // Set private variable

        #region generic get  Methods
        /// <summary>
        /// Method to get BillList from QuickBooks response XML
        /// </summary>
        /// <returns></returns>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName,DateTime FromDate, DateTime ToDate, string FromRefnum,
                                                   string ToRefnum, string PaidStatus, string entityFilter)
        {
            // The query name and every filter are passed straight to the shared helper, and its
            // string result decides everything that follows. An empty result skips all parsing,
            // and the method returns the collection unchanged.
            string xmlOut = string.Empty;
            xmlOut = QBCommonUtilities.ModifiedGetListFromQuickBookPaidStatus("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum,
                                                                ToRefnum, PaidStatus, entityFilter);
            // This is declared once outside the loop but replaced by a new instance for each bill,
            // so no field carries over from one bill to the next.
            BillList newBillList;

            // The method needs a form registered in the open forms list under this name. Without
            // it the cast yields null and the next line fails before any XML is read.
            TransactionImporter.TransactionImporter transIMport = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker is only read, never started here. Its CancellationPending flag is the
            // only way a caller can stop the loop early.
            BackgroundWorker bgWorker = transIMport.backgroundWorkerQBItemLoader;

            // When nothing came back, the method still returns this collection with whatever
            // entries it already held. Callers therefore cannot tell an empty response from a
            // response with no matching bills by the return value alone.
            if (xmlOut != string.Empty)
            {
                // Create XML Document object model
                XmlDocument newxmlDocsBillList = new XmlDocument();
                // Check the windows region setting for date formatting
                string windowsTimeSetting = string.Empty;
                // The region name is read once per call and reused for every date of every bill,
                // so all bills in one load share a single date pattern.
                windowsTimeSetting = RegionInfo.CurrentRegion.EnglishName;
                // Load xml from String xmlOut
                newxmlDocsBillList.LoadXml(xmlOut);
                // The raw response is kept on the collection only after LoadXml has succeeded.
                // Malformed text throws before this assignment, leaving XmlFileData with its
                // earlier value.
                XmlFileData = xmlOut;
#pragma warning disable 168
                // This block has a finally but no catch. An amount that cannot be converted, or
                // any other exception, leaves the method, and the bills added before the failing
                // one stay in the collection.
                try
                {
                    // GetElementsByTagName matches elements with this name at any depth and
                    // returns them in document order, so bills are added in the order the response
                    // lists them.
                    XmlNodeList nodeList = newxmlDocsBillList.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());
                    foreach (XmlNode node in nodeList)
                    {
                        // Cancellation is checked only between bills, never inside one. When the
                        // flag is set, the else branch returns null at once: the bill being
                        // reached is skipped, earlier bills remain added, and the finally block
                        // still clears the document.
                        if (!bgWorker.CancellationPending)
                        {
                            // The four counters start at zero for every bill. Each one indexes its
                            // own group of arrays, so expense, item and group lines can appear in
                            // any mix and order without overwriting one another.
                            int countLoop = 0;
                            int countItem = 0;
                            int countGroup = 0;
                            int countGroupLine = 0;

                            // All scalar header fields start at their defaults here. Any header
                            // element missing from the response leaves its field null or at its
                            // default rather than failing.
                            newBillList = new BillList();
                            // Every per-line array is sized to at least the number of direct
                            // children of the bill element, not to the number of lines of each
                            // kind. Since each expense, item or group line is itself one child of
                            // the bill, none of their counters can pass that size, and the
                            // GroupLine arrays also fit every item line nested in the bill's
                            // groups, so these arrays never need to grow; the unused tail entries
                            // stay null.
                            newBillList.TxnLineID = new string[node.ChildNodes.Count];
                            // The expense arrays (TxnLineID through ExpSalesTaxFullName) are
                            // indexed by countLoop, one slot per ExpenseLineRet child.
                            newBillList.AccountRefFullName = new string[node.ChildNodes.Count];
                            newBillList.ExpAmount = new decimal?[node.ChildNodes.Count];
                            newBillList.ExpBillableStatus = new string[node.ChildNodes.Count];
                            newBillList.ExpclassRefFullName=new string[node.ChildNodes.Count];
                            newBillList.ExpCustomerRefFullName = new string[node.ChildNodes.Count];
                            newBillList.ExpMemo=new string[node.ChildNodes.Count];
                            newBillList.ExpSalesTaxFullName=new string[node.ChildNodes.Count];
                            // ItemTxnLineID, ItemRefFullName, Desc and Cost, along with
                            // ItemAmount, Quantity and the other Item arrays further down, are
                            // indexed by countItem, one slot per ItemLineRet that is a direct
                            // child of the bill.
                            newBillList.ItemTxnLineID = new string[node.ChildNodes.Count];
                            newBillList.ItemRefFullName = new string[node.ChildNodes.Count];
                            newBillList.Desc = new string[node.ChildNodes.Count];
                            newBillList.Cost = new decimal?[node.ChildNodes.Count];
                            // The XPath is relative to the bill, so it counts only item lines
                            // nested directly in this bill's groups. Example: a bill with 5
                            // children, one of them a group holding 8 item lines, gets GroupLine
                            // arrays of size 8, while its other arrays stay at 5.
                            int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(BriveVel.QBBillList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBBillList.ItemLineRet.ToString()).Count);
                            newBillList.GroupLineAmount = new decimal?[groupLineSize];
                            newBillList.GroupLineBillableStatus = new string[groupLineSize];
                            newBillList.GroupLineClassRefFullName = new string[groupLineSize];
                            newBillList.GroupLineCost = new decimal?[groupLineSize];
                            newBillList.GroupLineCustomerRefFullName = new string[groupLineSize];
                            newBillList.GroupLineDesc = new string[groupLineSize];
                            newBillList.GroupLineItemRefFullName = new string[groupLineSize];
                            newBillList.GroupLineQuantity = new decimal?[groupLineSize];
                            newBillList.GroupLineSalesTaxFullName = new string[groupLineSize];
                            newBillList.GroupLineTxnLineID = new string[groupLineSize];
                            // Each nested item line records the position of the group it came
                            // from, which lets a reader of the flat GroupLine arrays find the
                            // matching GroupTxnLineID and ItemGroupRefFullName entries.
                            newBillList.GroupLineGroupIndex = new int?[groupLineSize];
                            newBillList.GroupLineUOM = new string[groupLineSize];
                            // GroupTxnLineID and ItemGroupRefFullName are indexed by countGroup,
                            // one slot per ItemGroupLineRet child of the bill.
                            newBillList.GroupTxnLineID = new string[node.ChildNodes.Count];
                            newBillList.ItemAmount = new decimal?[node.ChildNodes.Count];
                            newBillList.ItemBillableStatus = new string[node.ChildNodes.Count];
                            newBillList.ItemClassRefFullName = new string[node.ChildNodes.Count];
                            newBillList.ItemCustomerRefFullName = new string[node.ChildNodes.Count];
                            newBillList.ItemGroupRefFullName = new string[node.ChildNodes.Count];
                            newBillList.ItemSalesTaxFullName = new string[node.ChildNodes.Count];
                            newBillList.Quantity = new decimal?[node.ChildNodes.Count];

                            // The name checks below are separate ifs, not else-ifs. A child
                            // matches at most one of them because the names differ, and a repeated
                            // header element overwrites the value taken from an earlier one.
                            foreach (XmlNode subNode1 in node.ChildNodes)
                            {
                                if (subNode1.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                {
                                    newBillList.TxnID = subNode1.InnerText;
                                }
                                // For each reference element, only its FullName child is read. A
                                // reference that carries no FullName leaves the field null.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            newBillList.VendorRefFullName = subNode2.InnerText;
                                        }
                                    }
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            newBillList.APAccountRefFullName = subNode2.InnerText;
                                        }
                                    }
                                }
                                // Convert.ToDateTime parses with the current culture. Text it
                                // cannot read is not an error here: the catch below keeps the raw
                                // response text instead of a reformatted date.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                                {

                                    #region
                                    try
                                    {
                                        DateTime dt = Convert.ToDateTime(subNode1.InnerText);
                                            // The region's English name picks the output pattern:
                                            // only a region named exactly "United States" gets
                                            // month first, and every other region, including an
                                            // empty name, gets day first. The name comes from the
                                            // current region setting rather than from the parsed
                                            // value, so the same bill exports differently on
                                            // machines set to different regions.
                                            if (windowsTimeSetting == "United States")
                                            {
                                                newBillList.TxnDate = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                newBillList.TxnDate = dt.ToString("dd/MM/yyyy");
                                            }
                                    }
                                    catch
                                    {
                                        // Any parse failure lands here, so TxnDate may hold either
                                        // the reformatted date or the text exactly as received,
                                        // and consumers must accept both forms.
                                        newBillList.TxnDate = subNode1.InnerText;
                                    }
                                    #endregion

                                }
                                // The due date follows the same rule as TxnDate: it is reparsed
                                // and reformatted by region name, and on failure the raw text is
                                // kept.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                                {

                                    #region
                                    #region
                                    try
                                    {
                                        DateTime dt = Convert.ToDateTime(subNode1.InnerText);
                                            if (windowsTimeSetting == "United States")
                                            {
                                                newBillList.DueDate = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                newBillList.DueDate = dt.ToString("dd/MM/yyyy");
                                            }
                                    }
                                    catch
                                    {
                                        // As with TxnDate, an unparsable due date is stored as the
                                        // unchanged response text.
                                        newBillList.DueDate = subNode1.InnerText;
                                    }
                                    #endregion
                                    #endregion
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                                {
                                    // The conversion uses the invariant culture, so the dot
                                    // decimal separator of the response is read the same in every
                                    // region. Text that cannot be converted throws out of the
                                    // whole load, because, unlike the dates, amounts have no
                                    // fallback.
                                    newBillList.AmountDue = Convert.ToDecimal(subNode1.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            newBillList.CurrencyRefFullName = subNode2.InnerText;
                                        }
                                    }
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                                {
                                    // The exchange rate is converted the same way as the amounts,
                                    // with the invariant culture and no fallback when the text
                                    // cannot be read.
                                    newBillList.ExchangeRate = Convert.ToDecimal(subNode1.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Like AmountDue, this uses the invariant culture and has no
                                // fallback, so bad text throws out of the whole load.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                                {
                                    newBillList.AmountDueInHomecurrency = Convert.ToDecimal(subNode1.InnerText, CultureInfo.InvariantCulture);
                                }
                                // The reference number is stored as text without any trimming or
                                // parsing.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                                {
                                    newBillList.RefNumber = subNode1.InnerText;
                                }
                                // Only the FullName child of the terms reference is kept. The
                                // terms' other children are ignored.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            newBillList.TermsRefFullName = subNode2.InnerText;
                                        }
                                    }
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                {
                                    newBillList.Memo = subNode1.InnerText;
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                                {
                                    // The flag is kept as the response text, not converted to a
                                    // bool, so callers compare strings.
                                    newBillList.IsTaxIncluded = subNode1.InnerText;
                                }
                                if (subNode1.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        {
                                            newBillList.SalesTaxCodeRefFullName = subNode2.InnerText;
                                        }
                                    }
                                }
                                // IsPaid is likewise stored as text rather than parsed.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                                {
                                    newBillList.IsPaid = subNode1.InnerText;
                                }
                                // Only one linked transaction ID is kept per bill. When a bill
                                // lists several LinkedTxn elements, each one overwrites the last,
                                // and the final element in document order wins.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                        {
                                            newBillList.LinkedTxnID = subNode2.InnerText;
                                        }
                                    }
                                }
                                // The open amount is converted with the invariant culture and,
                                // like the other amounts, throws on unreadable text.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                                {
                                    newBillList.OpenAmount = Convert.ToDecimal(subNode1.InnerText, CultureInfo.InvariantCulture);
                                }
                                // Each ExpenseLineRet fills slot countLoop across all the expense
                                // arrays. Fields that the line lacks leave their slot null, so
                                // entries in the same slot always belong to the same expense line.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                        {
                                            // IDs longer than 36 characters are cut to their first
                                            // 36 and then trimmed. Example: a 40-character value
                                            // keeps characters 0 to 35, and a trailing space among
                                            // them is dropped. Values of 36 characters or fewer
                                            // are stored as received, untrimmed.
                                            if (subNode2.InnerText.Length > 36)
                                            {
                                                newBillList.TxnLineID[countLoop] = subNode2.InnerText.Remove(36, subNode2.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                newBillList.TxnLineID[countLoop] = subNode2.InnerText;
                                            }

                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.AccountRefFullName[countLoop] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        // The expense amount goes to ExpAmount, separate from
                                        // ItemAmount and GroupLineAmount, although all three read
                                        // an element with the same name.
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        {
                                            newBillList.ExpAmount[countLoop] = Convert.ToDecimal(subNode2.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                        {
                                            newBillList.ExpMemo[countLoop] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ExpCustomerRefFullName[countLoop] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ExpclassRefFullName[countLoop] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ExpSalesTaxFullName[countLoop] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        {
                                            newBillList.ExpBillableStatus[countLoop]= subNode2.InnerText;
                                        }
                                    }
                                    // The counter advances once per expense element, even when
                                    // that element had no recognised children, so an empty line
                                    // still takes up a slot.
                                    countLoop++;
                                }
                                // Only item lines that are direct children of the bill reach this
                                // branch. Item lines nested inside a group are handled by the
                                // group branch and fill the GroupLine arrays instead.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                        {
                                            // The same 36-character cut and trim as for expense
                                            // lines is applied to item line IDs.
                                            if (subNode2.InnerText.Length > 36)
                                            {
                                                newBillList.ItemTxnLineID[countItem] = subNode2.InnerText.Remove(36, subNode2.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                newBillList.ItemTxnLineID[countItem] = subNode2.InnerText;
                                            }

                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ItemRefFullName[countItem] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                        {
                                            newBillList.Desc[countItem] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                        {
                                            // Quantity and cost are converted with the invariant
                                            // culture. Unreadable text throws out of the load,
                                            // just as the header amounts do.
                                            newBillList.Quantity[countItem] = Convert.ToDecimal(subNode2.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                        {
                                            newBillList.UOM[countItem] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                        {
                                            newBillList.Cost[countItem] = Convert.ToDecimal(subNode2.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        {
                                            // The item amount is stored in ItemAmount, so it stays
                                            // apart from any expense amount kept in the same slot
                                            // number of ExpAmount.
                                            newBillList.ItemAmount[countItem] = Convert.ToDecimal(subNode2.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ItemCustomerRefFullName[countItem] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ItemClassRefFullName[countItem] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ItemSalesTaxFullName[countItem] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        // The billable status is stored as the response text, with
                                        // no check against a fixed set of values.
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        {
                                            newBillList.ItemBillableStatus[countItem] = subNode2.InnerText;
                                        }
                                    }
                                    // Like countLoop, this counter moves on once per item line
                                    // element, whatever that element contained.
                                    countItem++;
                                }
                                // A group line writes its own ID and group reference at slot
                                // countGroup. Each nested item line inside it writes to the
                                // GroupLine arrays at slot countGroupLine.
                                if (subNode1.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                                {
                                    // The nested line counter is shared by all groups of the
                                    // bill, so a later group's nested item lines follow the
                                    // entries left by an earlier group in the same bill.
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                        {
                                            if (subNode2.InnerText.Length > 36)
                                            {
                                                // Group line IDs get the same 36-character cut and
                                                // trim as the other line IDs.
                                                newBillList.GroupTxnLineID[countGroup] = subNode2.InnerText.Remove(36, subNode2.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                newBillList.GroupTxnLineID[countGroup] = subNode2.InnerText;
                                            }

                                        }
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                {
                                                    newBillList.ItemGroupRefFullName[countGroup] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        // Each nested item line reads the same fields as a
                                        // top-level item line, but into the GroupLine arrays, so
                                        // the two kinds of item line never share slots.
                                        if (subNode2.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                                {
                                                    // Nested item line IDs are cut and trimmed by the
                                                    // same 36-character rule.
                                                    if (subNode3.InnerText.Length > 36)
                                                    {
                                                        newBillList.GroupLineTxnLineID[countGroupLine] = subNode3.InnerText.Remove(36, subNode3.InnerText.Length - 36).Trim();
                                                    }
                                                    else
                                                    {
                                                        newBillList.GroupLineTxnLineID[countGroupLine] = subNode3.InnerText;
                                                    }

                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode subNode14 in subNode3.ChildNodes)
                                                    {
                                                        if (subNode14.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        {
                                                            newBillList.GroupLineItemRefFullName[countGroupLine] = subNode14.InnerText;
                                                        }
                                                    }
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                                {
                                                    newBillList.GroupLineDesc[countGroupLine] = subNode3.InnerText;
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                                {
                                                    newBillList.GroupLineQuantity[countGroupLine] = Convert.ToDecimal(subNode3.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                                {
                                                    newBillList.GroupLineUOM[countGroupLine] = subNode3.InnerText;
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                                {
                                                    newBillList.GroupLineCost[countGroupLine] = Convert.ToDecimal(subNode3.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                                {
                                                    newBillList.GroupLineAmount[countGroupLine] = Convert.ToDecimal(subNode3.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                                {
                                                    foreach (XmlNode subNode4 in subNode3.ChildNodes)
                                                    {
                                                        if (subNode4.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        {
                                                            newBillList.GroupLineCustomerRefFullName[countGroupLine] = subNode4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                                {
                                                    foreach (XmlNode subNode4 in subNode3.ChildNodes)
                                                    {
                                                        if (subNode4.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        {
                                                            newBillList.GroupLineClassRefFullName[countGroupLine] = subNode4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode subNode4 in subNode3.ChildNodes)
                                                    {
                                                        if (subNode4.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        {
                                                            newBillList.GroupLineSalesTaxFullName[countGroupLine] = subNode4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (subNode3.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                                {
                                                    newBillList.GroupLineBillableStatus[countGroupLine] = subNode3.InnerText;
                                                }
                                            }
                                            // The index is set after the line's fields are read
                                            // and before the counter moves on. Example: group A
                                            // holding two lines, then group B holding one, gives
                                            // GroupLineGroupIndex values 0, 0, 1 in slots 0, 1 and
                                            // 2.
                                            newBillList.GroupLineGroupIndex[countGroupLine] = countGroup;
                                            // This moves forward once per nested item line, so
                                            // GroupLine entries 0 to n-1 describe the n nested item
                                            // lines of the groups read so far.
                                            countGroupLine++;
                                        }
                                    }
                                    // The group counter advances only after all of this group's
                                    // nested lines are written, so every one of those lines got
                                    // this group's index.
                                    countGroup++;
                                }
                            }
                            // The bill is added as soon as its children are parsed, which is why a
                            // later failure or cancellation still leaves the earlier bills in the
                            // collection.
                            Add(newBillList);
                        }
                        else
                        return null; 
                    }
                }
#pragma warning restore 168
                finally
                {
                    // RemoveAll empties the parsed document whether the loop finished, returned
                    // null on cancellation or threw. The parsed bills are unaffected because they
                    // hold copied strings and numbers.
                    newxmlDocsBillList.RemoveAll();
                }
            }
            // The method returns the collection itself, not a new one. Nothing here clears
            // existing entries, so calling it twice on the same instance puts the bills from both
            // loads in one collection.
            return this;
        }
        #endregion

    }
}
