/*
 * Reads sales orders from a QuickBooks company file for a date range and turns each one into a
 * SalesOrderList record appended to this collection. PopulateSalesOrderList gets the query
 * response as one XML string from QBCommonUtilities, loads it into an XmlDocument and walks every
 * SalesOrderRet element. It matches each child's element name against enum member names.
 * Order-level values go into scalar properties of the record. Plain lines, item groups and lines
 * nested in groups go into parallel arrays indexed by the counters i, j and k, which are reset for
 * each order. Before each order the loop polls the background worker of the open
 * TransactionImporter form and returns null if cancellation is pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.ComponentModel;
using EDI.Constant;

namespace Streams
{
    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {                

        /// <summary>
        /// Returns this collection with one record added per SalesOrderRet, or null if cancellation
        /// is seen before an order is read. Records added before that point stay in the collection.
        /// An empty response skips all parsing and returns the collection as it was. Nothing in the
        /// method clears earlier contents, so a second call appends to the records of the first. A
        /// response that is not well-formed XML makes LoadXml throw, and the exception leaves this
        /// method.
        /// </summary>
        public Collection<SalesOrderList> PopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // The index i is for plain lines, j is for item groups, and k is for lines inside the
            // groups of the current order.
            int i = 0;
            int j = 0; 
            int k = 0;
            string strxmldata = string.Empty;
            // The region's English name is read once per call. It is compared with "United States"
            // wherever service dates are formatted below, and only that exact string selects
            // month-first output.
            string WhichCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // The request name and both dates go to the shared helper, which returns the whole
            // response as a single string. An empty string is the only case this method treats as
            // nothing to parse.
            strxmldata = QBCommonUtilities.GetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate);

            SalesOrderList SOlist;
            // The cancellation flag comes from the worker owned by the TransactionImporter form,
            // which is looked up by name among the open forms. The lookup therefore finds a form
            // only while that form is open.
            TransactionImporter.TransactionImporter mframe = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            BackgroundWorker bg = mframe.backgroundWorkerQBItemLoader;
            // One XmlDocument is created per call, but it is loaded only inside the non-empty
            // branch below.
            XmlDocument doc = new XmlDocument();
            if (strxmldata != string.Empty)
            {
                doc.LoadXml(strxmldata);
                // The raw response is kept in XmlFileData before any order is parsed, so it holds
                // the full text even if the loop later returns null on cancellation.
                XmlFileData = strxmldata;
                // GetElementsByTagName matches at any depth, and an enum member's ToString gives
                // its own name. Every enum member used in this method therefore serves as the XML
                // element name it matches.
                XmlNodeList oNodeLst = doc.GetElementsByTagName(BriveVel.QBXmlSalesOrderList.SalesOrderRet.ToString());
                foreach (XmlNode XN1 in oNodeLst)
                {
                    // Cancellation is checked once per order, before the order is read. An order
                    // that has already started is always finished and added.
                    if (!bg.CancellationPending)
                    {
                        SOlist = new SalesOrderList();
                        // Resetting the counters for each order makes every array index in a
                        // record start at zero.
                        i = 0;
                        j = 0;
                        k = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(XN1.ChildNodes.Count, XN1.SelectNodes(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        // Plain-line arrays get one slot per child node of the order. This bounds
                        // i, because each SalesOrderLineRet is itself a child. Slots for children
                        // that are not lines stay null. Example: an order with 20 children, 5 of
                        // them lines, fills slots 0 to 4 and leaves 15 slots null.
                        SOlist.TxnLineID = new string[XN1.ChildNodes.Count];
                        SOlist.ItemFullName = new string[XN1.ChildNodes.Count];
                        SOlist.Desc = new string[XN1.ChildNodes.Count];
                        // Numeric arrays use decimal?, so a line whose quantity is missing or
                        // fails to parse keeps null rather than zero.
                        SOlist.Quantity = new decimal?[XN1.ChildNodes.Count];

                        SOlist.UOM = new string[XN1.ChildNodes.Count];
                        SOlist.OverrideUOMFullName = new string[XN1.ChildNodes.Count];
                        SOlist.Rate = new decimal?[XN1.ChildNodes.Count];
                        SOlist.Amount = new decimal?[XN1.ChildNodes.Count];
                        SOlist.InventorySiteRefFullName = new string[XN1.ChildNodes.Count];

                        SOlist.ServiceDate = new string[XN1.ChildNodes.Count];
                        SOlist.SalesTaxCodeFullName = new string[XN1.ChildNodes.Count];
                        SOlist.Other1 = new string[XN1.ChildNodes.Count];
                        SOlist.Other2 = new string[XN1.ChildNodes.Count];
                        SOlist.Invoiced = new string[XN1.ChildNodes.Count];

                        SOlist.LineIsManuallyClosed = new string[XN1.ChildNodes.Count];
                        SOlist.LineClass = new string[XN1.ChildNodes.Count];


                        // Group arrays indexed by j and group-line arrays indexed by k share
                        // groupLineSize. Example: an order with 10 children, 2 of them groups
                        // holding 8 lines each, has 16 nested lines. groupLineSize is then max(10,
                        // 16) = 16, j reaches 2 and k reaches 16, so both fit.
                        SOlist.GroupTxnLineID = new string[groupLineSize];
                        SOlist.ItemGroupFullName = new string[groupLineSize];
                        SOlist.GroupDesc = new string[groupLineSize];

                        SOlist.GroupQuantity = new decimal?[groupLineSize];
                        SOlist.IsPrintItemsInGroup = new string[groupLineSize];
                        SOlist.GroupLineTxnLineID = new string[groupLineSize];
                        SOlist.GroupLineItemFullName = new string[groupLineSize];
                        SOlist.GroupLineDesc = new string[groupLineSize];

                        SOlist.GroupLineQuantity = new decimal?[groupLineSize];
                        SOlist.GroupLineUOM = new string[groupLineSize];
                        SOlist.GroupLineOverrideUOM = new string[groupLineSize];
                        SOlist.GroupLineRate = new decimal?[groupLineSize];
                        SOlist.GroupLineAmount = new decimal?[groupLineSize];
                        SOlist.GroupLineServiceDate = new string[groupLineSize];
                        SOlist.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        SOlist.GroupLineOther1 = new string[groupLineSize];
                        SOlist.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex ties each nested line to the j of its group. It is
                        // written when that line has been fully read.
                        SOlist.GroupLineGroupIndex = new int?[groupLineSize];


                        // Each child is tested against every name with separate ifs. A child
                        // enters only the branch whose name equals its own, and a child with an
                        // unknown name passes through all of them unread.
                        foreach (XmlNode XN2 in XN1.ChildNodes)
                        {
                            // A repeated element overwrites the earlier value, so the last
                            // occurrence in the order wins. The same holds for every scalar field
                            // below.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                SOlist.RefNumber = XN2.InnerText;
                            }
                            // Only the ListID and FullName children of the customer reference are
                            // read; any other children are ignored.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        SOlist.CustomerListID = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.CustomerFullName = XN3.InnerText;
                                    }
                                }
                            }
                            // For template, terms and currency references only FullName is kept.
                            // The ListID children of these references are not read.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.TemplateRefFullName = XN3.InnerText;
                                    }
                                }
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.TermsRefFullName = XN3.InnerText;
                                    }
                                }
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.CurrencyRefFullName = XN3.InnerText;
                                    }
                                }
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                
                                try
                                {
                                    //---- Date Formatter
                                    //---- datetime eg. 2013-09-21

                                    DateTime dtShipDate = Convert.ToDateTime(XN2.InnerText);

                                    SOlist.ShipDate = dtShipDate.ToString("yyyy-MM-dd");                                        

                                }
                                catch
                                {
                                    //-- not using the different format of the datetime, 
                                    //-- this time we use the datetime from the Quickbook as is.
                                    SOlist.ShipDate = XN2.InnerText;
                                }

                                SOlist.ShipDate = XN2.InnerText;
                            }

                            // DueDate is kept as the raw element text, with no date conversion,
                            // unlike TxnDate below.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                SOlist.DueDate = XN2.InnerText;
                            }
                            // This branch matches only a TxnID that is a direct child of the
                            // order. The TxnID inside LinkedTxn is one level deeper and is handled
                            // by the LinkedTxn branch.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                SOlist.TxnID = XN2.InnerText;
                            }
                            // ExchangeRate and the totals below stay strings, copied as written,
                            // so no culture-dependent parsing happens for them here.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                SOlist.ExchangeRate = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                SOlist.TotalAmountInHomeCurrency = XN2.InnerText;
                            }
                            // Convert.ToDateTime parses with the current culture. If parsing
                            // throws, the catch stores the unchanged text, so TxnDate is either
                            // yyyy-MM-dd or exactly what the response held. Example:
                            // 2013-09-21T00:00:00 becomes 2013-09-21.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    //---- Date Formatter
                                    //---- datetime eg. 2013-09-21
                                    DateTime dtTxnDate = Convert.ToDateTime(XN2.InnerText);
                                    SOlist.TxnDate = dtTxnDate.ToString("yyyy-MM-dd");                                    
                                }
                                catch
                                {
                                    //-- not using the different format of the datetime, 
                                    //-- this time we use the datetime from the Quickbook as is.
                         
                                    SOlist.TxnDate = XN2.InnerText;
                                }
                            }
                            // Bill and ship addresses use the same child names, such as Addr1 and
                            // City. The parent element decides whether a value lands in the
                            // Addr/City/State properties or the ShipToAdd/Ship properties. Only
                            // the bill address reads a Note child.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        SOlist.Addr1 = XN3.InnerText;
                                    }

                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        SOlist.Addr2 = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        SOlist.Addr3 = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        SOlist.City = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        SOlist.State = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        SOlist.PostalCode = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        SOlist.Country = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        SOlist.Note = XN3.InnerText;
                                    }
                                }
                            }
                            // Ship-address values go to properties prefixed ShipToAdd or Ship, so
                            // they never overwrite the bill-address values read above.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        SOlist.ShipToAdd1 = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        SOlist.ShipToAdd2 = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        SOlist.ShipToAdd3 = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        SOlist.ShipCity = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        SOlist.ShipState = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        SOlist.ShipPostalCode = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        SOlist.ShipCountry = XN3.InnerText;
                                    }
                                }
                            }
                            // As with the other references, only the FullName of the ship method
                            // is kept.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.ShipMethodFullName = XN3.InnerText;
                                    }
                                }
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.CustomerMsgRefFullName = XN3.InnerText;
                                    }
                                }
                            }

                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        SOlist.CustomerSalesTaxCodeRefFullName = XN3.InnerText;
                                    }
                                }
                            }

                            // PONumber, FOB, Memo and the flags below are direct text children of
                            // the order, copied without parsing.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                SOlist.PONumber = XN2.InnerText;
                            }
                            // Each LinkedTxn child overwrites the previous one, so when several
                            // transactions are linked only the TxnID of the last one remains.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        SOlist.LinkedTxn = XN3.InnerText;
                                    }
                                }
                            }

                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.FOB.ToString()))
                            {
                                SOlist.FOB = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.Memo.ToString()))
                            {
                                SOlist.Memo = XN2.InnerText;
                            }
                            // Subtotal, tax and total values stay strings, so their format is
                            // whatever the response used.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                SOlist.SubTotal = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                SOlist.SalesTaxPercentage = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                SOlist.SalesTaxTotal = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                SOlist.TotalAmount = XN2.InnerText;
                            }
                            // IsManuallyClosed also appears inside lines. This branch sees only
                            // direct children of the order, so the line-level value goes to
                            // LineIsManuallyClosed instead.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                SOlist.IsManuallyClosed = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                SOlist.IsFullyInvoiced = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                SOlist.IsToBePrinted = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                SOlist.IsToBeEmailed = XN2.InnerText;
                            }
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.Other.ToString()))
                            {
                                SOlist.Other = XN2.InnerText;
                            }
                         
                            // A plain line fills slot i of every plain-line array. The same index
                            // in each array therefore describes the same line of the order.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    // A TxnLineID longer than 36 characters is cut to its first 36
                                    // and then trimmed, because Remove(36, Length - 36) drops
                                    // everything from index 36 on. Example: a 40-character value
                                    // keeps characters 0 to 35, and any trailing spaces among them
                                    // are removed.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (XN3.InnerText.Length > 36)
                                        {
                                            SOlist.TxnLineID[i] = XN3.InnerText.Remove(36, XN3.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SOlist.TxnLineID[i] = XN3.InnerText;
                                        }
                                    }
                                    // Only the FullName inside ItemRef is kept for the line's
                                    // item.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item names over 159 characters are cut the same
                                                // way, keeping the first 159 and trimming them.
                                                // Shorter names are stored untouched, including
                                                // surrounding spaces.
                                                if (XN4.InnerText.Length > 159)
                                                {
                                                    SOlist.ItemFullName[i] = XN4.InnerText.Remove(159, XN4.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    SOlist.ItemFullName[i] = XN4.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // The line's Desc is one level below the order, so it never
                                    // collides with a group's Desc, which is read in the group
                                    // branch.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        SOlist.Desc[i] = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // Decimals are parsed with the invariant culture, so a dot
                                        // is always the decimal separator: "1234.50" gives 1234.50
                                        // under any locale. The empty catch leaves the slot null
                                        // when the text does not parse or overflows decimal.
                                        try
                                        {
                                            SOlist.Quantity[i] = Convert.ToDecimal(XN3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The unit of measure is copied as text into the line's UOM
                                    // slot.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        SOlist.UOM[i] = XN3.InnerText;
                                    }
                                    // Only the FullName of the override unit-of-measure set is
                                    // kept.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                SOlist.OverrideUOMFullName[i] = XN4.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount are parsed like Quantity, and a failure
                                    // leaves their slots null.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            SOlist.Rate[i] = Convert.ToDecimal(XN3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            SOlist.Amount[i] = Convert.ToDecimal(XN3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site of the line keeps only its FullName.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                SOlist.InventorySiteRefFullName[i] = XN4.InnerText;
                                            }
                                        }
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            //---- Date Formatter
                                            //---- datetime eg. 2013-09-21
                                            DateTime dtServiceDate = Convert.ToDateTime(XN3.InnerText);
                                            // Month-first output is chosen only when the region
                                            // name equals "United States" exactly. Example:
                                            // 2013-09-21 becomes 09/21/2013 there and 21/09/2013
                                            // in any other region. Text that does not parse is
                                            // stored as read.
                                            if (WhichCountry == "United States")
                                            {
                                                SOlist.ServiceDate[i] = dtServiceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                SOlist.ServiceDate[i] = dtServiceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            //-- not using the different format of the datetime, 
                                            //-- this time we use the datetime from the Quickbook as is.
                                            SOlist.ServiceDate[i] = XN3.InnerText;
                                        }

                                    }
                                    // The sales tax code of the line keeps only its FullName.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                SOlist.SalesTaxCodeFullName[i] = XN4.InnerText;
                                            }
                                        }
                                    }
                                    // Other1, Other2 and Invoiced are copied as raw text into the
                                    // line's slot.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        SOlist.Other1[i] = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        SOlist.Other2[i] = XN3.InnerText;
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        SOlist.Invoiced[i] = XN3.InnerText;
                                    }
                                    // This uses the same element name as the order-level flag, but
                                    // is read from a line child, so it fills
                                    // LineIsManuallyClosed[i].
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        SOlist.LineIsManuallyClosed[i] = XN3.InnerText;
                                    }
                                    // The line's class keeps only the FullName of its ClassRef.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                SOlist.LineClass[i] = XN4.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i is incremented after the inner loop. A line with no recognised
                                // children still takes a slot, which keeps later lines at their
                                // positions.
                                i++;
                            }

                            #region Group OF ITEMS
                            // Group-level fields use index j and the lines inside the group use
                            // index k. A group's own Desc and Quantity are told apart from its
                            // lines' by depth: XN3 holds group values and XN4 holds line values.
                            if (XN2.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // The index k counts lines inside the groups and carries on from
                                // the previous group. The index j counts groups. Both move on only
                                // after their element has been fully read.
                                foreach (XmlNode XN3 in XN2.ChildNodes)
                                {
                                    // The group's own TxnLineID gets the same 36-character cut as
                                    // plain lines.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (XN3.InnerText.Length > 36)
                                        {
                                            SOlist.GroupTxnLineID[j] = XN3.InnerText.Remove(36, XN3.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SOlist.GroupTxnLineID[j] = XN3.InnerText;
                                        }
                                    }
                                    // The group's item is taken from ItemGroupRef rather than
                                    // ItemRef, and only its FullName is kept.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                SOlist.ItemGroupFullName[j] = XN4.InnerText;
                                            }
                                        }
                                    }
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        SOlist.GroupDesc[j] = XN3.InnerText;
                                    }
                                    // The group quantity is parsed with the invariant culture, and
                                    // a failure leaves GroupQuantity[j] null.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            SOlist.GroupQuantity[j] = Convert.ToDecimal(XN3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // IsPrintItemsInGroup is copied as raw text into the group's
                                    // slot.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        SOlist.IsPrintItemsInGroup[j] = XN3.InnerText;
                                    }
                                    // Only SalesOrderLineRet children of the group enter the
                                    // nested-line branch, and every field in it writes slot k.
                                    if (XN3.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        foreach (XmlNode XN4 in XN3.ChildNodes)
                                        {
                                            // Nested line IDs are cut to 36 characters and
                                            // trimmed, like the others.
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (XN4.InnerText.Length > 36)
                                                {
                                                    SOlist.GroupLineTxnLineID[k] = XN4.InnerText.Remove(36, XN4.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    SOlist.GroupLineTxnLineID[k] = XN4.InnerText;
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode XN5 in XN4.ChildNodes)
                                                {
                                                    if (XN5.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        SOlist.GroupLineItemFullName[k] = XN5.InnerText;
                                                    }
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                SOlist.GroupLineDesc[k] = XN4.InnerText;
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // Parsing uses the invariant culture, as for plain
                                                    // lines, and a failure leaves GroupLineQuantity[k]
                                                    // null.
                                                    SOlist.GroupLineQuantity[k] = Convert.ToDecimal(XN4.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                SOlist.GroupLineUOM[k] = XN4.InnerText;
                                            }
                                            // Only the FullName of a nested line's override
                                            // unit-of-measure set is kept.
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode XN5 in XN4.ChildNodes)
                                                {
                                                    if (XN5.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        SOlist.GroupLineOverrideUOM[k] = XN5.InnerText;
                                                    }
                                                }
                                            }
                                            // Rate and Amount of nested lines are parsed like
                                            // their quantity, and a failure leaves null.
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    SOlist.GroupLineRate[k] = Convert.ToDecimal(XN4.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    SOlist.GroupLineAmount[k] = Convert.ToDecimal(XN4.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    //---- Date Formatter
                                                    //---- datetime eg. 2013-09-21
                                                    DateTime dtServiceDate = Convert.ToDateTime(XN4.InnerText);
                                                    // This uses the same region test as plain-line
                                                    // service dates, with the WhichCountry value read at
                                                    // the start of the call.
                                                    if (WhichCountry == "United States")
                                                    {
                                                        SOlist.GroupLineServiceDate[k] = dtServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        SOlist.GroupLineServiceDate[k] = dtServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    //-- not using the different format of the datetime, 
                                                    //-- this time we use the datetime from the Quickbook as is.
                                                    SOlist.GroupLineServiceDate[k] = XN4.InnerText;
                                                }
                                            }
                                            // The nested line's sales tax code keeps only its
                                            // FullName.
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode XN5 in XN4.ChildNodes)
                                                {
                                                    if (XN5.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        SOlist.GroupLineSalesTaxCodeFullName[k] = XN5.InnerText;
                                                    }
                                                }
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                SOlist.GroupLineOther1[k] = XN4.InnerText;
                                            }
                                            if (XN4.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                SOlist.GroupLineOther2[k] = XN4.InnerText;
                                            }
                                        }
                                        // Recording j before k moves on ties each nested line to
                                        // its group. Example: if group 0 holds two lines and group
                                        // 1 holds one, k runs 0, 1, 2 and GroupLineGroupIndex
                                        // becomes [0, 0, 1].
                                        SOlist.GroupLineGroupIndex[k] = j;
                                        // The index k moves on once for each nested
                                        // SalesOrderLineRet inside the group, so the GroupLine
                                        // arrays stay aligned by line across the groups of the
                                        // order.
                                        k++;
                                    }
                                }
                                // j moves on once per group, after all its lines. A group with no
                                // nested lines still uses a j slot and leaves k unchanged.
                                j++;
                            }
                            #endregion
                        }
                        // A record is added only after all its children have been read. A
                        // cancellation seen before the next order therefore never leaves a
                        // half-filled record in the collection.
                        Add(SOlist);
                    }
                    else
                    {
                        // Null tells the caller that the load was cancelled. The orders added
                        // before this point remain in the collection.
                        return null;
                    }
                }

                // RemoveAll drops the parsed nodes once every order has been copied out. The
                // records hold strings and numbers, not nodes, so clearing the document does not
                // change them.
                doc.RemoveAll();  
            }
            // Returns the collection itself, so the caller gets the same object that now holds the
            // appended records.
            return this;
        }
    }
}
