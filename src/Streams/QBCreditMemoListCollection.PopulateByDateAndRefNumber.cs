/*
 * Turns a credit memo query response into CreditMemoList records that are appended to this
 * collection. PopulateCreditMemoList fetches the response text through
 * QBCommonUtilities.GetListFromQuickBook and loads it into an XmlDocument. It then walks each
 * CreditMemoRet element, copying header values into scalar properties and line values into
 * parallel arrays that per-memo counters index. Group lines use a second set of arrays, and
 * GroupLineGroupIndex ties each sub-line back to its group. Between memos the method checks for
 * cancellation on a background worker of the open TransactionImporter form, and it keeps the raw
 * response in XmlFileData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using BriveVel;
using System.Xml;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Collects one CreditMemoList per CreditMemoRet element of a credit memo query. Each call
    /// appends to this same instance, so calling it twice without clearing keeps the earlier
    /// records.
    /// </summary>
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {

        /// <summary>
        /// Queries the company file for credit memos in the given date or reference range and
        /// returns this collection filled with them. It returns null if the user cancels part way.
        /// Records added before the cancel stay in the collection even though the caller gets null.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // The response is later compared to string.Empty with !=, so only an exactly empty
            // string skips parsing. Any other text, including whitespace alone, goes on to
            // LoadXml.
            string CreditMemoListXmlData = string.Empty;
            // The query runs before the cancellation check, so a cancel requested during it is
            // only seen once the first record is about to be parsed.
            CreditMemoListXmlData = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // The variable is declared once outside the loop but gets a new instance at the top of
            // each memo's loop body. No arrays or values carry over from one memo to the next.
            CreditMemoList creditMemoList;
            // The loader form is looked up by its open-form name, and its background worker is the
            // one checked for cancellation. The cast and the member access assume the form is
            // open. If it is not, this line throws before any record is read.
            TransactionImporter.TransactionImporter ti = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is taken once per call and reused for every memo. It is fetched
            // before the empty-response test, so even a call that gets no data needs the form to
            // be open.
            BackgroundWorker objbackgroundWorkerQBCreditMemoLoader = ti.backgroundWorkerQBItemLoader;
            // An empty response adds nothing and returns the collection unchanged, not null.
            if (CreditMemoListXmlData != string.Empty)
            {
                // The document is created only for a non-empty response. Within this call it is
                // loaded, walked, and then cleared with RemoveAll after the loop.
                XmlDocument creditMemoListXmldoc = new XmlDocument();
                // This local Country only chooses the date format. It is separate from
                // creditMemoList.Country and creditMemoList.ShipCountry, which hold the address
                // countries read from each memo.
                string Country = string.Empty;
                // The date format is picked once per call from the machine's region English name,
                // not from the company file or the memo's own address country. The English name
                // does not follow the UI language, so the equality test below matches only when that name
                // reads exactly "United States".
                Country = RegionInfo.CurrentRegion.EnglishName;
                // LoadXml throws XmlException on malformed text. That happens before XmlFileData
                // is assigned, so a malformed response adds no records and leaves XmlFileData
                // holding whatever it held before this call.
                creditMemoListXmldoc.LoadXml(CreditMemoListXmlData);
                // Keeps the raw response on the instance. It is overwritten on every call that
                // gets a non-empty response.
                XmlFileData = CreditMemoListXmlData;
                // GetElementsByTagName searches the whole document at any depth, so every
                // CreditMemoRet element is picked up wherever it is nested.
                XmlNodeList creditMemoListNodeList = creditMemoListXmldoc.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());
                // Each memo is handled on its own, with its counters, arrays and record rebuilt
                // for every node. The node list belongs to the loaded document, which is cleared
                // only after the loop ends.
                foreach (XmlNode CreditMemoNode in creditMemoListNodeList)
                {
                    // Cancellation is checked once per memo, before parsing begins. A memo already
                    // being parsed is always finished and added.
                    if (!objbackgroundWorkerQBCreditMemoLoader.CancellationPending)
                    {
                        // Index of the next free slot in the plain line arrays, such as TxnLineID,
                        // ItemRefFullName and Quantity. It starts at zero for every memo, so the
                        // first CreditMemoLineRet of each memo lands in slot 0.
                        int creditMemoLineCount = 0;
                        // Index of the next slot in the group header arrays GroupTxnLineID and
                        // GroupItemRefFullName. It is also the value written into
                        // GroupLineGroupIndex for that group's sub-lines.
                        int creditMemoGroupCount = 0;
                        // Index into the GroupLine* arrays. Unlike the group counter, it is never
                        // reset between groups of one memo, so it numbers every sub-line of the
                        // memo in document order.
                        int creditMemoGroupLineCount = 0;
                        // The path CreditMemoLineGroupRet/CreditMemoLineRet, evaluated from the
                        // memo node, counts the sub-lines of all groups together, which matches
                        // how creditMemoGroupLineCount runs across groups. For example, 10
                        // children with two groups of 7 sub-lines each gives Math.Max(10, 14) = 14
                        // slots. Sizing by the child count alone would throw
                        // IndexOutOfRangeException at the eleventh sub-line.
                        int groupLineSize = Math.Max(CreditMemoNode.ChildNodes.Count, CreditMemoNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // Header fields that the memo lacks keep whatever defaults CreditMemoList
                        // gives them, because the loop below assigns a field only when its element
                        // is present.
                        creditMemoList = new CreditMemoList();
                        // Every per-line array is sized to the memo's child-node count. This is an
                        // upper bound on the number of line and group elements, because each line
                        // or group is one child. For example, a memo with 30 children gets 30
                        // slots even if only 4 are lines. Slots that are not filled stay null.
                        creditMemoList.Amount = new decimal?[CreditMemoNode.ChildNodes.Count];
                        // Like the other plain line arrays, Desc is indexed by
                        // creditMemoLineCount. A line with no Desc element leaves its slot null,
                        // but the counter still moves on.
                        creditMemoList.Desc = new string[CreditMemoNode.ChildNodes.Count];
                        // Group headers use this same per-memo size; the GroupLine* arrays get
                        // groupLineSize slots, enough for every sub-line of the memo's groups.
                        creditMemoList.GroupItemRefFullName = new string[CreditMemoNode.ChildNodes.Count];
                        // From here each array sized by groupLineSize is indexed by
                        // creditMemoGroupLineCount, so slot i across all GroupLine* arrays
                        // describes one sub-line.
                        creditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        creditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        creditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        creditMemoList.GroupLineDesc = new string[groupLineSize];
                        creditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        creditMemoList.GroupLineUOM = new string[groupLineSize];
                        // Because the type is int?, unused slots read as null, which cannot be
                        // confused with membership in group 0.
                        creditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        // Group header arrays are indexed by creditMemoGroupCount. Each group is
                        // one child element of the memo, so the child count bounds the number of
                        // groups.
                        creditMemoList.GroupTxnLineID = new string[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.ItemRefFullName = new string[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.Rate = new decimal?[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.InventorySiteRefFullName = new string[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.SalesTaxCodeRefFullName = new string[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.ServiceDate = new string[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.TxnLineID = new string[CreditMemoNode.ChildNodes.Count];
                        // Quantity, Rate and Amount are decimal? arrays, so a missing or
                        // unparsable value stays null instead of reading as 0.
                        creditMemoList.Quantity = new decimal?[CreditMemoNode.ChildNodes.Count];
                        creditMemoList.UOM = new string[CreditMemoNode.ChildNodes.Count];
                        // Children are matched by element name in document order. When a
                        // single-value element appears more than once, the last one wins.
                        foreach (XmlNode creditMemoDetail in CreditMemoNode.ChildNodes)
                        {
                            // Only a TxnID that is a direct child of the memo lands here. The
                            // TxnID inside LinkedTxn sits one level deeper and is read separately
                            // into LinkedTxnID.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                            {
                                creditMemoList.TxnID = creditMemoDetail.InnerText;
                            }
                            // Reference elements are read the same way throughout: only the
                            // FullName child is kept, and every other child is ignored. A
                            // reference without FullName leaves its field unset.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // The class reference follows the same FullName-only pattern as the
                            // customer reference above.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ClassRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ARAccountRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // The template is kept by full name only, in the same way as the other
                            // references.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TemplateRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // Dates are reformatted to MM/dd/yyyy or dd/MM/yyyy as strings.
                            // Convert.ToDateTime parses with the current culture, so the qbXML
                            // yyyy-MM-dd form is what it is expected to read.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // On success the date is rewritten in the chosen order. On any
                                    // failure the catch keeps the element text unchanged, so
                                    // TxnDate can hold either form and the string type does not
                                    // show which one.
                                    DateTime txnDate = Convert.ToDateTime(creditMemoDetail.InnerText);
                                    // This is an ordinal string comparison. Any other region name,
                                    // including other English-speaking regions, falls to the
                                    // day-first branch.
                                    if (Country == "United States")
                                    {
                                        // Month, then day, then a four-digit year, each
                                        // zero-padded to its width.
                                        creditMemoList.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // In a custom format string '/' stands for the current
                                        // culture's date separator, so with a culture whose
                                        // separator is a dot or dash the stored text uses that
                                        // character instead of a slash. The same applies to the
                                        // month-first branch.
                                        creditMemoList.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The catch names no exception type, so every parse failure
                                    // ends here, not only a badly formatted date.
                                    creditMemoList.TxnDate = creditMemoDetail.InnerText;
                                }
                            }                            
                            // The reference number is stored as raw text, with no trimming or
                            // length cut, unlike the line IDs and item names.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                            {
                                creditMemoList.RefNumber = creditMemoDetail.InnerText;
                            }
                            // Six address parts are read: Addr1, Addr2, City, State, PostalCode
                            // and Country. Any other child of the address element is skipped.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        creditMemoList.Addr1 = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.Addr2 = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.City = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.State = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.PostalCode = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        // This is the bill-to country from the memo. It is kept
                                        // apart from the local Country that picks the date format.
                                        creditMemoList.Country = refChild.InnerText;
                                    }
                                }
                            }
                            // The same six parts as the bill address are read, but they are
                            // written to the Ship* properties, so the two addresses never share a
                            // field.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        creditMemoList.ShipAddr1 = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        creditMemoList.ShipAddr2 = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        creditMemoList.ShipCity = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        creditMemoList.ShipState = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        creditMemoList.ShipPostalCode = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        creditMemoList.ShipCountry = refChild.InnerText;
                                    }
                                }
                            }
                            // Flags such as this one are copied as raw element text and not parsed
                            // to bool. The property holds whatever text the response contains.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                            {
                                creditMemoList.IsPending = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                            {
                                creditMemoList.PONumber = creditMemoDetail.InnerText;
                            }
                            // The terms reference keeps only its FullName, like the other
                            // references.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.TermsRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    // This uses the same parse-and-reformat pattern as TxnDate,
                                    // with the same raw-text fallback when parsing fails.
                                    DateTime dueDate = Convert.ToDateTime(creditMemoDetail.InnerText);
                                    if (Country == "United States")
                                    {
                                        creditMemoList.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditMemoList.DueDate = dueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    creditMemoList.DueDate = creditMemoDetail.InnerText;
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    // This matches the FullName name taken from QBSalesReceiptList
                                    // rather than QBCreditMemoList. It only works while both enums
                                    // give the same string.
                                    if (refChild.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        creditMemoList.SalesRepRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                            {
                                creditMemoList.FOB = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // The ship date goes through the same culture-dependent parse
                                    // and region-based output format as the transaction and due
                                    // dates.
                                    DateTime shipDate= Convert.ToDateTime(creditMemoDetail.InnerText);
                                    if (Country == "United States")
                                    {
                                        creditMemoList.ShipDate = shipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditMemoList.ShipDate = shipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When the ship date cannot be parsed, the raw text is stored,
                                    // so this field can differ in format from a successfully
                                    // parsed one.
                                    creditMemoList.ShipDate = creditMemoDetail.InnerText;
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ShipMethodRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // The sales tax item is kept by full name only. The percentage and
                            // total are read from their own elements further down.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.ItemSalesTaxRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // The percentage is kept as raw text and is not converted to a number.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                creditMemoList.SalesTaxPercentage = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // Unlike the line amounts, header amounts are converted without a
                                // try. Text that is not a number throws out of the whole call, and
                                // the memos already added stay in the collection.
                                creditMemoList.TotalAmount = Convert.ToDecimal(creditMemoDetail.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                // With the invariant culture a period is always the decimal mark,
                                // whatever the machine's culture. For example, the text 12.50
                                // becomes 12.50m even where a comma is the local decimal mark.
                                creditMemoList.CreditRemaining = Convert.ToDecimal(creditMemoDetail.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CurrencyRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate is converted without a try as well, so an empty
                                // ExchangeRate element throws FormatException and ends the whole
                                // call.
                                creditMemoList.ExchangeRate = Convert.ToDecimal(creditMemoDetail.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                // This amount is parsed the same way as CreditRemaining, invariant
                                // culture and no fallback.
                                creditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(creditMemoDetail.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                            {
                                // The memo text is copied whole, line breaks and spacing included,
                                // with no length cut.
                                creditMemoList.Memo = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        creditMemoList.CustomerMsgRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                // The element text is copied as-is, the same as IsToBePrinted and
                                // IsTaxIncluded.
                                creditMemoList.IsToBePrinted = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                creditMemoList.IsToBeEmailed = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                creditMemoList.IsTaxIncluded = creditMemoDetail.InnerText;
                            }
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        // Only the full name of the customer's tax code is kept.
                                        // Each line's own tax code goes into
                                        // SalesTaxCodeRefFullName at that line's index.
                                        creditMemoList.CustomerSalesTaxCodeRefFullName = refChild.InnerText;
                                    }
                                }
                            }
                            // Only one linked transaction ID is kept. When there are several
                            // LinkedTxn elements, the last one overwrites the others.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    {
                                        creditMemoList.LinkedTxnID = refChild.InnerText;
                                    }
                                }
                            }
                            // Each CreditMemoLineRet fills the slot at creditMemoLineCount across
                            // all the line arrays, so index i in TxnLineID, ItemRefFullName,
                            // Quantity and the rest describes the same line. A field the line
                            // lacks leaves that slot null.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // Children of a line are matched by name. If one line has the same
                                // field twice, the later value overwrites the same slot, because
                                // the counter moves only after the whole line.
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Line IDs are cut to their first 36 characters and then
                                        // trimmed. For example, a 40-character ID keeps characters
                                        // 0 to 35.
                                        if (refChild.InnerText.Length > 36)
                                        {
                                            creditMemoList.TxnLineID[creditMemoLineCount] = (refChild.InnerText.Remove(36, refChild.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer take this branch and
                                            // are stored untrimmed. Only longer IDs are trimmed
                                            // after the cut.
                                            creditMemoList.TxnLineID[creditMemoLineCount] = refChild.InnerText;
                                        }
                                        
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in refChild.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to 25
                                                // and trimmed. The group item names below are not
                                                // cut.
                                                if (childNode.InnerText.Length > 25)
                                                {
                                                    // Remove(25, Length - 25) keeps characters 0 to 24.
                                                    // For example, a 30-character name drops its last 5
                                                    // characters, and if character 24 is a space, Trim
                                                    // leaves 24 characters.
                                                    creditMemoList.ItemRefFullName[creditMemoLineCount] = (childNode.InnerText.Remove(25, childNode.InnerText.Length - 25)).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored as they
                                                    // are, including any surrounding spaces.
                                                    creditMemoList.ItemRefFullName[creditMemoLineCount] = childNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                    {
                                        // The description is copied whole, without the length cut
                                        // applied to item names.
                                        creditMemoList.Desc[creditMemoLineCount] = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        // Text that is not a number leaves the slot null instead
                                        // of stopping the load. The same holds for rate and
                                        // amount.
                                        try
                                        {
                                            // For example, the text 2.5 gives 2.5m. An empty
                                            // Quantity element throws inside the try, so the slot
                                            // keeps null.
                                            creditMemoList.Quantity[creditMemoLineCount] = Convert.ToDecimal(refChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        // The element is named UnitOfMeasure, but it is stored in
                                        // the UOM array. Group sub-lines map it the same way into
                                        // GroupLineUOM.
                                        creditMemoList.UOM[creditMemoLineCount] = refChild.InnerText;
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // The rate is parsed with the invariant culture, and a
                                            // failure leaves the slot null, the same as Quantity.
                                            creditMemoList.Rate[creditMemoLineCount] = Convert.ToDecimal(refChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount follows the same invariant parse and silent
                                            // null fallback as Quantity and Rate.
                                            creditMemoList.Amount[creditMemoLineCount] = Convert.ToDecimal(refChild.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in refChild.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Only plain lines read InventorySiteRef. The
                                                // sub-line loop below has no branch for it, and
                                                // there is no GroupLine array for it.
                                                creditMemoList.InventorySiteRefFullName[creditMemoLineCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // A line's service date goes through the same parse,
                                            // region-based format and raw-text fallback as the
                                            // header dates, and is stored at the line's index.
                                            DateTime serviceDate = Convert.ToDateTime(refChild.InnerText);
                                            if (Country == "United States")
                                            {
                                                creditMemoList.ServiceDate[creditMemoLineCount] = serviceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                creditMemoList.ServiceDate[creditMemoLineCount] = serviceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            creditMemoList.ServiceDate[creditMemoLineCount] = refChild.InnerText;
                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in refChild.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The line's tax code is stored at
                                                // creditMemoLineCount, so it lines up with the same
                                                // line's item, quantity and amount.
                                                creditMemoList.SalesTaxCodeRefFullName[creditMemoLineCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // The line counter advances once per line element, even if the
                                // element had no recognised children, so the indexes stay aligned
                                // with the document order of the lines.
                                creditMemoLineCount++;
                            }
                            // Groups are indexed by creditMemoGroupCount into the Group* arrays.
                            // Each group's sub-lines go into the GroupLine* arrays.
                            if (creditMemoDetail.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // The sub-line index carries on from the previous group. When a
                                // memo has more than one group, a later group's sub-lines follow
                                // the earlier group's entries.
                                foreach (XmlNode refChild in creditMemoDetail.ChildNodes)
                                {
                                    // This reads the group's own line ID, a direct child of the
                                    // group. The TxnLineID inside each nested CreditMemoLineRet is
                                    // handled further down.
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (refChild.InnerText.Length > 36)
                                        {
                                            // This uses the same 36-character cut as the plain
                                            // lines.
                                            creditMemoList.GroupTxnLineID[creditMemoGroupCount] = (refChild.InnerText.Remove(36, refChild.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            creditMemoList.GroupTxnLineID[creditMemoGroupCount] = refChild.InnerText;
                                        }
                                    }
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in refChild.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The group's item name is copied without the
                                                // 25-character cut used for plain line items.
                                                creditMemoList.GroupItemRefFullName[creditMemoGroupCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested line element becomes one sub-line entry at
                                    // creditMemoGroupLineCount. Its fields mirror the plain line
                                    // branch but go to the GroupLine* arrays.
                                    if (refChild.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode childNode in refChild.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (childNode.InnerText.Length > 36)
                                                {
                                                    creditMemoList.GroupLineTxnLineID[creditMemoGroupLineCount] = (childNode.InnerText.Remove(36, childNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    // Sub-line IDs of 36 characters or fewer are stored
                                                    // untrimmed, as with plain lines.
                                                    creditMemoList.GroupLineTxnLineID[creditMemoGroupLineCount] = childNode.InnerText;
                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode subRefChileNode in childNode.ChildNodes)
                                                {
                                                    // This matches the FullName name taken from
                                                    // QBInvoicesList. It relies on that enum giving the
                                                    // same string as the credit memo one.
                                                    if (subRefChileNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        creditMemoList.GroupLineItemRefFullName[creditMemoGroupLineCount] = subRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            {
                                                creditMemoList.GroupLineDesc[creditMemoGroupLineCount] = childNode.InnerText;
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // This is the same invariant parse as for plain
                                                    // lines. Failure leaves the sub-line's slot null.
                                                    creditMemoList.GroupLineQuantity[creditMemoGroupLineCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                creditMemoList.GroupLineUOM[creditMemoGroupLineCount] = childNode.InnerText;
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    creditMemoList.GroupLineRate[creditMemoGroupLineCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    creditMemoList.GroupLineAmount[creditMemoGroupLineCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // This is the same culture-dependent parse and
                                                    // region-based format as the other dates, and the
                                                    // raw text is kept on failure.
                                                    DateTime serviceDate = Convert.ToDateTime(childNode.InnerText);
                                                    if (Country == "United States")
                                                    {
                                                        creditMemoList.GroupLineServiceDate[creditMemoGroupLineCount] = serviceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        creditMemoList.GroupLineServiceDate[creditMemoGroupLineCount] = serviceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    creditMemoList.GroupLineServiceDate[creditMemoGroupLineCount] = childNode.InnerText;
                                                }
                                            }
                                            if (childNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode subRefChileNode in childNode.ChildNodes)
                                                {
                                                    if (subRefChileNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        // The sub-line's tax code is written at
                                                        // creditMemoGroupLineCount, so it aligns with that
                                                        // sub-line's other GroupLine* values.
                                                        creditMemoList.GroupLineSalesTaxCodeRefFullName[creditMemoGroupLineCount] = subRefChileNode.InnerText;
                                                    }
                                                }
                                            }
                                        }

                                        // Records which group a sub-line belongs to, because
                                        // sub-lines of every group share one index run. For
                                        // example, a first group with 2 sub-lines and a second
                                        // with 3 gives the values 0, 0, 1, 1, 1 in slots 0 to 4.
                                        // It is set after the field loop, so even a sub-line with
                                        // no recognised fields gets its group index.
                                        creditMemoList.GroupLineGroupIndex[creditMemoGroupLineCount] = creditMemoGroupCount;
                                        // The counter advances once per sub-line element, whatever
                                        // fields it held.
                                        creditMemoGroupLineCount++;
                                    }
                                }
                                // The group counter advances per group element, so the group
                                // header arrays stay aligned by group position.
                                creditMemoGroupCount++;
                            }
                        }
                        // The record is added only after all its children are read, so a memo that
                        // throws partway is never added.
                        this.Add(creditMemoList);
                    }
                    else
                    {
                        // Returning null here drops the reference to the records already parsed,
                        // but they remain in this instance.
                        return null;
                    }
                }
                // Frees the parsed document's nodes. XmlFileData still holds the raw text.
                creditMemoListXmldoc.RemoveAll();
            }
            // The same instance is returned, including any records from earlier calls.
            return this;
        }
    }
}
