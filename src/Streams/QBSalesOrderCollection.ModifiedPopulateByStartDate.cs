/*
 * Sends a SalesOrderQueryRq request with a file name and a date range through a helper, parses the
 * returned XML, and turns each SalesOrderRet element into a SalesOrderList that is appended to
 * this collection. Header elements become scalar properties. Each direct SalesOrderLineRet child
 * fills slot i of the line arrays, and each SalesOrderLineGroupRet fills slot j of the group
 * arrays. Lines nested in a group fill slot k of the GroupLine arrays, and GroupLineGroupIndex
 * maps each of them back to its group's j. Before each order it checks the importer form's
 * background worker and returns null if cancellation is pending.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using BriveVel;
using System.Windows.Forms;


namespace Streams
{
    public partial class QBSalesOrderCollection : System.Collections.ObjectModel.Collection<SalesOrderList>
    {
        /// <summary>
        /// Builds its result in place: each parsed order is added to this collection, and the same
        /// instance is returned. A caller holding the collection therefore sees the orders even
        /// without the return value. Nothing here clears the collection first, so new orders are
        /// appended after whatever it already holds. FromDate is a DateTime and ToDate a string,
        /// and both go to the helper unchanged. A null result means the worker asked to cancel part
        /// way through.
        /// </summary>
        public Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // i is the slot for the next plain line of the current order. It rises once per direct
            // SalesOrderLineRet child, so the second plain line of an order lands in slot 1 of
            // every line array.
            int i = 0;
            string XMLFILE = string.Empty;
            // The helper gets the request name, the file name and both dates, and hands back the
            // response as a string. When that string is empty, parsing is skipped and the
            // collection comes back unchanged.
            XMLFILE = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate);
            // Item is given a fresh object for every order, so no property or array carries over
            // from one order to the next.
            SalesOrderList Item;
            // j indexes the group arrays and advances once per SalesOrderLineGroupRet. It is
            // reset for each order along with i.
            int j = 0;

            // The importer form must be open under the key TransactionImporter. If it is missing,
            // OpenForms yields null, the cast keeps the null, and reading its worker on the next
            // line throws a NullReferenceException.
            TransactionImporter.TransactionImporter TI = ((TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]);
            // Only CancellationPending is read from this worker. It is never reported to or
            // otherwise changed here.
            System.ComponentModel.BackgroundWorker worker = TI.backgroundWorkerQBItemLoader;


            XmlDocument xmldocument = new XmlDocument();

            // RegionInfo.CurrentRegion follows the machine's regional settings. The same response
            // can therefore produce different service date strings on machines set to different
            // regions.
            string Country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;


            if (XMLFILE != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text, and nothing in this method
                // catches it. A bad response ends the call with that exception before any order
                // from it is added.
                xmldocument.LoadXml(XMLFILE);
                // The raw response text is kept in XmlFileData on this object. It is stored before
                // the orders are walked, so it holds the text of the latest non-empty response
                // even if the call is later cancelled.
                XmlFileData = XMLFILE;
                // GetElementsByTagName matches SalesOrderRet elements at any depth and returns
                // them in document order. Orders are therefore added in the order they appear in
                // the response.
                XmlNodeList nodes = xmldocument.GetElementsByTagName(BriveVel.QBXmlSalesOrderList.SalesOrderRet.ToString());
                foreach (XmlNode childrenNode in nodes)
                {
                    // Cancellation is tested once per order, before that order is parsed. An order
                    // whose parsing has started is always finished and added before the next
                    // check.
                    if (!worker.CancellationPending)
                    {
                        Item = new SalesOrderList();
                        // Both counters restart at zero for every order, because each order gets
                        // its own set of arrays below.
                        i = 0;
                        j = 0;
                        // k is declared inside the loop, so nested-line slots also restart at zero
                        // for each order.
                        int k = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(childrenNode.ChildNodes.Count, childrenNode.SelectNodes(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Plain-line arrays are sized by the order's direct child count, which
                        // includes header elements such as RefNumber, so they are usually longer
                        // than the number of lines. Trailing slots stay null. Example: an order
                        // with 20 children, 3 of them SalesOrderLineRet, gets arrays of length 20
                        // with only slots 0 to 2 filled.
                        Item.TxnLineID = new string[childrenNode.ChildNodes.Count];
                        Item.ItemFullName = new string[childrenNode.ChildNodes.Count];
                        Item.Desc = new string[childrenNode.ChildNodes.Count];
                        Item.Quantity = new decimal?[childrenNode.ChildNodes.Count];
                        Item.UOM = new string[childrenNode.ChildNodes.Count];
                        Item.OverrideUOMFullName = new string[childrenNode.ChildNodes.Count];
                        Item.Rate = new decimal?[childrenNode.ChildNodes.Count];
                        Item.Amount = new decimal?[childrenNode.ChildNodes.Count];
                        Item.InventorySiteRefFullName = new string[childrenNode.ChildNodes.Count];
                        Item.ServiceDate = new string[childrenNode.ChildNodes.Count];
                        Item.SalesTaxCodeFullName = new string[childrenNode.ChildNodes.Count];
                        Item.Other1 = new string[childrenNode.ChildNodes.Count];
                        Item.Other2 = new string[childrenNode.ChildNodes.Count];
                        Item.Invoiced = new string[childrenNode.ChildNodes.Count];
                        Item.LineIsManuallyClosed = new string[childrenNode.ChildNodes.Count];
                        Item.LineClass = new string[childrenNode.ChildNodes.Count];
                        // GroupTxnLineID through IsPrintItemsInGroup are indexed by j, one slot
                        // per SalesOrderLineGroupRet. The GroupLine arrays from GroupLineTxnLineID
                        // on are indexed by k, one slot per nested line.
                        Item.GroupTxnLineID = new string[groupLineSize];
                        Item.ItemGroupFullName = new string[groupLineSize];
                        Item.GroupDesc = new string[groupLineSize];
                        Item.GroupQuantity = new decimal?[groupLineSize];
                        Item.IsPrintItemsInGroup = new string[groupLineSize];
                        Item.GroupLineTxnLineID = new string[groupLineSize];
                        Item.GroupLineItemFullName = new string[groupLineSize];
                        Item.GroupLineDesc = new string[groupLineSize];
                        Item.GroupLineQuantity = new decimal?[groupLineSize];
                        Item.GroupLineUOM = new string[groupLineSize];
                        Item.GroupLineOverrideUOM = new string[groupLineSize];
                        Item.GroupLineRate = new decimal?[groupLineSize];
                        Item.GroupLineAmount = new decimal?[groupLineSize];
                        Item.GroupLineServiceDate = new string[groupLineSize];
                        Item.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        // Nested lines keep Other1 and Other2 in GroupLine arrays of their own,
                        // at the group-line size, apart from the plain lines' arrays.
                        Item.GroupLineOther1 = new string[groupLineSize];
                        Item.GroupLineOther2 = new string[groupLineSize];
                        // For each nested-line slot k, this array stores the j of the group the
                        // line came from. It is int?, so unused slots stay null rather than
                        // appearing to point at group 0.
                        Item.GroupLineGroupIndex = new int?[groupLineSize];

                        // Each child is tested against the element names below with separate if
                        // statements rather than else-if. A header element that appears more than
                        // once overwrites the earlier value, so the last one in the order wins.
                        foreach (XmlNode salesOrderNode in childrenNode.ChildNodes)
                        {
                            // String.Equals here is ordinal and case-sensitive, so element names
                            // in the response must match the enum names exactly or the element is
                            // silently ignored.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                Item.RefNumber = salesOrderNode.InnerText;
                            }

                            // Only the ListID and FullName children of CustomerRef are read. Any
                            // other child of the reference is skipped.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        Item.CustomerListID = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        Item.CustomerFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            // TemplateRef, TermsRef and CurrencyRef each contribute just their
                            // FullName child. Their ListID is not stored anywhere.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {

                                        Item.TemplateRefFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {

                                        Item.TermsRefFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        Item.CurrencyRefFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime OrderDate = Convert.ToDateTime(salesOrderNode.InnerText);
                                    Item.ShipDate = OrderDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    Item.ShipDate = salesOrderNode.InnerText;
                                }
                                Item.ShipDate = salesOrderNode.InnerText;
                            }
                            // DueDate is stored as the raw text, without the parse-and-reformat
                            // step that TxnDate goes through below.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                Item.DueDate = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                Item.TxnID = salesOrderNode.InnerText;
                            }
                            // ExchangeRate and the total fields further down are copied as strings
                            // with no decimal parsing, so they keep whatever number format the
                            // response used.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                Item.ExchangeRate = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                Item.TotalAmountInHomeCurrency = salesOrderNode.InnerText;
                            }

                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. On
                                    // success the date is rewritten as yyyy-MM-dd. When it throws,
                                    // the original text is stored as it came, so TxnDate may hold
                                    // either form.
                                    DateTime OrderDate = Convert.ToDateTime(salesOrderNode.InnerText);
                                    Item.TxnDate = OrderDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    Item.TxnDate = salesOrderNode.InnerText;
                                }
                            }
                            // BillAddress fills Addr1 to Addr3, City, State, PostalCode, Country
                            // and Note. Any other child of the address is ignored.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        Item.Addr1 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        Item.Addr2 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        Item.Addr3 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        Item.City = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        Item.State = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        Item.PostalCode = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        Item.Country = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        Item.Note = nodes3.InnerText;
                                    }
                                }
                            }
                            // ShipAddress reads the same child names into the ShipTo properties
                            // but has no Note branch, so a Note inside the shipping address is
                            // dropped.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        Item.ShipToAdd1 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        Item.ShipToAdd2 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        Item.ShipToAdd3 = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        Item.ShipCity = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        Item.ShipState = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        Item.ShipPostalCode = nodes3.InnerText;
                                    }
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        Item.ShipCountry = nodes3.InnerText;
                                    }
                                }
                            }
                            // Of the ship method, customer message and customer tax code
                            // references, only the FullName child is kept.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        Item.ShipMethodFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        Item.CustomerMsgRefFullName = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        Item.CustomerSalesTaxCodeRefFullName = nodes3.InnerText;
                                    }
                                }
                            }

                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                Item.PONumber = salesOrderNode.InnerText;
                            }
                            // Only the TxnID of a linked transaction is stored. When an order has
                            // several LinkedTxn elements, each overwrites the previous one, so
                            // only the last TxnID remains.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode nodes3 in salesOrderNode.ChildNodes)
                                {
                                    if (nodes3.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        Item.LinkedTxn = nodes3.InnerText;
                                    }
                                }
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FOB.ToString()))
                            {
                                Item.FOB = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Memo.ToString()))
                            {
                                Item.Memo = salesOrderNode.InnerText;
                            }
                            // Subtotal, tax and total values are copied as text. The header flags
                            // that follow, such as IsFullyInvoiced, are also kept as their text
                            // and not converted to bool.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                Item.SubTotal = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                Item.SalesTaxPercentage = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                Item.SalesTaxTotal = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                Item.TotalAmount = salesOrderNode.InnerText;
                            }
                            // This order-level IsManuallyClosed goes to the scalar property. The
                            // element of the same name inside a line is read separately into
                            // LineIsManuallyClosed.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                Item.IsManuallyClosed = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                Item.IsFullyInvoiced = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                Item.IsToBePrinted = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                Item.IsToBeEmailed = salesOrderNode.InnerText;
                            }
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other.ToString()))
                            {
                                Item.Other = salesOrderNode.InnerText;
                            }

                            // Each direct SalesOrderLineRet child is one plain line, and all of
                            // its fields go to slot i. A line that lacks an element leaves that
                            // slot null, so arrays stay aligned by line even when fields are
                            // missing.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode childSalesOrderLineNode in salesOrderNode.ChildNodes)
                                {
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36. Remove(36, Length - 36) drops everything from
                                        // index 36 onward, and the result is then trimmed.
                                        // Example: a 40-character value keeps characters 0 to 35.
                                        // Values of 36 or fewer characters are stored untrimmed.
                                        if (childSalesOrderLineNode.InnerText.Length > 36)
                                        {
                                            Item.TxnLineID[i] = childSalesOrderLineNode.InnerText.Remove(36, childSalesOrderLineNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            Item.TxnLineID[i] = childSalesOrderLineNode.InnerText;
                                        }
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childItem in childSalesOrderLineNode.ChildNodes)
                                        {
                                            if (childItem.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // The item's FullName is capped the same way at 159
                                                // characters. A 170-character name keeps its first
                                                // 159, trimmed, while shorter names are stored
                                                // exactly as given.
                                                if (childItem.InnerText.Length > 159)
                                                {
                                                    Item.ItemFullName[i] = childItem.InnerText.Remove(159, childItem.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    Item.ItemFullName[i] = childItem.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        Item.Desc[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    // A quantity that fails to parse is swallowed by the empty
                                    // catch and the slot stays null. Callers therefore see null
                                    // both for a missing Quantity and for text such as abc.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Convert.ToDecimal uses the invariant culture, so the
                                            // decimal separator is a dot whatever the machine's
                                            // settings.
                                            Item.Quantity[i] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    // UnitOfMeasure text is stored directly, while
                                    // OverrideUOMSetRef below contributes only the FullName child
                                    // of that reference.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        Item.UOM[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode overrideuom in childSalesOrderLineNode.ChildNodes)
                                        {
                                            if (overrideuom.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                Item.OverrideUOMFullName[i] = overrideuom.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount are parsed exactly like Quantity: invariant
                                    // culture, an empty catch, and null left in the slot on
                                    // failure.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            Item.Rate[i] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            Item.Amount[i] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // InventorySiteRef and SalesTaxCodeRef each store only their
                                    // FullName child at slot i.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childInventorySite in childSalesOrderLineNode.ChildNodes)
                                        {
                                            if (childInventorySite.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                Item.InventorySiteRefFullName[i] = childInventorySite.InnerText;
                                            }
                                        }
                                    }
                                    // The service date is parsed with the current culture and
                                    // written back in a region-dependent order. If parsing throws,
                                    // the raw text is kept, so a slot can hold either a
                                    // reformatted or an original string.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime OrderDate = Convert.ToDateTime(childSalesOrderLineNode.InnerText);
                                            // Country holds the current region's English name,
                                            // read once at the top of the method. This
                                            // comparison decides between the two
                                            // formats.
                                            if (Country == "United States")
                                            {
                                                // The slash in these custom patterns is the current
                                                // culture's date separator. A machine whose culture
                                                // uses a different separator prints that separator
                                                // instead.
                                                Item.ServiceDate[i] = OrderDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                // Every region whose English name is not exactly
                                                // United States gets day-first order, including
                                                // other regions that write month first.
                                                Item.ServiceDate[i] = OrderDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            Item.ServiceDate[i] = childSalesOrderLineNode.InnerText;
                                        }
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childInventorySite in childSalesOrderLineNode.ChildNodes)
                                        {
                                            if (childInventorySite.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                Item.SalesTaxCodeFullName[i] = childInventorySite.InnerText;
                                            }
                                        }
                                    }
                                    // Plain-line Other1 and Other2 go to slot i of their own
                                    // arrays.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        Item.Other1[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        Item.Other2[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    // Invoiced and the line's IsManuallyClosed are kept as raw
                                    // text, not converted to bool.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        Item.Invoiced[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        Item.LineIsManuallyClosed[i] = childSalesOrderLineNode.InnerText;
                                    }
                                    // ClassRef contributes its FullName as the line's class at
                                    // slot i.
                                    if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode Class in childSalesOrderLineNode.ChildNodes)
                                        {
                                            if (Class.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {

                                                Item.LineClass[i] = Class.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i is incremented after every SalesOrderLineRet, even one with no
                                // recognised children. Slot numbers therefore follow the order of
                                // the lines in the response.
                                i++;
                            }


                            // Each SalesOrderLineGroupRet is one group. Its own fields go to slot
                            // j, and each SalesOrderLineRet inside it becomes a nested line at
                            // slot k.
                            if (salesOrderNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // k indexes the lines nested inside the groups. It carries on from
                                // the previous SalesOrderLineGroupRet, so the GroupLine arrays hold
                                // the lines of every group of the order.
                                foreach (XmlNode childSalesOrderLineGroup in salesOrderNode.ChildNodes)
                                {
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // The group's TxnLineID uses the same rule as plain lines:
                                        // values over 36 characters are cut to the first 36 and
                                        // trimmed.
                                        if (childSalesOrderLineGroup.InnerText.Length > 36)
                                        {
                                            Item.GroupTxnLineID[j] = childSalesOrderLineGroup.InnerText.Remove(36, childSalesOrderLineGroup.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            Item.GroupTxnLineID[j] = childSalesOrderLineGroup.InnerText;
                                        }
                                    }
                                    // ItemGroupRef gives the group's FullName. Unlike plain-line
                                    // item names, it is stored without a length cap.
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childItemGroup in childSalesOrderLineGroup.ChildNodes)
                                        {
                                            if (childItemGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                Item.ItemGroupFullName[j] = childItemGroup.InnerText;
                                            }
                                        }
                                    }
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        Item.GroupDesc[j] = childSalesOrderLineGroup.InnerText;
                                    }
                                    // A group quantity that fails to parse leaves GroupQuantity[j]
                                    // null, as with plain lines.
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            Item.GroupQuantity[j] = Convert.ToDecimal(childSalesOrderLineGroup.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // IsPrintItemsInGroup is kept as the element's text.
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        Item.IsPrintItemsInGroup[j] = childSalesOrderLineGroup.InnerText;
                                    }
                                    // A nested line reads only part of the plain-line fields.
                                    // InventorySiteRef, Invoiced, IsManuallyClosed and ClassRef
                                    // have no branch here and are skipped, and the item FullName
                                    // is stored without the 159-character cap.
                                    if (childSalesOrderLineGroup.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode childSalesOrderLineNode in childSalesOrderLineGroup.ChildNodes)
                                        {
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (childSalesOrderLineNode.InnerText.Length > 36)
                                                {
                                                    // A nested TxnLineID is capped at 36 characters and
                                                    // trimmed when longer, the same as at the other two
                                                    // levels.
                                                    Item.GroupLineTxnLineID[k] = childSalesOrderLineNode.InnerText.Remove(36, childSalesOrderLineNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    Item.GroupLineTxnLineID[k] = childSalesOrderLineNode.InnerText;
                                                }
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childItem in childSalesOrderLineNode.ChildNodes)
                                                {
                                                    if (childItem.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        Item.GroupLineItemFullName[k] = childItem.InnerText;
                                                    }
                                                }
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                Item.GroupLineDesc[k] = childSalesOrderLineNode.InnerText;
                                            }
                                            // Nested quantity, rate and amount use the invariant
                                            // culture and leave the slot at k null when parsing
                                            // fails.
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    Item.GroupLineQuantity[k] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                Item.GroupLineUOM[k] = childSalesOrderLineNode.InnerText;
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode overrideuom in childSalesOrderLineNode.ChildNodes)
                                                {
                                                    if (overrideuom.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        Item.GroupLineOverrideUOM[k] = overrideuom.InnerText;
                                                    }
                                                }
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    Item.GroupLineRate[k] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    Item.GroupLineAmount[k] = Convert.ToDecimal(childSalesOrderLineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates follow the same region rule
                                                    // as plain lines, and the raw text is kept when
                                                    // parsing fails.
                                                    DateTime OrderDate = Convert.ToDateTime(childSalesOrderLineNode.InnerText);
                                                    if (Country == "United States")
                                                    {
                                                        Item.GroupLineServiceDate[k] = OrderDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        Item.GroupLineServiceDate[k] = OrderDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    Item.GroupLineServiceDate[k] = childSalesOrderLineNode.InnerText;
                                                }
                                            }
                                            // Only the FullName of the nested line's
                                            // SalesTaxCodeRef is stored.
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childInventorySite in childSalesOrderLineNode.ChildNodes)
                                                {
                                                    if (childInventorySite.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        Item.GroupLineSalesTaxCodeFullName[k] = childInventorySite.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested Other1 and Other2 values are written to the
                                            // GroupLine Other1 and Other2 arrays at slot k, not
                                            // to the arrays that plain lines fill at slot i.
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                Item.GroupLineOther1[k] = childSalesOrderLineNode.InnerText;
                                            }
                                            if (childSalesOrderLineNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                Item.GroupLineOther2[k] = childSalesOrderLineNode.InnerText;
                                            }
                                        }
                                        // Each nested line records its group's slot before k
                                        // advances. Example: a first group with two lines and a
                                        // second with one give k 0 and 1 mapped to j 0, and k 2
                                        // mapped to j 1.
                                        Item.GroupLineGroupIndex[k] = j;
                                        // k advances once per nested line, even for a line with no
                                        // recognised children, so nested slots keep the response
                                        // order across all groups of the order.
                                        k++;
                                    }
                                }
                                // j advances once per group, after all of its nested lines are
                                // read, so every line in that group recorded the same j.
                                j++;
                            }
                        }
                        // The order is added only after all of its children are read, so this loop
                        // never leaves a half-built order in the collection.
                        this.Add(Item);
                    }
                    else
                    {
                        // Returning null abandons the remaining orders. Orders already added stay
                        // in this collection, and the RemoveAll below is not reached.
                        return null;
                    }
                }

                // RemoveAll drops every node of the document once all orders are read. The items
                // already hold the extracted text, so they no longer need the document's nodes.
                xmldocument.RemoveAll();
            }

            // Returns the collection itself. It includes any orders it held before this call, and
            // is unchanged when the response was empty.
            return this;
        }

    }
}
