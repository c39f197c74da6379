/*
 * Fetches sales orders as XML through QBCommonUtilities with a SalesOrderQueryRq request and turns
 * each SalesOrderRet element into a SalesOrderList appended to this collection. Each order's
 * header fields become plain strings. Its top-level lines, its line groups and the lines nested
 * inside groups fill parallel arrays, where one index across the arrays of a kind describes one
 * line or group. Quantities, rates and amounts are parsed as invariant-culture decimals, some
 * dates are reformatted when they parse, and over-long line IDs and top-level item names are cut
 * short. Before each order the loop checks the TransactionImporter form's background worker, and a
 * pending cancel ends the call with null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

namespace Streams
{
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Appends one SalesOrderList per SalesOrderRet in the response and returns this collection
        /// itself. Items already in the collection stay, so calling it twice appends the orders
        /// twice. An empty response leaves the collection as it was. A cancel returns null, though
        /// orders added before the cancel remain in the collection. QBFileName and entityFilter are
        /// only passed on to the fetch call.
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderListEntityFilter(string QBFileName, string entityFilter)
        {
            // Index of the next slot in the top-level line arrays (TxnLineID, ItemFullName and the
            // rest) for the current order. It rises by one for each top-level SalesOrderLineRet.
            int count = 0;
            // Index of the next item group within the current order. It is set back to zero for
            // each order, as the group arrays are made anew for each order.
            int groupcount = 0;
            // Reassigned straight away by the fetch below, which decides whether any parsing
            // happens at all.
            string XMLInputStringEntity = string.Empty;
            // The current region's English name chooses the service date format further down.
            // Only the exact text "United States" selects month-first. Any other region selects
            // day-first.
            string currentCompanyCounty = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // Runs the SalesOrderQueryRq request through the shared helper. An empty string here
            // means there is nothing to parse, and the method returns the collection unchanged.
            XMLInputStringEntity = QBCommonUtilities.GetListFromQuickBookEntityFilter("SalesOrderQueryRq", QBFileName, entityFilter);

            SalesOrderList c;
            // The importer form is looked up by name among the open forms, so it must be open when
            // this runs. If it is not, the lookup yields null and reading its worker on the next
            // line throws.
            TransactionImporter.TransactionImporter objCITI = (TransactionImporter.TransactionImporter)
            Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. Nothing in this method reports
            // progress to it.
            BackgroundWorker _backgroundWorker = objCITI.backgroundWorkerQBItemLoader;

            if (XMLInputStringEntity != string.Empty)
            {
                XmlDocument xdoc = new XmlDocument();
                // Malformed XML makes LoadXml throw, and nothing in this method catches it, so the
                // exception reaches the caller with the collection untouched.
                xdoc.LoadXml(XMLInputStringEntity);
                // Keeps the raw response text on the collection before any order is parsed, so it
                // is set even when the loop is later cancelled.
                XmlFileData = XMLInputStringEntity;

                // GetElementsByTagName finds matching elements at any depth, in document order, so
                // orders are appended in the order the response lists them.
                XmlNodeList nodesSalesOrderRet = xdoc.GetElementsByTagName(BriveVel.QBXmlSalesOrderList.SalesOrderRet.ToString());

                foreach (XmlNode SalesOrderRet in nodesSalesOrderRet)
                {
                    // Checked once per order, before that order is built. An order already being
                    // parsed is finished before the next check.
                    if (!_backgroundWorker.CancellationPending)
                    {
                        // A new object per order, so no field or array carries over from the
                        // previous order.
                        c = new SalesOrderList();
                        // Resets the line and group indexes so this order's lines and groups start at
                        // slot zero.
                        count = 0;
                        groupcount = 0;
                        // Declared inside the order loop, so nested-line slots start at zero for
                        // every order.
                        int linecount = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(SalesOrderRet.ChildNodes.Count, SalesOrderRet.SelectNodes(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);

                        // Top-level lines are direct children of SalesOrderRet, so the child count
                        // is an upper bound on them. For example, an order with 12 children, 5 of
                        // them SalesOrderLineRet, gets arrays of length 12 with slots 0 to 4
                        // filled and the rest null.
                        c.TxnLineID = new string[SalesOrderRet.ChildNodes.Count];
                        c.ItemFullName = new string[SalesOrderRet.ChildNodes.Count];
                        c.Desc = new string[SalesOrderRet.ChildNodes.Count];
                        // Numeric line fields are nullable, so a slot stays null both when the
                        // line has no such element and when its text fails to parse.
                        c.Quantity = new decimal?[SalesOrderRet.ChildNodes.Count];
                        c.UOM = new string[SalesOrderRet.ChildNodes.Count];
                        c.OverrideUOMFullName = new string[SalesOrderRet.ChildNodes.Count];
                        c.Rate = new decimal?[SalesOrderRet.ChildNodes.Count];
                        c.Amount = new decimal?[SalesOrderRet.ChildNodes.Count];
                        c.InventorySiteRefFullName = new string[SalesOrderRet.ChildNodes.Count];
                        // Holds text rather than dates: either the reformatted value or the
                        // original string when parsing fails.
                        c.ServiceDate = new string[SalesOrderRet.ChildNodes.Count];
                        c.SalesTaxCodeFullName = new string[SalesOrderRet.ChildNodes.Count];
                        c.Other1 = new string[SalesOrderRet.ChildNodes.Count];
                        c.Other2 = new string[SalesOrderRet.ChildNodes.Count];
                        c.Invoiced = new string[SalesOrderRet.ChildNodes.Count];
                        c.LineIsManuallyClosed = new string[SalesOrderRet.ChildNodes.Count];
                        c.LineClass = new string[SalesOrderRet.ChildNodes.Count];

                        // Group arrays get the size worked out above for lines nested in groups.
                        c.GroupTxnLineID = new string[groupLineSize];
                        // Example of the size: an order with 6 children, two of them groups
                        // holding 4 and 5 lines, has 9 nested lines, so groupLineSize is
                        // Math.Max(6, 9) = 9. The Group arrays use only slots 0 and 1 of those 9,
                        // one per group. The count only includes lines inside groups that are
                        // direct children of this order.
                        c.ItemGroupFullName = new string[groupLineSize];
                        c.GroupDesc = new string[groupLineSize];
                        c.GroupQuantity = new decimal?[groupLineSize];
                        c.IsPrintItemsInGroup = new string[groupLineSize];

                        // Lines inside a group get the same size.
                        c.GroupLineTxnLineID = new string[groupLineSize];
                        c.GroupLineItemFullName = new string[groupLineSize];
                        c.GroupLineDesc = new string[groupLineSize];
                        c.GroupLineQuantity = new decimal?[groupLineSize];
                        c.GroupLineUOM = new string[groupLineSize];
                        c.GroupLineOverrideUOM = new string[groupLineSize];
                        c.GroupLineRate = new decimal?[groupLineSize];
                        c.GroupLineAmount = new decimal?[groupLineSize];
                        c.GroupLineServiceDate = new string[groupLineSize];
                        c.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        c.GroupLineOther1 = new string[groupLineSize];
                        c.GroupLineOther2 = new string[groupLineSize];
                        // For each nested line, holds the groupcount of the group it came from,
                        // which ties the GroupLine arrays back to the Group arrays.
                        c.GroupLineGroupIndex = new int?[groupLineSize];

                        // Each child is tested against every tag name with separate if statements
                        // rather than else-if, so the order of children does not matter. A header
                        // tag that appears more than once overwrites the earlier value. Names are
                        // compared with string.Equals, which is exact and case-sensitive.
                        foreach (XmlNode EstimateRetDetails in SalesOrderRet.ChildNodes)
                        {
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                c.RefNumber = EstimateRetDetails.InnerText;
                            }
                            // Only ListID and FullName are taken from CustomerRef. Any other child
                            // is ignored.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        c.CustomerListID = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.CustomerFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            // TemplateRef, TermsRef and CurrencyRef each keep only their FullName
                            // child's text.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.TemplateRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.TermsRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.CurrencyRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = System.Convert.ToDateTime(EstimateRetDetails.InnerText);
                                    c.ShipDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    c.ShipDate = EstimateRetDetails.InnerText;
                                }
                                c.ShipDate = EstimateRetDetails.InnerText;
                            }

                            // DueDate, TxnID, ExchangeRate and TotalAmountInHomeCurrency are
                            // stored as raw text, with no parsing or reformatting.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                c.DueDate = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                c.TxnID = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                c.ExchangeRate = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                c.TotalAmountInHomeCurrency = EstimateRetDetails.InnerText;
                            }
                            // TxnDate is parsed with Convert.ToDateTime under the current culture
                            // and rewritten as year-month-day joined by dashes. Text that does not
                            // parse is kept unchanged, so the field may hold either form.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = System.Convert.ToDateTime(EstimateRetDetails.InnerText);
                                    c.TxnDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    c.TxnDate = EstimateRetDetails.InnerText;
                                }
                            }
                            // Bill address parts fill Addr1 to Addr3, City, State, PostalCode,
                            // Country and Note. ShipAddress below uses the same child tag names
                            // but writes the ShipTo fields and has no Note branch.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        c.Addr1 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        c.Addr2 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        c.Addr3 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        c.City = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        c.State = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        c.PostalCode = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        c.Country = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        c.Note = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        c.ShipToAdd1 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        c.ShipToAdd2 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        c.ShipToAdd3 = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        c.ShipCity = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        c.ShipState = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        c.ShipPostalCode = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        c.ShipCountry = ChildNode.InnerText;
                                    }
                                }
                            }
                            // ShipMethodRef, CustomerMsgRef and CustomerSalesTaxCodeRef each keep
                            // only their FullName child's text.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.ShipMethodFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.CustomerMsgRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        c.CustomerSalesTaxCodeRefFullName = ChildNode.InnerText;
                                    }
                                }
                            }
                            // PONumber, FOB and Memo are copied as raw text.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                c.PONumber = EstimateRetDetails.InnerText;
                            }
                            // When an order has several LinkedTxn elements, each one overwrites
                            // LinkedTxn, so only the TxnID of the last one remains.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        c.LinkedTxn = ChildNode.InnerText;
                                    }
                                }
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.FOB.ToString()))
                            {
                                c.FOB = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.Memo.ToString()))
                            {
                                c.Memo = EstimateRetDetails.InnerText;
                            }
                            // Subtotal through TotalAmount are kept as text. Unlike line amounts
                            // they are not parsed as decimals, so a value that is not numeric
                            // passes through unchanged.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                c.SubTotal = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                c.SalesTaxPercentage = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                c.SalesTaxTotal = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                c.TotalAmount = EstimateRetDetails.InnerText;
                            }
                            // The header-level IsManuallyClosed goes here. The same tag inside a
                            // line is read by the line branch below from the line's own children
                            // and goes to LineIsManuallyClosed instead.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                c.IsManuallyClosed = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                c.IsFullyInvoiced = EstimateRetDetails.InnerText;
                            }
                            // IsToBePrinted, IsToBeEmailed and Other are stored as sent, not
                            // converted to booleans or numbers.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                c.IsToBePrinted = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                c.IsToBeEmailed = EstimateRetDetails.InnerText;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.Other.ToString()))
                            {
                                c.Other = EstimateRetDetails.InnerText;
                            }
                            // Each top-level line fills slot count of every top-level line array.
                            // A field the line lacks leaves its slot null.
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters keep only their first 36
                                        // and are then trimmed. For a 40-character ID, Remove(36,
                                        // 4) drops the last 4. IDs of 36 characters or fewer are
                                        // stored as they are, without trimming.
                                        if (ChildNode.InnerText.Length > 36)
                                        {
                                            c.TxnLineID[count] = ChildNode.InnerText.Remove(36, ChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            c.TxnLineID[count] = ChildNode.InnerText;
                                        }
                                    }
                                    // Only the FullName child of ItemRef is read. Other children
                                    // are ignored.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                if (node != null)
                                                {
                                                    // Item names are cut to 159 characters in the same
                                                    // way. A 170-character name becomes its first 159
                                                    // characters, then trimmed.
                                                    if (node.InnerText.Length > 159)
                                                    {
                                                        c.ItemFullName[count] = node.InnerText.Remove(159, node.InnerText.Length - 159).Trim();
                                                    }
                                                    else
                                                    {
                                                        c.ItemFullName[count] = node.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        c.Desc[count] = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // A quantity that does not parse as a decimal in the
                                        // invariant culture leaves the slot null instead of failing
                                        // the whole order. Rate and Amount below follow the same
                                        // rule.
                                        try
                                        {
                                            // With the invariant culture the dot is the decimal
                                            // separator whatever the machine's settings, so text
                                            // such as 12.50 reads as 12.50.
                                            c.Quantity[count] = System.Convert.ToDecimal(ChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        c.UOM[count] = ChildNode.InnerText;
                                    }
                                    // Only the FullName child of OverrideUOMSetRef is read, into
                                    // OverrideUOMFullName.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                c.OverrideUOMFullName[count] = node.InnerText;
                                            }
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            c.Rate[count] = System.Convert.ToDecimal(ChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            c.Amount[count] = System.Convert.ToDecimal(ChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // InventorySiteRef, SalesTaxCodeRef and ClassRef each give
                                    // only their FullName to the matching line array.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                c.InventorySiteRefFullName[count] = node.InnerText;
                                            }
                                        }
                                    }
                                    // Convert.ToDateTime reads the text with the current culture.
                                    // If it throws, the raw text is stored, so this slot may hold
                                    // either the reformatted date or the original string.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dt = System.Convert.ToDateTime(ChildNode.InnerText);
                                            // In these custom patterns the slash stands for the
                                            // current culture's date separator, so a culture that
                                            // uses dots or dashes writes those instead of a slash.
                                            if (currentCompanyCounty == "United States")
                                            {
                                                c.ServiceDate[count] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                c.ServiceDate[count] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            c.ServiceDate[count] = ChildNode.InnerText;
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                c.SalesTaxCodeFullName[count] = node.InnerText;
                                            }
                                        }
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        c.Other1[count] = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        c.Other2[count] = ChildNode.InnerText;
                                    }
                                    // Invoiced and the line's own IsManuallyClosed are kept as raw
                                    // text.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        c.Invoiced[count] = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        c.LineIsManuallyClosed[count] = ChildNode.InnerText;
                                    }
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                c.LineClass[count] = node.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances after every SalesOrderLineRet, even one with no
                                // recognised children, so line slots stay in step with the order's
                                // top-level lines.
                                count++;
                            }
                            if (EstimateRetDetails.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // Index of the line within the order's groups. It carries on from
                                // the previous group, so lines from different groups in one order
                                // get their own slots.
                                foreach (XmlNode ChildNode in EstimateRetDetails.ChildNodes)
                                {
                                    // The group's own TxnLineID gets the same 36-character cut as
                                    // top-level lines and is stored at slot groupcount.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (ChildNode.InnerText.Length > 36)
                                        {
                                            c.GroupTxnLineID[groupcount] = ChildNode.InnerText.Remove(36, ChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            c.GroupTxnLineID[groupcount] = ChildNode.InnerText;
                                        }
                                    }
                                    // Only the FullName child of ItemGroupRef is read. Group names
                                    // have no length cut, unlike top-level item names.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                c.ItemGroupFullName[groupcount] = node.InnerText;
                                            }
                                        }
                                    }
                                    // Desc here is the group's own description. The same tag
                                    // inside a nested line goes to GroupLineDesc instead.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        c.GroupDesc[groupcount] = ChildNode.InnerText;
                                    }
                                    // A group quantity that does not parse leaves GroupQuantity
                                    // null for this group rather than failing the order.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            c.GroupQuantity[groupcount] = System.Convert.ToDecimal(ChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // IsPrintItemsInGroup is kept as raw text.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        c.IsPrintItemsInGroup[groupcount] = ChildNode.InnerText;
                                    }
                                    // Each line nested in this group fills slot linecount of every
                                    // GroupLine array. Fields the line lacks stay null.
                                    if (ChildNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode node in ChildNode.ChildNodes)
                                        {
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the same 36-character cut as
                                                // top-level TxnLineID.
                                                if (node.InnerText.Length > 36)
                                                {
                                                    c.GroupLineTxnLineID[linecount] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    c.GroupLineTxnLineID[linecount] = node.InnerText;
                                                }
                                            }
                                            // Nested item names are stored whole, without the
                                            // 159-character cut applied to top-level lines.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode nodeChild in node.ChildNodes)
                                                {
                                                    if (nodeChild.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        c.GroupLineItemFullName[linecount] = nodeChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                c.GroupLineDesc[linecount] = node.InnerText;
                                            }
                                            // Quantity, Rate and Amount for nested lines use the
                                            // same invariant-culture parse, and a failed parse
                                            // leaves the slot null.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    c.GroupLineQuantity[linecount] = System.Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Nested unit of measure is copied as raw text.
                                            // OverrideUOMSetRef gives only its FullName.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                c.GroupLineUOM[linecount] = node.InnerText;
                                            }
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode nodeChild in node.ChildNodes)
                                                {
                                                    if (nodeChild.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        c.GroupLineOverrideUOM[linecount] = nodeChild.InnerText;
                                                    }
                                                }
                                            }
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    c.GroupLineRate[linecount] = System.Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    c.GroupLineAmount[linecount] = System.Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Nested service dates follow the same region choice
                                            // and raw-text fallback as top-level lines.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dt = System.Convert.ToDateTime(node.InnerText);
                                                    if (currentCompanyCounty == "United States")
                                                    {
                                                        c.GroupLineServiceDate[linecount] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        c.GroupLineServiceDate[linecount] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    c.GroupLineServiceDate[linecount] = node.InnerText;
                                                }
                                            }
                                            // Only the FullName child of a nested line's
                                            // SalesTaxCodeRef is kept.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode nodeChild in node.ChildNodes)
                                                {
                                                    if (nodeChild.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        c.GroupLineSalesTaxCodeFullName[linecount] = nodeChild.InnerText;
                                                    }
                                                }
                                            }
                                            // Other1 and Other2 of nested lines are copied as raw
                                            // text.
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                c.GroupLineOther1[linecount] = node.InnerText;
                                            }
                                            if (node.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                c.GroupLineOther2[linecount] = node.InnerText;
                                            }
                                        }
                                        // Records which group this nested line belongs to. For two
                                        // groups of 2 and 3 lines, linecount runs from 0 to 4 and
                                        // this array holds 0, 0, 1, 1, 1.
                                        c.GroupLineGroupIndex[linecount] = groupcount;
                                        // Advances once per nested line, after its fields are
                                        // read, whether or not any field matched.
                                        linecount++;
                                    }
                                }
                                // Advances after each group, so the next group writes the next
                                // slot of the Group arrays and its nested lines get the new group
                                // index.
                                groupcount++;
                            }
                        }
                        // The order is appended only after all its children are read, so a partly
                        // filled order is never added.
                        Add(c);
                    }
                    else
                    {
                        // Returns null on cancel without clearing the collection and without the
                        // RemoveAll below. Orders finished before the cancel stay in the
                        // collection.
                        return null;
                    }
                }
                // Empties the parsed document once every order has been copied out. The added
                // orders hold only strings, numbers and arrays filled from it.
                xdoc.RemoveAll();
            }
            // Returns the collection itself, not a copy, so the caller gets the same object this
            // method filled.
            return this;
        }
    }
}
