/*
 * Queries QuickBooks for sales orders in a reference-number range under an entity filter, and
 * turns each returned SalesOrderRet element into a SalesOrderList record that is appended to this
 * collection. The response string from QBCommonUtilities.GetListFromQuickBook is stored in
 * XmlFileData and parsed with XmlDocument. Each order's children are then walked one by one:
 * header fields become scalar properties, while plain lines and grouped lines fill parallel arrays
 * indexed by counters that restart for each order. Between orders the loader's BackgroundWorker is
 * checked for cancellation, which ends the call with null. The TransactionImporter form must be
 * open, and the collection is not cleared first, so repeated calls append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveVel;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Streams
{
    /// <summary>
    /// This class holds collection of SalesOrders list which is queried from QuickBooks.
    /// </summary>
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {

        /// <summary>
        /// This function will populate the SalesOrderList  collection with the sales order information,
        /// queried from the quickbooks company file.
        /// </summary>
        /// <param name="QBFileName">QuickBooks filename</param>
        /// <param name="FromRefnum">Reference number from where the sales order list to be queried.</param>
        /// <param name="ToRefNum">Reference number till where the sales order list is to be queried.</param>
        /// <param name="entityFilter">Entity filter to query Sales Order list.The sales order list to be queried throgh this query will depend 
        /// on the entity, status, from and to date selected.This entity filter contains filter for selectng sales order.</param>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, string FromRefnum, string ToRefNum, string entityFilter)
        {
            string strSalesOrderListXml = string.Empty;
            // The request type is fixed to SalesOrderQueryRq, and the two reference numbers and
            // the filter text pass straight through to GetListFromQuickBook. The XML string it
            // returns is the only input the rest of the method reads, so this call decides which
            // orders, if any, become records.
            strSalesOrderListXml = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromRefnum, ToRefNum, entityFilter);
            // The current region's English name is read once per call and later chooses the
            // service-date layout. Exactly "United States" selects month/day/year, and any other
            // name selects day/month/year, so every line of every order in one call uses the same
            // layout.
            string country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;


            // The record variable is reassigned at the start of each order. Line and Group are
            // reset there too, so declaring them out here only keeps them in scope across the
            // order loop, not across orders.
            SalesOrderList mSalesOrderList;
            int Line = 0;
            int Group = 0;
            // The worker is reached through the open form named TransactionImporter. That form
            // must be open under that name and of that type: if it is absent, ff is null and the
            // next line throws NullReferenceException, and if it is of another type, the cast
            // throws InvalidCastException.
            TransactionImporter.TransactionImporter ff = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read below; the method never reports
            // progress through it or changes it.
            System.ComponentModel.BackgroundWorker bw = ff.backgroundWorkerQBItemLoader;

            // An empty response skips all parsing, and the method then returns this unchanged,
            // with no new records.
            if (strSalesOrderListXml != string.Empty)
            {
                // The document lives only for this call; the records built from it keep copies of
                // the text and numbers they read, not references to nodes.
                XmlDocument outputXMLDoc = new XmlDocument();

                // LoadXml throws XmlException on malformed text. Nothing here catches it, so it
                // reaches the caller before any order from this response is added.
                outputXMLDoc.LoadXml(strSalesOrderListXml);

                // The raw response is stored before any order is parsed, so it is kept even when a
                // later step throws or the load is cancelled.
                XmlFileData = strSalesOrderListXml;
                // GetElementsByTagName matches SalesOrderRet elements at any depth in the response
                // and lists them in document order, so records are added in the same order
                // QuickBooks returned them.
                XmlNodeList QBXmlSalesOrderNodeList = outputXMLDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());
                // Each pass builds exactly one record from one order node, reading nothing outside
                // that node.
                foreach (XmlNode QBXmlSalesOrderNode in QBXmlSalesOrderNodeList)
                {
                    // Cancellation is checked once per order, before any of its fields are read.
                    // An order is therefore either read in full and added, or not started at all.
                    if (!bw.CancellationPending)
                    {
                        // A fresh record per order, so no field or array slot carries over from
                        // the previous order.
                        mSalesOrderList = new SalesOrderList();
                        // The line and group indexes restart for every order, so each record's
                        // line and group arrays start at slot zero.
                        Line = 0;
                        Group = 0;
                        // GL indexes the lines nested in groups. Like Line and Group, it starts at
                        // zero for each order.
                        int GL = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(QBXmlSalesOrderNode.ChildNodes.Count, QBXmlSalesOrderNode.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Each array is sized by the number of direct children of the order node.
                        // Every line or group is one of those children, so the Line and Group
                        // indexes stay within bounds for the lines and groups of one order. Unused
                        // slots stay null (or null decimal?), so consumers must skip null entries
                        // rather than trust the array length.
                        mSalesOrderList.TxnLineID = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.ItemFullName = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Desc = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        // Nullable decimals let a missing or unparsable quantity, rate or amount
                        // stay null instead of reading as zero, so a consumer can tell "not sent"
                        // from a real zero.
                        mSalesOrderList.Quantity = new decimal?[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.UOM = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.OverrideUOMFullName = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Rate = new decimal?[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Amount = new decimal?[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.InventorySiteRefFullName = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.ServiceDate = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.SalesTaxCodeFullName = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Other1 = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Other2 = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.Invoiced = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.LineIsManuallyClosed = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        mSalesOrderList.LineClass = new string[QBXmlSalesOrderNode.ChildNodes.Count];
                        // Worked sizing: an order with 12 child nodes, two of them groups holding
                        // 9 and 7 lines, gives Max(12, 16) = 16 slots in each group and group-line
                        // array, while the plain line arrays keep 12. The XPath behind
                        // groupLineSize is relative to the order node, so it counts only lines
                        // inside groups that are direct children of this order.
                        mSalesOrderList.GroupTxnLineID = new string[groupLineSize];
                        mSalesOrderList.ItemGroupFullName = new string[groupLineSize];
                        mSalesOrderList.GroupDesc = new string[groupLineSize];
                        mSalesOrderList.GroupQuantity = new decimal?[groupLineSize];
                        mSalesOrderList.IsPrintItemsInGroup = new string[groupLineSize];
                        mSalesOrderList.GroupLineTxnLineID = new string[groupLineSize];
                        mSalesOrderList.GroupLineItemFullName = new string[groupLineSize];
                        mSalesOrderList.GroupLineDesc = new string[groupLineSize];
                        mSalesOrderList.GroupLineQuantity = new decimal?[groupLineSize];
                        mSalesOrderList.GroupLineUOM = new string[groupLineSize];
                        mSalesOrderList.GroupLineOverrideUOM = new string[groupLineSize];
                        mSalesOrderList.GroupLineRate = new decimal?[groupLineSize];
                        mSalesOrderList.GroupLineAmount = new decimal?[groupLineSize];
                        mSalesOrderList.GroupLineServiceDate = new string[groupLineSize];
                        mSalesOrderList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        mSalesOrderList.GroupLineOther1 = new string[groupLineSize];
                        mSalesOrderList.GroupLineOther2 = new string[groupLineSize];
                        // This array links each nested line back to the Group index of the group
                        // that holds it. Being int?, unused slots stay null rather than 0, which
                        // would otherwise point at the first group.
                        mSalesOrderList.GroupLineGroupIndex = new int?[groupLineSize];
                        // Children are visited in document order, and each child's name is tested
                        // against every branch below. The tests are separate ifs, but each
                        // compares with a different enum member name, so a child takes at most one
                        // branch. A header field that appears more than once keeps its last value.
                        foreach (XmlNode QBXmlSalesOrderDatas in QBXmlSalesOrderNode.ChildNodes)
                        {

                            // Name.Equals is an ordinal, case-sensitive comparison with the enum
                            // member's name. The enum names therefore have to spell the QBXML
                            // element names exactly, or the field is silently left unset.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                mSalesOrderList.RefNumber = QBXmlSalesOrderDatas.InnerText;

                            }
                            // From the customer reference, both the ListID and the FullName are
                            // kept; any other child of the reference is ignored.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        mSalesOrderList.CustomerListID = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.CustomerFullName = mXmlNode.InnerText;
                                    }
                                }
                            }

                            // The template, terms and currency references are reduced to their
                            // FullName child alone; no ListID is stored for them.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.TemplateRefFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.TermsRefFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.CurrencyRefFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime sDate = Convert.ToDateTime(QBXmlSalesOrderDatas.InnerText);
                                    mSalesOrderList.ShipDate = sDate.ToString("yyyy-MM-dd");
                                    
                                }
                                catch
                                {
                                    mSalesOrderList.ShipDate =  QBXmlSalesOrderDatas.InnerText;
                                }
                                mSalesOrderList.ShipDate = QBXmlSalesOrderDatas.InnerText;
                            }
                            // DueDate, TxnID, ExchangeRate and TotalAmountInHomeCurrency are
                            // stored as the raw element text with no parsing, so these values stay
                            // strings in whatever form QuickBooks sent.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                mSalesOrderList.DueDate = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                mSalesOrderList.TxnID = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                mSalesOrderList.ExchangeRate = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                mSalesOrderList.TotalAmountInHomeCurrency = QBXmlSalesOrderDatas.InnerText;
                            }
                            // Convert.ToDateTime parses with the current culture. On success
                            // TxnDate is rewritten in the fixed yyyy-MM-dd layout; if parsing
                            // throws, the raw text is kept instead of dropping the value, so
                            // TxnDate can hold either form.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime mTxnDate = Convert.ToDateTime(QBXmlSalesOrderDatas.InnerText);
                                    mSalesOrderList.TxnDate = mTxnDate.ToString("yyyy-MM-dd");
                                    
                                }
                                catch
                                {
                                    mSalesOrderList.TxnDate = QBXmlSalesOrderDatas.InnerText;
                                }
                            }
                            // Billing address parts go to the unprefixed Addr1 to Note properties,
                            // while the shipping address below fills the ShipToAdd and
                            // Ship-prefixed ones. Both use the same child element names, so the
                            // parent element alone decides which set is written.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString() ))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        mSalesOrderList.Addr1 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        mSalesOrderList.Addr2 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        mSalesOrderList.Addr3 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        mSalesOrderList.City = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        mSalesOrderList.State = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        mSalesOrderList.PostalCode = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        mSalesOrderList.Country = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        mSalesOrderList.Note = mXmlNode.InnerText;
                                    }
                                }
                            }
                            // Seven shipping parts are read here, from Addr1 to Country. The
                            // billing Note property is set only from the billing address.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString() ))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        mSalesOrderList.ShipToAdd1 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        mSalesOrderList.ShipToAdd2 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        mSalesOrderList.ShipToAdd3 = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        mSalesOrderList.ShipCity = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        mSalesOrderList.ShipState = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        mSalesOrderList.ShipPostalCode = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        mSalesOrderList.ShipCountry = mXmlNode.InnerText;
                                    }
                                }
                            }
                            // Shipping method, customer message and customer tax code are also
                            // reduced to their FullName child.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.ShipMethodFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.CustomerMsgRefFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        mSalesOrderList.CustomerSalesTaxCodeRefFullName = mXmlNode.InnerText;
                                    }
                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                mSalesOrderList.PONumber = QBXmlSalesOrderDatas.InnerText;
                            }
                            // Only the TxnID of a linked transaction is kept, and LinkedTxn holds
                            // a single string. When an order links to several transactions, each
                            // LinkedTxn element overwrites the one before, so the last in document
                            // order remains.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        mSalesOrderList.LinkedTxn = mXmlNode.InnerText;
                                    }

                                }
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                mSalesOrderList.FOB = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                mSalesOrderList.Memo = QBXmlSalesOrderDatas.InnerText;

                            }
                            // Subtotal, tax percentage, tax total and total are copied as strings
                            // exactly as sent; no arithmetic or rounding happens here.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                mSalesOrderList.SubTotal = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                mSalesOrderList.SalesTaxPercentage = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                mSalesOrderList.SalesTaxTotal = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                mSalesOrderList.TotalAmount = QBXmlSalesOrderDatas.InnerText;
                            }
                            // The order-level flag shares its element name with the per-line flag.
                            // The per-line one is read only inside SalesOrderLineRet, so neither
                            // overwrites the other.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                mSalesOrderList.IsManuallyClosed = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                mSalesOrderList.IsFullyInvoiced = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                mSalesOrderList.IsToBePrinted = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                mSalesOrderList.IsToBeEmailed = QBXmlSalesOrderDatas.InnerText;
                            }
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                mSalesOrderList.Other = QBXmlSalesOrderDatas.InnerText;
                            }
                            // A plain line fills slot Line of every line array. Example: an order
                            // whose children are RefNumber, two lines, a group and a third line
                            // puts the lines in slots 0, 1 and 2; the group does not move Line.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Ids longer than 36 characters keep only their first 36,
                                        // since Remove(36, Length - 36) drops everything from
                                        // index 36 on. The result is then trimmed. A 40-character
                                        // id loses its last 4 characters; an id of 36 or fewer is
                                        // stored untouched and untrimmed.
                                        if (mXmlNode.InnerText.Length > 36)
                                        {
                                            mSalesOrderList.TxnLineID[Line] = mXmlNode.InnerText.Remove(36, mXmlNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            mSalesOrderList.TxnLineID[Line] = mXmlNode.InnerText;
                                        }
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {

                                                // Item names longer than 159 characters keep their
                                                // first 159 and are then trimmed, so a cut that ends
                                                // on a space yields fewer than 159 characters.
                                                // Shorter names are stored as sent.
                                                if (FullName.InnerText.Length > 159)
                                                {
                                                    mSalesOrderList.ItemFullName[Line] = FullName.InnerText.Remove(159, FullName.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    mSalesOrderList.ItemFullName[Line] = FullName.InnerText;
                                                }
                                            }
                                        }

                                    }

                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        mSalesOrderList.Desc[Line] = mXmlNode.InnerText;

                                    }

                                    // A quantity that fails to parse is swallowed by the empty
                                    // catch below. The slot stays null, but the line and the rest
                                    // of its fields are still kept.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Convert.ToDecimal uses the invariant culture, so
                                            // a value such as 1.5 parses whatever the machine's
                                            // decimal separator.
                                            mSalesOrderList.Quantity[Line] = Convert.ToDecimal(mXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is taken as plain text, while an
                                    // override unit set is reduced to the FullName of its
                                    // reference.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        mSalesOrderList.UOM[Line] = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                mSalesOrderList.OverrideUOMFullName[Line] = FullName.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount follow the same rule as Quantity: an
                                    // invariant-culture parse, with null left on failure.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            mSalesOrderList.Rate[Line] = Convert.ToDecimal(mXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            mSalesOrderList.Amount[Line] = Convert.ToDecimal(mXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Only the inventory site's FullName is stored for the line.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                mSalesOrderList.InventorySiteRefFullName[Line] = FullName.InnerText;
                                            }
                                        }
                                    }
                                    // Service dates are parsed with the current culture and then
                                    // written in the layout chosen by the region name: MM/dd/yyyy
                                    // for United States, otherwise dd/MM/yyyy. In these format
                                    // strings "/" is the current culture's date separator, so the
                                    // same day can print with "." or "-" on other machines. A
                                    // parse failure keeps the raw text.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime sDate = Convert.ToDateTime(mXmlNode.InnerText);
                                            if (country == "United States")
                                            {
                                                mSalesOrderList.ServiceDate[Line] = sDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                mSalesOrderList.ServiceDate[Line] = sDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            mSalesOrderList.ServiceDate[Line] = mXmlNode.InnerText;
                                        }
                                    }

                                    // The line's tax code, Other1, Other2 and Invoiced values
                                    // follow; only the tax code reference is reduced to its
                                    // FullName.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                mSalesOrderList.SalesTaxCodeFullName[Line] = FullName.InnerText;
                                            }
                                        }
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        mSalesOrderList.Other1[Line] = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        mSalesOrderList.Other2[Line] = mXmlNode.InnerText;
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        mSalesOrderList.Invoiced[Line] = mXmlNode.InnerText;
                                    }
                                    // This per-line closed flag goes to LineIsManuallyClosed, kept
                                    // apart from the order-level IsManuallyClosed property.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        mSalesOrderList.LineIsManuallyClosed[Line] = mXmlNode.InnerText;
                                    }
                                    // The line's class comes from the FullName of its ClassRef
                                    // child.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach(XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                mSalesOrderList.LineClass[Line] = FullName.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Line advances once per SalesOrderLineRet, after all its children
                                // are read, even when none of the known fields were present. Slot
                                // k therefore always belongs to the k-th plain line of the order,
                                // and every field of one line lands in the same slot.
                                Line += 1;
                            }
                            // A group writes its own header fields to slot Group of the group
                            // arrays, and each line nested in it writes to slot GL of the
                            // group-line arrays.
                            if (QBXmlSalesOrderDatas.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // GL counts the lines inside the groups and carries on from the
                                // previous group, while Group counts groups within the order. Group
                                // line arrays are therefore indexed across the whole order, not
                                // from zero per group.
                                foreach (XmlNode mXmlNode in QBXmlSalesOrderDatas.ChildNodes)
                                {
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Group ids get the same cut as plain line ids: longer
                                        // than 36 characters keeps the first 36 and trims,
                                        // otherwise they are stored as sent.
                                        if (mXmlNode.InnerText.Length > 36)
                                        {
                                            mSalesOrderList.GroupTxnLineID[Group] = mXmlNode.InnerText.Remove(36,mXmlNode.InnerText.Length - 36).Trim();                                            
                                        }
                                        else
                                        {
                                            mSalesOrderList.GroupTxnLineID[Group] = mXmlNode.InnerText;
                                        }

                                    }
                                    // The group's item is stored by the FullName of its
                                    // ItemGroupRef.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode FullName in mXmlNode.ChildNodes)
                                        {
                                            if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                mSalesOrderList.ItemGroupFullName[Group] = FullName.InnerText;
                                            }
                                        }

                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        mSalesOrderList.GroupDesc[Group] = mXmlNode.InnerText;
                                    }
                                    // A group quantity that fails to parse leaves GroupQuantity
                                    // null for that group, just as for a plain line.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            mSalesOrderList.GroupQuantity[Group] = Convert.ToDecimal(mXmlNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        mSalesOrderList.IsPrintItemsInGroup[Group] = mXmlNode.InnerText;
                                    }
                                    // A nested line reads its id, item, description, quantity,
                                    // unit, override unit set, rate, amount, service date, tax
                                    // code, Other1 and Other2 into slot GL.
                                    if (mXmlNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode SOLNode in mXmlNode.ChildNodes)
                                        {
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut and trim as other line ids.
                                                if (SOLNode.InnerText.Length > 36)
                                                {
                                                    mSalesOrderList.GroupLineTxnLineID[GL] = SOLNode.InnerText.Remove(36, SOLNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    mSalesOrderList.GroupLineTxnLineID[GL] = SOLNode.InnerText;
                                                }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode FullName in SOLNode.ChildNodes)
                                                {
                                                    if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        mSalesOrderList.GroupLineItemFullName[GL] = FullName.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                mSalesOrderList.GroupLineDesc[GL] = SOLNode.InnerText;
                                            }
                                            // Quantity, rate and amount parse failures here also
                                            // leave the nested slot null, with the invariant
                                            // culture used for every parse.
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    mSalesOrderList.GroupLineQuantity[GL] = Convert.ToDecimal(SOLNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                mSalesOrderList.GroupLineUOM[GL] = SOLNode.InnerText;
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode FullName in SOLNode.ChildNodes)
                                                {
                                                    if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        mSalesOrderList.GroupLineOverrideUOM[GL] = FullName.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    mSalesOrderList.GroupLineRate[GL] = Convert.ToDecimal(SOLNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    mSalesOrderList.GroupLineAmount[GL] = Convert.ToDecimal(SOLNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Nested service dates use the same region-based
                                            // layout and raw-text fallback as plain lines.
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime sDate = Convert.ToDateTime(SOLNode.InnerText);
                                                    if (country == "United States")
                                                    {
                                                        mSalesOrderList.GroupLineServiceDate[GL] = sDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        mSalesOrderList.GroupLineServiceDate[GL] = sDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    mSalesOrderList.GroupLineServiceDate[GL] = SOLNode.InnerText;
                                                }
                                            }
                                            // The tax code of a nested line is reduced to its
                                            // FullName, like the other references.
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode FullName in SOLNode.ChildNodes)
                                                {
                                                    if (FullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        mSalesOrderList.GroupLineSalesTaxCodeFullName[GL] = FullName.InnerText;
                                                    }
                                                }
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                mSalesOrderList.GroupLineOther1[GL] = SOLNode.InnerText;
                                            }
                                            if (SOLNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                mSalesOrderList.GroupLineOther2[GL] = SOLNode.InnerText;
                                            }
                                        }
                                        // Set after the line's fields, this records which group
                                        // holds slot GL, and then GL moves on. Example: groups
                                        // holding 2 and 3 lines give GroupLineGroupIndex 0, 0, 1,
                                        // 1, 1 in slots 0 to 4, and GL ends at 5. Every nested
                                        // line writes here, so in this array only slots past the
                                        // last nested line stay null.
                                        mSalesOrderList.GroupLineGroupIndex[GL] = Group;
                                        GL++;
                                    }
                                }
                                // Group advances once per group, after all its lines. The next
                                // group's header then lands in the next slot while GL carries on
                                // from where this group stopped.
                                Group++;
                            }
                        }
                        
                        // The record is appended only after all of its children are read, so
                        // cancellation, which is checked only between orders, never leaves a
                        // half-filled order in the collection.
                        Add(mSalesOrderList); 
                    }
                    else
                    {
                        // On cancellation the method returns null instead of this, and the rest of
                        // the response is skipped. Orders added before the check remain in this
                        // collection, and outputXMLDoc.RemoveAll is not reached.
                        return null;
                    }
                }
                // RemoveAll drops the parsed nodes once every order has been copied; the records
                // keep only strings and nullable decimals taken from them.
                outputXMLDoc.RemoveAll();
            }
            // The collection itself is returned, so the result and this are the same list. It also
            // holds records from earlier calls, since nothing here clears it.
            return this;
        }
    }
}
