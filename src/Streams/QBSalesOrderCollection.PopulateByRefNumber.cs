/*
 * Queries sales orders for a range of reference numbers through
 * QBCommonUtilities.GetListFromQuickBook with the request name SalesOrderQueryRq, and turns each
 * order element in the response into one SalesOrderList record appended to this collection. The
 * one method walks each order's direct children. It copies header fields into single values, and
 * it copies plain lines, line groups and lines nested in groups into three sets of parallel
 * arrays, each with its own running index. Before each order it reads the cancel flag of a
 * background worker found on the open importer form, and it returns null once that flag is set. An
 * empty response leaves the collection as it was.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BriveVel;
using TransactionImporter;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Collection of sales order records read from the company file. Each record keeps its header
    /// fields as single values and its lines as parallel arrays indexed by line position.
    /// </summary>
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// NAME : PopulateSalesOrderList
        /// PURPOSE : Populate Sales Order list
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, string FromRefnum, string ToRefNum)
        {
            // Holds the raw response text. It reaches XmlFileData only after it has loaded as XML,
            // so text that fails to parse is never stored there.
            string strQBXmlStr = string.Empty;
            // An empty response skips all parsing, so the collection is returned unchanged.
            strQBXmlStr = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromRefnum, ToRefNum);
            // Read once per call, so every service date in this response, on plain and nested
            // lines alike, uses the same day and month order.
            string CountryVersion = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // Replaced by a new record for each order, so no values carry over from one order to
            // the next.
            SalesOrderList iIF = default(SalesOrderList);

            // Positions of the next plain line and the next line group within the current record's
            // arrays.
            int LineIndex = 0;
            // Besides picking the group slot, this value is stored against each nested line as its
            // owning group's number, so it must advance only when a group element has been fully
            // read.
            int LineGroupIndex = 0;

            // Looked up by the form's Name in Application.OpenForms. The cast expects the form
            // found under that name to be the importer type, and the language throws
            // InvalidCastException if it is not.
            TransactionImporter.TransactionImporter frm;

            // The importer form must be open, because its background worker supplies the cancel
            // flag. If the form is not found, frm is null and the next statement throws.
            frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // Only CancellationPending is read from this worker. The method neither reports
            // progress nor sets the flag itself.
            BackgroundWorker bgWorker;
            // The worker is fetched once before parsing starts, so every order polls the flag of
            // this same worker.
            bgWorker = frm.backgroundWorkerQBItemLoader;

            // Non-empty responses are parsed. Otherwise the method falls through and returns this
            // collection as it stands.
            if (strQBXmlStr != string.Empty)
            {
                // A new document is built for each call and is used only inside this call.
                XmlDocument SalesOrderXMLDoc = new XmlDocument();
                // LoadXml throws on text that is not well-formed XML. Nothing here catches that
                // exception, so it reaches the caller, and both the collection and XmlFileData are
                // left as they were.
                SalesOrderXMLDoc.LoadXml(strQBXmlStr);
                // XmlFileData is set before any order is read, so it still holds the full response
                // when a cancel later makes the method return null.
                XmlFileData = strQBXmlStr;
                // GetElementsByTagName matches order elements at any depth in the response, in
                // document order.
                XmlNodeList SalesOrderNodeList = SalesOrderXMLDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());
                // Records are added in the order their elements appear in the response, after any
                // records already in this collection.
                foreach (XmlNode SalesOrderNodes in SalesOrderNodeList)
                {
                    // Cancellation is checked once per order, before that order is parsed. An
                    // order already being parsed is always finished and added.
                    if (!bgWorker.CancellationPending)
                    {
                        // LineIndex and LineGroupIndex restart at zero, so every order's lines and
                        // groups fill its arrays from slot 0.
                        iIF = new SalesOrderList();
                        LineIndex = 0;
                        LineGroupIndex = 0;
                        // This index counts nested lines over the whole order, not per group.
                        // Example: groups with three and then two nested lines fill GroupLine
                        // slots 0 to 2 and then 3 to 4, and the index ends at 5.
                        int LineGroupLineIndex = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(SalesOrderNodes.ChildNodes.Count, SalesOrderNodes.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Every per-line array has one slot per direct child of the order element.
                        // The order's lines and groups are among those children, so there are
                        // always enough slots. Example: an order with 14 children, 4 of them
                        // lines, gets arrays of length 14. Only slots 0 to 3 are filled and the
                        // rest stay null.
                        iIF.TxnLineID = new string[SalesOrderNodes.ChildNodes.Count];
                        // Every plain-line array shares this length, so any slot index that is
                        // valid for TxnLineID is valid for every other line array of the same
                        // record.
                        iIF.ItemFullName = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.Desc = new string[SalesOrderNodes.ChildNodes.Count];
                        // Quantity, Rate and Amount use nullable decimals. A line that omits the
                        // value, or sends text that does not convert, leaves null, which can be
                        // told apart from a real zero.
                        iIF.Quantity = new decimal?[SalesOrderNodes.ChildNodes.Count];
                        iIF.UOM = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.OverrideUOMFullName = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.Rate = new decimal?[SalesOrderNodes.ChildNodes.Count];
                        iIF.Amount = new decimal?[SalesOrderNodes.ChildNodes.Count];
                        // Inventory site, Invoiced, LineIsManuallyClosed and LineClass exist only
                        // for plain lines. Nested group lines have no matching arrays, so those
                        // values are not kept for them.
                        iIF.InventorySiteRefFullName = new string[SalesOrderNodes.ChildNodes.Count];
                        // Service dates are held as formatted strings, not DateTime values, so the
                        // day and month order chosen by CountryVersion is fixed into the text.
                        iIF.ServiceDate = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.SalesTaxCodeFullName = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.Other1 = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.Other2 = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.Invoiced = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.LineIsManuallyClosed = new string[SalesOrderNodes.ChildNodes.Count];
                        iIF.LineClass = new string[SalesOrderNodes.ChildNodes.Count];

                        // Group arrays get the group-line size worked out above. They are indexed
                        // by LineGroupIndex instead of LineIndex.
                        iIF.GroupTxnLineID = new string[groupLineSize];
                        // Groups are direct children of the order element, so the number of groups
                        // can never exceed ChildNodes.Count, and groupLineSize leaves a slot for
                        // every group.
                        iIF.ItemGroupFullName = new string[groupLineSize];
                        iIF.GroupDesc = new string[groupLineSize];
                        // GroupQuantity follows the same null-on-missing rule as the plain-line
                        // Quantity.
                        iIF.GroupQuantity = new decimal?[groupLineSize];
                        // Kept as the response text, with no conversion to bool.
                        iIF.IsPrintItemsInGroup = new string[groupLineSize];

                        // Arrays for lines nested inside a group. They are indexed by
                        // LineGroupLineIndex.
                        iIF.GroupLineTxnLineID = new string[groupLineSize];
                        // The GroupLine arrays need one slot per nested line, which the XPath
                        // count in groupLineSize provides. Example: an order with 9 children
                        // holding two groups of 6 nested lines each gets GroupLine arrays of
                        // length max(9, 12) = 12.
                        iIF.GroupLineItemFullName = new string[groupLineSize];
                        iIF.GroupLineDesc = new string[groupLineSize];
                        iIF.GroupLineQuantity = new decimal?[groupLineSize];
                        iIF.GroupLineUOM = new string[groupLineSize];
                        iIF.GroupLineOverrideUOM = new string[groupLineSize];
                        iIF.GroupLineRate = new decimal?[groupLineSize];
                        iIF.GroupLineAmount = new decimal?[groupLineSize];
                        iIF.GroupLineServiceDate = new string[groupLineSize];
                        iIF.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        iIF.GroupLineOther1 = new string[groupLineSize];
                        iIF.GroupLineOther2 = new string[groupLineSize];
                        // Nested lines from all groups share one run of slots, so this array
                        // records, for each nested-line slot, which group slot holds that line's
                        // group header.
                        iIF.GroupLineGroupIndex = new int?[groupLineSize];

                        // Each child is tested against every known element name. A child can match
                        // at most one name, and unknown names are skipped.
                        foreach (XmlNode SalesOrderNode in SalesOrderNodes.ChildNodes)
                        {
                            // Header fields are plain assignments, so if an element name repeats
                            // within one order, the last occurrence in document order is the value
                            // kept.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                iIF.RefNumber = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference.
                                // Other children are ignored.
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        iIF.CustomerListID = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.CustomerFullName = node.InnerText;
                                    }
                                }
                            }
                            // Only the template's FullName is kept, and a ListID inside the
                            // reference is dropped. The terms, currency, ship method, customer
                            // message and tax code references below follow the same pattern.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.TemplateRefFullName = node.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.TermsRefFullName = node.InnerText;
                                    }
                                }
                            }



                            // The currency is kept only as its name. No currency code or ID is
                            // read from the reference.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.CurrencyRefFullName = node.InnerText;
                                    }
                                }
                            }

                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Text it
                                    // cannot parse lands in the catch block.
                                    DateTime ShipDate = Convert.ToDateTime(SalesOrderNode.InnerText);
                                    iIF.ShipDate = ShipDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    iIF.ShipDate = SalesOrderNode.InnerText;
                                }
                                iIF.ShipDate = SalesOrderNode.InnerText;
                            }
                            // DueDate is stored as the element's raw text, unlike TxnDate below,
                            // which is rewritten as yyyy-MM-dd when it parses.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                iIF.DueDate = SalesOrderNode.InnerText;
                            }
                            // This is the order's own TxnID. A TxnID inside LinkedTxn goes to a
                            // separate field, because that match runs over the LinkedTxn element's
                            // children and not over the order's.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                iIF.TxnID = SalesOrderNode.InnerText;
                            }
                            // ExchangeRate and TotalAmountInHomeCurrency are kept as text with no
                            // numeric conversion, so their format is exactly what the response
                            // carries.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                iIF.ExchangeRate = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                iIF.TotalAmountInHomeCurrency = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                // The transaction date is normalised to yyyy-MM-dd when it parses,
                                // for example "03/07/2015" becomes "2015-03-07" under a US
                                // culture. Text that does not parse is stored unchanged.
                                try
                                {
                                    // An empty TxnDate element gives an empty string, which
                                    // Convert.ToDateTime rejects, so the catch stores an empty
                                    // value instead of a date.
                                    DateTime TxnDate = Convert.ToDateTime(SalesOrderNode.InnerText);
                                    iIF.TxnDate = TxnDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    iIF.TxnDate = SalesOrderNode.InnerText;
                                }
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                // Billing address parts go into the Addr, City, State, PostalCode,
                                // Country and Note fields. The shipping address below uses the
                                // ShipTo and Ship fields instead.
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    // Only Addr1 to Addr3 are read from the billing address. Any
                                    // further address-line elements fall through every branch and
                                    // are dropped.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        iIF.Addr1 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        iIF.Addr2 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        iIF.Addr3 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        iIF.City = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        iIF.State = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        iIF.PostalCode = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        iIF.Country = node.InnerText;
                                    }
                                    // Note is read only for the billing address. The shipping loop
                                    // below has no Note branch, so a note on the shipping address
                                    // is not kept.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        iIF.Note = node.InnerText;
                                    }
                                }
                            }
                            // Shipping parts go to separately named fields, so a billing address
                            // and a shipping address on the same order never overwrite each other.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        iIF.ShipToAdd1 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        iIF.ShipToAdd2 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        iIF.ShipToAdd3 = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        iIF.ShipCity = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        iIF.ShipState = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        iIF.ShipPostalCode = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        iIF.ShipCountry = node.InnerText;
                                    }
                                }
                            }
                            // As with the other references, only the ship method's FullName is
                            // stored.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.ShipMethodFullName = node.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.CustomerMsgRefFullName = node.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        iIF.CustomerSalesTaxCodeRefFullName = node.InnerText;
                                    }
                                }
                            }
                            // PONumber, FOB and Memo are copied as raw text, with no trimming or
                            // length cap.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                iIF.PONumber = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                // If the order has several LinkedTxn elements, each overwrites
                                // this field, so the last one in document order is kept.
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        iIF.LinkedTxn = node.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                iIF.FOB = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                iIF.Memo = SalesOrderNode.InnerText;
                            }
                            // The Subtotal element lands in SubTotal. Like the tax percentage and
                            // the totals below, it is kept as response text, not as a number.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                iIF.SubTotal = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                iIF.SalesTaxPercentage = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                iIF.SalesTaxTotal = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                iIF.TotalAmount = SalesOrderNode.InnerText;
                            }
                            // At order level this name fills IsManuallyClosed. The same name
                            // inside a line fills the per-line array instead, because each loop
                            // only looks at the children of the element it is walking.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                iIF.IsManuallyClosed = SalesOrderNode.InnerText;
                            }
                            // The invoiced, print and email flags are stored as the element text,
                            // so callers compare strings rather than booleans.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                iIF.IsFullyInvoiced = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                iIF.IsToBePrinted = SalesOrderNode.InnerText;
                            }
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                iIF.IsToBeEmailed = SalesOrderNode.InnerText;
                            }
                            // Other is a single order-level value. The per-line Other1 and Other2
                            // fields are read inside the line branches below.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                iIF.Other = SalesOrderNode.InnerText;
                            }
                            // One plain line element fills slot LineIndex in every line array.
                            // Fields the line leaves out stay null in that slot.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                // Each child of the line element is matched by name, so the order
                                // of fields inside a line does not affect where they are stored.
                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    if (node.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to the first
                                        // 36 and then trimmed. Example: a 40-character ID keeps
                                        // characters 0 to 35. IDs of 36 characters or fewer are
                                        // stored as they are.
                                        if (node.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps only the first 36
                                            // characters. Trim then strips whitespace from that
                                            // kept part, so a cut ID can end up shorter than 36
                                            // characters.
                                            iIF.TxnLineID[LineIndex] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs at or under the cap are not trimmed, so any
                                            // surrounding whitespace is kept as sent.
                                            iIF.TxnLineID[LineIndex] = node.InnerText;
                                        }
                                    }
                                    // Only the item's FullName is read from the item reference. An
                                    // item ListID in the reference is not kept.
                                    if (node.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item full names are capped at 159 characters in
                                                // the same way as line IDs.
                                                if (childNode.InnerText.Length > 159)
                                                {
                                                    // Example: a 170-character name keeps characters 0
                                                    // to 158 and then loses any leading or trailing
                                                    // spaces in that kept text.
                                                    iIF.ItemFullName[LineIndex] = childNode.InnerText.Remove(159, childNode.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    iIF.ItemFullName[LineIndex] = childNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Plain-line descriptions are stored whole, with no length
                                    // cap.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        iIF.Desc[LineIndex] = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // A quantity that does not convert to decimal is left null
                                        // in its slot rather than failing the whole order. Rate
                                        // and Amount below follow the same rule.
                                        try
                                        {
                                            // With the invariant culture, a dot is the decimal
                                            // separator whatever the machine's region, so "12.50"
                                            // reads as 12.50 everywhere.
                                            iIF.Quantity[LineIndex] = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The UnitOfMeasure element is stored in the UOM array.
                                    if (node.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        iIF.UOM[LineIndex] = node.InnerText;
                                    }
                                    // Only the override unit set's FullName is kept for the line.
                                    if (node.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                iIF.OverrideUOMFullName[LineIndex] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Converted with the invariant culture, like Quantity.
                                            // Text that does not convert leaves the slot null.
                                            iIF.Rate[LineIndex] = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // A missing or unconvertible amount leaves null here.
                                            // No amount is worked out from Quantity and Rate.
                                            iIF.Amount[LineIndex] = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The site name is read only for plain lines. The nested-line
                                    // branch has no inventory site handling.
                                    if (node.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                iIF.InventorySiteRefFullName[LineIndex] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Unlike Quantity, the date text is parsed with the
                                            // current culture, not the invariant one, so the same
                                            // text can read as different dates on machines with
                                            // different settings.
                                            DateTime ServiceDate = Convert.ToDateTime(node.InnerText);
                                            // Service dates are written as MM/dd/yyyy when
                                            // CountryVersion is "United States" and as dd/MM/yyyy
                                            // otherwise. For example, 7 March 2015 becomes
                                            // "03/07/2015" or "07/03/2015". Text that does not
                                            // parse is kept raw.
                                            if (CountryVersion == "United States")
                                            {
                                                iIF.ServiceDate[LineIndex] = ServiceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                iIF.ServiceDate[LineIndex] = ServiceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // The raw text is stored when parsing fails, so one
                                            // ServiceDate array can hold formatted and unformatted
                                            // dates side by side.
                                            iIF.ServiceDate[LineIndex] = node.InnerText;
                                        }
                                    }
                                    // Only the line's tax code FullName is stored.
                                    if (node.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                iIF.SalesTaxCodeFullName[LineIndex] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as raw text into the plain-line
                                    // slot.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        iIF.Other1[LineIndex] = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        iIF.Other2[LineIndex] = node.InnerText;
                                    }
                                    // Invoiced is stored per line as text.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        iIF.Invoiced[LineIndex] = node.InnerText;
                                    }
                                    // The same element name appears at order level. Inside a line
                                    // it is stored per line in LineIsManuallyClosed, not in
                                    // IsManuallyClosed.
                                    if (node.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        iIF.LineIsManuallyClosed[LineIndex] = node.InnerText;
                                    }
                                    // The class reference's FullName becomes the line's class.
                                    // Nested group lines read no class.
                                    if (node.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                iIF.LineClass[LineIndex] = childNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // The index advances once per line element, even when the line has
                                // no recognised fields. This keeps slot n aligned with the n-th
                                // line in every array.
                                LineIndex = LineIndex + 1;
                            }

                            // A group element fills slot LineGroupIndex in the group arrays. Its
                            // nested lines go into the GroupLine arrays.
                            if (SalesOrderNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // The nested-line index carries on across the groups of the order,
                                // so every group's lines follow those of the earlier groups in the
                                // GroupLine arrays.

                                foreach (XmlNode node in SalesOrderNode.ChildNodes)
                                {
                                    // The group's own TxnLineID is a direct child of the group
                                    // element, while each nested line's ID sits one level deeper,
                                    // so the two never meet in the same branch.
                                    if (node.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs use the same 36-character cap as plain
                                        // line IDs.
                                        if (node.InnerText.Length > 36)
                                        {
                                            iIF.GroupTxnLineID[LineGroupIndex] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            iIF.GroupTxnLineID[LineGroupIndex] = node.InnerText;
                                        }
                                    }
                                    // Group item names are stored without the 159-character cap
                                    // that plain-line item names get.
                                    if (node.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                iIF.ItemGroupFullName[LineGroupIndex] = childNode.InnerText;
                                            }
                                        }
                                    }

                                    // This matches only the group's own Desc. A nested line's Desc
                                    // sits inside its line element and is read in the nested
                                    // branch below.
                                    if (node.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        iIF.GroupDesc[LineGroupIndex] = node.InnerText;
                                    }
                                    if (node.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group quantity uses the invariant culture, and
                                            // text that does not convert leaves the slot null.
                                            iIF.GroupQuantity[LineGroupIndex] = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // Stored as response text per group slot.
                                    if (node.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        iIF.IsPrintItemsInGroup[LineGroupIndex] = node.InnerText;
                                    }
                                    // A nested line inside a group is parsed with the same field
                                    // rules as a plain line. Only the names and dates are stored
                                    // in the GroupLine arrays.
                                    if (node.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        // The nested line's children are walked by name, so field
                                        // order inside the nested line does not matter.
                                        foreach (XmlNode childNode in node.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs are capped at 36 characters, like
                                                // the others.
                                                if (childNode.InnerText.Length > 36)
                                                {
                                                    iIF.GroupLineTxnLineID[LineGroupLineIndex] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    iIF.GroupLineTxnLineID[LineGroupLineIndex] = childNode.InnerText;
                                                }
                                            }
                                            // Nested item names are stored whole. They have no
                                            // 159-character cap, unlike plain-line item names.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemRefchildNode in childNode.ChildNodes)
                                                {
                                                    if (itemRefchildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        iIF.GroupLineItemFullName[LineGroupLineIndex] = itemRefchildNode.InnerText;
                                                    }
                                                }
                                            }

                                            // Nested descriptions go into GroupLineDesc at the
                                            // nested-line slot and leave the plain Desc array
                                            // untouched.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            { iIF.GroupLineDesc[LineGroupLineIndex] = childNode.InnerText; }
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // Converted with the invariant culture. Text that
                                                    // does not convert leaves the nested slot null.
                                                    iIF.GroupLineQuantity[LineGroupLineIndex] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // The nested line's UnitOfMeasure goes into
                                            // GroupLineUOM.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                iIF.GroupLineUOM[LineGroupLineIndex] = childNode.InnerText;
                                            }
                                            // Only the override unit set's FullName is kept for
                                            // the nested line.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode UOMOverrideRef in childNode.ChildNodes)
                                                {
                                                    if (UOMOverrideRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        iIF.GroupLineOverrideUOM[LineGroupLineIndex] = UOMOverrideRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // Same conversion rule as the plain-line Rate:
                                                    // invariant culture, with null on failure.
                                                    iIF.GroupLineRate[LineGroupLineIndex] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // A missing or unconvertible nested amount stays
                                                    // null, and it is not worked out from rate and
                                                    // quantity.
                                                    iIF.GroupLineAmount[LineGroupLineIndex] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Nested service dates use the same
                                            // CountryVersion-dependent format as plain lines, and
                                            // the raw text is kept if parsing fails.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Parsed with the current culture, as for plain-line
                                                    // service dates.
                                                    DateTime ServiceDate = Convert.ToDateTime(childNode.InnerText);
                                                    if (CountryVersion == "United States")
                                                    {
                                                        iIF.GroupLineServiceDate[LineGroupLineIndex] = ServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        iIF.GroupLineServiceDate[LineGroupLineIndex] = ServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    // The raw text is kept when parsing fails, so nested
                                                    // service dates can also mix formats.
                                                    iIF.GroupLineServiceDate[LineGroupLineIndex] = childNode.InnerText;
                                                }
                                            }
                                            // Only the nested line's tax code FullName is stored.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childSalesTaxCodeRef in childNode.ChildNodes)
                                                {
                                                    if (childSalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        iIF.GroupLineSalesTaxCodeFullName[LineGroupLineIndex] = childSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested lines write Other1 and Other2 into the
                                            // GroupLine arrays, not those of plain lines, indexed
                                            // by the nested-line position.
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                iIF.GroupLineOther1[LineGroupLineIndex] = childNode.InnerText;
                                            }
                                            if (childNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                iIF.GroupLineOther2[LineGroupLineIndex] = childNode.InnerText;
                                            }
                                        }
                                        // Ties this nested-line slot to its group. Example: a
                                        // first group with three nested lines and a second with
                                        // two give GroupLineGroupIndex values 0, 0, 0, 1, 1 in
                                        // slots 0 to 4.
                                        iIF.GroupLineGroupIndex[LineGroupLineIndex] = LineGroupIndex;
                                        // The index advances once per nested line element, whether
                                        // or not any of its fields matched.
                                        LineGroupLineIndex++;
                                    }
                                }
                                // The group index advances once per group element, keeping group
                                // slot n aligned with the n-th group.
                                LineGroupIndex = LineGroupIndex + 1;
                            }
                        }
                        // The record is added only after all of the order's children have been
                        // read.
                        Add(iIF);
                    }
                    else
                    {
                        // On cancel, the caller gets null instead of the partial list. Orders
                        // already added remain in this collection.
                        return null;
                    }
                }
                // Clears the parsed document's nodes once every order has been read.
                SalesOrderXMLDoc.RemoveAll();
            }
            // Returns this same collection. Calling the method again appends further records after
            // the existing ones.
            return this;
        }
    }
}
