/*
 * Loads received-payment records into this collection from an XML reply string that a
 * QBCommonUtilities method returns. Each reply contains elements named by QBReceivePayments
 * constants, and each one named by QBReceivePayments.ReceivePaymentRet becomes one
 * ReceivedPaymentsList. Each Populate or ModifiedPopulate overload passes the request name
 * "ReceivePaymentQueryRq" and its own arguments to one of those methods, then runs the same parse.
 * It loads the text into an XmlDocument, reads each payment's direct children into a new object,
 * and appends the object with Add. All overloads write the shared XmlFileData field, which
 * GetXmlFileData returns, and none of them clears the collection, so repeated calls on one
 * instance accumulate payments. Every overload reads backgroundWorkerQBItemLoader from the open
 * TransactionImporter form and checks it before each payment, returning null once cancellation is
 * pending.
 */
using System;
using System.Collections.ObjectModel;
using EDI.Constant;
using BriveVel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Derives from Collection&lt;ReceivedPaymentsList&gt;, so Add, Count and the indexer come from
    /// the base class. The populate methods fill this instance and hand it back rather than
    /// building a new list.
    /// </summary>
    public class QBReceivedPaymentsListCollection : System.Collections.ObjectModel.Collection<ReceivedPaymentsList>
    {
        /// <summary>
        /// Holds the raw text of the latest reply that loaded as XML, across all overloads. It is
        /// overwritten on each successful load, stays string.Empty until the first one, and keeps
        /// its old value when a reply is empty or fails to load.
        /// </summary>
        private string XmlFileData = string.Empty;
        /// <summary>
        /// Sends a date range and an entity filter through QBCommonUtilities.GetListFromQuickBook
        /// and parses the reply into this collection. It returns this instance, with new payments
        /// appended after any it already held. An empty reply returns this unchanged. It returns
        /// null if the loader worker asks to cancel before a payment is read. Exceptions from XML
        /// loading or number parsing are not caught here and reach the caller, leaving any payments
        /// added earlier in the call in the collection.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // The empty starting value is the same sentinel the check below treats as "no data".
            string QBFilter = string.Empty;
            // The request name and all four arguments are passed through unchanged, and this
            // method does no checking of the dates or the filter itself.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // Reassigned to a fresh object for each payment, so no field value carries over from
            // the previous payment.
            ReceivedPaymentsList receivePaymentsListObj;
            // Looks up the open form by the name TransactionImporter. Application.OpenForms yields
            // null for a name with no open form, and the member access on the next line then
            // throws NullReferenceException, so that form must be open before this is called.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Only CancellationPending is read from this worker. This method neither reports
            // progress nor ends the worker.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing entirely. XmlFileData keeps its old value and the
            // method falls through to return this with whatever the collection already held.
            if (QBFilter != string.Empty)
            {
                // Local to this call. Only strings and decimals copied out of its nodes end up in
                // the result objects.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Receives the region's English name for the month-first or day-first choice in
                // the TxnDate branch.
                string strRegionalSetting = string.Empty;
                // Read once per call rather than per payment, so every date in one response uses
                // the same format. EnglishName is the region name in English, whatever the .NET Framework
                // language. Only a value that reads exactly "United States" selects the month-first
                // branch below.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // Throws XmlException for text that is not well-formed XML. That happens before
                // any payment from this reply is added, so the collection then holds only what
                // earlier calls put there.
                QBXMlDoc.LoadXml(QBFilter);
                // Stored only after LoadXml succeeds. A later cancellation or parse exception
                // still leaves this reply available through GetXmlFileData.
                XmlFileData = QBFilter;

                // GetElementsByTagName searches the whole document in document order. Matching
                // elements are therefore found at any depth, not just under one parent.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One ReceivedPaymentsList is built and appended per matched element, in the order
                // they appear in the reply.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // Checked once per payment before it is parsed. A cancel requested while a
                    // payment is being read takes effect at the next payment, and the else branch
                    // returns null at once, skipping RemoveAll. Payments already added stay in
                    // this collection even though the caller receives null.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {
                        // Next free slot in the five ATR arrays. It restarts at zero for each
                        // payment and advances once per AppliedToTxnRet child.
                        int i = 0;
                       
                        // Every field not found among the payment's children keeps whatever value
                        // the ReceivedPaymentsList constructor gives it, since the loop below
                        // never assigns it.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // All five ATR arrays get the same length, the payment's child-node count,
                        // which cannot be smaller than its number of AppliedToTxnRet children
                        // because each is one child node. Example: 9 child nodes, 2 of them
                        // applied entries, give arrays of length 9 with slots 0 and 1 filled and
                        // slots 2 to 8 left null.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // A null in this array means the matching applied entry had no
                        // DiscountAmount child, or the slot was never used.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Filled from a FullName child found under DiscountAmount, at the same
                        // slot as the discount amount.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Parallel to ATRTxnID: slot k of both describes the same applied entry.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Holds applied-transaction IDs, cut to at most 36 characters by the
                        // branch further down.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // The tests below are separate if statements, not else-if, so each child
                        // is compared with every name and one matching none is ignored. If a name
                        // occurs twice among the children, the later element's value replaces the
                        // earlier one.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Only direct children of the payment are tested here, so the TxnID
                            // nested inside an AppliedToTxnRet entry cannot overwrite this field.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // From this reference only the FullName child is copied, and other
                            // children of CustomerRef are skipped. With no FullName child the
                            // field stays unassigned.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                // Scans every child, so if FullName appears more than once the
                                // last one wins.
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Same reference pattern as CustomerRef: the account's FullName is
                            // copied and any sibling elements inside the reference are ignored.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // The date is stored as display text rather than as a DateTime,
                            // reformatted according to the region read above.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Any exception thrown inside this try, for example
                                 // FormatException from unrecognised text, drops into the catch
                                 // and keeps the raw text instead.
                                 try
                                {
                                    // Convert.ToDateTime reads the text using the current
                                    // culture's parsing rules. A purely numeric form such as
                                    // 03/04/yyyy can therefore be read month-first on one machine
                                    // and day-first on another.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact, case-sensitive comparison. A region whose English
                                    // name differs in any way takes the day-first branch.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // In a custom format string the slash stands for the
                                        // current culture's date separator. A culture that
                                        // separates dates with dots or dashes writes those here
                                        // instead of slashes.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output, with the same culture-dependent
                                        // separator as the month-first branch.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // The element text is kept exactly as received, so TxnDate may
                                    // hold a string in neither display format, including an empty
                                    // one.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // The payment's own reference number. The RefNumber inside applied
                            // entries goes to ATRRefNumber further down.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Convert.ToDecimal uses the invariant culture's separators and is not
                            // guarded. Empty or unparsable text throws FormatException, which ends
                            // the whole call. Payments added earlier stay in the collection, and
                            // this payment is not added.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency name taken from the reference's FullName child. It is left
                            // unassigned when the payment has no CurrencyRef element.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Invariant-culture parse with no guard, like TotalAmount.
                            // Convert.ToDecimal accepts group separators, so "1,234.5" gives
                            // 1234.5 and "12,5" gives 125, not 12.5.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Same unguarded, invariant-culture parse as TotalAmount. If absent,
                            // it is left unset.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method name from the FullName child, following the same
                            // reference pattern as the other Ref elements.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo text is copied without parsing, so its content cannot make the
                            // call throw.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Name of the account the payment was deposited to, taken from its
                            // FullName child.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Kept as raw text with no numeric parse, so an odd value here cannot
                            // abort the call the way TotalAmount can.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Also stored as unparsed text, just like UnusedCredits.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Each AppliedToTxnRet child fills one slot, index i, across the ATR
                            // arrays. Slot k read from all five arrays describes one applied
                            // entry.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Walks the entry's children. A field missing from an entry leaves
                                // its slot null in that array.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // The applied transaction's ID, stored per slot and kept apart
                                    // from the payment's own TxnID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Text longer than 36 characters is cut to its first 36
                                        // and then trimmed. Text of 36 characters or fewer takes
                                        // the other branch untouched.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps characters 0 to 35 and
                                            // drops the rest. Example: a 40-character text loses
                                            // its last 4, and if the kept part ends in spaces Trim
                                            // removes them too, leaving fewer than 36.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // At 36 characters or fewer the text is stored
                                            // exactly, leading and trailing spaces included,
                                            // because Trim runs only in the other branch.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Reference number of the applied transaction, written to the
                                    // same slot i as its ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Same unguarded, invariant-culture parse as TotalAmount. A
                                    // bad Amount throws out of the whole call, and this payment is
                                    // not added.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // The DiscountAmount value is read into ATRDiscountAmount at
                                    // slot i, with the same parse as Amount.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // InnerText joins the text of this element and all its
                                        // descendants. The FullName loop below runs only after
                                        // this parse returns normally.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Looks for a FullName child under DiscountAmount and
                                        // stores it in ATRDiscountAmountName at the same slot.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Runs once per AppliedToTxnRet child, after all its fields are
                                // copied, so the next entry lands in the next slot. Example: three
                                // entries fill slots 0, 1 and 2 and leave i at 3.
                                i++;
                            }
                        }
                        // Appended only after every child of the payment has been read, so a
                        // payment whose parsing throws is never added.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Reached only when the loop ends without cancellation or exception. It empties
                // the local document, which has no effect on the strings and numbers already
                // copied out.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this same instance, so the caller's result and the collection the method was
            // called on are one object.
            return this;
        }

        /// <summary>
        /// Same parse as the overload above, but the reply comes from the GetListFromQuickBook
        /// overload taking only the two dates, with no entity filter. It returns this with payments
        /// appended, returns this unchanged for an empty reply, or returns null on cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // Replaced by the reply below; string.Empty marks "no data" for the check further
            // down.
            string QBFilter = string.Empty;
            // Both dates are passed through as given, with no check here that FromDate comes
            // before ToDate.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate);

            // Fresh object per payment, assigned inside the loop.
            ReceivedPaymentsList receivePaymentsListObj;
            // Requires the TransactionImporter form to be open, because a missing form makes the
            // lookup null and the next line throws.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is only polled for cancellation, once per payment.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply leaves both the collection and XmlFileData as they were.
            if (QBFilter != string.Empty)
            {
                // Local document, emptied by RemoveAll if the loop completes.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Holds the region name that picks the TxnDate format for every payment in this
                // reply.
                string strRegionalSetting = string.Empty;

                // Read once for the whole reply, so all payments from one call share one date
                // layout.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // Malformed XML throws XmlException here, before this reply adds anything.
                QBXMlDoc.LoadXml(QBFilter);
                // Only a reply that loaded successfully reaches this assignment.
                XmlFileData = QBFilter;

                // Finds matching payment elements anywhere in the document, in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // The loop appends one object per matched element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A pending cancellation returns null before this payment is read. Earlier
                    // payments stay in the collection, and RemoveAll is skipped.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter for applied entries, restarted for each payment.
                        int i = 0;

                        // New object, so unmatched fields take constructor defaults.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Array length equals the payment's child count, which is enough for one
                        // slot per AppliedToTxnRet child. Example: 6 children with 1 applied entry
                        // leave slots 1 to 5 null.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Slots without a DiscountAmount child stay null.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Parallel to ATRDiscountAmount, same index.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Parallel to ATRTxnID, same index.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Same length as the other four arrays.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate if tests, so a repeated child name makes the later value win.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Direct children only, so nested applied-entry IDs cannot land here.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Only FullName is kept from the customer reference.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Only FullName is kept from the receivables account reference.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Converts the date to display text according to the region name.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Any parse failure inside falls back to the raw text.
                                 try
                                {
                                    // Parsed with current-culture rules, so the meaning of a
                                    // numeric day and month order depends on the machine.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Only the exact string "United States" chooses month-first.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // The slash is the culture's date separator, not always a
                                        // literal slash.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first layout for every other region name.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text kept when parsing fails, so this field may not
                                    // match either layout.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment-level reference number, distinct from the applied entries'
                            // RefNumber.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant-culture parse. Bad or empty text throws
                            // FormatException out of the call, and this payment is not added.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency name, left unassigned when the element is absent.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant-culture decimal parse. Empty text throws
                            // FormatException, and a value beyond the decimal range throws
                            // OverflowException.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Same parse and failure behaviour as ExchangeRate.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method name from FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo copied as text, no parsing.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account name from FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Stored as text, so it cannot abort the call.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Stored as text, so it cannot abort the call.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // One applied entry per AppliedToTxnRet child, written at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Missing fields in an entry leave nulls at that slot.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied transaction ID, cut to 36 characters below.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // The trimming branch applies only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // Keeps the first 36 characters, then trims. Example:
                                            // 37 characters whose 36th is a space end up with at
                                            // most 35.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Short IDs are stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse, so a bad value aborts the call
                                    // and this payment is not added.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and its optional FullName share slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // InnerText includes text from any child elements. The
                                        // name loop runs only after this parse succeeds.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // FullName under DiscountAmount fills the name array at
                                        // the same slot.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Advances once per applied entry, after its fields are stored.
                                i++;
                            }
                        }
                        // Added only after the payment's children are all read.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Only reached after an uncancelled, exception-free loop.
                QBXMlDoc.RemoveAll(); 
            }
            // The same instance the method was called on.
            return this;
        }
		
		/// <summary>
		/// Parses a reply from QBCommonUtilities.ModifiedGetListFromQuickBook, which receives a
		/// DateTime FromDate, a string ToDate and an entity filter. Apart from that call, the
		/// parsing and the return values match PopulateReceivedPaymentsList.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            // Set from the reply; string.Empty means nothing to parse.
            string QBFilter = string.Empty;
            // ToDate is forwarded as a string without any parsing or checking in this method.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // Reassigned per payment inside the loop.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open, or the next line throws on a null form.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Used only for its CancellationPending flag.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // Empty reply: nothing parsed, XmlFileData unchanged, this returned.
            if (QBFilter != string.Empty)
            {
                // Local document for this call.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Will hold the region's English name for the TxnDate branch.
                string strRegionalSetting = string.Empty;
                // Evaluated once per call. The exact "United States" English name selects
                // month-first output, and anything else selects day-first.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // Throws XmlException on malformed text, adding nothing from this reply.
                QBXMlDoc.LoadXml(QBFilter);
                // Records the loaded reply for GetXmlFileData.
                XmlFileData = QBFilter;

                // Document-wide search, in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One ReceivedPaymentsList per matched element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // Checked before each payment. Cancellation returns null and leaves earlier
                    // payments in the collection.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Applied-entry slot index, reset for this payment.
                        int i = 0;

                        // Fresh object, so no values leak from the previous payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Sized by child count, an upper bound on applied entries. Example: 10
                        // children and 3 entries fill slots 0 to 2.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where an entry has no DiscountAmount.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Name of the discount, from a FullName child.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers by slot.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied transaction IDs by slot.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Independent name tests for each direct child of the payment.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Unaffected by TxnID elements nested deeper in the payment.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // FullName is the only part of CustomerRef that is kept.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // FullName is the only part of ARAccountRef that is kept.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Converts TxnDate to region-dependent display text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Exceptions inside are swallowed by the catch below.
                                 try
                                {
                                    // Current-culture parse of the element text.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Case-sensitive exact match against the English region name.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Separator follows the current culture.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first layout.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Falls back to the unparsed text.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Invariant parse with no guard. Bad or empty text aborts the call and
                            // drops this payment.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency name from FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Invariant parse, no guard, with the same failure behaviour as
                            // TotalAmount.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Invariant parse, no guard.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method name from FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo copied without parsing.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account name from FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only, never parsed.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only, never parsed.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries fill the ATR arrays at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Fields an entry lacks stay null at that slot.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied transaction ID, possibly shortened below.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Longer than 36 characters goes to the cutting branch.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters kept, then surrounding
                                            // whitespace trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored as received when 36 characters or fewer.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse of the applied amount.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // DiscountAmount fills both the amount and name arrays at slot
                                    // i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Parses the element's full InnerText before looking at
                                        // its children.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name comes from a FullName child, if one is present.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next applied entry goes to the next slot.
                                i++;
                            }
                        }
                        // Append after the payment is fully read.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document after a complete loop.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// Same as the overload above, except that ToDate is a DateTime, which selects a different
		/// ModifiedGetListFromQuickBook overload. The parse, the cancellation handling and the
		/// return values are unchanged.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // Sentinel value for "no reply data".
            string QBFilter = string.Empty;
            // Both dates and the entity filter are forwarded unchanged.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // Assigned once per payment.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open for the next line to succeed.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Polled for cancellation only.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // No parsing for an empty reply.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once for the whole call, so every payment uses the same date layout.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException here means nothing from this reply was added.
                QBXMlDoc.LoadXml(QBFilter);
                // Kept for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements at any depth, in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per matched element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null, with earlier payments retained in this collection.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter, reset per payment.
                        int i = 0;

                        // New payment object.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Same-length parallel arrays sized by child count. Example: 4 children
                        // with no applied entries leave all 4 slots null.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount was given.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount name by slot.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference number by slot.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied ID by slot.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Each child is tested against all names. Unknown names are skipped.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment ID from a direct child only.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent reformatting of the date.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // The catch keeps the raw text on any failure.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact-match test on the region name.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first, culture separator.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first, culture separator.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // An unguarded decimal parse using the invariant culture. A failure
                            // aborts the call and drops this payment.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse of the exchange rate.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse of the home-currency total.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Kept as text.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Kept as text.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries go into slot i of the ATR arrays.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Missing fields leave nulls.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID, shortened if too long.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Over 36 characters takes the cutting branch.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // Keeps 36 characters, then trims. Example: 50
                                            // characters become the first 36, minus any edge
                                            // spaces.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Short ID kept untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Applied amount, unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount plus optional name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Parse of the element's whole InnerText.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // FullName child supplies the discount name.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // One advance per applied entry.
                                i++;
                            }
                        }
                        // Appends the completed payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Only after an uninterrupted loop.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// Forwards a DateTime FromDate and a string ToDate, with no entity filter, to
		/// ModifiedGetListFromQuickBook and parses the reply with the shared routine. It returns
		/// this, returns this unchanged for an empty reply, or returns null on cancellation.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // Empty until the reply is assigned.
            string QBFilter = string.Empty;
            // ToDate goes through as a string, neither parsed nor validated here.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate);

            // Assigned per payment.
            ReceivedPaymentsList receivePaymentsListObj;
            // A closed TransactionImporter form makes the next line throw.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips all parsing.
            if (QBFilter != string.Empty)
            {
                // Local document for this reply.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Holds the region name used in the TxnDate branch.
                string strRegionalSetting = string.Empty;

                // Read once per call. The exact "United States" English name gives month-first,
                // and anything else gives day-first.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // Throws XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Latest successfully loaded reply.
                XmlFileData = QBFilter;

                // Payment elements anywhere in the document.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // Appends one object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null. Payments added earlier in the call remain.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot index for applied entries.
                        int i = 0;

                        // Fresh payment object.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Sized by child count, at least the number of applied entries.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names by slot.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers by slot.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs by slot.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child, and a repeated name makes the last value
                        // win.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment ID from a direct child.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Display text for the date, by region.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures go to the raw-text fallback.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact English-name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first layout.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first layout.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Keeps the text as received.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. Failure aborts the call and this payment
                            // is not added.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Kept as text.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Kept as text.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries by slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Missing fields leave nulls.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, then trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name share slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Optional FullName child gives the name.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot for the next entry.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document after a full loop.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// Forwards two DateTime values, with no entity filter, to ModifiedGetListFromQuickBook and
		/// applies the shared parse. Returns this, returns this unchanged for an empty reply, or
		/// returns null on cancellation.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // Sentinel for no reply data.
            string QBFilter = string.Empty;
            // Dates are forwarded unchanged.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate);

            // Per-payment object reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Polled for cancellation.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply returns this without parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;

                // Month-first only for the exact English name "United States". Every other region
                // gets day-first.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed input.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Document-order search across all depths.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per matched element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null, and appended payments stay in the collection.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Applied-entry slot counter.
                        int i = 0;

                        // Fresh object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child count bounds the applied entries. Example: 7 children with 2
                        // entries leave slots 2 to 6 null.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is given.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Independent name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID only.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Exceptions are caught below.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name test.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first, with the culture's separator.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first, with the culture's separator.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant-culture parse. Bad input aborts the whole call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries go to slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Missing fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Over 36 characters is cut.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // Keeps 36 characters and trims edge whitespace.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Kept as received.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Parses the whole InnerText.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Advance to the next slot.
                                i++;
                            }
                        }
                        // Appends the completed payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
        /// <summary>
        /// Passes only the entity filter, with no dates, to
        /// QBCommonUtilities.GetListFromQuickBookEntityFilter and parses the reply like the other
        /// overloads. Returns this, returns this unchanged for an empty reply, or returns null on
        /// cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsListEntityFilter(string QBFileName,  string entityFilter)
        {
            // Empty until the reply arrives.
            string QBFilter = string.Empty;
            // The filter string is forwarded without checking.
            QBFilter = QBCommonUtilities.GetListFromQuickBookEntityFilter("ReceivePaymentQueryRq", QBFileName, entityFilter);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open, or the next line throws.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // Skips parsing for an empty reply.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;

                // Read once for the whole reply, so dates share one layout.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per matched element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null. Earlier payments remain in the collection.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter, reset per payment.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Sized by child count, enough for every applied entry.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null for entries without a discount.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Each child is tested against every name.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Direct-child ID only.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Date converted to region-dependent text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures fall to the catch.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact match on the region name.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text kept.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call and this
                            // payment is dropped.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields leave nulls.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only when longer than 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Untrimmed short ID.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed before the name loop.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // One advance per applied entry.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document after a full loop.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }

        /// <summary>
        /// Passes the FromRefnum and ToRefnum strings with an entity filter to the matching
        /// GetListFromQuickBook overload, with no dates, then parses the reply as above. Returns
        /// this, returns this unchanged for an empty reply, or returns null on cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // All three strings are forwarded unchanged and unchecked here.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once per call for the TxnDate layout.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements at any depth.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays. Example: 5 children with 1 entry fill slot 0
                        // only.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures are caught below.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, then trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored as received.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Parses the whole InnerText first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
        /// <summary>
        /// Same as the overload above without the entity filter: only FromRefnum and ToRefnum reach
        /// GetListFromQuickBook. The parse and the return values match the other overloads.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            // Sentinel for no reply data.
            string QBFilter = string.Empty;
            // Both strings are forwarded as given.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromRefnum, ToRefnum);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply returns this untouched.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // One read per call, so dates share one layout.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Document-order search.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null. Earlier payments remain.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Sized by child count.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Each child is tested against every name.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures are caught below.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded, invariant-culture parse. A failure aborts the call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }

        /// <summary>
        /// Passes both dates, both Refnum strings and the entity filter together to
        /// GetListFromQuickBook, then parses the reply. Returns this, returns this unchanged for an
        /// empty reply, or returns null on cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // All five values are forwarded unchanged.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once per call.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                // Failures are caught below.
                                try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call and this
                            // payment is not added.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll();
            }
            // Returns this instance.
            return this;
        }

        /// <summary>
        /// Passes only the file name to the GetListFromQuickBook overload that takes no range or
        /// filter, then parses the reply the same way. Returns this, returns this unchanged for an
        /// empty reply, or returns null on cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // Only the request name and QBFileName are sent.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once per call.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                // Failures are caught below.
                                try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll();
            }
            // Returns this instance.
            return this;
        }

        /// <summary>
        /// Passes both dates and both Refnum strings, with no entity filter, to
        /// GetListFromQuickBook, then parses the reply. Returns this, returns this unchanged for an
        /// empty reply, or returns null on cancellation.
        /// </summary>
        public Collection<ReceivedPaymentsList> PopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // All four values are forwarded unchanged.
            QBFilter = QBCommonUtilities.GetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // One value per call. Only the exact "United States" English name gives
                // month-first.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                // Failures are caught below.
                                try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText;
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll();
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// ModifiedGetListFromQuickBook counterpart of the five-argument Populate overload: both
		/// dates, both Refnum strings and the entity filter are forwarded, and the reply is parsed
		/// the same way. Returns this, returns this unchanged for an empty reply, or returns null
		/// on cancellation.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // All five values are forwarded unchanged.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once per call.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures are caught below.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant-culture parse. A failure aborts the whole call.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// ModifiedGetListFromQuickBook counterpart of the four-argument Populate overload, with
		/// both dates and both Refnum strings and no entity filter. Returns this, returns this
		/// unchanged for an empty reply, or returns null on cancellation.
		/// </summary>
		public Collection<ReceivedPaymentsList> ModifiedPopulateReceivedPaymentsList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // Sentinel for no data.
            string QBFilter = string.Empty;
            // All four values are forwarded unchanged.
            QBFilter = QBCommonUtilities.ModifiedGetListFromQuickBook("ReceivePaymentQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            // Per-payment reference.
            ReceivedPaymentsList receivePaymentsListObj;
            // The TransactionImporter form must be open.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            // Cancellation flag source.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips parsing.
            if (QBFilter != string.Empty)
            {
                // Local document.
                XmlDocument QBXMlDoc = new XmlDocument();
                // Region name holder.
                string strRegionalSetting = string.Empty;
                // Read once per call.
                strRegionalSetting = RegionInfo.CurrentRegion.EnglishName;

                // XmlException on malformed text.
                QBXMlDoc.LoadXml(QBFilter);
                // Saved for GetXmlFileData.
                XmlFileData = QBFilter;

                // Payment elements in document order.
                XmlNodeList ReceivedPaymentsXmlNodeList = QBXMlDoc.GetElementsByTagName(QBReceivePayments.ReceivePaymentRet.ToString());

                // One object per element.
                foreach (XmlNode ReceivedPaymentsNode in ReceivedPaymentsXmlNodeList)
                {
                    // A cancel returns null with earlier payments kept.
                    if (backgroundWorkerQBItemLoader.CancellationPending == false)
                    {

                        // Slot counter.
                        int i = 0;

                        // New object per payment.
                        receivePaymentsListObj = new ReceivedPaymentsList();


                        // Child-count-sized arrays.
                        receivePaymentsListObj.ATRAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Null where no discount is present.
                        receivePaymentsListObj.ATRDiscountAmount = new Decimal?[ReceivedPaymentsNode.ChildNodes.Count];
                        // Discount names.
                        receivePaymentsListObj.ATRDiscountAmountName = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied reference numbers.
                        receivePaymentsListObj.ATRRefNumber = new string[ReceivedPaymentsNode.ChildNodes.Count];
                        // Applied IDs.
                        receivePaymentsListObj.ATRTxnID = new string[ReceivedPaymentsNode.ChildNodes.Count];

                        // Separate name tests per child.
                        foreach (XmlNode childNode in ReceivedPaymentsNode.ChildNodes)
                        {
                            // Payment-level ID.
                            if (childNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                receivePaymentsListObj.TxnID = childNode.InnerText;

                            // Customer FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.CustomerRef.ToString()))
                            {
                                foreach (XmlNode customerRefNode in childNode.ChildNodes)
                                {
                                    if (customerRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CustomerRefFullName = customerRefNode.InnerText;
                                }
                            }

                            // Account FullName only.
                            if (childNode.Name.Equals(QBReceivePayments.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.ARAccountRefFullName = ARAccountRefNode.InnerText;
                                }
                            }

                            // Region-dependent date text.
                            if (childNode.Name.Equals(QBReceivePayments.TxnDate.ToString()))
                            {
                                 // Failures are caught below.
                                 try
                                {
                                    // Current-culture parse.
                                    DateTime TxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // Exact region name match.
                                    if (strRegionalSetting == "United States")
                                    {
                                        // Month-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // Day-first output.
                                        receivePaymentsListObj.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // Raw text fallback.
                                    receivePaymentsListObj.TxnDate = childNode.InnerText; 
                                }
                            }

                            // Payment reference number.
                            if (childNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                receivePaymentsListObj.RefNumber = childNode.InnerText;

                            // Unguarded invariant parse. A bad value aborts the call and this
                            // payment is not added.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmount.ToString()))
                                receivePaymentsListObj.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Currency FullName.
                            if (childNode.Name.Equals(QBReceivePayments.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                }
                            }

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.ExchangeRate.ToString()))
                                receivePaymentsListObj.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Unguarded invariant parse.
                            if (childNode.Name.Equals(QBReceivePayments.TotalAmountInHomeCurrency.ToString()))
                                receivePaymentsListObj.TotalAmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);

                            // Payment method FullName.
                            if (childNode.Name.Equals(QBReceivePayments.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRetNode in childNode.ChildNodes)
                                {
                                    if (PaymentMethodRetNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.PaymentMethodRefFullName = PaymentMethodRetNode.InnerText;
                                }
                            }

                            // Memo as text.
                            if (childNode.Name.Equals(QBReceivePayments.Memo.ToString()))
                                receivePaymentsListObj.Memo = childNode.InnerText;

                            // Deposit account FullName.
                            if (childNode.Name.Equals(QBReceivePayments.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode depositToAccountRefNode in childNode.ChildNodes)
                                {
                                    if (depositToAccountRefNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                        receivePaymentsListObj.DepositToAccountRefFullName = depositToAccountRefNode.InnerText;
                                }
                            }

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedCredits.ToString()))
                                receivePaymentsListObj.UnusedCredits = childNode.InnerText;

                            // Text only.
                            if (childNode.Name.Equals(QBReceivePayments.UnusedPayment.ToString()))
                                receivePaymentsListObj.UnusedPayment = childNode.InnerText;


                            // Applied entries at slot i.
                            if (childNode.Name.Equals(QBReceivePayments.AppliedToTxnRet.ToString()))
                            {
                                // Absent fields stay null.
                                foreach (XmlNode AppliedToTxnRetNode in childNode.ChildNodes)
                                {
                                    // Applied ID.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.TxnID.ToString()))
                                    {
                                        // Cut only above 36 characters.
                                        if (AppliedToTxnRetNode.InnerText.Length > 36)
                                        {
                                            // First 36 characters, trimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText.Remove(36, AppliedToTxnRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Stored untrimmed.
                                            receivePaymentsListObj.ATRTxnID[i] = AppliedToTxnRetNode.InnerText;
                                        }
                                    }

                                    // Applied reference number.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.RefNumber.ToString()))
                                        receivePaymentsListObj.ATRRefNumber[i] = AppliedToTxnRetNode.InnerText;

                                    // Unguarded invariant parse.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.Amount.ToString()))
                                        receivePaymentsListObj.ATRAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);

                                    // Discount amount and name at slot i.
                                    if (AppliedToTxnRetNode.Name.Equals(QBReceivePayments.DiscountAmount.ToString()))
                                    {
                                        // Whole InnerText parsed first.
                                        receivePaymentsListObj.ATRDiscountAmount[i] = Convert.ToDecimal(AppliedToTxnRetNode.InnerText, CultureInfo.InvariantCulture);
                                        // Name from a FullName child.
                                        foreach (XmlNode DiscountAmountNode in AppliedToTxnRetNode.ChildNodes)
                                        {
                                            if (DiscountAmountNode.Name.Equals(QBReceivePayments.FullName.ToString()))
                                                receivePaymentsListObj.ATRDiscountAmountName[i] = DiscountAmountNode.InnerText;
                                        }
                                    }
                                }

                                // Next slot.
                                i++;
                            }
                        }
                        // Appends the payment.
                        Add(receivePaymentsListObj);
                    }
                    else
                        return null;
                }
                // Clears the local document.
                QBXMlDoc.RemoveAll(); 
            }
            // Returns this instance.
            return this;
        }
		
		/// <summary>
		/// Returns the raw text of the most recent reply that loaded as XML in any populate
		/// overload on this instance, or string.Empty if none has. A later empty or malformed reply
		/// does not replace it.
		/// </summary>
		public string GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
