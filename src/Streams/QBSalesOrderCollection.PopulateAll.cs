/*
 * Queries the company file named by QBFileName for sales orders, parses the XML response, and
 * turns each SalesOrderRet element into a SalesOrderList that is appended to this collection.
 * Header fields become single string properties. Order lines and group lines go into parallel
 * arrays, one slot per line, filled by three counters that advance as the order's children are
 * walked in document order. Plain lines use one counter, group headers a second, and lines nested
 * inside groups a third that is not reset between groups; each nested line records the slot of its
 * group header. Before each order the loop reads a cancellation flag from the background worker of
 * the open TransactionImporter form, and the method returns null when that flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriveVel;
using System.Xml;
using System.Windows.Forms;

namespace Streams
{
    #region QBSalesOrderCollection class
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Returns this same collection, not a new one. Orders are added to whatever the collection
        /// already holds, so two calls with no clearing in between leave the orders of both calls
        /// in it.
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName)
        {
            //Read the sales order query response into a string
            string strInputXML = string.Empty;
            // The request name picks the sales order query, and the whole response comes back as
            // one string. An empty string is what the check below treats as nothing to read.
            strInputXML = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName);
            // The English name of the machine's current region decides the format of line service
            // dates further down. Only the exact string "United States" gets month-first output;
            // every other region gets day-first.
            string CountryName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // index counts plain order lines, indexGroupHeader counts line groups, and indexGroup
            // counts lines nested inside groups. All three are reset at the start of each order,
            // so slot numbers restart at zero for every SalesOrderList.
            int index = 0;
            int indexGroup = 0;
            int indexGroupHeader = 0;

            // The form is looked up by name among the open forms and cast. Its item-loader worker
            // is only read here, for its CancellationPending flag; nothing in this method reports
            // progress through it.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker worker = frm.backgroundWorkerQBItemLoader;
            SalesOrderList objSalesOrderList;
            //Creating a new XML Document
            XmlDocument inputXMLDoc = new XmlDocument();
            // An empty response skips all parsing, so XmlFileData keeps its earlier value and no
            // orders are added.
            if (strInputXML != string.Empty)
            {
                //Load the response to XML document
                inputXMLDoc.LoadXml(strInputXML);
                // The raw response text is kept on the collection as well as parsed, replacing
                // whatever a previous call stored.
                this.XmlFileData = strInputXML;
                //Get the sales order nodes in the list
                XmlNodeList XMLNodeList = inputXMLDoc.GetElementsByTagName
                                 (QBXmlSalesOrderList.SalesOrderRet.ToString());

                // GetElementsByTagName matches SalesOrderRet elements at any depth in the
                // response, in document order, so orders are added in the order the response lists
                // them.
                foreach (XmlNode nodeSalesOrderRet in XMLNodeList)
                {
                    // Cancellation is checked once per order, before that order is built. When it
                    // is set the method returns null at once, and orders already added by this
                    // call stay in the collection even though the caller gets no reference back.
                    if (worker.CancellationPending)
                        return null;
                    // Each order gets a fresh object and the three counters go back to zero, so
                    // slot 0 of every line array belongs to the first line of its kind in this
                    // order.
                    objSalesOrderList = new SalesOrderList();
                    index = 0;
                    indexGroupHeader = 0;
                    indexGroup = 0;
                    // Lines nested in groups can outnumber the order's children, so the group
                    // and GroupLine arrays, which are indexed by nested line here or
                    // in the export, get a slot for each of them.
                    int groupLineSize = Math.Max(nodeSalesOrderRet.ChildNodes.Count, nodeSalesOrderRet.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                    // Every per-line array is sized to the number of direct children of this sales
                    // order node. A plain order line or a group header each take up one child, so
                    // these slots always cover every plain line or group read from this order. An
                    // order with 12 child elements, for example, gets arrays of length 12, whatever
                    // mix of header fields and lines those children are.
                    objSalesOrderList.TxnLineID = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.ItemFullName = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Desc = new string[nodeSalesOrderRet.ChildNodes.Count];
                    // Numeric line fields use nullable decimals. A line without that element, or
                    // with text that fails to parse, therefore shows as null rather than zero.
                    objSalesOrderList.Quantity = new decimal?[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.UOM = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.OverrideUOMFullName = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Rate = new decimal?[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Amount = new decimal?[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.InventorySiteRefFullName = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.ServiceDate = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.SalesTaxCodeFullName = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Other1 = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Other2 = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.Invoiced = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.LineIsManuallyClosed = new string[nodeSalesOrderRet.ChildNodes.Count];
                    objSalesOrderList.LineClass = new string[nodeSalesOrderRet.ChildNodes.Count];
                    // Group header slots are filled at indexGroupHeader, which never passes the
                    // number of group elements among the children. groupLineSize is at least the
                    // child count, so these arrays always have room for every header.
                    objSalesOrderList.GroupTxnLineID = new string[groupLineSize];
                    objSalesOrderList.ItemGroupFullName = new string[groupLineSize];
                    objSalesOrderList.GroupDesc = new string[groupLineSize];
                    objSalesOrderList.GroupQuantity = new decimal?[groupLineSize];
                    objSalesOrderList.IsPrintItemsInGroup = new string[groupLineSize];
                    objSalesOrderList.GroupLineTxnLineID = new string[groupLineSize];
                    objSalesOrderList.GroupLineItemFullName = new string[groupLineSize];
                    objSalesOrderList.GroupLineDesc = new string[groupLineSize];
                    objSalesOrderList.GroupLineQuantity = new decimal?[groupLineSize];
                    objSalesOrderList.GroupLineUOM = new string[groupLineSize];
                    objSalesOrderList.GroupLineOverrideUOM = new string[groupLineSize];
                    objSalesOrderList.GroupLineRate = new decimal?[groupLineSize];
                    objSalesOrderList.GroupLineAmount = new decimal?[groupLineSize];
                    objSalesOrderList.GroupLineServiceDate = new string[groupLineSize];
                    objSalesOrderList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                    objSalesOrderList.GroupLineOther1 = new string[groupLineSize];
                    objSalesOrderList.GroupLineOther2 = new string[groupLineSize];
                    // GroupLineGroupIndex ties each nested line to the header slot of the group it
                    // came from. Slots after the last nested line stay null.
                    objSalesOrderList.GroupLineGroupIndex = new int?[groupLineSize];
                    // Each child is tested against every known name in turn rather than in an
                    // else-if chain. A name the code does not know falls through with no effect,
                    // and a header field that appears more than once keeps the value of its last
                    // occurrence.
                    foreach (XmlNode nodeSalesOrderDetail in nodeSalesOrderRet.ChildNodes)
                    {
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                        {
                            objSalesOrderList.RefNumber = nodeSalesOrderDetail.InnerText;
                        }
                        // Only ListID and FullName are kept from the customer reference; any other
                        // child of the reference is ignored.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                        {
                            foreach (XmlNode nodeCustomerDetail in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (nodeCustomerDetail.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                {
                                    objSalesOrderList.CustomerListID = nodeCustomerDetail.InnerText;

                                }
                                if (nodeCustomerDetail.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.CustomerFullName = nodeCustomerDetail.InnerText;

                                }

                            }

                        }
                        // The template, terms and currency references are each reduced to their
                        // FullName child; no ListID is read from them.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                        {
                            foreach (XmlNode TemplateRefFullName in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (TemplateRefFullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.TemplateRefFullName = TemplateRefFullName.InnerText;
                                }
                            }
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                        {
                            foreach (XmlNode TermsRefFullName in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (TermsRefFullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.TermsRefFullName = TermsRefFullName.InnerText;
                                }
                            }
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode CurrencyRefFullNode in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (CurrencyRefFullNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.CurrencyRefFullName = CurrencyRefFullNode.InnerText;
                                }
                            }
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                        {
                            try
                            {
                                DateTime d = Convert.ToDateTime(nodeSalesOrderDetail.InnerText);
                                objSalesOrderList.ShipDate = d.ToString("yyyy-MM-dd");
                            }
                            catch
                            {
                                objSalesOrderList.ShipDate = nodeSalesOrderDetail.InnerText;
                            }
                            objSalesOrderList.ShipDate = nodeSalesOrderDetail.InnerText;
                        }
                        // DueDate is kept as the raw element text, with no date parsing or
                        // reformatting, unlike TxnDate below.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                        {
                            objSalesOrderList.DueDate = nodeSalesOrderDetail.InnerText;
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                        {
                            objSalesOrderList.TxnID = nodeSalesOrderDetail.InnerText;
                        }
                        // ExchangeRate, the home-currency total and the other totals further down
                        // are stored as response text, not parsed into numbers, so their format is
                        // whatever the response holds.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                        {
                            objSalesOrderList.ExchangeRate = nodeSalesOrderDetail.InnerText;
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                        {
                            objSalesOrderList.TotalAmountInHomeCurrency = nodeSalesOrderDetail.InnerText;
                        }
                        // TxnDate is parsed with the current culture's rules and rewritten as a
                        // four-digit year, two-digit month and two-digit day joined by hyphens. If
                        // parsing throws, the raw text is kept, so this property can hold either
                        // form.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                        {
                            try
                            {
                                DateTime d = Convert.ToDateTime(nodeSalesOrderDetail.InnerText);
                                objSalesOrderList.TxnDate = d.ToString("yyyy-MM-dd");
                            }
                            catch
                            {
                                objSalesOrderList.TxnDate = nodeSalesOrderDetail.InnerText;
                            }
                        }
                        // Billing address parts go to the unprefixed address properties. Any part
                        // other than the eight names tested here is ignored.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                        {
                            foreach (XmlNode nodeBillAddressDetail in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                {
                                    objSalesOrderList.Addr1 = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                {
                                    objSalesOrderList.Addr2 = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                {
                                    objSalesOrderList.Addr3 = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                {
                                    objSalesOrderList.City = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                {
                                    objSalesOrderList.State = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                {
                                    objSalesOrderList.PostalCode = nodeBillAddressDetail.InnerText;
                                }

                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                {
                                    objSalesOrderList.Country = nodeBillAddressDetail.InnerText;
                                }
                                if (nodeBillAddressDetail.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                {
                                    objSalesOrderList.Note = nodeBillAddressDetail.InnerText;
                                }
                            }
                        }
                        // Shipping address parts go to the Ship-prefixed properties. This block
                        // tests no Note, so a Note inside the shipping address never reaches the
                        // object.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                        {
                            foreach (XmlNode nodeShipAddressDetail in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                {
                                    objSalesOrderList.ShipToAdd1 = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                {
                                    objSalesOrderList.ShipToAdd2 = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                {
                                    objSalesOrderList.ShipToAdd3 = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                {
                                    objSalesOrderList.ShipCity = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                {
                                    objSalesOrderList.ShipState = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                {
                                    objSalesOrderList.ShipPostalCode = nodeShipAddressDetail.InnerText;
                                }

                                if (nodeShipAddressDetail.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                {
                                    objSalesOrderList.ShipCountry = nodeShipAddressDetail.InnerText;
                                }
                            }
                        }

                        // The ship method, customer message and customer tax code references below
                        // are each reduced to their FullName text.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                        {
                            foreach (XmlNode nodeShipMethodDetail in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (nodeShipMethodDetail.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.ShipMethodFullName = nodeShipMethodDetail.InnerText;
                                }
                            }
                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                        {
                            foreach (XmlNode CustomerMsgRefFullName in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (CustomerMsgRefFullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.CustomerMsgRefFullName = CustomerMsgRefFullName.InnerText;
                                }
                            }
                        }

                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode CustomerSalesTaxCodeRefFullName in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (CustomerSalesTaxCodeRefFullName.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                {
                                    objSalesOrderList.CustomerSalesTaxCodeRefFullName = CustomerSalesTaxCodeRefFullName.InnerText;
                                }
                            }
                        }

                        // PONumber is copied as text, so leading zeros or letters in it are
                        // preserved.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                        {
                            objSalesOrderList.PONumber = nodeSalesOrderDetail.InnerText;
                        }

                        // Only the TxnID child of a LinkedTxn is kept, in a single string. When an
                        // order has several LinkedTxn elements, each one overwrites the previous,
                        // leaving the TxnID of the last.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                        {
                            foreach (XmlNode nodeLinkedDetail in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (nodeLinkedDetail.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                {
                                    objSalesOrderList.LinkedTxn = nodeLinkedDetail.InnerText;
                                }

                            }
                        }

                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                        {
                            objSalesOrderList.FOB = nodeSalesOrderDetail.InnerText;

                        }
                        // Memo, subtotal, tax percentage and totals are copied verbatim; no
                        // rounding or culture conversion is applied.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                        {
                            objSalesOrderList.Memo = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                        {
                            objSalesOrderList.SubTotal = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                        {
                            objSalesOrderList.SalesTaxPercentage = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                        {
                            objSalesOrderList.SalesTaxTotal = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                        {
                            objSalesOrderList.TotalAmount = nodeSalesOrderDetail.InnerText;

                        }
                        // The closed, invoiced, print and email flags stay strings, spelled
                        // exactly as the response spells them; nothing here turns them into
                        // booleans.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                        {
                            objSalesOrderList.IsManuallyClosed = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                        {
                            objSalesOrderList.IsFullyInvoiced = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                        {
                            objSalesOrderList.IsToBePrinted = nodeSalesOrderDetail.InnerText;

                        }
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                        {
                            objSalesOrderList.IsToBeEmailed = nodeSalesOrderDetail.InnerText;

                        }

                        // Other is the order-level free field, separate from the per-line Other1
                        // and Other2 read below.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                        {
                            objSalesOrderList.Other = nodeSalesOrderDetail.InnerText;

                        }
                        // Each plain line fills slot index of every per-line array. Fields the
                        // line lacks leave that slot null, so the arrays stay aligned by line and
                        // a missing value can be told apart from an empty string.
                        if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                        {
                            foreach (XmlNode SalesOrderLineMain in nodeSalesOrderDetail.ChildNodes)
                            {
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                {
                                    // Remove(36, Length - 36) drops everything from position 36
                                    // onward and the result is then trimmed. A 40-character ID
                                    // therefore keeps its first 36 characters, while an ID of 36
                                    // or fewer is stored untouched.
                                    if (SalesOrderLineMain.InnerText.Length > 36)
                                    {
                                        objSalesOrderList.TxnLineID[index] = (SalesOrderLineMain.InnerText).Remove(36, (SalesOrderLineMain.InnerText).Length - 36).Trim();
                                    }
                                    else
                                    {
                                        objSalesOrderList.TxnLineID[index] = SalesOrderLineMain.InnerText;
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode ItemRef in SalesOrderLineMain.ChildNodes)
                                    {
                                        if (ItemRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            // Item names longer than 159 characters keep only
                                            // their first 159, which are then trimmed. A name of
                                            // 159 or fewer is stored as is, including any
                                            // surrounding spaces.
                                            if (ItemRef.InnerText.Length > 159)
                                            {
                                                objSalesOrderList.ItemFullName[index] = (ItemRef.InnerText).Remove(159, (ItemRef.InnerText).Length - 159).Trim();
                                            }
                                            else
                                            {
                                                objSalesOrderList.ItemFullName[index] = ItemRef.InnerText;
                                            }
                                        }
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                {
                                    objSalesOrderList.Desc[index] = SalesOrderLineMain.InnerText;
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                {
                                    // Parsing uses the invariant culture, so a period is the
                                    // decimal separator whatever the machine's settings. Text that
                                    // throws is swallowed and the slot stays null; Rate and Amount
                                    // below follow the same rule.
                                    try
                                    {
                                        objSalesOrderList.Quantity[index] = Convert.ToDecimal(SalesOrderLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                {
                                    objSalesOrderList.UOM[index] = SalesOrderLineMain.InnerText;
                                }

                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                {
                                    foreach (XmlNode OverrideUOMSetRef in SalesOrderLineMain.ChildNodes)
                                    {
                                        if (OverrideUOMSetRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.OverrideUOMFullName[index] = OverrideUOMSetRef.InnerText;
                                        }
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                {
                                    try
                                    {
                                        objSalesOrderList.Rate[index] = Convert.ToDecimal(SalesOrderLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                {
                                    try
                                    {
                                        objSalesOrderList.Amount[index] = Convert.ToDecimal(SalesOrderLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Only the inventory site's FullName is kept for the line.
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                {
                                    foreach (XmlNode InventorySiteRef in SalesOrderLineMain.ChildNodes)
                                    {
                                        if (InventorySiteRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.InventorySiteRefFullName[index] = InventorySiteRef.InnerText;
                                        }
                                    }
                                }

                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                {
                                    // The service date is parsed with the current culture and
                                    // written as month/day/year when the region name is "United
                                    // States", and day/month/year otherwise, always with two-digit
                                    // day and month and a four-digit year. Text that does not
                                    // parse is stored unchanged.
                                    try
                                    {
                                        DateTime d = Convert.ToDateTime(SalesOrderLineMain.InnerText);
                                        if (CountryName == "United States")
                                        {
                                            objSalesOrderList.ServiceDate[index] = d.ToString("MM/dd/yyyy");
                                        }
                                        else
                                            objSalesOrderList.ServiceDate[index] = d.ToString("dd/MM/yyyy");
                                    }
                                    catch
                                    {
                                        objSalesOrderList.ServiceDate[index] = SalesOrderLineMain.InnerText;
                                    }
                                }

                                // The line's tax code is reduced to its FullName.
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode SalesTaxCodeRef in SalesOrderLineMain.ChildNodes)
                                    {
                                        if (SalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.SalesTaxCodeFullName[index] = SalesTaxCodeRef.InnerText;
                                        }
                                    }
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                {
                                    objSalesOrderList.Other1[index] = SalesOrderLineMain.InnerText;
                                }

                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                {
                                    objSalesOrderList.Other2[index] = SalesOrderLineMain.InnerText;
                                }
                                // LineIsManuallyClosed is kept apart from the order-level
                                // IsManuallyClosed because the same element name is matched here
                                // one level deeper, inside a line.
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                {
                                    objSalesOrderList.Invoiced[index] = SalesOrderLineMain.InnerText;
                                }
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                {
                                    objSalesOrderList.LineIsManuallyClosed[index] = SalesOrderLineMain.InnerText;
                                }
                                // The line's class comes from ClassRef FullName. The nested
                                // group-line block below has no class slot, so a class on a line
                                // inside a group is not read.
                                if (SalesOrderLineMain.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode nodeClass in SalesOrderLineMain.ChildNodes)
                                    {
                                        if (nodeClass.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.LineClass[index] = nodeClass.InnerText;
                                        }
                                    }
                                }
                            }
                            // index advances once per SalesOrderLineRet child, even when the line
                            // held none of the known fields. Every plain line, an empty one
                            // included, therefore uses exactly one slot.
                            index = index + 1;
                        } if (nodeSalesOrderDetail.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                        {
                            // Group lines carry on across the groups of the order, so the
                            // group-line arrays hold the lines of every group, each group's after
                            // those of the earlier ones.
                            foreach (XmlNode SalesOrderLineGroupMain in nodeSalesOrderDetail.ChildNodes)
                            {
                                // Group header fields are written at indexGroupHeader, the
                                // position of this group among the order's groups. The first group
                                // of an order fills slot 0 of every header array, and header IDs
                                // get the same 36-character cut as plain line IDs.
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                {
                                    if (SalesOrderLineGroupMain.InnerText.Length > 36)
                                    {
                                        objSalesOrderList.GroupTxnLineID[indexGroupHeader] = (SalesOrderLineGroupMain.InnerText).Remove(36, (SalesOrderLineGroupMain.InnerText).Length - 36).Trim();
                                    }
                                    else
                                    {
                                        objSalesOrderList.GroupTxnLineID[indexGroupHeader] = SalesOrderLineGroupMain.InnerText;
                                    }
                                }
                                // The group's item name is stored in full, without the
                                // 159-character cut applied to plain line item names.
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode ItemRef in SalesOrderLineGroupMain.ChildNodes)
                                    {
                                        if (ItemRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                        {
                                            objSalesOrderList.ItemGroupFullName[indexGroupHeader] = ItemRef.InnerText;
                                        }
                                    }
                                }
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                {
                                    objSalesOrderList.GroupDesc[indexGroupHeader] = SalesOrderLineGroupMain.InnerText;
                                }
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                {
                                    // The group quantity uses the same invariant-culture parse. A
                                    // value that throws leaves this header slot null.
                                    try
                                    {
                                        objSalesOrderList.GroupQuantity[indexGroupHeader] = Convert.ToDecimal(SalesOrderLineGroupMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {

                                    }
                                }
                                // The print-items flag is kept as raw text.
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                {
                                    objSalesOrderList.IsPrintItemsInGroup[indexGroupHeader] = SalesOrderLineGroupMain.InnerText;
                                }
                                // Each line inside the group writes at indexGroup, which keeps
                                // counting across all groups of the order. Nested lines are
                                // therefore packed one after another with no gap between groups.
                                if (SalesOrderLineGroupMain.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                {
                                    foreach (XmlNode GroupLineMain in SalesOrderLineGroupMain.ChildNodes)
                                    {
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                        {
                                            // Nested line IDs get the same 36-character cut as
                                            // plain line IDs.
                                            if (GroupLineMain.InnerText.Length > 36)
                                            {
                                                objSalesOrderList.GroupLineTxnLineID[indexGroup] = (GroupLineMain.InnerText).Remove(36, (GroupLineMain.InnerText).Length - 36).Trim();
                                            }
                                            else
                                            {
                                                objSalesOrderList.GroupLineTxnLineID[indexGroup] = GroupLineMain.InnerText;
                                            }
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRef in GroupLineMain.ChildNodes)
                                            {
                                                // Nested item names are stored at full length; the
                                                // 159-character cut is applied only to plain lines.
                                                if (ItemRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineItemFullName[indexGroup] = ItemRef.InnerText;
                                                }
                                            }
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                        {
                                            objSalesOrderList.GroupLineDesc[indexGroup] = GroupLineMain.InnerText;
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                        {
                                            // Same invariant-culture parse as the plain lines. A
                                            // failure leaves this nested slot null, as with Rate
                                            // and Amount below.
                                            try
                                            {
                                                objSalesOrderList.GroupLineQuantity[indexGroup] = Convert.ToDecimal(GroupLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                        {
                                            objSalesOrderList.GroupLineUOM[indexGroup] = GroupLineMain.InnerText;
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (XmlNode OverrideUOMSetRef in GroupLineMain.ChildNodes)
                                            {
                                                if (OverrideUOMSetRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineOverrideUOM[indexGroup] = OverrideUOMSetRef.InnerText;
                                                }
                                            }
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                        {
                                            try
                                            {
                                                objSalesOrderList.GroupLineRate[indexGroup] = Convert.ToDecimal(GroupLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                        {
                                            try
                                            {
                                                objSalesOrderList.GroupLineAmount[indexGroup] = Convert.ToDecimal(GroupLineMain.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                        {
                                            // Nested service dates follow the same region rule and
                                            // raw-text fallback as plain lines.
                                            try
                                            {
                                                DateTime d = Convert.ToDateTime(GroupLineMain.InnerText);
                                                if (CountryName == "United States")
                                                {
                                                    objSalesOrderList.GroupLineServiceDate[indexGroup] = d.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                    objSalesOrderList.GroupLineServiceDate[indexGroup] = d.ToString("dd/MM/yyyy");
                                            }
                                            catch
                                            {
                                                objSalesOrderList.GroupLineServiceDate[indexGroup] = GroupLineMain.InnerText;
                                            }
                                        }
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode SalesTaxCodeRef in GroupLineMain.ChildNodes)
                                            {
                                                if (SalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                {
                                                    objSalesOrderList.GroupLineSalesTaxCodeFullName[indexGroup] = SalesTaxCodeRef.InnerText;
                                                }
                                            }
                                        }

                                        // Other1 and Other2 of nested lines are copied as raw text
                                        // into their own group-line arrays.
                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                        {
                                            objSalesOrderList.GroupLineOther1[indexGroup] = GroupLineMain.InnerText;
                                        }

                                        if (GroupLineMain.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                        {
                                            objSalesOrderList.GroupLineOther2[indexGroup] = GroupLineMain.InnerText;
                                        }
                                    }
                                    // indexGroupHeader has not yet been advanced for this group,
                                    // so it still names this group's header slot. An order with
                                    // group A of 2 lines and then group B of 1 line ends with
                                    // GroupLineGroupIndex 0, 0, 1 in slots 0 to 2, and A and B in
                                    // header slots 0 and 1.
                                    objSalesOrderList.GroupLineGroupIndex[indexGroup] = indexGroupHeader;
                                    // indexGroup advances after every nested line, so once the
                                    // order is finished its value equals the number of nested
                                    // lines in the order.
                                    indexGroup = indexGroup + 1;
                                }

                            }
                            // The header counter advances only after the whole group, nested lines
                            // included, has been read, which is why those lines still see this
                            // group's slot.
                            indexGroupHeader = indexGroupHeader + 1;
                        }
                    }
                    // The order is added only after all its children are read. Cancellation is not
                    // checked inside an order, so an order that has been started is always
                    // finished before the next check.
                    this.Add(objSalesOrderList);
                }

                // RemoveAll drops the parsed nodes once every order has been copied out. The
                // SalesOrderList objects hold only strings and numbers taken from InnerText, so
                // they do not depend on the document afterwards.
                inputXMLDoc.RemoveAll();
            }
            // Reached with either an empty response or a response with no SalesOrderRet elements,
            // and in both cases no orders are added; only the cancellation path returns null
            // instead.
            return this;
        }
    }
    #endregion

}
