/*
 * Requests an invoice query response as XML text, parses it, and turns each InvoiceRet element
 * into one InvoicesList record added to this collection. Header fields are copied from child
 * elements matched by name. Dates are rewritten in a region-based order, and amounts are converted
 * with the invariant culture. Plain lines, line groups and lines nested inside groups go into
 * separate per-record arrays, indexed by three counters that restart for each invoice. The work
 * runs under the TransactionImporter form's background worker; a pending cancel ends the call with
 * null, and otherwise the method returns this collection.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Collection of invoice records loaded from the accounting system. Every load appends to this
    /// same instance, so records from earlier calls stay in it.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        //------->  ModifiedPopulateInvoicesList
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter, bool flag)
        {
            // Holds the response text. The next statement replaces the empty start value with the
            // result of ModifiedGetListFromQuickBook, which receives the fixed request name
            // InvoiceQueryRq and the caller's file name, start date, end text and entity filter
            // exactly as they were passed in.
            string strInvoicesListXML = string.Empty;

            // The raw XML response text. An empty string means there is nothing to parse.
            strInvoicesListXML = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared outside the loop but set to a new instance at the start of each invoice, so
            // no field values carry over from one invoice to the next.
            InvoicesList objInvoiceData = null;
            // The TransactionImporter form must be open while this runs, because its background
            // worker is the only source of the cancel signal checked below.
            TransactionImporter.TransactionImporter Owner = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Application.OpenForms is looked up by the form's Name, and the result is cast to
            // TransactionImporter. The worker reference is read once here, and its
            // CancellationPending flag is then polled at the top of every pass of the invoice
            // loop.
            BackgroundWorker backgroundWrkr = Owner.backgroundWorkerQBItemLoader;
            // One parser per call. It is filled only when the response is non-empty, and a load
            // that runs to the end empties it with RemoveAll.
            XmlDocument objXml = new XmlDocument();
            string currentRegion = string.Empty;
            // Taken once per call, so every date in this load uses the same order. Only the exact
            // English name "United States" selects month-first; every other value falls to
            // day-first.
            currentRegion = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // With an empty response no record is added, and the collection is returned as it was.
            if (strInvoicesListXML != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text. That exception leaves the
                // method before XmlFileData is set and before any record from this response is
                // added, although records from earlier loads stay in the collection.
                objXml.LoadXml(strInvoicesListXML);
                // Keeps the raw response text after the parsed document is cleared at the end.
                this.XmlFileData = strInvoicesListXML;
                // GetElementsByTagName matches at any depth, so every InvoiceRet element in the
                // response becomes one record, in document order.
                XmlNodeList oList = objXml.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                // Each pass either builds one complete record and adds it, or ends the whole call
                // with null when a cancel is pending. The loop only reads the tree, so the node
                // list does not change while it is being walked.
                foreach (XmlNode node in oList)
                {
                    // Cancellation is checked once per invoice, never inside one. Invoices added
                    // before the cancel remain in this collection, but the caller receives null.
                    if (backgroundWrkr.CancellationPending != true)
                    {
                        // Index of the next plain invoice line. It restarts at zero for each
                        // invoice, so the per-line arrays of every record begin at slot 0.
                        int Count = 0;
                        // Index of the next line group within this invoice. It is kept separate
                        // from Count so plain lines and groups fill their own arrays without gaps.
                        int GroupTxnLineID = 0;
                        // Index of the next line nested in a line group. It carries on across the
                        // groups of this invoice, so a later group does not overwrite an earlier
                        // one.
                        int LineCount = 0;
                        // A fresh record per invoice; fields with no matching element keep the
                        // record's defaults.
                        objInvoiceData = new InvoicesList();
                        // Each child is tested against every name with separate ifs, not else-if.
                        // Repeated single-value elements therefore overwrite, and the last one
                        // wins.
                        foreach (XmlNode oReqNode in node.ChildNodes)
                        {
                            /* Invoice ID */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // Exact-name match on a direct child of InvoiceRet. The text is
                                // stored as-is, with no trimming or length cut, unlike the line
                                // IDs further down. A TxnID inside LinkedTxn does not reach this
                                // field, because only direct children are tested here.
                                objInvoiceData.TxnID = oReqNode.InnerText;
                            }
                            /* Invoice Number */
                            if (oReqNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                // Unlike the other header fields, this test uses EndsWith. Any
                                // direct child whose element name ends with the TxnNumber text
                                // matches, as well as the exact name itself. If several children
                                // match, the last one in document order is kept.
                                objInvoiceData.TxnNumber = oReqNode.InnerText;
                            }
                            /* Customer Reference */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the reference; other
                                // children are ignored.
                                foreach (XmlNode oCustNode in oReqNode.ChildNodes)
                                {

                                    // ListID and FullName are tested with separate ifs, so both
                                    // can be set from the same CustomerRef.
                                    if (oCustNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        // The customer's ListID is stored as raw text. It is the
                                        // only ListID this method keeps; the other references keep
                                        // only their FullName.
                                        objInvoiceData.CustomerListID = oCustNode.InnerText;
                                    }
                                    if (oCustNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // A repeated FullName under CustomerRef overwrites the
                                        // earlier value, so the last one read is kept.
                                        objInvoiceData.CustomerFullName = oCustNode.InnerText;
                                    }
                                }
                            }
                            /* Class Ref */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                // Only FullName is taken from ClassRef; a ListID child is passed
                                // over.
                                foreach (XmlNode oClassNode in oReqNode.ChildNodes)
                                {

                                    if (oClassNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Stored as raw text, with no length limit.
                                        objInvoiceData.ClassFullName = oClassNode.InnerText;
                                    }
                                }
                            }
                            /* Account Reference */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                // From the accounts-receivable account reference, only the
                                // FullName text is kept.
                                foreach (XmlNode oARAccountRefNode in oReqNode.ChildNodes)
                                {

                                    if (oARAccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // If ARAccountRef has no FullName child, ARAccountFullName
                                        // keeps the record's default value.
                                        objInvoiceData.ARAccountFullName = oARAccountRefNode.InnerText;
                                    }
                                }
                            }
                            // Template reference. As with the other references, only the FullName
                            // child is kept.
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode oTempRefNode in oReqNode.ChildNodes)
                                {

                                    if (oTempRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Stored as raw text; a missing TemplateRef leaves the
                                        // default in place.
                                        objInvoiceData.TemplateFullName = oTempRefNode.InnerText;
                                    }
                                }
                            }
                            /* Transaction Date */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                // Convert.ToDateTime parses using the current culture. On success
                                // the date is rewritten in the regional order, for example
                                // 2015-03-07 becomes 03/07/2015 for "United States" and 07/03/2015
                                // otherwise. On failure the raw text is kept as-is.
                                try
                                {
                                    DateTime tempInvDt;
                                    // An empty TxnDate element makes Convert.ToDateTime throw a
                                    // FormatException, and the catch then stores the empty text.
                                    tempInvDt = Convert.ToDateTime(oReqNode.InnerText);
                                    // An exact, case-sensitive comparison against the English
                                    // region name captured once before the loop. The same captured
                                    // value drives every date field below.
                                    if (currentRegion == "United States")
                                    {
                                        // In a .NET custom format, the slash stands for the
                                        // current culture's date separator. The result is
                                        // therefore slash-separated only when the culture uses
                                        // slashes, and may show dots or dashes otherwise.
                                        objInvoiceData.TxnDate = tempInvDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output is used for every region name other
                                        // than "United States", whatever order that region
                                        // actually writes dates in.
                                        objInvoiceData.TxnDate = tempInvDt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch takes every exception. A date that fails to
                                    // parse is stored as the original element text, so its form
                                    // can differ from the reformatted dates of other invoices.
                                    objInvoiceData.TxnDate = oReqNode.InnerText;
                                }
                            }
                            // Ref Number
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                // Stored as raw text. Unlike TxnNumber, this needs an exact
                                // element-name match.
                                objInvoiceData.RefNumber = oReqNode.InnerText;
                            }
                            /* Bill Address */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                // Bill address parts go to the unprefixed address fields; ship
                                // address parts below go to the Ship-prefixed fields.
                                foreach (XmlNode oBillNode in oReqNode.ChildNodes)
                                {

                                    // Only six parts of the bill address are read: the two address
                                    // lines, city, state, postal code and country. Any other child
                                    // of BillAddress is ignored.
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        // The first bill address line, copied as text with no
                                        // trimming.
                                        objInvoiceData.Addr1 = oBillNode.InnerText;
                                    }
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        objInvoiceData.Addr2 = oBillNode.InnerText;
                                    }
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        objInvoiceData.City = oBillNode.InnerText;
                                    }
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        objInvoiceData.State = oBillNode.InnerText;
                                    }
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        // Postal code kept as text, so leading zeros and letters
                                        // are preserved.
                                        objInvoiceData.PostalCode = oBillNode.InnerText;
                                    }
                                    if (oBillNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        // Country text is stored unchanged; no code lookup is
                                        // applied.
                                        objInvoiceData.Country = oBillNode.InnerText;
                                    }
                                }
                            }
                            /* Ship Address*/
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                // Reads the same six child names as the bill address, but writes
                                // to the ship fields. This keeps the two addresses apart even
                                // though their child element names are identical.
                                foreach (XmlNode oShipNode in oReqNode.ChildNodes)
                                {

                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        // First ship address line, stored in shipAddr1 as the
                                        // field is named.
                                        objInvoiceData.shipAddr1 = oShipNode.InnerText;
                                    }
                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        objInvoiceData.ShipAddr2 = oShipNode.InnerText;
                                    }
                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        objInvoiceData.ShipCity = oShipNode.InnerText;
                                    }
                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        objInvoiceData.ShipState = oShipNode.InnerText;
                                    }
                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        objInvoiceData.ShipPostalCode = oShipNode.InnerText;
                                    }
                                    if (oShipNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        // Last of the six ship address parts; other children of
                                        // ShipAddress are not read.
                                        objInvoiceData.ShipCountry = oShipNode.InnerText;
                                    }
                                }
                            }
                            /* Status */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                // Kept as the element's raw text and not converted to a bool, so
                                // the field holds whatever string the response carries.
                                objInvoiceData.ISPending = oReqNode.InnerText;
                            }
                            /* Is Finance*/
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                // Also kept as text, with no conversion, so it cannot throw.
                                objInvoiceData.IsFinanceCharge = oReqNode.InnerText;
                            }
                            /* PONumber */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                // Purchase order number, copied as text.
                                objInvoiceData.PONumber = oReqNode.InnerText;
                            }
                            /* Terms */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                // From TermsRef, only the FullName child is stored.
                                foreach (XmlNode otermsNode in oReqNode.ChildNodes)
                                {

                                    if (otermsNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Overwritten if a later FullName appears under the same
                                        // TermsRef.
                                        objInvoiceData.TermsFullName = otermsNode.InnerText;
                                    }
                                }
                            }
                            /* Due Date */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                // Same date rule as TxnDate: regional order if it parses, raw text
                                // if not.
                                try
                                {
                                    DateTime tempDueDt;
                                    // DueDate follows the same parse-then-reformat path as
                                    // TxnDate. A DueDate and a TxnDate on the same invoice
                                    // therefore always come out in the same order, as long as both
                                    // parse.
                                    tempDueDt = Convert.ToDateTime(oReqNode.InnerText);
                                    if (currentRegion == "United States")
                                    {
                                        objInvoiceData.DueDate = tempDueDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objInvoiceData.DueDate = tempDueDt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // A DueDate that fails to parse keeps its raw text, as TxnDate
                                    // does.
                                    objInvoiceData.DueDate = oReqNode.InnerText;
                                }

                            }
                            /* Sales Rep*/
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode osalesRep in oReqNode.ChildNodes)
                                {
                                    if (osalesRep.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // The sales rep's FullName is stored as text; other
                                        // children of SalesRepRef are skipped.
                                        objInvoiceData.SalesRepFullName = osalesRep.InnerText;
                                    }
                                }
                            }
                            /* Fob*/
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                // Copied as raw text.
                                objInvoiceData.FOB = oReqNode.InnerText;
                            }
                            /* Ship Date */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                // Same date rule as TxnDate.
                                try
                                {
                                    DateTime tempShipDt;
                                    // Same region-based rewrite. For example, a parsed 2015-12-01
                                    // becomes 12/01/2015 for "United States" and 01/12/2015
                                    // otherwise.
                                    tempShipDt = Convert.ToDateTime(oReqNode.InnerText);
                                    if (currentRegion == "United States")
                                    {
                                        objInvoiceData.ShipDate = tempShipDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objInvoiceData.ShipDate = tempShipDt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The raw text is kept when the ship date does not parse.
                                    objInvoiceData.ShipDate = oReqNode.InnerText;
                                }
                            }
                            /* ShipMethodRef  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode oShipRef in oReqNode.ChildNodes)
                                {

                                    if (oShipRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Only the FullName of the shipping method is kept.
                                        objInvoiceData.ShipMethodFullName = oShipRef.InnerText;
                                    }
                                }
                            }
                            /* Memo */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                // The memo is stored whole, with no length cut.
                                objInvoiceData.Memo = oReqNode.InnerText;
                            }
                            /* ItemSalesTaxRef  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode oItemSalesTaxRef in oReqNode.ChildNodes)
                                {

                                    if (oItemSalesTaxRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Only the FullName of the sales tax item is stored.
                                        objInvoiceData.ItemSalesTaxFullName = oItemSalesTaxRef.InnerText;
                                    }
                                }
                            }
                            /* SalesTaxPercentage  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                // Kept as text, unlike the amounts that follow, so no conversion
                                // can fail here.
                                objInvoiceData.SalesTaxPercentage = oReqNode.InnerText;
                            }
                            /* Applied Amount  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // No try block here or on the other header amounts, so text that
                                // does not convert to a decimal throws out of the whole load. Any
                                // invoices added earlier stay in the collection.
                                objInvoiceData.AppliedAmount = Convert.ToDecimal(oReqNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            /* Balance Remaining  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // Example: "125.40" becomes 125.40 on any machine, because the
                                // invariant culture always reads the dot as the decimal point.
                                // "1,250.00" is accepted as well, since the default number style
                                // allows a thousands separator. An empty element throws and ends
                                // the load.
                                objInvoiceData.BalanceRemaining = Convert.ToDecimal(oReqNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            /* Currency Ref  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode oCurrencyRef in oReqNode.ChildNodes)
                                {

                                    if (oCurrencyRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Only the currency's FullName is stored.
                                        objInvoiceData.CurrencyFullName = oCurrencyRef.InnerText;
                                    }
                                }
                            }
                            /* ExchangeRate */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // Converted with the invariant culture, the same as the other
                                // amounts.
                                objInvoiceData.ExchangeRate = Convert.ToDecimal(oReqNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            /* BalanceRemainingInHomeCurrency */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                // Same invariant-culture conversion as the other header amounts. A
                                // value that does not convert throws out of the method.
                                objInvoiceData.BalanceRemainingInHomeCurrency = Convert.ToDecimal(oReqNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            /* IsPaid */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                // Kept as raw text, like the other flag fields.
                                objInvoiceData.IsPaid = oReqNode.InnerText;
                            }
                            /* CustomerMsgRef */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode oMsgRef in oReqNode.ChildNodes)
                                {

                                    if (oMsgRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Only the FullName of the customer message reference is
                                        // stored.
                                        objInvoiceData.CustomerMsgFullName = oMsgRef.InnerText;
                                    }
                                }
                            }
                            /* IsToBePrinted */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                // Raw text, not converted to a bool.
                                objInvoiceData.IsToBePrinted = oReqNode.InnerText;
                            }
                            /* IsToBeEmailed */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                // Raw text, not converted to a bool.
                                objInvoiceData.IsToBeEmailed = oReqNode.InnerText;
                            }
                            /* IsTaxIncluded */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                // Raw text, not converted to a bool.
                                objInvoiceData.IsTaxIncluded = oReqNode.InnerText;
                            }
                            /* CustomerSalesTaxCodeRef */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode oCustSalesTaxCodeRef in oReqNode.ChildNodes)
                                {
                                    if (oCustSalesTaxCodeRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        // Only the FullName of the customer's sales tax code is
                                        // stored.
                                        objInvoiceData.CustomerSalesTaxCodeFullName = oCustSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            /* SuggestedDiscountAmount */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                // Converted with the invariant culture. For example, "15.00"
                                // becomes 15.00, and text that does not convert throws out of the
                                // load.
                                objInvoiceData.SuggestedDiscountAmount = Convert.ToDecimal(oReqNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            /* SuggestedDiscountDate  */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                // Same date rule as TxnDate.
                                try
                                {
                                    DateTime tempSuggDiscDt;
                                    // The suggested discount date follows the same rule as
                                    // TxnDate.
                                    tempSuggDiscDt = Convert.ToDateTime(oReqNode.InnerText);
                                    if (currentRegion == "United States")
                                    {
                                        objInvoiceData.SuggestedDiscountDate = tempSuggDiscDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objInvoiceData.SuggestedDiscountDate = tempSuggDiscDt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Raw text is kept when the date does not parse.
                                    objInvoiceData.SuggestedDiscountDate = oReqNode.InnerText;
                                }
                            }

                            /* Other */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                // Copied as raw text.
                                objInvoiceData.Other = oReqNode.InnerText;
                            }
                            /* Linked Txn */
                            if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Only the direct children of each LinkedTxn are scanned, and only
                                // their TxnID is kept; other details of the linked transaction are
                                // not read.
                                foreach (XmlNode oLineRefNode in oReqNode.ChildNodes)
                                {

                                    // Only the TxnID of each LinkedTxn is read. With several
                                    // linked transactions, the last one read wins.
                                    if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        objInvoiceData.LinkTxnID = oLineRefNode.InnerText;
                                    }
                                }
                            }
                            /* Invoice Line*/
                            {
                                // A plain invoice line fills slot Count of each per-line array.
                                // The arrays on InvoicesList must have room for every line of the
                                // invoice.
                                if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    // Each child of this line is checked against every line field
                                    // name, and matching text goes into slot Count of the matching
                                    // array.
                                    foreach (XmlNode oLineRefNode in oReqNode.ChildNodes)
                                    {

                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            // Values longer than 36 characters are cut to their
                                            // first 36 and then trimmed. For example, 40
                                            // characters become 36, and fewer if the 36th is
                                            // whitespace. Shorter values are stored untouched,
                                            // without Trim.
                                            if (oLineRefNode.InnerText.Length > 36)
                                                objInvoiceData.TxnLineID[Count] = oLineRefNode.InnerText.Remove(36, oLineRefNode.InnerText.Length - 36).Trim();
                                            else
                                                objInvoiceData.TxnLineID[Count] = oLineRefNode.InnerText;
                                        }

                                        // Only the FullName under ItemRef is read, and it is
                                        // written to ItemFullName at the current slot.
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode oLineItemRef in oLineRefNode.ChildNodes)
                                            {
                                                if (oLineItemRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Item names are cut to 159 characters and then
                                                    // trimmed, following the same rule as the line ID.
                                                    if (oLineItemRef.InnerText.Length > 159)
                                                        objInvoiceData.ItemFullName[Count] = oLineItemRef.InnerText.Remove(159, oLineItemRef.InnerText.Length - 159).Trim();
                                                    else
                                                        objInvoiceData.ItemFullName[Count] = oLineItemRef.InnerText;

                                                }
                                            }
                                        }
                                        /* Desc */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                        {
                                            // The plain line's description is stored whole, with
                                            // no length cut, unlike the line ID and the item name.
                                            objInvoiceData.Desc[Count] = oLineRefNode.InnerText;
                                        }
                                        /* Quantity */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                        {
                                            // A quantity that does not convert is dropped
                                            // silently, so the slot keeps whatever it already
                                            // held.
                                            try
                                            {
                                                // Uses the invariant culture, so "2.5" is read as
                                                // two and a half on every machine.
                                                objInvoiceData.Quantity[Count] = Convert.ToDecimal(oLineRefNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        /*UnitOfMeasure*/
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            // UnitOfMeasure text goes into the UOM array at the
                                            // current slot.
                                            objInvoiceData.UOM[Count] = oLineRefNode.InnerText;
                                        }
                                        /* Override UOM SetRef */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (XmlNode oLineOverrideUOM in oLineRefNode.ChildNodes)
                                            {

                                                if (oLineOverrideUOM.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Only the FullName of the override unit set is
                                                    // stored.
                                                    objInvoiceData.OverrideUOMFullName[Count] = oLineOverrideUOM.InnerText;
                                                }
                                            }
                                        }
                                        /* Rate */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                        {
                                            // Same silent skip as Quantity.
                                            try
                                            {
                                                // Invariant-culture conversion. For example, "19.99"
                                                // becomes 19.99.
                                                objInvoiceData.Rate[Count] = Convert.ToDecimal(oLineRefNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        /* Amount */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                        {
                                            // Same silent skip as Quantity.
                                            try
                                            {
                                                // Amount is stored as given and not recomputed from
                                                // Quantity and Rate. For example, quantity 3 at rate
                                                // 2.50 with an Amount of 7.00 stores 7.00.
                                                objInvoiceData.Amount[Count] = Convert.ToDecimal(oLineRefNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        /* Inventory SiteRef */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                        {
                                            foreach (XmlNode oLineInventoryUOM in oLineRefNode.ChildNodes)
                                            {

                                                if (oLineInventoryUOM.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Only the FullName of the inventory site is stored.
                                                    objInvoiceData.InventorySiteRefFullName[Count] = oLineInventoryUOM.InnerText;
                                                }
                                            }
                                        }
                                        /* Service Date */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            // Same date rule as TxnDate, stored per line.
                                            try
                                            {
                                                DateTime tempServiceDt;
                                                // Service dates on plain lines are parsed and
                                                // reformatted with the same captured region name as
                                                // the header dates.
                                                tempServiceDt = Convert.ToDateTime(oLineRefNode.InnerText);
                                                if (currentRegion == "United States")
                                                {
                                                    objInvoiceData.ServiceDate[Count] = tempServiceDt.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    objInvoiceData.ServiceDate[Count] = tempServiceDt.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                // A service date that fails to parse keeps its raw
                                                // text in the slot for this line.
                                                objInvoiceData.ServiceDate[Count] = oLineRefNode.InnerText;
                                            }
                                        }
                                        /* Sales Tax Code*/
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode oLineSalesRef in oLineRefNode.ChildNodes)
                                            {
                                                if (oLineSalesRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Only the FullName of the line's sales tax code is
                                                    // stored.
                                                    objInvoiceData.SalesTaxCodeFullName[Count] = oLineSalesRef.InnerText;
                                                }
                                            }
                                        }
                                        /* Other1 */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                        {
                                            // Raw text into slot Count.
                                            objInvoiceData.Other1[Count] = oLineRefNode.InnerText;
                                        }
                                        /* Other2 */
                                        if (oLineRefNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                        {
                                            // Raw text into slot Count. This is the last
                                            // plain-line field read before Count advances.
                                            objInvoiceData.Other2[Count] = oLineRefNode.InnerText;
                                        }
                                    }
                                    // Advances once per InvoiceLineRet, even when that line had
                                    // none of the expected children, so slot positions match line
                                    // order.
                                    Count++;
                                }

                                /*Invoice Group line*/
                                {
                                    // A line group fills slot GroupTxnLineID of the group arrays.
                                    // The lines inside the group use their own counter.
                                    if (oReqNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                                    {
                                        // The group's own fields use slot GroupTxnLineID, while
                                        // each nested InvoiceLineRet child writes to slot
                                        // LineCount. Plain-line slots are not touched by anything
                                        // inside a group.
                                        foreach (XmlNode oLineGroupRefNode in oReqNode.ChildNodes)
                                        {
                                            /* TxnLineID*/
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut and trim as the plain line
                                                // ID.
                                                if (oLineGroupRefNode.InnerText.Length > 36)
                                                    objInvoiceData.GroupTxnLineID[GroupTxnLineID] = oLineGroupRefNode.InnerText.Remove(36, oLineGroupRefNode.InnerText.Length - 36).Trim();
                                                else
                                                    objInvoiceData.GroupTxnLineID[GroupTxnLineID] = oLineGroupRefNode.InnerText;

                                            }
                                            /* ItemGroup Ref*/
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                            {
                                                foreach (XmlNode oLineItemGroup in oLineGroupRefNode.ChildNodes)
                                                {
                                                    if (oLineItemGroup.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Only the FullName of the group item is stored, and
                                                        // it has no length cut.
                                                        objInvoiceData.ItemGroupFullName[GroupTxnLineID] = oLineItemGroup.InnerText;
                                                    }
                                                }
                                            }
                                            /* Desc */
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                // This Desc is the group's own description. A nested
                                                // line's Desc is read only inside the loop below, so
                                                // the two never overwrite each other.
                                                objInvoiceData.GroupDesc[GroupTxnLineID] = oLineGroupRefNode.InnerText;

                                            }
                                            /* Quantity */
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                // Same silent skip on a bad quantity.
                                                try
                                                {
                                                    // Invariant-culture conversion of the group's
                                                    // quantity.
                                                    objInvoiceData.GroupQuantity[GroupTxnLineID] = Convert.ToDecimal(oLineGroupRefNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            /* UnitOfMeasure*/
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                // The group's unit of measure, stored as text.
                                                objInvoiceData.GroupUOM[GroupTxnLineID] = oLineGroupRefNode.InnerText;

                                            }
                                            /* IsPrintItemsInGroup*/
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                            {
                                                // Kept as raw text, not converted to a bool.
                                                objInvoiceData.IsPrintItemsInGroup[GroupTxnLineID] = oLineGroupRefNode.InnerText;

                                            }
                                            /* Invoice Line */
                                            if (oLineGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                            {
                                                // A line nested in the group. Its fields go to the
                                                // GroupLine arrays at slot LineCount, and they are
                                                // never written to the plain-line arrays.
                                                foreach (XmlNode oGroupLineRef in oLineGroupRefNode.ChildNodes)
                                                {
                                                    /* TxnLineID*/
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                                    {
                                                        // Same 36-character cut and trim.
                                                        if (oGroupLineRef.InnerText.Length > 36)
                                                            objInvoiceData.GroupLineTxnLineID[LineCount] = oGroupLineRef.InnerText.Remove(36, oGroupLineRef.InnerText.Length - 36).Trim();
                                                        else
                                                            objInvoiceData.GroupLineTxnLineID[LineCount] = oGroupLineRef.InnerText;

                                                    }
                                                    /* Item Ref*/
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                                    {
                                                        foreach (XmlNode oLineItemGroup in oGroupLineRef.ChildNodes)
                                                        {
                                                            if (oLineItemGroup.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                            {
                                                                // Unlike the plain line's item name, no
                                                                // 159-character cut is applied here.
                                                                objInvoiceData.GroupLineItemFullName[LineCount] = oLineItemGroup.InnerText;
                                                            }
                                                        }
                                                    }
                                                    /* Desc */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                                    {
                                                        // The nested line's description is stored whole.
                                                        objInvoiceData.GroupLineDesc[LineCount] = oGroupLineRef.InnerText;

                                                    }
                                                    /* Quantity */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                                    {
                                                        // Same silent skip on a bad quantity.
                                                        try
                                                        {
                                                            // Invariant-culture conversion. A bad value leaves
                                                            // the slot unchanged.
                                                            objInvoiceData.GroupLineQuantity[LineCount] = Convert.ToDecimal(oGroupLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                                    {
                                                        // The nested line's unit of measure, stored as text.
                                                        objInvoiceData.GroupLineUOM[LineCount] = oGroupLineRef.InnerText;

                                                    }
                                                    /* Override UOM SetRef */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                                    {
                                                        foreach (XmlNode oLineOverrideUOM in oGroupLineRef.ChildNodes)
                                                        {

                                                            if (oLineOverrideUOM.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                            {
                                                                // Only the FullName of the nested line's override
                                                                // unit set is stored.
                                                                objInvoiceData.GroupLineOverrideUOM[LineCount] = oLineOverrideUOM.InnerText;
                                                            }
                                                        }
                                                    }
                                                    /* Rate */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                                    {
                                                        // Same silent skip on a bad rate.
                                                        try
                                                        {
                                                            // Invariant-culture conversion of the nested line's
                                                            // rate.
                                                            objInvoiceData.GroupLineRate[LineCount] = Convert.ToDecimal(oGroupLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    /* Amount */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                                    {
                                                        // Same silent skip on a bad amount.
                                                        try
                                                        {
                                                            // Stored as given, not derived from quantity and
                                                            // rate.
                                                            objInvoiceData.GroupLineAmount[LineCount] = Convert.ToDecimal(oGroupLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    /* Service Date */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                                    {
                                                        // Same date rule as TxnDate, stored per group line.
                                                        try
                                                        {
                                                            DateTime tempGrpServDt;
                                                            // The same captured region name decides the order
                                                            // for service dates on nested lines.
                                                            tempGrpServDt = Convert.ToDateTime(oGroupLineRef.InnerText);
                                                            if (currentRegion == "United States")
                                                            {
                                                                objInvoiceData.GroupLineServiceDate[LineCount] = tempGrpServDt.ToString("MM/dd/yyyy");
                                                            }
                                                            else
                                                            {
                                                                objInvoiceData.GroupLineServiceDate[LineCount] = tempGrpServDt.ToString("dd/MM/yyyy");
                                                            }
                                                        }
                                                        catch
                                                        {
                                                            // Raw text is kept when the nested service date does
                                                            // not parse.
                                                            objInvoiceData.GroupLineServiceDate[LineCount] = oGroupLineRef.InnerText;
                                                        }
                                                    }
                                                    /* Sales Tax Code Ref*/
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                                    {
                                                        foreach (XmlNode oLineSalesRef in oGroupLineRef.ChildNodes)
                                                        {
                                                            if (oLineSalesRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                            {
                                                                // Only the FullName of the nested line's sales tax
                                                                // code is stored.
                                                                objInvoiceData.GroupLineSalesTaxCodeFullName[LineCount] = oLineSalesRef.InnerText;
                                                            }
                                                        }
                                                    }
                                                    /* Other1 */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                                    {
                                                        // Raw text into slot LineCount.
                                                        objInvoiceData.GroupLineOther1[LineCount] = oGroupLineRef.InnerText;
                                                    }
                                                    /* Other2 */
                                                    if (oGroupLineRef.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                                    {
                                                        // Raw text into slot LineCount.
                                                        objInvoiceData.GroupLineOther2[LineCount] = oGroupLineRef.InnerText;
                                                    }
                                                }
                                                // Links each nested line back to its group's slot.
                                                // For example, if group 0 holds two lines and group
                                                // 1 holds one, LineCount slots 0 and 1 record group
                                                // 0 and slot 2 records group 1. This works because
                                                // LineCount carries on across groups while
                                                // GroupTxnLineID advances only after a group is
                                                // finished.
                                                objInvoiceData.GroupLineGroupIndex[LineCount] = GroupTxnLineID;
                                                // Advances once per line inside the group, whether
                                                // or not its children matched.
                                                LineCount++;
                                            }

                                        }
                                        // Advances once per InvoiceLineGroupRet, after all its
                                        // children are read.
                                        GroupTxnLineID++;
                                    }
                                }

                            }
                        }
                        // The record is added only after all of its children are processed, so a
                        // cancel never leaves a half-filled record in the collection.
                        this.Add(objInvoiceData);
                    }
                    else
                    {
                        // Returns at the first invoice reached after the cancel request, and the
                        // remaining invoices are not read. RemoveAll below is not reached on this
                        // path, so the parsed tree is not explicitly emptied.
                        return null;
                    }
                }
                // Frees the parsed tree; XmlFileData still holds the text.
                objXml.RemoveAll();
            }
            // Returns this collection, including records from any earlier loads.
            return this;
        }
    }
}
