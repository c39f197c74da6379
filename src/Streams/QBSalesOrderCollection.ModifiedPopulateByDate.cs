/*
 * Loads the sales orders in a date range from the company file into this collection and returns
 * it. The method fetches the raw XML response through QBCommonUtilities, parses it with
 * XmlDocument and walks each SalesOrderRet element. Header elements become single fields on a
 * SalesOrderList. Line and group elements fill slots of parallel arrays, indexed by counters that
 * restart for each order. Between orders it reads the main form's background worker to stop early,
 * so it needs that form to be open. Nothing in the collection is cleared first, so a second call
 * appends a second set of orders after the first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Holds the sales orders read from the accounting file. Each item carries header fields plus
    /// parallel arrays for its lines, groups and group lines.
    /// </summary>
    public partial class QBSalesOrderCollection : System.Collections.ObjectModel.Collection<SalesOrderList>
    {

        #region Methods

        /// <summary>
        /// Fetches sales orders dated between FromDate and ToDate from the company file and appends
        /// one SalesOrderList per order to this collection. It returns this collection when loading
        /// finishes, or null as soon as the user cancels the background job.
        /// </summary>
        public System.Collections.ObjectModel.Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // count is the write index into the plain line arrays of the order being parsed. The
            // value set here is replaced before first use, because it is reset at the top of every
            // order.
            int count = 0;
            string sXmlFileData = string.Empty;
            // An empty string here means no response data, and the method then returns this
            // collection without adding anything.
            sXmlFileData = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate);
            // The variable is declared once, but a new SalesOrderList is created for each order at
            // the top of the loop body. Nothing filled in for one order can therefore leak into
            // the next.
            SalesOrderList aSalesOrderList;
            // groupCount is the write index into the group-level arrays. It is also the value
            // stored in GroupLineGroupIndex, which ties each nested line back to the group it was
            // read from.
            int groupCount = 0;
            // This assumes the main form is open under the name "TransactionImporter". Without it
            // the lookup yields null and reading its background worker throws.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This worker's CancellationPending flag is the only cancel signal this loop observes.
            BackgroundWorker objBGW = objTransactionImporter.backgroundWorkerQBItemLoader;

            // The document object is created even when the response is empty. It is only loaded
            // and walked when there is text to parse.
            XmlDocument objXDoc = new XmlDocument();
            // The current region's English name is read once per call and later sets the day and
            // month order of service dates. It comes from the regional settings of the machine
            // running the import, not from the company file or the response.
            string _country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // Loading and parsing are skipped on an empty response. Malformed non-empty XML makes
            // LoadXml throw to the caller.
            if (sXmlFileData != string.Empty)
            {
                // The whole response is parsed into memory before any order is read. Orders only
                // start going into the collection after the full text has loaded.
                objXDoc.LoadXml(sXmlFileData);
                // The raw response is kept on the instance alongside the parsed orders.
                this.XmlFileData = sXmlFileData;
                //Getting All SalesOrder
                XmlNodeList SalesOrderNodes = objXDoc.GetElementsByTagName(BriveVel.QBXmlSalesOrderList.SalesOrderRet.ToString());
                //Iterate every SalesOrder
                foreach (XmlNode SalesOrderNode in SalesOrderNodes)
                {
                    // Cancellation is checked once per order, before that order is parsed. An
                    // order that has already started parsing always finishes and is added.
                    if (!objBGW.CancellationPending)
                    {
                        // A header field whose element is missing from this order is never
                        // assigned below, so it keeps whatever value a new SalesOrderList starts
                        // with.
                        aSalesOrderList = new SalesOrderList();
                        #region SalesOrder Level 1 Variable Retrieval
                        // count indexes this order's plain lines and groupCount its groups. Both
                        // must restart at 0 for every order, so each order's first line and first
                        // group land in slot 0.
                        count = 0;
                        groupCount = 0;
                        // groupCount1 is the write index into the GroupLine arrays. It restarts
                        // for each order but not for each group, so nested lines from all groups
                        // of one order are packed back to back. For example, groups holding 2 and
                        // 3 lines fill slots 0-1 and 2-4.
                        int groupCount1 = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(SalesOrderNode.ChildNodes.Count, SalesOrderNode.SelectNodes(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        //Initializing the string array 
                        aSalesOrderList.TxnLineID = new string[SalesOrderNode.ChildNodes.Count];
                        // Like TxnLineID, every plain line array is sized by the order's total
                        // number of child elements, header fields included. Every
                        // SalesOrderLineRet is one of those children, so count can never run past
                        // the end. The cost is spare slots: an order with 25 children and 3 lines
                        // leaves 22 null slots in each array.
                        aSalesOrderList.ItemFullName = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Desc = new string[SalesOrderNode.ChildNodes.Count];
                        // Numeric line fields are nullable decimals, so a missing or unparsable
                        // value stays null rather than becoming zero.
                        aSalesOrderList.Quantity = new decimal?[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.UOM = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.OverrideUOMFullName = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Rate = new decimal?[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Amount = new decimal?[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.InventorySiteRefFullName = new string[SalesOrderNode.ChildNodes.Count];
                        // ServiceDate is kept as text because a slot may hold either a reformatted
                        // date or the element's raw text when parsing fails.
                        aSalesOrderList.ServiceDate = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.SalesTaxCodeFullName = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Other1 = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Other2 = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.Invoiced = new string[SalesOrderNode.ChildNodes.Count];
                        // Flag fields such as Invoiced and LineIsManuallyClosed hold the element's
                        // raw text; they are never converted to bool here.
                        aSalesOrderList.LineIsManuallyClosed = new string[SalesOrderNode.ChildNodes.Count];
                        aSalesOrderList.LineClass = new string[SalesOrderNode.ChildNodes.Count];


                        // The group-level arrays are indexed by groupCount, one slot per group
                        // element. Groups are direct children of the order, so groupLineSize,
                        // which is at least the child count, always leaves room for every group.
                        aSalesOrderList.GroupTxnLineID = new string[groupLineSize];
                        aSalesOrderList.ItemGroupFullName = new string[groupLineSize];
                        aSalesOrderList.GroupDesc = new string[groupLineSize];
                        // GroupQuantity is nullable like the line quantities, so a group without a
                        // parsable quantity keeps null in its slot.
                        aSalesOrderList.GroupQuantity = new decimal?[groupLineSize];
                        aSalesOrderList.IsPrintItemsInGroup = new string[groupLineSize];
                        // From here on the arrays describe lines nested inside groups. They are
                        // indexed by groupCount1, not by groupCount, so a nested line's slot says
                        // nothing about which group it belongs to without GroupLineGroupIndex.
                        aSalesOrderList.GroupLineTxnLineID = new string[groupLineSize];
                        aSalesOrderList.GroupLineItemFullName = new string[groupLineSize];
                        aSalesOrderList.GroupLineDesc = new string[groupLineSize];
                        aSalesOrderList.GroupLineQuantity = new decimal?[groupLineSize];
                        aSalesOrderList.GroupLineUOM = new string[groupLineSize];
                        aSalesOrderList.GroupLineOverrideUOM = new string[groupLineSize];
                        aSalesOrderList.GroupLineRate = new decimal?[groupLineSize];
                        aSalesOrderList.GroupLineAmount = new decimal?[groupLineSize];
                        aSalesOrderList.GroupLineServiceDate = new string[groupLineSize];
                        aSalesOrderList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        aSalesOrderList.GroupLineOther1 = new string[groupLineSize];
                        aSalesOrderList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex maps each nested line slot to the group slot it came
                        // from. Slots past the last nested line of the order stay null.
                        aSalesOrderList.GroupLineGroupIndex = new int?[groupLineSize];

                        // Each child is tested against every known element name in turn rather
                        // than through an else-if chain. A child reaches only one branch only
                        // because the names differ. Children with names not listed below fall
                        // through every test and are ignored.
                        foreach (XmlNode myNode in SalesOrderNode.ChildNodes)
                        {
                            // Header fields are matched by exact, case-sensitive element name. If
                            // an element repeats, the last occurrence wins.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                // Header text values are taken from InnerText as is. Unlike line
                                // IDs and item names below, they are neither trimmed nor capped in
                                // length.
                                aSalesOrderList.RefNumber = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                // From a customer reference, only its ListID and FullName are
                                // kept.
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        // ListID is the only identifier kept from any reference in
                                        // this method; every other reference below keeps just its
                                        // FullName.
                                        aSalesOrderList.CustomerListID = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.CustomerFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // The template, terms, currency, shipping method, customer message and
                            // customer tax code references are all reduced to their FullName
                            // child. Any other children of these references are skipped.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.TemplateRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.TermsRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.CurrencyRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // The date is parsed with the current culture. When parsing
                                    // succeeds it is rewritten as yyyy-MM-dd, and when it fails
                                    // the raw text is kept.
                                    DateTime dt = System.Convert.ToDateTime(myNode.InnerText);
                                    aSalesOrderList.ShipDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    aSalesOrderList.ShipDate = myNode.InnerText;
                                }

                                aSalesOrderList.ShipDate = myNode.InnerText;
                            }
                            // DueDate, unlike TxnDate, goes through no date parsing, so its stored
                            // text is whatever format the response used.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                aSalesOrderList.DueDate = myNode.InnerText;
                            }
                            // This branch matches only a TxnID that is a direct child of the
                            // order. The TxnID inside a LinkedTxn is read by the LinkedTxn branch
                            // into a different field, so the two never overwrite each other.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                aSalesOrderList.TxnID = myNode.InnerText;
                            }
                            // ExchangeRate and TotalAmountInHomeCurrency are stored as text. They
                            // are not checked as numbers here, and any formatting in the response
                            // passes straight through.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                aSalesOrderList.ExchangeRate = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                aSalesOrderList.TotalAmountInHomeCurrency = myNode.InnerText;
                            }
                            // The yyyy-MM-dd output uses fixed digits and hyphens, so the stored
                            // TxnDate looks the same on any machine once parsing succeeds. Only
                            // the parse step depends on the current culture.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // The transaction date is normalised to yyyy-MM-dd. If the
                                    // culture-dependent parse fails, the raw text is stored
                                    // instead.
                                    DateTime dt = System.Convert.ToDateTime(myNode.InnerText);
                                    aSalesOrderList.TxnDate = dt.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    aSalesOrderList.TxnDate = myNode.InnerText;
                                }
                            }
                            // Billing address parts go to the header address fields. Note is read
                            // only from this block.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        aSalesOrderList.Addr1 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        aSalesOrderList.Addr2 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        aSalesOrderList.Addr3 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        aSalesOrderList.City = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        aSalesOrderList.State = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        aSalesOrderList.PostalCode = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        aSalesOrderList.Country = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        aSalesOrderList.Note = subNode.InnerText;
                                    }
                                }
                            }
                            // The shipping address reuses the same element names, so it goes to
                            // separate ShipTo fields and never mixes with billing.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                // From the shipping address the same parts are read as for
                                // billing, except that no note is taken.
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        aSalesOrderList.ShipToAdd1 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        aSalesOrderList.ShipToAdd2 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        aSalesOrderList.ShipToAdd3 = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.City.ToString()))
                                    {
                                        aSalesOrderList.ShipCity = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.State.ToString()))
                                    {
                                        aSalesOrderList.ShipState = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        aSalesOrderList.ShipPostalCode = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        aSalesOrderList.ShipCountry = subNode.InnerText;
                                    }
                                }
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.ShipMethodFullName = subNode.InnerText;
                                    }
                                }
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.CustomerMsgRefFullName = subNode.InnerText;
                                    }
                                }
                            }

                                // The customer's sales tax code is an order-level reference. Each
                                // line's own tax code is read separately, into
                                // SalesTaxCodeFullName, inside the line branch.
                                if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        aSalesOrderList.CustomerSalesTaxCodeRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            // PONumber is copied as text with no length limit or trimming.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                aSalesOrderList.PONumber = myNode.InnerText;
                            }
                            // Only the TxnID of a linked transaction is kept. With several
                            // LinkedTxn elements, the last one read is stored.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        aSalesOrderList.LinkedTxn = subNode.InnerText;
                                    }
                                }
                            }
                            // FOB and Memo are plain text elements copied as they appear.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.FOB.ToString()))
                            {
                                aSalesOrderList.FOB = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Memo.ToString()))
                            {
                                aSalesOrderList.Memo = myNode.InnerText;
                            }
                            // The response element Subtotal is written to the property SubTotal,
                            // whose spelling differs only in case.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                aSalesOrderList.SubTotal = myNode.InnerText;
                            }
                            // SalesTaxPercentage, SalesTaxTotal and TotalAmount are stored as
                            // text. Totals are not recomputed or checked against the line amounts
                            // here.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                aSalesOrderList.SalesTaxPercentage = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                aSalesOrderList.SalesTaxTotal = myNode.InnerText;
                            }

                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                aSalesOrderList.TotalAmount = myNode.InnerText;
                            }
                            // This is the order-level flag. It matches only a direct child of the
                            // order, because a line's own IsManuallyClosed sits one level deeper
                            // and is handled in the line branch.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                aSalesOrderList.IsManuallyClosed = myNode.InnerText;
                            }
                            // IsFullyInvoiced, IsToBePrinted and IsToBeEmailed are kept as the raw
                            // element text, like the other flags.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                aSalesOrderList.IsFullyInvoiced = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                aSalesOrderList.IsToBePrinted = myNode.InnerText;
                            }
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                aSalesOrderList.IsToBeEmailed = myNode.InnerText;
                            }
                            // Other is the order-level free text field. Other1 and Other2 below
                            // belong to lines.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other.ToString()))
                            {
                                aSalesOrderList.Other = myNode.InnerText;
                            }
                            #endregion
                            #region SalesOrder Level 3 Variable Retrieval
                            // Each plain line fills slot count across all of the line arrays.
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                // Only SalesOrderLineRet elements that are direct children of the
                                // order reach this branch. Lines inside a group are children of
                                // SalesOrderLineGroupRet and are handled by the group branch
                                // instead.
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // The cap applies only to IDs longer than 36 characters.
                                        // An ID of 36 characters or fewer is stored untouched,
                                        // including any surrounding spaces, since Trim runs only
                                        // on the shortened text.
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // Line IDs longer than 36 characters keep only their
                                            // first 36, with trailing spaces then trimmed. For
                                            // example, a 40-character ID keeps characters 0 to 35.
                                            aSalesOrderList.TxnLineID[count] = subNode.InnerText.Remove(36, subNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            aSalesOrderList.TxnLineID[count] = subNode.InnerText;
                                        }
                                    }
                                    // Only FullName is read from the item reference, so the result
                                    // identifies each line's item by name and not by ListID.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                if (subNode1.InnerText.Length > 159)
                                                {
                                                    // Item full names are capped at 159 characters in
                                                    // the same way. A 200-character name keeps its first
                                                    // 159 characters, trimmed.
                                                    aSalesOrderList.ItemFullName[count] = subNode1.InnerText.Remove(159, subNode1.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    aSalesOrderList.ItemFullName[count] = subNode1.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Descriptions have no length cap and are not trimmed.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        aSalesOrderList.Desc[count] = subNode.InnerText;
                                    }
                                    // Quantity, Rate and Amount are parsed with the invariant
                                    // culture, so a period is the decimal separator whatever the
                                    // machine's region. For example, 2.5 is read as 2.5 on every
                                    // machine.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If the quantity text does not parse, the exception
                                            // is swallowed and the slot stays null, so a bad
                                            // number never stops the load.
                                            aSalesOrderList.Quantity[count] = Convert.ToDecimal(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is stored as the element's own text,
                                    // while an override unit set is reduced to its FullName below.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        aSalesOrderList.UOM[count] = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                aSalesOrderList.OverrideUOMFullName[count] = subNode1.InnerText;
                                            }
                                        }
                                    }
                                    // Rate uses the same invariant-culture parse as Quantity. A
                                    // failure leaves only this field null, while the rest of the
                                    // line is still read.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable rate leaves its slot null.
                                            aSalesOrderList.Rate[count] = Convert.ToDecimal(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable amount leaves its slot null.
                                            aSalesOrderList.Amount[count] = Convert.ToDecimal(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site is read only for plain lines. There is no
                                    // matching array for lines nested in a group.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                aSalesOrderList.InventorySiteRefFullName[count] = subNode1.InnerText;
                                            }
                                        }
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Unlike the numeric fields, this date is parsed with
                                            // the current culture. Ambiguous text such as
                                            // 03/05/2024 is read month-first or day-first
                                            // depending on the machine's settings before it is
                                            // formatted again below.
                                            DateTime dt = System.Convert.ToDateTime(subNode.InnerText);
                                            // The service date format depends on _country. An
                                            // exact "United States" match gives month first; any
                                            // other value, including empty, gives day first. For
                                            // example, 5 March 2024 becomes 03/05/2024 or
                                            // 05/03/2024.
                                            if (_country == "United States")
                                            {
                                                aSalesOrderList.ServiceDate[count] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                aSalesOrderList.ServiceDate[count] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // Text that cannot be parsed as a date is stored
                                            // unchanged.
                                            aSalesOrderList.ServiceDate[count] = subNode.InnerText;
                                        }
                                    }
                                    // The line's tax code keeps only its FullName, in a slot
                                    // separate from the order-level customer tax code.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                aSalesOrderList.SalesTaxCodeFullName[count] = subNode1.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are free text fields on the line, copied
                                    // as they appear.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        aSalesOrderList.Other1[count] = subNode.InnerText;
                                    }
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        aSalesOrderList.Other2[count] = subNode.InnerText;
                                    }

                                    // Invoiced keeps the element's raw text for this line.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        aSalesOrderList.Invoiced[count] = subNode.InnerText;
                                    }
                                    // A line-level IsManuallyClosed goes to LineIsManuallyClosed,
                                    // separate from the order-level flag with the same element
                                    // name.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        aSalesOrderList.LineIsManuallyClosed[count] = subNode.InnerText;
                                    }
                                    // The line's class reference is reduced to its FullName and
                                    // stored in LineClass.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                aSalesOrderList.LineClass[count] = subNode1.InnerText;
                                            }
                                        }
                                    }
                                }
                                // count advances once per line element, even when the line has no
                                // recognised fields. This keeps every line array aligned on the
                                // same index, so slot i in each array describes the same line.
                                count++;
                            }
                            #endregion
                            //Group 
                            #region Group Level 3 Variable Retrieval
                            if (myNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // groupCount1 indexes the lines inside the groups and carries on
                                // from the previous group element.
                                foreach (XmlNode subNode in myNode.ChildNodes)
                                {
                                    // Fields directly under the group element describe the group
                                    // itself and are written at slot groupCount. Lines inside the
                                    // group are handled by the SalesOrderLineRet branch further
                                    // down and written at groupCount1.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // Group line IDs use the same 36-character cap as
                                            // plain line IDs.
                                            aSalesOrderList.GroupTxnLineID[groupCount] = subNode.InnerText.Remove(36, subNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            aSalesOrderList.GroupTxnLineID[groupCount] = subNode.InnerText;
                                        }
                                    }
                                    // From the group's item reference only FullName is kept,
                                    // without the 159-character cap that plain item names get.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                aSalesOrderList.ItemGroupFullName[groupCount] = subNode1.InnerText;
                                            }
                                        }
                                    }
                                    // The group description is stored in full, with no trimming.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        aSalesOrderList.GroupDesc[groupCount] = subNode.InnerText;
                                    }
                                    // The group quantity is parsed with the invariant culture,
                                    // like the line quantities.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable group quantity leaves its slot null.
                                            aSalesOrderList.GroupQuantity[groupCount] = Convert.ToDecimal(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // IsPrintItemsInGroup keeps the element's raw text for this
                                    // group.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {
                                        aSalesOrderList.IsPrintItemsInGroup[groupCount] = subNode.InnerText;
                                    }

                                    // Nested lines inside a group are written to the GroupLine
                                    // arrays, not the plain line arrays.
                                    if (subNode.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        // Each nested line fills slot groupCount1 of the GroupLine
                                        // arrays. Fewer fields are read than for plain lines:
                                        // inventory site, invoiced, closed flag and class are not
                                        // read here.
                                        foreach (XmlNode subNode1 in subNode.ChildNodes)
                                        {
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                if (subNode1.InnerText.Length > 36)
                                                {
                                                    // Lines nested inside a group are capped at 36
                                                    // characters as well.
                                                    aSalesOrderList.GroupLineTxnLineID[groupCount1] = subNode1.InnerText.Remove(36, subNode1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    aSalesOrderList.GroupLineTxnLineID[groupCount1] = subNode1.InnerText;
                                                }
                                            }
                                            // Nested item names are stored in full. The
                                            // 159-character cap used for plain lines is not
                                            // applied at this level.
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                                {
                                                    if (subNode2.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        aSalesOrderList.GroupLineItemFullName[groupCount1] = subNode2.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                aSalesOrderList.GroupLineDesc[groupCount1] = subNode1.InnerText;
                                            }
                                            // An unparsable nested quantity, rate or amount leaves
                                            // its slot null, as it does for plain lines.
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    aSalesOrderList.GroupLineQuantity[groupCount1] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                aSalesOrderList.GroupLineUOM[groupCount1] = subNode1.InnerText;
                                            }
                                            // The override unit set of a nested line is reduced to
                                            // its FullName, as for plain lines.
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                                {
                                                    if (subNode2.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        aSalesOrderList.GroupLineOverrideUOM[groupCount1] = subNode2.InnerText;
                                                    }
                                                }
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    aSalesOrderList.GroupLineRate[groupCount1] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    aSalesOrderList.GroupLineAmount[groupCount1] = Convert.ToDecimal(subNode1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dt = System.Convert.ToDateTime(subNode1.InnerText);
                                                    // Nested group lines follow the same country rule as
                                                    // plain lines.
                                                    if (_country == "United States")
                                                    {
                                                        aSalesOrderList.GroupLineServiceDate[groupCount1] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        aSalesOrderList.GroupLineServiceDate[groupCount1] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    aSalesOrderList.GroupLineServiceDate[groupCount1] = subNode1.InnerText;
                                                }
                                            }
                                            // The tax code of a nested line keeps only its
                                            // FullName.
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode subNode2 in subNode1.ChildNodes)
                                                {
                                                    if (subNode2.Name.Equals(BriveVel.QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        aSalesOrderList.GroupLineSalesTaxCodeFullName[groupCount1] = subNode2.InnerText;
                                                    }
                                                }
                                            }
                                            // Other1 and Other2 of nested lines are copied as they
                                            // appear.
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                aSalesOrderList.GroupLineOther1[groupCount1] = subNode1.InnerText;
                                            }
                                            if (subNode1.Name.Equals(BriveVel.QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                aSalesOrderList.GroupLineOther2[groupCount1] = subNode1.InnerText;
                                            }
                                        }
                                        // The current groupCount is stored here, and it is not
                                        // incremented until the whole group has been read, so
                                        // every line of one group gets the same value. For
                                        // example, if the second group's lines sit in slots 2 to
                                        // 4, all three slots hold 1.
                                        aSalesOrderList.GroupLineGroupIndex[groupCount1] = groupCount;
                                        // groupCount1 advances once per nested line, even when the
                                        // line had no recognised fields. This keeps every
                                        // GroupLine array aligned on the same slot.
                                        groupCount1++;
                                    }
                                }
                                // groupCount advances once per group element, so the group-level
                                // arrays stay aligned by index in the same way as the plain line
                                // arrays.
                                groupCount++;
                            }
                            #endregion
                        }
                        // Every order is added even if it has no lines. Unused slots in its arrays
                        // stay null.
                        this.Add(aSalesOrderList);
                    }
                    else
                    {
                        // A cancel returns null instead of a partial result, so callers must treat
                        // null as cancelled. Orders added before the cancel stay in this
                        // collection.
                        return null;
                    }
                }
                // This clears the parsed tree once all orders have been copied out, so the nodes
                // can be released.
                objXDoc.RemoveAll();
            }
            // On normal completion the method returns this same collection, including when the
            // response was empty or held no SalesOrderRet elements. Callers therefore see the
            // orders added by this call together with any that were already there.
            return this;
        }
        #endregion
    }
}
