/*
 * Fetches credit-card bill payment records as XML text from QBCommonUtilities helpers and turns
 * each BillPaymentCreditCardRet element into a BillPaymentCreditCardList object appended to this
 * collection. The public loaders differ only in which helper overload they call and which filters
 * they forward; the parsing after that is the same in every one of them. Every loader stores the
 * raw reply in XmlFileData, which GetXmlFileData hands back later. Each loader also checks the
 * TransactionImporter form's background worker for cancellation before each record. Loaders return
 * this same collection, or null once cancellation is seen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using TransactionImporter;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// A collection that fills itself: each loader appends to this instance and nothing here ever
    /// clears it, so two loader calls in a row leave the records of both replies in it, duplicates
    /// included. Every loader needs the TransactionImporter form to be open, because each one reads
    /// that form's backgroundWorkerQBItemLoader before it parses anything.
    /// </summary>
    public class QBBillPaymentCreditCardCollection : Collection<BillPaymentCreditCardList>
    {
        /// <summary>
        /// Loads payments filtered by entity only, through GetListFromQuickBookEntityFilter with
        /// the request name BillPaymentCreditCardQueryRq. The method returns this collection, or null if
        /// the background load is cancelled part way. An empty reply adds nothing and returns the
        /// collection unchanged.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCardEntityFilter(string QBFileName, string entityFilter)
        {
            // Starts empty; only a non-empty string from the helper leads to the parse below.
            string resXmlout = string.Empty;

            // The helper gets the fixed request name, the company file name and the entity filter,
            // and returns the reply as XML text. That text is not inspected before the empty check
            // further down.
            resXmlout = QBCommonUtilities.GetListFromQuickBookEntityFilter("BillPaymentCreditCardQueryRq", QBFileName, entityFilter);

            // Holds the record being built; a fresh instance is created for each
            // BillPaymentCreditCardRet element, so no field carries over from the previous
            // payment.
            BillPaymentCreditCardList bpCredit;
            // Application.OpenForms looks the form up by name and gives null when no open form has
            // that name, so this loader requires the TransactionImporter form to be open;
            // otherwise reading the worker on the next line throws.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker; the loader neither reports
            // progress nor ends the worker itself.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            // A new document for each call, so a parse never mixes with an earlier reply.
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            // Read once for each call, before any record is parsed, so every TxnDate in one reply
            // gets the same day/month order.
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Only the empty string skips the parse. In that case XmlFileData keeps whatever an
            // earlier call stored, and the method returns the collection as it was.
            if (resXmlout != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well-formed XML; that exception
                // leaves the method before XmlFileData is set and before any record is added.
                outputXMLDoc.LoadXml(resXmlout);
                // Stored before any record is parsed, so a later exception or a cancellation still
                // leaves this reply readable through GetXmlFileData.
                XmlFileData = resXmlout;
                // GetElementsByTagName matches the element name at any depth and returns the
                // matches in document order, so records are appended in the order the reply lists
                // them.
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                // Each matched element becomes one BillPaymentCreditCardList. A reply with no
                // matching element adds nothing but has still overwritten XmlFileData.
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Cancellation is checked before each record and not inside one, so a record
                    // that has started parsing is finished and added before the next check.
                    if (!worker.CancellationPending)
                    {
                        // Counts the AppliedToTxnRet children met so far in this record and picks
                        // the array slot they write to; it is reset to zero for every record.
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Both arrays get one slot for each child node of the record, and that
                        // count bounds how many AppliedToTxnRet elements there can be. For
                        // example, a record with 12 children, 2 of them AppliedToTxnRet, gets
                        // arrays of length 12 with slots 0 and 1 filled and slots 2 to 11 left
                        // null.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        // Children are visited in document order and tested against every name
                        // below with separate if statements. A child matches at most one of them,
                        // and a name that appears twice keeps the later value.
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Only direct children of the record are checked here, so a TxnID
                            // inside AppliedToTxnRet never overwrites the payment's own TxnId.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            // TxnNumber is kept as text; it is not parsed as a number.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            // Of the reference's children, only those named by
                            // BriveVel.BillPayCheck.FullName are read. If there are several, the
                            // last one wins; a reference without one leaves PayEntRefFullName
                            // unset.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            // Same pattern as the payee reference: the FullName child's text goes
                            // to AccountRefFullName, and every other child is ignored.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Convert.ToDateTime parses with the current culture, so the same text
                            // can give different dates on machines with different settings. Any
                            // exception lands in the catch, which stores the reply's text
                            // unchanged instead of a formatted date.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The '/' in a custom date format is the culture's date
                                    // separator, not a literal slash, so the output can read with
                                    // dots or dashes on some machines. Month-first applies only
                                    // when the region's English name is exactly "United States";
                                    // every other text gives day-first. For example, the 7th day
                                    // of the 3rd month prints as 03/07/yyyy in the first case and
                                    // 07/03/yyyy otherwise.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            // The credit card account reference keeps only its FullName text, as
                            // the other references do.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Amount is stored as raw text without number parsing, unlike
                            // ExchangeRate and AmountInHomeCurrency below, which go through the
                            // invariant-culture decimal conversion.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            // CurrencyRef is read the same way; only the name text is stored, and
                            // no conversion happens here.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Convert.ToDecimal reads the text with the invariant culture's number
                            // format, and nothing here catches its exceptions. Text that does not
                            // parse throws out of the method, and no collection is returned for
                            // the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // With the invariant culture the decimal point is always '.', so a
                            // reply value of 0.75 becomes 0.75m whatever the machine's own
                            // culture.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // A direct RefNumber child fills RefNumber; RefNumber elements inside
                            // AppliedToTxnRet go to ATRRefNumber instead.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            // Memo text is stored as it is, with no trimming or length limit.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            // Each AppliedToTxnRet child fills the slot at index in both ATR
                            // arrays, so the TxnID and RefNumber of the same applied transaction
                            // share one position.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    // Inside the applied block, a TxnID longer than 36 characters
                                    // is cut before it is stored.
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps characters 0 to 35,
                                            // and Trim then strips whitespace at both ends, so the
                                            // result can be shorter than 36. For example, a
                                            // 40-character text keeps its first 36 and loses the
                                            // last 4. Text of 36 characters or fewer is stored as
                                            // it is, without Trim.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    // Any exception from this assignment is swallowed by the empty
                                    // catch, and the slot then stays null.
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // The counter moves once for each AppliedToTxnRet, even one that
                                // holds neither a TxnID nor a RefNumber. A missing value therefore
                                // leaves a null slot instead of shifting later entries.
                                index = index + 1;
                            }
                        }
                        // The record is added even if none of its children matched a known name;
                        // all its fields then keep their defaults.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null tells the caller the load was cancelled. Records added before this
                        // point stay in the collection, and the document is not cleared.
                        return null;
                    }
                }
                // Clears the parsed nodes once every record has been read; the collection and
                // XmlFileData are not affected.
                outputXMLDoc.RemoveAll();
            }
            // Returns this same instance, so the caller's result and any later loader call share
            // one list.
            return this;
        }

        /// <summary>
        /// Loads payments for a date range and entity, through GetListFromQuickBook with the
        /// request name BillPaymentCreditCardQueryRq. It returns this collection, or null when
        /// cancelled, and leaves the collection unchanged on an empty reply.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string resXmlout = string.Empty;

            // Forwards the date range and the entity filter to GetListFromQuickBook. How the two
            // DateTime values are written into the request is left to that helper.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker comes from the form found by name on the line above; a closed form makes
            // this line throw before any query result is used.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply returns at once with the collection and XmlFileData left as they
            // were.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Kept before parsing, so the text survives a later parse error in this call.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                // Records are built in the order GetElementsByTagName returns them, which is
                // document order.
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Tested once for each payment; when it is set, parsing stops before the next
                    // payment starts.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // For example, a payment with 9 child nodes gets two 9-slot arrays,
                        // however few of those children are AppliedToTxnRet.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Matches on exact, case-sensitive element names built from
                            // BriveVel.BillPayCreditCardList members.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                // The last FullName child wins if a reference has more than one.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // A parse failure falls to the catch below, which keeps the
                                    // raw text in TxnDate.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The date order follows the region's English name read at the
                                    // start. The '/' becomes the culture's date separator.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Amount stays a string, so no decimal parse can fail on it here.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Text that does not parse as a decimal under the invariant culture
                            // throws out of the method.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            // Every AppliedToTxnRet element writes to the same slot position in
                            // ATRTxnID and ATRRefNumber.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // For example, a 38-character TxnID keeps its first 36
                                            // characters and then has surrounding whitespace
                                            // trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // If this throws, the empty catch hides it and the
                                            // slot stays null.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Advances once for each applied block, so the two arrays stay
                                // aligned by position.
                                index = index + 1;
                            }
                        }
                        // Appends to the items already held, including those from earlier loader
                        // calls on this instance.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Returned in the middle of the loop; payments added earlier in this call
                        // remain in the collection.
                        return null;
                    }
                }
                // Skipped when the loop returns early or when a parse throws.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments for a date range without an entity filter, through GetListFromQuickBook
        /// with the request name BillPaymentCreditCardQueryRq. It returns this collection, or null when
        /// cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string resXmlout = string.Empty;

            // Date range only; no entity filter is passed to the helper.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Read from the TransactionImporter form, which has to be open when this loader runs.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Parsing, XmlFileData and RemoveAll all depend on this non-empty test.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Overwrites the text a previous call stored.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // The check happens before a payment is parsed, so cancellation never leaves a
                    // half-built record in the collection.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Slot count equals the number of child nodes, an upper bound on
                        // AppliedToTxnRet blocks. For example, 15 children and 1 applied block
                        // fill slot 0 and leave 14 null slots.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Top-level TxnID only; the nested one is read in the applied-block
                            // loop below.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // The parse uses the current culture; unparseable text keeps
                                    // its reply form through the catch.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Month-first only for the exact English name "United States";
                                    // day-first otherwise. The separator follows the culture.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Stored as the reply's text without numeric conversion.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // A value that does not parse as an invariant-culture decimal throws
                            // here and ends the whole call, after earlier payments were already
                            // added.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // Top-level RefNumber of the payment itself.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    // A nested TxnID writes ATRTxnID at the current slot, not
                                    // TxnId.
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Longer than 36: the first 36 characters are kept and
                                            // then trimmed; exactly 36 or fewer: stored untouched.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Exceptions here are caught and dropped, leaving the
                                            // slot null.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Counting every applied block keeps ATRTxnID[n] and
                                // ATRRefNumber[n] describing the same applied transaction.
                                index = index + 1;
                            }
                        }
                        // The record is appended whether or not any field was found.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // The caller sees null; partial results stay inside this collection.
                        return null;
                    }
                }
                // Runs only after the loop has gone through every payment.
                outputXMLDoc.RemoveAll();
            }
            // The same object that the loop filled.
            return this;
        }
        /// <summary>
        /// Loads payments through ModifiedGetListFromQuickBook with the request name
        /// BillPaymentCreditCardQueryRq, a DateTime start, a text end and an entity filter. ToDate is
        /// passed on unchanged, so its format is whatever that helper accepts.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            string resXmlout = string.Empty;

            // Passes ToDate as text while FromDate stays a DateTime; any checking of that text is
            // up to ModifiedGetListFromQuickBook.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The cancellation source is the TransactionImporter form's loader worker, found by
            // form name on the line above.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Only the empty string skips the parse.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Kept before the loop, so GetXmlFileData returns this reply even when the call
                // ends early.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Checked once for each payment element.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Sized by the payment's child count, so slots beyond the number of
                        // applied blocks stay null.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Each direct child is compared against every known name in turn.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                // Reads only the FullName child of the payee reference.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // The current culture drives this parse; a failure keeps the
                                    // raw text through the catch.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The day/month order depends on the region's English name
                                    // captured at the start of this call.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Amount keeps the reply's text exactly.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // ExchangeRate is parsed with the invariant culture; a failure
                            // propagates and ends the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // AmountInHomeCurrency uses the same invariant parse, so an
                            // unparseable value throws and ends the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Walks the children of one applied block; the slot does not
                                // change until the block is finished.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // For example, a 45-character text becomes its first
                                            // 36 characters, then trimmed at both ends.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // A failure here is swallowed; the slot stays null.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Moves to the next slot after each applied block, whatever that
                                // block contained.
                                index = index + 1;
                            }
                        }
                        // Appended to the items already held.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Stops parsing on cancellation; payments already added are kept in the
                        // collection.
                        return null;
                    }
                }
                // Reached only when every payment has been parsed.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Loads payments through ModifiedGetListFromQuickBook with the request name
        /// BillPaymentCreditCardQueryRq, a DateTime range and an entity filter. It returns this
        /// collection, or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string resXmlout = string.Empty;

            // Only the helper called differs from the PopulateBillPaymentCreditCard overload with
            // these same arguments; the parse below is the same.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Requires the TransactionImporter form to be open; a missing form makes this line
            // throw.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply returns the collection unchanged.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Replaces any earlier reply text.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // When cancellation is pending the loop returns before touching this payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // For example, 6 child nodes give 6 slots in each array.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // The payment's own TxnID, direct children only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The == comparison is ordinal and case-sensitive, so only
                                    // that exact English name selects month-first.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Raw text, with no number parse and no failure case.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Unparseable text throws here and ends the call; earlier payments
                            // stay added.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // AmountInHomeCurrency is parsed with the invariant culture; unparseable
                            // text throws out of the method.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            // Fills slot index of both ATR arrays from one applied block.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Keeps the first 36 characters, then trims; shorter
                                            // text is stored unchanged.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Errors here are ignored by the empty catch.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // One step for each applied block keeps the two arrays paired.
                                index = index + 1;
                            }
                        }
                        // Appended even if the payment element had no recognized children.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Returned on cancellation, with partial results left in the collection.
                        return null;
                    }
                }
                // Skipped on early return and on any exception in the loop.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Loads payments through ModifiedGetListFromQuickBook with the request name
        /// BillPaymentCreditCardQueryRq, a DateTime start and a text end, with no entity filter. ToDate
        /// is forwarded as given.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, string ToDate)
        {
            string resXmlout = string.Empty;

            // Date start and text end only, with no entity filter forwarded to
            // ModifiedGetListFromQuickBook.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is looked up again on each call, through the form found by name.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Parsing happens only for a non-empty reply.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Written before parsing starts.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Evaluated before each payment, never in the middle of one.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Slots beyond the number of applied blocks are left null.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Direct TxnID children set TxnId; nested ones do not.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Parsed with the current culture; the catch keeps the raw
                                    // text.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The English name comparison is exact text; any other region
                                    // gets day-first dates with the culture's separator.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Left as text.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // An invariant-culture parse; a bad value stops the whole call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // One applied block is handled per pass of the outer child loop.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Cut to 36 characters and then trimmed when the text
                                            // is longer than that.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // A failed write is silently dropped.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // The slot advances even for an empty applied block.
                                index = index + 1;
                            }
                        }
                        // Appended to this collection.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Cancellation ends the call with null.
                        return null;
                    }
                }
                // Clears the parsed tree after a complete pass.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Loads payments through ModifiedGetListFromQuickBook with the request name
        /// BillPaymentCreditCardQueryRq and a DateTime range, with no entity filter. It returns this
        /// collection, or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string resXmlout = string.Empty;

            // Only the helper called differs from the PopulateBillPaymentCreditCard overload that
            // takes just a date range.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Taken from the TransactionImporter form's loader, which must exist when this runs.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply skips everything below.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // The reply text stays available through GetXmlFileData.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // A pending cancellation returns null before this payment is read.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // For example, a payment with 7 child nodes, 3 of them applied blocks,
                        // fills slots 0 to 2 and leaves 3 to 6 null.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Only direct children set the payment's fields.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // A current-culture parse; failures keep the original text.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Month-first only for the English name "United States"; the
                                    // separator comes from the culture.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Kept as the reply's text.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // The invariant-culture parse throws on bad input, which aborts the
                            // call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Reads TxnID and RefNumber from one applied block into the same
                                // slot.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Texts over 36 characters keep their first 36 and are
                                            // then trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Any failure leaves a null slot.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Next applied block, next slot.
                                index = index + 1;
                            }
                        }
                        // Appended regardless of which fields were found.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Returns null on cancellation; earlier additions stay.
                        return null;
                    }
                }
                // Reached after the last payment.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments whose reference numbers fall between FromRefnum and ToRefnum, with an
        /// entity filter, through GetListFromQuickBook. How the range is turned into a query is up
        /// to that helper. It returns this collection, or null when cancelled, and parses the reply
        /// the same way as the date-based loaders.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string resXmlout = string.Empty;

            // The reference range and entity filter are passed as text, unchanged.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Needs the TransactionImporter form to be open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply leaves the collection and XmlFileData unchanged.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Saved before parsing, so it survives a failure later in the call.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // A cancellation check for each payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // One slot per child node of the payment.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // The payment's own TxnID comes only from a direct child.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // The current culture decides how this text is read; the catch
                                    // keeps the raw text on failure.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Date order by exact region's English name; the '/' follows the
                                    // culture's separator.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Text only, never parsed.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Invariant-culture decimal parsing; unparseable text throws.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Each applied block writes ATRTxnID and ATRRefNumber at the same
                                // slot.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // The first 36 characters are kept and then trimmed;
                                            // shorter text is stored as it is.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Swallowed on failure; the slot stays null.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // One step per applied block keeps both arrays aligned.
                                index = index + 1;
                            }
                        }
                        // Appended to any earlier results.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null on cancellation, with partial results kept in the collection.
                        return null;
                    }
                }
                // Not reached on early return or exception.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments in a reference-number range with no entity filter, through
        /// GetListFromQuickBook, and returns this collection or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, string FromRefnum, string ToRefnum)
        {
            string resXmlout = string.Empty;

            // Only the file name and the two reference bounds go to the helper.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromRefnum, ToRefnum);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Depends on the TransactionImporter form being open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Only non-empty reply text is parsed.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // The latest non-empty reply replaces the earlier one.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Cancellation is checked between payments.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // For example, 10 child nodes give 10 slots in each array.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // A direct child only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The region name is compared exactly; any other text,
                                    // including the same name in another case, gives day-first
                                    // output.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Kept as text.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Parsing uses the invariant culture and is not guarded.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // AmountInHomeCurrency parses with the invariant culture and throws on
                            // bad text, ending the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // One applied block per pass, written to slot index.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // For example, a 50-character TxnID keeps its first 36
                                            // characters, then is trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Exceptions are ignored here.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Advances after every applied block.
                                index = index + 1;
                            }
                        }
                        // Appended to the shared collection.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Returns null when cancelled.
                        return null;
                    }
                }
                // Clears the document after a full pass.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments matching a date range, a reference-number range and an entity filter, all
        /// forwarded to GetListFromQuickBook in one call. It returns this collection, or null when
        /// cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string resXmlout = string.Empty;

            // All filters go to the helper in this argument order: the dates, then the reference
            // bounds, then the entity filter.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Needs the TransactionImporter form to be open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Parsing only runs for a non-empty reply.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Kept for GetXmlFileData before any record is parsed.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // A payment is either parsed completely or, on cancellation, not at all.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Array length equals the payment's child count.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Direct TxnID child only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Parsed under the current culture; the catch stores the raw
                                    // text on failure.
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Day/month order is chosen by the region's English name read at
                                    // the start of this call.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Amount is not converted.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Throws on text that is not an invariant-culture decimal, ending the
                            // call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Reads one applied block into the current slot.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Longer than 36 characters: cut to 36, then trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Swallowed on failure.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // One slot per applied block.
                                index = index + 1;
                            }
                        }
                        // Appended even when the payment element has no known children.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null on cancellation; added payments remain.
                        return null;
                    }
                }
                // Skipped on early exit.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments with no filter beyond the company file name, through
        /// GetListFromQuickBook, and returns this collection or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName)
        {
            string resXmlout = string.Empty;

            // Only the request name and the file name are passed.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The TransactionImporter form has to be open for this lookup.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Skips parsing when the reply is empty.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Overwrites the reply stored by any earlier call.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Cancellation is checked once per payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // For example, 20 child nodes with 4 applied blocks fill slots 0 to 3 of
                        // each 20-slot array.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Top-level TxnID only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Month-first only for an exact match on that English name.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Stored as raw text.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // The decimal parse uses the invariant culture and throws on failure.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // AmountInHomeCurrency uses the invariant culture; bad text throws and
                            // ends the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Both ATR arrays take this block's values at slot index.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Keeps 36 characters, then trims; 36 or fewer are
                                            // stored as they are.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Failures are dropped silently.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // The slot moves on after each applied block.
                                index = index + 1;
                            }
                        }
                        // Appended to the collection.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null means cancelled; partial results stay in the collection.
                        return null;
                    }
                }
                // Reached only after a full pass.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }

        /// <summary>
        /// Loads payments matching both a date range and a reference-number range, with no entity
        /// filter, through GetListFromQuickBook. It returns this collection or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> PopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string resXmlout = string.Empty;

            // Dates and reference bounds go to the helper; no entity filter.
            resXmlout = QBCommonUtilities.GetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Requires the TransactionImporter form to be open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply returns the collection unchanged.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Set before parsing.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Checked before each payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Slots beyond the count of applied blocks remain null.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Direct child only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The region's English name decides day/month order.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Not parsed.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // An unparseable value throws here and ends the whole call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Values from one applied block share a slot.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Cut to 36 characters and trimmed when longer.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Errors are ignored.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Advances once per applied block.
                                index = index + 1;
                            }
                        }
                        // Appended even if empty.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null on cancellation.
                        return null;
                    }
                }
                // Cleared after the loop completes.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Same filters as the PopulateBillPaymentCreditCard overload with dates, reference bounds
        /// and entity filter, but sent through ModifiedGetListFromQuickBook; the parse is the same.
        /// It returns this collection, or null when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string resXmlout = string.Empty;

            // The arguments keep the same order as in the non-Modified helper call.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The TransactionImporter form must be open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply leaves state unchanged.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Stored before parsing.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Checked once per payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // One slot per child node.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Direct child only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // The comparison is ordinal and case-sensitive.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Raw text.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Invariant-culture parse that is not guarded.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            // AmountInHomeCurrency is an invariant-culture parse; failure ends the
                            // call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // Fills the current slot from one applied block.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // For example, a 37-character text drops its last
                                            // character, then is trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Ignored on failure.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // One step per applied block.
                                index = index + 1;
                            }
                        }
                        // Appended to the collection.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null on cancellation.
                        return null;
                    }
                }
                // Cleared after a full pass.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Same filters as the PopulateBillPaymentCreditCard overload with dates and reference
        /// bounds, sent through ModifiedGetListFromQuickBook. It returns this collection, or null
        /// when cancelled.
        /// </summary>
        public Collection<BillPaymentCreditCardList> ModifiedPopulateBillPaymentCreditCard(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string resXmlout = string.Empty;

            // No entity filter is forwarded.
            resXmlout = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCreditCardQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            BillPaymentCreditCardList bpCredit;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Requires the TransactionImporter form to be open.
            BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDoc = new XmlDocument();
            string currentcountry = string.Empty;
            currentcountry = RegionInfo.CurrentRegion.EnglishName;

            // Only a non-empty reply is parsed.
            if (resXmlout != string.Empty)
            {
                outputXMLDoc.LoadXml(resXmlout);
                // Replaces the earlier reply text.
                XmlFileData = resXmlout;
                XmlNodeList oBillPayChequeList = outputXMLDoc.GetElementsByTagName(BriveVel.BillPayCreditCardList.BillPaymentCreditCardRet.ToString());
                foreach (XmlNode oBillPayChequeNode in oBillPayChequeList)
                {
                    // Checked before each payment.
                    if (!worker.CancellationPending)
                    {
                        int index = 0;
                        bpCredit = new BillPaymentCreditCardList();
                        // Array length matches the child count.
                        bpCredit.ATRRefNumber = new string[oBillPayChequeNode.ChildNodes.Count];
                        bpCredit.ATRTxnID = new string[oBillPayChequeNode.ChildNodes.Count];
                        foreach (XmlNode childNode in oBillPayChequeNode.ChildNodes)
                        {

                            // Direct child only.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                            { bpCredit.TxnId = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnNumber.ToString()))
                            { bpCredit.TxnNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.PayEntRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.AccountRefFullName = childChildNode.InnerText; } }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime todate = Convert.ToDateTime(childNode.InnerText);
                                    // Day/month order comes from the region's English name.
                                    if (currentcountry == "United States") { bpCredit.TxnDate = todate.ToString("MM/dd/yyyy"); }
                                    else { bpCredit.TxnDate = todate.ToString("dd/MM/yyyy"); }
                                }
                                catch { bpCredit.TxnDate = childNode.InnerText; }
                            }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CreditCardAccountRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CreditCardAccountRefFullName = childChildNode.InnerText; } }
                            }
                            // Text, not parsed.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Amount.ToString()))
                            { bpCredit.Amount = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                { if (childChildNode.Name.Equals(BriveVel.BillPayCheck.FullName.ToString())) { bpCredit.CurrencyRefFullName = childChildNode.InnerText; } }
                            }
                            // Throws on bad text, ending the call.
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.ExchangeRate.ToString()))
                            { bpCredit.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AmountInHomeCurrency.ToString()))
                            { bpCredit.AmountHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture); }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                            { bpCredit.RefNumber = childNode.InnerText; }
                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.Memo.ToString()))
                            { bpCredit.Memo = childNode.InnerText; }

                            if (childNode.Name.Equals(BriveVel.BillPayCreditCardList.AppliedToTxnRet.ToString()))
                            {
                                // One applied block fills one slot.
                                foreach (XmlNode childChildNode in childNode.ChildNodes)
                                {
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.TxnID.ToString()))
                                    {
                                        if (childChildNode.InnerText.Length > 36)
                                        {
                                            // Longer than 36 characters: cut to 36, then trimmed.
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText.Remove(36, (childChildNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bpCredit.ATRTxnID[index] = childChildNode.InnerText;
                                        }

                                    }
                                    if (childChildNode.Name.Equals(BriveVel.BillPayCreditCardList.RefNumber.ToString()))
                                    {
                                        try
                                        {
                                            // Failures are swallowed.
                                            bpCredit.ATRRefNumber[index] = childChildNode.InnerText;
                                        }
                                        catch { }
                                    }

                                }
                                // Advances after each applied block.
                                index = index + 1;
                            }
                        }
                        // Appended to the collection.
                        this.Add(bpCredit);
                    }
                    else
                    {
                        // Null on cancellation; earlier additions stay.
                        return null;
                    }
                }
                // Reached after the last payment.
                outputXMLDoc.RemoveAll();
            }
            return this;
        }


        /// <summary>
        /// Returns the text of the last non-empty reply any loader on this instance received, or
        /// the empty string if none has. It reflects the last call even when that call was
        /// cancelled or threw after loading the XML.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }

        /// <summary>
        /// Shared by every loader on this instance: each non-empty reply overwrites it, and an
        /// empty reply leaves it as it was.
        /// </summary>
        private string XmlFileData = string.Empty;
    }
}
