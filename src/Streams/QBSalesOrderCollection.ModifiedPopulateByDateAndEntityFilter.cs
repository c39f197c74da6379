/*
 * Runs a sales order query for a date range and entity filter through QBCommonUtilities, parses
 * the XML text that comes back and appends one SalesOrderList to this collection for each
 * SalesOrderRet element. Header fields are copied as strings. Lines that sit directly under an
 * order fill parallel per-line arrays by line position. Groups and the lines nested inside them
 * fill their own parallel arrays, and GroupLineGroupIndex ties each nested line back to its group.
 * Before each order is parsed, the background worker of the open TransactionImporter form is
 * checked, and a pending cancellation makes the method return null instead of the collection.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Xml;
using System.Linq;
using System.ComponentModel;
using BriveVel;

namespace Streams
{
    #region Collections
    
    // Collections class for SalesOrder_.
    public partial class QBSalesOrderCollection : System.Collections.ObjectModel.Collection<SalesOrderList>
    {

        #region modifiedmethods

        /// <summary>
        /// Returns this collection after appending the parsed orders. Nothing is cleared first, so
        /// orders from earlier calls on the same instance stay ahead of the new ones. QBFileName,
        /// the two dates and entityFilter go unchanged to the query call. If the query text is
        /// empty, the collection is returned as it was. If cancellation is seen between orders,
        /// null is returned and the orders already added stay in the collection. The method reads
        /// XML only; it builds no request of its own beyond the one call.
        /// </summary>
        public System.Collections.ObjectModel.Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate , string entityFilter)
        {
  // Declared once for the whole method, but reset to zero for every order inside the loop, so only
  // that per-order reset decides where an order's first direct line lands.
  int headerCountSalesOrder = 0;
            string xmlOut = string.Empty;
            //Method to generate the Xml output data
            xmlOut = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // A fresh SalesOrderList is made for each SalesOrderRet, so arrays and header values
            // never carry over from one order to the next.
            SalesOrderList objSalesOrder;
            // Counts the line groups met so far in the current order. It indexes the group arrays
            // and is also copied into GroupLineGroupIndex for each nested line.
            int lineGroupCountSalesOrder = 0;  
           
            // Requires a form named TransactionImporter to be open and to be of this type.
            // OpenForms yields null for a name it does not hold, and reading the worker on the
            // next line would then throw a NullReferenceException.
            TransactionImporter.TransactionImporter mc = (TransactionImporter.TransactionImporter)(System.Windows.Forms.Application.OpenForms["TransactionImporter"]);
            // Only CancellationPending is read from this worker; no progress is reported from this
            // method.
            BackgroundWorker worker = mc.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The English region name of the current Windows region, not anything from the company
            // file. It is compared with the exact text "United States" to choose month-first or
            // day-first service date strings.
            string powerRegionalSetting = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            
            
            // An empty response skips all parsing and the collection comes back unchanged. Text
            // that is not well-formed XML makes LoadXml throw, and nothing here catches that.
            if (xmlOut != string.Empty)
            {
                #region Write logic to populate objects from output xml file data

                //Read the file contents
                doc.LoadXml(xmlOut);
                //Read data from xml file
                XmlFileData = xmlOut;

                //Getting Node from Xml            
                var salesOrderNodes = doc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());
                // GetElementsByTagName finds SalesOrderRet elements at any depth and in document
                // order, so orders are added in the same order the response lists them.
                foreach (XmlNode CustomNode1 in salesOrderNodes)
                {

                    // Cancellation is checked once per order, before any of that order is read. An
                    // order that has started parsing always finishes and is added before the next
                    // check.
                    if (worker.CancellationPending != true)
                    {
                        #region Processing for Parent Node SalesOrder

                        // Every array below is allocated before the children are read, so a field
                        // that never shows up for a line leaves that slot null (or null decimal)
                        // and not missing.
                        objSalesOrder = new SalesOrderList();
                        #region Defaults

                        // The line and group indexes restart at zero for every order, so line n of
                        // this order is written to slot n of each per-line array.
                        headerCountSalesOrder = 0;
                        lineGroupCountSalesOrder = 0;
                        // Declared inside the order loop, so it also starts at zero for every
                        // order. It indexes the GroupLine arrays only.
                        int recordCountLine = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(CustomNode1.ChildNodes.Count, CustomNode1.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);

                        // Direct-line arrays get one slot per child of the order. Each direct line
                        // is a single child, so headerCountSalesOrder can never pass the array
                        // length. Example: an order with 30 children, 3 of them lines, fills slots
                        // 0 to 2 and leaves 27 trailing null slots in every one of these arrays.
                        objSalesOrder.TxnLineID = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.ItemFullName = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Desc = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Quantity = new Nullable<decimal>[CustomNode1.ChildNodes.Count];
                        objSalesOrder.UOM = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.OverrideUOMFullName = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Rate = new Nullable<decimal>[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Amount = new Nullable<decimal>[CustomNode1.ChildNodes.Count];
                        objSalesOrder.InventorySiteRefFullName = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.ServiceDate = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.SalesTaxCodeFullName = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Other1 = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Other2 = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.Invoiced = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.LineIsManuallyClosed = new string[CustomNode1.ChildNodes.Count];
                        objSalesOrder.LineClass = new string[CustomNode1.ChildNodes.Count];
                       

                        //Initializing the default values for group fields objSalesOrder
                     
                        objSalesOrder.GroupTxnLineID = new string[groupLineSize];
                        // Group arrays use groupLineSize. A group is one child of the order, so
                        // the group count can never exceed ChildNodes.Count, which groupLineSize
                        // is never below. Example: 10 children with one group holding 12 lines
                        // gives Max(10, 12) = 12 slots here and in every GroupLine array.
                        objSalesOrder.ItemGroupFullName = new string[groupLineSize];
                        objSalesOrder.GroupDesc = new string[groupLineSize];
                        objSalesOrder.GroupQuantity = new Nullable<decimal>[groupLineSize];
                        objSalesOrder.IsPrintItemsInGroup = new string[groupLineSize];

                        // GroupLine arrays are indexed by recordCountLine, which counts nested
                        // lines across every group of the order. The XPath count in groupLineSize
                        // covers all of those lines, so the index stays inside the bounds.
                        objSalesOrder.GroupLineTxnLineID = new string[groupLineSize];
                        objSalesOrder.GroupLineItemFullName = new string[groupLineSize];
                        objSalesOrder.GroupLineDesc = new string[groupLineSize];
                        objSalesOrder.GroupLineQuantity = new Nullable<decimal>[groupLineSize];
                        objSalesOrder.GroupLineUOM = new string[groupLineSize];
                        objSalesOrder.GroupLineOverrideUOM = new string[groupLineSize];
                        objSalesOrder.GroupLineRate = new Nullable<decimal>[groupLineSize];
                        objSalesOrder.GroupLineAmount = new Nullable<decimal>[groupLineSize];
                        objSalesOrder.GroupLineServiceDate = new string[groupLineSize];
                        objSalesOrder.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objSalesOrder.GroupLineOther1 = new string[groupLineSize];
                        objSalesOrder.GroupLineOther2 = new string[groupLineSize];
                        // Nullable ints, so a slot with no nested line stays null and cannot be
                        // confused with a line that belongs to group 0.
                        objSalesOrder.GroupLineGroupIndex = new int?[groupLineSize];
         
                        #endregion

                        // Each child is tested against every known element name with separate ifs,
                        // and at most one of them is expected to match. string.Equals is ordinal
                        // and case-sensitive, so element names must match the enum member names
                        // exactly. Children with names that are not listed are passed over without
                        // error.
                        foreach (XmlNode ChildNode1 in CustomNode1.ChildNodes)
                        {
                            #region " --------------------Node 1-------------------"
                            // RefNumber is copied as sent, with no trimming or length limit.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                objSalesOrder.RefNumber = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                               // Only ListID and FullName are read from the customer reference. If
                               // either one occurs more than once, the last value in document
                               // order wins.
                               foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        objSalesOrder.CustomerListID = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.CustomerFullName = ChildNode2.InnerText;
                                    }
                                }
                            }

                            // Only FullName is kept from the template reference; any ListID inside
                            // it is ignored.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.TemplateRefFullName = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // Terms are stored by FullName alone, like the template and currency
                            // references.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.TermsRefFullName = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // The currency FullName is stored as text; no currency lookup or
                            // conversion happens here.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.CurrencyRefFullName = ChildNode2.InnerText;
                                    }
                                }
                            }

                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime tempdate = Convert.ToDateTime(ChildNode1.InnerText);
                                    objSalesOrder.ShipDate = tempdate.ToString("yyyy-MM-dd");

                                }
                                catch
                                {
                                    objSalesOrder.ShipDate = ChildNode1.InnerText;
                                }
                                objSalesOrder.ShipDate = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                          // DueDate is stored exactly as sent, without the yyyy-MM-dd rewriting
                          // that TxnDate gets.
                          objSalesOrder.DueDate = ChildNode1.InnerText;
                            }
                            // The order-level TxnID. A TxnID inside a LinkedTxn is read by its own
                            // branch, because this test sees only direct children of the order.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                objSalesOrder.TxnID = ChildNode1.InnerText;
                            }
                            // Exchange rate and the header totals stay strings. Unlike the line
                            // amounts, they are not parsed as numbers.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                objSalesOrder.ExchangeRate = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                objSalesOrder.TotalAmountInHomeCurrency = ChildNode1.InnerText;
                            }
                            // TxnDate is made uniform when it can be parsed.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. On
                                    // success the value is written back as yyyy-MM-dd, so the
                                    // stored text no longer depends on the machine locale.
                                    DateTime tempdate = Convert.ToDateTime(ChildNode1.InnerText);
                                    objSalesOrder.TxnDate = tempdate.ToString("yyyy-MM-dd");

                                }
                                catch
                                {
                                    // Text the current culture cannot parse is kept as received,
                                    // so TxnDate may hold either the normalised form or the raw
                                    // form.
                                    objSalesOrder.TxnDate = ChildNode1.InnerText;
                                }
                            }
                            // Bill address parts go to the plain Addr, City, State, PostalCode,
                            // Country and Note fields. Each part overwrites any earlier value with
                            // the same name.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        objSalesOrder.Addr1 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        objSalesOrder.Addr2 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        objSalesOrder.Addr3 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        objSalesOrder.City = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        objSalesOrder.State = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        objSalesOrder.PostalCode = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        objSalesOrder.Country = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        objSalesOrder.Note = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // Uses the same element names as the bill address but writes to the
                            // ShipTo and Ship fields. There is no branch for Note here, so a Note
                            // inside ShipAddress is not stored.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        objSalesOrder.ShipToAdd1 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        objSalesOrder.ShipToAdd2 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        objSalesOrder.ShipToAdd3 = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        objSalesOrder.ShipCity = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        objSalesOrder.ShipState = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        objSalesOrder.ShipPostalCode = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        objSalesOrder.ShipCountry = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // Only the shipping method's FullName is kept.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.ShipMethodFullName = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // Only the customer message's FullName is kept.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.CustomerMsgRefFullName = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // Header-level tax code FullName; line tax codes are read into their
                            // own arrays further down.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        objSalesOrder.CustomerSalesTaxCodeRefFullName = ChildNode2.InnerText;
                                    }
                                }
                            }
                            // PONumber is copied as sent.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                objSalesOrder.PONumber = ChildNode1.InnerText;
                            }
                            // Each LinkedTxn child overwrites LinkedTxn. With several links on one
                            // order, only the TxnID of the last one in document order is kept.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        objSalesOrder.LinkedTxn = ChildNode2.InnerText;
                                    }
                                }
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                objSalesOrder.FOB = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                objSalesOrder.Memo = ChildNode1.InnerText;
                            }
                            // The Subtotal element fills the SubTotal property and stays text.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                objSalesOrder.SubTotal = ChildNode1.InnerText;
                            }
                            // The percentage is kept as text, exactly as it appears in the
                            // response.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                objSalesOrder.SalesTaxPercentage = ChildNode1.InnerText;
                            }

                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                objSalesOrder.SalesTaxTotal = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                objSalesOrder.TotalAmount = ChildNode1.InnerText;
                            }
                            // Order-level closed flag. The same element name inside a line goes to
                            // LineIsManuallyClosed, because this test runs only on children of the
                            // order.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                objSalesOrder.IsManuallyClosed = ChildNode1.InnerText;
                            }
                            // Flag text is stored as received, with no conversion to bool.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                objSalesOrder.IsFullyInvoiced = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                objSalesOrder.IsToBePrinted = ChildNode1.InnerText;
                            }
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                objSalesOrder.IsToBeEmailed = ChildNode1.InnerText;
                            }
                            // Header-level Other. Line-level Other1 and Other2 are handled in the
                            // line branches.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                objSalesOrder.Other = ChildNode1.InnerText;
                            }
                            #region " --------------------Header DataList-------------------"
                            // Handles direct lines only; lines nested inside a group are reached
                            // through the group branch. After each line element the counter moves
                            // on by one, even if none of that line's fields were recognised, so
                            // slot n always belongs to the nth direct line.
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // TxnLineID values longer than 36 characters are cut down.
                                        // Remove(36, Length - 36) drops everything from index 36
                                        // on, and Trim then strips whitespace from both ends.
                                        if (ChildNode2.InnerText.Length > 36)
                                        {
                                            // Example: a 40-character ID keeps characters 0 to 35.
                                            // If that slice ends in spaces, the stored value is
                                            // shorter than 36. Values of 36 characters or fewer
                                            // are stored untouched, without trimming.
                                            objSalesOrder.TxnLineID[headerCountSalesOrder] = ChildNode2.InnerText.Remove(36, (ChildNode2.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            objSalesOrder.TxnLineID[headerCountSalesOrder] = ChildNode2.InnerText;
                                        }

                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item full names over 159 characters are cut to the
                                                // first 159 and then trimmed. Shorter names are
                                                // stored exactly as received.
                                                if (ChildNode3.InnerText.Length > 159)
                                                {
                                                    objSalesOrder.ItemFullName[headerCountSalesOrder] = ChildNode3.InnerText.Remove(159, (ChildNode3.InnerText.Length - 159)).Trim();
                                                  
                                                }
                                                else
                                                {
                                                    objSalesOrder.ItemFullName[headerCountSalesOrder] = ChildNode3.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        // Description text is stored in full, with no length
                                        // limit.
                                        objSalesOrder.Desc[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // A quantity that Convert.ToDecimal cannot parse is
                                        // swallowed, so the slot stays null rather than aborting
                                        // the whole import. Conversion uses the invariant culture.
                                        try
                                        {
                                            objSalesOrder.Quantity[headerCountSalesOrder] = Convert.ToDecimal(ChildNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure text is stored as sent.
                                        objSalesOrder.UOM[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    // Only FullName is read from the override unit-of-measure set
                                    // reference.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrder.OverrideUOMFullName[headerCountSalesOrder] = ChildNode3.InnerText;
                                            }
                                        }
                                    }
                                    // Rate follows the Quantity rule: it is parsed with the
                                    // invariant culture, so "12.50" reads as 12.50 on any locale,
                                    // and a failed parse leaves the slot null.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            objSalesOrder.Rate[headerCountSalesOrder] = Convert.ToDecimal(ChildNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // Amount is parsed the same way as Rate. A value that cannot
                                    // be parsed leaves a null slot and does not stop the order.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            objSalesOrder.Amount[headerCountSalesOrder] = Convert.ToDecimal(ChildNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The inventory site is stored by FullName for this line's
                                    // slot.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrder.InventorySiteRefFullName[headerCountSalesOrder] = ChildNode3.InnerText;
                                            }
                                        }
                                    }
                                    // ServiceDate is parsed with the current culture and then
                                    // written back with a format that depends on the region, not
                                    // with the yyyy-MM-dd form used for TxnDate.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dtOrderDate = Convert.ToDateTime(ChildNode2.InnerText);
                                            // An exact match on the English region name gives
                                            // month-first text. Every other region, including
                                            // English-speaking ones, gets day-first text. The
                                            // four-digit year ends both forms.
                                            if (powerRegionalSetting == "United States")
                                            {
                                                objSalesOrder.ServiceDate[headerCountSalesOrder] = dtOrderDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                objSalesOrder.ServiceDate[headerCountSalesOrder] = dtOrderDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // Text that cannot be parsed is kept as received, so a
                                            // single array can mix formatted and raw dates.
                                            objSalesOrder.ServiceDate[headerCountSalesOrder] = ChildNode2.InnerText;
                                        }
                                    }
                                    // The line's tax code FullName goes to its own array, separate
                                    // from the header's customer tax code.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrder.SalesTaxCodeFullName[headerCountSalesOrder] = ChildNode3.InnerText;
                                            }
                                        }
                                    }

                                    // Line-level Other1 and Other2 are written into their own
                                    // arrays; group lines use the GroupLine ones.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        objSalesOrder.Other1[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        objSalesOrder.Other2[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        // The Invoiced flag is kept as text for each line slot.
                                        objSalesOrder.Invoiced[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        // The per-line closed flag. It shares its element name
                                        // with the order-level flag but is written to the line
                                        // array.
                                        objSalesOrder.LineIsManuallyClosed[headerCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    // The class FullName is stored per line in LineClass; no
                                    // header-level class is read here.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrder.LineClass[headerCountSalesOrder] = ChildNode3.InnerText;
                                            }
                                        }
                                    }
                                }
                                ///End
                                headerCountSalesOrder = headerCountSalesOrder + 1;
                            }

                            #endregion

                            #region " --------------------Custom Groups-------------------"
                       

                                /// SalesOrderLineGroupRet  ///
                            if (ChildNode1.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // recordCountLine carries on across the groups of the order and
                                // indexes the GroupLine* arrays. Lines from a later group therefore
                                // follow those of the earlier groups.
                                foreach (XmlNode ChildNode2 in ChildNode1.ChildNodes)
                                {
                                    // A group's own TxnLineID goes into the group arrays at the
                                    // group's index and uses the same 36-character cut and trim as
                                    // direct lines.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (ChildNode2.InnerText.Length > 36)
                                        {
                                            objSalesOrder.GroupTxnLineID[lineGroupCountSalesOrder] = ChildNode2.InnerText.Remove(36, (ChildNode2.InnerText.Length - 36)).Trim();

                                        }
                                        else
                                        {
                                            objSalesOrder.GroupTxnLineID[lineGroupCountSalesOrder] = ChildNode2.InnerText;
                                        }

                                    }
                                    // The item group FullName is stored whole; the 159-character
                                    // cut applies only to direct-line items.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                objSalesOrder.ItemGroupFullName[lineGroupCountSalesOrder] = ChildNode3.InnerText;
                                            }
                                        }
                                    }
                                    // The group description goes to GroupDesc at the group's
                                    // index, separate from line descriptions.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        objSalesOrder.GroupDesc[lineGroupCountSalesOrder] = ChildNode2.InnerText;
                                    }
                                    // The group quantity uses the invariant-culture parse, and a
                                    // failure leaves a null slot.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Example: "3" becomes 3 in GroupQuantity at the index
                                            // of the current group.
                                            objSalesOrder.GroupQuantity[lineGroupCountSalesOrder] = Convert.ToDecimal(ChildNode2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The print flag is kept as text at the group's index.
                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        objSalesOrder.IsPrintItemsInGroup[lineGroupCountSalesOrder] = ChildNode2.InnerText;
                                    }














                                    ///SalesOrderLineRet ///

                                    if (ChildNode2.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {

                                        // Every field of a nested line is written to the GroupLine
                                        // arrays at recordCountLine. That counter is bumped once
                                        // after the whole line, so all fields of one line share a
                                        // single slot.
                                        foreach (XmlNode ChildNode3 in ChildNode2.ChildNodes)
                                        {
                                            // Uses the same 36-character cut and trim as
                                            // direct-line IDs.
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (ChildNode3.InnerText.Length > 36)
                                                {
                                                    objSalesOrder.GroupLineTxnLineID[recordCountLine] = ChildNode3.InnerText.Remove(36, (ChildNode3.InnerText.Length - 36)).Trim();

                                                }
                                                else
                                                {
                                                    objSalesOrder.GroupLineTxnLineID[recordCountLine] = ChildNode3.InnerText;
                                                }

                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNode4 in ChildNode3.ChildNodes)
                                                {
                                                    if (ChildNode4.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        // Nested item names are stored whole, with no length
                                                        // cut.
                                                        objSalesOrder.GroupLineItemFullName[recordCountLine] = ChildNode4.InnerText;
                                                    }
                                                }
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                // The nested line description is stored in full.
                                                objSalesOrder.GroupLineDesc[recordCountLine] = ChildNode3.InnerText;
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // The invariant-culture parse; if it fails, the
                                                    // GroupLineQuantity slot stays null.
                                                    objSalesOrder.GroupLineQuantity[recordCountLine] = Convert.ToDecimal(ChildNode3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure is stored as
                                                // sent.
                                                objSalesOrder.GroupLineUOM[recordCountLine] = ChildNode3.InnerText;
                                            }
                                            // Only FullName is read from the override set of a
                                            // nested line.
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNode4 in ChildNode3.ChildNodes)
                                                {
                                                    if (ChildNode4.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        objSalesOrder.GroupLineOverrideUOM[recordCountLine] = ChildNode4.InnerText;
                                                    }
                                                }
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested rate is parsed like the direct-line
                                                    // Rate; a failure leaves a null slot.
                                                    objSalesOrder.GroupLineRate[recordCountLine] = Convert.ToDecimal(ChildNode3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested amount is parsed the same way; a
                                                    // failure leaves a null slot.
                                                    objSalesOrder.GroupLineAmount[recordCountLine] = Convert.ToDecimal(ChildNode3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dtOrderDate = Convert.ToDateTime(ChildNode3.InnerText);
                                                    // Uses the same region test as direct lines:
                                                    // month-first only for an exact "United States"
                                                    // match, day-first otherwise, and raw text if
                                                    // parsing fails.
                                                    if (powerRegionalSetting == "United States")
                                                    {
                                                        objSalesOrder.GroupLineServiceDate[recordCountLine] = dtOrderDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        objSalesOrder.GroupLineServiceDate[recordCountLine] = dtOrderDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    objSalesOrder.GroupLineServiceDate[recordCountLine] = ChildNode3.InnerText;
                                                }
                                            }

                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ChildNode4 in ChildNode3.ChildNodes)
                                                {
                                                    if (ChildNode4.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code FullName goes to its
                                                        // own GroupLine array.
                                                        objSalesOrder.GroupLineSalesTaxCodeFullName[recordCountLine] = ChildNode4.InnerText;
                                                    }
                                                }
                                            }


                                            // Group line Other1 and Other2 go into the GroupLine
                                            // Other1 and Other2 arrays, indexed by
                                            // recordCountLine.
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                objSalesOrder.GroupLineOther1[recordCountLine] = ChildNode3.InnerText;
                                            }
                                            if (ChildNode3.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                objSalesOrder.GroupLineOther2[recordCountLine] = ChildNode3.InnerText;
                                            }


                                        }

                                        // Records which group owns this nested line.
                                        // lineGroupCountSalesOrder still holds the current group's
                                        // index, because it only moves on after all the group's
                                        // children are read. Example: group 0 with two lines and
                                        // group 1 with one line gives GroupLineGroupIndex values
                                        // 0, 0 and 1 in slots 0 to 2.
                                        objSalesOrder.GroupLineGroupIndex[recordCountLine] = lineGroupCountSalesOrder;
                                        //End
                                        recordCountLine++;
                                    }









                                }
                                // Moved on only after the whole group, so the group's own fields
                                // and all of its nested lines share one index.
                                lineGroupCountSalesOrder = lineGroupCountSalesOrder + 1;
                            }
                            #endregion

                            #endregion
                        }
                       
                        // The order is added even when it has no lines or groups; its header
                        // fields alone then carry the data.
                        Add(objSalesOrder); 

                        #endregion
                    }
                    else
                    {
                        // On cancellation, null goes back to the caller. Orders already added stay
                        // in this collection, and the parsed document is not cleared.
                        return null;
                    }
                    
                    

                    

                }
                // Empties the parsed document once every order has been read. XmlFileData still
                // holds the raw response text.
                doc.RemoveAll();



               
                              
                #endregion
            }
            // Returned also when the response was empty, so a non-null result does not by itself
            // mean any orders were found.
            return this;
        }




        #endregion
    }
    # endregion
}
