/*
 * Queries credit memos in a date range through QBCommonUtilities.GetListFromQuickBook, loads the
 * XML response into an XmlDocument, and turns each CreditMemoRet element into a CreditMemoList
 * that is appended to this collection. Header fields are copied as text or as invariant-culture
 * decimals, and dates are reformatted in an order chosen by the machine's region. Top-level lines,
 * line groups and the lines nested inside groups fill three separate sets of parallel arrays, each
 * indexed by its own counter. The method needs an open TransactionImporter form, whose background
 * worker is polled for cancellation before each memo is parsed.
 */
using EDI.Constant;
using System.Data.SqlClient;
using System.Xml;
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// This class is a collection of credit memos built from a query response. Each item holds
    /// header fields plus parallel arrays for its detail lines and group lines.
    /// </summary>
    public partial class QBCreditMemoListCollection : System.Collections.ObjectModel.Collection<CreditMemoList>
    {

        /// <summary>
        /// The method queries credit memos between FromDate and ToDate from the given company file
        /// and adds one CreditMemoList per CreditMemoRet to this collection. It returns null if the
        /// background loader is cancelled.
        /// </summary>
        public System.Collections.ObjectModel.Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {

            // This empty value is replaced straight away by the query result, so the emptiness
            // test further down only sees what the query returned.
            string resXML = string.Empty;
 
            // The request name and both dates go to the shared helper, which hands back the whole
            // response as one string. The test below compares with string.Empty, so a null result
            // is not treated as empty.
            resXML = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate);


            // This single variable is reused across the loop. Each pass assigns a new
            // CreditMemoList before filling it, so later passes never change items that were
            // already added.
            CreditMemoList QBCreditMemoList;
            // This step looks up the open TransactionImporter form by name to reach its background
            // worker. If no form with that name is open, the cast yields null and reading the
            // worker throws.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is fetched once per call. Only its CancellationPending flag is read
            // inside the loop, so a cancel request made while a memo is being parsed takes effect
            // at the next memo.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            // An empty response skips parsing entirely, and the method returns this collection
            // unchanged.
            if (resXML != string.Empty)
            {

                // The whole response is parsed into memory at once, so every credit memo in the
                // date range is held as a node tree until the loop ends.
                XmlDocument outputXMLDoc = new XmlDocument();
                string CurrentRegionName = string.Empty;
                // The region name is read once per call and reused for every date below, so all
                // dates produced by one call share one ordering. Parsing still uses the current
                // culture, which is a separate setting and can differ from the region.
                CurrentRegionName = RegionInfo.CurrentRegion.EnglishName;

                // LoadXml throws an XmlException on malformed text. Nothing in this method catches
                // it, so the exception leaves the method before any memo from this response is
                // added.
                outputXMLDoc.LoadXml(resXML.ToString());
                // The raw response is kept in a field on the collection. It is overwritten on each
                // call that gets a non-empty response.
                XmlFileData = resXML;
                // GetElementsByTagName matches CreditMemoRet elements at any depth, in document
                // order, so items are appended in the order the response lists them. The name
                // comparison is exact and case-sensitive.
                XmlNodeList CustomerMsgRetNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());
                // Each pass of this loop either appends exactly one CreditMemoList or returns
                // null. Nothing is added for a pass that is skipped, because there is no skip path
                // besides cancellation.
                foreach (XmlNode outerNode in CustomerMsgRetNodeList)
                {
                    // Cancellation is checked once per credit memo, before parsing starts. A memo
                    // that is already being parsed always finishes and is added.
                    if (!worker.CancellationPending)
                    {


                        // itemLine counts CreditMemoLineRet children and groupLine counts
                        // CreditMemoLineGroupRet children. Each counter indexes its own set of
                        // arrays, and both restart at zero for every credit memo.
                        int itemLine = 0;
                        // groupLine also supplies the group number that is recorded for each
                        // nested line, so it must advance only after a group's nested lines have
                        // been handled.
                        int groupLine = 0;
                        // GroupItemLine counts lines nested inside groups and indexes all of the
                        // GroupLine* arrays. It is set to zero once per memo and is not reset
                        // between groups.
                        int GroupItemLine = 0;
                        // The relative path counts CreditMemoLineRet elements nested one level
                        // inside this memo's groups. Taking the larger of that count and the
                        // direct child count gives enough slots either way. For example, 12 direct
                        // children with 3 groups holding 20 nested lines gives 20 slots, while 12
                        // children with 5 nested lines gives 12.
                        int groupLineSize = Math.Max(outerNode.ChildNodes.Count, outerNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A fresh object per memo keeps header fields from one memo from leaking
                        // into the next, since fields that a memo lacks are simply never assigned.
                        QBCreditMemoList = new CreditMemoList();


                        // The direct child count includes header elements as well as lines. For
                        // example, a memo with 20 children of which 3 are CreditMemoLineRet gets
                        // 20 Amount slots, and only slots 0 to 2 can ever be filled.
                        QBCreditMemoList.Amount = new decimal?[outerNode.ChildNodes.Count];
                        QBCreditMemoList.Desc = new string[outerNode.ChildNodes.Count];
                        // GroupItemRefFullName is indexed by groupLine, one slot per
                        // CreditMemoLineGroupRet, and not by the nested-line counter.
                        QBCreditMemoList.GroupItemRefFullName = new string[outerNode.ChildNodes.Count];
                        // The GroupLine* arrays are indexed by GroupItemLine, which counts nested
                        // lines across every group of this memo, so they share the groupLineSize
                        // length.
                        QBCreditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        QBCreditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        // Every per-line array is sized to the number of direct children of this
                        // CreditMemoRet. Each line or group element is one of those children, so
                        // itemLine and groupLine can never exceed the array length. The GroupLine*
                        // arrays get groupLineSize slots, enough for every line nested in the
                        // memo's groups.
                        QBCreditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineDesc = new string[groupLineSize];
                        QBCreditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        QBCreditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        QBCreditMemoList.GroupLineUOM = new string[groupLineSize];
                        // Each GroupLineGroupIndex slot records which group a nested line belongs
                        // to. That value links the GroupLine* arrays back to the GroupTxnLineID
                        // and GroupItemRefFullName slots of the enclosing group.
                        QBCreditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        // GroupTxnLineID shares groupLine indexing with GroupItemRefFullName, so
                        // the same index gives a group's line ID and its item group name.
                        QBCreditMemoList.GroupTxnLineID = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.ItemRefFullName = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.Rate = new decimal?[outerNode.ChildNodes.Count];
                        // Inventory site is collected only for top-level lines. Lines nested in
                        // groups have no matching array, and any InventorySiteRef inside them is
                        // ignored.
                        QBCreditMemoList.InventorySiteRefFullName = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.SalesTaxCodeRefFullName = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.ServiceDate = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.TxnLineID = new string[outerNode.ChildNodes.Count];
                        QBCreditMemoList.Quantity = new decimal?[outerNode.ChildNodes.Count];
                        QBCreditMemoList.UOM = new string[outerNode.ChildNodes.Count];
                        // Children are visited in document order, and each test below runs on its
                        // own with no else. The order of line and group elements therefore decides
                        // which slot each one takes.
                        foreach (XmlNode innerNode in outerNode.ChildNodes)
                        {
                            // Only a TxnID that is a direct child of CreditMemoRet matches here.
                            // The TxnID inside LinkedTxn sits one level deeper and is handled
                            // further down.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                QBCreditMemoList.TxnID = innerNode.InnerText;
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                // Only the FullName child of a reference element is read. Any
                                // other child, such as a list ID, is ignored.
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    // If CustomerRef holds more than one FullName child, each one
                                    // overwrites the field and the last one seen is kept.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.CustomerRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }


                            // ClassRef follows the same pattern as CustomerRef. When no FullName
                            // child is present, ClassRefFullName is left unassigned on the new
                            // object.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.ClassRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }


                            // The accounts receivable reference keeps only its full name, read the
                            // same way as the other references.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.ARAccountRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }

                            // The template is also recorded by its FullName child alone.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.TemplateRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // The transaction date is stored as text, not as a DateTime, so
                            // anything that reads TxnDate must parse it again in the same
                            // region-dependent order.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                DateTime revDate;
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If the
                                    // text cannot be parsed, the catch stores the raw text
                                    // instead, so TxnDate may hold either format.
                                    revDate = Convert.ToDateTime(innerNode.InnerText);
                                    // The choice between month-first and day-first depends only on
                                    // the machine's current region English name. Any region other
                                    // than exactly "United States" gets dd/MM/yyyy.
                                    if (CurrentRegionName == "United States")
                                    {
                                        // In a custom format string the slash is replaced by the
                                        // current culture's date separator, so the output can
                                        // contain dots or dashes rather than slashes. For example,
                                        // month 3 and day 5 give 03/05/yyyy here, with that
                                        // culture's separator.
                                        QBCreditMemoList.TxnDate = revDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Outside the United States region, the same month 3 and
                                        // day 5 come out as 05/03/yyyy, so the day comes first.
                                        QBCreditMemoList.TxnDate = revDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // An unparsable date is kept verbatim, so TxnDate can hold the
                                    // source text in its original layout.
                                    QBCreditMemoList.TxnDate = innerNode.InnerText;
                                }
                            }
                            // The reference number is copied as text, with no trimming or length
                            // limit.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                                QBCreditMemoList.RefNumber = innerNode.InnerText;

                            // The bill-to fields only include Addr1, Addr2, City, State,
                            // PostalCode and Country. Other address lines in the response are not
                            // read.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    // Each address part matches only its own element name. A
                                    // BillAddress with no Addr1 child leaves Addr1 unassigned
                                    // rather than empty.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                        QBCreditMemoList.Addr1 = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                        QBCreditMemoList.Addr2 = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                        QBCreditMemoList.City = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                        QBCreditMemoList.State = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                        QBCreditMemoList.PostalCode = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                        QBCreditMemoList.Country = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // The ship-to address fills the Ship* fields, so it never overwrites
                            // the bill-to values set above.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                // The same six address parts are read here as for the bill-to
                                // address, just written to the Ship* properties.
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                        QBCreditMemoList.ShipAddr1 = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                        QBCreditMemoList.ShipAddr2 = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                        QBCreditMemoList.ShipCity = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                        QBCreditMemoList.ShipState = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                        QBCreditMemoList.ShipPostalCode = innerNodeOfInnerNode.InnerText;
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                        QBCreditMemoList.ShipCountry = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // Flag values such as IsPending are stored as the raw element text,
                            // without being converted to bool.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                                QBCreditMemoList.IsPending = innerNode.InnerText;
                            // The PO number is copied verbatim as text.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                                QBCreditMemoList.PONumber = innerNode.InnerText;
                            // Terms are recorded by the reference's full name alone.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.TermsRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // The due date goes through the same parse, region check and raw-text
                            // fallback as TxnDate.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                DateTime revDate;
                                try
                                {
                                    // Parsing uses the current culture, while the output order
                                    // below depends on the region name alone.
                                    revDate = Convert.ToDateTime(innerNode.InnerText);
                                    if (CurrentRegionName == "United States")
                                    {
                                        QBCreditMemoList.DueDate = revDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBCreditMemoList.DueDate = revDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBCreditMemoList.DueDate = innerNode.InnerText;
                                }
                            }
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    // The FullName tag here is taken from the sales-receipt
                                    // constants, so matching depends on that constant producing
                                    // the same element name as the credit-memo one.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                        QBCreditMemoList.SalesRepRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }

                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                                QBCreditMemoList.FOB = innerNode.InnerText;

                            // The ship date uses the same conversion and fallback as the
                            // transaction and due dates.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                DateTime revDate;
                                try
                                {
                                    revDate = Convert.ToDateTime(innerNode.InnerText);
                                    if (CurrentRegionName == "United States")
                                    {
                                        QBCreditMemoList.ShipDate = revDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBCreditMemoList.ShipDate = revDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBCreditMemoList.ShipDate = innerNode.InnerText;
                                }
                            }
                            // Ship method keeps only its FullName child, like the other
                            // references.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.ShipMethodRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // The item sales tax reference keeps its full name only. Any amount or
                            // percentage is read separately from its own element.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.ItemSalesTaxRefFullName = innerNodeOfInnerNode.InnerText;
                                }

                            }
                            // The tax percentage is kept as text and is not converted, so its
                            // format is whatever the response supplies.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                                QBCreditMemoList.SalesTaxPercentage = innerNode.InnerText;
                            // Convert.ToDecimal with the invariant culture reads '.' as the
                            // decimal point and ',' as a thousands separator, so "1,234.50"
                            // becomes 1234.50. Unlike the line values, there is no try/catch here,
                            // so text that will not parse throws FormatException out of the
                            // method, and only the memos already added stay in the collection.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                                QBCreditMemoList.TotalAmount = Convert.ToDecimal(innerNode.InnerText, CultureInfo.InvariantCulture);
                            // Credit remaining uses the same invariant decimal conversion, with no
                            // catch around it.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                                QBCreditMemoList.CreditRemaining = Convert.ToDecimal(innerNode.InnerText, CultureInfo.InvariantCulture);
                            // Currency is recorded by name only.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.CurrencyRefFullName = innerNodeOfInnerNode.InnerText;
                                }

                            }
                            // The exchange rate is converted like the totals, so a malformed value
                            // here also ends the call with an exception.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                                QBCreditMemoList.ExchangeRate = Convert.ToDecimal(innerNode.InnerText, CultureInfo.InvariantCulture);
                            // The home-currency remaining credit follows the same unguarded
                            // decimal conversion.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                                QBCreditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(innerNode.InnerText, CultureInfo.InvariantCulture);
                            // The memo text is copied as is.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                                QBCreditMemoList.Memo = innerNode.InnerText;
                            // The customer message reference keeps only its FullName.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.CustomerMsgRefFullName = innerNodeOfInnerNode.InnerText;
                                }

                            }

                            // The printed, emailed and tax-included flags stay as raw text, so
                            // callers compare strings rather than bool values.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                                QBCreditMemoList.IsToBePrinted = innerNode.InnerText;
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                                QBCreditMemoList.IsToBeEmailed = innerNode.InnerText;
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                                QBCreditMemoList.IsTaxIncluded = innerNode.InnerText;
                            // The customer sales tax code is read by its FullName child.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        QBCreditMemoList.CustomerSalesTaxCodeRefFullName = innerNodeOfInnerNode.InnerText;
                                }
                            }
                            // When a memo has several LinkedTxn elements, each one overwrites
                            // LinkedTxnID, so only the last TxnID seen is kept.
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {

                                    // Only the TxnID child of LinkedTxn is read. Other
                                    // linked-transaction details, such as amounts or types, are
                                    // ignored.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                        QBCreditMemoList.LinkedTxnID = innerNodeOfInnerNode.InnerText;
                                }
                            }

                            // ************************************** Line   *******************************************************

                            //CreditMemoLineRet

                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // All fields of this line are written at the current itemLine
                                // slot. The counter advances only after every child of the line
                                // has been visited.
                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    // The line ID goes to TxnLineID at the itemLine slot.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36 characters, then trailing spaces are trimmed. For
                                        // example, a 40-character ID keeps characters 0 to 35; an
                                        // ID of 36 characters or fewer is stored unchanged.
                                        if (innerNodeOfInnerNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters. Trim also strips leading spaces, so the
                                            // stored value can be shorter than 36. This trim runs
                                            // only on the truncated path.
                                            QBCreditMemoList.TxnLineID[itemLine] = innerNodeOfInnerNode.InnerText.Remove(36, innerNodeOfInnerNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored untrimmed,
                                            // surrounding spaces included.
                                            QBCreditMemoList.TxnLineID[itemLine] = innerNodeOfInnerNode.InnerText;
                                        }
                                    }
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode innerNodeOfInnerNodeoflovel3 in innerNodeOfInnerNode.ChildNodes)
                                        {
                                            // Only the FullName of the item reference is kept.
                                            // Other children of ItemRef are ignored.
                                            if (innerNodeOfInnerNodeoflovel3.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names are cut to 25 characters and trimmed.
                                                // For example, a 30-character name loses its last 5
                                                // characters, and if character 24 is a space it is
                                                // trimmed as well.
                                                if (innerNodeOfInnerNodeoflovel3.InnerText.Length > 25)
                                                {
                                                    // As with line IDs, Trim runs only when truncating
                                                    // and also removes leading spaces. A name of 25
                                                    // characters or fewer is stored exactly as received.
                                                    QBCreditMemoList.ItemRefFullName[itemLine] = innerNodeOfInnerNodeoflovel3.InnerText.Remove(25, innerNodeOfInnerNodeoflovel3.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    QBCreditMemoList.ItemRefFullName[itemLine] = innerNodeOfInnerNodeoflovel3.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    // The description is stored without any length limit, unlike
                                    // the item name.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                        QBCreditMemoList.Desc[itemLine] = innerNodeOfInnerNode.InnerText;

                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that cannot be converted is silently
                                            // skipped, and its slot stays null rather than zero.
                                            QBCreditMemoList.Quantity[itemLine] = Convert.ToDecimal(innerNodeOfInnerNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The UnitOfMeasure element fills the UOM array at the same
                                    // index as the other fields of this line.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                        QBCreditMemoList.UOM[itemLine] = innerNodeOfInnerNode.InnerText;
                                    // Rate uses the same invariant conversion inside an empty
                                    // catch. "12.5" becomes 12.5, while text that will not parse
                                    // leaves the slot null without any message.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            QBCreditMemoList.Rate[itemLine] = Convert.ToDecimal(innerNodeOfInnerNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Amount follows the same pattern, so a null amount can mean
                                    // either a missing element or one that would not parse.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            QBCreditMemoList.Amount[itemLine] = Convert.ToDecimal(innerNodeOfInnerNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    // The inventory site is kept only by its FullName child, at
                                    // this line's slot.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode innerNodeOfInnerNodeoflovel3 in innerNodeOfInnerNode.ChildNodes)
                                        {
                                            // When several FullName children are present, the last
                                            // one seen wins for this line's slot.
                                            if (innerNodeOfInnerNodeoflovel3.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                QBCreditMemoList.InventorySiteRefFullName[itemLine] = innerNodeOfInnerNodeoflovel3.InnerText;

                                        }
                                    }

                                    // A service date that cannot be parsed is stored as raw text
                                    // in this slot, while other slots hold reformatted dates.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        DateTime revDate;
                                        try
                                        {
                                            revDate = Convert.ToDateTime(innerNodeOfInnerNode.InnerText);
                                            // Each line date uses the region name captured before
                                            // the loop, the same one the header dates use.
                                            if (CurrentRegionName == "United States")
                                            {
                                                QBCreditMemoList.ServiceDate[itemLine] = revDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                QBCreditMemoList.ServiceDate[itemLine] = revDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            QBCreditMemoList.ServiceDate[itemLine] = innerNodeOfInnerNode.InnerText;
                                        }
                                    }

                                    // The line's sales tax code is read by FullName into this
                                    // line's slot.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode innerNodeOfInnerNodeoflovel3 in innerNodeOfInnerNode.ChildNodes)
                                        {
                                            if (innerNodeOfInnerNodeoflovel3.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                QBCreditMemoList.SalesTaxCodeRefFullName[itemLine] = innerNodeOfInnerNodeoflovel3.InnerText;
                                        }

                                    }

                                }

                                // The index advances after every CreditMemoLineRet, so a line with
                                // no recognised fields still takes a slot and leaves nulls there.
                                // Nested lines inside a group element are never counted here.
                                itemLine++;
                            }

                            // ************************************** Group   *******************************************************

                            // CreditMemoLineGroupRet
                            if (innerNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // This index carries on from the previous group, so lines of the
                                // second group follow the GroupLine* slots of the first.

                                foreach (XmlNode innerNodeOfInnerNode in innerNode.ChildNodes)
                                {
                                    // A group's own line ID is stored at the groupLine slot, apart
                                    // from the IDs of the lines nested inside it.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {

                                        // The same 36-character truncation as for top-level line
                                        // IDs applies, with Trim running only when truncating.
                                        if (innerNodeOfInnerNode.InnerText.Length > 36)
                                        {
                                            QBCreditMemoList.GroupTxnLineID[groupLine] = innerNodeOfInnerNode.InnerText.Remove(36, innerNodeOfInnerNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCreditMemoList.GroupTxnLineID[groupLine] = innerNodeOfInnerNode.InnerText;
                                        }
                                    }

                                    // The item group name is stored without the 25-character cut
                                    // that top-level item names get.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode innerNodeOfInnerNodeoflovel2 in innerNodeOfInnerNode.ChildNodes)
                                        {
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                QBCreditMemoList.GroupItemRefFullName[groupLine] = innerNodeOfInnerNodeoflovel2.InnerText;
                                        }

                                    }

                                    // Only lines nested inside a group are written to the
                                    // GroupLine* arrays. Top-level lines go through the block
                                    // above instead.
                                    if (innerNodeOfInnerNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // Each nested line writes its fields at the current
                                        // GroupItemLine slot, which keeps its place across groups.
                                        foreach (XmlNode innerNodeOfInnerNodeoflovel2 in innerNodeOfInnerNode.ChildNodes)
                                        {
                                            // Nested line IDs use the same 36-character truncation
                                            // as the other line IDs.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (innerNodeOfInnerNodeoflovel2.InnerText.Length > 36)
                                                {
                                                    QBCreditMemoList.GroupLineTxnLineID[GroupItemLine] = innerNodeOfInnerNodeoflovel2.InnerText.Remove(36, innerNodeOfInnerNodeoflovel2.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBCreditMemoList.GroupLineTxnLineID[GroupItemLine] = innerNodeOfInnerNodeoflovel2.InnerText;
                                                }
                                            }

                                            // Nested item names are not cut to 25 characters,
                                            // unlike top-level item names.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode innerNodeOfInnerNodeoflovel3 in innerNodeOfInnerNodeoflovel2.ChildNodes)
                                                {
                                                    // The FullName tag here is taken from the invoice
                                                    // constants, so matching depends on that constant
                                                    // producing the same element name as the credit-memo
                                                    // one.
                                                    if (innerNodeOfInnerNodeoflovel3.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        QBCreditMemoList.GroupLineItemRefFullName[GroupItemLine] = innerNodeOfInnerNodeoflovel3.InnerText;
                                                }

                                            }

                                            // The nested line description is copied as is.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                                QBCreditMemoList.GroupLineDesc[GroupItemLine] = innerNodeOfInnerNodeoflovel2.InnerText;
                                            // A nested quantity that will not parse leaves its
                                            // slot null, the same as top-level lines.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineQuantity[GroupItemLine] = Convert.ToDecimal(innerNodeOfInnerNodeoflovel2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            // UnitOfMeasure fills GroupLineUOM at the nested-line
                                            // index.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                                QBCreditMemoList.GroupLineUOM[GroupItemLine] = innerNodeOfInnerNodeoflovel2.InnerText;
                                            // The nested rate uses the same invariant conversion
                                            // with an empty catch.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineRate[GroupItemLine] = Convert.ToDecimal(innerNodeOfInnerNodeoflovel2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            // The nested amount is converted the same way, so its
                                            // slot stays null on bad text.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineAmount[GroupItemLine] = Convert.ToDecimal(innerNodeOfInnerNodeoflovel2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // The nested service date uses the same region-based
                                            // format, with raw text as the fallback.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                DateTime revDate;
                                                try
                                                {
                                                    revDate = Convert.ToDateTime(innerNodeOfInnerNodeoflovel2.InnerText);
                                                    if (CurrentRegionName == "United States")
                                                    {
                                                        QBCreditMemoList.GroupLineServiceDate[GroupItemLine] = revDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        QBCreditMemoList.GroupLineServiceDate[GroupItemLine] = revDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    QBCreditMemoList.GroupLineServiceDate[GroupItemLine] = innerNodeOfInnerNodeoflovel2.InnerText;
                                                }

                                            }
                                            // The nested line's tax code is read by FullName into
                                            // the nested-line slot.
                                            if (innerNodeOfInnerNodeoflovel2.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode innerNodeOfInnerNodeoflovel3 in innerNodeOfInnerNodeoflovel2.ChildNodes)
                                                {
                                                    if (innerNodeOfInnerNodeoflovel3.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                        QBCreditMemoList.GroupLineSalesTaxCodeRefFullName[GroupItemLine] = innerNodeOfInnerNodeoflovel3.InnerText;
                                                }
                                            }
                                        }
                                        // The recorded value is the enclosing group's zero-based
                                        // index, since groupLine advances only after the group
                                        // ends. For example, group 0 with two lines and group 1
                                        // with one line give GroupLineGroupIndex values 0, 0 and 1
                                        // at slots 0 to 2.
                                        QBCreditMemoList.GroupLineGroupIndex[GroupItemLine] = groupLine;
                                        // The index advances once per nested CreditMemoLineRet,
                                        // even when that line carries none of the fields read
                                        // below, which keeps the slots aligned with the line
                                        // order.
                                        GroupItemLine++;

                                    }

                                }
                                // The index advances once per group element, even when the group
                                // carries no TxnLineID or ItemGroupRef, so GroupTxnLineID and
                                // GroupItemRefFullName stay aligned with group order.
                                groupLine++;

                            }

                        }

                        // The item is appended even when no child matched any known element, so a
                        // memo with no recognised fields still adds an entry whose fields are
                        // unassigned.
                        Add(QBCreditMemoList);
                    }
                    else
                    {
                        // Returning null tells the caller that the user cancelled. Memos added
                        // before the cancel remain in this collection, and the XML document is not
                        // cleared.
                        return null;
                    }
                }
                // Clearing the document after the loop releases the parsed nodes. The raw text is
                // still kept in XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // The method returns this collection itself, not a copy, so callers share the items
            // that Add placed in it.
            return this;
        }
    }
}
