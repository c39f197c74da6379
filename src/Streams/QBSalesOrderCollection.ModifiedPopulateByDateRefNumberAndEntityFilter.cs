/*
 * Queries QuickBooks for sales orders matching a date range, a reference-number range and an
 * entity filter, then turns each returned order element into a SalesOrderList and adds it to this
 * collection. The query helper returns the whole response as one XML string. That string is parsed
 * once and kept in XmlFileData, and each order's child elements are matched by name against
 * QBXmlSalesOrderList member names. Plain lines fill the arrays indexed by i, groups fill the
 * arrays indexed by j, and lines nested in groups fill the arrays indexed by k, with
 * GroupLineGroupIndex linking each nested line back to its group. The background worker of the
 * open TransactionImporter form is polled once per order, so a cancel request stops the run before
 * the next order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using TransactionImporter;
using BriveVel;
using Streams;

namespace Streams
{
   public partial class QBSalesOrderCollection :Collection<SalesOrderList>
    {

        #region Public Method

        /// <summary>
        /// Returns this collection with one SalesOrderList appended per order in the response.
        /// Nothing here clears the collection first, so a second call appends to the orders already
        /// held. Returns null if the loader's cancellation is pending when an order is reached;
        /// orders added before that point stay in the collection. An empty response adds nothing
        /// and still returns this.
        /// </summary>
        public Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            //Get all the Sales Orders as XML from QuickBooks.
            string QBSalesOrderXML = string.Empty;
            // All six filter values go into one request string built by the helper, and the full
            // response comes back as XML text; an empty string means nothing is parsed below.
            QBSalesOrderXML=QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq",QBFileName,FromDate,ToDate,FromRefNum,ToRefNum, entityFilter);
            // The region's English name decides how service dates are formatted further down: the
            // value "United States" selects month-first output and any other value selects
            // day-first output.
            string cName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // i counts plain lines, j counts groups and k counts lines nested inside groups; all
            // three are reset at the start of each order.
            int i = 0, j = 0, k = 0;
            SalesOrderList QBSalesOrderDetails;
            // Requires a form registered under the name TransactionImporter to be open; otherwise
            // the cast yields null and reading its worker on the next line throws.
            TransactionImporter.TransactionImporter ImportInvoice = ((TransactionImporter.TransactionImporter)(Application.OpenForms["TransactionImporter"]));
            // Only the worker's CancellationPending flag is read here; progress is never reported
            // from this method.
            BackgroundWorker QBSalesOrderLoader = ImportInvoice.backgroundWorkerQBItemLoader;
            if (QBSalesOrderXML != string.Empty)
            {
                XmlDocument outputXMLDoc = new XmlDocument();
                // LoadXml throws on malformed text and nothing here catches it, so a bad response
                // propagates to the caller before any order is added.
                outputXMLDoc.LoadXml(QBSalesOrderXML);
                // The raw response is stored on the collection before any order is parsed, so it
                // is kept even if parsing stops early on cancellation.
                XmlFileData = QBSalesOrderXML;
                // GetElementsByTagName matches order elements at any depth, so orders are found
                // wherever they sit inside the response envelope.
                XmlNodeList SalesOrderElementList = outputXMLDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());
                foreach (XmlNode SalesOrderNodeList in SalesOrderElementList)
                {
                    // Cancellation is checked once per order, before that order is built, never
                    // inside the loop over its children; an order already started is always
                    // finished and added.
                    if (!QBSalesOrderLoader.CancellationPending)
                    {
                        // A new object per order, so header fields left unset by a missing element
                        // stay at their defaults rather than carrying over from the previous
                        // order.
                        QBSalesOrderDetails = new SalesOrderList();
                        // The line and group indexes start again for each order, so the first line
                        // and the first group of every order go into slot 0.
                        i = 0;
                        j = 0;
                        k = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(SalesOrderNodeList.ChildNodes.Count, SalesOrderNodeList.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Plain-line arrays get one slot per direct child of the order, which is
                        // always at least the number of line elements. For example, 20 children
                        // with 3 lines fill slots 0 to 2 and leave the other 17 slots null.
                        QBSalesOrderDetails.TxnLineID = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.ItemFullName = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Desc = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Quantity = new decimal?[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.UOM = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.OverrideUOMFullName = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Rate = new decimal?[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Amount = new decimal?[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.InventorySiteRefFullName = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.ServiceDate = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.SalesTaxCodeFullName = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Other1 = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Other2 = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.Invoiced = new String[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.LineIsManuallyClosed = new string[SalesOrderNodeList.ChildNodes.Count];
                        QBSalesOrderDetails.LineClass = new string[SalesOrderNodeList.ChildNodes.Count];
                        // Group-level arrays are indexed by j, and the group count can never
                        // exceed the child count, so groupLineSize also covers every group. For
                        // example, 8 children with two groups holding 12 nested lines in total
                        // gives size 12.
                        QBSalesOrderDetails.GroupTxnLineID = new string[groupLineSize];
                        QBSalesOrderDetails.ItemGroupFullName = new string[groupLineSize];
                        QBSalesOrderDetails.GroupDesc = new string[groupLineSize];
                        QBSalesOrderDetails.GroupQuantity = new decimal?[groupLineSize];
                        QBSalesOrderDetails.IsPrintItemsInGroup = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineTxnLineID = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineItemFullName = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineDesc = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineQuantity = new decimal?[groupLineSize];
                        QBSalesOrderDetails.GroupLineUOM = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineOverrideUOM = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineRate = new decimal?[groupLineSize];
                        QBSalesOrderDetails.GroupLineAmount = new decimal?[groupLineSize];
                        QBSalesOrderDetails.GroupLineServiceDate = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineOther1 = new string[groupLineSize];
                        QBSalesOrderDetails.GroupLineOther2 = new string[groupLineSize];
                        // For each nested line, this holds the j of the group that contained it;
                        // it is the only link between the GroupLine arrays and the group arrays.
                        QBSalesOrderDetails.GroupLineGroupIndex = new int?[groupLineSize];
                        // Each child is tested against every element name with separate if
                        // statements, so the order of the children does not matter for header
                        // fields; only line and group elements depend on order, because they take
                        // the next index.
                        foreach (XmlNode SalesOrderChildNode in SalesOrderNodeList.ChildNodes)
                        {
                            // Names are compared with ordinal, case-sensitive string equality
                            // against the enum member's name, so an element whose name differs
                            // only in case is ignored.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                QBSalesOrderDetails.RefNumber = SalesOrderChildNode.InnerText;
                            }
                            // Inside reference elements, only the ListID and FullName children are
                            // read, and if a name repeats, the last occurrence wins.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode CustomerNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (CustomerNode.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        QBSalesOrderDetails.CustomerListID = CustomerNode.InnerText;
                                    }
                                    if (CustomerNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.CustomerFullName = CustomerNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode TemplateChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (TemplateChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.TemplateRefFullName = TemplateChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (TermsChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.TermsRefFullName = TermsChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (CurrencyChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.CurrencyRefFullName = CurrencyChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(SalesOrderChildNode.InnerText);
                                    QBSalesOrderDetails.ShipDate = dueDate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    QBSalesOrderDetails.ShipDate = SalesOrderChildNode.InnerText;
                                }
                                QBSalesOrderDetails.ShipDate = SalesOrderChildNode.InnerText;
                            }
                            // The due date is stored as the raw element text without the
                            // reformatting applied to the transaction date.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                QBSalesOrderDetails.DueDate = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                QBSalesOrderDetails.TxnID = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                QBSalesOrderDetails.ExchangeRate = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                QBSalesOrderDetails.TotalAmountInHomeCurrency = SalesOrderChildNode.InnerText;
                            }
                            // The transaction date is normalised to year-month-day text when it
                            // parses; Convert.ToDateTime uses the current culture.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime temp = (Convert.ToDateTime(SalesOrderChildNode.InnerText));
                                    QBSalesOrderDetails.TxnDate = temp.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    // When the text cannot be parsed as a date, it is kept
                                    // unchanged, so TxnDate may hold a value that is not in
                                    // year-month-day form.
                                    QBSalesOrderDetails.TxnDate = (SalesOrderChildNode.InnerText);
                                }
                            }
                            // Billing address parts map onto the unprefixed address fields, and
                            // the Note child is read only from the billing address.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode billChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        QBSalesOrderDetails.Addr1 = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        QBSalesOrderDetails.Addr2 = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        QBSalesOrderDetails.Addr3 = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        QBSalesOrderDetails.City = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        QBSalesOrderDetails.State = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        QBSalesOrderDetails.PostalCode = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        QBSalesOrderDetails.Country = billChildNode.InnerText;
                                    }
                                    if (billChildNode.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        QBSalesOrderDetails.Note = billChildNode.InnerText;
                                    }
                                }

                            }
                            // Shipping address parts go to the Ship-prefixed fields; the same
                            // child names as in the billing address are matched, apart from Note.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShippingChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipToAdd1 = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipToAdd2 = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipToAdd3 = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipCity = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipState = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipPostalCode = ShippingChildNode.InnerText;
                                    }
                                    if (ShippingChildNode.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipCountry = ShippingChildNode.InnerText;
                                    }
                                }

                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipMethodChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (ShipMethodChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.ShipMethodFullName = ShipMethodChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (CustomerMsgChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.CustomerMsgRefFullName = CustomerMsgChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        QBSalesOrderDetails.CustomerSalesTaxCodeRefFullName = CustomerSalesTaxCodeChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                QBSalesOrderDetails.PONumber = SalesOrderChildNode.InnerText;
                            }
                            // Each LinkedTxn element overwrites the same field, so with several
                            // linked transactions only the TxnID of the last one in document order
                            // is kept.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (LinkedChildNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        QBSalesOrderDetails.LinkedTxn = LinkedChildNode.InnerText;
                                    }
                                }
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                QBSalesOrderDetails.FOB = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                QBSalesOrderDetails.Memo = SalesOrderChildNode.InnerText;
                            }
                            // The subtotal, tax and total values are kept as the raw strings from
                            // the response, unlike line amounts, which are parsed to decimals.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                QBSalesOrderDetails.SubTotal = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                QBSalesOrderDetails.SalesTaxPercentage = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                QBSalesOrderDetails.SalesTaxTotal = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                QBSalesOrderDetails.TotalAmount = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                QBSalesOrderDetails.IsManuallyClosed = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                QBSalesOrderDetails.IsFullyInvoiced = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                QBSalesOrderDetails.IsToBePrinted = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                QBSalesOrderDetails.IsToBeEmailed = SalesOrderChildNode.InnerText;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                QBSalesOrderDetails.Other = SalesOrderChildNode.InnerText;
                            }
                            // A direct line of the order fills slot i of every plain-line array;
                            // fields missing from that line leave their slot null.
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode AccChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed. For example, a 40-character
                                        // ID keeps characters 0 to 35, and any trailing spaces in
                                        // that part are removed.
                                        if (AccChildNode.InnerText.Length > 36)
                                        {
                                            QBSalesOrderDetails.TxnLineID[i] = AccChildNode.InnerText.Remove(36, AccChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBSalesOrderDetails.TxnLineID[i] = AccChildNode.InnerText;
                                        }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (itemChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item names longer than 159 characters are cut to
                                                // the first 159 and trimmed; shorter names are kept
                                                // as they are.
                                                if (itemChildNode.InnerText.Length > 159)
                                                {
                                                    QBSalesOrderDetails.ItemFullName[i] = itemChildNode.InnerText.Remove(159, itemChildNode.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    QBSalesOrderDetails.ItemFullName[i] = itemChildNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        QBSalesOrderDetails.Desc[i] = AccChildNode.InnerText;
                                    }
                                    // Quantity is parsed with the invariant culture, so a decimal
                                    // point is expected whatever the machine's region: "12.50"
                                    // becomes 12.50. Text that fails to parse is swallowed and
                                    // leaves the slot null.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                           QBSalesOrderDetails.Quantity[i]=Convert.ToDecimal(AccChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        QBSalesOrderDetails.UOM[i] = AccChildNode.InnerText;
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode OverideUOMSetChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (OverideUOMSetChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                QBSalesOrderDetails.OverrideUOMFullName[i] = OverideUOMSetChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount follow the same rule as Quantity: parsing
                                    // uses the invariant culture, and a failure leaves the
                                    // nullable slot empty instead of stopping the import.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                         QBSalesOrderDetails.Rate[i] = Convert.ToDecimal(AccChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            QBSalesOrderDetails.Amount[i] = Convert.ToDecimal(AccChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (InventorySiteChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                QBSalesOrderDetails.InventorySiteRefFullName[i] = InventorySiteChildNode.InnerText;
                                            }
                                        }
                                    }
                                    // The service date is parsed with the current culture and
                                    // rewritten as text; if it does not parse, the original
                                    // element text is stored instead.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime temp = Convert.ToDateTime(AccChildNode.InnerText);
                                            // Only this exact English region name gives
                                            // month/day/year output; every other region, including
                                            // other English-speaking ones, gets day/month/year.
                                            if (cName == "United States")
                                            {
                                                QBSalesOrderDetails.ServiceDate[i] = temp.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                QBSalesOrderDetails.ServiceDate[i] = temp.ToString("dd/MM/yyyy"); 
                                            }
                                        }
                                        catch { 
                                            QBSalesOrderDetails.ServiceDate[i] = AccChildNode.InnerText; }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                QBSalesOrderDetails.SalesTaxCodeFullName[i] = SalesTaxCodeChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        QBSalesOrderDetails.Other1[i] = AccChildNode.InnerText;
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        QBSalesOrderDetails.Other2[i] = AccChildNode.InnerText;
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        QBSalesOrderDetails.Invoiced[i] = AccChildNode.InnerText;
                                    }
                                    // The line-level closed flag goes to LineIsManuallyClosed,
                                    // while the same element name at order level fills
                                    // IsManuallyClosed.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        QBSalesOrderDetails.LineIsManuallyClosed[i] = AccChildNode.InnerText;
                                    }
                                    // The line's class is read from the FullName inside ClassRef;
                                    // if that child is absent, LineClass keeps a null slot.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode classRefChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (classRefChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                QBSalesOrderDetails.LineClass[i] = classRefChildNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // The counter advances once per line element, even if that line
                                // had none of the fields read above, so slot positions always
                                // match line order in the XML.
                                i++;
                            }
                            if (SalesOrderChildNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // The group-line counter carries on across the groups of the order.
                                // Lines inside a group are therefore indexed by their position
                                // among all the order's group lines.
                                foreach (XmlNode AccChildNode in SalesOrderChildNode.ChildNodes)
                                {
                                    // Group IDs are cut to 36 characters and trimmed in the same
                                    // way as plain line IDs, but they are written to slot j.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (AccChildNode.InnerText.Length > 36)
                                        {
                                            QBSalesOrderDetails.GroupTxnLineID[j] = AccChildNode.InnerText.Remove(36, AccChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBSalesOrderDetails.GroupTxnLineID[j] = AccChildNode.InnerText;
                                        }
                                    }
                                    // The group's item name is read from FullName inside
                                    // ItemGroupRef and, unlike plain-line item names, is never
                                    // truncated.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGrpChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (ItemGrpChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                QBSalesOrderDetails.ItemGroupFullName[j] = ItemGrpChildNode.InnerText;
                                            }
                                        }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        QBSalesOrderDetails.GroupDesc[j] = AccChildNode.InnerText;
                                    }
                                    // The group quantity is parsed with the invariant culture; a
                                    // failure leaves the group's slot null.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            QBSalesOrderDetails.GroupQuantity[j] = Convert.ToDecimal(AccChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        QBSalesOrderDetails.IsPrintItemsInGroup[j] = AccChildNode.InnerText;
                                    }
                                    // Each nested line writes to slot k of the GroupLine arrays.
                                    // Its item name is stored untruncated, while its line ID is
                                    // cut to 36 characters.
                                    if (AccChildNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode GropuSalesChildNode in AccChildNode.ChildNodes)
                                        {
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (GropuSalesChildNode.InnerText.Length > 36)
                                                {
                                                    QBSalesOrderDetails.GroupLineTxnLineID[k] = GropuSalesChildNode.InnerText.Remove(36, GropuSalesChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBSalesOrderDetails.GroupLineTxnLineID[k] = GropuSalesChildNode.InnerText;
                                                }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode itemChildNode in GropuSalesChildNode.ChildNodes)
                                                {
                                                    if (itemChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        QBSalesOrderDetails.GroupLineItemFullName[k] = itemChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                QBSalesOrderDetails.GroupLineDesc[k] = GropuSalesChildNode.InnerText;
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    QBSalesOrderDetails.GroupLineQuantity[k] = Convert.ToDecimal(GropuSalesChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                QBSalesOrderDetails.GroupLineUOM[k] = GropuSalesChildNode.InnerText;
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode OverideUOMSetChildNode in GropuSalesChildNode.ChildNodes)
                                                {
                                                    if (OverideUOMSetChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        QBSalesOrderDetails.GroupLineOverrideUOM[k] = OverideUOMSetChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBSalesOrderDetails.GroupLineRate[k] = Convert.ToDecimal(GropuSalesChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBSalesOrderDetails.GroupLineAmount[k] = Convert.ToDecimal(GropuSalesChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // Nested-line service dates use the same region rule
                                            // and raw-text fallback as plain lines.
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime temp = Convert.ToDateTime(GropuSalesChildNode.InnerText);
                                                    if (cName == "United States")
                                                    {
                                                        QBSalesOrderDetails.GroupLineServiceDate[k] = temp.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        QBSalesOrderDetails.GroupLineServiceDate[k] = temp.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch {
                                                    QBSalesOrderDetails.GroupLineServiceDate[k] = GropuSalesChildNode.InnerText; }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeChildNode in GropuSalesChildNode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeChildNode.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        QBSalesOrderDetails.GroupLineSalesTaxCodeFullName[k] = SalesTaxCodeChildNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                QBSalesOrderDetails.GroupLineOther1[k] = GropuSalesChildNode.InnerText;
                                            }
                                            if (GropuSalesChildNode.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                QBSalesOrderDetails.GroupLineOther2[k] = GropuSalesChildNode.InnerText;
                                            }
                                        }
                                        // Records which group this nested line belongs to. For
                                        // example, group A with two lines followed by group B with
                                        // one line gives k 0 and 1 the value 0, and k 2 the value
                                        // 1.
                                        QBSalesOrderDetails.GroupLineGroupIndex[k] = j;
                                        // The counter advances once per line inside the group, so
                                        // the first line of a later group writes to the slot after
                                        // the earlier group's lines.
                                        k++;
                                    }
                                }
                                // j advances once per group element, after all of its nested lines
                                // are stored, so every nested line of a group records the same
                                // group index.
                                j++;
                            }
                        }
                        // Add the details in the list
                       Add(QBSalesOrderDetails);
                    }
                    else
                    {
                        // Cancellation returns null instead of the partly filled collection, so
                        // callers must check for null; the document is not cleared on this path.
                        return null;
                    }
                }
                // Drops all nodes of the parsed document once every order has been copied out;
                // only the string kept in XmlFileData remains.
                outputXMLDoc.RemoveAll();
            }
            // Returns the collection itself; the orders from this call follow any orders it
            // already held.
            return this;
        }
        #endregion
    }
}
