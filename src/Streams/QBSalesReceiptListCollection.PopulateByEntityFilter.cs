/*
 * Runs a SalesReceiptQueryRq with the caller's entity filter and turns each SalesReceiptRet
 * element of the XML reply into a SalesReceiptList, which it appends to this collection. For each
 * receipt, the direct children are matched by element name. Header values and reference FullName
 * values fill scalar fields. Top-level lines fill arrays indexed by j, line groups fill arrays
 * indexed by i, and lines nested in groups fill GroupLine* arrays indexed by k, which
 * GroupLineGroupIndex links back to their group. Dates are reformatted according to the region,
 * and numbers are parsed with the invariant culture. The loader worker on the open
 * TransactionImporter form is polled between receipts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using BriveVel;
using System.Xml.XPath;
using TransactionImporter;
using System.ComponentModel;



namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Passes the company file name and filter text to the query helper unchanged. Returns this
        /// collection, or null when a cancel is pending. The method never clears the collection, so
        /// a second call on the same instance appends its receipts after those already present.
        /// Every element match below uses string.Equals(string), which is ordinal and
        /// case-sensitive: an element whose name differs only in case from the expected name is
        /// ignored.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptListEntityFilter(string QBFileName, string entityFilter)
        {
            // The empty starting value is overwritten by the helper's result on the next
            // statement. The later comparison with string.Empty, not this initial value, decides
            // whether any XML is loaded and parsed.
            String listSalesReceipt = String.Empty;

            // The request is sent as a SalesReceiptQueryRq with the caller's entity filter. An
            // empty string means there is no response to parse.
            listSalesReceipt = QBCommonUtilities.GetListFromQuickBookEntityFilter("SalesReceiptQueryRq", QBFileName, entityFilter);

            // Creating an instance of SalesReceiptList Class
            SalesReceiptList objSalesReceiptList;

            // The worker is taken from the open TransactionImporter form only so that its
            // CancellationPending flag can be polled. This method requires that form to be open.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The form and its worker are looked up before the response is checked, so even a
            // query that returns nothing needs the form to be open. If no open form has that name,
            // the OpenForms indexer yields null, and reading the worker field from it throws
            // NullReferenceException before any parsing starts.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;

            // Creating instance of XML document for the response
            XmlDocument resultXMLDocument = new XmlDocument();
            // The region's English name is read once per call and reused for every date in the
            // response.
            string regionalSetting = string.Empty;
            // RegionInfo.CurrentRegion reflects the machine's regional settings, not anything in
            // the response. The same query can therefore produce month-first dates on one machine
            // and day-first dates on another. The stored value is the region's English display
            // name, compared below as an exact string.
            regionalSetting = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            //Checking whether the response is empty or not
            if (listSalesReceipt != string.Empty)
            {
                //Loading XML response
                resultXMLDocument.LoadXml(listSalesReceipt);
                // storing the response into Entity's InnerXmlstring
                XmlFileData = listSalesReceipt;

                //Collecting data of sales receipts into a xmlnodelist
                XmlNodeList nodeListSalesReceipt = resultXMLDocument.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());

                //Iterating nodeListSalesReceipt for data of single sales receipt
                foreach (XmlNode nodeListSalesReceiptItem in nodeListSalesReceipt)
                {
                    // Cancellation is checked once per receipt, before any parsing of that
                    // receipt. A cancel request therefore stops at the next receipt boundary, and
                    // the receipt currently being parsed is still added.
                    if (!worker.CancellationPending)
                    {

                        // i counts line groups, j counts plain lines and k counts the lines
                        // nested in groups within this receipt. All start at zero for each
                        // receipt, because every receipt gets fresh arrays.
                        int i = 0, j = 0, k = 0;
                        // SelectNodes with the relative path group/line counts every
                        // SalesReceiptLineRet that is a direct child of a SalesReceiptLineGroupRet
                        // under this receipt. The larger of that count and the receipt's direct
                        // child count sizes the GroupLine* arrays. For example, 9 direct children,
                        // two of them groups holding 4 and 8 lines, give Math.Max(9, 12) = 12
                        // slots, so k can reach 11 without running past the end.
                        int groupLineSize = Math.Max(nodeListSalesReceiptItem.ChildNodes.Count, nodeListSalesReceiptItem.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // A fresh object per receipt means no scalar or array value carries over
                        // from the previous receipt. Any field whose element is missing from this
                        // receipt keeps the default it gets on a new object.
                        objSalesReceiptList = new SalesReceiptList();
                        // Each per-line array is sized by the receipt's direct child count. Lines
                        // and groups are direct children, so their count can never exceed this
                        // size. For example, a receipt with 20 child elements, 3 of them lines,
                        // gets arrays of length 20, and only slots 0 to 2 are filled. The
                        // GroupLine* arrays get groupLineSize slots, enough for every line
                        // nested in the receipt's groups.
                        objSalesReceiptList.Amount = new decimal?[nodeListSalesReceiptItem.ChildNodes.Count];
                        // Desc shares the index j with Amount, ItemFullName, Quantity, Rate, UOM
                        // and the other plain line arrays, so slot n of each array describes the
                        // same top-level line.
                        objSalesReceiptList.Desc = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        // GroupDesc, GroupTxnLineID, GroupQuantity, ItemGroupFullName and
                        // IsPrintItemsInGroup are indexed by the group counter i, one slot per
                        // SalesReceiptLineGroupRet.
                        objSalesReceiptList.GroupDesc = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        // GroupLineAmount and the other GroupLine* arrays are indexed by k, the
                        // running count of nested lines across all groups of this receipt, not the
                        // position inside one group.
                        objSalesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        objSalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        objSalesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        objSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        objSalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        objSalesReceiptList.GroupTxnLineID = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        objSalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objSalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        objSalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex holds int? so that a slot stays null until a nested
                        // line is stored there. A filled slot holds the i of the group the nested
                        // line sat in, which is the only link from a nested line back to its
                        // group's Group* values.
                        objSalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];

                        objSalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        objSalesReceiptList.GroupLineRate = new decimal?[groupLineSize];
                        objSalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        objSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupQuantity is nullable. A group with no Quantity element, or with one
                        // that fails to convert, therefore stays null rather than reading as zero.
                        objSalesReceiptList.GroupQuantity = new decimal?[nodeListSalesReceiptItem.ChildNodes.Count];
                        // IsPrintItemsInGroup keeps the element's text as a string, so no boolean
                        // conversion happens and any text in the response is passed through as
                        // written.
                        objSalesReceiptList.IsPrintItemsInGroup = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        // Other1 and Other2 hold raw element text per top-level line. Their group
                        // counterparts are GroupLineOther1 and GroupLineOther2, indexed by k.
                        objSalesReceiptList.Other1 = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.Other2 = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.OverrideUOMFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.ItemFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.ItemGroupFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        // Quantity and Rate are nullable decimals so that a line lacking the
                        // element, or holding text that fails to convert, leaves null rather than
                        // zero in its slot.
                        objSalesReceiptList.Quantity = new decimal?[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.Rate = new decimal?[nodeListSalesReceiptItem.ChildNodes.Count];
                        // LineClassRefFullName holds each line's class, separate from the
                        // receipt-level ClassRefFullName, so a line can carry a different class
                        // from the header.
                        objSalesReceiptList.LineClassRefFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.InventorySiteRefFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.SalesTaxCodeFullName = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        // ServiceDate is a string array because each value is either a reformatted
                        // date or, when parsing fails, the element's original text.
                        objSalesReceiptList.ServiceDate = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.TxnLineID = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        objSalesReceiptList.UOM = new string[nodeListSalesReceiptItem.ChildNodes.Count];
                        //Iterating the child nodes of a single sales receipt

                        foreach (XmlNode nodeSalesReceipt in nodeListSalesReceiptItem.ChildNodes)
                        {
                            // Header fields are matched by element name. If an element repeats,
                            // its last occurrence wins.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText joins the text of the element and all its descendants,
                                // which for a leaf element such as TxnID is just its value.
                                objSalesReceiptList.TxnID = nodeSalesReceipt.InnerText;
                            }


                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                // TxnNumber is kept as text with no numeric conversion, so a
                                // non-numeric value passes through without error.
                                objSalesReceiptList.TxnNumber = nodeSalesReceipt.InnerText;
                            }

                            // Reading Customer Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                // Only the ListID and FullName children of the customer reference
                                // are read. Any other child is ignored.
                                foreach (XmlNode customerRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    // ListID and FullName are tested with else-if because one
                                    // child has only one name. A child matching neither, or a
                                    // reference lacking one of them, leaves the matching field at
                                    // its default.
                                    if (customerRefNode.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        objSalesReceiptList.CustomerListID = customerRefNode.InnerText;
                                    }
                                    else if (customerRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.CustomerRefFullName = customerRefNode.InnerText;
                                    }
                                }
                            }

                            // Only the FullName of the receipt-level class reference is kept, and
                            // any ListID child is dropped. Class references on lines are read
                            // separately into LineClassRefFullName.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode classRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (classRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.ClassRefFullName = classRefNode.InnerText;
                                    }
                                }
                            }

                            // The template reference is read the same way: FullName only. If
                            // FullName appeared twice, the later value would overwrite the earlier
                            // one.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode templateRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (templateRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.TemplateRefFullName = templateRefNode.InnerText;

                                    }
                                }
                            }


                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                // The try covers both the parse and the formatting, so any
                                // exception from either step lands in the catch, which keeps the
                                // unparsed text.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. An ISO
                                    // value such as 2014-03-07 is read the same way in common
                                    // cultures. Any time-of-day part is lost because both output
                                    // formats carry only day, month and year.
                                    DateTime temptxnDate = Convert.ToDateTime(nodeSalesReceipt.InnerText);

                                    // Dates are written month-first only when the current region's
                                    // English name is exactly "United States". Every other region
                                    // gets day-first. For example, the date 2014-03-07 becomes
                                    // "03/07/2014" for the United States and "07/03/2014" for any
                                    // other region.
                                    if (regionalSetting == "United States")
                                    {
                                        // In a custom format string, the slash is the current
                                        // culture's date separator, so a culture with a different
                                        // separator writes that character in place of the slash.
                                        objSalesReceiptList.TxnDate = temptxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // All regions other than the one exact name share this
                                        // day-first layout, so a region using year-first dates
                                        // still gets day/month/year here.
                                        objSalesReceiptList.TxnDate = temptxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On failure, the element's raw text is stored, so TxnDate can
                                    // hold either a reformatted date or whatever text the response
                                    // carried. Callers cannot assume one fixed layout.
                                    objSalesReceiptList.TxnDate = nodeSalesReceipt.InnerText;
                                }
                            }
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                // RefNumber is stored as the element's text, without trimming or
                                // length limits, unlike line IDs and item names.
                                objSalesReceiptList.RefNumber = nodeSalesReceipt.InnerText;
                            }


                            // Billing and shipping addresses share the same child element names
                            // and differ only by their parent element, so each one is read in its
                            // own block.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                // Each address child is tested against all six names with
                                // independent ifs. A child whose name matches none of them is
                                // skipped without error.
                                foreach (XmlNode billAddressNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        // Addr1 through Country map one-to-one onto same-named
                                        // fields. A missing element leaves its field at the
                                        // default of the new receipt object.
                                        objSalesReceiptList.Addr1 = billAddressNode.InnerText;
                                    }
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        objSalesReceiptList.Addr2 = billAddressNode.InnerText;
                                    }
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        objSalesReceiptList.City = billAddressNode.InnerText;
                                    }
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        objSalesReceiptList.State = billAddressNode.InnerText;
                                    }
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        objSalesReceiptList.PostalCode = billAddressNode.InnerText;
                                    }
                                    if (billAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        objSalesReceiptList.Country = billAddressNode.InnerText;
                                    }
                                }
                            }



                            // If a receipt has no ShipAddress element, every Ship* field keeps its
                            // default, even when the billing address is present.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode shipAddressNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        objSalesReceiptList.ShipAddr1 = shipAddressNode.InnerText;
                                    }
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        objSalesReceiptList.ShipAddr2 = shipAddressNode.InnerText;
                                    }
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        objSalesReceiptList.ShipCity = shipAddressNode.InnerText;
                                    }
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        objSalesReceiptList.ShipState = shipAddressNode.InnerText;
                                    }
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        objSalesReceiptList.ShipPostalCode = shipAddressNode.InnerText;
                                    }
                                    if (shipAddressNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        objSalesReceiptList.ShipCountry = shipAddressNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                // IsPending keeps the element's text, so no conversion to bool
                                // happens here and any value in the response passes through
                                // unchanged.
                                objSalesReceiptList.IsPending = nodeSalesReceipt.InnerText;
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                // CheckNumber is stored as text, so leading zeros or non-digit
                                // characters in the response are preserved.
                                objSalesReceiptList.CheckNumber = nodeSalesReceipt.InnerText;
                            }

                            // Reading PaymentMethod Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                // Only FullName is taken from the payment method reference. Any
                                // other child of the reference is ignored.
                                foreach (XmlNode paymentMethodRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (paymentMethodRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.PaymentMethodRefFullName = paymentMethodRefNode.InnerText;
                                    }
                                }
                            }

                            // DueDate uses the same parse, reformat and fallback steps as TxnDate,
                            // including the region test and the loss of any time part.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime tempduedDate = Convert.ToDateTime(nodeSalesReceipt.InnerText);

                                    // The region string is compared again for each date field. Its
                                    // value does not change during the call, so every date of
                                    // every receipt uses the same layout.
                                    if (regionalSetting == "United States")
                                    {
                                        objSalesReceiptList.DueDate = tempduedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objSalesReceiptList.DueDate = tempduedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On a failed parse, DueDate keeps the response text, just as
                                    // TxnDate does.
                                    objSalesReceiptList.DueDate = nodeSalesReceipt.InnerText;
                                }
                            }
                            // Reading SalesRep Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                // Only the sales rep reference's FullName is kept.
                                foreach (XmlNode salesRepRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (salesRepRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.SalesRepRefFullName = salesRepRefNode.InnerText;
                                    }
                                }
                            }

                            // ShipDate repeats the TxnDate handling: it is reformatted when it
                            // parses and kept as raw text when it does not.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime tempshipDate = Convert.ToDateTime(nodeSalesReceipt.InnerText);

                                    if (regionalSetting == "United States")
                                    {
                                        objSalesReceiptList.ShipDate = tempshipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objSalesReceiptList.ShipDate = tempshipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The fallback keeps the unparsed element text in ShipDate.
                                    objSalesReceiptList.ShipDate = nodeSalesReceipt.InnerText;
                                }
                            }
                            // Reading ShipMethod Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                // Only FullName of the shipping method reference is read.
                                foreach (XmlNode shipMethodRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (shipMethodRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.ShipMethodRefFullName = shipMethodRefNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                // FOB is stored as raw element text.
                                objSalesReceiptList.FOB = nodeSalesReceipt.InnerText;
                            }

                            // Reading ItemSalesTax Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                // Only the sales tax item reference's FullName is stored, in
                                // ItemSalesTaxFullName.
                                foreach (XmlNode itemSalesTaxRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (itemSalesTaxRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.ItemSalesTaxFullName = itemSalesTaxRefNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                // SalesTaxPercentage stays text, unlike TotalAmount, which is
                                // converted to a decimal.
                                objSalesReceiptList.SalesTaxPercentage = nodeSalesReceipt.InnerText;
                            }

                            // TotalAmount is parsed with the invariant culture, so a period is the
                            // decimal separator regardless of the machine's locale. For example,
                            // 1234.50 becomes 1234.50m on any machine.
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // TotalAmount is converted outside any try block, so text that is
                                // not a number raises an exception out of this method.
                                objSalesReceiptList.TotalAmount = Convert.ToDecimal(nodeSalesReceipt.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }


                            // Reading Currency Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                // Only the currency reference's FullName is kept, in
                                // CurrencyFullName.
                                foreach (XmlNode currencyRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (currencyRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.CurrencyFullName = currencyRefNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                // The memo text is stored as read, including any whitespace inside
                                // it.
                                objSalesReceiptList.Memo = nodeSalesReceipt.InnerText;
                            }


                            // Reading CustomerMsg Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                // Only the customer message reference's FullName is stored, in
                                // CustomerMsgFullName.
                                foreach (XmlNode customerRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.CustomerMsgFullName = customerRefNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are kept as the
                                // element's text, not converted to bool.
                                objSalesReceiptList.IsToBePrinted = nodeSalesReceipt.InnerText;
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                objSalesReceiptList.IsToBeEmailed = nodeSalesReceipt.InnerText;
                            }
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                objSalesReceiptList.IsTaxIncluded = nodeSalesReceipt.InnerText;
                            }


                            // Reading CustomerSalesTax Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                // Only FullName of the customer sales tax code reference is
                                // stored, in CustomerSalesTaxFullName.
                                foreach (XmlNode customerSalesTaxRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (customerSalesTaxRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.CustomerSalesTaxFullName = customerSalesTaxRefNode.InnerText;
                                    }
                                }
                            }

                            // Reading DepositToAccount Reference list
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                // Only FullName of the deposit account reference is stored, in
                                // DepositToAccountFullName.
                                foreach (XmlNode depositToAccountRefNode in nodeSalesReceipt.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        objSalesReceiptList.DepositToAccountFullName = depositToAccountRefNode.InnerText;
                                    }
                                }
                            }

                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                // Other is the receipt-level text field, separate from the
                                // per-line Other1 and Other2 arrays.
                                objSalesReceiptList.Other = nodeSalesReceipt.InnerText;
                            }

                            //Sales Receipt Line Ret
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Every child of one top-level line writes into slot j of its
                                // array. j equals the number of top-level lines already read in
                                // this receipt, so the first line uses slot 0.
                                foreach (XmlNode salesReceiptLineRet in nodeSalesReceipt.ChildNodes)
                                {
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // The line ID is cut to its first 36 characters and then
                                        // trimmed, so a longer ID never exceeds 36 characters. For
                                        // example, a 40-character ID keeps characters 0 to 35.
                                        if (salesReceiptLineRet.InnerText.Length > 36)
                                        {
                                            objSalesReceiptList.TxnLineID[j] = salesReceiptLineRet.InnerText.Remove(36, salesReceiptLineRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored untouched,
                                            // surrounding whitespace included, because Trim runs
                                            // only on the cut branch.
                                            objSalesReceiptList.TxnLineID[j] = salesReceiptLineRet.InnerText;
                                        }
                                    }

                                    // Reading Item Reference list
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        // Only the item reference's FullName is read. The ListID
                                        // of the line item is not kept.
                                        foreach (XmlNode itemRefNode in salesReceiptLineRet.ChildNodes)
                                        {
                                            if (itemRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The item full name is cut to its first 25
                                                // characters and then trimmed. Shorter names are
                                                // stored as they are, without trimming.
                                                if (itemRefNode.InnerText.Length > 25)
                                                {
                                                    objSalesReceiptList.ItemFullName[j] = itemRefNode.InnerText.Remove(25, itemRefNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are kept whole. A
                                                    // 30-character name keeps characters 0 to 24, minus
                                                    // any trailing spaces at the cut.
                                                    objSalesReceiptList.ItemFullName[j] = itemRefNode.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // Line descriptions are stored in full, with no length
                                        // cut, unlike item names and line IDs.
                                        objSalesReceiptList.Desc[j] = salesReceiptLineRet.InnerText;
                                    }
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        // Quantity, rate and amount values that fail to convert
                                        // are ignored, and the slot stays null. Parsing of the
                                        // remaining fields continues.
                                        try
                                        {
                                            // Invariant culture makes the period the decimal
                                            // separator. For example, an empty Quantity element
                                            // throws FormatException inside this try.
                                            objSalesReceiptList.Quantity[j] = Convert.ToDecimal(salesReceiptLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        { }
                                    }
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is stored as raw text in UOM[j].
                                        objSalesReceiptList.UOM[j] = salesReceiptLineRet.InnerText;
                                    }

                                    // Reading OverrideUOM Reference list
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        // The FullName of OverrideUOMSetRef is stored in
                                        // OverrideUOMFullName[j]. Any other child of that
                                        // reference is ignored.
                                        foreach (XmlNode overrideUOMRefNode in salesReceiptLineRet.ChildNodes)
                                        {
                                            if (overrideUOMRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                objSalesReceiptList.OverrideUOMFullName[j] = overrideUOMRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Rate is parsed like Quantity, with the invariant
                                            // culture, and a failed conversion leaves Rate[j] as
                                            // it was.
                                            objSalesReceiptList.Rate[j] = Convert.ToDecimal(salesReceiptLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        { }
                                    }


                                    // Reading Class Reference list
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        // A line's class goes to LineClassRefFullName[j], apart
                                        // from the receipt-level ClassRefFullName set in the
                                        // header block.
                                        foreach (XmlNode costumerRefNode in salesReceiptLineRet.ChildNodes)
                                        {
                                            if (costumerRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                objSalesReceiptList.LineClassRefFullName[j] = costumerRefNode.InnerText;

                                            }
                                        }
                                    }



                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount is the converted element value. It is not
                                            // recomputed from Quantity and Rate.
                                            objSalesReceiptList.Amount[j] = Convert.ToDecimal(salesReceiptLineRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        { }
                                    }

                                    // Reading InventorySite Reference list
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        // Only the FullName of the inventory site reference is
                                        // kept, per line at slot j.
                                        foreach (XmlNode inventorySiteRefNode in salesReceiptLineRet.ChildNodes)
                                        {
                                            if (inventorySiteRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                objSalesReceiptList.InventorySiteRefFullName[j] = inventorySiteRefNode.InnerText;
                                            }
                                        }
                                    }

                                    // Line service dates get the same region-dependent format as
                                    // the header dates, stored per line at slot j.
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime tempserviceDate = Convert.ToDateTime(salesReceiptLineRet.InnerText);

                                            if (regionalSetting == "United States")
                                            {
                                                objSalesReceiptList.ServiceDate[j] = tempserviceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                objSalesReceiptList.ServiceDate[j] = tempserviceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // A service date that fails to parse keeps its
                                            // original text in slot j.
                                            objSalesReceiptList.ServiceDate[j] = salesReceiptLineRet.InnerText;
                                        }
                                    }


                                    // Reading SalesTaxCode Reference list
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        // Only the FullName of the line's sales tax code reference
                                        // is kept, in SalesTaxCodeFullName[j].
                                        foreach (XmlNode salesTaxCodeRefNode in salesReceiptLineRet.ChildNodes)
                                        {
                                            if (salesTaxCodeRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                objSalesReceiptList.SalesTaxCodeFullName[j] = salesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }

                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 are stored as raw text per line.
                                        objSalesReceiptList.Other1[j] = salesReceiptLineRet.InnerText;
                                    }
                                    if (salesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        objSalesReceiptList.Other2[j] = salesReceiptLineRet.InnerText;
                                    }
                                }
                                // The line index advances once per SalesReceiptLineRet element, so
                                // every per-line array uses the same j for the same line, and a
                                // line that lacks a field leaves that slot null.
                                j++;
                            }

                            //Sales Receipt Line Group Ret
                            if (nodeSalesReceipt.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // k carries on from the previous group, so the group-line arrays
                                // are indexed by position across the whole receipt rather than
                                // inside the current group.
                                foreach (XmlNode salesReceiptLineGroupRet in nodeSalesReceipt.ChildNodes)
                                {
                                    // The group's own TxnLineID goes to GroupTxnLineID[i], where i
                                    // is the zero-based position of this group among the receipt's
                                    // groups.
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // The group line ID follows the same 36-character cut as
                                        // plain line IDs.
                                        if (salesReceiptLineGroupRet.InnerText.Length > 36)
                                        {
                                            objSalesReceiptList.GroupTxnLineID[i] = salesReceiptLineGroupRet.InnerText.Remove(36, salesReceiptLineGroupRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Group IDs of 36 characters or fewer are kept as
                                            // written, without trimming.
                                            objSalesReceiptList.GroupTxnLineID[i] = salesReceiptLineGroupRet.InnerText;
                                        }
                                    }
                                    // The group item's FullName is stored as written, with no
                                    // 25-character cut, unlike item names on lines.
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode itemGroupRefNode in salesReceiptLineGroupRet.ChildNodes)
                                        {
                                            if (itemGroupRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                objSalesReceiptList.ItemGroupFullName[i] = itemGroupRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // The group description goes to GroupDesc[i] in full.
                                        objSalesReceiptList.GroupDesc[i] = salesReceiptLineGroupRet.InnerText;
                                    }
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that fails to convert is skipped by
                                            // the empty catch, leaving GroupQuantity[i] null.
                                            objSalesReceiptList.GroupQuantity[i] = Convert.ToDecimal(salesReceiptLineGroupRet.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        { }
                                    }
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // IsPrintItemsInGroup[i] keeps the element's text for this
                                        // group.
                                        objSalesReceiptList.IsPrintItemsInGroup[i] = salesReceiptLineGroupRet.InnerText;
                                    }

                                    // A SalesReceiptLineRet nested inside a group fills the
                                    // GroupLine* arrays, not the plain line arrays that a
                                    // top-level SalesReceiptLineRet fills.
                                    if (salesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // Every field of one nested line writes slot k. k advances
                                        // only after the whole nested line has been read, so all
                                        // GroupLine* values for that line share one index.
                                        foreach (XmlNode salesReceiptLineGroupRet1 in salesReceiptLineGroupRet.ChildNodes)
                                        {
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (salesReceiptLineGroupRet1.InnerText.Length > 36)
                                                {
                                                    objSalesReceiptList.GroupLineTxnLineID[k] = salesReceiptLineGroupRet1.InnerText.Remove(36, salesReceiptLineGroupRet1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    // Nested line IDs of 36 characters or fewer are
                                                    // stored untouched, just like top-level line IDs.
                                                    objSalesReceiptList.GroupLineTxnLineID[k] = salesReceiptLineGroupRet1.InnerText;
                                                }
                                            }

                                            // Reading Item Reference list
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                // Only FullName is read from the nested line's item
                                                // reference.
                                                foreach (XmlNode itemRefNode1 in salesReceiptLineGroupRet1.ChildNodes)
                                                {
                                                    if (itemRefNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The nested item name uses the same 25-character
                                                        // cut as plain line items.
                                                        if (itemRefNode1.InnerText.Length > 25)
                                                        {
                                                            objSalesReceiptList.GroupLineItemFullName[k] = itemRefNode1.InnerText.Remove(25, itemRefNode1.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            // Nested item names of up to 25 characters are kept
                                                            // whole.
                                                            objSalesReceiptList.GroupLineItemFullName[k] = itemRefNode1.InnerText;
                                                        }
                                                    }
                                                }
                                            }

                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // The nested line's description is stored in full in
                                                // GroupLineDesc[k].
                                                objSalesReceiptList.GroupLineDesc[k] = salesReceiptLineGroupRet1.InnerText;
                                            }
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that fails invariant-culture
                                                    // parsing leaves GroupLineQuantity[k] null.
                                                    objSalesReceiptList.GroupLineQuantity[k] = Convert.ToDecimal(salesReceiptLineGroupRet1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                                }
                                                catch
                                                { }
                                            }
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure is stored as raw
                                                // text.
                                                objSalesReceiptList.GroupLineUOM[k] = salesReceiptLineGroupRet1.InnerText;
                                            }

                                            // Reading SetOverrideUOM Reference list
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                // GroupLineOverrideUOM receives the FullName of the
                                                // nested line's OverrideUOMSetRef.
                                                foreach (XmlNode setOverrideUOMRefNode in salesReceiptLineGroupRet1.ChildNodes)
                                                {
                                                    if (setOverrideUOMRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        objSalesReceiptList.GroupLineOverrideUOM[k] = setOverrideUOMRefNode.InnerText;
                                                    }
                                                }
                                            }

                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested rate is parsed with the invariant
                                                    // culture. A failure leaves the slot null.
                                                    objSalesReceiptList.GroupLineRate[k] = Convert.ToDecimal(salesReceiptLineGroupRet1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                                }
                                                catch
                                                { }
                                            }

                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested amount is read from its own element and
                                                    // is not derived from quantity and rate.
                                                    objSalesReceiptList.GroupLineAmount[k] = Convert.ToDecimal(salesReceiptLineGroupRet1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                                }
                                                catch
                                                { }
                                            }

                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates use the same region-dependent
                                                    // layout as the header dates.
                                                    DateTime tempserviceDate = Convert.ToDateTime(salesReceiptLineGroupRet1.InnerText);

                                                    if (regionalSetting == "United States")
                                                    {
                                                        objSalesReceiptList.GroupLineServiceDate[k] = tempserviceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        objSalesReceiptList.GroupLineServiceDate[k] = tempserviceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    // A nested service date that fails to parse keeps
                                                    // its raw text.
                                                    objSalesReceiptList.GroupLineServiceDate[k] = salesReceiptLineGroupRet1.InnerText;
                                                }
                                            }

                                            // Reading SalesTaxCode Reference list
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode salesTaxCodeRefNode in salesReceiptLineGroupRet1.ChildNodes)
                                                {
                                                    if (salesTaxCodeRefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only FullName of the nested line's sales tax code
                                                        // reference is kept.
                                                        objSalesReceiptList.GroupLineSalesTaxCodeFullName[k] = salesTaxCodeRefNode.InnerText;
                                                    }
                                                }
                                            }

                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                // GroupLineOther1 and GroupLineOther2 hold raw text
                                                // for nested lines at slot k.
                                                objSalesReceiptList.GroupLineOther1[k] = salesReceiptLineGroupRet1.InnerText;
                                            }
                                            if (salesReceiptLineGroupRet1.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                objSalesReceiptList.GroupLineOther2[k] = salesReceiptLineGroupRet1.InnerText;
                                            }
                                        }
                                        // Records which group this nested line belongs to, using i
                                        // before it advances at the end of the group. For example,
                                        // groups holding 2 and 1 nested lines give
                                        // GroupLineGroupIndex values 0, 0, 1 and leave k at 3.
                                        objSalesReceiptList.GroupLineGroupIndex[k] = i;
                                        // k advances once per nested line inside the group,
                                        // keeping the GroupLine* arrays for one nested line in
                                        // step with each other.
                                        k++;

                                    }


                                }
                                // The group index advances once per SalesReceiptLineGroupRet
                                // element, so the Group* arrays that use i line up with the group
                                // order in the response.
                                i++;
                            }
                        }
                        // The receipt is added only after all of its child elements have been
                        // read.
                        Add(objSalesReceiptList);
                    }
                    else
                    {
                        // On cancel the method returns null instead of the collection. Callers
                        // must treat null as "cancelled", even though receipts added before the
                        // cancel stay in this collection.
                        return null;
                    }
                }
                // The parsed document is emptied once all receipts have been read.
                resultXMLDocument.RemoveAll();
            }
            // The collection itself is returned. An empty response returns it unchanged, with no
            // new receipts added.
            return this;
        }
    }
}
