/*
 * Sends a CreditMemoQueryRq for a date range and entity filter, then turns the XML reply into
 * CreditMemoList records appended to this collection. The raw reply is kept in XmlFileData. Each
 * CreditMemoRet element is then walked child by child. Header values fill single properties,
 * top-level lines fill parallel arrays by line order, and lines inside groups fill a second set of
 * arrays that point back to their group by index. Dates are reformatted according to the machine's
 * region, and numbers are parsed with the invariant culture. Before each memo the importer form's
 * background worker is polled, and a pending cancellation stops the walk with a null result.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Collection of credit memos built from the accounting software's query response, one
    /// CreditMemoList per CreditMemoRet element, in document order.
    /// </summary>
    public partial class QBCreditMemoListCollection : System.Collections.ObjectModel.Collection<CreditMemoList>
    {
        // this field holds the xml data returned from QB
        /// <summary>
        /// Runs CreditMemoQueryRq for the date range and entity filter and appends one record per
        /// returned memo to this collection. It returns this collection, or null if the background
        /// worker asks to cancel partway. The collection is never cleared here, so calling it again
        /// on the same instance adds to the earlier records.
        /// </summary>
        public Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            //Store the response of QueryRq to ResponseXml
            string ResponseXml = string.Empty;
            // An empty response skips parsing, and the method returns this collection unchanged.
            ResponseXml = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared once outside the loop, but each memo is given a new CreditMemoList below,
            // so no two entries of the collection share a record object.
            CreditMemoList qbCMLObj;
            // The cancel flag comes from the importer form's loader worker, so the form must be
            // open under the name "TransactionImporter" when this runs.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The form lookup runs after the query has already been sent, so a pending
            // cancellation cannot stop the request itself and only takes effect inside the memo
            // loop. If no form of that name is open, the cast gives null and reading the worker
            // field throws before any parsing.
            BackgroundWorker bwObj = objTransactionImporter.backgroundWorkerQBItemLoader;
            //Parse the response xml
            XmlDocument outputXMLDoc = new XmlDocument();
            // This starts empty but is overwritten on the next step before any use. It holds the
            // region's English name rather than a format pattern.
            string ShortDateformat = string.Empty;
            // The region's English name picks the output date order for every date field below.
            // Only the exact text "United States" gives month-first; any other value gives
            // day-first.
            ShortDateformat = RegionInfo.CurrentRegion.EnglishName;
            // Only an exactly empty string skips parsing. On that path XmlFileData keeps whatever
            // it held before, and the method returns this collection unchanged.
            if (ResponseXml != string.Empty)
            {
                // LoadXml throws on malformed text and nothing here catches it. The exception then
                // leaves the method before XmlFileData is updated and before any memo is added.
                outputXMLDoc.LoadXml(ResponseXml);

                // The raw response is kept in the field before parsing continues.
                XmlFileData = ResponseXml;
                //Get the list of Credit Memo nodes using TagName
                XmlNodeList qbCreditMemoListNodeList = outputXMLDoc.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());

                // GetElementsByTagName matches CreditMemoRet elements at any depth, in document
                // order, so records are added in the order the reply lists them. Because
                // cancellation is only checked inside this loop, a reply with no memos returns
                // this collection even when cancellation is already pending.
                foreach (XmlNode qbCreditMemoNode in qbCreditMemoListNodeList)
                {
                    // Cancellation is checked once per memo, before it is parsed. Memos already
                    // added stay in the collection even though the caller gets null.
                    if (!bwObj.CancellationPending)
                    {
                        // Each counter is the next free slot in its set of per-line arrays. They
                        // restart at zero for every memo, so line data never crosses memos.
                        int itemLinkCount = 0;
                        // Indexes the group-level arrays GroupTxnLineID and GroupItemRefFullName.
                        // It is also stamped onto each nested line as that line's group number.
                        int itemGroupLinkCount = 0;
                        // Indexes the GroupLine arrays. It counts nested lines across all groups,
                        // so two groups of 3 and 2 lines leave it at 5 when the memo ends.
                        int grouplineCount = 0;
                        // The XPath counts every CreditMemoLineRet sitting directly under any
                        // CreditMemoLineGroupRet of this memo. The larger of that count and the
                        // direct child count is used, because nested lines can outnumber the
                        // memo's own children. For example, 15 direct children and two groups of
                        // 10 lines each give Math.Max(15, 20) = 20 slots.
                        int groupLineSize = Math.Max(qbCreditMemoNode.ChildNodes.Count, qbCreditMemoNode.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // Because the record is new, a header field missing from this memo keeps
                        // the value a new CreditMemoList holds. It never carries over from the
                        // previous memo.
                        qbCMLObj = new CreditMemoList();
                        // Line arrays are sized by the memo's direct child count. Each
                        // CreditMemoLineRet or CreditMemoLineGroupRet is one direct child, so that
                        // count always leaves room for every line; unused slots stay null. For
                        // example, 20 header children plus 3 lines give 23 slots, of which 3 are
                        // filled. The GroupLine arrays get groupLineSize slots, enough for every
                        // line nested in the memo's groups.
                        qbCMLObj.Amount = new decimal?[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.Desc = new string[qbCreditMemoNode.ChildNodes.Count];
                        // GroupItemRefFullName and GroupTxnLineID are indexed by group. Each group
                        // is one direct child of the memo, so the direct child count also leaves
                        // room for every group.
                        qbCMLObj.GroupItemRefFullName = new string[qbCreditMemoNode.ChildNodes.Count];
                        // Every GroupLine array is indexed by grouplineCount, so slot k across all
                        // of them describes the same nested line.
                        qbCMLObj.GroupLineRate = new decimal?[groupLineSize];
                        qbCMLObj.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        qbCMLObj.GroupLineServiceDate = new string[groupLineSize];
                        qbCMLObj.GroupLineAmount = new decimal?[groupLineSize];
                        qbCMLObj.GroupLineDesc = new string[groupLineSize];
                        qbCMLObj.GroupLineItemRefFullName = new string[groupLineSize];
                        qbCMLObj.GroupLineQuantity = new decimal?[groupLineSize];
                        qbCMLObj.GroupLineTxnLineID = new string[groupLineSize];
                        qbCMLObj.GroupLineUOM = new string[groupLineSize];
                        // For each nested line this holds the slot of its group in GroupTxnLineID
                        // and GroupItemRefFullName, which lets a reader rejoin lines to their
                        // groups.
                        qbCMLObj.GroupLineGroupIndex = new int?[groupLineSize];
                        qbCMLObj.GroupTxnLineID = new string[qbCreditMemoNode.ChildNodes.Count];

                        // These top-level line arrays share itemLinkCount as their index with
                        // Amount and Desc above.
                        qbCMLObj.ItemRefFullName = new string[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.Rate = new decimal?[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.InventorySiteRefFullName = new string[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.SalesTaxCodeRefFullName = new string[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.ServiceDate = new string[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.TxnLineID = new string[qbCreditMemoNode.ChildNodes.Count];

                        // Quantity and UOM complete the per-line set. A line lacking one of these
                        // elements leaves its slot null.
                        qbCMLObj.Quantity = new decimal?[qbCreditMemoNode.ChildNodes.Count];
                        qbCMLObj.UOM = new string[qbCreditMemoNode.ChildNodes.Count];
                        // Child elements are matched by name only, in any order. If a name
                        // repeats, the last one seen wins for header fields.
                        foreach (XmlNode qbCreditMemoChildNode in qbCreditMemoNode.ChildNodes)
                        {
                            // Each child is tested against every field name in separate if
                            // statements, not else-if. string.Equals here is an ordinal,
                            // case-sensitive comparison with the text of the QBCreditMemoList
                            // member, so a name that differs only in case is ignored.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants. For a plain value
                                // element that is just its value.
                                qbCMLObj.TxnID = qbCreditMemoChildNode.InnerText;
                            }
                            // Only the FullName child of the reference is read. Any other children
                            // of CustomerRef are skipped.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode qbCustomerRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbCustomerRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.CustomerRefFullName = qbCustomerRefNode.InnerText;
                                    }
                                }
                            }

                            // ClassRef follows the same pattern: only FullName is kept, and if
                            // FullName appears twice the later one wins.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode qbClassRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbClassRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.ClassRefFullName = qbClassRefNode.InnerText;
                                    }
                                }
                            }
                            // ARAccountRef is read the same way, keeping only its FullName.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode qbARAccountRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbARAccountRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.ARAccountRefFullName = qbARAccountRefNode.InnerText;
                                    }
                                }
                            }
                            // TemplateRef also keeps only its FullName.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode qbTemplateRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbTemplateRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.TemplateRefFullName = qbTemplateRefNode.InnerText;
                                    }
                                }
                            }
                            // Dates are reformatted for display. For example, 2014-03-05 becomes
                            // 03/05/2014 month-first or 05/03/2014 day-first.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {
                                // The try covers both parsing and formatting, so any failure in
                                // either step falls through to the catch that stores the raw text.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture.
                                    DateTime dtObj = Convert.ToDateTime(qbCreditMemoChildNode.InnerText);
                                    // This is an exact, case-sensitive match against the region's
                                    // English name. The same test is repeated for every date field
                                    // in the memo.
                                    if (ShortDateformat == "United States")
                                    {
                                        // In a custom format string, '/' is replaced by the
                                        // current culture's date separator. A culture that uses
                                        // '.' would therefore print 03.05.2014 instead of
                                        // 03/05/2014. Any time of day in the value is dropped.
                                        qbCMLObj.TxnDate = dtObj.ToString("MM/dd/yyyy");

                                    }
                                    else
                                    {
                                        // Day-first output is used for every region whose English
                                        // name is not exactly that text.
                                        qbCMLObj.TxnDate = dtObj.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If the text does not parse as a date, it is stored unchanged
                                    // rather than dropped, so this field can hold either format.
                                    qbCMLObj.TxnDate = qbCreditMemoChildNode.InnerText;
                                }
                            }
                            // RefNumber is copied as text with no trimming or length cut, unlike
                            // line IDs.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                            {
                                qbCMLObj.RefNumber = qbCreditMemoChildNode.InnerText;
                            }
                            // Of the billing address children only Addr1, Addr2, City, State,
                            // PostalCode and Country are read. Any other address elements are
                            // skipped.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode qbBillAddressNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        qbCMLObj.Addr1 = qbBillAddressNode.InnerText;
                                    }
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        qbCMLObj.Addr2 = qbBillAddressNode.InnerText;
                                    }
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        qbCMLObj.City = qbBillAddressNode.InnerText;
                                    }
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        qbCMLObj.State = qbBillAddressNode.InnerText;
                                    }
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        qbCMLObj.PostalCode = qbBillAddressNode.InnerText;
                                    }
                                    if (qbBillAddressNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        qbCMLObj.Country = qbBillAddressNode.InnerText;
                                    }
                                }
                            }
                            // The same child names as the billing address are matched here, but
                            // the values go to the Ship-prefixed fields, so the two addresses
                            // never overwrite each other.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode qbShipAddressNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        qbCMLObj.ShipAddr1 = qbShipAddressNode.InnerText;
                                    }
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        qbCMLObj.ShipAddr2 = qbShipAddressNode.InnerText;
                                    }
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        qbCMLObj.ShipCity = qbShipAddressNode.InnerText;
                                    }
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        qbCMLObj.ShipState = qbShipAddressNode.InnerText;
                                    }
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        qbCMLObj.ShipPostalCode = qbShipAddressNode.InnerText;
                                    }
                                    if (qbShipAddressNode.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        qbCMLObj.ShipCountry = qbShipAddressNode.InnerText;
                                    }
                                }
                            }
                            // Flags such as IsPending are kept as the raw text from the reply and
                            // are not converted to bool.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                qbCMLObj.IsPending = qbCreditMemoChildNode.InnerText;
                            }
                            // PONumber is stored as received, like RefNumber.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                qbCMLObj.PONumber = qbCreditMemoChildNode.InnerText;
                            }
                            // TermsRef keeps only its FullName, like the other references.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode qbTermRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbTermRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.TermsRefFullName = qbTermRefNode.InnerText;
                                    }
                                }
                            }
                            // DueDate uses the same parse, region test and raw-text fallback as
                            // TxnDate.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtObj = Convert.ToDateTime(qbCreditMemoChildNode.InnerText);
                                    if (ShortDateformat == "United States")
                                    {
                                        qbCMLObj.DueDate = dtObj.ToString("MM/dd/yyyy");

                                    }
                                    else
                                    {
                                        qbCMLObj.DueDate = dtObj.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    qbCMLObj.DueDate = qbCreditMemoChildNode.InnerText;
                                }
                            }
                            // Here FullName is matched through QBSalesReceiptList instead of
                            // QBCreditMemoList. The match depends only on the text that member's
                            // ToString gives.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode qbSalesRepRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbSalesRepRefNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        qbCMLObj.SalesRepRefFullName = qbSalesRepRefNode.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as text.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                qbCMLObj.FOB = qbCreditMemoChildNode.InnerText;
                            }
                            // ShipDate follows the same rules as TxnDate.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtObj = Convert.ToDateTime(qbCreditMemoChildNode.InnerText);
                                    if (ShortDateformat == "United States")
                                    {
                                        qbCMLObj.ShipDate = dtObj.ToString("MM/dd/yyyy");

                                    }
                                    else
                                    {
                                        qbCMLObj.ShipDate = dtObj.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    qbCMLObj.ShipDate = qbCreditMemoChildNode.InnerText;
                                }
                            }
                            // ShipMethodRef keeps only its FullName.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode qbShipMethodRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbShipMethodRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.ShipMethodRefFullName = qbShipMethodRefNode.InnerText;
                                    }
                                }
                            }
                            // ItemSalesTaxRef keeps only its FullName. SalesTaxPercentage below is
                            // a separate child read on its own.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode qbItemSalesTaxRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbItemSalesTaxRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.ItemSalesTaxRefFullName = qbItemSalesTaxRefNode.InnerText;
                                    }
                                }
                            }
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                // Kept as text, unlike the totals, so the value is passed on
                                // exactly as received.
                                qbCMLObj.SalesTaxPercentage = qbCreditMemoChildNode.InnerText; //Sales tax percentage is Float;Hence modified
                            }
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // No try block here, unlike the line amounts. A value that is not
                                // a decimal raises an exception out of the whole method, and no
                                // further memos are read.
                                qbCMLObj.TotalAmount = Convert.ToDecimal(qbCreditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CreditRemaining is parsed like TotalAmount, with the invariant
                            // culture. For example, "1,234.50" reads as 1234.50 whatever the
                            // machine's region.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                qbCMLObj.CreditRemaining = Convert.ToDecimal(qbCreditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CurrencyRef keeps only its FullName.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode qbCurrencyRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbCurrencyRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.CurrencyRefFullName = qbCurrencyRefNode.InnerText;
                                    }
                                }
                            }
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // Same as the totals: a bad value raises an exception out of the
                                // method instead of leaving the field empty.
                                qbCMLObj.ExchangeRate = Convert.ToDecimal(qbCreditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // This is also parsed without a try block, so a non-numeric value ends
                            // the whole call with an exception.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                qbCMLObj.CreditRemainingInHomeCurrency = Convert.ToDecimal(qbCreditMemoChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Memo is stored as text with no length cut.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.Memo.ToString()))
                            {
                                qbCMLObj.Memo = qbCreditMemoChildNode.InnerText;
                            }
                            // CustomerMsgRef keeps only its FullName.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode qbCustomerMsgRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbCustomerMsgRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.CustomerMsgRefFullName = qbCustomerMsgRefNode.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are kept as text,
                            // like IsPending.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                qbCMLObj.IsToBePrinted = qbCreditMemoChildNode.InnerText;
                            }
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                qbCMLObj.IsToBeEmailed = qbCreditMemoChildNode.InnerText;
                            }
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                qbCMLObj.IsTaxIncluded = qbCreditMemoChildNode.InnerText;
                            }
                            // This header-level tax code is stored apart from the per-line
                            // SalesTaxCodeRef values read further down.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode qbCustomerSalesTaxCodeRefNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbCustomerSalesTaxCodeRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        qbCMLObj.CustomerSalesTaxCodeRefFullName = qbCustomerSalesTaxCodeRefNode.InnerText;
                                    }
                                }
                            }
                            // Only the TxnID child of each LinkedTxn is read. The other children
                            // of a link are skipped.
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode qbLinkedTxnNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    if (qbLinkedTxnNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        // Only the last LinkedTxn's TxnID survives when a memo
                                        // links to several transactions.
                                        qbCMLObj.LinkedTxnID = qbLinkedTxnNode.InnerText;
                                    }
                                }
                            }

                            //Get value for CreditMemoLine
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // The fields of one line all write to the same index,
                                // itemLinkCount, so slot i across TxnLineID, ItemRefFullName,
                                // Desc, Quantity, Rate, Amount and the rest describes the same
                                // line.
                                foreach (XmlNode qbCreditMemoLineRetNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    // The ID is written at the current line's slot. If a line has
                                    // two TxnLineID elements, the second overwrites the first.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (qbCreditMemoLineRetNode.InnerText.Length > 36)
                                        {
                                            // The ID is cut to its first 36 characters, then
                                            // trimmed. For example, a 40-character value keeps
                                            // characters 0 to 35. Values of 36 characters or fewer
                                            // are stored as is, without trimming.
                                            qbCMLObj.TxnLineID[itemLinkCount] = qbCreditMemoLineRetNode.InnerText.Remove(36, qbCreditMemoLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // At 36 characters or fewer the text is kept exactly
                                            // as received, including any surrounding spaces.
                                            qbCMLObj.TxnLineID[itemLinkCount] = qbCreditMemoLineRetNode.InnerText;
                                        }
                                    }
                                    // Only FullName under ItemRef is used, subject to the
                                    // 25-character cut below.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode qbItemRefNode in qbCreditMemoLineRetNode.ChildNodes)
                                        {
                                            if (qbItemRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                if (qbItemRefNode.InnerText.Length > 25)
                                                {
                                                    // The item name is cut to its first 25 characters,
                                                    // then trimmed. For example, a 30-character name
                                                    // loses its last 5.
                                                    qbCMLObj.ItemRefFullName[itemLinkCount] = qbItemRefNode.InnerText.Remove(25, qbItemRefNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored
                                                    // untrimmed.
                                                    qbCMLObj.ItemRefFullName[itemLinkCount] = qbItemRefNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Desc is stored without any length limit.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                    {
                                        qbCMLObj.Desc[itemLinkCount] = qbCreditMemoLineRetNode.InnerText;
                                    }
                                    // Because the invariant culture is used, '.' is always the
                                    // decimal point and ',' is read as a thousands separator. For
                                    // example, "2.5" gives 2.5 and "1,000" gives 1000 in any
                                    // region.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If the quantity is not a decimal, the exception is
                                            // swallowed and the slot stays null. The rest of the
                                            // line still loads.
                                            qbCMLObj.Quantity[itemLinkCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            // Nothing is logged here, so the null slot is the only
                                            // trace of a value that failed to parse.
                                            ;
                                        }
                                    }
                                    // The unit of measure is stored as text in UOM at this line's
                                    // slot.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        qbCMLObj.UOM[itemLinkCount] = qbCreditMemoLineRetNode.InnerText;
                                    }
                                    // Rate uses the same invariant parse as quantity.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Same as quantity: an unparsable rate leaves the slot
                                            // null.
                                            qbCMLObj.Rate[itemLinkCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            ;
                                        }
                                    }
                                    // Amount is stored as parsed. It is not checked against
                                    // quantity times rate.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Same as quantity: an unparsable amount leaves the
                                            // slot null.
                                            qbCMLObj.Amount[itemLinkCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            ;
                                        }
                                    }
                                    // The inventory site's FullName is stored per line at this
                                    // line's slot.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode qbInventorySiteRefNode in qbCreditMemoLineRetNode.ChildNodes)
                                        {
                                            if (qbInventorySiteRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                qbCMLObj.InventorySiteRefFullName[itemLinkCount] = qbInventorySiteRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Per-line service dates use the same region test as header
                                    // dates and are written at this line's slot.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dtObj = Convert.ToDateTime(qbCreditMemoLineRetNode.InnerText);
                                            if (ShortDateformat == "United States")
                                            {
                                                qbCMLObj.ServiceDate[itemLinkCount] = dtObj.ToString("MM/dd/yyyy");

                                            }
                                            else
                                            {
                                                qbCMLObj.ServiceDate[itemLinkCount] = dtObj.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // Same date rule as the header: unparsable text is
                                            // stored unchanged.
                                            qbCMLObj.ServiceDate[itemLinkCount] = qbCreditMemoLineRetNode.InnerText;
                                        }
                                    }
                                    // SalesTaxCodeRef's FullName goes to this line's slot,
                                    // separate from the header's CustomerSalesTaxCodeRef.
                                    if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode qbSalesTaxCodeRefNode in qbCreditMemoLineRetNode.ChildNodes)
                                        {
                                            if (qbSalesTaxCodeRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                qbCMLObj.SalesTaxCodeRefFullName[itemLinkCount] = qbSalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances once per line element, even if the line had none of the
                                // fields above, so indexes stay aligned with line order.
                                itemLinkCount++;
                            }
                            //Get value for CreditMemoLineGroup
                            if (qbCreditMemoChildNode.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // Group line slots are counted across groups, not from zero inside
                                // each group. Each group's lines follow those of the earlier
                                // groups.
                                foreach (XmlNode qbCreditMemoLineGroupRetNode in qbCreditMemoChildNode.ChildNodes)
                                {
                                    // A group's own TxnLineID goes to GroupTxnLineID, indexed by
                                    // group, and never to the per-line arrays.
                                    if (qbCreditMemoLineGroupRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (qbCreditMemoLineGroupRetNode.InnerText.Length > 36)
                                        {
                                            // Same 36-character cut as line IDs, applied to the
                                            // group's own ID at the group's index.
                                            qbCMLObj.GroupTxnLineID[itemGroupLinkCount] = qbCreditMemoLineGroupRetNode.InnerText.Remove(36, qbCreditMemoLineGroupRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            qbCMLObj.GroupTxnLineID[itemGroupLinkCount] = qbCreditMemoLineGroupRetNode.InnerText;
                                        }
                                    }
                                    // ItemGroupRef's FullName is written at the group's slot.
                                    if (qbCreditMemoLineGroupRetNode.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode qbItemGroupRefNode in qbCreditMemoLineGroupRetNode.ChildNodes)
                                        {
                                            if (qbItemGroupRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // No length cut is applied to the group item name,
                                                // unlike the 25-character cut on line item names.
                                                qbCMLObj.GroupItemRefFullName[itemGroupLinkCount] = qbItemGroupRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Lines nested in a group go to the GroupLine arrays, not the
                                    // top-level line arrays, and they do not advance
                                    // itemLinkCount.
                                    if (qbCreditMemoLineGroupRetNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // A nested line is read with the same per-field rules as a
                                        // top-level line, except the item name cut. The values go
                                        // into the GroupLine arrays at grouplineCount.
                                        foreach (XmlNode qbCreditMemoLineRetNode in qbCreditMemoLineGroupRetNode.ChildNodes)
                                        {
                                            // As with top-level lines, a repeated TxnLineID in one
                                            // nested line overwrites the earlier one.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (qbCreditMemoLineRetNode.InnerText.Length > 36)
                                                {
                                                    // Same 36-character cut and trim as top-level line
                                                    // IDs.
                                                    qbCMLObj.GroupLineTxnLineID[grouplineCount] = qbCreditMemoLineRetNode.InnerText.Remove(36, qbCreditMemoLineRetNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    qbCMLObj.GroupLineTxnLineID[grouplineCount] = qbCreditMemoLineRetNode.InnerText;
                                                }
                                            }
                                            // Nested item names are stored in full, because the
                                            // 25-character cut applies only to top-level lines.
                                            // Here FullName is matched through QBInvoicesList.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode qbItemRefNode in qbCreditMemoLineRetNode.ChildNodes)
                                                {
                                                    if (qbItemRefNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        qbCMLObj.GroupLineItemRefFullName[grouplineCount] = qbItemRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested description is stored without a length
                                            // limit.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                            {
                                                qbCMLObj.GroupLineDesc[grouplineCount] = qbCreditMemoLineRetNode.InnerText;
                                            }
                                            // Parsing uses the invariant culture, as for top-level
                                            // quantities.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // An unparsable quantity leaves the slot null,
                                                    // matching the top-level lines.
                                                    qbCMLObj.GroupLineQuantity[grouplineCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    ;
                                                }
                                            }
                                            // The nested unit of measure is kept as text.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                qbCMLObj.GroupLineUOM[grouplineCount] = qbCreditMemoLineRetNode.InnerText;
                                            }
                                            // An unparsable rate leaves this nested slot null.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    qbCMLObj.GroupLineRate[grouplineCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    ;
                                                }
                                            }
                                            // An unparsable amount leaves this nested slot null.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    qbCMLObj.GroupLineAmount[grouplineCount] = Convert.ToDecimal(qbCreditMemoLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                    ;
                                                }
                                            }
                                            // Nested service dates get the same region-based
                                            // formatting as every other date.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dtObj = Convert.ToDateTime(qbCreditMemoLineRetNode.InnerText);
                                                    if (ShortDateformat == "United States")
                                                    {
                                                        qbCMLObj.GroupLineServiceDate[grouplineCount] = dtObj.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        qbCMLObj.GroupLineServiceDate[grouplineCount] = dtObj.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    // Unparsable service dates are kept as raw text,
                                                    // matching the other date fields.
                                                    qbCMLObj.GroupLineServiceDate[grouplineCount] = qbCreditMemoLineRetNode.InnerText;
                                                }
                                            }
                                            // The nested line's tax code FullName is stored at the
                                            // nested slot.
                                            if (qbCreditMemoLineRetNode.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode qbSalesReceiptLineSalesTaxCodeRefNode in qbCreditMemoLineRetNode.ChildNodes)
                                                {
                                                    if (qbSalesReceiptLineSalesTaxCodeRefNode.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        qbCMLObj.GroupLineSalesTaxCodeRefFullName[grouplineCount] = qbSalesReceiptLineSalesTaxCodeRefNode.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // The group index is stamped after the line's fields are
                                        // read and before itemGroupLinkCount advances. So every
                                        // line in the first group gets 0 and every line in the
                                        // second group gets 1. For example, groups of 3 and 2
                                        // lines give the values 0, 0, 0, 1, 1.
                                        qbCMLObj.GroupLineGroupIndex[grouplineCount] = itemGroupLinkCount;
                                        // Advances once per nested line, whether or not any of its
                                        // fields matched.
                                        grouplineCount++;
                                    }
                                }
                                // Advances once per group element, so group slot j holds the j-th
                                // group of the memo.
                                itemGroupLinkCount++;

                            }
                        }
                        // The memo is added only after all its children are read, so a partly
                        // built record is never added.
                        Add(qbCMLObj);
                    }
                    else
                    {
                        // Returning null tells the caller the run was cancelled. Memos already
                        // added stay in the collection, and the parsed document is not cleared on
                        // this path.
                        return null;
                    }
                }
                // Releases the parsed nodes. The raw response text remains in XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // The collection itself is returned, not a copy, so the caller sees, and can change,
            // the same records this instance holds.
            return this;
        }
}
}
