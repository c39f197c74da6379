/*
 * Fetches sales orders from a QuickBooks company file for a date range and a reference-number
 * range, then turns the qbXML response into SalesOrderList records that are appended to this
 * collection. A helper runs the query and returns raw text. The method loads that text and walks
 * each SalesOrderRet. It copies header elements into scalar fields and spreads item lines and line
 * groups across parallel arrays indexed by position. The open importer form's background worker is
 * polled before each order, so a cancel stops parsing and yields null. Otherwise the same
 * collection instance is returned, with the response text kept in XmlFileData.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using EDI.Constant;
using BriveVel;
using Streams;

using TransactionImporter;

#endregion

namespace Streams
{
    #region SalesOrder List

    public partial class QBSalesOrderCollection : Collection<SalesOrderList>
    {
        /// <summary>
        /// Populate the sales order list
        /// </summary>
        /// <param name="QBFileName">QuickBook Company File Path</param>
        /// <param name="FromDate">From Date</param>
        /// <param name="ToDate">To date</param>
        /// <param name="FromRefNum">form ref num</param>
        /// <param name="ToRefNum">to refe num</param>
        /// <returns>Collection of sales order</returns>
        public Collection<SalesOrderList> ModifiedPopulateSalesOrderList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            // Only the exact empty string skips parsing further down. Any other text, even
            // whitespace alone, goes to LoadXml, which throws XmlException when the text has no
            // root element.
            string inputXmlDoc = string.Empty;
            // Runs the SalesOrderQueryRq request against the company file, filtered by the date
            // range and the reference-number range. The result is the raw response text, and empty
            // means nothing to parse.
            inputXmlDoc = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesOrderQueryRq", QBFileName, FromDate, ToDate, FromRefNum, ToRefNum);

            // IsUnited picks the service-date layout: month-first only when it equals "United
            // States", otherwise day-first.
            string IsUnited = System.Globalization.RegionInfo.CurrentRegion.EnglishName; 
            // g is the next free slot in the top-level line arrays of the order being built. It
            // moves on by one after a line's children are read, so the first SalesOrderLineRet in
            // document order fills slot 0, the second fills slot 1, and so on.
            int g = 0;
            // m is the next free slot in the group header arrays. It moves on by one after each
            // SalesOrderLineGroupRet, so the second group of an order writes its TxnLineID, name,
            // description, quantity and print flag at index 1.
            int m = 0;
            #region UI gets stuck while importing transaction
            // The importer form is looked up by name from the open forms so its background
            // worker's cancel flag can be polled. This lookup expects that form to be open.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The OpenForms name indexer returns null when no open form has that name, and the
            // cast passes null through. Reading the worker field then throws
            // NullReferenceException, after the query above has already run.
            BackgroundWorker BkWorkerQBDataLoader = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            // coll is given a fresh SalesOrderList for each order, so every entry added to the
            // collection is a distinct object with its own arrays.
            SalesOrderList coll;
            // The document is created whether or not there is a response. It is cleared only on
            // the path that finishes without a cancel.
            XmlDocument qbXmlDoc = new XmlDocument();
            #endregion
            // An empty response skips parsing and returns this collection unchanged, which may be
            // empty. That result is not null.
            if (inputXmlDoc != string.Empty)
            {
                // LoadXml throws on malformed text. That exception is not caught here and reaches
                // the caller.
                qbXmlDoc.LoadXml(inputXmlDoc);
                // The raw response text is kept on the instance after a successful load.
                XmlFileData = inputXmlDoc;
                // GetElementsByTagName matches at any depth, so every SalesOrderRet in the
                // response is found whatever wraps it.
                XmlNodeList qbXmlList = qbXmlDoc.GetElementsByTagName(QBXmlSalesOrderList.SalesOrderRet.ToString());

                // Each SalesOrderRet becomes one SalesOrderList. Cancellation is checked once per
                // order, before any of its fields are read, so an order is either added whole or
                // not at all.
                foreach (XmlNode qbXmlNode in qbXmlList)
                {
                    // CancellationPending turns true only after CancelAsync is called on a worker
                    // that has WorkerSupportsCancellation set. Otherwise this branch is taken for
                    // every order. A cancel therefore takes effect at the next order boundary,
                    // after at most one more order has been parsed.
                    if (BkWorkerQBDataLoader.CancellationPending == false)
                    {
                        // A new SalesOrderList keeps whatever its constructor gives each header
                        // field. Header elements that are missing from the response leave those
                        // values in place, because nothing below assigns defaults.
                        coll = new SalesOrderList();
                        // g and m are reset for each order because the line arrays are rebuilt per
                        // order. Index g counts SalesOrderLineRet elements and m counts
                        // SalesOrderLineGroupRet elements, so a line and a group can share an
                        // index.
                        g = 0;
                        m = 0;
                        // outercounter belongs to one order and is not reset between that order's
                        // groups. Example: two groups with 2 and 3 nested lines make outercounter
                        // run from 0 to 4 and end at 5. That equals the nested-line count the
                        // SelectNodes path below gives, so the last write lands in the last slot.
                        int outercounter = 0;
                        // Lines nested in groups can outnumber the order's children, so the group
                        // and GroupLine arrays, which are indexed by nested line
                        // here or in the export, get a slot for each of them.
                        int groupLineSize = Math.Max(qbXmlNode.ChildNodes.Count, qbXmlNode.SelectNodes(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString() + "/" + QBXmlSalesOrderList.SalesOrderLineRet.ToString()).Count);
                        #region Create DynamicArray for Line and Group Field
                        // Every per-line array is sized to the order's total child node count,
                        // which includes header elements. That count is always at least the number
                        // of line or group elements, so the g and m indexes stay in bounds.
                        // Example: an order with 20 header children and 3 lines gives arrays of
                        // length 23, and slots 3 to 22 stay null.
                        coll.TxnLineID = new string[qbXmlNode.ChildNodes.Count]; ;
                        coll.ItemFullName = new string[qbXmlNode.ChildNodes.Count];
                        coll.Desc = new string[qbXmlNode.ChildNodes.Count];
                        // Quantity, Rate and Amount are nullable, so a line with no value, or one
                        // whose text failed to parse, can be told apart from a real zero.
                        coll.Quantity = new decimal?[qbXmlNode.ChildNodes.Count];
                        coll.UOM = new string[qbXmlNode.ChildNodes.Count];
                        // OverrideUOMFullName sits beside UOM for each line, and both can be set
                        // for the same line.
                        coll.OverrideUOMFullName = new string[qbXmlNode.ChildNodes.Count];
                        coll.Rate = new decimal?[qbXmlNode.ChildNodes.Count];
                        coll.Amount = new decimal?[qbXmlNode.ChildNodes.Count];
                        // InventorySiteRefFullName, SalesTaxCodeFullName and LineClass hold
                        // reference FullNames per line. Each is filled from a child element of its
                        // reference, not from the reference element's own text.
                        coll.InventorySiteRefFullName = new string[qbXmlNode.ChildNodes.Count];
                        // ServiceDate is held as text because each slot can contain either a
                        // reformatted date or the raw response text.
                        coll.ServiceDate = new string[qbXmlNode.ChildNodes.Count];
                        coll.SalesTaxCodeFullName = new string[qbXmlNode.ChildNodes.Count];
                        coll.Other1 = new string[qbXmlNode.ChildNodes.Count];
                        coll.Other2 = new string[qbXmlNode.ChildNodes.Count];
                        // Invoiced and LineIsManuallyClosed keep the response text rather than
                        // booleans, so callers compare strings.
                        coll.Invoiced = new string[qbXmlNode.ChildNodes.Count];
                        coll.LineIsManuallyClosed = new string[qbXmlNode.ChildNodes.Count];
                        coll.LineClass = new string[qbXmlNode.ChildNodes.Count];

                        // Group header arrays are filled only at indexes 0 to m-1. Because they
                        // share groupLineSize with the nested-line arrays, their remaining slots
                        // stay null.
                        coll.GroupTxnLineID = new string[groupLineSize];
                        coll.ItemGroupFullName = new string[groupLineSize];
                        coll.GroupDesc = new string[groupLineSize];
                        coll.GroupQuantity = new decimal?[groupLineSize];
                        // IsPrintItemsInGroup keeps the group's flag text as sent, one entry per
                        // group at index m.
                        coll.IsPrintItemsInGroup = new string[groupLineSize]; 
                        // The GroupLine arrays are parallel. Entry i of each describes the same
                        // nested line, and GroupLineGroupIndex at i gives the m of the group it
                        // came from.
                        coll.GroupLineTxnLineID = new string[groupLineSize];
                        coll.GroupLineItemFullName = new string[groupLineSize];
                        coll.GroupLineDesc = new string[groupLineSize];
                        coll.GroupLineQuantity = new decimal?[groupLineSize];
                        coll.GroupLineUOM = new string[groupLineSize];
                        coll.GroupLineOverrideUOM = new string[groupLineSize];

                        coll.GroupLineRate = new decimal?[groupLineSize];
                        coll.GroupLineAmount = new decimal?[groupLineSize];
                        // GroupLineServiceDate is text for the same reason as ServiceDate: a slot
                        // can hold a reformatted date or raw text.
                        coll.GroupLineServiceDate = new string[groupLineSize];                        
                        coll.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        coll.GroupLineOther1 = new string[groupLineSize];
                        coll.GroupLineOther2 = new string[groupLineSize];
                        // The index is int? so that unused slots stay null and are not mistaken
                        // for group 0.
                        coll.GroupLineGroupIndex = new int?[groupLineSize];
                        #endregion
                        // Children are matched by element name with independent if statements, so
                        // their order in the response does not matter. A repeated header element
                        // keeps the last value seen.
                        foreach (XmlNode qbXmlSubNode in qbXmlNode.ChildNodes)
                        {
                            // Header fields are plain strings copied from InnerText without
                            // conversion. Totals and flags keep the text exactly as sent.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.RefNumber.ToString()))
                            {
                                // InnerText joins the text of all descendants. An element with
                                // child elements would therefore yield their text run together,
                                // not an empty value.
                                coll.RefNumber = qbXmlSubNode.InnerText;
                            }
                            // Reference elements carry child ListID and FullName nodes. Only those
                            // children are read, and any others are ignored.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.CustomerRef.ToString()))
                            {
                                // CustomerRef is the only reference here whose ListID is kept as
                                // well as its FullName. The other references keep FullName alone.
                                foreach (XmlNode qbXmlCustomerRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlCustomerRef.Name.Equals(QBXmlSalesOrderList.ListID.ToString()))
                                    {
                                        // ListID and FullName are read independently, so either
                                        // can be set without the other when the response sends
                                        // only one.
                                        coll.CustomerListID = qbXmlCustomerRef.InnerText;
                                    }
                                    if (qbXmlCustomerRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.CustomerFullName = qbXmlCustomerRef.InnerText;
                                    }
                                }
                            }
                            // TemplateRef, TermsRef and CurrencyRef each fill one FullName field.
                            // A reference that is absent from the order leaves its field as the
                            // constructor set it.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode qbXmlTemplateRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlTemplateRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.TemplateRefFullName = qbXmlTemplateRef.InnerText;
                                    }
                                }
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TermsRef.ToString()))
                            {
                                foreach (XmlNode qbXmlChildNodeOfTermsRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlChildNodeOfTermsRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.TermsRefFullName = qbXmlChildNodeOfTermsRef.InnerText;
                                    }
                                }
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode qbXmlCurrencyRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlCurrencyRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.CurrencyRefFullName = qbXmlCurrencyRef.InnerText;
                                    }
                                }
                            }
                            
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.ShipDate.ToString()))
                            {
                                // The try/catch picks yyyy-MM-dd or the raw text. The assignment
                                // after it then stores the raw text in every case.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, so the
                                    // same text can succeed on one machine and fail on another.
                                    // Here the outcome only decides which value is written first.
                                    DateTime shipdate = Convert.ToDateTime(qbXmlSubNode.InnerText);
                                    coll.ShipDate = shipdate.ToString("yyyy-MM-dd");
                                }
                                catch
                                {
                                    coll.ShipDate = qbXmlSubNode.InnerText;
                                }
                                // This runs after the try/catch, so ShipDate ends as the response
                                // text whether or not parsing succeeded. Text that TxnDate
                                // handling would turn into a dashed layout stays in its original
                                // layout here.
                                coll.ShipDate = qbXmlSubNode.InnerText;
                            }
                            
                            // DueDate is copied without any date parsing, unlike TxnDate, so it
                            // keeps the layout the response uses.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.DueDate.ToString()))
                            {
                                coll.DueDate = qbXmlSubNode.InnerText;
                            }
                            // Only a TxnID that is a direct child of the order reaches this check.
                            // The TxnID inside LinkedTxn sits one level deeper and is handled
                            // there, so the two never overwrite each other.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                            {
                                coll.TxnID = qbXmlSubNode.InnerText;
                            }
                            // ExchangeRate and TotalAmountInHomeCurrency stay as text, and no
                            // currency conversion is done with them here.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.ExchangeRate.ToString()))
                            {
                                coll.ExchangeRate = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TotalAmountInHomeCurrency.ToString()))
                            {
                                coll.TotalAmountInHomeCurrency = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TxnDate.ToString()))
                            {
                                // TxnDate is normalised to yyyy-MM-dd when it parses. Otherwise
                                // the raw text is kept, so consumers may see either form.
                                try
                                {
                                    // Parsing uses the current culture, but the output pattern is
                                    // fixed with literal dashes. A parsed date therefore always
                                    // comes out in the year-month-day layout, whatever the
                                    // machine's culture.
                                    DateTime txndate = Convert.ToDateTime(qbXmlSubNode.InnerText);
                                    coll.TxnDate = txndate.ToString("yyyy-MM-dd"); 
                                }
                                catch
                                {
                                    // Text that fails to parse, such as an empty element, is kept
                                    // as it is. TxnDate can therefore be an empty string rather
                                    // than left unset.
                                    coll.TxnDate = qbXmlSubNode.InnerText;
                                }
                            }
                            // Billing address parts map to Addr1 to Addr3, City, State,
                            // PostalCode, Country and Note. Shipping parts map to separate ShipTo
                            // fields, so the two addresses never overwrite each other.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.BillAddress.ToString()))
                            {
                                // BillAddress children other than these eight names are ignored,
                                // and a repeated child overwrites the earlier value.
                                foreach (XmlNode qbXmlAdd in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        coll.Addr1 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        coll.Addr2 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        coll.Addr3 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        coll.City = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        coll.State = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        coll.PostalCode = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        coll.Country = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Note.ToString()))
                                    {
                                        coll.Note = qbXmlAdd.InnerText;
                                    }
                                }
                            }
                            // Ship address reads the same element names as the billing address,
                            // except Note.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.ShipAddress.ToString()))
                            {
                                // Shipping parts fill ShipToAdd1 to ShipToAdd3 and the
                                // Ship-prefixed city, state, postal code and country fields,
                                // independently of the billing fields.
                                foreach (XmlNode qbXmlAdd in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr1.ToString()))
                                    {
                                        coll.ShipToAdd1 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr2.ToString()))
                                    {
                                        coll.ShipToAdd2 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Addr3.ToString()))
                                    {
                                        coll.ShipToAdd3 = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.City.ToString()))
                                    {
                                        coll.ShipCity = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.State.ToString()))
                                    {
                                        coll.ShipState = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.PostalCode.ToString()))
                                    {
                                        coll.ShipPostalCode = qbXmlAdd.InnerText;
                                    }
                                    if (qbXmlAdd.Name.Equals(QBXmlSalesOrderList.Country.ToString()))
                                    {
                                        coll.ShipCountry = qbXmlAdd.InnerText;
                                    }
                                }
                            }
                            // ShipMethodRef, CustomerMsgRef and CustomerSalesTaxCodeRef use the
                            // same FullName-only pattern as the references above.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode qbXmlShipMethRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlShipMethRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.ShipMethodFullName = qbXmlShipMethRef.InnerText;
                                    }
                                }
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode qbXmlCustomerMsgRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlCustomerMsgRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.CustomerMsgRefFullName = qbXmlCustomerMsgRef.InnerText;
                                    }
                                }
                            }
                            // This is the order-level tax code. Each line's own SalesTaxCodeRef is
                            // read separately, inside the line loop, into SalesTaxCodeFullName.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode qbXmlSalesTaxCodeRef in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlSalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                    {
                                        coll.CustomerSalesTaxCodeRefFullName = qbXmlSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.PONumber.ToString()))
                            {
                                coll.PONumber = qbXmlSubNode.InnerText;
                            }
                            // Only the TxnID of a linked transaction is kept. When several
                            // LinkedTxn elements exist, the last one wins.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode qbXmlLinkedTxn in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlLinkedTxn.Name.Equals(QBXmlSalesOrderList.TxnID.ToString()))
                                    {
                                        coll.LinkedTxn = qbXmlLinkedTxn.InnerText;
                                    }
                                }
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.FOB.ToString()))
                            {
                                coll.FOB = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.Memo.ToString()))
                            {
                                // Memo takes the whole InnerText, so any line breaks inside the
                                // memo text are kept.
                                coll.Memo = qbXmlSubNode.InnerText;
                            }                           
                            // Subtotal, tax and total values are stored as sent. Nothing here
                            // parses them as numbers or checks that they add up.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.Subtotal.ToString()))
                            {
                                coll.SubTotal = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.SalesTaxPercentage.ToString()))
                            {
                                coll.SalesTaxPercentage = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.SalesTaxTotal.ToString()))
                            {
                                coll.SalesTaxTotal = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.TotalAmount.ToString()))
                            {
                                coll.TotalAmount = qbXmlSubNode.InnerText;
                            }
                            // This matches only the order-level element. A line's IsManuallyClosed
                            // is a grandchild of the order and never reaches this check.
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                            {
                                coll.IsManuallyClosed = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.IsFullyInvoiced.ToString()))
                            {
                                coll.IsFullyInvoiced = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.IsToBePrinted.ToString()))
                            {
                                coll.IsToBePrinted = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.IsToBeEmailed.ToString()))
                            {
                                coll.IsToBeEmailed = qbXmlSubNode.InnerText;
                            }
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.Other.ToString()))
                            {
                                coll.Other = qbXmlSubNode.InnerText;
                            }                            
                            
                            //Add ItemLine Fields to collection
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                            {
                                // Every child of one SalesOrderLineRet writes at the same index g,
                                // so a line's fields stay aligned across the parallel arrays. g
                                // moves on after the whole line even when none of the line's
                                // children are recognised, which leaves that slot null in every
                                // array.
                                foreach (XmlNode qbXmlSubNodeChild in qbXmlSubNode.ChildNodes)
                                {
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36, trimmed. Example: a 40-character id becomes
                                        // its first 36 characters. Shorter ids are stored
                                        // unchanged and untrimmed.
                                        if (qbXmlSubNodeChild.InnerText.Length > 36)
                                        {
                                            // Removing from position 36 to the end keeps
                                            // characters 0 to 35. Trim can then shorten the result
                                            // further when those characters start or end with
                                            // spaces.
                                            coll.TxnLineID[g] = qbXmlSubNodeChild.InnerText.Remove(36, qbXmlSubNodeChild.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            coll.TxnLineID[g] = qbXmlSubNodeChild.InnerText;
                                        }
                                    }
                                    // Only the item's FullName is kept. A ListID inside ItemRef is
                                    // not read.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode qbXmlItemref in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlItemref.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                // Item full names longer than 159 characters keep
                                                // only their first 159, trimmed. Names of 159
                                                // characters or fewer are stored as they are.
                                                if (qbXmlItemref.InnerText.Length > 159)
                                                {
                                                    // This is the same cut as the line id, applied at
                                                    // 159 characters and then trimmed. Example: a
                                                    // 170-character name loses its last 11 characters.
                                                    coll.ItemFullName[g] = qbXmlItemref.InnerText.Remove(159, qbXmlItemref.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    coll.ItemFullName[g] = qbXmlItemref.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Descriptions are stored without any length cut, unlike the
                                    // line id and the item name.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        coll.Desc[g] = qbXmlSubNodeChild.InnerText;
                                    }
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        // A quantity that does not parse is swallowed and the slot
                                        // stays null. Null therefore means either missing or
                                        // unparseable.
                                        try
                                        {
                                            // InvariantCulture fixes the decimal separator as a
                                            // period, so "12.50" reads as 12.50 on any machine. An
                                            // empty element throws FormatException, which the
                                            // empty catch absorbs.
                                            coll.Quantity[g] = Convert.ToDecimal(qbXmlSubNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                    {
                                        coll.UOM[g] = qbXmlSubNodeChild.InnerText;
                                    }                                        
                                    // OverrideUOMSetRef contributes only its FullName, which is
                                    // stored beside the plain UnitOfMeasure text for the same
                                    // line.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode qbOverUOM in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbOverUOM.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                coll.OverrideUOMFullName[g] = qbOverUOM.InnerText;
                                            }
                                        }
                                    }

                                    #region For Rate Field

                                    // Rate parse failures leave the slot null in the same way, so
                                    // a line can carry an Amount without a Rate.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            coll.Rate[g] = Convert.ToDecimal(qbXmlSubNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    #endregion

                                    // Amount follows the same rule: an unparseable value leaves
                                    // null and does not stop the order.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            coll.Amount[g] = Convert.ToDecimal(qbXmlSubNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The line's inventory site is taken from its FullName child
                                    // and stored at g.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode qbXmlInveRef in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlInveRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                coll.InventorySiteRefFullName[g] = qbXmlInveRef.InnerText;
                                            }
                                        }
                                    }
                                    #region For ServiceDate Field. QBXML SalesOrder List
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                    {
                                        // A parseable service date is reformatted as a day-first
                                        // or month-first string, chosen by IsUnited. If the text
                                        // does not parse, the raw text is kept, so this field can
                                        // hold either format.
                                        try
                                        {
                                            // Convert.ToDateTime reads the text with the current
                                            // culture before a pattern is chosen. In the patterns
                                            // below the slash stands for the culture's date
                                            // separator rather than a literal slash, so a culture
                                            // whose separator is a dot yields dotted dates.
                                            DateTime duedate = Convert.ToDateTime(qbXmlSubNodeChild.InnerText);
                                            // The test is an exact, case-sensitive match on the
                                            // region's English name. Any other region name gets
                                            // the day-first pattern.
                                            if (IsUnited == "United States")
                                                coll.ServiceDate[g] = duedate.ToString("MM/dd/yyyy");
                                            else
                                                coll.ServiceDate[g] = duedate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            // Unparseable text, including an empty element, is
                                            // stored unchanged in this slot.
                                            coll.ServiceDate[g] = qbXmlSubNodeChild.InnerText;
                                        }
                                    } 
                                    #endregion
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode qbXmlSalesTaxCodeRef in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlSalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                coll.SalesTaxCodeFullName[g] = qbXmlSalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as plain text into this line's
                                    // slot.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                    {
                                        coll.Other1[g] = qbXmlSubNodeChild.InnerText;
                                    }
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                    {
                                        coll.Other2[g] = qbXmlSubNodeChild.InnerText;
                                    }
                                    // Invoiced is kept as the flag text from the response.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Invoiced.ToString()))
                                    {
                                        coll.Invoiced[g] = qbXmlSubNodeChild.InnerText;
                                    }
                                    // IsManuallyClosed inside a line is stored per line, separate
                                    // from the header flag of the same element name.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.IsManuallyClosed.ToString()))
                                    {
                                        coll.LineIsManuallyClosed[g] = qbXmlSubNodeChild.InnerText;
                                    }
                                    // ClassRef inside a line becomes that line's class. The
                                    // order-level loop has no ClassRef check, so only line classes
                                    // are collected.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode qbXmlInveRef in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlInveRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                coll.LineClass[g] = qbXmlInveRef.InnerText;
                                            }
                                        }
                                    }
                                }
                                //Increment the Line Item counter
                                g++;

                            }

                            //Add ItemLineGroup Fields to collection
                            if (qbXmlSubNode.Name.Equals(QBXmlSalesOrderList.SalesOrderLineGroupRet.ToString()))
                            {
                                // outercounter indexes the item lines inside the groups. It carries
                                // on from the previous group, so lines of separate groups in one
                                // order use their own GroupLine slots.
                                foreach (XmlNode qbXmlSubNodeChild in qbXmlSubNode.ChildNodes)
                                {
                                    // The group's own TxnLineID uses the same 36-character cap as
                                    // item lines, stored under index m.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                    {
                                        // The cut applies only above 36 characters. Example: an id
                                        // of exactly 36 characters is stored as it is, untrimmed.
                                        if (qbXmlSubNodeChild.InnerText.Length > 36)
                                        {
                                            coll.GroupTxnLineID[m] = qbXmlSubNodeChild.InnerText.Remove(36, qbXmlSubNodeChild.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            coll.GroupTxnLineID[m] = qbXmlSubNodeChild.InnerText;
                                        }
                                    }
                                    // The group's item name is stored without the 159-character
                                    // cut used for top-level ItemFullName.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode qbXmlGroupItemref in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlGroupItemref.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                            {
                                                coll.ItemGroupFullName[m] = qbXmlGroupItemref.InnerText;
                                            }
                                        }
                                    }
                                    // Desc directly under the group is the group's description. A
                                    // Desc inside a nested line sits one level deeper and goes to
                                    // GroupLineDesc.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                    {
                                        coll.GroupDesc[m] = qbXmlSubNodeChild.InnerText;
                                    }
                                    // A failed parse leaves GroupQuantity[m] null, like the other
                                    // quantity fields.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            coll.GroupQuantity[m] = Convert.ToDecimal(qbXmlSubNodeChild.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The print flag is stored as the group's raw text.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.IsPrintItemsInGroup.ToString()))
                                    {                                            
                                        coll.IsPrintItemsInGroup[m] = qbXmlSubNodeChild.InnerText;
                                    }

                                    // Each SalesOrderLineRet nested in a group is one child item
                                    // line. Its fields go into the GroupLine arrays at
                                    // outercounter, not at m.
                                    if (qbXmlSubNodeChild.Name.Equals(QBXmlSalesOrderList.SalesOrderLineRet.ToString()))
                                    {
                                        // A nested line with no recognised children still takes a
                                        // slot. Its GroupLine entries stay null except
                                        // GroupLineGroupIndex, and outercounter still moves on.
                                        foreach (XmlNode qbXmlSubNodeChildOfGroup in qbXmlSubNodeChild.ChildNodes)
                                        {
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.TxnLineID.ToString()))
                                            {
                                                // Nested line ids are capped at 36 characters like
                                                // top-level lines. The nested item full name has no
                                                // 159-character cap.
                                                if (qbXmlSubNodeChildOfGroup.InnerText.Length > 36)
                                                {
                                                    coll.GroupLineTxnLineID[outercounter] = qbXmlSubNodeChildOfGroup.InnerText.Remove(36, qbXmlSubNodeChildOfGroup.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    coll.GroupLineTxnLineID[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                                }
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode qbXmlChildItemref in qbXmlSubNodeChildOfGroup.ChildNodes)
                                                {
                                                    if (qbXmlChildItemref.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        coll.GroupLineItemFullName[outercounter] = qbXmlChildItemref.InnerText;
                                                    }
                                                }
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Desc.ToString()))
                                            {
                                                coll.GroupLineDesc[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                            }
                                            // Nested quantity, rate and amount parse failures
                                            // leave null, the same as top-level lines.
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    coll.GroupLineQuantity[outercounter] = Convert.ToDecimal(qbXmlSubNodeChildOfGroup.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Unit of measure and its override are read as for
                                            // top-level lines, but stored at outercounter.
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.UnitOfMeasure.ToString()))
                                            {
                                                coll.GroupLineUOM[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode qbOverUOM in qbXmlSubNodeChildOfGroup.ChildNodes)
                                                {
                                                    if (qbOverUOM.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        coll.GroupLineOverrideUOM[outercounter] = qbOverUOM.InnerText;
                                                    }
                                                }
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    coll.GroupLineRate[outercounter] = Convert.ToDecimal(qbXmlSubNodeChildOfGroup.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    coll.GroupLineAmount[outercounter] = Convert.ToDecimal(qbXmlSubNodeChildOfGroup.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            #region For ServiceDate Field. QBXML SalesOrder Group
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.ServiceDate.ToString()))
                                            {
                                                // Nested service dates follow the same rule as
                                                // top-level lines: reformatted on success, raw text
                                                // on failure.
                                                try
                                                {
                                                    // The slash in these patterns is again the current
                                                    // culture's date separator, and the region test is
                                                    // the same exact name match.
                                                    DateTime duedate = Convert.ToDateTime(qbXmlSubNodeChildOfGroup.InnerText);
                                                    if (IsUnited == "United States")
                                                        coll.GroupLineServiceDate[outercounter] = duedate.ToString("MM/dd/yyyy");
                                                    else
                                                        coll.GroupLineServiceDate[outercounter] = duedate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    coll.GroupLineServiceDate[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                                }
                                            } 
                                            #endregion
                                            // A nested line's tax code is kept by FullName only.
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode qbXmlSalesTaxCodeRef in qbXmlSubNodeChildOfGroup.ChildNodes)
                                                {
                                                    if (qbXmlSalesTaxCodeRef.Name.Equals(QBXmlSalesOrderList.FullName.ToString()))
                                                    {
                                                        coll.GroupLineSalesTaxCodeFullName[outercounter] = qbXmlSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }                                                 
                                            // Other1 and Other2 are the last fields read for a
                                            // nested line. Inventory site, invoiced, manual-close
                                            // and class elements inside a group's lines are not
                                            // read into any array.
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Other1.ToString()))
                                            {
                                                coll.GroupLineOther1[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                            }
                                            if (qbXmlSubNodeChildOfGroup.Name.Equals(QBXmlSalesOrderList.Other2.ToString()))
                                            {
                                                coll.GroupLineOther2[outercounter] = qbXmlSubNodeChildOfGroup.InnerText;
                                            }
                                        }
                                        // Example: groups A and B come in that order, with 2 and 1
                                        // nested lines. Slots 0 and 1 get group index 0 and slot 2
                                        // gets 1, because m moves on only after all of A's
                                        // children are read.
                                        coll.GroupLineGroupIndex[outercounter] = m;
                                        // outercounter advances after each nested line, so the
                                        // nested lines of the order's groups occupy slots 0, 1, 2
                                        // and so on in document order.
                                        outercounter++;
                                    }
                                }
                                //Increment the Line Item counter
                                m++;

                            }
                        }
                        // The order is added after all of its children are read, so the collection
                        // holds only fully parsed orders.
                        this.Add(coll);
                    }
                    else 
                    {
                        // On cancel the method returns null rather than the orders gathered so
                        // far, so callers must treat null as "cancelled" and not as "no orders".
                        // Orders already added stay in this collection.
                        return null;
                    }
                }//To Clear the Xml Document From Memory
                // Clears the parsed document once all orders are processed. This is reached only
                // when the loop is not cancelled.
                qbXmlDoc.RemoveAll();
            }
            // Returns this same instance. Calling the method again appends to the orders already
            // held.
            return this;
        }

    }

    #endregion

    
}
