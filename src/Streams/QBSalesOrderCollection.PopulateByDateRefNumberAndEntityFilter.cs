/*
 * Queries QuickBooks for sales orders limited by a date range, a reference-number range and an
 * entity filter. It parses the qbXML reply into one SalesOrderList per SalesOrderRet element and
 * appends each one to this collection. PopulateSalesOrderList fetches the reply text through
 * QBCommonUtilities.GetListFromQuickBook, loads it into an XmlDocument and walks each order's
 * direct children once. Header elements become scalar properties, top-level item lines fill
 * parallel arrays at index i, and item groups fill group arrays at index j with their nested lines
 * at index k. The background worker of the open TransactionImporter form is polled once per order,
 * and a pending cancellation makes the method return null.
 */
using System;
using System.Collections.Generic;
using BriveVel;
using System.Collections.ObjectModel;
using System.Xml;

namespace Streams
{
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Populate the collection of SalesOrder through Quickbook.
        /// </summary>
        /// <param name="QBFileName">
        /// string type, QBFileName gives the quickbook CompanyFile Path.
        /// </param>
        /// <param name="FromDate">
        /// Date type, FromDate gives you the start limit.
        /// </param>
        /// <param name="ToDate">
        /// Date type, ToDate gives you the End limit.
        /// </param>
        /// <param name="FromRefNum">
        /// string type, From RefNo limit.
        /// </param>
        /// <param name="ToRefNum">
        /// string type, To RefNo limit.
        /// </param>
        /// <returns>
        /// It returns this collection which contains the SalesOrder records that were fetched, or null when cancelled.
        /// </returns>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            string XmlFileContent = string.Empty;
            // All five filter values are passed straight through to the query helper with the
            // request name "SalesOrderQueryRq". The method only checks whether the returned text
            // is empty; it does no filtering of its own on the parsed orders.
            XmlFileContent = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum, entityFilter);

            //added on 06/08/2015 for Date Format Conversion
            string strCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            int i = 0,j=0,k=0;

            // A fresh object is created for every order inside the loop, so no array or scalar
            // carries over from the previous order.
            SalesOrderList objSalesOrderList;

            // The importer form must be open under the name "TransactionImporter". This lookup and
            // the read of its backgroundWorkerQBItemLoader run before the reply is checked for
            // content, so the method needs that form to exist even when QuickBooks returns
            // nothing.
            TransactionImporter.TransactionImporter txnImperter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method reports no progress
            // through it and does not start or stop it.
            System.ComponentModel.BackgroundWorker bgWorker = txnImperter.backgroundWorkerQBItemLoader;

            // When the query helper returns an empty string, all parsing is skipped, XmlFileData
            // is left as it was, and the collection is returned unchanged.
            if (XmlFileContent != string.Empty)
            {
                XmlDocument docResponse = new XmlDocument();
                // With no resolver, LoadXml does not fetch any external DTD or entity that the
                // reply text might reference. The reply is parsed only from the string itself.
                docResponse.XmlResolver = null;
                docResponse.LoadXml(XmlFileContent);
                // The raw reply text is kept on the collection as well as being parsed. It is
                // stored only when the reply is non-empty, before any order is read.
                XmlFileData = XmlFileContent;
                // GetElementsByTagName matches SalesOrderRet elements at any depth and returns
                // them in document order. Orders are therefore added in the same order in which
                // they appear in the reply. The element names used throughout come from calling
                // ToString on QBXmlSalesOrderList members.
                XmlNodeList nodeList = docResponse.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());

                foreach (XmlNode node in nodeList)
                {
                    // Cancellation is checked once per order, before that order is built. When it
                    // is pending, the method returns null at once. Orders added earlier in this
                    // call stay in the collection, the current order is not added, and the
                    // document is not cleared.
                    if (!bgWorker.CancellationPending)
                    { 
                        // Every scalar header property starts at its default here, so a header
                        // element missing from the reply leaves that property unset.
                        objSalesOrderList = new SalesOrderList();
                        // The line index i, the group index j and the group-line index k restart at
                        // zero for each order, so index 0 in every array is always the first line
                        // or group of this order.
                        i = 0;
                        j = 0;
                        k = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Every per-line array is sized to the order's direct child count. That
                        // count is an upper bound on the number of item lines and the number of
                        // groups, because each of them is one child of the order. Slots with
                        // no matching line stay null.
                        objSalesOrderList.TxnLineID= new String[node.ChildNodes.Count];
                        objSalesOrderList.ItemFullName = new String[node.ChildNodes.Count];
                        objSalesOrderList.Desc=new String[node.ChildNodes.Count];
                        objSalesOrderList.Quantity=new Decimal?[node.ChildNodes.Count];
                        objSalesOrderList.UOM=new String[node.ChildNodes.Count];
                        objSalesOrderList.OverrideUOMFullName=new String[node.ChildNodes.Count];
                        objSalesOrderList.Rate=new Decimal?[node.ChildNodes.Count];
                        objSalesOrderList.Amount=new Decimal?[node.ChildNodes.Count];
                        objSalesOrderList.InventorySiteRefFullName=new String[node.ChildNodes.Count];
                        objSalesOrderList.ServiceDate=new String[node.ChildNodes.Count];
                        objSalesOrderList.SalesTaxCodeFullName=new String[node.ChildNodes.Count];
                        objSalesOrderList.Other1=new String[node.ChildNodes.Count];
                        objSalesOrderList.Other2=new String[node.ChildNodes.Count];
                        objSalesOrderList.Invoiced=new String[node.ChildNodes.Count];
                        objSalesOrderList.LineIsManuallyClosed = new String[node.ChildNodes.Count];
                        objSalesOrderList.LineClass = new String[node.ChildNodes.Count];

                        // The five group arrays are written at index j, which counts groups.
                        // Groups are direct children too, so the child count alone would already
                        // cover them. They share the larger groupLineSize here.
                        objSalesOrderList.GroupTxnLineID= new String[groupLineSize];
                        objSalesOrderList.ItemGroupFullName = new String[groupLineSize];
                        objSalesOrderList.GroupDesc=new String[groupLineSize];
                        objSalesOrderList.GroupQuantity=new Decimal?[groupLineSize];
                        objSalesOrderList.IsPrintItemsInGroup=new String[groupLineSize];

                        // The nested group-line arrays are written at index k. They must be at
                        // least as long as the total count of lines inside all groups of this
                        // order, which is what groupLineSize guarantees.
                        objSalesOrderList.GroupLineTxnLineID= new String[groupLineSize];
                        objSalesOrderList.GroupLineItemFullName = new String[groupLineSize];
                        objSalesOrderList.GroupLineDesc = new String[groupLineSize];
                        objSalesOrderList.GroupLineQuantity = new Decimal?[groupLineSize];
                        objSalesOrderList.GroupLineUOM = new String[groupLineSize];
                        objSalesOrderList.GroupLineOverrideUOM = new String[groupLineSize];
                        objSalesOrderList.GroupLineRate = new Decimal?[groupLineSize];
                        objSalesOrderList.GroupLineAmount = new Decimal?[groupLineSize];
                        objSalesOrderList.GroupLineServiceDate = new String[groupLineSize];
                        objSalesOrderList.GroupLineSalesTaxCodeFullName = new String[groupLineSize];
                        objSalesOrderList.GroupLineOther1 = new String[groupLineSize];
                        objSalesOrderList.GroupLineOther2 = new String[groupLineSize];
                        // For each nested line, this array records the j index of the group that
                        // holds it. Consumers use it to join a GroupLine slot back to its
                        // GroupTxnLineID, ItemGroupFullName and the other group fields.
                        objSalesOrderList.GroupLineGroupIndex = new int?[groupLineSize];
                        // Each direct child is tested against every known element name in turn
                        // rather than via an else-chain. A name that matches nothing is ignored.
                        // If the same header element appears twice, the later one overwrites the
                        // earlier value.
                        foreach (XmlNode node1 in node.ChildNodes)
                        {
                            #region Header Part
                            // RefNumber is stored exactly as received, with no trimming or length
                            // limit, unlike the TxnLineID and item names of lines.
                            if (node1.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                objSalesOrderList.RefNumber = node1.InnerText;
                            }
                            // CustomerRef is the one reference element whose ListID is captured as
                            // well as its FullName. Both are read from the same children, so
                            // either can be present without the other.
                            if (node1.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        objSalesOrderList.CustomerListID = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.CustomerFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            // TemplateRef and the references below it keep only FullName. Any
                            // ListID inside them is skipped because no branch matches it.
                            if (node1.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.TemplateRefFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.TermsRefFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.CurrencyRefFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtShipDate = Convert.ToDateTime(node1.InnerText);
                                    objSalesOrderList.ShipDate = dtShipDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    objSalesOrderList.ShipDate = node1.InnerText;
                                }
                                objSalesOrderList.ShipDate = node1.InnerText;
                            }
                            // DueDate is kept as the reply text, with no date parsing or
                            // reformatting, unlike TxnDate just below.
                            if (node1.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                objSalesOrderList.DueDate = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                objSalesOrderList.TxnID = node1.InnerText;
                            }
                            // ExchangeRate and the amount fields that follow are stored as
                            // strings, not decimals. The text from the reply is kept unchanged, so
                            // no culture-dependent number parsing happens for header values.
                            if (node1.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                objSalesOrderList.ExchangeRate = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                objSalesOrderList.TotalAmountInHomeCurrency = node1.InnerText;
                            }

                            if (node1.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                // Convert.ToDateTime parses with the current culture. A value it
                                // can read is rewritten as year-month-day with dashes. A value it
                                // cannot read is stored as received, so TxnDate always ends up
                                // with some text when the element exists.
                                try
                                {
                                    DateTime dtTxnDate = Convert.ToDateTime(node1.InnerText);
                                    objSalesOrderList.TxnDate = dtTxnDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    objSalesOrderList.TxnDate = node1.InnerText;
                                }
                            }
                            // The eight billing sub-elements map to the unprefixed address
                            // properties. Note from the billing address goes to the order's Note
                            // property.
                            if (node1.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        objSalesOrderList.Addr1 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        objSalesOrderList.Addr2 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        objSalesOrderList.Addr3 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        objSalesOrderList.City = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        objSalesOrderList.State = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        objSalesOrderList.PostalCode = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        objSalesOrderList.Country = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        objSalesOrderList.Note = subNode1.InnerText;
                                    }
                                }
                            }
                            // Shipping sub-elements use the same names as the billing ones. They
                            // are routed to the ShipTo and Ship-prefixed properties, so the two
                            // addresses never overwrite each other.
                            if (node1.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        objSalesOrderList.ShipToAdd1 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        objSalesOrderList.ShipToAdd2 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        objSalesOrderList.ShipToAdd3 = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        objSalesOrderList.ShipCity = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        objSalesOrderList.ShipState = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        objSalesOrderList.ShipPostalCode = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        objSalesOrderList.ShipCountry = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.ShipMethodFullName = subNode1.InnerText;
                                    }
                                }
                            }

                            if (node1.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.CustomerMsgRefFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrderList.CustomerSalesTaxCodeRefFullName = subNode1.InnerText;
                                    }
                                }
                            }
                            
                            if (node1.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                objSalesOrderList.PONumber = node1.InnerText;
                            }

                            // Only the TxnID of a LinkedTxn is read. If the order has several
                            // LinkedTxn elements, each one overwrites LinkedTxn, and only the last
                            // link's TxnID remains.
                            if (node1.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        objSalesOrderList.LinkedTxn = subNode1.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                objSalesOrderList.FOB = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                objSalesOrderList.Memo = node1.InnerText;
                            }
                            // The reply element Subtotal is stored in the property spelled
                            // SubTotal. Like the other totals here, it is kept as text.
                            if (node1.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                objSalesOrderList.SubTotal = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                objSalesOrderList.SalesTaxPercentage = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                objSalesOrderList.SalesTaxTotal = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                objSalesOrderList.TotalAmount = node1.InnerText;
                            }
                            // This matches IsManuallyClosed only as a direct child of the order.
                            // The same element name inside an item line is stored separately in
                            // LineIsManuallyClosed.
                            if (node1.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                objSalesOrderList.IsManuallyClosed = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                objSalesOrderList.IsFullyInvoiced = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                objSalesOrderList.IsToBePrinted = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                objSalesOrderList.IsToBeEmailed = node1.InnerText;
                            }
                            if (node1.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                objSalesOrderList.Other = node1.InnerText;
                            }
                            #endregion

                            #region Line Part
                            // Each top-level SalesOrderLineRet fills slot i of every per-line
                            // array. Elements the line lacks leave that slot null, so the arrays
                            // stay aligned by position across all fields.
                            if (node1.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode subNode1 in node1.ChildNodes)
                                {
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36 characters and is then trimmed. For example, a
                                        // 40-character value runs Remove(36, 4). Values of 36
                                        // characters or fewer are stored untrimmed.
                                        if (subNode1.InnerText.Length > 36)
                                            objSalesOrderList.TxnLineID[i] = subNode1.InnerText.Remove(36, subNode1.InnerText.Length - 36).Trim();
                                        else
                                            objSalesOrderList.TxnLineID[i] = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                        {
                                            if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item full names are capped at 159 characters in
                                                // the same way. A 200-character name runs
                                                // Remove(159, 41), and the remaining 159 characters
                                                // are trimmed.
                                                if (subNode2.InnerText.Length > 159)
                                                    objSalesOrderList.ItemFullName[i] = subNode2.InnerText.Remove(159, subNode2.InnerText.Length - 159).Trim();
                                                else
                                                    objSalesOrderList.ItemFullName[i] = subNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        objSalesOrderList.Desc[i] = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // Quantity text that Convert.ToDecimal cannot parse is
                                        // ignored, so the slot stays null rather than stopping the
                                        // whole load. Parsing uses the invariant culture.
                                        try
                                        { objSalesOrderList.Quantity[i] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    // UnitOfMeasure text goes to UOM. OverrideUOMSetRef below is a
                                    // reference, and only its FullName is kept.
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        objSalesOrderList.UOM[i] = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                        {
                                            if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrderList.OverrideUOMFullName[i] = subNode2.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount follow the same invariant-culture parse as
                                    // Quantity. Text that cannot be parsed leaves the nullable
                                    // slot empty.
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        { objSalesOrderList.Rate[i] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        { objSalesOrderList.Amount[i] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    // InventorySiteRef keeps only FullName. As with the other line
                                    // references, a reference without a FullName child leaves the
                                    // slot null.
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                        {
                                            if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrderList.InventorySiteRefFullName[i] = subNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // The date is read with the current culture. When the
                                            // region's English name is exactly "United States", it
                                            // is written month first with slashes; every other
                                            // region gets day first. Text that Convert.ToDateTime
                                            // rejects is stored unchanged.
                                            DateTime sDate = Convert.ToDateTime(subNode1.InnerText);
                                            if (strCountry == "United States")
                                            {
                                                objSalesOrderList.ServiceDate[i] = sDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                objSalesOrderList.ServiceDate[i] = sDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            objSalesOrderList.ServiceDate[i] = subNode1.InnerText;
                                        }
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                        {
                                            if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrderList.SalesTaxCodeFullName[i] = subNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        objSalesOrderList.Other1[i] = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        objSalesOrderList.Other2[i] = subNode1.InnerText;
                                    }
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        objSalesOrderList.Invoiced[i] = subNode1.InnerText;
                                    }
                                    // At line level, IsManuallyClosed fills
                                    // LineIsManuallyClosed[i], which is separate from the
                                    // order-level IsManuallyClosed.
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        objSalesOrderList.LineIsManuallyClosed[i] = subNode1.InnerText;
                                    }
                                    // The line's ClassRef keeps only its FullName, in LineClass.
                                    if (subNode1.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                        {
                                            if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            { 
                                                objSalesOrderList.LineClass[i] = subNode2.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i advances once per top-level line, after all its elements are
                                // read, even when none of them matched. An empty SalesOrderLineRet
                                // therefore still uses up one slot.
                                i++;
                        }
                        #endregion

                        #region Group Part

                        // A group's own fields are written at slot j. Its nested SalesOrderLineRet
                        // children are written to the GroupLine arrays at slot k rather than to
                        // the top-level line arrays, so i is not affected by them.
                        if (node1.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                        {
                            // The index k carries on across the groups of the order. Group-line
                            // arrays therefore hold the lines of every group, and a later group
                            // follows on after the slots of an earlier one.
                            foreach (XmlNode subNode1 in node1.ChildNodes)
                            {
                                // Group TxnLineIDs use the same 36-character cut and trim as
                                // top-level lines.
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                {
                                    if (subNode1.InnerText.Length > 36)
                                        objSalesOrderList.GroupTxnLineID[j] = subNode1.InnerText.Remove(36, subNode1.InnerText.Length - 36).Trim();
                                    else
                                        objSalesOrderList.GroupTxnLineID[j] = subNode1.InnerText;
                                    
                                }
                                // For a group, the item reference element is ItemGroupRef, not
                                // ItemRef. Its FullName goes to ItemGroupFullName with no length
                                // cap.
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.ItemGroupFullName[j] = subNode2.InnerText;
                                        }
                                    }
                                }
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                {
                                    objSalesOrderList.GroupDesc[j] = subNode1.InnerText;
                                }
                                // GroupQuantity uses the same invariant-culture parse as line
                                // quantities. Unreadable text leaves the slot null.
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                {
                                    try
                                    { objSalesOrderList.GroupQuantity[j] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                    catch { }
                                }
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                {
                                    objSalesOrderList.IsPrintItemsInGroup[j] = subNode1.InnerText;
                                }
                                // A nested line's elements are matched one level deeper, against
                                // subNode2, but with the same names used for top-level lines.
                                // Every value it carries lands at the shared index k.
                                if (subNode1.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                {
                                    foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                    {
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                        {
                                            if (subNode2.InnerText.Length > 36)
                                                objSalesOrderList.GroupLineTxnLineID[k] = subNode2.InnerText.Remove(36, subNode2.InnerText.Length - 36).Trim();
                                            else
                                                objSalesOrderList.GroupLineTxnLineID[k] = subNode2.InnerText;
                                        }
                                        // The nested line's item FullName is stored as received,
                                        // with no 159-character cut.
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineItemFullName[k] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                        {
                                            objSalesOrderList.GroupLineDesc[k] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                        {
                                            try
                                            { objSalesOrderList.GroupLineQuantity[k] = Convert.ToDecimal(subNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                            catch { }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                        {
                                            objSalesOrderList.GroupLineUOM[k] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineOverrideUOM[k] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                        {
                                            try
                                            { objSalesOrderList.GroupLineRate[k] = Convert.ToDecimal(subNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                            catch { }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                        {
                                            try
                                            { objSalesOrderList.GroupLineAmount[k] = Convert.ToDecimal(subNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                            catch { }
                                        }
                                        // Nested service dates follow the same region rule as
                                        // top-level lines: month first only for "United States",
                                        // day first otherwise, and raw text when parsing fails.
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                        {
                                            try
                                            {
                                                DateTime sDate = Convert.ToDateTime(subNode2.InnerText);
                                                if (strCountry == "United States")
                                                {
                                                    objSalesOrderList.GroupLineServiceDate[k] = sDate.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    objSalesOrderList.GroupLineServiceDate[k] = sDate.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                objSalesOrderList.GroupLineServiceDate[k] = subNode2.InnerText;
                                            }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode subNode3 in subNode2.ChildNodes)
                                            {
                                                if (subNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineSalesTaxCodeFullName[k] = subNode3.InnerText;
                                                }
                                            }
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                        {
                                            objSalesOrderList.GroupLineOther1[k] = subNode2.InnerText;
                                        }
                                        if (subNode2.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                        {
                                            objSalesOrderList.GroupLineOther2[k] = subNode2.InnerText;
                                        }
                                    }
                                    // This runs before j is advanced, so each nested line records
                                    // its own group's index. For example, a first group with two
                                    // lines and a second group with three give GroupLineGroupIndex
                                    // values 0, 0, 1, 1, 1 at k = 0 through 4.
                                    objSalesOrderList.GroupLineGroupIndex[k] = j;
                                    // The index k advances once per nested SalesOrderLineRet
                                    // inside the current group. For example, a first group with
                                    // three item lines fills slots 0, 1 and 2.
                                    k++;
                                }
                            }
                            // j advances once per group, after all of its children, including
                            // every nested line, have been read.
                            j++;
                        }

                        #endregion
                    }
                   // The order is added only after all of its children have been read. Nothing in
                   // this method clears the collection first, so orders from earlier calls stay
                   // ahead of the new ones.
                   Add(objSalesOrderList);
                   }
                  else
                   return null;
                }
                // The document's nodes are cleared only after every order has been read, since
                // each order's values were copied out as strings and decimals. This line is not
                // reached when cancellation returns early.
                docResponse.RemoveAll();
            }
            // The method returns the same instance it filled. The return is the collection itself,
            // not a new or filtered copy, so callers can use either the result or the object they
            // called on.
            return this;
        }

    }
}
