/*
 * Turns a sales-receipt query response into SalesReceiptList records and adds them to this
 * collection. The method gets the response text from QBCommonUtilities.GetListFromQuickBook and
 * parses it as XML. It then walks each SalesReceiptRet element, copying header fields into
 * single-value properties and line data into parallel arrays indexed by three per-receipt
 * counters. Top-level lines and lines nested inside groups go to separate sets of arrays, and
 * GroupLineGroupIndex links each nested line back to the slot of its group. Between receipts the
 * loop polls the cancellation flag of the main form's background worker, so the caller must have
 * that form open while this runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using TransactionImporter;
using System.Globalization;
using System.ComponentModel;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : System.Collections.ObjectModel.Collection<SalesReceiptList>
    {
        /// <summary>
        /// Queries the company file for sales receipts in the given date and reference-number range
        /// and adds one SalesReceiptList per receipt to this collection. It returns this
        /// collection, or null if the user cancels partway. Receipts from earlier calls stay in the
        /// collection because it is never cleared here.
        /// </summary>
        public System.Collections.ObjectModel.Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // This starting value is always overwritten by the query result in the next statement.
            // Only the returned text decides whether any parsing happens.
            string resp = string.Empty;
            // An empty response skips all parsing, and the method then returns the collection
            // unchanged.
            resp = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, FromRefnum,ToRefnum);
            // A fresh object is assigned to this variable for every receipt. Values from one
            // receipt therefore never carry over into the next record.
            SalesReceiptList oSalesReceiptList;           
            // The worker is found through the main form's name in Application.OpenForms. If that
            // form is not open, the cast yields null and the next line throws.
            TransactionImporter.TransactionImporter frmMain = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read once and reused for every cancellation check in the loop.
            // CancellationPending becomes true once CancelAsync is called on this worker, and the
            // loop sees that only between receipts.
            BackgroundWorker bgw = frmMain.backgroundWorkerQBItemLoader;

            // For a non-empty response, the method returns this collection after the last receipt
            // or null on cancellation. It throws if the text is not well-formed XML or if a
            // receipt's total is not numeric.
            if (resp != string.Empty)
            {
                // A new document is built on every call and is local to it. Nodes parsed in an
                // earlier call therefore cannot appear in this call's node list.
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();

                //User to convert String XMLFileData To Date Accoeding to Region
                string regionInfo = string.Empty;
                // This is the English name of the current region, so the match below depends on
                // its exact text. Any region whose name is not exactly "United States" gets
                // day-first dates.
                regionInfo = RegionInfo.CurrentRegion.EnglishName;

                // LoadXml throws an XmlException when resp is not well-formed XML. That happens
                // before the assignment to XmlFileData, so XmlFileData then keeps the value it
                // held before this call.
                xmlDocument.LoadXml(resp);
                // The raw response is kept in XmlFileData as well as parsed here.
                XmlFileData = resp;
                // Each SalesReceiptRet element becomes one record. GetElementsByTagName searches
                // the whole document, at any depth.
                System.Xml.XmlNodeList nodeList = xmlDocument.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());

                // The node list stays stable during the loop because the loop only reads nodes.
                // The document is first changed by RemoveAll, which runs after every receipt has
                // been read.
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    // Cancellation is checked once per receipt, before it is parsed. A receipt
                    // that is already being parsed is always finished.
                    if (!bgw.CancellationPending)
                    {
                        // The three counters restart at zero for each receipt, so each receipt's
                        // arrays fill from index 0. TxnLineCnt counts the top-level
                        // SalesReceiptLineRet children seen so far and indexes the plain line
                        // arrays such as Desc, Quantity and Rate.
                        int TxnLineCnt = 0;
                        // GroupCnt counts SalesReceiptLineGroupRet children. It indexes the
                        // group-level arrays: GroupTxnLineID, ItemGroupFullName, GroupDesc,
                        // GroupQuantity and IsPrintItemsInGroup.
                        int GroupCnt = 0;
                        // GroupLineCnt counts lines nested in any group of this receipt. It is not
                        // reset between groups, so the GroupLine arrays hold the nested lines of
                        // all groups one after another.
                        int GroupLineCnt = 0;
                        // SelectNodes with the relative path group/line returns every line nested
                        // one level inside this receipt's groups. Taking the larger of that count
                        // and the direct child count keeps the GroupLine arrays large enough even
                        // when nested lines outnumber direct children. For example, 8 header
                        // elements plus two groups of 8 lines each give 10 direct children, so
                        // max(10, 16) = 16 slots.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Every property that the response lacks for this receipt keeps the value
                        // the new object starts with.
                        oSalesReceiptList = new SalesReceiptList();
                        // Every per-line array is sized to the receipt's total child count. Each
                        // line and each group is one direct child, so their count can never exceed
                        // this. For example, 18 header elements plus 4 lines gives 22 slots, of
                        // which indexes 0 to 3 are used. Slots for lines that are absent stay
                        // null. The GroupLine arrays get groupLineSize slots, enough for every
                        // line nested in the receipt's groups.
                        oSalesReceiptList.Amount = new Decimal?[node.ChildNodes.Count];
                        oSalesReceiptList.Desc = new string[node.ChildNodes.Count];
                        // The group-level arrays use the same child-count size as the line arrays.
                        // Each group is one direct child, so GroupCnt cannot pass that size.
                        oSalesReceiptList.GroupDesc = new string[node.ChildNodes.Count];
                        // From here the GroupLine arrays are sized by groupLineSize rather than by
                        // the child count, because they are indexed by GroupLineCnt.
                        oSalesReceiptList.GroupLineAmount = new Decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        oSalesReceiptList.GroupLineQuantity = new Decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        oSalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        oSalesReceiptList.GroupTxnLineID = new string[node.ChildNodes.Count];
                        oSalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        oSalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        oSalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        oSalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // The nullable int lets unused slots stay null. An unused slot therefore
                        // cannot be confused with a nested line that belongs to group 0.
                        oSalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        oSalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        oSalesReceiptList.GroupLineRate = new Decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        oSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        oSalesReceiptList.GroupQuantity = new Decimal?[node.ChildNodes.Count];
                        oSalesReceiptList.IsPrintItemsInGroup = new string[node.ChildNodes.Count];
                        // Other1 and Other2 are per-line arrays for top-level lines. The
                        // receipt-level Other element sets a separate single string.
                        oSalesReceiptList.Other1 = new string[node.ChildNodes.Count];
                        oSalesReceiptList.Other2 = new string[node.ChildNodes.Count];
                        oSalesReceiptList.OverrideUOMFullName = new string[node.ChildNodes.Count];
                        oSalesReceiptList.ItemFullName = new string[node.ChildNodes.Count];
                        oSalesReceiptList.ItemGroupFullName = new string[node.ChildNodes.Count];                        
                        oSalesReceiptList.Quantity = new Decimal?[node.ChildNodes.Count];
                        oSalesReceiptList.Rate = new Decimal?[node.ChildNodes.Count];
                        oSalesReceiptList.LineClassRefFullName = new string[node.ChildNodes.Count];
                        oSalesReceiptList.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        oSalesReceiptList.SalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        oSalesReceiptList.ServiceDate = new string[node.ChildNodes.Count];                        
                        oSalesReceiptList.TxnLineID = new string[node.ChildNodes.Count];
                        oSalesReceiptList.UOM = new string[node.ChildNodes.Count];


                        // Children are matched by element name, so their order does not matter. A
                        // header element that occurs twice keeps its last value.
                        foreach (System.Xml.XmlNode oSalesReceiptListChild in node.ChildNodes)
                        {
                            // Every child is compared with every header and line name through
                            // separate if statements, not else-if chains. Adding a new element
                            // name means adding another independent test of this kind. Name
                            // matching with Equals is exact and case-sensitive.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                oSalesReceiptList.TxnID = oSalesReceiptListChild.InnerText;
                            }
                            // TxnNumber is stored as text exactly as received, with no numeric
                            // conversion.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                oSalesReceiptList.TxnNumber = oSalesReceiptListChild.InnerText;
                            }
                            // CustomerRef is the only reference element here whose ListID is read
                            // as well as its FullName. The other reference elements below keep
                            // just the FullName.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oCustomerRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oCustomerRef.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        oSalesReceiptList.CustomerListID = oCustomerRef.InnerText;
                                    }
                                    if (oCustomerRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerRefFullName = oCustomerRef.InnerText;
                                    }
                                }
                            }
                            // At receipt level a ClassRef sets ClassRefFullName. The same element
                            // name inside a line sets that line's LineClassRefFullName slot
                            // instead, so the two never overwrite each other.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oClassRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oClassRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ClassRefFullName = oClassRef.InnerText;
                                    }
                                }
                            }
                            // Only the template's FullName is kept, and any other sub-element of
                            // TemplateRef is ignored.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oTemplateRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oTemplateRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.TemplateRefFullName = oTemplateRef.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. Text it cannot
                            // parse is stored as received, so TxnDate may hold either the
                            // reformatted date or the raw text.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                // The catch has no exception type, so any exception thrown by
                                // Convert.ToDateTime leads to the raw text being kept.
                                try
                                {
                                    // The output formats contain only day, month and year. Any
                                    // time of day in the parsed value is therefore dropped.
                                    DateTime TxnDate = Convert.ToDateTime(oSalesReceiptListChild.InnerText);

                                    // regionInfo was read once before the loop. All receipts in
                                    // one call therefore use the same day and month order.
                                    if (regionInfo == "United States")
                                    {
                                        // For example, 2024-03-07 becomes "03/07/2024" here and
                                        // "07/03/2024" in the other branch.
                                        oSalesReceiptList.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // In a custom format string '/' stands for the current
                                        // culture's date separator. Under a culture whose
                                        // separator is not '/', the stored text uses that
                                        // culture's separator instead.
                                        oSalesReceiptList.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // An empty element also ends up here, because
                                    // Convert.ToDateTime throws on an empty string. TxnDate is
                                    // then set to the empty string.
                                    oSalesReceiptList.TxnDate = oSalesReceiptListChild.InnerText;
                                }
                            }
                            // RefNumber is copied as text with no trimming and no length limit,
                            // unlike the line IDs and item names further down.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                oSalesReceiptList.RefNumber = oSalesReceiptListChild.InnerText;
                            }

                            // Only Addr1, Addr2, City, State, PostalCode and Country are read from
                            // the billing address. Any other address sub-element is skipped.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {

                                foreach (System.Xml.XmlNode oBillAddress in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        oSalesReceiptList.Addr1 = oBillAddress.InnerText;
                                    }

                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        oSalesReceiptList.Addr2 = oBillAddress.InnerText;
                                    }

                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        oSalesReceiptList.City = oBillAddress.InnerText;
                                    }

                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        oSalesReceiptList.State = oBillAddress.InnerText;
                                    }

                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        oSalesReceiptList.PostalCode = oBillAddress.InnerText;
                                    }

                                    if (oBillAddress.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        oSalesReceiptList.Country = oBillAddress.InnerText;
                                    }
                                }
                            }

                            // The shipping address uses the same sub-element names as the billing
                            // address. Only the Ship-prefixed target properties keep the two
                            // apart.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {

                                foreach (System.Xml.XmlNode oShipAddress in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        oSalesReceiptList.ShipAddr1 = oShipAddress.InnerText;
                                    }

                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        oSalesReceiptList.ShipAddr2 = oShipAddress.InnerText;
                                    }
                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        oSalesReceiptList.ShipCity = oShipAddress.InnerText;
                                    }
                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        oSalesReceiptList.ShipState = oShipAddress.InnerText;
                                    }
                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        oSalesReceiptList.ShipPostalCode = oShipAddress.InnerText;
                                    }
                                    if (oShipAddress.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        oSalesReceiptList.ShipCountry = oShipAddress.InnerText;
                                    }
                                }
                            }

                            // IsPending and the other flag elements further down, such as
                            // IsToBePrinted, are kept as their raw text and not converted to bool.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                oSalesReceiptList.IsPending = oSalesReceiptListChild.InnerText;
                            }

                            // The check number stays text, so leading zeros and any non-digit
                            // characters are kept as sent.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                oSalesReceiptList.CheckNumber = oSalesReceiptListChild.InnerText;
                            }

                            // Only the payment method's FullName is kept. A receipt without
                            // PaymentMethodRef leaves PaymentMethodRefFullName as the new object
                            // had it.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oPaymentMethodRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oPaymentMethodRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.PaymentMethodRefFullName = oPaymentMethodRef.InnerText;
                                    }
                                }
                            }

                            // Uses the same rule as TxnDate: reformat by region, or keep the raw
                            // text if parsing fails.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDate = Convert.ToDateTime(oSalesReceiptListChild.InnerText);
                                    if (regionInfo == "United States")
                                    {
                                        oSalesReceiptList.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        oSalesReceiptList.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    oSalesReceiptList.DueDate = oSalesReceiptListChild.InnerText;
                                }
                            }

                            // Only the sales rep's FullName is kept from this reference element.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oSalesRepRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oSalesRepRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.SalesRepRefFullName = oSalesRepRef.InnerText;
                                    }
                                }
                            }

                            // Uses the same rule as TxnDate: reformat by region, or keep the raw
                            // text if parsing fails.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime ShipDate = Convert.ToDateTime(oSalesReceiptListChild.InnerText);
                                    if (regionInfo == "United States")
                                    {
                                        oSalesReceiptList.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        oSalesReceiptList.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    oSalesReceiptList.ShipDate = oSalesReceiptListChild.InnerText;
                                }
                            }

                            // Only the shipping method's FullName is kept from this reference
                            // element.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oShipMethodRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oShipMethodRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ShipMethodRefFullName = oShipMethodRef.InnerText;
                                    }
                                }
                            }

                            // FOB is copied as received, with no conversion.
                            if(oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                oSalesReceiptList.FOB = oSalesReceiptListChild.InnerText;
                            }

                            // The sales-tax item's FullName goes to ItemSalesTaxFullName. The
                            // per-line tax code goes to SalesTaxCodeFullName, so the two stay
                            // separate.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oItemSalesTaxRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oItemSalesTaxRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ItemSalesTaxFullName = oItemSalesTaxRef.InnerText;
                                    }
                                }
                            }

                            // The tax percentage is stored as text, while the total just below is
                            // converted to a decimal. Code that reads these fields must treat the
                            // two differently.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                oSalesReceiptList.SalesTaxPercentage = oSalesReceiptListChild.InnerText;
                            }

                            // This conversion is not wrapped in a try block. A non-numeric total
                            // throws out of the method, and receipts already added stay in the
                            // collection.
                            if(oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // InvariantCulture means the total must use '.' as its decimal
                                // point whatever the user's region. For example, "1234.50" becomes
                                // 1234.50m.
                                oSalesReceiptList.TotalAmount = Convert.ToDecimal(oSalesReceiptListChild.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Only the currency's FullName is kept.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oCurrencyRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oCurrencyRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CurrencyFullName = oCurrencyRef.InnerText;
                                    }
                                }
                            }

                            // The memo is copied verbatim, including any line breaks the element
                            // text contains.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                oSalesReceiptList.Memo = oSalesReceiptListChild.InnerText;
                            }

                            // Only the customer message's FullName is kept from this reference
                            // element.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oCustomerMsgRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oCustomerMsgRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerMsgFullName = oCustomerMsgRef.InnerText;
                                    }
                                }
                            }

                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                oSalesReceiptList.IsToBePrinted = oSalesReceiptListChild.InnerText;
                            }
                            // Kept as raw text, like the other flag elements.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                oSalesReceiptList.IsToBeEmailed = oSalesReceiptListChild.InnerText;
                            }
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                oSalesReceiptList.IsTaxIncluded = oSalesReceiptListChild.InnerText;
                            }
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oCustomerSalesTaxRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oCustomerSalesTaxRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerSalesTaxFullName = oCustomerSalesTaxRef.InnerText;
                                    }
                                }
                            }
                            // Only the deposit account's FullName is kept from this reference
                            // element.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode oDepositToAccountRef in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oDepositToAccountRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.DepositToAccountFullName = oDepositToAccountRef.InnerText;
                                    }
                                }
                            }

                            // This is a single receipt-level value. It is separate from the
                            // per-line Other1 and Other2 arrays.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                oSalesReceiptList.Other = oSalesReceiptListChild.InnerText;
                            }

                            // Each SalesReceiptLineRet fills index TxnLineCnt in every line array.
                            // The same index across those arrays therefore describes the same
                            // line.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Every sub-element of one line writes to the same index,
                                // TxnLineCnt. The index only moves on after this inner loop ends.
                                foreach (System.Xml.XmlNode oSalesReceiptLineRet in oSalesReceiptListChild.ChildNodes)
                                {
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters keep only their first 36,
                                        // then the result is trimmed. A 40-character ID becomes
                                        // its first 36 characters.
                                        if (oSalesReceiptLineRet.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) drops everything from index
                                            // 36 on. Trim then removes spaces at either end of the
                                            // part that is kept, so the stored ID can be shorter
                                            // than 36 characters.
                                            oSalesReceiptList.TxnLineID[TxnLineCnt] = oSalesReceiptLineRet.InnerText.Remove(36, oSalesReceiptLineRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored as
                                            // received, without trimming.
                                            oSalesReceiptList.TxnLineID[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                        }

                                    }
                                    // Only the item's FullName is read from ItemRef. No item ID is
                                    // stored for a line.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oItemRef in oSalesReceiptLineRet.ChildNodes)
                                        {
                                            if (oItemRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to
                                                // the first 25 and trimmed. A 30-character name
                                                // loses its last 5 characters.
                                                if (oItemRef.InnerText.Length > 25)
                                                {
                                                    oSalesReceiptList.ItemFullName[TxnLineCnt] = oItemRef.InnerText.Remove(25, oItemRef.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored
                                                    // untrimmed. Only a cut name has its surrounding
                                                    // spaces removed.
                                                    oSalesReceiptList.ItemFullName[TxnLineCnt] = oItemRef.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Line descriptions are stored in full, with no length limit,
                                    // unlike item names.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        oSalesReceiptList.Desc[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                    }
                                    // If the text is not numeric, the slot stays null and no error
                                    // is raised. Rate and Amount below follow the same rule.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // InvariantCulture expects '.' as the decimal point,
                                            // so "2.5" gives 2.5m whatever the user's region.
                                            oSalesReceiptList.Quantity[TxnLineCnt] = Convert.ToDecimal(oSalesReceiptLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            
                                        }
                                    }
                                    // The unit of measure is copied as text for this line's slot.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        oSalesReceiptList.UOM[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                    }

                                    // Only the override unit set's FullName is kept for this line.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oOverrideUOMSetRef in oSalesReceiptLineRet.ChildNodes)
                                        {
                                            if (oOverrideUOMSetRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.OverrideUOMFullName[TxnLineCnt] = oOverrideUOMSetRef.InnerText;
                                            }
                                        }
                                    }

                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            oSalesReceiptList.Rate[TxnLineCnt] = Convert.ToDecimal(oSalesReceiptLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            
                                        }
                                    }

                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oClassRef in oSalesReceiptLineRet.ChildNodes)
                                        {
                                            if (oClassRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.LineClassRefFullName[TxnLineCnt] = oClassRef.InnerText;
                                            }
                                        }
                                    }

                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            oSalesReceiptList.Amount[TxnLineCnt] = Convert.ToDecimal(oSalesReceiptLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            
                                        }
                                    }

                                    // Only the inventory site's FullName is kept for this line.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oInventorySiteRef in oSalesReceiptLineRet.ChildNodes)
                                        {
                                            if (oInventorySiteRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.InventorySiteRefFullName[TxnLineCnt] = oInventorySiteRef.InnerText;
                                            }
                                        }
                                    }

                                    // The region formatting applies per line. Text that cannot be
                                    // parsed is stored as received in that line's slot.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime ServiceDate = Convert.ToDateTime(oSalesReceiptLineRet.InnerText);
                                            if (regionInfo == "United States")
                                            {
                                                oSalesReceiptList.ServiceDate[TxnLineCnt] = ServiceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                oSalesReceiptList.ServiceDate[TxnLineCnt] = ServiceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            oSalesReceiptList.ServiceDate[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                        }
                                    }

                                    // The line's tax code FullName goes to this line's slot in
                                    // SalesTaxCodeFullName.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oSalesTaxCodeRef in oSalesReceiptLineRet.ChildNodes)
                                        {
                                            if (oSalesTaxCodeRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.SalesTaxCodeFullName[TxnLineCnt] = oSalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied verbatim into this line's
                                    // slots.
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        oSalesReceiptList.Other1[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                    }
                                    if (oSalesReceiptLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        oSalesReceiptList.Other2[TxnLineCnt] = oSalesReceiptLineRet.InnerText;
                                    }                                                                                                
                                }
                                // The index advances once per line element, even if that line had
                                // none of the matched children. This keeps line positions aligned
                                // with their order in the response.
                                TxnLineCnt = TxnLineCnt + 1;
                            }

                            // Each SalesReceiptLineGroupRet fills index GroupCnt in the group
                            // arrays. Lines inside a group go to the GroupLine arrays instead.
                            if (oSalesReceiptListChild.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // This counter carries on from the previous group, so the
                                // sub-lines of each group follow those of the earlier groups.
                                foreach (System.Xml.XmlNode oSalesReceiptLineGroupRet in oSalesReceiptListChild.ChildNodes)
                                {
                                    // This TxnLineID is the group's own ID and goes to
                                    // GroupTxnLineID at GroupCnt. IDs of the lines inside the
                                    // group go to GroupLineTxnLineID.
                                    if (oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Uses the same 36-character limit as top-level line IDs.
                                        if (oSalesReceiptLineGroupRet.InnerText.Length > 36)
                                        {
                                            oSalesReceiptList.GroupTxnLineID[GroupCnt] = oSalesReceiptLineGroupRet.InnerText.Remove(36, oSalesReceiptLineGroupRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            oSalesReceiptList.GroupTxnLineID[GroupCnt] = oSalesReceiptLineGroupRet.InnerText;
                                        }
                                    }
                                    // Group item names are stored in full, with no 25-character
                                    // limit, unlike line item names.
                                    if (oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode oItemGroupRef in oSalesReceiptLineGroupRet.ChildNodes)
                                        {
                                            if (oItemGroupRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the group item's FullName is kept in this
                                                // group's slot.
                                                oSalesReceiptList.ItemGroupFullName[GroupCnt] = oItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    if (oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // The group description is stored in full, in this group's
                                        // slot.
                                        oSalesReceiptList.GroupDesc[GroupCnt] = oSalesReceiptLineGroupRet.InnerText;
                                    }
                                    // If the text is not numeric, the group quantity stays null.
                                    if (oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            oSalesReceiptList.GroupQuantity[GroupCnt] = Convert.ToDecimal(oSalesReceiptLineGroupRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }                                    
                                    if(oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // The flag is kept as raw text for this group's slot.
                                        oSalesReceiptList.IsPrintItemsInGroup[GroupCnt] = oSalesReceiptLineGroupRet.InnerText;
                                    }

                                    // A line nested in a group is parsed with the same rules as a
                                    // top-level line but written to the GroupLine arrays at
                                    // GroupLineCnt.
                                    if (oSalesReceiptLineGroupRet.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // Every sub-element of one nested line writes to
                                        // GroupLineCnt. The index only moves on after this loop
                                        // and after the group index is recorded below.
                                        foreach (System.Xml.XmlNode oLineRet in oSalesReceiptLineGroupRet.ChildNodes)
                                        {
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (oLineRet.InnerText.Length > 36)
                                                {
                                                    // The same cut-then-trim rule as for top-level IDs
                                                    // applies. IDs of 36 characters or fewer are stored
                                                    // untrimmed.
                                                    oSalesReceiptList.GroupLineTxnLineID[GroupLineCnt] = oLineRet.InnerText.Remove(36, oLineRet.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    oSalesReceiptList.GroupLineTxnLineID[GroupLineCnt] = oLineRet.InnerText;
                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode oItemRef in oLineRet.ChildNodes)
                                                {
                                                    if (oItemRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Uses the same 25-character limit as top-level item
                                                        // names.
                                                        if (oItemRef.InnerText.Length > 25)
                                                        {
                                                            oSalesReceiptList.GroupLineItemFullName[GroupLineCnt] = oItemRef.InnerText.Remove(25, oItemRef.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            oSalesReceiptList.GroupLineItemFullName[GroupLineCnt] = oItemRef.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // Nested line descriptions are stored in full, with
                                                // no length limit.
                                                oSalesReceiptList.GroupLineDesc[GroupLineCnt] = oLineRet.InnerText;
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // Quantity, Rate and Amount of nested lines all use
                                                    // InvariantCulture and stay null when the text is
                                                    // not numeric.
                                                    oSalesReceiptList.GroupLineQuantity[GroupLineCnt] = Convert.ToDecimal(oLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The unit of measure is copied as text for this
                                                // nested line's slot.
                                                oSalesReceiptList.GroupLineUOM[GroupLineCnt] = oLineRet.InnerText;
                                            }

                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode oOverrideUOMSetRef in oLineRet.ChildNodes)
                                                {
                                                    if (oOverrideUOMSetRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the override unit set's FullName is kept for
                                                        // this nested line.
                                                        oSalesReceiptList.GroupLineOverrideUOM[GroupLineCnt] = oOverrideUOMSetRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    oSalesReceiptList.GroupLineRate[GroupLineCnt] = Convert.ToDecimal(oLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }                                           
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    oSalesReceiptList.GroupLineAmount[GroupLineCnt] = Convert.ToDecimal(oLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    
                                                }
                                            }
                                            // Uses the same region formatting as top-level service
                                            // dates. Text that cannot be parsed is kept raw.
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime GroupLineServiceDate = Convert.ToDateTime(oLineRet.InnerText);
                                                    if (regionInfo == "United States")
                                                    {
                                                        oSalesReceiptList.GroupLineServiceDate[GroupLineCnt] = GroupLineServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        oSalesReceiptList.GroupLineServiceDate[GroupLineCnt] = GroupLineServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    oSalesReceiptList.GroupLineServiceDate[GroupLineCnt] = oLineRet.InnerText;
                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode oSalesTaxCodeRef in oLineRet.ChildNodes)
                                                {
                                                    if (oSalesTaxCodeRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code goes to the GroupLine
                                                        // tax array, not to the top-level
                                                        // SalesTaxCodeFullName.
                                                        oSalesReceiptList.GroupLineSalesTaxCodeFullName[GroupLineCnt] = oSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                oSalesReceiptList.GroupLineOther1[GroupLineCnt] = oLineRet.InnerText;
                                            }
                                            if (oLineRet.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                oSalesReceiptList.GroupLineOther2[GroupLineCnt] = oLineRet.InnerText;
                                            }                                            
                                        }
                                        // Records which group slot this nested line belongs to.
                                        // For example, with two groups holding 2 and 3 lines,
                                        // slots 0 to 4 get 0, 0, 1, 1, 1. This must run before
                                        // GroupLineCnt is incremented, or the group index would
                                        // land in the next slot.
                                        oSalesReceiptList.GroupLineGroupIndex[GroupLineCnt] = GroupCnt;
                                        // The index advances once per nested line element within
                                        // the current group.
                                        GroupLineCnt = GroupLineCnt + 1;
                                    }
                                }
                                // The index advances once per group element, whatever it
                                // contained.
                                GroupCnt = GroupCnt + 1;
                            }

                        }
                        // The record is added only after all of its children have been read. A
                        // cancelled run therefore never adds a half-filled receipt.
                        this.Add(oSalesReceiptList);
                    }
                    else
                    {
                        // This returns null instead of the partial collection, so callers cannot
                        // tell how many receipts were read. Those receipts do remain in this
                        // collection.
                        return null;
                    }
                }
                // The parsed document's nodes are cleared once all receipts are read. The raw text
                // is still kept in XmlFileData.
                xmlDocument.RemoveAll();
            }
            // This line is also reached when the response was empty. In that case the collection
            // comes back with whatever it already held. Null is returned only from the
            // cancellation branch.
            return this;
        }
    }
}
