/*
 * Reads credit memos for a date and reference-number range from the company file and turns each
 * returned CreditMemoRet element into a CreditMemoList record, which is appended to this
 * collection. ModifiedPopulateCreditMemoList gets the XML response text from QBCommonUtilities and
 * saves it for GetXmlFileData. It then walks each memo's child elements, copying header fields,
 * reformatting dates by region and filling parallel arrays: one set for plain lines and one set
 * for lines nested inside groups. Before each memo it checks the background worker on the open
 * TransactionImporter form for a cancel request, so that form must be open while the method runs.
 * On cancel it returns null, and memos already added stay in the collection. XmlFileData is the
 * only state the two methods share.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using QuickBookEntities;

namespace Streams
{
    /// <summary>
    /// Collection of credit memos read from the company file; each call appends to this same
    /// instance, so memos from an earlier call stay in it.
    /// </summary>
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// Queries credit memos in the given date and reference range and adds one record per memo.
        /// Returns null if the user cancels, or this collection, unchanged, when the query returns
        /// nothing.
        /// </summary>
        public Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate,
            DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // An empty response string is the signal that nothing came back and no memos are
            // added.
            string strQBData = string.Empty;

            //Get an Xml response from QuickBooks.
            strQBData = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate, FromRefnum,
                ToRefnum);

            // A new record is created for each memo, so values never carry over from the previous
            // one.
            CreditMemoList creditMemoList;

            // Reads the cancel flag from the worker on the open TransactionImporter form; with
            // that form closed the lookup gives null and reading the worker throws.
            TransactionImporter.TransactionImporter transactionImporter =
                       (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            //Reference of QuickBooks Item BackGroundWorker
            BackgroundWorker QBCreditMemoCollectionBackgroundWorker = transactionImporter.backgroundWorkerQBItemLoader;

            //If return value is empty then function will return the empty collection.
            if (strQBData != string.Empty)
            {
                // The parsed document is cleared after the loop, but the raw response text is kept
                // in XmlFileData.
                XmlDocument xmlCreditMemoData = new XmlDocument();
                // The region name decides the date format for every date field below.
                string currentRegion = string.Empty;

                // Only the English name "United States" gives month-first dates; any other region
                // gives day-first.
                currentRegion = RegionInfo.CurrentRegion.EnglishName;

                //Create a xml document with return value.
                xmlCreditMemoData.LoadXml(strQBData);
                // Saved before parsing the memos, so GetXmlFileData returns the latest response
                // even if parsing fails part way.
                XmlFileData = strQBData;

                //Get only credit memo ret for processing.
                XmlNodeList xmlNodeListOfInvoices = xmlCreditMemoData.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());

                //Loop through each Credit Memo Ret

                foreach (XmlNode xmlnodeCreditMemo in xmlNodeListOfInvoices)
                {
                    //Check whether cancellation is pending for background workers
                    if (!(QBCreditMemoCollectionBackgroundWorker.CancellationPending))
                    {
                        // Position of the next plain line in the per-line arrays; it resets for
                        // every memo.
                        int CrMemoCount = 0;
                        // Position of the next group in the group arrays; it resets for every
                        // memo.
                        int CrMemoGroupCount = 0;
                        // Position of the next slot in the group-line arrays; it resets for every
                        // memo. It counts nested lines across all the groups of one memo, so
                        // unlike CrMemoGroupCount it does not restart when a new group begins.
                        int CRCount = 0;
                        // Size for the group-line arrays: the larger of the memo's direct child
                        // count and the number of lines nested one level inside its groups, found
                        // with a relative path. For example, a memo with 12 children whose two
                        // groups hold 9 and 8 lines gives Max(12, 17) = 17 slots, which is enough
                        // for CRCount to run from 0 to 16.
                        int groupLineSize = Math.Max(xmlnodeCreditMemo.ChildNodes.Count, xmlnodeCreditMemo.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // Each per-line array has one slot per direct child of the memo, which
                        // covers every line and group at that level, since each of them is one
                        // child.
                        creditMemoList = new CreditMemoList();
                        // Every array is created fresh for each memo and starts with all slots
                        // null, so a slot that no line writes reads as null, not as zero or an
                        // empty string.
                        creditMemoList.Amount = new decimal?[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.Desc = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        // GroupItemRefFullName and GroupTxnLineID are indexed by CrMemoGroupCount,
                        // with one slot per group, so the child count is also large enough for
                        // them.
                        creditMemoList.GroupItemRefFullName = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        // The group-line arrays get groupLineSize slots, because lines nested
                        // inside groups are not children of the memo; the size covers every
                        // nested line.
                        creditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        creditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        // GroupLineServiceDate, like ServiceDate, holds already formatted text
                        // rather than a DateTime, so readers get month-first or day-first strings
                        // depending on the region.
                        creditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        creditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        creditMemoList.GroupLineDesc = new string[groupLineSize];
                        creditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        creditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        creditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        creditMemoList.GroupLineUOM = new string[groupLineSize];
                        // GroupLineGroupIndex ties each nested line back to the group slot it came
                        // from, which is how a group line is matched to its GroupTxnLineID and
                        // GroupItemRefFullName.
                        creditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        creditMemoList.GroupTxnLineID = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.ItemRefFullName = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.Rate = new decimal?[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.InventorySiteRefFullName = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.SalesTaxCodeRefFullName = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.ServiceDate = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.TxnLineID = new string[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.Quantity = new decimal?[xmlnodeCreditMemo.ChildNodes.Count];
                        creditMemoList.UOM = new string[xmlnodeCreditMemo.ChildNodes.Count];

                        //Loop though each credit memo childNodes
                        foreach (XmlNode xmlNodeofCreditMemo in xmlnodeCreditMemo.ChildNodes)
                        {
                            // Each child is tested against every field name and is not skipped
                            // after a match. A repeated tag keeps the last value.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                creditMemoList.TxnID = xmlNodeofCreditMemo.InnerText;
                            // Reference elements are not copied whole; only the text of their
                            // FullName child is kept and any other child is ignored. A reference
                            // with no FullName child leaves the property unset.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                                foreach (XmlNode xmlNodeOfCustomerRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfCustomerRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.CustomerRefFullName = xmlNodeOfCustomerRef.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                                foreach (XmlNode xmlNodeOfClassRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfClassRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.ClassRefFullName = xmlNodeOfClassRef.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                                foreach (XmlNode xmlNodeOfARAccountRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfARAccountRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.ARAccountRefFullName = xmlNodeOfARAccountRef.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                                foreach (XmlNode xmlNodeoftemplateRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeoftemplateRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.TemplateRefFullName = xmlNodeoftemplateRef.InnerText;
                            // The date is parsed with the current culture and written back in the
                            // regional format. For example, 2024-03-05 becomes 03/05/2024 in the
                            // US and 05/03/2024 elsewhere.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString())) 
                                try
                                {
                                    // Convert.ToDateTime reads the text with the current culture,
                                    // so an ambiguous text such as 05/03/2024 can be read as
                                    // different days in different regions, while an ISO text such
                                    // as 2024-03-05 reads the same everywhere.
                                    DateTime TxnDate = Convert.ToDateTime(xmlNodeofCreditMemo.InnerText);
                                    // currentRegion is read once per call, so every date of every
                                    // memo in one call is written in the same format.
                                    if (currentRegion == "United States")
                                        creditMemoList.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Text that cannot be parsed is kept exactly as received, so a
                                    // bad date never stops the import.
                                    creditMemoList.TxnDate = xmlNodeofCreditMemo.InnerText;
                                }
                            // The reference number is kept as text, so leading zeros or letters
                            // stay exactly as received.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                                creditMemoList.RefNumber = xmlNodeofCreditMemo.InnerText;
                            // Of the bill address, only Addr1, Addr2, City, State, PostalCode and
                            // Country are kept. Each child is matched by name, so their order does
                            // not matter, and a missing child leaves its property unset.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                                foreach (XmlNode xmlNodeOfBillAddress in xmlNodeofCreditMemo.ChildNodes)
                                {
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                        creditMemoList.Addr1 = xmlNodeOfBillAddress.InnerText;
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                        creditMemoList.Addr2 = xmlNodeOfBillAddress.InnerText;
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                        creditMemoList.City = xmlNodeOfBillAddress.InnerText;
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                        creditMemoList.State = xmlNodeOfBillAddress.InnerText;
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                        creditMemoList.PostalCode = xmlNodeOfBillAddress.InnerText;
                                    if (xmlNodeOfBillAddress.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                        creditMemoList.Country = xmlNodeOfBillAddress.InnerText;
                                }

                            // The ship address is matched with the same child names as the bill
                            // address but writes to the Ship-prefixed properties, so the two
                            // addresses never overwrite each other.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                                foreach (XmlNode xmlNodeOfShipAddress in xmlNodeofCreditMemo.ChildNodes)
                                {
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                        creditMemoList.ShipAddr1 = xmlNodeOfShipAddress.InnerText;
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                        creditMemoList.ShipAddr2 = xmlNodeOfShipAddress.InnerText;
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                        creditMemoList.ShipCity = xmlNodeOfShipAddress.InnerText;
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                        creditMemoList.ShipState = xmlNodeOfShipAddress.InnerText;
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                        creditMemoList.ShipPostalCode = xmlNodeOfShipAddress.InnerText;
                                    if (xmlNodeOfShipAddress.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                        creditMemoList.ShipCountry = xmlNodeOfShipAddress.InnerText;
                                }

                            // Flags such as this one are stored as the raw element text and are
                            // not converted to bool.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                                creditMemoList.IsPending = xmlNodeofCreditMemo.InnerText;
                            // The PO number is copied as text with no length limit or format
                            // check.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                                creditMemoList.PONumber = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                                foreach (XmlNode xmlNodeoftermsRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeoftermsRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.TermsRefFullName = xmlNodeoftermsRef.InnerText;
                            // The due date goes through the same conversion as TxnDate: it is
                            // parsed with the current culture, written month-first only for the
                            // United States, and kept raw if parsing fails.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(xmlNodeofCreditMemo.InnerText);
                                    if (currentRegion == "United States")
                                        creditMemoList.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.DueDate = dueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    creditMemoList.DueDate = xmlNodeofCreditMemo.InnerText;
                                }
                            // The FullName tag name here comes from the sales receipt list
                            // enumeration rather than the credit memo list, so the match depends
                            // on both giving the same text.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                                foreach (XmlNode xmlNodeOfSalesRepRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfSalesRepRef.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                        creditMemoList.SalesRepRefFullName = xmlNodeOfSalesRepRef.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                                creditMemoList.FOB = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                                try
                                {
                                    DateTime shipDate = Convert.ToDateTime(xmlNodeofCreditMemo.InnerText);
                                    if (currentRegion == "United States")
                                        creditMemoList.ShipDate = shipDate.ToString("MM/dd/yyyy");
                                    else
                                        creditMemoList.ShipDate = shipDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // As with the other dates, text that does not parse is stored
                                    // unchanged, so ShipDate may hold either a formatted date or
                                    // the raw text.
                                    creditMemoList.ShipDate = xmlNodeofCreditMemo.InnerText;
                                }
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                                foreach (XmlNode xmlNodeOfShipMethodRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfShipMethodRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.ShipMethodRefFullName = xmlNodeOfShipMethodRef.InnerText;
                            // Only the memo-level sales tax item is read here; per-line tax codes
                            // are read inside the line blocks further down.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                                foreach (XmlNode xmlNodeOfItemSalesTaxRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfItemSalesTaxRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.ItemSalesTaxRefFullName = xmlNodeOfItemSalesTaxRef.InnerText;
                            // The percentage is kept as text and is never parsed, so a value that
                            // could not convert does not stop the method here.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                                creditMemoList.SalesTaxPercentage = xmlNodeofCreditMemo.InnerText;
                            // These amounts have no try block, so a value that does not parse
                            // throws and ends the whole method.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                                creditMemoList.TotalAmount = Convert.ToDecimal(xmlNodeofCreditMemo.InnerText, CultureInfo.InvariantCulture);
                            // The invariant culture makes the decimal point always '.', so text
                            // such as 12.50 reads as 12.50 in every region, even where the local
                            // separator is a comma.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                                creditMemoList.CreditRemaining = Convert.ToDecimal(xmlNodeofCreditMemo.InnerText, CultureInfo.InvariantCulture);
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                                foreach (XmlNode xmlNodeOfCurrencyRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfCurrencyRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.CurrencyRefFullName = xmlNodeOfCurrencyRef.InnerText;
                            // Like the totals, ExchangeRate and CreditRemainingInHomeCurrency are
                            // unguarded. An element that is present but empty throws
                            // FormatException, which ends the call; memos added before that point
                            // stay in the collection.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                                creditMemoList.ExchangeRate = Convert.ToDecimal(xmlNodeofCreditMemo.InnerText, CultureInfo.InvariantCulture);
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                                creditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(xmlNodeofCreditMemo.InnerText, CultureInfo.InvariantCulture);
                            // The memo text is copied whole.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                                creditMemoList.Memo = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                                foreach (XmlNode xmlNodeOfCustomerMsgRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfCustomerMsgRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.CustomerMsgRefFullName = xmlNodeOfCustomerMsgRef.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                                creditMemoList.IsToBePrinted = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                                creditMemoList.IsToBeEmailed = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                                creditMemoList.IsTaxIncluded = xmlNodeofCreditMemo.InnerText;
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                                foreach (XmlNode xmlNodeOfCustomerSalesTaxCodeRef in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfCustomerSalesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        creditMemoList.CustomerSalesTaxCodeRefFullName = xmlNodeOfCustomerSalesTaxCodeRef.InnerText;
                            // If there are several linked transactions, only the last TxnID is
                            // kept.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                                foreach (XmlNode xmlNodeOfLinkedTxn in xmlNodeofCreditMemo.ChildNodes)
                                    if (xmlNodeOfLinkedTxn.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                        creditMemoList.LinkedTxnID = xmlNodeOfLinkedTxn.InnerText;
                            // Each plain line fills slot CrMemoCount of every per-line array.
                            // Slots for fields the line lacks stay null.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                {
                                    // The line's children are scanned in order and each known tag
                                    // writes slot CrMemoCount. A tag that appears twice in one
                                    // line overwrites the earlier value.
                                    foreach (XmlNode xmlNodeOfInvoiceLineRet in xmlNodeofCreditMemo.ChildNodes)
                                    {
                                        if (xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                        {
                                            // Ids longer than 36 characters are cut to 36 and
                                            // trimmed. For example, a 40-character id keeps its
                                            // first 36 characters.
                                            if (xmlNodeOfInvoiceLineRet.InnerText.Length > 36)
                                                creditMemoList.TxnLineID[CrMemoCount] = xmlNodeOfInvoiceLineRet.InnerText.Remove(36, xmlNodeOfInvoiceLineRet.InnerText.Length - 36).Trim();
                                            else
                                                creditMemoList.TxnLineID[CrMemoCount] = xmlNodeOfInvoiceLineRet.InnerText;
                                        }
                                        // Item names longer than 25 characters are cut to 25 and
                                        // then trimmed. For example, a 30-character name whose
                                        // 25th character is a space ends up at 24 characters or
                                        // fewer. Names of 25 characters or fewer are stored
                                        // untrimmed.
                                        if (xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            foreach (XmlNode xmlNodeOfItemRef in xmlNodeOfInvoiceLineRet.ChildNodes)
                                                if (xmlNodeOfItemRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    if (xmlNodeOfItemRef.InnerText.Length > 25)
                                                        creditMemoList.ItemRefFullName[CrMemoCount] = xmlNodeOfItemRef.InnerText.Remove(25, xmlNodeOfItemRef.InnerText.Length - 25).Trim();
                                                    else
                                                        creditMemoList.ItemRefFullName[CrMemoCount] = xmlNodeOfItemRef.InnerText;
                                        // The description is kept whole with no length limit,
                                        // unlike the line id and the item name.
                                        if (xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            creditMemoList.Desc[CrMemoCount] = xmlNodeOfInvoiceLineRet.InnerText;
                                        // A bad number is skipped, so the slot stays null rather
                                        // than stopping the import.
                                        if (xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            try
                                            {
                                                creditMemoList.Quantity[CrMemoCount] = Convert.ToDecimal(xmlNodeOfInvoiceLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }

                                        // The unit of measure is stored as text and is not checked
                                        // against Quantity.
                                        if (xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            creditMemoList.UOM[CrMemoCount] = xmlNodeOfInvoiceLineRet.InnerText;
                                        if(xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            try
                                            {
                                                creditMemoList.Rate[CrMemoCount] = Convert.ToDecimal(xmlNodeOfInvoiceLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        // Amount, like Quantity and Rate, is parsed with the
                                        // invariant culture and left null if parsing fails. It is
                                        // taken as given and not recomputed from quantity and
                                        // rate.
                                        if(xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            try
                                            {
                                                creditMemoList.Amount[CrMemoCount] = Convert.ToDecimal(xmlNodeOfInvoiceLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }

                                        // The inventory site is read only on plain lines; there is
                                        // no group-line array for it.
                                        if(xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                            foreach (XmlNode xmlNodeOfInventorySiteRef in xmlNodeOfInvoiceLineRet.ChildNodes)
                                                if (xmlNodeOfInventorySiteRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    creditMemoList.InventorySiteRefFullName[CrMemoCount] = xmlNodeOfInventorySiteRef.InnerText;
                                        // Service dates use the same regional reformat as the memo
                                        // dates but are stored per line at CrMemoCount.
                                        if(xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            try
                                            {
                                                DateTime ServiceDate = Convert.ToDateTime(xmlNodeOfInvoiceLineRet.InnerText);
                                                if (currentRegion == "United States")
                                                    creditMemoList.ServiceDate[CrMemoCount] = ServiceDate.ToString("MM/dd/yyyy");
                                                else
                                                    creditMemoList.ServiceDate[CrMemoCount] = ServiceDate.ToString("dd/MM/yyyy");
                                            }
                                            catch
                                            {
                                                // On a failed parse the raw text fills the slot, so
                                                // ServiceDate entries in one memo can mix formatted
                                                // and unformatted values.
                                                creditMemoList.ServiceDate[CrMemoCount] = xmlNodeOfInvoiceLineRet.InnerText;
                                            }
                                        // Each line's tax code is kept separately from the
                                        // memo-level CustomerSalesTaxCodeRef read above.
                                        if(xmlNodeOfInvoiceLineRet.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            foreach (XmlNode xmlNodeOfSalesTaxCodeRef in xmlNodeOfInvoiceLineRet.ChildNodes)
                                                if (xmlNodeOfSalesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    creditMemoList.SalesTaxCodeRefFullName[CrMemoCount] = xmlNodeOfSalesTaxCodeRef.InnerText;
                                    }
                                    // The count advances once per line, even if the line carried
                                    // none of the known fields.
                                    CrMemoCount++;
                                }
                            }

                            // A group writes its id and item at CrMemoGroupCount, and its nested
                            // lines at CRCount.
                            if (xmlNodeofCreditMemo.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                 // CRCount carries on from the previous group, so lines in a later
                                 // group follow the slots used by an earlier group's lines.
                                 foreach (XmlNode xmlNodeOfGroup in xmlNodeofCreditMemo.ChildNodes)
                                 {
                                     // The group's own TxnLineID is cut at 36 characters in the
                                     // same way as a plain line's id, but it is stored in the
                                     // group slot at CrMemoGroupCount.
                                     if (xmlNodeOfGroup.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                     {
                                         if (xmlNodeOfGroup.InnerText.Length > 36)
                                             creditMemoList.GroupTxnLineID[CrMemoGroupCount] = xmlNodeOfGroup.InnerText.Remove(36, xmlNodeOfGroup.InnerText.Length - 36).Trim();
                                         else
                                             creditMemoList.GroupTxnLineID[CrMemoGroupCount] = xmlNodeOfGroup.InnerText;
                                     }
                                     // The group item name is copied without the 25-character cut
                                     // that plain-line item names get.
                                     if (xmlNodeOfGroup.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                         foreach (XmlNode xmlNodeOfItemRef in xmlNodeOfGroup.ChildNodes)
                                             if (xmlNodeOfItemRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                 creditMemoList.GroupItemRefFullName[CrMemoGroupCount] = xmlNodeOfItemRef.InnerText;
                                     // Each nested line is read completely into slot CRCount, and
                                     // the counter moves on only after all of that line's children
                                     // have been handled.
                                     if (xmlNodeOfGroup.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                     {
                                         foreach (XmlNode xmlNodeoflineRet in xmlNodeOfGroup.ChildNodes)
                                         {
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                             {
                                                 // Nested line ids get the same 36-character cut and
                                                 // trim as plain line ids.
                                                 if (xmlNodeoflineRet.InnerText.Length > 36)
                                                     creditMemoList.GroupLineTxnLineID[CRCount] = xmlNodeoflineRet.InnerText.Remove(36, xmlNodeoflineRet.InnerText.Length - 36).Trim();
                                                 else
                                                     creditMemoList.GroupLineTxnLineID[CRCount] = xmlNodeoflineRet.InnerText;
                                             }
                                             // The item name tag here comes from the invoice list,
                                             // not the credit memo list.
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                                 foreach (XmlNode xmlNodeOfItemRef in xmlNodeoflineRet.ChildNodes)
                                                     if (xmlNodeOfItemRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                         creditMemoList.GroupLineItemRefFullName[CRCount] = xmlNodeOfItemRef.InnerText;
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                                 creditMemoList.GroupLineDesc[CRCount] = xmlNodeoflineRet.InnerText;
                                             // Nested quantity, rate and amount follow the same
                                             // rule as on plain lines: a failed parse is swallowed
                                             // and the slot stays null.
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                                 try
                                                 {
                                                     creditMemoList.GroupLineQuantity[CRCount] = Convert.ToDecimal(xmlNodeoflineRet.InnerText, CultureInfo.InvariantCulture);
                                                 }
                                                 catch { }
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                                 creditMemoList.GroupLineUOM[CRCount] = xmlNodeoflineRet.InnerText;
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                                 try
                                                 {
                                                     creditMemoList.GroupLineRate[CRCount] = Convert.ToDecimal(xmlNodeoflineRet.InnerText, CultureInfo.InvariantCulture);
                                                 }
                                                 catch { }
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                                 try
                                                 {
                                                     creditMemoList.GroupLineAmount[CRCount] = Convert.ToDecimal(xmlNodeoflineRet.InnerText, CultureInfo.InvariantCulture);
                                                 }
                                                 catch { }

                                             // Nested service dates use the regional reformat and
                                             // the raw-text fallback in the same way as plain
                                             // lines.
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                                 try
                                                 {
                                                     DateTime serDate = Convert.ToDateTime(xmlNodeoflineRet.InnerText);
                                                     if (currentRegion == "United States")
                                                         creditMemoList.GroupLineServiceDate[CRCount] = serDate.ToString("MM/dd/yyyy");
                                                     else
                                                         creditMemoList.GroupLineServiceDate[CRCount] = serDate.ToString("dd/MM/yyyy");
                                                 }
                                                 catch
                                                 {
                                                     creditMemoList.GroupLineServiceDate[CRCount] = xmlNodeoflineRet.InnerText;
                                                 }
                                             // The tax code of a nested line is stored per slot in
                                             // GroupLineSalesTaxCodeRefFullName, apart from the
                                             // plain-line tax codes.
                                             if (xmlNodeoflineRet.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                                 foreach (XmlNode xmlNodeOfSalesTaxCodeRef in xmlNodeoflineRet.ChildNodes)
                                                     if (xmlNodeOfSalesTaxCodeRef.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                         creditMemoList.GroupLineSalesTaxCodeRefFullName[CRCount] = xmlNodeOfSalesTaxCodeRef.InnerText;
                                         }
                                         // This is written after the line's fields, so every
                                         // nested line records its group, even one with none of
                                         // the known fields. For example, a first group with two
                                         // lines and a second with three give GroupLineGroupIndex
                                         // values 0, 0, 1, 1, 1 at slots 0 to 4.
                                         creditMemoList.GroupLineGroupIndex[CRCount] = CrMemoGroupCount;
                                         // Because this counter is not reset per group, the slots
                                         // of all groups in one memo form a single run from 0,
                                         // bounded by groupLineSize.
                                         CRCount++;
                                     }

                                 }
                                 // The group count advances once for each group child.
                                 CrMemoGroupCount++;
                             }

                        }

                        //Add to a collection of object
                        this.Add(creditMemoList);
                    }
                    else
                    {
                        //If cancellation is pending for background workers,
                        return null;
                    }
                }

                // Frees the parsed nodes once every memo has been copied into records.
                xmlCreditMemoData.RemoveAll();
            }
            // Return the collection of objects populated.
            return this;
        }
        /// <summary>
        /// Returns the raw response from the most recent call that got data, or an empty string if
        /// there has been none.
        /// </summary>
        public string GetXmlFileData()
        {
            // Returns the text saved by ModifiedPopulateCreditMemoList. A call that gets an empty
            // response leaves the earlier text in place, so the result may come from an earlier
            // call.
            return XmlFileData;
        }
        /// <summary>
        /// This is set only when a response is non-empty, and before parsing starts, so it can hold
        /// a response whose memos were never all added because parsing threw or a cancel was
        /// requested.
        /// </summary>
        private string XmlFileData = string.Empty;
    }
}
