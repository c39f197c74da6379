/*
 * Loads credit card charges into this collection from the XML text that
 * QBCommonUtilities.ModifiedGetListFromQuickBook returns for a "CreditCardChargeQueryRq" request
 * limited by date range and reference number range. Each CreditCardChargeRet element becomes one
 * CreditCardChargeList: single-value fields go into scalar properties, and each expense, item,
 * item group and nested group item line is spread across parallel arrays that share a slot index.
 * Loading polls the importer form's background worker for cancellation before each charge and
 * returns null once cancellation is pending. The raw response text is kept in XmlFileData, and
 * GetXmlFileData returns it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Windows;
using System.ComponentModel;
using BriveVel;
namespace Streams
{
    /// <summary>
    /// Represents the Credit card charge list
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<Streams.CreditCardChargeList>
    {
        #region Private Properties

        /// <summary>
        /// Holds xml file data.
        /// </summary>
        string XmlFileData = string.Empty;
        #endregion

        /// <summary>
        /// populate Credit card charge list
        /// </summary>
        /// <param name="QBFileName">file name</param>
        /// <param name="FromDate">start date</param>
        /// <param name="ToDate">end date</param>
        /// <param name="FromRefnum">from ref. number</param>
        /// <param name="ToRefnum">to ref. number</param>
        /// <returns>Collection</returns>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // The response is read as a plain string. An empty result skips all parsing, so the
            // method returns the collection as it was and XmlFileData keeps its previous value.
            string strReceived = string.Empty;
            // The request name, the file name and both ranges are passed straight through. Nothing
            // here checks that FromDate precedes ToDate or that FromRefnum sorts before ToRefnum.
            strReceived = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // Declared once and given a new instance for each charge, so no charge shares arrays
            // with another.
            CreditCardChargeList objCreditCardChargeList;

            // The method depends on a form named "TransactionImporter" being open. Its background
            // worker is read right away, before any XML is parsed.
            TransactionImporter.TransactionImporter obj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker's CancellationPending flag is checked once per charge, before that charge
            // is read. A cancel requested partway through a charge takes effect at the start of
            // the next one.
            BackgroundWorker bgWorkerQBData = obj.backgroundWorkerQBItemLoader;
            XmlDocument xdoc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external resources such as DTDs or
            // external entities that the response text might refer to.
            xdoc.XmlResolver = null;

            string strRegionInfo = string.Empty;
            // Read once before the loop and used for every TxnDate, so a region change during a
            // load does not mix formats within one call.
            strRegionInfo = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strReceived != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text, and nothing here catches it.
                // In that case XmlFileData is not updated, because it is set only after a
                // successful parse.
                xdoc.LoadXml(strReceived);
                // The stored text is the whole response, not only the charges that end up in the
                // collection. It stays stored even if the load is later cancelled.
                XmlFileData = strReceived;

                // GetElementsByTagName matches at any depth in the response, in document order.
                // The collection therefore gains one entry per matching element, in the order the
                // response lists them.
                XmlNodeList objNodeList = xdoc.GetElementsByTagName((QBCreditCardChargeList.CreditCardChargeRet).ToString());

                foreach (XmlNode childrenNode in objNodeList)
                {
                    // if the user clicked on cancel in the middle of loading data then 
                    // it will break here with out adding data to collection list.
                    if (!bgWorkerQBData.CancellationPending)
                    {
                        // The four counters give the slot for the next expense, item, item
                        // group and nested group item line. Each one only moves after a whole
                        // read, so all fields of one line share the same index.
                        int expenseLineCtr = 0, itemLineCtr = 0, groupLineCtr = 0, lineCtr = 0;
                        // The second term counts item lines that sit directly inside this charge's
                        // item group lines. For example, a charge with 10 child elements and two
                        // group lines holding 6 item lines each gives Max(10, 12) = 12 slots in
                        // every GroupLine array.
                        int groupLineSize = Math.Max(childrenNode.ChildNodes.Count, childrenNode.SelectNodes((QBCreditCardChargeList.ItemGroupLineRet).ToString() + "/" + (QBCreditCardChargeList.ItemLineRet).ToString()).Count);
                        // Scalar fields that the charge does not contain keep whatever default the
                        // CreditCardChargeList constructor sets.
                        objCreditCardChargeList = new CreditCardChargeList();

                        // Every per-line array is sized to the number of child elements of this
                        // charge, not to the number of lines. Each line element is one child, so
                        // the count of any one kind of line can never exceed this size, and the
                        // counters below cannot run past the end. The GroupLine arrays get
                        // groupLineSize slots, enough for every item line nested in the charge's
                        // groups.
                        objCreditCardChargeList.Cost = new decimal?[childrenNode.ChildNodes.Count];
                        // Desc, Cost, Quantity and UOM carry no Item prefix, but they are filled
                        // only from top-level item lines and are indexed by itemLineCtr.
                        objCreditCardChargeList.Desc = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpAmount = new decimal?[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpBillableStatus = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpMemo = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.GroupLineAmount = new decimal?[groupLineSize];
                        objCreditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineCost = new decimal?[groupLineSize];
                        objCreditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineQuantity = new decimal?[groupLineSize];
                        objCreditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupLineGroupIndex links each nested item line back to the slot of its
                        // enclosing group in GroupTxnLineID and ItemGroupFullName. Slots past the
                        // last nested line stay null.
                        objCreditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        objCreditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName hold one slot per group line
                        // (groupLineCtr), not one per nested line, so the child count is enough
                        // for them.
                        objCreditCardChargeList.GroupTxnLineID = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemAmount = new decimal?[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemBillableStatus = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemTxnLineID = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.Quantity = new decimal?[childrenNode.ChildNodes.Count];

                        // Unfilled slots in these arrays stay null, and unfilled nullable decimal
                        // slots also stay null. An element missing from a line therefore shows as
                        // null at that line's index, not as zero or as an empty string.
                        objCreditCardChargeList.ExpAccountfullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpClassName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpCustomerFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpSalesTaxCodefullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ExpTxnLineID = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objCreditCardChargeList.ItemClassFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemCustomerFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemGroupFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.ItemSalesTaxCodeFullName = new string[childrenNode.ChildNodes.Count];
                        objCreditCardChargeList.UOM = new string[childrenNode.ChildNodes.Count];

                        // Each child element is compared with every known name using ordinal,
                        // case-sensitive string equality. Only one branch matches for a given
                        // element. If a single-value element such as Memo appears twice, the later
                        // occurrence overwrites the earlier one.
                        foreach (XmlNode Node in childrenNode.ChildNodes)
                        {
                            if (Node.Name.Equals((QBCreditCardChargeList.TxnID).ToString()))
                            {
                                // TxnID is copied as-is. Line IDs below are limited to 36
                                // characters, but TxnID is neither trimmed nor shortened.
                                objCreditCardChargeList.TxnID = Node.InnerText;
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.AccountRef).ToString()))
                            {
                                // Only the FullName child of the reference is read, and any other
                                // children are ignored. If the reference has no FullName,
                                // AccountFullName keeps its default.
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                        objCreditCardChargeList.AccountFullName = ChildNode.InnerText;

                                }
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.PayeeEntityRef).ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                        objCreditCardChargeList.PayeeEntityFullName = ChildNode.InnerText;

                                }
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.TxnDate).ToString()))
                            {
                                // Convert.ToDateTime parses with the current culture. Any text
                                // that fails to parse, for whatever reason, falls to the catch
                                // below.
                                try
                                {
                                    DateTime checkDateTime = Convert.ToDateTime(Node.InnerText);
                                    // The choice of format depends only on the English name of the
                                    // current region. Any region other than "United States" gets
                                    // day first. For 3 April 2024, the US form is "04/03/2024" and
                                    // every other form is "03/04/2024".
                                    if (strRegionInfo == "United States")
                                    {
                                        objCreditCardChargeList.TxnDate = checkDateTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objCreditCardChargeList.TxnDate = checkDateTime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The catch takes any exception and stores the original text
                                    // unchanged. TxnDate can therefore hold either a reformatted
                                    // date or the raw response value.
                                    objCreditCardChargeList.TxnDate = Node.InnerText;
                                }
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.Amount).ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and throws on
                                // text it cannot read. That exception is not caught here, so it
                                // ends the whole load.
                                objCreditCardChargeList.Amount = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.CurrencyRef).ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                        objCreditCardChargeList.CurrencyFullName = ChildNode.InnerText;

                                }
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.ExchangeRate).ToString()))
                            {
                                // As with Amount, the invariant culture means "1.25" reads as 1.25
                                // even where the current culture uses a comma as the decimal
                                // separator.
                                objCreditCardChargeList.ExchangeRate = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (Node.Name.Equals((QBCreditCardChargeList.AmountInHomeCurrency).ToString()))
                            {
                                // Read independently of Amount and ExchangeRate. Nothing here
                                // checks that this value equals Amount multiplied by ExchangeRate.
                                objCreditCardChargeList.AmountInHomeCurrency = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }


                            if (Node.Name.Equals((QBCreditCardChargeList.RefNumber).ToString()))
                            {
                                // RefNumber is stored as text. The reference number range passed
                                // to the query is not checked again here.
                                objCreditCardChargeList.RefNumber = Node.InnerText;
                            }
                            if (Node.Name.Equals((QBCreditCardChargeList.Memo).ToString()))
                            {
                                objCreditCardChargeList.Memo = Node.InnerText;
                            }
                            if (Node.Name.Equals((QBCreditCardChargeList.IsTaxIncluded).ToString()))
                            {
                                // Kept as the raw element text, not converted to a bool. Callers
                                // compare the string themselves.
                                objCreditCardChargeList.IsTaxIncluded = Node.InnerText;
                            }
                            if (Node.Name.Equals((QBCreditCardChargeList.SalesTaxCodeRef).ToString()))
                            {
                                foreach (XmlNode ChildNode in Node.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                        objCreditCardChargeList.SalesTaxCodeFullName = ChildNode.InnerText;

                                }
                            }
                            // Every field of one expense line is written at expenseLineCtr, which
                            // only moves after the whole line has been read. For example, the
                            // third expense line writes every one of its fields at slot 2.
                            if (Node.Name.Equals((QBCreditCardChargeList.ExpenseLineRet).ToString()))
                            {
                                foreach (XmlNode childeNode in Node.ChildNodes)
                                {
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.TxnLineID).ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36 characters, which are then trimmed. For example, a
                                        // 40-character value keeps characters 0 to 35. Values of
                                        // 36 characters or fewer are stored exactly, without
                                        // trimming.
                                        if (childeNode.InnerText.Length > 36)
                                            objCreditCardChargeList.ExpTxnLineID[expenseLineCtr] = childeNode.InnerText.Remove(36, childeNode.InnerText.Length - 36).Trim();
                                        else
                                            objCreditCardChargeList.ExpTxnLineID[expenseLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.AccountRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ExpAccountfullName[expenseLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Amount).ToString()))
                                    {
                                        // A missing Amount leaves this slot null. Unreadable text
                                        // throws an exception that is not caught here, the same as
                                        // for the charge's own Amount.
                                        objCreditCardChargeList.ExpAmount[expenseLineCtr] = Convert.ToDecimal(childeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Memo).ToString()))
                                    {
                                        objCreditCardChargeList.ExpMemo[expenseLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.CustomerRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ExpCustomerFullName[expenseLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.ClassRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ExpClassName[expenseLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.SalesTaxCodeRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ExpSalesTaxCodefullName[expenseLineCtr] = ChildNode.InnerText;
                                        }
                                    }
                                    // BillableStatus is kept as raw text for each line and is not
                                    // mapped to any set of values.
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.BillableStatus).ToString()))
                                    {
                                        objCreditCardChargeList.ExpBillableStatus[expenseLineCtr] = childeNode.InnerText;
                                    }

                                }
                                // The counter moves even when the expense line held none of the
                                // known elements. This keeps slot positions in step with the order
                                // of the expense lines in the response, with empty slots where a
                                // line had nothing recognized.
                                expenseLineCtr++;
                            }

                            // The item line counter runs separately from the expense counter. The
                            // first item line writes slot 0 even if three expense lines came
                            // before it.
                            if (Node.Name.Equals((QBCreditCardChargeList.ItemLineRet).ToString()))
                            {
                                foreach (XmlNode childeNode in Node.ChildNodes)
                                {
                                    // Same 36-character limit as for expense line IDs.
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.TxnLineID).ToString()))
                                    {
                                        if (childeNode.InnerText.Length > 36)
                                            objCreditCardChargeList.ItemTxnLineID[itemLineCtr] = childeNode.InnerText.Remove(36, childeNode.InnerText.Length - 36).Trim();
                                        else
                                            objCreditCardChargeList.ItemTxnLineID[itemLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.ItemRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ItemFullName[itemLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Desc).ToString()))
                                    {
                                        objCreditCardChargeList.Desc[itemLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Quantity).ToString()))
                                    {
                                        // Quantity and Cost use the same invariant-culture parse,
                                        // so a value such as "2.5" reads the same on any machine.
                                        objCreditCardChargeList.Quantity[itemLineCtr] = Convert.ToDecimal(childeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.UnitOfMeasure).ToString()))
                                    {
                                        // The unit of measure is stored as text only. No
                                        // conversion is applied to Quantity or Cost because of it.
                                        objCreditCardChargeList.UOM[itemLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Cost).ToString()))
                                    {
                                        objCreditCardChargeList.Cost[itemLineCtr] = Convert.ToDecimal(childeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.Amount).ToString()))
                                    {
                                        objCreditCardChargeList.ItemAmount[itemLineCtr] = Convert.ToDecimal(childeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.CustomerRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ItemCustomerFullName[itemLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.ClassRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ItemClassFullName[itemLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.SalesTaxCodeRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ItemSalesTaxCodeFullName[itemLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.BillableStatus).ToString()))
                                    {
                                        objCreditCardChargeList.ItemBillableStatus[itemLineCtr] = childeNode.InnerText;
                                    }
                                }
                                // Moves once per top-level item line. Item lines nested in a group
                                // are not counted here; they use lineCtr.
                                itemLineCtr++;
                            }
                            if (Node.Name.Equals((QBCreditCardChargeList.ItemGroupLineRet).ToString()))
                            {
                                // lineCtr carries on from the previous item group line, so the
                                // Group-line arrays are indexed across the charge and a second
                                // group line's item lines follow those of the first group.
                                foreach (XmlNode childeNode in Node.ChildNodes)
                                {
                                    // Indexed by groupLineCtr, so the second group line in a
                                    // charge writes slot 1 of GroupTxnLineID and
                                    // ItemGroupFullName.
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.TxnLineID).ToString()))
                                    {
                                        if (childeNode.InnerText.Length > 36)
                                            objCreditCardChargeList.GroupTxnLineID[groupLineCtr] = childeNode.InnerText.Remove(36, childeNode.InnerText.Length - 36).Trim();
                                        else
                                            objCreditCardChargeList.GroupTxnLineID[groupLineCtr] = childeNode.InnerText;
                                    }
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.ItemGroupRef).ToString()))
                                    {
                                        foreach (XmlNode ChildNode in childeNode.ChildNodes)
                                        {
                                            if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                objCreditCardChargeList.ItemGroupFullName[groupLineCtr] = ChildNode.InnerText;

                                        }
                                    }
                                    // Only item lines that are direct children of the group line
                                    // are read here. Each one fills one slot across all GroupLine
                                    // arrays.
                                    if (childeNode.Name.Equals((QBCreditCardChargeList.ItemLineRet).ToString()))
                                    {
                                        foreach (XmlNode ChildNodes in childeNode.ChildNodes)
                                        {
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.TxnLineID).ToString()))
                                            {
                                                // Nested line IDs follow the same 36-character limit
                                                // as the top-level lines.
                                                if (ChildNodes.InnerText.Length > 36)
                                                    objCreditCardChargeList.GroupLineTxnLineID[lineCtr] = ChildNodes.InnerText.Remove(36, ChildNodes.InnerText.Length - 36).Trim();
                                                else
                                                    objCreditCardChargeList.GroupLineTxnLineID[lineCtr] = ChildNodes.InnerText;
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.ItemRef).ToString()))
                                            {
                                                foreach (XmlNode ChildNode in ChildNodes.ChildNodes)
                                                {
                                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                        objCreditCardChargeList.GroupLineItemFullName[lineCtr] = ChildNode.InnerText;

                                                }
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.Desc).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineDesc[lineCtr] = ChildNodes.InnerText;
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.Quantity).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineQuantity[lineCtr] = Convert.ToDecimal(ChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.UnitOfMeasure).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineUOM[lineCtr] = ChildNodes.InnerText;
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.Cost).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineCost[lineCtr] = Convert.ToDecimal(ChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.Amount).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineAmount[lineCtr] = Convert.ToDecimal(ChildNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.CustomerRef).ToString()))
                                            {
                                                foreach (XmlNode ChildNode in ChildNodes.ChildNodes)
                                                {
                                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                        objCreditCardChargeList.GroupLineCustomerFullName[lineCtr] = ChildNode.InnerText;

                                                }
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.ClassRef).ToString()))
                                            {
                                                foreach (XmlNode ChildNode in ChildNodes.ChildNodes)
                                                {
                                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                        objCreditCardChargeList.GroupLineClassFullName[lineCtr] = ChildNode.InnerText;

                                                }
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.SalesTaxCodeRef).ToString()))
                                            {
                                                foreach (XmlNode ChildNode in ChildNodes.ChildNodes)
                                                {
                                                    if (ChildNode.Name.Equals((QBCreditCardChargeList.FullName).ToString()))
                                                        objCreditCardChargeList.GroupLineSalesTaxCodeFullName[lineCtr] = ChildNode.InnerText;

                                                }
                                            }
                                            if (ChildNodes.Name.Equals((QBCreditCardChargeList.BillableStatus).ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineBillableStatus[lineCtr] = ChildNodes.InnerText;
                                            }
                                        }
                                        // Tags the nested line with its group's slot. For example,
                                        // if group 0 holds two lines and group 1 holds three,
                                        // slots 0 to 4 get 0, 0, 1, 1, 1.
                                        objCreditCardChargeList.GroupLineGroupIndex[lineCtr] = groupLineCtr;
                                        lineCtr++;
                                    }
                                }
                                // Moves once per group line, even for a group with no nested item
                                // lines. A group with no lines still takes a slot in
                                // GroupTxnLineID.
                                groupLineCtr++;
                            }
                        }


                        // Each charge is appended to this collection. The collection is not
                        // cleared at the start, so charges from earlier calls on the same instance
                        // stay ahead of the new ones.
                        this.Add(objCreditCardChargeList);
                    }
                    else
                    {
                        // On cancellation the caller gets null, not the collection. Charges added
                        // before the cancel remain in this instance, and the document is not
                        // cleared because RemoveAll below is skipped.
                        return null;
                    }


                }
                // Drops the parsed nodes once all charges are read. XmlFileData still holds the
                // response text.
                xdoc.RemoveAll();

            }
            // Returns this same instance, so the returned value and the collection the method was
            // called on are the same object.
            return this;
        }

        /// <summary>
        /// Gets Xml File Data
        /// </summary>
        /// <returns>Xml File Data</returns>
        public string GetXmlFileData()
        {
            // Returns the text of the last non-empty response. The value is empty if no call has
            // received any data yet.
            return XmlFileData;
        }
    }
}
