/*
 * Reads sales receipts out of a query response and turns each one into a SalesReceiptList that is
 * appended to this collection. ModifiedPopulateSalesReceiptList passes its four arguments, with
 * the request name "SalesReceiptQueryRq", to QBCommonUtilities.ModifiedGetListFromQuickBook and
 * loads the returned text as XML. It then walks every SalesReceiptRet element. Header values are
 * copied into single fields, while values from lines, groups and lines nested in groups go into
 * parallel arrays indexed by slot counters. Between receipts it polls the background worker of the
 * open TransactionImporter form and returns null when cancellation is pending. It shares two
 * pieces of state with the rest of the class: the collection's own contents, which are appended to
 * and never cleared here, and XmlFileData, which receives the raw response text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Streams;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;


namespace Streams
{
    public partial class QBSalesReceiptListCollection :Collection<SalesReceiptList>
    {

        /// <summary>
        /// Returns this collection with one new SalesReceiptList appended per SalesReceiptRet
        /// element, or returns null when the loader worker reports pending cancellation.
        /// QBFileName, FromDate, ToDate and entityFilter are only passed, unchanged, to the query
        /// helper, so any format rules for them belong to that helper. Calling this twice on one
        /// instance appends the second run's receipts after the first run's.
        /// </summary>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            // sOutput holds the whole response as one string, and comparing it with string.Empty
            // decides whether there is anything to parse.
            string sOutput = string.Empty;
            // The first argument names the request type. The loop below reads only SalesReceiptRet
            // elements from the text that comes back, so a response without any of them adds no
            // receipts.
            sOutput = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared once for the whole method, but a new instance is assigned for each receipt
            // before any field is written. No values carry over from one receipt into the next.
            SalesReceiptList _SalesReceiptList;
            // A single XmlDocument holds the whole response while the receipts are read. It is
            // emptied only after the loop ends.
            System.Xml.XmlDocument outputXMLDoc = new System.Xml.XmlDocument();
            // The form named "TransactionImporter" must be open when this runs, because its
            // background worker is read on the next line and the cast result is used without a
            // null check.
            TransactionImporter.TransactionImporter objCurrency = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // This worker's CancellationPending flag is checked once per receipt, so cancelling
            // stops loading between receipts and never partway through one.
            BackgroundWorker loaderWorker = objCurrency.backgroundWorkerQBItemLoader;
            // currentyear is filled once per call on the next line, so every date in this response
            // is formatted the same way even if the region setting changes during the load.
            string currentyear = string.Empty;
            // The region's English name picks the date layout for every date field below; only the
            // exact text "United States" gives month-first output, and every other value gives
            // day-first.
            currentyear = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // An empty response skips all parsing, and the collection is returned with whatever it
            // already held.
            if (sOutput != string.Empty)
            {
                //Step1: read the XML file
                outputXMLDoc.LoadXml(sOutput);
                // The raw response text is kept as well as the parsed receipts.
                XmlFileData = sOutput;

                //Step2: Get the Element for SalesReceiptRet
                XmlNodeList nodeListsalesReceiptist = outputXMLDoc.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());

                // Each SalesReceiptRet element becomes one SalesReceiptList that is added to this
                // collection.
                foreach (XmlNode SalesReceptListNodes in nodeListsalesReceiptist)
                {
                    // When cancellation is pending, the method returns null at once. Receipts
                    // already added stay in this collection, but the caller gets null instead of
                    // the collection.
                    if (loaderWorker.CancellationPending == false)
                    {
                        // These counters are slot indexes into the per-line and per-group arrays.
                        // They restart at zero for every receipt.
                        int itxncount = 0;
                        // igroupcount indexes the group-level arrays, such as GroupTxnLineID,
                        // GroupDesc, GroupQuantity and ItemGroupFullName, with one slot per
                        // SalesReceiptLineGroupRet child.
                        int igroupcount = 0;
                        // sc indexes the GroupLine arrays, with one slot per SalesReceiptLineRet
                        // nested inside any group of this receipt.
                        int sc = 0;
                        // Lines nested in groups are grandchildren of the receipt node, so there
                        // can be more of them than the receipt has direct children. Taking the
                        // larger of the two counts makes the GroupLine arrays big enough in both
                        // cases. For example, 9 direct children with two groups holding 6 and 7
                        // lines give Max(9, 13) = 13 slots, and sc reaches at most 12.
                        int groupLineSize = Math.Max(SalesReceptListNodes.ChildNodes.Count, SalesReceptListNodes.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Each receipt gets a fresh object, so every array allocated below is new
                        // and starts with all slots null.
                        _SalesReceiptList = new SalesReceiptList();
                        // Every per-line and per-group array is sized to the receipt's total child
                        // count. Each line or group is one of those children, so the counters
                        // cannot pass the array length. Slots that are never filled stay null.
                        // The GroupLine arrays get groupLineSize slots, enough for every line
                        // nested in the receipt's groups.
                        _SalesReceiptList.Amount = new decimal?[SalesReceptListNodes.ChildNodes.Count];
                        // Desc and the other unprefixed line arrays are written at itxncount, so
                        // each holds top-level line values in document order. A new per-line field
                        // needs its array allocated in this block before the loop writes to it.
                        _SalesReceiptList.Desc = new string[SalesReceptListNodes.ChildNodes.Count];
                        // GroupDesc is indexed by igroupcount, not itxncount, so a group's
                        // description and a top-level line's description never share an array.
                        _SalesReceiptList.GroupDesc = new string[SalesReceptListNodes.ChildNodes.Count];
                        // GroupLineAmount and the other GroupLine arrays are indexed by sc and
                        // sized by groupLineSize rather than by the child count.
                        _SalesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        _SalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        _SalesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        _SalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        _SalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID is one of the group-level arrays indexed by igroupcount,
                        // so it is sized by the child count like them.
                        _SalesReceiptList.GroupTxnLineID = new string[SalesReceptListNodes.ChildNodes.Count];
                        _SalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        _SalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        _SalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        _SalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex records, for each nested line slot, the group slot
                        // it came from. It uses int? so that unused slots stay null instead of
                        // reading as group 0.
                        _SalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        _SalesReceiptList.GroupLineOverrideUOM=new string[groupLineSize];
                        // GroupLineRate uses decimal? like the other numeric arrays, so a rate
                        // that fails conversion leaves null rather than zero.
                        _SalesReceiptList.GroupLineRate = new decimal?[groupLineSize];
                        // GroupLineServiceDate holds text, not DateTime, because it receives
                        // either a formatted date or the raw element text.
                        _SalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        _SalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupQuantity is the quantity of the group itself, stored at igroupcount
                        // and kept apart from the quantities of the lines nested in it.
                        _SalesReceiptList.GroupQuantity = new decimal?[SalesReceptListNodes.ChildNodes.Count];
                        // IsPrintItemsInGroup keeps each group's element text as given, with no
                        // conversion to bool.
                        _SalesReceiptList.IsPrintItemsInGroup = new string[SalesReceptListNodes.ChildNodes.Count];
                        // Other1 and Other2 here hold top-level line values. Lines nested in
                        // groups write to GroupLineOther1 and GroupLineOther2 instead.
                        _SalesReceiptList.Other1 = new string[SalesReceptListNodes.ChildNodes.Count];
                        _SalesReceiptList.Other2 = new string[SalesReceptListNodes.ChildNodes.Count];
                        // OverrideUOMFullName stores only the FullName found under a line's
                        // OverrideUOMSetRef.
                        _SalesReceiptList.OverrideUOMFullName = new string[SalesReceptListNodes.ChildNodes.Count];

                        // ItemFullName receives item names that the line parser below has already
                        // cut to at most 25 characters.
                        _SalesReceiptList.ItemFullName = new string[SalesReceptListNodes.ChildNodes.Count];
                        _SalesReceiptList.ItemGroupFullName = new string[SalesReceptListNodes.ChildNodes.Count];
                        // Quantity and Rate stay null for a line that lacks the element or whose
                        // text does not convert.
                        _SalesReceiptList.Quantity = new decimal?[SalesReceptListNodes.ChildNodes.Count];
                        _SalesReceiptList.Rate = new decimal?[SalesReceptListNodes.ChildNodes.Count];

                        // LineClassRefFullName is the per-line class, separate from the single
                        // ClassRefFullName read from the receipt header.
                        _SalesReceiptList.LineClassRefFullName = new string[SalesReceptListNodes.ChildNodes.Count];
                        // InventorySiteRefFullName and SalesTaxCodeFullName are per-line arrays
                        // filled from the FullName children of the matching line references.
                        _SalesReceiptList.InventorySiteRefFullName= new string[SalesReceptListNodes.ChildNodes.Count];
                        _SalesReceiptList.SalesTaxCodeFullName= new string[SalesReceptListNodes.ChildNodes.Count];
                        // ServiceDate is text for the same reason as GroupLineServiceDate: when
                        // parsing fails, the raw element text is stored in the slot.
                        _SalesReceiptList.ServiceDate = new string[SalesReceptListNodes.ChildNodes.Count];
                        // TxnLineID receives IDs that the line parser has cut to at most 36
                        // characters.
                        _SalesReceiptList.TxnLineID = new string[SalesReceptListNodes.ChildNodes.Count];
                        // UOM takes the text of each top-level line's UnitOfMeasure element.
                        _SalesReceiptList.UOM = new string[SalesReceptListNodes.ChildNodes.Count];
                        // The checks below are separate ifs, not else-ifs, so every child is
                        // tested against every name. When an element repeats, the last one wins
                        // for the single-value fields.
                        foreach (XmlNode SalesReceptListsNodes in SalesReceptListNodes.ChildNodes)
                        {
                            // Element names are compared with string.Equals, which is ordinal and
                            // case-sensitive, so a branch is taken only when the name text matches
                            // exactly.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText joins the text of every descendant, which for a plain
                                // value element is just its value. It is stored without trimming.
                                _SalesReceiptList.TxnID = SalesReceptListsNodes.InnerText;
                            }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                // TxnNumber is kept as text and never converted to a number.
                                _SalesReceiptList.TxnNumber = SalesReceptListsNodes.InnerText;
                            }
                            // CustomerRef is the only header reference from which both ListID and
                            // FullName are taken.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference;
                                // other children are ignored.
                                foreach (XmlNode insListsNodes in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (insListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        // If the reference has no ListID child, CustomerListID
                                        // keeps the value the new SalesReceiptList started with.
                                        _SalesReceiptList.CustomerListID = insListsNodes.InnerText;
                                    }
                                    if (insListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        _SalesReceiptList.CustomerRefFullName = insListsNodes.InnerText;
                                    }
                                }
                            }
                            // For ClassRef and every header reference after it, only the FullName
                            // child is read. ListID and any other children are ignored.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode dsListsNodes in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (dsListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // ClassRefFullName is the receipt-level class. Per-line
                                        // classes go to LineClassRefFullName.
                                        _SalesReceiptList.ClassRefFullName = dsListsNodes.InnerText;
                                    }
                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode dsListsNodes in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (dsListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // A missing TemplateRef, or one without a FullName child,
                                        // leaves TemplateRefFullName at its starting value.
                                        _SalesReceiptList.TemplateRefFullName = dsListsNodes.InnerText;
                                    }
                                }
                            }

                            // For TxnDate, DueDate, ShipDate and both service dates, text that
                            // Convert.ToDateTime cannot parse is stored unchanged instead of
                            // failing the receipt.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {

                                // The try covers both parsing and formatting, so an exception from
                                // either one leads to the raw text being stored.
                                try
                                {
                                    // Parsing uses the current culture, so the same text can give
                                    // a different date on machines with different culture
                                    // settings.
                                    DateTime entdetdate = Convert.ToDateTime(SalesReceptListsNodes.InnerText);

                                    // The comparison is ordinal and case-sensitive, so a region
                                    // name with any other spelling or casing takes the day-first
                                    // branch.
                                    if (currentyear == "United States")
                                    {
                                        // A parsed date of the 7th of March is written
                                        // "03/07/yyyy" here and "07/03/yyyy" in the other branch.
                                        _SalesReceiptList.TxnDate = entdetdate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // In these custom formats "/" stands for the culture's
                                        // date separator, not a literal slash. A culture whose
                                        // separator is "." therefore writes "07.03.yyyy" for the
                                        // 7th of March.
                                        _SalesReceiptList.TxnDate = entdetdate.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // The stored text is exactly the element's InnerText, so a
                                    // consumer of TxnDate may receive either a formatted date or
                                    // the unformatted value.
                                    _SalesReceiptList.TxnDate = SalesReceptListsNodes.InnerText;

                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                // RefNumber is kept as text, so leading zeros and letters survive.
                                _SalesReceiptList.RefNumber = SalesReceptListsNodes.InnerText;
                            }

                            // Billing address fields go to the unprefixed properties, while the
                            // shipping block below writes the Ship-prefixed ones. Address lines
                            // beyond Addr2 are not read.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                // Address children are matched by name. A missing child leaves its
                                // property at the starting value, and a repeated one overwrites
                                // the earlier value.
                                foreach (XmlNode addressNode in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        _SalesReceiptList.Addr1 = addressNode.InnerText;
                                    }
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        _SalesReceiptList.Addr2 = addressNode.InnerText;
                                    }
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        _SalesReceiptList.City = addressNode.InnerText;
                                    }
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        _SalesReceiptList.State = addressNode.InnerText;
                                    }
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        _SalesReceiptList.PostalCode = addressNode.InnerText;
                                    }
                                    if (addressNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        // Country is the last billing field read, and any other
                                        // address children are skipped.
                                        _SalesReceiptList.Country = addressNode.InnerText;
                                    }
                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                // The shipping block matches the same child names as the billing
                                // block but writes only the Ship-prefixed properties, so the two
                                // addresses stay separate.
                                foreach (XmlNode shippingNode in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        _SalesReceiptList.ShipAddr1 = shippingNode.InnerText;
                                    }
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        _SalesReceiptList.ShipAddr2 = shippingNode.InnerText;
                                    }
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        _SalesReceiptList.ShipCity = shippingNode.InnerText;
                                    }
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        _SalesReceiptList.ShipState = shippingNode.InnerText;
                                    }
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        _SalesReceiptList.ShipPostalCode = shippingNode.InnerText;
                                    }
                                    if (shippingNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        _SalesReceiptList.ShipCountry = shippingNode.InnerText;
                                    }
                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                // IsPending is stored as the element's text, with no conversion to
                                // bool.
                                _SalesReceiptList.IsPending = SalesReceptListsNodes.InnerText;
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                // CheckNumber is kept as text, like RefNumber.
                                _SalesReceiptList.CheckNumber = SalesReceptListsNodes.InnerText;
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode payMethodsNodes in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (payMethodsNodes.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // Only the payment method's FullName is kept.
                                        _SalesReceiptList.PaymentMethodRefFullName = payMethodsNodes.InnerText;
                                    }
                                }
                            }

                            // DueDate goes through the same parse, format and fallback steps as
                            // TxnDate, including the culture-dependent parse and the date
                            // separator.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime entdetdate = Convert.ToDateTime(SalesReceptListsNodes.InnerText);

                                    if (currentyear == "United States")
                                    {
                                        _SalesReceiptList.DueDate = entdetdate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        _SalesReceiptList.DueDate = entdetdate.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    _SalesReceiptList.DueDate = SalesReceptListsNodes.InnerText;

                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode salerepreferenceNode in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (salerepreferenceNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // Only the FullName of the sales rep reference is kept.
                                        _SalesReceiptList.SalesRepRefFullName = salerepreferenceNode.InnerText;
                                    }
                                }
                            }


                            // ShipDate follows the same three steps: parse, pick the layout from
                            // currentyear, or store the raw text on failure.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime shipdate = Convert.ToDateTime(SalesReceptListsNodes.InnerText);

                                    if (currentyear == "United States")
                                    {
                                        _SalesReceiptList.ShipDate = shipdate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        _SalesReceiptList.ShipDate = shipdate.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    _SalesReceiptList.ShipDate = SalesReceptListsNodes.InnerText;

                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode shipmethorderNode in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (shipmethorderNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // Only the FullName of the ship method reference is kept.
                                        _SalesReceiptList.ShipMethodRefFullName = shipmethorderNode.InnerText;
                                    }
                                }
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                // FOB is copied as text, exactly as given.
                                _SalesReceiptList.FOB=  SalesReceptListsNodes.InnerText;
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                              {
                                  foreach (XmlNode itemsalesNode in SalesReceptListsNodes.ChildNodes)
                                  {
                                      if (itemsalesNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                      {
                                          // ItemSalesTaxFullName is taken from the reference's
                                          // FullName child only.
                                          _SalesReceiptList.ItemSalesTaxFullName = itemsalesNode.InnerText;
                                      }
                                  }
                              }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                // SalesTaxPercentage is stored as text, so a value such as "8.25"
                                // is not parsed and no culture rules apply to it.
                                _SalesReceiptList.SalesTaxPercentage = SalesReceptListsNodes.InnerText;
                            }
                            // InvariantCulture makes "." the decimal point and "," a group
                            // separator on every machine, so "1,250.75" becomes 1250.75 whatever
                            // the local settings are.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // Unlike the line amounts, this conversion has no try/catch. Text
                                // that cannot be converted throws out of the whole method and ends
                                // the load.
                                _SalesReceiptList.TotalAmount = Convert.ToDecimal( SalesReceptListsNodes.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                              {
                                  foreach (XmlNode currencyrefNodes in SalesReceptListsNodes.ChildNodes)
                                  {
                                      if (currencyrefNodes.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                      {
                                          // CurrencyFullName comes from the currency reference's
                                          // FullName child.
                                          _SalesReceiptList.CurrencyFullName = currencyrefNodes.InnerText;
                                      }
                                  }
                              }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                // Memo is stored unchanged, including any line breaks inside the
                                // element text.
                                _SalesReceiptList.Memo = SalesReceptListsNodes.InnerText;
                            }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                              {
                                  foreach (XmlNode customermsgrefNode in SalesReceptListsNodes.ChildNodes)
                                  {
                                      if (customermsgrefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                      {
                                          // Only the FullName of the customer message reference is
                                          // kept.
                                          _SalesReceiptList.CustomerMsgFullName = customermsgrefNode.InnerText;
                                      }
                                  }
                              }


                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are copied as text,
                            // like IsPending.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                _SalesReceiptList.IsToBePrinted = SalesReceptListsNodes.InnerText;
                            }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                _SalesReceiptList.IsToBeEmailed = SalesReceptListsNodes.InnerText;
                            }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                _SalesReceiptList.IsTaxIncluded = SalesReceptListsNodes.InnerText;
                            }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                              {
                                  foreach (XmlNode customersalestaxcodeNode in SalesReceptListsNodes.ChildNodes)
                                  {
                                      if (customersalestaxcodeNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                      {
                                          // CustomerSalesTaxFullName is the header-level tax code,
                                          // separate from the per-line SalesTaxCodeFullName array.
                                          _SalesReceiptList.CustomerSalesTaxFullName = customersalestaxcodeNode.InnerText;
                                      }
                                  }
                              }
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                              {
                                  foreach (XmlNode depositacctrefNode in SalesReceptListsNodes.ChildNodes)
                                  {
                                      if (depositacctrefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                      {
                                          // DepositToAccountFullName comes from the FullName child
                                          // of the deposit account reference.
                                          _SalesReceiptList.DepositToAccountFullName = depositacctrefNode.InnerText;
                                      }
                                  }
                              }

                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                // Other is a header-level field. Other1 and Other2 are read only
                                // inside lines.
                                _SalesReceiptList.Other = SalesReceptListsNodes.InnerText;
                            }

                            // Each SalesReceiptLineRet fills slot itxncount in the line arrays,
                            // and the counter moves forward once per line element, even if the
                            // line has none of the fields read below.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // A line's children use the same separate-if pattern, so when an
                                // element repeats within one line, the last one overwrites the
                                // earlier ones in that slot.
                                foreach (XmlNode ans in SalesReceptListsNodes.ChildNodes)
                                {
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // TxnLineID is cut to its first 36 characters and then
                                        // trimmed. For example, a 40-character ID keeps characters
                                        // 0 to 35, and the trailing 4 are dropped.
                                        if (ans.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters, the same result as a 36-character
                                            // Substring. Trim then strips whitespace from both
                                            // ends of what remains.
                                            _SalesReceiptList.TxnLineID[itxncount] = ans.InnerText.Remove(36, ans.InnerText.Length - 36).Trim();

                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored exactly as
                                            // given, without Trim, so only IDs that were cut lose
                                            // their surrounding whitespace.
                                            _SalesReceiptList.TxnLineID[itxncount] = ans.InnerText;
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        // ItemRef is searched for its FullName child. Any other
                                        // children of the reference are not read.
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item full names longer than 25 characters are cut
                                                // the same way. A 30-character name keeps its first
                                                // 25 characters, with any trailing spaces then
                                                // trimmed.
                                                if (ans1.InnerText.Length > 25)
                                                {
                                                    // Remove(25, Length - 25) keeps indexes 0 to 24.
                                                    // Names of 25 characters or fewer take the other
                                                    // branch and are stored untrimmed.
                                                    _SalesReceiptList.ItemFullName[itxncount] = ans1.InnerText.Remove(25, ans1.InnerText.Length - 25).Trim();

                                                }
                                                else
                                                {
                                                    _SalesReceiptList.ItemFullName[itxncount] = ans1.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // Desc is stored as given, with no length limit, unlike
                                        // item names and line IDs.
                                        _SalesReceiptList.Desc[itxncount] = ans.InnerText;
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        // When a quantity, rate or amount cannot be converted, the
                                        // catch leaves that slot null. The line is still kept.
                                        try
                                        {
                                            // With InvariantCulture, "3" gives 3 and "1,000" gives
                                            // 1000, because the comma is read as a group
                                            // separator. An empty element or text that is not a
                                            // number throws, and the exception is swallowed.
                                            _SalesReceiptList.Quantity[itxncount] =Convert.ToDecimal(ans.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // UOM takes the UnitOfMeasure text unchanged.
                                        _SalesReceiptList.UOM[itxncount] = ans.InnerText;
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName under OverrideUOMSetRef is kept
                                                // for the line.
                                                _SalesReceiptList.OverrideUOMFullName[itxncount] = ans1.InnerText;
                                            }
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Rate follows the quantity rules: it is parsed with
                                            // the invariant culture, and the slot is left null on
                                            // failure.
                                            _SalesReceiptList.Rate[itxncount] = Convert.ToDecimal(ans.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The line's class is stored per slot, separate from
                                                // the header's ClassRefFullName.
                                                _SalesReceiptList.LineClassRefFullName[itxncount] = ans1.InnerText;
                                            }
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount is read as given, not worked out from
                                            // quantity and rate, and a failed conversion leaves
                                            // the slot null.
                                            _SalesReceiptList.Amount[itxncount] = Convert.ToDecimal(ans.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {

                                        foreach (XmlNode invnode in ans.ChildNodes)
                                        {
                                            if (invnode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // InventorySiteRefFullName takes only the FullName
                                                // child of the line's site reference.
                                                _SalesReceiptList.InventorySiteRefFullName[itxncount] = invnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        
                                        // The try covers both the parse and the format, so any
                                        // failure stores the raw text in this line's slot.
                                        try
                                        {
                                            // The service date is parsed with the current culture,
                                            // like the header dates.
                                            DateTime servdate = Convert.ToDateTime(ans.InnerText);
                                            
                                            if (currentyear == "United States")
                                            {
                                                // The line's service date uses the same month-first
                                                // or day-first choice as the header dates.
                                                _SalesReceiptList.ServiceDate[itxncount] = servdate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                _SalesReceiptList.ServiceDate[itxncount] = servdate.ToString("dd/MM/yyyy");
                                            }

                                        }
                                        catch
                                        {
                                            // On failure the slot gets the element text unchanged,
                                            // so ServiceDate can mix formatted and raw values
                                            // across lines.
                                            _SalesReceiptList.ServiceDate[itxncount] = ans.InnerText;
                                           
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // SalesTaxCodeFullName is the per-line tax code,
                                                // taken from FullName only.
                                                _SalesReceiptList.SalesTaxCodeFullName[itxncount] = ans1.InnerText;
                                            }
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Other1 is copied as text into the current line slot.
                                        _SalesReceiptList.Other1[itxncount] = ans.InnerText;
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        // Other2 is copied as text into the same slot as Other1.
                                        _SalesReceiptList.Other2[itxncount] = ans.InnerText;
                                    }
                                }
                                // The counter moves only after every child of the line has been
                                // read, so all of a line's values share one slot index. That index
                                // is the line's position among top-level lines, not among all of
                                // the receipt's children.
                                itxncount = itxncount + 1;
                            }

                            // Each SalesReceiptLineGroupRet fills slot igroupcount in the group
                            // arrays. Lines nested inside the group are stored in the GroupLine
                            // arrays, indexed by sc.
                            if (SalesReceptListsNodes.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // sc carries on from the previous group element, so nested lines
                                // are numbered across all the groups of the receipt.
                                foreach (XmlNode ans in SalesReceptListsNodes.ChildNodes)
                                {
                                    // Group-level fields are written at igroupcount, which stays
                                    // fixed until the whole group element has been read.
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Group TxnLineIDs use the same 36-character cut as
                                        // ordinary lines.
                                        if (ans.InnerText.Length > 36)
                                        {
                                            _SalesReceiptList.GroupTxnLineID[igroupcount] = ans.InnerText.Remove(36, ans.InnerText.Length - 36).Trim();

                                        }
                                        else
                                        {
                                            _SalesReceiptList.GroupTxnLineID[igroupcount] = ans.InnerText;
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // ItemGroupFullName is stored at full length, unlike
                                                // item names inside lines, which are cut to 25
                                                // characters.
                                                _SalesReceiptList.ItemGroupFullName[igroupcount] = ans1.InnerText;
                                            }
                                        }
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // GroupDesc holds the group's own description, not the
                                        // descriptions of its nested lines.
                                        _SalesReceiptList.GroupDesc[igroupcount] = ans.InnerText;
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {

                                        try
                                        {
                                            // The group quantity uses the same invariant parsing
                                            // and leaves null on failure.
                                            _SalesReceiptList.GroupQuantity[igroupcount] = Convert.ToDecimal( ans.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }


                                        
                                    }
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // IsPrintItemsInGroup is copied as text for the current
                                        // group slot.
                                        _SalesReceiptList.IsPrintItemsInGroup[igroupcount] = ans.InnerText;
                                    }
                                    // A line nested in a group goes through the same field checks
                                    // as a top-level line, but is written to the GroupLine arrays
                                    // instead.
                                    if (ans.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // A nested line's children are matched by the same names
                                        // as a top-level line's, but every write goes to a
                                        // GroupLine array at sc.
                                        foreach (XmlNode ans1 in ans.ChildNodes)
                                        {
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (ans1.InnerText.Length > 36)
                                                {
                                                    // The 36-character cut and trim match the top-level
                                                    // rule, and the short branch again stores the ID
                                                    // untrimmed.
                                                    _SalesReceiptList.GroupLineTxnLineID[sc] = ans1.InnerText.Remove(36, ans1.InnerText.Length - 36).Trim();

                                                }
                                                else
                                                {
                                                    _SalesReceiptList.GroupLineTxnLineID[sc] = ans1.InnerText;
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ans2 in ans1.ChildNodes)
                                                {
                                                    if (ans2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Group line item names use the same 25-character
                                                        // cut as top-level item names.
                                                        if (ans2.InnerText.Length > 25)
                                                        {
                                                            _SalesReceiptList.GroupLineItemFullName[sc] = ans2.InnerText.Remove(25, ans2.InnerText.Length - 25).Trim();

                                                        }
                                                        else
                                                        {
                                                            _SalesReceiptList.GroupLineItemFullName[sc] = ans2.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // GroupLineDesc holds each nested line's description
                                                // at sc.
                                                _SalesReceiptList.GroupLineDesc[sc] = ans1.InnerText;
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A failed quantity conversion leaves
                                                    // GroupLineQuantity null at sc.
                                                    _SalesReceiptList.GroupLineQuantity[sc] = Convert.ToDecimal(ans1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // GroupLineUOM takes the nested line's UnitOfMeasure
                                                // text.
                                                _SalesReceiptList.GroupLineUOM[sc] = ans1.InnerText;
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode ans2 in ans1.ChildNodes)
                                                {
                                                    if (ans2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // A nested line's override unit goes to
                                                        // GroupLineOverrideUOM, not OverrideUOMFullName.
                                                        _SalesReceiptList.GroupLineOverrideUOM[sc] = ans2.InnerText;
                                                    }
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {

                                                try
                                                {
                                                    // GroupLineRate uses invariant parsing, and a failed
                                                    // conversion leaves null.
                                                    _SalesReceiptList.GroupLineRate[sc] = Convert.ToDecimal(ans1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }



                                                
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // GroupLineAmount is read as given, and a failed
                                                    // conversion leaves null.
                                                    _SalesReceiptList.GroupLineAmount[sc] = Convert.ToDecimal(ans1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {

                                                try
                                                {
                                                    // Nested service dates are parsed with the current
                                                    // culture, like every other date here.
                                                    DateTime servdate = Convert.ToDateTime(ans1.InnerText);
                                                    
                                                    if (currentyear == "United States")
                                                    {
                                                        // Nested service dates use the same layout choice
                                                        // from currentyear.
                                                        _SalesReceiptList.GroupLineServiceDate[sc] = servdate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        _SalesReceiptList.GroupLineServiceDate[sc] = servdate.ToString("dd/MM/yyyy");
                                                    }

                                                }
                                                catch
                                                {
                                                    // On failure the raw text is stored at sc.
                                                    _SalesReceiptList.GroupLineServiceDate[sc] = ans1.InnerText;
                                                   
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ans2 in ans1.ChildNodes)
                                                {
                                                    if (ans2.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // GroupLineSalesTaxCodeFullName takes only the
                                                        // FullName child.
                                                        _SalesReceiptList.GroupLineSalesTaxCodeFullName[sc] = ans2.InnerText;
                                                    }
                                                }
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                // Other1 and Other2 inside a group line are written
                                                // to the GroupLine arrays at sc.
                                                _SalesReceiptList.GroupLineOther1[sc] = ans1.InnerText;
                                            }
                                            if (ans1.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                // GroupLineOther2 fills the same sc slot as
                                                // GroupLineOther1.
                                                _SalesReceiptList.GroupLineOther2[sc] = ans1.InnerText;
                                            }
                                        }
                                        // For example, group 0 with two lines and group 1 with
                                        // three lines give sc slots 0 to 4 holding group indexes
                                        // 0, 0, 1, 1, 1. This is how a consumer maps nested lines
                                        // back to their group.
                                        _SalesReceiptList.GroupLineGroupIndex[sc] = igroupcount;
                                        // sc moves forward once per nested line element, whatever
                                        // fields that line contained.
                                        sc = sc + 1;
                                    }
                                }
                                // igroupcount moves forward once per group element, even when the
                                // group has no nested lines.
                                igroupcount = igroupcount + 1;
                            }
                        }

                        // The receipt is added only after all its children are read. A receipt
                        // interrupted by an exception is never added.
                        Add(_SalesReceiptList);
                    }
                    else
                    {
                        // Returning here also skips outputXMLDoc.RemoveAll, while XmlFileData
                        // already holds the response text that was set at the start of parsing.
                        return null;
                    }
                }

                // The parsed document is emptied once all receipts are read. XmlFileData still
                // holds the raw text.
                outputXMLDoc.RemoveAll();
            }
            // On a completed run, this same collection is returned, with any earlier contents
            // followed by the new receipts in document order.
            return this;
        }





    }
}
