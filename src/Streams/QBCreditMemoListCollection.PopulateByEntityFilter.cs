/*
 * Asks the accounting package for credit memos that match an entity filter and appends one
 * CreditMemoList entry per CreditMemoRet in the qbXML reply to this collection. The reply arrives
 * as one string from QBCommonUtilities.GetListFromQuickBookEntityFilter and is loaded into an
 * XmlDocument. Each memo's children are then matched by tag name. Header tags fill single fields,
 * top-level CreditMemoLineRet elements fill one set of parallel arrays, and lines nested in
 * CreditMemoLineGroupRet elements fill a second set that points back to its group by index. Dates
 * are reformatted according to the machine's region, and the loader form's background worker
 * decides whether each next record is read.
 */
using System;
using System.Collections.Generic;
using Streams;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// Collects credit memos read from the accounting package's qbXML reply. Each entry keeps
    /// header fields as single values and line details as parallel arrays indexed by line position.
    /// </summary>
    public partial class QBCreditMemoListCollection : System.Collections.ObjectModel.Collection<CreditMemoList>
    {
        /// <summary>
        /// This method will allow the user to load the Credit Memo group items
        /// based on the applied filters
        /// </summary>
        /// <param name="QBFileName">QBFileName</param>
        /// <returns>Returns QB Credit Memo group items</returns>
        public System.Collections.ObjectModel.Collection<CreditMemoList> PopulateCreditMemoListEntityFilter(string QBFileName, string entityFilter)
        {
            string CreditMemoData = string.Empty;
            //Get credit memo response type xml file for applied entity filter
            CreditMemoData = QBCommonUtilities.GetListFromQuickBookEntityFilter("CreditMemoQueryRq", QBFileName, entityFilter);
            // This first instance is replaced at the start of each record's loop body. Only the
            // instances created there are added to the collection.
            CreditMemoList CreditMemoListItem = new CreditMemoList();
            // The loader form must be open under the name "TransactionImporter". Its background
            // worker is polled so that a user cancel stops parsing between records.
            TransactionImporter.TransactionImporter Transform = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The form lookup and the worker are read once, before any parsing starts, and the
            // same worker is polled for every record. If no open form has that name, the indexer
            // yields null and this line throws before any XML is touched. A form with that name
            // but of another type makes the cast throw.
            BackgroundWorker worker = Transform.backgroundWorkerQBItemLoader;
            // A new document is built on every call, so nothing parsed by an earlier call is
            // reused. Entries that earlier calls added to the collection stay in it.
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the reply never fetches external DTDs or entities.
            doc.XmlResolver = null;
            // The region is read once per call, so every date in one reply gets the same day and
            // month order, even if settings change while parsing runs.
            string ShortDateFormat = string.Empty;
            // This is the region's English name, not a date pattern. Below, only the exact text
            // "United States" selects month-first output.
            ShortDateFormat = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips all parsing. The method then returns the collection as it was,
            // and XmlFileData keeps whatever it held before.
            if (CreditMemoData != string.Empty)
            {
                // Malformed reply text makes LoadXml throw an XmlException out of this method.
                // Because XmlFileData is assigned only after this line, it is left unchanged in
                // that case and no entries are added.
                doc.LoadXml(CreditMemoData);
                // Keeps the raw reply text on the instance after a successful load.
                XmlFileData = CreditMemoData;
                // GetElementsByTagName matches at any depth, so every CreditMemoRet in the reply
                // is visited in document order.
                XmlNodeList xmlList = doc.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());
                #region Get element from XML
                // A reply without any CreditMemoRet elements runs this loop zero times. It still
                // clears the document and returns the collection with no new entries.
                foreach (XmlNode _xmlNode in xmlList)
                {
                    // Cancellation is checked once per record. Records already added stay in the
                    // collection, but the caller gets null instead of it.
                    if (!(worker.CancellationPending))
                    {
                        // Counts top-level CreditMemoLineRet elements in this memo. It is the
                        // shared index into all the non-group line arrays.
                        int GroupLineIndex = 0;
                        // Counts CreditMemoLineGroupRet elements in this memo. It indexes
                        // GroupTxnLineID and GroupItemRefFullName.
                        int GroupLineIndexWithinGroup = 0;
                        // Counts nested lines across all groups of this memo. It is the shared
                        // slot index for every GroupLine array and keeps growing from one group to
                        // the next instead of restarting at zero for each group.
                        int GroupLine = 0;
                        // Nested lines are not direct children, so the child count alone can be
                        // too small when groups hold many lines. The XPath is relative to this
                        // memo and matches lines one level inside its direct group children.
                        // Example: a memo with 10 children, two of them groups holding 7 lines
                        // each, gives Max(10, 14) = 14 slots.
                        int groupLineSize = Math.Max(_xmlNode.ChildNodes.Count, _xmlNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A new entry per record means that header fields and line arrays never
                        // carry values over from the previous memo.
                        CreditMemoListItem = new CreditMemoList();
                        // Every line array is sized to the memo's direct child count. Each line or
                        // group element is itself a direct child, so the top-level line index and
                        // the group index stay below this size. Example: a memo with 20 child
                        // elements, 3 of them lines, gets arrays of 20 with slots 0 to 2 filled
                        // and the rest null. The GroupLine arrays get groupLineSize slots, enough
                        // for every line nested in the memo's groups.
                        CreditMemoListItem.Amount = new decimal?[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.Desc = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.GroupItemRefFullName = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.GroupLineRate = new decimal?[groupLineSize];
                        CreditMemoListItem.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        CreditMemoListItem.GroupLineServiceDate = new string[groupLineSize];
                        CreditMemoListItem.GroupLineAmount = new decimal?[groupLineSize];
                        CreditMemoListItem.GroupLineDesc = new string[groupLineSize];
                        CreditMemoListItem.GroupLineItemRefFullName = new string[groupLineSize];
                        CreditMemoListItem.GroupLineQuantity = new decimal?[groupLineSize];
                        CreditMemoListItem.GroupLineTxnLineID = new string[groupLineSize];
                        CreditMemoListItem.GroupLineUOM = new string[groupLineSize];
                        // The slots are nullable, so unused positions read as null rather than
                        // being mistaken for group 0.
                        CreditMemoListItem.GroupLineGroupIndex = new int?[groupLineSize];
                        // GroupTxnLineID and GroupItemRefFullName are indexed once per group, not
                        // once per nested line. Each group is a direct child, so the child count
                        // bounds them.
                        CreditMemoListItem.GroupTxnLineID = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.ItemRefFullName = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.Rate = new decimal?[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.InventorySiteRefFullName = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.SalesTaxCodeRefFullName = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.ServiceDate = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.TxnLineID = new string[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.Quantity = new decimal?[_xmlNode.ChildNodes.Count];
                        CreditMemoListItem.UOM = new string[_xmlNode.ChildNodes.Count];
                        // Each child is tested against every known tag name in turn. When a
                        // single-valued tag repeats, the last occurrence wins.
                        foreach (XmlNode _xmanode in _xmlNode.ChildNodes)
                        {
                            // Tag names are compared with string.Equals, which is ordinal and
                            // case-sensitive, against the enum member names. XmlNode.Name includes
                            // any namespace prefix, so a prefixed tag would match none of these
                            // tests.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                            {
                                // InnerText joins all descendant text of the element. The ID is
                                // stored exactly as received, with no trimming or length cut.
                                CreditMemoListItem.TxnID = _xmanode.InnerText;
                            }
                            // Reference elements hold ListID and FullName children. Only FullName
                            // is kept, for display.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                // Only direct children of the reference are scanned. If the
                                // reference has no FullName child, CustomerRefFullName keeps the
                                // value the new entry started with.
                                foreach (XmlNode _CustomerRef in _xmanode.ChildNodes)
                                {
                                    if (_CustomerRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.CustomerRefFullName = _CustomerRef.InnerText;
                                    }
                                }
                            }
                            // Follows the same reference pattern as CustomerRef: only the FullName
                            // child is copied, and any other child of ClassRef is passed over.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode _ClassRef in _xmanode.ChildNodes)
                                {
                                    if (_ClassRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.ClassRefFullName = _ClassRef.InnerText;
                                    }
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode _ARAccountRef in _xmanode.ChildNodes)
                                {
                                    if (_ARAccountRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.ARAccountRefFullName = _ARAccountRef.InnerText;
                                    }
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode _TemplateRef in _xmanode.ChildNodes)
                                {
                                    if (_TemplateRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.TemplateRefFullName = _TemplateRef.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. If the text does
                            // not parse, the raw text is stored instead, so the field is never
                            // left unset once the tag is present.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                // An empty TxnDate element makes the parse throw. The catch then
                                // stores the empty string, so the field ends up set but blank.
                                try
                                {
                                    // Any time-of-day part in the parsed value is dropped, because
                                    // both output formats below write only day, month and year.
                                    DateTime dt = Convert.ToDateTime(_xmanode.InnerText);
                                    // Month-first for the United States region, day-first
                                    // otherwise. Example: the 4th day of month 3 shows as
                                    // 03/04/yyyy for the United States and 04/03/yyyy elsewhere.
                                    if (ShortDateFormat == "United States")
                                    {
                                        CreditMemoListItem.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Every region whose English name is not exactly "United
                                        // States" lands here, so all of them get day-first output.
                                        CreditMemoListItem.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Because of this fallback, TxnDate can hold either
                                    // reformatted text or the text exactly as received. Consumers
                                    // cannot tell which one they have from the value alone.
                                    CreditMemoListItem.TxnDate = _xmanode.InnerText;
                                }
                            }
                            // RefNumber stays text, so leading zeros and non-digit characters are
                            // kept as received.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                            {
                                CreditMemoListItem.RefNumber = _xmanode.InnerText;
                            }
                            // The bill and ship address blocks use the same child tag names. Which
                            // block is being read decides whether the values go to the plain
                            // address fields or the Ship-prefixed ones.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                // Only Addr1, Addr2, City, State, PostalCode and Country are
                                // copied. Any other child tag of the address is passed over
                                // without being stored.
                                foreach (XmlNode _BillAddress in _xmanode.ChildNodes)
                                {
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        CreditMemoListItem.Addr1 = _BillAddress.InnerText;
                                    }
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        CreditMemoListItem.Addr2 = _BillAddress.InnerText;
                                    }
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        CreditMemoListItem.City = _BillAddress.InnerText;
                                    }
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        CreditMemoListItem.State = _BillAddress.InnerText;
                                    }
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        CreditMemoListItem.PostalCode = _BillAddress.InnerText;
                                    }
                                    if (_BillAddress.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        CreditMemoListItem.Country = _BillAddress.InnerText;
                                    }

                                }
                            }
                            // Mirrors the BillAddress block, but writes the values into the
                            // Ship-prefixed fields.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode _ShipAddress in _xmanode.ChildNodes)
                                {
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        CreditMemoListItem.ShipAddr1 = _ShipAddress.InnerText;
                                    }
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        CreditMemoListItem.ShipAddr2 = _ShipAddress.InnerText;
                                    }
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        CreditMemoListItem.ShipCity = _ShipAddress.InnerText;
                                    }
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        CreditMemoListItem.ShipState = _ShipAddress.InnerText;
                                    }
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        CreditMemoListItem.ShipPostalCode = _ShipAddress.InnerText;
                                    }
                                    if (_ShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        CreditMemoListItem.ShipCountry = _ShipAddress.InnerText;
                                    }
                                }
                            }
                            // Flag tags such as IsPending are stored as raw text, with no boolean
                            // conversion or validation.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                            {
                                CreditMemoListItem.IsPending = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                            {
                                CreditMemoListItem.PONumber = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode _TermsRef in _xmanode.ChildNodes)
                                {
                                    if (_TermsRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.TermsRefFullName = _TermsRef.InnerText;
                                    }
                                }
                            }
                            // Uses the same parse, format and fallback rules as TxnDate.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(_xmanode.InnerText);
                                    // Uses the region name read once before the loop, so DueDate
                                    // and TxnDate always agree on day and month order.
                                    if (ShortDateFormat == "United States")
                                    {
                                        CreditMemoListItem.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CreditMemoListItem.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    CreditMemoListItem.DueDate = _xmanode.InnerText;
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode _SalesRepRef in _xmanode.ChildNodes)
                                {
                                    if (_SalesRepRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.SalesRepRefFullName = _SalesRepRef.InnerText;
                                    }
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                            {
                                CreditMemoListItem.FOB = _xmanode.InnerText;
                            }
                            // Uses the same parse, format and fallback rules as TxnDate.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(_xmanode.InnerText);
                                    if (ShortDateFormat == "United States")
                                    {
                                        CreditMemoListItem.ShipDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CreditMemoListItem.ShipDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    CreditMemoListItem.ShipDate = _xmanode.InnerText;
                                }

                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode _ShipMethodRef in _xmanode.ChildNodes)
                                {
                                    if (_ShipMethodRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.ShipMethodRefFullName = _ShipMethodRef.InnerText;
                                    }
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode _ItemSalesTaxRef in _xmanode.ChildNodes)
                                {
                                    if (_ItemSalesTaxRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.ItemSalesTaxRefFullName = _ItemSalesTaxRef.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays text, unlike the amounts below, so a
                            // non-numeric value here cannot stop the record from being added.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                CreditMemoListItem.SalesTaxPercentage = _xmanode.InnerText;
                            }
                            // Header amounts are converted without a try block. Text that does not
                            // parse as a decimal throws out of this method, and the current record
                            // is not added.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // With InvariantCulture, the period is always the decimal
                                // separator, whatever the machine's own culture. Example: "125.50"
                                // becomes 125.50m even on a machine whose culture writes decimals
                                // with a comma.
                                CreditMemoListItem.TotalAmount = Convert.ToDecimal(_xmanode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CreditRemaining uses the same unguarded invariant parse. An empty
                            // element throws and ends the whole method, so this memo and every
                            // memo after it are not added.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                CreditMemoListItem.CreditRemaining = Convert.ToDecimal(_xmanode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode _CurrencyRef in _xmanode.ChildNodes)
                                {
                                    if (_CurrencyRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.CurrencyRefFullName = _CurrencyRef.InnerText;
                                    }
                                }
                            }
                            // Uses the same unguarded conversion as TotalAmount.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                CreditMemoListItem.ExchangeRate = Convert.ToDecimal(_xmanode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The home-currency amount is parsed the same unguarded way.
                            // ExchangeRate is not applied to any value in this method; each amount
                            // is stored exactly as given in the reply.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                CreditMemoListItem.CreditRemainingInHomeCurrency = Convert.ToDecimal(_xmanode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Memo text is stored whole, with no length cut, unlike line IDs and
                            // item names.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                            {
                                CreditMemoListItem.Memo = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode _CustomerMsgRef in _xmanode.ChildNodes)
                                {
                                    if (_CustomerMsgRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.CustomerMsgRefFullName = _CustomerMsgRef.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are stored as raw
                            // text, the same way as IsPending.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                CreditMemoListItem.IsToBePrinted = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                CreditMemoListItem.IsToBeEmailed = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                CreditMemoListItem.IsTaxIncluded = _xmanode.InnerText;
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode _CustomerSalesTaxCodeRef in _xmanode.ChildNodes)
                                {
                                    if (_CustomerSalesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        CreditMemoListItem.CustomerSalesTaxCodeRefFullName = _CustomerSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child is read. If several LinkedTxn elements are
                                // present, the last one's ID is what remains.
                                foreach (XmlNode _LinkedTxn in _xmanode.ChildNodes)
                                {
                                    // Children of LinkedTxn other than TxnID are passed over, and
                                    // LinkedTxnID is a single field rather than an array.
                                    if (_LinkedTxn.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    {
                                        CreditMemoListItem.LinkedTxnID = _LinkedTxn.InnerText;
                                    }
                                }
                            }
                            // A top-level line fills slot GroupLineIndex of each line array.
                            // Fields the line lacks stay null in that slot, which keeps the arrays
                            // aligned by position.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // The slot is fixed for the whole line before its children are
                                // read. The order of the children inside one line therefore does
                                // not change where each value lands.
                                foreach (XmlNode _CreditMemoLineRet in _xmanode.ChildNodes)
                                {
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to the first 36
                                        // and then trimmed. Example: a 40-character value keeps
                                        // characters 0 to 35.
                                        if (_CreditMemoLineRet.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) drops everything from index
                                            // 36 onward, the same result as Substring(0, 36).
                                            CreditMemoListItem.TxnLineID[GroupLineIndex] = _CreditMemoLineRet.InnerText.Remove(36, _CreditMemoLineRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored untouched,
                                            // without the Trim applied to the cut ones. Any
                                            // surrounding spaces are kept only in this branch.
                                            CreditMemoListItem.TxnLineID[GroupLineIndex] = _CreditMemoLineRet.InnerText;
                                        }
                                    }
                                    // Only the FullName child of ItemRef is read. Any other child
                                    // of the reference is passed over.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode _xmlnode in _CreditMemoLineRet.ChildNodes)
                                        {
                                            if (_xmlnode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to 25
                                                // and trimmed. Example: a 30-character name loses
                                                // its last 5 characters.
                                                if (_xmlnode.InnerText.Length > 25)
                                                {
                                                    CreditMemoListItem.ItemRefFullName[GroupLineIndex] = _xmlnode.InnerText.Remove(25, _xmlnode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored as
                                                    // received, without trimming.
                                                    CreditMemoListItem.ItemRefFullName[GroupLineIndex] = _xmlnode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                    {
                                        // Descriptions are stored whole. A line without a Desc
                                        // child leaves this slot null.
                                        CreditMemoListItem.Desc[GroupLineIndex] = _CreditMemoLineRet.InnerText;
                                    }
                                    // If the quantity text does not convert, the exception is
                                    // swallowed and the slot stays null, so one bad line does not
                                    // drop the whole memo.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Example: the text "2.5" becomes 2.5m. Empty or
                                            // non-numeric text throws inside the try and is
                                            // discarded there.
                                            CreditMemoListItem.Quantity[GroupLineIndex] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The UnitOfMeasure tag is stored in the UOM array at the same
                                    // slot as the line's other fields.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        CreditMemoListItem.UOM[GroupLineIndex] = _CreditMemoLineRet.InnerText;

                                    }
                                    // Same rule as Quantity: a failed conversion leaves the slot
                                    // null.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            CreditMemoListItem.Rate[GroupLineIndex] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // Same rule as Quantity: a failed conversion leaves the slot
                                    // null.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            CreditMemoListItem.Amount[GroupLineIndex] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site name goes into the current line's slot. A
                                    // line without a site keeps null there.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode _xmlnode in _CreditMemoLineRet.ChildNodes)
                                        {
                                            if (_xmlnode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                CreditMemoListItem.InventorySiteRefFullName[GroupLineIndex] = _xmlnode.InnerText;
                                            }
                                        }
                                    }
                                    // Uses the same parse, format and fallback rules as the header
                                    // dates, but stores the result per line.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Unlike the numeric fields, a failed parse here does
                                            // not leave null: the catch below stores the raw text
                                            // in the slot.
                                            DateTime dt = Convert.ToDateTime(_CreditMemoLineRet.InnerText);
                                            if (ShortDateFormat == "United States")
                                            {
                                                CreditMemoListItem.ServiceDate[GroupLineIndex] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                CreditMemoListItem.ServiceDate[GroupLineIndex] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            CreditMemoListItem.ServiceDate[GroupLineIndex] = _CreditMemoLineRet.InnerText;
                                        }
                                    }
                                    // The tax code FullName is stored once per line. The
                                    // memo-level tax code goes to CustomerSalesTaxCodeRefFullName
                                    // instead.
                                    if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode _xmlnode in _CreditMemoLineRet.ChildNodes)
                                        {
                                            if (_xmlnode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                CreditMemoListItem.SalesTaxCodeRefFullName[GroupLineIndex] = _xmlnode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances once per line element, even when the line had none of
                                // the recognised children. Slot positions therefore match the
                                // order of lines in the reply.
                                GroupLineIndex = GroupLineIndex + 1;
                            }
                            // Group elements do not advance GroupLineIndex, so top-level line
                            // slots stay contiguous even when groups sit between lines. Example:
                            // the children line, group, line fill TxnLineID slots 0 and 1 and
                            // GroupTxnLineID slot 0.
                            if (_xmanode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // Counts the line elements nested inside the groups, carrying on
                                // from the previous group. It indexes the GroupLine arrays.
                                foreach (XmlNode _CreditMemoLineGroupRet in _xmanode.ChildNodes)
                                {
                                    // Uses the same 36-character cut as the top-level line IDs.
                                    // Here the result is stored per group.
                                    if (_CreditMemoLineGroupRet.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // The group's own TxnLineID is stored in GroupTxnLineID at
                                        // the group's index. It never writes to the top-level
                                        // TxnLineID array.
                                        if (_CreditMemoLineGroupRet.InnerText.Length > 36)
                                        {
                                            CreditMemoListItem.GroupTxnLineID[GroupLineIndexWithinGroup] = _CreditMemoLineGroupRet.InnerText.Remove(36, _CreditMemoLineGroupRet.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CreditMemoListItem.GroupTxnLineID[GroupLineIndexWithinGroup] = _CreditMemoLineGroupRet.InnerText;
                                        }
                                    }
                                    if (_CreditMemoLineGroupRet.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        // The group's name is kept in full. Unlike ItemRef on
                                        // top-level lines, no 25-character cut is applied.
                                        foreach (XmlNode _ItemGroupRef in _CreditMemoLineGroupRet.ChildNodes)
                                        {
                                            if (_ItemGroupRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                CreditMemoListItem.GroupItemRefFullName[GroupLineIndexWithinGroup] = _ItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested CreditMemoLineRet fills slot GroupLine of the
                                    // GroupLine arrays. Unmatched fields stay null.
                                    if (_CreditMemoLineGroupRet.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // Parses each nested line the same way as a top-level
                                        // line, but writes its values into the GroupLine arrays at
                                        // slot GroupLine.
                                        foreach (XmlNode _CreditMemoLineRet in _CreditMemoLineGroupRet.ChildNodes)
                                        {
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                // Uses the same 36-character cut and trim as the
                                                // other line IDs.
                                                if (_CreditMemoLineRet.InnerText.Length > 36)
                                                {
                                                    CreditMemoListItem.GroupLineTxnLineID[GroupLine] = _CreditMemoLineRet.InnerText.Remove(36, _CreditMemoLineRet.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CreditMemoListItem.GroupLineTxnLineID[GroupLine] = _CreditMemoLineRet.InnerText;
                                                }
                                            }
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode _ItemRef in _CreditMemoLineRet.ChildNodes)
                                                {
                                                    if (_ItemRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Nested item names are stored as received, without
                                                        // the 25-character cut applied to top-level lines.
                                                        CreditMemoListItem.GroupLineItemRefFullName[GroupLine] = _ItemRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            {
                                                CreditMemoListItem.GroupLineDesc[GroupLine] = _CreditMemoLineRet.InnerText;
                                            }
                                            // Same rule as the top-level Quantity: a failed
                                            // conversion leaves the slot null.
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A failed nested quantity conversion leaves only
                                                    // this slot null. The nested line's other fields
                                                    // still fill normally.
                                                    CreditMemoListItem.GroupLineQuantity[GroupLine] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                CreditMemoListItem.GroupLineUOM[GroupLine] = _CreditMemoLineRet.InnerText;

                                            }
                                            // Same rule as the top-level Rate: a failed conversion
                                            // leaves the slot null.
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    CreditMemoListItem.GroupLineRate[GroupLine] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Same rule as the top-level Amount: a failed
                                            // conversion leaves the slot null.
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    CreditMemoListItem.GroupLineAmount[GroupLine] = Convert.ToDecimal(_CreditMemoLineRet.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Uses the same region-based format and raw-text
                                            // fallback as the other dates.
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dt = Convert.ToDateTime(_CreditMemoLineRet.InnerText);
                                                    if (ShortDateFormat == "United States")
                                                    {
                                                        CreditMemoListItem.GroupLineServiceDate[GroupLine] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        CreditMemoListItem.GroupLineServiceDate[GroupLine] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    // As with the top-level service date, text that does
                                                    // not parse is kept as received rather than left
                                                    // null.
                                                    CreditMemoListItem.GroupLineServiceDate[GroupLine] = _CreditMemoLineRet.InnerText;
                                                }
                                            }
                                            if (_CreditMemoLineRet.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode _SalesTaxCodeRef in _CreditMemoLineRet.ChildNodes)
                                                {
                                                    if (_SalesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        CreditMemoListItem.GroupLineSalesTaxCodeRefFullName[GroupLine] = _SalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // Records which group this nested line came from. The
                                        // group counter advances only after the whole group is
                                        // read, so it still holds the current group's index here.
                                        // Example: group 0 with two lines and group 1 with one
                                        // line give GroupLine slots 0, 1 and 2 with group indexes
                                        // 0, 0 and 1.
                                        CreditMemoListItem.GroupLineGroupIndex[GroupLine] = GroupLineIndexWithinGroup;
                                        // Advances only after a nested line element, not after
                                        // TxnLineID or ItemGroupRef children of the group.
                                        GroupLine = GroupLine + 1;
                                    }
                                }
                                // Advances once per group element, so each group's header fields
                                // land in their own slot.
                                GroupLineIndexWithinGroup = GroupLineIndexWithinGroup + 1;
                            }
                        }
                        // The entry is added only after all children are read. An exception while
                        // parsing a record leaves that record out.
                        Add(CreditMemoListItem);
                    }
                    else
                    {
                        // Returns as soon as a record finds cancellation pending, so later records
                        // are never read. On this path RemoveAll is not reached and the parsed
                        // document is not cleared.
                        return null;
                    }
                }
                #endregion
                // Drops the parsed nodes once every record has been copied into entries.
                doc.RemoveAll();
            }
            // The collection returns itself, holding any earlier contents plus the records added
            // by this call.
            return this;
        }
    }
}
