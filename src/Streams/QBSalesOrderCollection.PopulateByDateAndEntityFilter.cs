/*
 * Queries sales orders through QBCommonUtilities.GetListFromQuickBook for a date range and an
 * entity filter, then parses every SalesOrderRet element of the returned XML into a SalesOrderList
 * and appends it to this collection. Header values are kept as strings, mostly as raw element
 * text. Line data goes into parallel arrays that share an index: plain lines use one counter,
 * groups a second and the lines nested inside groups a third, and all three restart for each
 * order. The load runs under the background worker of the open TransactionImporter form, and its
 * CancellationPending flag is checked before each order so the caller can stop the parse between
 * orders.
 */
using BriveVel;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Streams
{
    //Collection of SalesOrderList objects
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {

        /// <summary>
        /// Fills this collection from one SalesOrderQueryRq response and returns the collection
        /// itself. QBFileName, FromDate, ToDate and entityFilter are passed unchanged to
        /// GetListFromQuickBook, and this method does no filtering of its own. New orders are
        /// appended after whatever the collection already holds, because nothing here clears it
        /// first. The method returns null instead when the background worker reports a pending
        /// cancellation. Orders added before that point stay in the collection.
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // Index of the next plain SalesOrderLineRet slot in the current order's per-line
            // arrays. It rises by one per plain line, so after an order with three plain lines it
            // ends at 3.
            int inventoryCount = 0;
            // Index of the next SalesOrderLineGroupRet in the current order. The group arrays use
            // it as their slot, and each nested line records it in GroupLineGroupIndex to point
            // back at the group that holds it.
            int inventoryGroupCount = 0;
            // Index of the next line inside the groups of the current order. It is reset for each
            // order as well.
            int groupLineCount = 0;
            // Starts as the empty string, which is the value the check below treats as "no data".
            // An empty response skips all parsing, and the method then returns the collection
            // unchanged.
            string XMLdata = string.Empty;
            SalesOrderList SalesOrderLst;

            // The request name selects the sales order query. The date range and filter are
            // forwarded as given, and the reply is the whole response as one XML string.
            XMLdata = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Taken once per call from the machine's current region. Only the ServiceDate
            // formatting of plain and nested lines reads it, to choose between month-first and
            // day-first output.
            string territoryName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // Looks up the open form by the name "TransactionImporter". If that form is not open,
            // OpenForms returns null and reading its worker on the next line throws, so callers
            // need the form open before they call this method.
            TransactionImporter.TransactionImporter TransForm =
                (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Used only to read CancellationPending. This method never reports progress through
            // the worker and never sets the flag itself.
            BackgroundWorker bw = TransForm.backgroundWorkerQBItemLoader;
            XmlDocument doc = new XmlDocument();

            // An empty response skips parsing, and the method then returns the collection without
            // change.
            if (XMLdata != string.Empty)
            {
                // LoadXml throws on malformed XML. Nothing here catches that, so the exception
                // goes to the caller before any order is added.
                doc.LoadXml(XMLdata);
                // The raw response is kept on the collection as well as being parsed, so the same
                // text stays available after this call.
                XmlFileData = XMLdata;
                // GetElementsByTagName finds SalesOrderRet elements at any depth, in document
                // order. The enum member's name serves as the element name, so the enum names must
                // match the qbXML tags exactly, including case.
                XmlNodeList nodesSalesOrderList = doc.GetElementsByTagName(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesOrderRet));

                foreach (XmlNode node in nodesSalesOrderList)
                {
                    // Cancellation is checked once per order, before any of that order is built,
                    // so an order is never left half filled. On cancel the method returns null
                    // right away and skips doc.RemoveAll.
                    if (!bw.CancellationPending)
                    {
                        // Each order gets a fresh object, so values from the previous order cannot
                        // leak into it. A field whose element is absent stays at its default.
                        SalesOrderLst = new SalesOrderList();
                        // All three counters restart at zero for each order, because every order
                        // has its own arrays and its slots start at index 0.
                        inventoryCount = 0;
                        inventoryGroupCount = 0;
                        groupLineCount = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Every per-line array gets one slot per child element of the order, which
                        // is always at least the number of plain SalesOrderLineRet children, so
                        // inventoryCount cannot run past the end. With 12 children and 3 plain
                        // lines, slots 0 to 2 are filled and slots 3 to 11 stay null.
                        SalesOrderLst.TxnLineID = new String[node.ChildNodes.Count];
                        SalesOrderLst.ItemFullName = new String[node.ChildNodes.Count];
                        SalesOrderLst.Desc = new String[node.ChildNodes.Count];
                        SalesOrderLst.Quantity = new Decimal?[node.ChildNodes.Count];
                        SalesOrderLst.UOM = new String[node.ChildNodes.Count];
                        SalesOrderLst.OverrideUOMFullName = new String[node.ChildNodes.Count];
                        SalesOrderLst.Rate = new Decimal?[node.ChildNodes.Count];
                        SalesOrderLst.Amount = new Decimal?[node.ChildNodes.Count];
                        SalesOrderLst.InventorySiteRefFullName = new String[node.ChildNodes.Count];
                        SalesOrderLst.ServiceDate = new String[node.ChildNodes.Count];
                        SalesOrderLst.SalesTaxCodeFullName = new String[node.ChildNodes.Count];
                        SalesOrderLst.Other1 = new String[node.ChildNodes.Count];
                        SalesOrderLst.Other2 = new String[node.ChildNodes.Count];
                        SalesOrderLst.Invoiced = new String[node.ChildNodes.Count];
                        SalesOrderLst.LineIsManuallyClosed = new String[node.ChildNodes.Count];
                        SalesOrderLst.LineClass = new string[node.ChildNodes.Count];
                        // The group arrays share groupLineSize with the nested-line arrays. The
                        // group count never exceeds the child count and the nested-line count
                        // never exceeds the XPath count, so both counters fit. Example: 4
                        // children, one of them a group holding 7 lines, gives a size of 7.
                        SalesOrderLst.GroupTxnLineID = new String[groupLineSize];
                        SalesOrderLst.ItemGroupFullName = new String[groupLineSize];
                        SalesOrderLst.GroupDesc = new String[groupLineSize];
                        SalesOrderLst.GroupQuantity = new Decimal?[groupLineSize];
                        SalesOrderLst.IsPrintItemsInGroup = new String[groupLineSize];
                        SalesOrderLst.GroupLineTxnLineID = new String[groupLineSize];
                        SalesOrderLst.GroupLineItemFullName = new String[groupLineSize];
                        SalesOrderLst.GroupLineDesc = new String[groupLineSize];
                        SalesOrderLst.GroupLineQuantity = new Decimal?[groupLineSize];
                        SalesOrderLst.GroupLineUOM = new String[groupLineSize];
                        SalesOrderLst.GroupLineOverrideUOM = new string[groupLineSize];
                        SalesOrderLst.GroupLineRate = new Decimal?[groupLineSize];
                        SalesOrderLst.GroupLineAmount = new Decimal?[groupLineSize];
                        SalesOrderLst.GroupLineServiceDate = new String[groupLineSize];
                        SalesOrderLst.GroupLineSalesTaxCodeFullName = new String[groupLineSize];
                        SalesOrderLst.GroupLineOther1 = new String[groupLineSize];
                        SalesOrderLst.GroupLineOther2 = new String[groupLineSize];
                        // One entry per nested line, holding the index of the group that line sits
                        // in. Slots with no nested line stay null.
                        SalesOrderLst.GroupLineGroupIndex = new int?[groupLineSize];


                        // Each child element is tested against every known tag in turn rather than
                        // with else-if, so a tag matches at most one block. An unknown tag is
                        // skipped silently. A tag that repeats overwrites the earlier value, so
                        // the last one wins.
                        foreach (XmlNode node1 in node.ChildNodes)
                        {

                            // Stored as raw text, with no trimming or length limit.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.RefNumber)))
                            {
                                SalesOrderLst.RefNumber = node1.InnerText;
                            }

                            // The customer reference gives both ListID and FullName. If either
                            // child is missing, that field keeps its default.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.CustomerRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ListID)))
                                    {
                                        SalesOrderLst.CustomerListID = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.CustomerFullName = node2.InnerText;
                                    }
                                }
                            }

                            // Reference elements such as TemplateRef, TermsRef and CurrencyRef are
                            // read the same way: only the FullName child is kept, and any ListID
                            // inside them is ignored.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TemplateRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.TemplateRefFullName = node2.InnerText;
                                    }
                                }
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TermsRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.TermsRefFullName = node2.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.CurrencyRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.CurrencyRefFullName = node2.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ShipDate)))
                            {
                                try
                                {
                                    DateTime dt = System.Convert.ToDateTime(node1.InnerText);
                                    SalesOrderLst.ShipDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    SalesOrderLst.ShipDate = node1.InnerText;
                                }
                                SalesOrderLst.ShipDate = node1.InnerText;
                            }

                            // DueDate, unlike TxnDate below, is stored exactly as received,
                            // without any attempt to parse or reformat it.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.DueDate)))
                            {
                                SalesOrderLst.DueDate = node1.InnerText;
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnID)))
                            {
                                SalesOrderLst.TxnID = node1.InnerText;
                            }
                            // ExchangeRate and the home-currency total are kept as strings with no
                            // numeric parsing, so an empty or non-numeric value passes through
                            // unchanged.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ExchangeRate)))
                            {
                                SalesOrderLst.ExchangeRate = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TotalAmountInHomeCurrency)))
                            {
                                SalesOrderLst.TotalAmountInHomeCurrency = node1.InnerText;
                            }
                            // Convert.ToDateTime parses with the current culture. When it
                            // succeeds, the date is rewritten in year-month-day order. When it
                            // fails, the raw text is kept, so TxnDate always holds some value once
                            // the element is present.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnDate)))
                            {
                                try
                                {
                                    DateTime dt = System.Convert.ToDateTime(node1.InnerText);
                                    SalesOrderLst.TxnDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    SalesOrderLst.TxnDate = node1.InnerText;
                                }


                            }
                            // The billing address is spread over flat fields. Only the eight child
                            // tags tested below are read, and Note is read for the billing address
                            // only.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.BillAddress)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr1)))
                                    {
                                        SalesOrderLst.Addr1 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr2)))
                                    {
                                        SalesOrderLst.Addr2 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr3)))
                                    {
                                        SalesOrderLst.Addr3 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.City)))
                                    {
                                        SalesOrderLst.City = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.State)))
                                    {
                                        SalesOrderLst.State = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.PostalCode)))
                                    {
                                        SalesOrderLst.PostalCode = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Country)))
                                    {
                                        SalesOrderLst.Country = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Note)))
                                    {
                                        SalesOrderLst.Note = node2.InnerText;
                                    }

                                }
                            }
                            // The shipping address uses the same child tags as the billing one but
                            // fills the ShipTo and Ship fields, so the two addresses never
                            // overwrite each other.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ShipAddress)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr1)))
                                    {
                                        SalesOrderLst.ShipToAdd1 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr2)))
                                    {
                                        SalesOrderLst.ShipToAdd2 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Addr3)))
                                    {
                                        SalesOrderLst.ShipToAdd3 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.City)))
                                    {
                                        SalesOrderLst.ShipCity = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.State)))
                                    {
                                        SalesOrderLst.ShipState = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.PostalCode)))
                                    {
                                        SalesOrderLst.ShipPostalCode = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Country)))
                                    {
                                        SalesOrderLst.ShipCountry = node2.InnerText;
                                    }

                                }
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ShipMethodRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.ShipMethodFullName = node2.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.CustomerMsgRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.CustomerMsgRefFullName = node2.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.CustomerSalesTaxCodeRef)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                    {
                                        SalesOrderLst.CustomerSalesTaxCodeRefFullName = node2.InnerText;
                                    }
                                }
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.PONumber)))
                            {
                                SalesOrderLst.PONumber = node1.InnerText;
                            }
                            // Only the TxnID of a LinkedTxn is kept. When an order has several
                            // LinkedTxn elements, each one overwrites the last, and only the final
                            // one remains.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.LinkedTxn)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnID)))
                                    {
                                        SalesOrderLst.LinkedTxn = node2.InnerText;
                                    }
                                }
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FOB)))
                            {
                                SalesOrderLst.FOB = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Memo)))
                            {
                                SalesOrderLst.Memo = node1.InnerText;
                            }
                            // Subtotal, the tax percentage and the totals are copied as text for
                            // the caller to read. None of them is recomputed from the lines.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Subtotal)))
                            {
                                SalesOrderLst.SubTotal = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesTaxPercentage)))
                            {
                                SalesOrderLst.SalesTaxPercentage = node1.InnerText;
                            }


                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesTaxTotal)))
                            {
                                SalesOrderLst.SalesTaxTotal = node1.InnerText;
                            }

                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TotalAmount)))
                            {
                                SalesOrderLst.TotalAmount = node1.InnerText;
                            }

                            // Order-level flags are stored as received (the qbXML boolean text).
                            // The line-level IsManuallyClosed below goes into a separate per-line
                            // array.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsManuallyClosed)))
                            {
                                SalesOrderLst.IsManuallyClosed = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsFullyInvoiced)))
                            {
                                SalesOrderLst.IsFullyInvoiced = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsToBePrinted)))
                            {
                                SalesOrderLst.IsToBePrinted = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsToBeEmailed)))
                            {
                                SalesOrderLst.IsToBeEmailed = node1.InnerText;
                            }
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Other)))
                            {
                                SalesOrderLst.Other = node1.InnerText;
                            }
                            // A plain line fills slot inventoryCount across every per-line array.
                            // Tags missing from a line leave that slot null, so the arrays stay
                            // aligned by line position.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesOrderLineRet)))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnLineID)))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36,
                                        // and only that cut value is trimmed. A 40-character ID
                                        // loses its last 4 characters, while IDs of 36 or fewer
                                        // are stored untouched.
                                        if (node2.InnerText.Length > 36)
                                            SalesOrderLst.TxnLineID[inventoryCount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        else
                                            SalesOrderLst.TxnLineID[inventoryCount] = node2.InnerText;
                                    }

                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ItemRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                // Item names are limited to 159 characters the same
                                                // way. A name of 170 characters keeps its first 159,
                                                // trimmed, and shorter names pass through as they
                                                // are.
                                                if (node3.InnerText.Length > 159)
                                                    SalesOrderLst.ItemFullName[inventoryCount] = node3.InnerText.Remove(159, node3.InnerText.Length - 159).Trim();
                                                else
                                                    SalesOrderLst.ItemFullName[inventoryCount] = node3.InnerText;
                                            }
                                        }
                                    }

                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Desc)))
                                    {
                                        SalesOrderLst.Desc[inventoryCount] = node2.InnerText;
                                    }
                                    // Parsing uses the invariant culture, so the decimal point is
                                    // always '.' whatever the machine locale. Empty or invalid
                                    // text throws, the catch swallows it, and the slot stays null
                                    // instead of becoming zero.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Quantity)))
                                    {
                                        try
                                        {
                                            SalesOrderLst.Quantity[inventoryCount] = System.Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            //Some times quantity will come blank
                                        }
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.UnitOfMeasure)))
                                    {
                                        SalesOrderLst.UOM[inventoryCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.OverrideUOMSetRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                SalesOrderLst.OverrideUOMFullName[inventoryCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    // Rate follows the same rule as Quantity: invariant culture,
                                    // and null on failure.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Rate)))
                                    {
                                        try
                                        {
                                            SalesOrderLst.Rate[inventoryCount] = System.Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            //Some times Rate will come blank
                                        }
                                    }

                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Amount)))
                                    {
                                        try
                                        {
                                            SalesOrderLst.Amount[inventoryCount] = System.Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            //Some times Amount will come blank
                                        }
                                    }

                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.InventorySiteRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                SalesOrderLst.InventorySiteRefFullName[inventoryCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    // The text is parsed with the current culture and then written
                                    // month-first when the region's English name is exactly
                                    // "United States", and day-first otherwise. Text that cannot
                                    // be parsed is stored raw.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ServiceDate)))
                                    {
                                        try
                                        {
                                            DateTime dt = System.Convert.ToDateTime(node2.InnerText);
                                            if (territoryName == "United States")
                                            {
                                                SalesOrderLst.ServiceDate[inventoryCount] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                SalesOrderLst.ServiceDate[inventoryCount] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            SalesOrderLst.ServiceDate[inventoryCount] = node2.InnerText;
                                        }
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesTaxCodeRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                SalesOrderLst.SalesTaxCodeFullName[inventoryCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Other1)))
                                    {
                                        SalesOrderLst.Other1[inventoryCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Other2)))
                                    {
                                        SalesOrderLst.Other2[inventoryCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Invoiced)))
                                    {
                                        SalesOrderLst.Invoiced[inventoryCount] = node2.InnerText;
                                    }
                                    // This per-line flag uses the same tag as the order-level
                                    // IsManuallyClosed. The two never mix, because this test runs
                                    // only on the children of a line element.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsManuallyClosed)))
                                    {
                                        SalesOrderLst.LineIsManuallyClosed[inventoryCount] = node2.InnerText;
                                    }
                                    // Handle the "Class" from Sales Order.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ClassRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                SalesOrderLst.LineClass[inventoryCount] = node3.InnerText;
                                            }
                                        }
                                    }


                                }
                                // The counter advances once per plain line element, even when that
                                // line had none of the known tags, so each line keeps its own
                                // slot.
                                inventoryCount++;
                            }

                            // A group element fills the group arrays at inventoryGroupCount. Its
                            // nested SalesOrderLineRet children fill the GroupLine arrays at
                            // groupLineCount, which carries on across all the groups of the order.
                            if (node1.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesOrderLineGroupRet)))
                            {
                                // Group line slots carry on across the groups of the order.
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnLineID)))
                                    {
                                        // Group IDs use the same 36-character cut as plain line
                                        // IDs. Only a value that gets cut is also trimmed.
                                        if (node2.InnerText.Length > 36)
                                            SalesOrderLst.GroupTxnLineID[inventoryGroupCount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        else
                                            SalesOrderLst.GroupTxnLineID[inventoryGroupCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ItemGroupRef)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                            {
                                                SalesOrderLst.ItemGroupFullName[inventoryGroupCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Desc)))
                                    {
                                        SalesOrderLst.GroupDesc[inventoryGroupCount] = node2.InnerText;
                                    }
                                    // Group quantity is parsed with the invariant culture. An
                                    // empty value leaves the slot null.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Quantity)))
                                    {
                                        try
                                        {
                                            SalesOrderLst.GroupQuantity[inventoryGroupCount] = System.Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            //Some times quantity will come blank
                                        }
                                    }
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.IsPrintItemsInGroup)))
                                    {
                                        SalesOrderLst.IsPrintItemsInGroup[inventoryGroupCount] = node2.InnerText;
                                    }
                                    // Each nested line uses the next GroupLine slot. Its fields
                                    // are read with the same rules as plain lines, and afterwards
                                    // the line is tagged with its group index.
                                    if (node2.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesOrderLineRet)))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            // Nested IDs longer than 36 characters are cut and
                                            // trimmed like plain line IDs.
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.TxnLineID)))
                                            {
                                                if (node3.InnerText.Length > 36)
                                                    SalesOrderLst.GroupLineTxnLineID[groupLineCount] = node3.InnerText.Remove(36, node3.InnerText.Length - 36).Trim();
                                                else
                                                    SalesOrderLst.GroupLineTxnLineID[groupLineCount] = node3.InnerText;
                                            }

                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ItemRef)))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                                    {
                                                        SalesOrderLst.GroupLineItemFullName[groupLineCount] = node4.InnerText;
                                                    }
                                                }
                                            }

                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Desc)))
                                            {
                                                SalesOrderLst.GroupLineDesc[groupLineCount] = node3.InnerText;
                                            }
                                            // Quantity, rate and amount of nested lines follow the
                                            // plain-line rule: invariant culture, and null when
                                            // parsing fails.
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Quantity)))
                                            {
                                                try
                                                {
                                                    SalesOrderLst.GroupLineQuantity[groupLineCount] = System.Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    //Some times Quantity will come blank
                                                }
                                            }
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.UnitOfMeasure)))
                                            {
                                                SalesOrderLst.GroupLineUOM[groupLineCount] = node3.InnerText;
                                            }
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.OverrideUOMSetRef)))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                                    {
                                                        SalesOrderLst.GroupLineOverrideUOM[groupLineCount] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Rate)))
                                            {
                                                try
                                                {
                                                    SalesOrderLst.GroupLineRate[groupLineCount] = System.Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    //Some times Rate will come blank
                                                }
                                            }

                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Amount)))
                                            {
                                                try
                                                {
                                                    SalesOrderLst.GroupLineAmount[groupLineCount] = System.Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    //Some times Amount will come blank
                                                }
                                            }

                                            // Uses the same region test as plain lines,
                                            // month-first only for "United States". A value that
                                            // cannot be parsed is stored raw.
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.ServiceDate)))
                                            {
                                                try
                                                {
                                                    DateTime dt = System.Convert.ToDateTime(node3.InnerText);
                                                    if (territoryName == "United States")
                                                    {
                                                        SalesOrderLst.GroupLineServiceDate[groupLineCount] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        SalesOrderLst.GroupLineServiceDate[groupLineCount] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    SalesOrderLst.GroupLineServiceDate[groupLineCount] = node3.InnerText;
                                                }
                                            }

                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.SalesTaxCodeRef)))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.FullName)))
                                                    {
                                                        SalesOrderLst.GroupLineSalesTaxCodeFullName[groupLineCount] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            // These write into the GroupLine Other1 and Other2
                                            // arrays, not those of plain lines, indexed by the
                                            // group line position.
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Other1)))
                                            {
                                                SalesOrderLst.GroupLineOther1[groupLineCount] = node3.InnerText;
                                            }
                                            if (node3.Name.Equals(System.Enum.GetName(typeof(QBXmlSalesOrderList), QBXmlSalesOrderList.Other2)))
                                            {
                                                SalesOrderLst.GroupLineOther2[groupLineCount] = node3.InnerText;
                                            }

                                        }
                                        // Links the nested line to its group. For a first group
                                        // with 2 lines and a second with 3, slots 0 to 4 hold 0,
                                        // 0, 1, 1, 1.
                                        SalesOrderLst.GroupLineGroupIndex[groupLineCount] = inventoryGroupCount;
                                        // Advanced only after a nested line element, so tags that
                                        // sit directly under the group never take a GroupLine
                                        // slot.
                                        groupLineCount++;
                                    }
                                }
                                // Advanced after the whole group is read, so every nested line
                                // above was tagged with this group's index before it moves on.
                                inventoryGroupCount++;
                            }
                        }
                        // The order is appended only after all its children are parsed, so the
                        // collection never holds a half-built order from this loop.
                        Add(SalesOrderLst);
                    }
                    else
                        return null;
                }
                // Clears the parsed tree once every order has been read. The raw text is still
                // kept in XmlFileData.
                doc.RemoveAll();
            }
            // Returns the same instance that was filled. On an empty response the collection is
            // returned as it was.
            return this;
        }
    }
}
