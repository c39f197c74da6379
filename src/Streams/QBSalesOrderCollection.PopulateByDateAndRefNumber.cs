/*
 * Fetches sales orders from the company file through a "SalesOrderQueryRq" request filtered by a
 * date range and a reference-number range, parses the returned XML, and appends one SalesOrderList
 * per SalesOrderRet element to this collection. Header fields are copied as text, while each
 * order's lines and line groups are spread across parallel arrays that share an index per line,
 * per group or per nested group line. Nested group lines carry their group's index in
 * GroupLineGroupIndex, so the two sets of arrays can be matched up later. Before each order the
 * loader's BackgroundWorker on the open TransactionImporter form is polled, and a cancellation
 * ends the method with null. TxnDate and service dates are reformatted when they parse, numbers
 * are parsed with the invariant culture, and values that fail to parse are left as raw text or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;

namespace Streams
{
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Returns this same collection after appending the orders, or null if cancellation was
        /// requested before an order was read. Nothing here removes orders added by earlier calls,
        /// so calling it twice on one instance accumulates both results. The five arguments go
        /// straight to the query and are not checked here.
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            string xmlOut = string.Empty;

            // The request name selects the sales-order query. Whatever string comes back is
            // treated as the whole response, and an empty string skips parsing, so the method
            // returns the collection unchanged.
            xmlOut = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum);
            // The region's English name is read once and later sets the service-date layout for
            // every line of every order. i and n are the cursors for plain lines and line groups;
            // they are declared outside the loop but reset for each order below.
            string strSetting = System.Globalization.RegionInfo.CurrentRegion.EnglishName; int i = 0, n = 0;
            SalesOrderList ObjSalesOrder;

            // The form is looked up by its open-forms key, and its loader worker is used here only
            // to read CancellationPending; this method reports no progress through it.
            TransactionImporter.TransactionImporter objGroup1 = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = objGroup1.backgroundWorkerQBItemLoader;

            // Only a non-empty response is parsed. On an empty one the loop is skipped and the
            // current contents are returned as they are.
            if (xmlOut != string.Empty)
            {
                XmlDocument outputXMLDoc = new XmlDocument();
                // LoadXml throws on malformed XML and nothing in this method catches it, so a bad
                // response propagates to the caller before any order from this call is added.
                outputXMLDoc.LoadXml(xmlOut);
                // The raw response text is kept on the collection alongside the parsed objects
                // built below.
                XmlFileData = xmlOut;
                //Identify Node
                XmlNodeList nodeList = outputXMLDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());
                // GetElementsByTagName matches SalesOrderRet elements at any depth of the
                // document, in document order, so orders are appended in the order the response
                // lists them.
                foreach (XmlNode node in nodeList)
                {

                    // Cancellation is checked once per order, not per line, so an order that has
                    // started parsing is always finished and added. When it is set, the method
                    // returns null at once, but orders added earlier in this call remain in the
                    // collection.
                    if (!worker.CancellationPending)
                    {
                        // Each order gets a fresh object, and all its arrays are allocated below
                        // before any child is read, so every index written later already has a
                        // slot.
                        ObjSalesOrder = new SalesOrderList();
                        // Resetting the cursors makes each order's arrays start filling at index
                        // 0.
                        i = 0;
                        n = 0;
                        // j is declared inside the order loop, so each order's nested group lines
                        // start at slot 0.
                        int j = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);

                        // Per-line arrays are sized by the number of direct children of
                        // SalesOrderRet. Plain SalesOrderLineRet elements are direct children, so
                        // their count, and therefore the highest i used, cannot exceed this size.
                        // Slots past the last line, and fields a line lacks, stay null.
                        ObjSalesOrder.TxnLineID = new string[node.ChildNodes.Count];
                        ObjSalesOrder.ItemFullName = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Desc = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Quantity = new Nullable<decimal>[node.ChildNodes.Count];
                        ObjSalesOrder.UOM = new string[node.ChildNodes.Count];
                        ObjSalesOrder.OverrideUOMFullName = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Rate = new Nullable<decimal>[node.ChildNodes.Count];
                        ObjSalesOrder.Amount = new Nullable<decimal>[node.ChildNodes.Count];
                        ObjSalesOrder.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        ObjSalesOrder.ServiceDate = new string[node.ChildNodes.Count];
                        ObjSalesOrder.SalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Other1 = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Other2 = new string[node.ChildNodes.Count];
                        ObjSalesOrder.Invoiced = new string[node.ChildNodes.Count];
                        ObjSalesOrder.LineIsManuallyClosed = new string[node.ChildNodes.Count];
                        ObjSalesOrder.LineClass = new string[node.ChildNodes.Count];
                        // Group arrays are indexed by n, one slot per SalesOrderLineGroupRet, and
                        // the GroupLine arrays by j, one slot per nested line. Groups are direct
                        // children too, so n stays below the child count. For example, an order
                        // with 5 children including 2 groups of 4 lines each gives groupLineSize
                        // 8, enough for j from 0 to 7.
                        ObjSalesOrder.GroupTxnLineID = new string[groupLineSize];
                        ObjSalesOrder.ItemGroupFullName = new string[groupLineSize];
                        ObjSalesOrder.GroupDesc = new string[groupLineSize];
                        ObjSalesOrder.GroupQuantity = new Nullable<decimal>[groupLineSize];
                        ObjSalesOrder.IsPrintItemsInGroup = new string[groupLineSize];
                        ObjSalesOrder.GroupLineTxnLineID = new string[groupLineSize];
                        ObjSalesOrder.GroupLineItemFullName = new string[groupLineSize];
                        ObjSalesOrder.GroupLineDesc = new string[groupLineSize];
                        ObjSalesOrder.GroupLineQuantity = new Nullable<decimal>[groupLineSize];
                        ObjSalesOrder.GroupLineUOM = new string[groupLineSize];
                        ObjSalesOrder.GroupLineOverrideUOM = new string[groupLineSize];
                        ObjSalesOrder.GroupLineRate = new Nullable<decimal>[groupLineSize];
                        ObjSalesOrder.GroupLineAmount = new Nullable<decimal>[groupLineSize];
                        ObjSalesOrder.GroupLineServiceDate = new string[groupLineSize];
                        ObjSalesOrder.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        ObjSalesOrder.GroupLineOther1 = new string[groupLineSize];
                        ObjSalesOrder.GroupLineOther2 = new string[groupLineSize];
                        // Entry k records which group slot the nested line at k belongs to; unused
                        // slots stay null.
                        ObjSalesOrder.GroupLineGroupIndex = new int?[groupLineSize];

                        //Identify The Node Type
                        foreach (XmlNode subNode in node.ChildNodes)
                        {
                            // The checks below are separate ifs rather than else-ifs, so each
                            // child is compared with every name. When the same element appears
                            // more than once in an order, a later match overwrites the header
                            // field set by an earlier one.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                // The reference number and the other plain header fields are
                                // copied as the element's whole InnerText, which would include the
                                // text of any child elements.
                                ObjSalesOrder.RefNumber = subNode.InnerText;
                            }
                            // From CustomerRef both the list ID and the full name are kept. The
                            // template, terms, currency, ship-method, message and tax-code refs
                            // below keep only their FullName child.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        ObjSalesOrder.CustomerListID = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.CustomerFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.TemplateRefFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.TermsRefFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.CurrencyRefFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    ObjSalesOrder.ShipDate = Convert.ToDateTime(subNode.InnerText).ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    ObjSalesOrder.ShipDate = subNode.InnerText;
                                }

                                ObjSalesOrder.ShipDate = subNode.InnerText;
                            }
                            // DueDate is stored exactly as returned, with no date parsing or
                            // reformatting, unlike TxnDate below.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                ObjSalesOrder.DueDate = subNode.InnerText;
                            }
                            // TxnID is copied as is, without the 36-character limit applied to
                            // line IDs.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                ObjSalesOrder.TxnID = subNode.InnerText;
                            }
                            // ExchangeRate and the total fields are kept as the response's text
                            // rather than parsed as numbers, so their format is whatever the query
                            // returned.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                ObjSalesOrder.ExchangeRate = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                ObjSalesOrder.TotalAmountInHomeCurrency = subNode.InnerText;
                            }
                            // Convert.ToDateTime reads the text with the current culture. When it
                            // parses, the date is rewritten as yyyy-MM-dd; otherwise the raw text
                            // is kept so the order is still added.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    ObjSalesOrder.TxnDate = Convert.ToDateTime(subNode.InnerText).ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    ObjSalesOrder.TxnDate = subNode.InnerText;
                                }
                            }
                            // BillAddress children map to Addr1 to Addr3, City, State, PostalCode,
                            // Country and Note. Any other child element is ignored.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        ObjSalesOrder.Addr1 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        ObjSalesOrder.Addr2 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        ObjSalesOrder.Addr3 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        ObjSalesOrder.City = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        ObjSalesOrder.State = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        ObjSalesOrder.PostalCode = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        ObjSalesOrder.Country = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        ObjSalesOrder.Note = SubSubNode.InnerText;
                                    }
                                }
                            }
                            // The ship-to address uses the same child names as the billing address
                            // but writes the Ship fields, and it has no Note mapping.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        ObjSalesOrder.ShipToAdd1 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        ObjSalesOrder.ShipToAdd2 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        ObjSalesOrder.ShipToAdd3 = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        ObjSalesOrder.ShipCity = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        ObjSalesOrder.ShipState = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        ObjSalesOrder.ShipPostalCode = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        ObjSalesOrder.ShipCountry = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.ShipMethodFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.CustomerMsgRefFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        ObjSalesOrder.CustomerSalesTaxCodeRefFullName = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                ObjSalesOrder.PONumber = subNode.InnerText;
                            }
                            // Only the TxnID of a LinkedTxn is kept, in a single string. When an
                            // order links to several transactions, the last LinkedTxn read
                            // replaces the earlier ones.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        ObjSalesOrder.LinkedTxn = SubSubNode.InnerText;
                                    }
                                }
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                ObjSalesOrder.FOB = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                ObjSalesOrder.Memo = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                ObjSalesOrder.SubTotal = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                ObjSalesOrder.SalesTaxPercentage = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                ObjSalesOrder.SalesTaxTotal = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                ObjSalesOrder.TotalAmount = subNode.InnerText;
                            }
                            // Header-level closed, invoiced, print and email flags are kept as
                            // text. The line-level IsManuallyClosed below uses the same tag name
                            // but goes to a per-line array.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                ObjSalesOrder.IsManuallyClosed = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                ObjSalesOrder.IsFullyInvoiced = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                ObjSalesOrder.IsToBePrinted = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                ObjSalesOrder.IsToBeEmailed = subNode.InnerText;
                            }
                            if (subNode.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                ObjSalesOrder.Other = subNode.InnerText;
                            }
                            // Each SalesOrderLineRet fills slot i of every per-line array and then
                            // advances i, so lines keep their document order and a field missing
                            // from a line leaves that line's slot null.
                            if (subNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed, so a 40-character ID loses its
                                        // last 4 characters. Shorter IDs are stored untouched and
                                        // are not trimmed.
                                        if (SubSubNode.InnerText.Length > 36)
                                            ObjSalesOrder.TxnLineID[i] = SubSubNode.InnerText.Remove(36, SubSubNode.InnerText.Length - 36).Trim();
                                        else
                                            ObjSalesOrder.TxnLineID[i] = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item full names are cut the same way at 159
                                                // characters. A 200-character name keeps characters
                                                // 0 to 158, and then trailing spaces are trimmed.
                                                if (node1.InnerText.Length > 159)
                                                    ObjSalesOrder.ItemFullName[i] = node1.InnerText.Remove(159, node1.InnerText.Length - 159).Trim();
                                                else
                                                    ObjSalesOrder.ItemFullName[i] = node1.InnerText;
                                            }
                                        }
                                    }
                                    // The line description is stored in full, without the length
                                    // cap applied to IDs and item names.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        ObjSalesOrder.Desc[i] = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // A quantity that cannot be parsed leaves the slot null
                                        // rather than stopping the import. Parsing follows the
                                        // invariant culture's decimal separator.
                                        try { ObjSalesOrder.Quantity[i] = Convert.ToDecimal(SubSubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        ObjSalesOrder.UOM[i] = SubSubNode.InnerText;
                                    }
                                    // OverrideUOMSetRef contributes only its FullName;
                                    // UnitOfMeasure above is read directly from the text element.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                ObjSalesOrder.OverrideUOMFullName[i] = node1.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount follow the same rule as Quantity: "12.50"
                                    // parses to 12.50 whatever the machine's regional settings,
                                    // and a failed parse leaves the slot null.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try { ObjSalesOrder.Rate[i] = Convert.ToDecimal(SubSubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try { ObjSalesOrder.Amount[i] = Convert.ToDecimal(SubSubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    // The inventory site, sales tax code and class refs each store
                                    // only their FullName child for the line at i.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                ObjSalesOrder.InventorySiteRefFullName[i] = node1.InnerText;
                                            }
                                        }
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // The service date is parsed with the current culture
                                            // and rewritten in a layout chosen by the region read
                                            // at the start. "United States" puts the month first
                                            // and any other region puts the day first, so month 3,
                                            // day 5 prints as 03/05/yyyy in one case and
                                            // 05/03/yyyy in the other. Text that fails to parse is
                                            // stored as is.
                                            DateTime serviceDate = Convert.ToDateTime(SubSubNode.InnerText);
                                            if (strSetting == "United States")
                                                ObjSalesOrder.ServiceDate[i] = serviceDate.ToString("MM/dd/yyyy");
                                            else
                                                ObjSalesOrder.ServiceDate[i] = serviceDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            ObjSalesOrder.ServiceDate[i] = SubSubNode.InnerText;
                                        }
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                ObjSalesOrder.SalesTaxCodeFullName[i] = node1.InnerText;
                                            }
                                        }
                                    }
                                    // Other1, Other2 and Invoiced are stored per line as their raw
                                    // text.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        ObjSalesOrder.Other1[i] = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        ObjSalesOrder.Other2[i] = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        ObjSalesOrder.Invoiced[i] = SubSubNode.InnerText;
                                    }
                                    // Inside a line this tag fills LineIsManuallyClosed, which is
                                    // separate from the order-level IsManuallyClosed read earlier.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        ObjSalesOrder.LineIsManuallyClosed[i] = SubSubNode.InnerText;
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                ObjSalesOrder.LineClass[i] = node1.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i advances even when a line had none of the recognized fields,
                                // so the slot count matches the number of SalesOrderLineRet
                                // elements seen.
                                i = i + 1;
                            }

                            if (subNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // j carries on across the groups of the order. Nested lines from
                                // each group are therefore written after those of the earlier
                                // groups in the GroupLine arrays.
                                foreach (XmlNode SubSubNode in subNode.ChildNodes)
                                {
                                    // The group-level TxnLineID is shortened to 36 characters in
                                    // the same way as plain lines and stored at group slot n.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (SubSubNode.InnerText.Length > 36)
                                            ObjSalesOrder.GroupTxnLineID[n] = SubSubNode.InnerText.Remove(36, SubSubNode.InnerText.Length - 36).Trim();
                                        else
                                            ObjSalesOrder.GroupTxnLineID[n] = SubSubNode.InnerText;
                                    }
                                    // The group's item name comes from ItemGroupRef rather than
                                    // ItemRef, and unlike plain item names it is not cut to 159
                                    // characters.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                ObjSalesOrder.ItemGroupFullName[n] = node1.InnerText;
                                            }
                                        }

                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        ObjSalesOrder.GroupDesc[n] = SubSubNode.InnerText;
                                    }
                                    // The group quantity is parsed like line quantities and left
                                    // null when parsing fails.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try { ObjSalesOrder.GroupQuantity[n] = Convert.ToDecimal(SubSubNode.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                        catch { }
                                    }
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        ObjSalesOrder.IsPrintItemsInGroup[n] = SubSubNode.InnerText;
                                    }
                                    // A SalesOrderLineRet nested in a group fills slot j of the
                                    // GroupLine arrays. Its field names mirror plain lines, but
                                    // only the nested TxnLineID is truncated, and it has no site,
                                    // invoiced, closed or class fields.
                                    if (SubSubNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode node1 in SubSubNode.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (node1.InnerText.Length > 36)
                                                    ObjSalesOrder.GroupLineTxnLineID[j] = node1.InnerText.Remove(36, node1.InnerText.Length - 36).Trim();
                                                else
                                                    ObjSalesOrder.GroupLineTxnLineID[j] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        ObjSalesOrder.GroupLineItemFullName[j] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                ObjSalesOrder.GroupLineDesc[j] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try { ObjSalesOrder.GroupLineQuantity[j] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                ObjSalesOrder.GroupLineUOM[j] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        ObjSalesOrder.GroupLineOverrideUOM[j] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested rate and amount use invariant-culture
                                            // parsing, with a null slot on failure, as plain lines
                                            // do.
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try { ObjSalesOrder.GroupLineRate[j] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try { ObjSalesOrder.GroupLineAmount[j] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Uses the same region-based layout as plain service
                                                    // dates: month first only when the region is "United
                                                    // States", and raw text when parsing fails.
                                                    DateTime serviceDate = Convert.ToDateTime(node1.InnerText);
                                                    if (strSetting == "United States")
                                                        ObjSalesOrder.GroupLineServiceDate[j] = serviceDate.ToString("MM/dd/yyyy");
                                                    else
                                                        ObjSalesOrder.GroupLineServiceDate[j] = serviceDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    ObjSalesOrder.GroupLineServiceDate[j] = node1.InnerText;
                                                }
                                            }
                                            // The nested sales tax code, Other1 and Other2 mirror
                                            // the plain-line fields but are written at index j.
                                            if (node1.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        ObjSalesOrder.GroupLineSalesTaxCodeFullName[j] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                ObjSalesOrder.GroupLineOther1[j] = node1.InnerText;
                                            }
                                            if (node1.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                ObjSalesOrder.GroupLineOther2[j] = node1.InnerText;
                                            }
                                        }
                                        // The nested line is tagged with the current group slot
                                        // before j advances. For example, a first group with 2
                                        // lines and a second with 1 fill j slots 0, 1 and 2,
                                        // tagged 0, 0 and 1.
                                        ObjSalesOrder.GroupLineGroupIndex[j] = n;
                                        j = j + 1;
                                    }
                                }
                                // n advances once per group, after all of that group's nested
                                // lines, so each group's slot matches the tag written on its
                                // lines.
                                n = n + 1;
                            }
                        }
                        // The order is appended only after all its children are read, so an
                        // exception while reading an order keeps it out of the collection.
                        this.Add(ObjSalesOrder);
                    }
                    else
                    {
                        // Returning null hands the caller no collection, yet the orders added
                        // before the cancellation stay in this instance.
                        return null;
                    }
                }
                // Clears the parsed document's nodes once every order has been copied. The data
                // now lives only in the SalesOrderList objects and in the raw XML text kept
                // earlier.
                outputXMLDoc.RemoveAll();
            }
            // The same instance is returned, holding any orders from earlier calls plus those just
            // added.
            return this;
        }
    }
}
