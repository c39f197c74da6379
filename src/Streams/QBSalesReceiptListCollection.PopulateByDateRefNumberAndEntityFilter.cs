/*
 * Requests sales receipts through QBCommonUtilities.GetListFromQuickBook and turns each receipt
 * element of the XML reply into one SalesReceiptList object added to this collection. Each
 * receipt's direct children are read by element name. Header fields go into single properties.
 * Line data goes into parallel arrays, where slot N of each array belongs to the same line. Plain
 * lines, line groups and lines nested inside groups each have their own running index and their
 * own arrays, so one receipt object carries three aligned tables. Dates are reformatted according
 * to the machine's region name, and bad line numbers are skipped while a bad total is not. The
 * open TransactionImporter form's background worker is polled before each receipt, and a cancel
 * request makes the method return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;
using System.Xml;
using System.Resources;
using System.Globalization;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Loads sales receipts that match the given date range, reference-number range and entity
        /// filter into this collection, then returns it. Returns null if the user cancels partway
        /// through.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Only the empty string is treated as "no data". Any other text goes on to LoadXml and
            // is parsed as XML.
            string response = string.Empty;
            // The request name selects the sales receipt query. The date and reference-number
            // ranges and the entity filter narrow which receipts come back.
            response = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            // Holds the receipt currently being built. It is given a new object for each receipt
            // element before any field is written, and that object is passed to Add at the end of
            // the same iteration.
            SalesReceiptList SalesReceiptListDataObj;

            // The cancel flag lives on the background worker of the open TransactionImporter form.
            // That form must be open when this runs, or the lookup yields null and the next line
            // throws.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This method reads only CancellationPending from the worker. It never reports
            // progress or sets a result on it.
            BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            // A new document is created for each call, so nodes parsed in an earlier call cannot
            // show up in this one.
            XmlDocument outputXMLDoc = new XmlDocument();
            // This value is compared below with one exact English region name using ordinary
            // string equality, which is ordinal and case-sensitive. Any difference in spelling
            // therefore selects the day-first format.
            string ShortDatePattern = string.Empty;
            // This holds the English name of the current Windows region, not a date pattern. Every
            // date below is formatted as month-first only when this name equals "United States".
            // Any other region, including an English one outside the US, gets day-first.
            ShortDatePattern = RegionInfo.CurrentRegion.EnglishName;
            // An empty response means nothing was returned. The method then skips parsing and
            // returns this collection with no receipts added.
            if (response != string.Empty)
            {
                // LoadXml throws XmlException when the reply is not well-formed XML. Nothing here
                // catches it, so a malformed reply ends the call before any receipt is added and
                // before XmlFileData is set.
                outputXMLDoc.LoadXml(response);
                // The raw response is kept alongside the parsed records.
                XmlFileData = response;
                // Every receipt element in the document is matched, at any depth, in document
                // order.
                XmlNodeList responseNodeList = outputXMLDoc.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());
                // Each match is treated as one receipt. Its header fields, plain lines and line
                // groups are all expected as direct children at the same level.
                foreach (XmlNode outerNode in responseNodeList)
                {
                    // Cancellation is checked once per receipt, before parsing starts. A receipt
                    // already being parsed always finishes and is added.
                    if (!bgWorker.CancellationPending)
                    {
                        // Next free slot in the plain line arrays. It advances only for line
                        // elements that are direct children of the receipt, so lines inside groups
                        // never use these slots. For example, children ordered line, group, line
                        // put the two plain lines in slots 0 and 1.
                        int noOfSalesReceiptloops = 0;
                        // Next free slot in the group arrays, such as GroupDesc and
                        // ItemGroupFullName. It stays fixed while one group is being read, so
                        // every nested line of that group records the same value.
                        int noOfSalesReceiptGrouploops = 0;
                        // Next free slot in the group-line arrays. It is declared inside the
                        // per-receipt block, so it starts at 0 for each receipt and keeps counting
                        // across all groups of that receipt.
                        int noOfSprLineloops = 0;
                        // The XPath is relative to this receipt and selects lines that sit one
                        // level inside a group, so its count is the total number of nested lines.
                        // For example, 10 direct children whose two groups hold 8 lines each give
                        // Max(10, 16) = 16 slots. Sizing by the child count alone would overflow
                        // at the eleventh nested line.
                        int groupLineSize = Math.Max(outerNode.ChildNodes.Count, outerNode.SelectNodes(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Each receipt gets a fresh object, so values from one receipt never carry
                        // over to the next.
                        SalesReceiptListDataObj = new SalesReceiptList();

                        #region Initialization of SalesReceiptListDataObj
                        // Every per-line array is sized to the number of direct children of this
                        // receipt element. Each line or group element is itself one such child, so
                        // the count is always at least the number of lines or groups, and the
                        // running indexes cannot run past the end. For example, a receipt with 12
                        // header fields and 3 lines yields arrays of length 15, of which only
                        // slots 0 to 2 are filled. The group-line arrays get groupLineSize slots,
                        // enough for every line nested in the receipt's groups.
                        SalesReceiptListDataObj.Amount = new decimal?[outerNode.ChildNodes.Count];
                        // Desc and the other arrays without a Group prefix are written at the
                        // plain line index. Slots beyond the last plain line stay null after
                        // parsing.
                        SalesReceiptListDataObj.Desc = new string[outerNode.ChildNodes.Count];
                        // GroupDesc, GroupTxnLineID, GroupQuantity, IsPrintItemsInGroup and
                        // ItemGroupFullName hold one slot per group. The child count is enough for
                        // them because each group is itself one direct child of the receipt.
                        SalesReceiptListDataObj.GroupDesc = new string[outerNode.ChildNodes.Count];
                        // The GroupLine arrays hold one slot per nested line. They are the only
                        // arrays sized by groupLineSize, since nested lines are not direct
                        // children and the child count can be smaller than their number.
                        SalesReceiptListDataObj.GroupLineAmount = new decimal?[groupLineSize];
                        SalesReceiptListDataObj.GroupLineDesc = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineQuantity = new decimal?[groupLineSize];
                        SalesReceiptListDataObj.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineUOM = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupTxnLineID = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.GroupLineItemFullName = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineOther1 = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineOther2 = new string[groupLineSize];
                        // This is int? so that slots past the last nested line stay null, which
                        // keeps them distinct from lines that belong to group 0.
                        SalesReceiptListDataObj.GroupLineGroupIndex = new int?[groupLineSize];
                        SalesReceiptListDataObj.GroupLineOverrideUOM = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineRate = new decimal?[groupLineSize];
                        SalesReceiptListDataObj.GroupLineServiceDate = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListDataObj.GroupQuantity = new decimal?[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.IsPrintItemsInGroup = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.Other1 = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.Other2 = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.OverrideUOMFullName = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.ItemFullName = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.ItemGroupFullName = new string[outerNode.ChildNodes.Count];
                        // Quantity, Rate and Amount are decimal? arrays. A value that failed to
                        // parse and a value that was never sent both read as null, so callers
                        // cannot tell the two cases apart.
                        SalesReceiptListDataObj.Quantity = new decimal?[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.Rate = new decimal?[outerNode.ChildNodes.Count];
                        // This array is kept separate from the header ClassRefFullName because the
                        // ClassRef element name appears both on the receipt and on each plain
                        // line.
                        SalesReceiptListDataObj.LineClassRefFullName = new string[outerNode.ChildNodes.Count];
                        // Only plain lines fill this array. The nested group-line loop has no
                        // InventorySiteRef test and no array to write it to.
                        SalesReceiptListDataObj.InventorySiteRefFullName = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.SalesTaxCodeFullName = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.ServiceDate = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.TxnLineID = new string[outerNode.ChildNodes.Count];
                        SalesReceiptListDataObj.UOM = new string[outerNode.ChildNodes.Count];
                        #endregion

                        // Children are matched by element name. A name that matches nothing is
                        // ignored, and a name that appears twice keeps the last value read.
                        foreach (XmlNode childNode in outerNode.ChildNodes)
                        {
                            #region for getting Customer and Total Amount details
                            // Each test compares XmlNode.Name exactly, including case, with the
                            // string a QBSalesReceiptList member gives from ToString. The tests
                            // are separate ifs rather than else-ifs, so every child is checked
                            // against every name.
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants. For a leaf element
                                // it is just the element's text, stored untrimmed.
                                SalesReceiptListDataObj.TxnID = childNode.InnerText;
                            }
                            // The transaction number is stored as text, with no numeric conversion
                            // or check.
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                SalesReceiptListDataObj.TxnNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                // The customer reference supplies both the list ID and the full
                                // name. Other references below keep only the full name.
                                foreach (XmlNode childNodeCustomerRef in childNode.ChildNodes)
                                {

                                    // Only the direct ListID and FullName children of the customer
                                    // reference are read. Any other child is ignored.
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                    {
                                        SalesReceiptListDataObj.CustomerListID = childNodeCustomerRef.InnerText;
                                    }
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.CustomerRefFullName = childNodeCustomerRef.InnerText;
                                    }
                                }
                            }
                            // This is the header class. A ClassRef inside a line is one level
                            // deeper, so this test never sees it; that one is read in the line
                            // loop into LineClassRefFullName.
                            if (childNode.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode childNodeClassRef in childNode.ChildNodes)
                                {
                                    if (childNodeClassRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.ClassRefFullName = childNodeClassRef.InnerText;
                                    }
                                }
                            }
                            // Only the template's FullName is taken. Any ListID under the template
                            // reference is not kept.
                            if (childNode.Name.Equals(QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerRef in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.TemplateRefFullName = childNodeCustomerRef.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses using the current culture. If
                                    // parsing fails, the catch keeps the raw text, so this field
                                    // may hold either a formatted date or the original string.
                                    DateTime date = Convert.ToDateTime(childNode.InnerText);
                                    // With the US name, a value for the fifth day of the third
                                    // month becomes 03/05 and then the year; otherwise it becomes
                                    // 05/03. In a .NET custom format the slash is replaced by the
                                    // current culture's date separator, so some cultures print a
                                    // dot or dash instead.
                                    if (ShortDatePattern == "United States")
                                        SalesReceiptListDataObj.TxnDate = date.ToString("MM/dd/yyyy");
                                    else
                                        SalesReceiptListDataObj.TxnDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // A date that cannot be parsed is kept verbatim rather than
                                    // dropped, so the value is never lost.
                                    SalesReceiptListDataObj.TxnDate = childNode.InnerText;
                                }
                            }
                            // The reference number is kept exactly as received, with no length
                            // cut, unlike line IDs and item names.
                            if (childNode.Name.Equals(QBSalesReceiptList.RefNumber.ToString()))
                            {
                                SalesReceiptListDataObj.RefNumber = childNode.InnerText;
                            }

                            #region  for getting Billing Address
                            // Only six address parts are read, and any other child of the billing
                            // address is ignored. A part that is absent leaves its property unset
                            // by this method.
                            if (childNode.Name.Equals(QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNodeBillAddress in childNode.ChildNodes)
                                {
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListDataObj.Addr1 = childNodeBillAddress.InnerText;
                                    }
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListDataObj.Addr2 = childNodeBillAddress.InnerText;
                                    }
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListDataObj.City = childNodeBillAddress.InnerText;
                                    }
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListDataObj.State = childNodeBillAddress.InnerText;
                                    }
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListDataObj.PostalCode = childNodeBillAddress.InnerText;
                                    }
                                    if (childNodeBillAddress.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListDataObj.Country = childNodeBillAddress.InnerText;
                                    }
                                }
                            }
                            #endregion

                            #region  for getting Shipping Address
                            // The ship address uses the same child names as the billing address
                            // but writes the Ship-prefixed properties, so the two addresses never
                            // overwrite each other.
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNodeShipAddress in childNode.ChildNodes)
                                {
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipAddr1 = childNodeShipAddress.InnerText;
                                    }
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipAddr2 = childNodeShipAddress.InnerText;
                                    }
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipCity = childNodeShipAddress.InnerText;
                                    }
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipState = childNodeShipAddress.InnerText;
                                    }
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipPostalCode = childNodeShipAddress.InnerText;
                                    }
                                    if (childNodeShipAddress.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipCountry = childNodeShipAddress.InnerText;
                                    }
                                }
                            }
                            #endregion
                            // This flag and the other flag fields below are stored as the raw
                            // element text, not converted to bool, so callers compare strings.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsPending.ToString()))
                            {
                                SalesReceiptListDataObj.IsPending = childNode.InnerText;
                            }
                            // The check number is kept as text, so leading zeros or non-digit
                            // characters survive.
                            if (childNode.Name.Equals(QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                SalesReceiptListDataObj.CheckNumber = childNode.InnerText;
                            }
                            // Only the payment method's FullName is read from its reference.
                            if (childNode.Name.Equals(QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerRef in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.PaymentMethodRefFullName = childNodeCustomerRef.InnerText;
                                    }
                                }
                            }
                            // The due date follows the same parse-then-reformat rule as TxnDate,
                            // and the raw text is kept if parsing fails.
                            if (childNode.Name.Equals(QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime date = Convert.ToDateTime(childNode.InnerText);
                                    // The region name is read once before the loop, so every date
                                    // of every receipt in one call uses the same day and month
                                    // order.
                                    if (ShortDatePattern == "United States")
                                        SalesReceiptListDataObj.DueDate = date.ToString("MM/dd/yyyy");
                                    else
                                        SalesReceiptListDataObj.DueDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    SalesReceiptListDataObj.DueDate = childNode.InnerText;
                                }
                            }
                            // Only the sales rep's FullName is read from its reference.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerRef in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.SalesRepRefFullName = childNodeCustomerRef.InnerText;
                                    }
                                }
                            }
                            #region  for getting ShipMethodRef Full Name and Ship Date.
                            // The ship date uses the same parse, reformat and fallback steps as
                            // the other header dates.
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime date = Convert.ToDateTime(childNode.InnerText);
                                    // Same region test as TxnDate. Only the exact "United States"
                                    // name gives the month-first order.
                                    if (ShortDatePattern == "United States")
                                        SalesReceiptListDataObj.ShipDate = date.ToString("MM/dd/yyyy");
                                    else
                                        SalesReceiptListDataObj.ShipDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    SalesReceiptListDataObj.ShipDate = childNode.InnerText;
                                }
                            }
                            // Only the ship method's FullName is kept from its reference.
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNodeShipMethodRef in childNode.ChildNodes)
                                {
                                    if (childNodeShipMethodRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.ShipMethodRefFullName = childNodeShipMethodRef.InnerText;
                                    }
                                }
                            }
                            #endregion
                            // FOB is stored verbatim as element text.
                            if (childNode.Name.Equals(QBSalesReceiptList.FOB.ToString()))
                            {
                                SalesReceiptListDataObj.FOB = childNode.InnerText;
                            }
                            #region  for getting ItemSalesTaxRef Full Name, Sales Tax Percentage, Total Amount, and Memo.
                            // Only the FullName of the sales-tax item reference is read.
                            if (childNode.Name.Equals(QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNodeItemSalesTaxRef in childNode.ChildNodes)
                                {
                                    if (childNodeItemSalesTaxRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.ItemSalesTaxFullName = childNodeItemSalesTaxRef.InnerText;
                                    }
                                }
                            }
                            // The percentage stays text, while TotalAmount below is parsed as a
                            // decimal. Of the header values, only the total can end the load on
                            // bad input.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                SalesReceiptListDataObj.SalesTaxPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // This conversion has no try block, so a total that does not parse
                                // throws out of the method and ends the whole load.
                                SalesReceiptListDataObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is read. No currency code or exchange
                            // rate is taken here.
                            if (childNode.Name.Equals(QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerRef in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.CurrencyFullName = childNodeCustomerRef.InnerText;
                                    }
                                }
                            }
                            // Memo text is kept whole, with no length cut.
                            if (childNode.Name.Equals(QBSalesReceiptList.Memo.ToString()))
                            {
                                SalesReceiptListDataObj.Memo = childNode.InnerText;
                            }
                            // Only the FullName of the customer message reference is read.
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerSalesTax in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerSalesTax.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.CustomerMsgFullName = childNodeCustomerSalesTax.InnerText;
                                    }
                                }
                            }
                            // Stored as raw text, like the other header flags.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                SalesReceiptListDataObj.IsToBePrinted = childNode.InnerText;
                            }
                            // Stored as raw text, so callers see exactly what the reply contained.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                SalesReceiptListDataObj.IsToBeEmailed = childNode.InnerText;
                            }
                            // Stored as raw text. Nothing in this method uses it to adjust
                            // amounts.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                SalesReceiptListDataObj.IsTaxIncluded = childNode.InnerText;
                            }
                            // Only the FullName of the customer sales-tax code reference is read.
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerSalesTax in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerSalesTax.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.CustomerSalesTaxFullName = childNodeCustomerSalesTax.InnerText;
                                    }
                                }
                            }
                            // Only the FullName of the deposit account reference is read.
                            if (childNode.Name.Equals(QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode childNodeCustomerSalesTax in childNode.ChildNodes)
                                {
                                    if (childNodeCustomerSalesTax.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListDataObj.DepositToAccountFullName = childNodeCustomerSalesTax.InnerText;
                                    }
                                }
                            }
                            // The free-form header Other field is kept as text. The per-line
                            // Other1 and Other2 values are read separately in the line loop.
                            if (childNode.Name.Equals(QBSalesReceiptList.Other.ToString()))
                            {
                                SalesReceiptListDataObj.Other = childNode.InnerText;
                            }
                            #endregion
                            #endregion
                            #region for getting spr line details
                            // Each line element fills the slot at the current line index across
                            // all of the line arrays.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Reads the fields of one plain line. Each recognised field writes
                                // slot noOfSalesReceiptloops of its own array, and children with
                                // any other name are skipped.
                                foreach (XmlNode tempNode in childNode.ChildNodes)
                                {
                                    if (tempNode.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // The test is strictly greater than 36, so an ID of
                                        // exactly 36 characters takes the else branch unchanged.
                                        if (tempNode.InnerText.Length > 36)
                                        {
                                            // Line IDs longer than 36 characters are cut to their
                                            // first 36, then trimmed. For example, a 40-character
                                            // ID keeps characters 0 to 35. IDs of 36 characters or
                                            // fewer are stored unchanged and untrimmed.
                                            SalesReceiptListDataObj.TxnLineID[noOfSalesReceiptloops] = tempNode.InnerText.Remove(36, tempNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored without Trim, so short IDs keep any
                                            // surrounding whitespace while cut IDs lose trailing
                                            // spaces from the kept part.
                                            SalesReceiptListDataObj.TxnLineID[noOfSalesReceiptloops] = tempNode.InnerText;
                                        }
                                    }
                                    // Only FullName inside ItemRef is read, so the line keeps the
                                    // item name but not its list ID.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeItemRef in tempNode.ChildNodes)
                                        {
                                            if (childNodeItemRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Remove(25, Length - 25) deletes everything from
                                                // index 25 onward. The later Trim can shorten the
                                                // result further if the kept part ends in spaces, so
                                                // a cut name may be shorter than 25 characters.
                                                if (childNodeItemRef.InnerText.Length > 25)
                                                {
                                                    // Item names longer than 25 characters are cut to
                                                    // their first 25, then trimmed. For example, a
                                                    // 30-character name keeps characters 0 to 24.
                                                    // Shorter names are stored as received.
                                                    SalesReceiptListDataObj.ItemFullName[noOfSalesReceiptloops] = childNodeItemRef.InnerText.Remove(25, childNodeItemRef.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListDataObj.ItemFullName[noOfSalesReceiptloops] = childNodeItemRef.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Descriptions are kept whole. Only IDs and item names are
                                    // cut.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListDataObj.Desc[noOfSalesReceiptloops] = tempNode.InnerText;
                                    }
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that does not parse as a decimal is
                                            // skipped silently, and its slot stays null. The same
                                            // rule holds for rate and amount below.
                                            SalesReceiptListDataObj.Quantity[noOfSalesReceiptloops] = Convert.ToDecimal(tempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The unit of measure is stored as text in the slot of the
                                    // current line.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        SalesReceiptListDataObj.UOM[noOfSalesReceiptloops] = tempNode.InnerText;
                                    }
                                    // Only the FullName of the override unit-of-measure set is
                                    // kept, in OverrideUOMFullName.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeOverrideUOMSetRef in tempNode.ChildNodes)
                                        {
                                            if (childNodeOverrideUOMSetRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListDataObj.OverrideUOMFullName[noOfSalesReceiptloops] = childNodeOverrideUOMSetRef.InnerText;
                                            }
                                        }
                                    }
                                    // Parsed with the invariant culture, so a dot is the decimal
                                    // separator whatever the machine's region. The dates, by
                                    // contrast, are parsed with the current culture.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            SalesReceiptListDataObj.Rate[noOfSalesReceiptloops] = Convert.ToDecimal(tempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // This is the line's own class. It goes to
                                    // LineClassRefFullName and leaves the header ClassRefFullName
                                    // untouched.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeClassRef in tempNode.ChildNodes)
                                        {
                                            if (childNodeClassRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListDataObj.LineClassRefFullName[noOfSalesReceiptloops] = childNodeClassRef.InnerText;
                                            }
                                        }
                                    }
                                    // The line amount is parsed with the invariant culture. A
                                    // failure leaves the slot null and does not stop the line.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            SalesReceiptListDataObj.Amount[noOfSalesReceiptloops] = Convert.ToDecimal(tempNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // Only the FullName of the inventory site is read, into the
                                    // slot of the current plain line.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeInventorySiteRef in tempNode.ChildNodes)
                                        {
                                            if (childNodeInventorySiteRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListDataObj.InventorySiteRefFullName[noOfSalesReceiptloops] = childNodeInventorySiteRef.InnerText;
                                            }
                                        }
                                    }
                                    // Service dates follow the same parse-and-reformat rule as the
                                    // header dates but are stored in the slot of the current line.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime date = Convert.ToDateTime(tempNode.InnerText);
                                            // Uses the same region name as the header dates, so
                                            // line and header dates in one call share one order.
                                            if (ShortDatePattern == "United States")
                                                SalesReceiptListDataObj.ServiceDate[noOfSalesReceiptloops] = date.ToString("MM/dd/yyyy");
                                            else
                                                SalesReceiptListDataObj.ServiceDate[noOfSalesReceiptloops] = date.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            SalesReceiptListDataObj.ServiceDate[noOfSalesReceiptloops] = tempNode.InnerText;
                                        }
                                    }
                                    // Only the FullName of the line's sales-tax code is read, into
                                    // SalesTaxCodeFullName at the current line index.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeSalesTaxCodeRef in tempNode.ChildNodes)
                                        {
                                            if (childNodeSalesTaxCodeRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListDataObj.SalesTaxCodeFullName[noOfSalesReceiptloops] = childNodeSalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    // Stored as text at the current line index.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                    {
                                        SalesReceiptListDataObj.Other1[noOfSalesReceiptloops] = tempNode.InnerText;
                                    }
                                    // Stored as text at the current line index.
                                    if (tempNode.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                    {
                                        SalesReceiptListDataObj.Other2[noOfSalesReceiptloops] = tempNode.InnerText;
                                    }
                                }
                                // The line index advances once per line element, whether or not
                                // that element held any recognised field. This keeps slot N of
                                // every line array tied to the Nth line.
                                noOfSalesReceiptloops = noOfSalesReceiptloops + 1;
                            }
                            #endregion
                            #region for getting sprGroup details
                            // A group element holds its own header fields plus nested line
                            // elements. These fill the separate group and group-line arrays, not
                            // the plain line arrays.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // The index for lines inside a group carries on from the previous
                                // group. The group-line arrays are therefore indexed by a line's
                                // position across all the groups of the receipt.
                                foreach (XmlNode groupChildChildNode in childNode.ChildNodes)
                                {
                                    // The group's own line ID goes to GroupTxnLineID at the group
                                    // index, with the same 36-character cut as plain lines.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (groupChildChildNode.InnerText.Length > 36)
                                        {
                                            SalesReceiptListDataObj.GroupTxnLineID[noOfSalesReceiptGrouploops] = groupChildChildNode.InnerText.Remove(36, groupChildChildNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptListDataObj.GroupTxnLineID[noOfSalesReceiptGrouploops] = groupChildChildNode.InnerText;
                                        }
                                    }
                                    // The group's item comes from ItemGroupRef, not ItemRef.
                                    // Unlike line item names, it is stored without the
                                    // 25-character cut.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNodeItemRef in groupChildChildNode.ChildNodes)
                                        {
                                            if (childNodeItemRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListDataObj.ItemGroupFullName[noOfSalesReceiptGrouploops] = childNodeItemRef.InnerText;
                                            }
                                        }
                                    }
                                    // Only a Desc that is a direct child of the group lands here.
                                    // A Desc inside a nested line is one level deeper and is
                                    // handled in the nested loop below, so the two never collide.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListDataObj.GroupDesc[noOfSalesReceiptGrouploops] = groupChildChildNode.InnerText;
                                    }
                                    // The same depth rule applies here: the group's own quantity
                                    // goes to GroupQuantity, and quantities of nested lines go to
                                    // GroupLineQuantity.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that does not parse is swallowed
                                            // and its slot stays null, just as with line values.
                                            SalesReceiptListDataObj.GroupQuantity[noOfSalesReceiptGrouploops] = Convert.ToDecimal(groupChildChildNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // Kept as raw text, like the header flags, at the current
                                    // group index.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        SalesReceiptListDataObj.IsPrintItemsInGroup[noOfSalesReceiptGrouploops] = groupChildChildNode.InnerText;
                                    }
                                    #region getting spr line details
                                    // A line nested in a group is read with the same field rules
                                    // as a top-level line, including the 36 and 25 character cuts.
                                    // It writes to the group-line arrays instead.
                                    if (groupChildChildNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // The nested loop tests the same field names as a plain
                                        // line except ClassRef and InventorySiteRef. It has no
                                        // tests for those two, so they are not read for nested
                                        // lines.
                                        foreach (XmlNode grouplineChildChildNode in groupChildChildNode.ChildNodes)
                                        {
                                            // The nested line ID goes to GroupLineTxnLineID at the
                                            // running nested-line index.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                // Same strict greater-than-36 test as for plain
                                                // lines. Shorter IDs are stored untrimmed.
                                                if (grouplineChildChildNode.InnerText.Length > 36)
                                                {
                                                    SalesReceiptListDataObj.GroupLineTxnLineID[noOfSprLineloops] = grouplineChildChildNode.InnerText.Remove(36, grouplineChildChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListDataObj.GroupLineTxnLineID[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                                }
                                            }
                                            // Only FullName inside the nested line's ItemRef is
                                            // read.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childNodeItemRef in grouplineChildChildNode.ChildNodes)
                                                {
                                                    if (childNodeItemRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Nested item names get the same 25-character cut
                                                        // and Trim as plain line item names.
                                                        if (childNodeItemRef.InnerText.Length > 25)
                                                        {
                                                            SalesReceiptListDataObj.GroupLineItemFullName[noOfSprLineloops] = childNodeItemRef.InnerText.Remove(25, childNodeItemRef.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            SalesReceiptListDataObj.GroupLineItemFullName[noOfSprLineloops] = childNodeItemRef.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            // The nested line's description is kept whole in
                                            // GroupLineDesc.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                            {
                                                SalesReceiptListDataObj.GroupLineDesc[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                            }
                                            // A nested quantity that does not parse leaves its
                                            // slot null, without affecting the line's other
                                            // fields.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptListDataObj.GroupLineQuantity[noOfSprLineloops] = Convert.ToDecimal(grouplineChildChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            // The unit of measure of the nested line is stored as
                                            // text.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                SalesReceiptListDataObj.GroupLineUOM[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                            }
                                            // Only the FullName of the nested line's override
                                            // unit-of-measure set is kept, in
                                            // GroupLineOverrideUOM.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode childNodegrouplineChildChildOverrideUOMSetRef in grouplineChildChildNode.ChildNodes)
                                                {
                                                    if (childNodegrouplineChildChildOverrideUOMSetRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        SalesReceiptListDataObj.GroupLineOverrideUOM[noOfSprLineloops] = childNodegrouplineChildChildOverrideUOMSetRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Parsed with the invariant culture, like every other
                                            // decimal in this method.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptListDataObj.GroupLineRate[noOfSprLineloops] = Convert.ToDecimal(grouplineChildChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            // A nested amount that does not parse is swallowed and
                                            // its slot stays null.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptListDataObj.GroupLineAmount[noOfSprLineloops] = Convert.ToDecimal(grouplineChildChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            // Same date rule as the other service dates: reformat
                                            // on success, raw text on failure.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime date = Convert.ToDateTime(grouplineChildChildNode.InnerText);
                                                    // Same region test as every other date field in this
                                                    // method.
                                                    if (ShortDatePattern == "United States")
                                                        SalesReceiptListDataObj.GroupLineServiceDate[noOfSprLineloops] = date.ToString("MM/dd/yyyy");
                                                    else
                                                        SalesReceiptListDataObj.GroupLineServiceDate[noOfSprLineloops] = date.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    SalesReceiptListDataObj.GroupLineServiceDate[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                                }
                                            }
                                            // Only the FullName of the nested line's sales-tax
                                            // code is read.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childNodegrouplineChildChildSalesTaxCodeRef in grouplineChildChildNode.ChildNodes)
                                                {
                                                    if (childNodegrouplineChildChildSalesTaxCodeRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        SalesReceiptListDataObj.GroupLineSalesTaxCodeFullName[noOfSprLineloops] = childNodegrouplineChildChildSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Stored as text at the nested-line index.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                            {
                                                SalesReceiptListDataObj.GroupLineOther1[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                            }
                                            // Stored as text at the nested-line index.
                                            if (grouplineChildChildNode.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                            {
                                                SalesReceiptListDataObj.GroupLineOther2[noOfSprLineloops] = grouplineChildChildNode.InnerText;
                                            }
                                        }
                                        // Records the zero-based position of the enclosing group.
                                        // It is still the current group index because that index
                                        // only advances after the group's last child. For example,
                                        // a first group with 2 lines and a second with 3 give
                                        // nested slots 0 to 4 with group indexes 0, 0, 1, 1, 1.
                                        SalesReceiptListDataObj.GroupLineGroupIndex[noOfSprLineloops] = noOfSalesReceiptGrouploops;
                                        // Advances once per line nested in the current group,
                                        // whatever fields that line held.
                                        noOfSprLineloops = noOfSprLineloops + 1;
                                    }
                                    #endregion
                                }
                                // The group index advances once per group element, so slot N of
                                // the group arrays describes the Nth group of this receipt.
                                noOfSalesReceiptGrouploops = noOfSalesReceiptGrouploops + 1;
                            }
                            #endregion
                        }
                        // The receipt is added after all of its children have been read, so the
                        // collection only ever holds fully parsed receipts.
                        Add(SalesReceiptListDataObj);
                    }
                    else
                    {
                        // Cancellation abandons the whole load and returns null rather than the
                        // partial collection. Receipts already added remain in this instance, but
                        // the caller gets no reference to them through this return value.
                        return null;
                    }
                }
                // Clears the parsed document once every receipt has been copied out of it.
                outputXMLDoc.RemoveAll();
            }
            // Returns this collection itself, so receipts from earlier calls on the same instance
            // are still included.
            return this;
        }
    }
}
