/*
 * Fetches bill payment check records as XML text through QBCommonUtilities, turns each
 * BillPaymentCheckRet element of that text into a BillPaymentsCheckList, and appends it to this
 * collection. Every Populate and ModifiedPopulate overload takes the same path. A
 * QBCommonUtilities call receives the request name and the caller's filters. The returned text is
 * loaded into an XmlDocument and also kept in XmlFileData, and then each payment element is copied
 * field by field. All loaders share the collection itself and that field, so rows from successive
 * calls accumulate and GetXmlFileData reports only the latest non-empty reply. Each loop polls the
 * importer form's background worker between payments and returns null once cancellation is
 * pending.
 */
using BriveVel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;

namespace Streams
{
    /// <summary>
    /// The object is both the loader and the result. Each overload appends with Add and returns
    /// this, and nothing in the class ever clears it. A caller that wants only one query's rows
    /// therefore needs a fresh instance, or must clear it first.
    /// </summary>
    public class QBBillPaymentCheckListCollection : System.Collections.ObjectModel.Collection<BillPaymentsCheckList>
    {
          /// <summary>
          /// Holds the raw reply text of the most recent call whose reply was non-empty and loaded
          /// as XML. It is assigned right after LoadXml succeeds. A reply that fails to load leaves
          /// the previous value, while a call that is later cancelled or throws still replaces it.
          /// </summary>
          private string XmlFileData = string.Empty;
        /// <summary>
        /// Entity-filter-only loader. The filter and file name go to
        /// GetListFromQuickBookEntityFilter, and the reply is parsed into rows appended to this
        /// collection. It returns this with the new rows, this unchanged when the reply is empty,
        /// or null when cancellation is seen between payments.
        /// </summary>
        public Collection<BillPaymentsCheckList> PopulateBillPaymentListEntityFilter(string QBFileName, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // The first argument names the request and the other two are passed on unchanged. Only
            // an exact empty string counts as no data below; any other text is handed to LoadXml.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBookEntityFilter("BillPaymentCheckQueryRq", QBFileName, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // The form is looked up by the name TransactionImporter. If no such form is open, the
            // indexer gives null and the next line throws NullReferenceException. By then the
            // fetch above has already run, so this loader needs that form to be open.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Only this worker's CancellationPending flag is read here. Nothing in this method
            // reports progress to the worker or cancels it.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // A fresh document is created on every call. It is emptied with RemoveAll only when
            // the loop finishes without cancellation.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Read once per call, so every TxnDate in this response is formatted the same way.
            // Only an English name equal to "United States" selects month-first output; every other
            // value gets day-first.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips parsing entirely, so the method returns this with no new rows
            // and XmlFileData keeps the previous reply. Text that is not well-formed XML, even
            // whitespace alone, makes LoadXml throw XmlException.
            if (strBillPayCheckList != string.Empty)
            {
                // A parse failure throws out of the method here, before XmlFileData changes and
                // before any row is added.
                docQBXML.LoadXml(strBillPayCheckList);
                // Stored before any payment is read, so a cancelled call still leaves this reply
                // in XmlFileData even though it returns null.
                XmlFileData = strBillPayCheckList;

                // GetElementsByTagName matches the element name at any depth and yields matches in
                // document order, so rows are appended in reply order. The name is the string
                // Convert.ToString produces for BillPayCheck.BillPaymentCheckRet, and it must
                // equal the element name exactly, including case.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Polled once before each payment element is built. When cancellation is
                    // pending, the else branch returns null at once. Rows already added for
                    // earlier payments stay in this collection, and RemoveAll is skipped.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Index into the two ATR arrays. It restarts at 0 for every payment and
                    // advances once per AppliedToTxnRet child, so slot k describes the k-th
                    // applied transaction.
                    int i = 0;

                    // Any field whose element is absent from the reply keeps whatever the
                    // BillPaymentsCheckList constructor set.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Both arrays get one slot per child node of the payment, which is never fewer
                    // than its AppliedToTxnRet children, so index i stays in bounds. Example: a
                    // payment with 14 children, 3 of them AppliedToTxnRet, gets arrays of length
                    // 14. Slots 0 to 2 are filled and slots 3 to 13 stay null.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Same length as ATRRefNumber, so the arrays pair up index by index. An
                    // applied transaction without a TxnID leaves null here while its RefNumber
                    // still fills the matching slot in the other array.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Each child is tested against every field name with separate ifs rather
                        // than else-if. Equals compares ordinally and case-sensitively. If an
                        // element name repeats under one payment, the later element overwrites the
                        // earlier value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            // InnerText joins all text under the element, and it is stored without
                            // trimming.
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The transaction number stays a string and is never parsed, so its
                        // content cannot cause an exception.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Only the FullName child of the payee reference is kept, and any other
                        // children of the reference are ignored. If the reference has no FullName,
                        // PayEntRefFullName keeps its constructor value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // The AP account reference is read the same way, and only its FullName
                        // reaches the row.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // TxnDate is the only field reformatted rather than copied. Its output
                        // pattern depends on the region name read before the loop.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            // Any exception from parsing or formatting is caught here, so a bad
                            // date never stops the load or drops the row.
                            try //Change the value for Regional setting//
                            {
                                // Parsing follows the current culture's rules, so the same text
                                // may give a different date, or fail, under another culture. A
                                // date without a time becomes midnight, and the formats below drop
                                // the time again.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Exact, case-sensitive comparison with the region's English name;
                                // any other spelling falls to the day-first branch.
                                if (RegionalSettings == "United States")
                                {
                                    // In a custom format string the slash stands for the current
                                    // culture's date separator. Output therefore shows literal
                                    // slashes only when that separator is a slash.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first pattern for every region not matched above; the
                                    // same separator substitution applies.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // The fallback stores the element text unchanged, so TxnDate holds
                                // either a reformatted date or the raw text. Empty element text
                                // also lands here.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // The bank account reference contributes only its FullName, which is
                        // stored in BankAccountRefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount stays a string exactly as sent. Unlike ExchangeRate and
                        // AmountInHomeCurrency it is never converted, so an odd value here cannot
                        // throw.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The currency reference contributes only its FullName; other children of
                        // CurrencyRef are skipped.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Invariant rules make the period the decimal point and let a comma act as
                        // a group separator. So "1.25" gives 1.25, while "1,25" gives 125.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            // Unlike TxnDate, this conversion has no fallback. Text that does not
                            // parse under the invariant culture throws out of the whole method;
                            // payments already added stay in this collection, but nothing is
                            // returned. When the element is absent, the property keeps whatever
                            // the new object set.
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Converted like ExchangeRate, with no fallback. Empty text throws
                        // FormatException, and a value beyond the decimal range throws
                        // OverflowException. A leading minus is accepted, so "-1500.50" becomes
                        // -1500.50.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Only a RefNumber that is a direct child of the payment lands here. The
                        // RefNumber elements inside AppliedToTxnRet are grandchildren, and this
                        // loop never visits them.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The memo is copied verbatim, including any surrounding whitespace.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The address can supply up to six parts, each matched on its own. Their
                        // order inside the address does not matter, and parts that are absent stay
                        // unset.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Kept as the literal element text; it is not converted to a bool.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Each AppliedToTxnRet child fills slot i of the paired arrays. i then
                        // advances even if neither TxnID nor RefNumber was found, which keeps the
                        // arrays aligned.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Text longer than 36 characters is cut to its first 36 and
                                    // then trimmed. Text of 36 characters or fewer is stored
                                    // untouched, without Trim.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Remove(36, Length - 36) drops everything from index 36
                                        // on; a 40-character value loses its last 4 characters.
                                        // Trim runs after the cut, so spaces at either end of the
                                        // kept part shorten the stored value further.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // The RefNumber of an applied transaction goes to the same slot i
                                // as its TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // An exception from this assignment is swallowed and the slot
                                    // keeps its previous content. With the array sized as above,
                                    // index i is within bounds here.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advanced once per AppliedToTxnRet element, not per child. Two TxnID
                            // elements inside one applied transaction would therefore overwrite
                            // the same slot.
                            i++;
                        }

                    }

                    // Appended only after every child was read. If a decimal conversion throws,
                    // this payment never reaches the collection.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null rather than the partial collection signals cancellation. The rows added
                    // so far remain reachable through this instance.
                    return null;
                }
                }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns the same instance, which carries rows from earlier calls as well as from
            // this one.
            return this;
        }

        //for parallel entityFilter
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // This overload takes a date range plus an entity filter and passes all of them with
            // the request name to GetListFromQuickBook. Everything after the fetch matches the
            // entity-filter-only loader: rows are appended and this is returned, or null on
            // cancellation.
            string strBillPayCheckList = string.Empty;
            // FromDate and ToDate travel as DateTime values, so any formatting of them for the
            // request is left to QBCommonUtilities.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // Needs the TransactionImporter form to be open. A missing form gives null here, and
            // the next line throws after the fetch has already been made.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // The worker is used read-only: only CancellationPending is polled, once per payment.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // The region name is taken once and selects the date pattern for every payment in this
            // reply.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips parsing, so this is returned unchanged and XmlFileData keeps
            // the previous reply's text.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws XmlException on text that is not well-formed XML; in that case no row is
                // added and XmlFileData is untouched.
                docQBXML.LoadXml(strBillPayCheckList);
                // Replaces the stored reply even if parsing is cancelled or fails later on.
                XmlFileData = strBillPayCheckList;

                // Every BillPaymentCheckRet in the document, at any nesting level, becomes one
                // row, in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Checked between payments only. A payment that is already being read is
                    // finished before the next check.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Reset here so each payment's applied-transaction slots start at 0.
                    int i = 0;

                    // One new object per payment element, so no field values carry over from the
                    // previous row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Sized by ChildNodes.Count, which counts every child of the payment. That is
                    // an upper bound on the AppliedToTxnRet slots that can be needed.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired with ATRRefNumber; unused trailing slots in both arrays are left
                    // null.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Direct children only. A TxnID nested inside AppliedToTxnRet never
                        // reaches this check, so it cannot overwrite the payment's own TxnId.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The transaction number is kept as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // For the payee reference only the FullName child is read. If FullName
                        // appears twice, the last one wins.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // The AP account name comes from the FullName child of APAccountRef.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date reformatting, driven by the region name read before the loop.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Culture-dependent parse. Text the current culture rejects,
                                // including an empty element, goes to the catch below.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Only the English region name "United States" chooses month-first
                                // output.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first pattern, in which the slash is replaced by the
                                    // culture's date separator.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first pattern, used for every other region.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Unparsable text is stored exactly as it arrived.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // The FullName of the bank account reference goes into
                        // BankAccountRefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount is not parsed and keeps the reply's own formatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Only the FullName of the currency reference is taken.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Parsed with invariant rules and no catch. Bad or empty text ends the
                        // whole call with an exception, so this payment and every later one are
                        // not added.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion for the home-currency amount: "250.75" becomes 250.75
                        // whatever the user's culture, because invariant rules are used.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The payment-level reference number comes from a direct child element.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The memo is copied verbatim.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts are matched one by one, so missing parts simply stay
                        // unset.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Kept as the literal text of the element.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // One slot per applied transaction; i advances at the end of this block.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Over 36 characters, the first 36 are kept and then trimmed;
                                    // 36 or fewer are stored as is.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // For example, a 38-character value loses its last 2
                                        // characters before Trim runs.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot i as the TxnID of this applied transaction.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Exceptions from this assignment are ignored, and the slot
                                    // keeps its previous content.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // One increment per AppliedToTxnRet element.
                            i++;
                        }

                    }

                    // Added only when every child of the payment was processed without an uncaught
                    // exception.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null tells the caller the load was cancelled; rows appended before that
                    // remain in this instance.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // The collection itself, including rows from earlier calls on the same instance.
            return this;
        }

        /// <summary>
        /// Date-range loader without an entity filter. It calls the three-argument date overload of
        /// GetListFromQuickBook and parses the reply into rows appended to this collection. It
        /// returns this, or null when the importer's worker asks for cancellation between payments.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string strBillPayCheckList = string.Empty;
            // Only the request name, file name and the two dates are sent; no entity filter is
            // involved here.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate);
            BillPaymentsCheckList objBillPayCheckList;
            // The fetch above has already run by the time this lookup happens. If the form is
            // closed, the dereference on the next line throws.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // The worker's CancellationPending flag is the only cancellation signal this loop
            // honours.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // The document lives only for this call; RemoveAll clears it after a complete pass.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Read once per call. Only the English name "United States" gives month-first dates.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An exact empty string means no data, and the method falls straight through to return
            // this.
            if (strBillPayCheckList != string.Empty)
            {
                // LoadXml throws XmlException on text that is not well-formed XML, and the
                // exception leaves the method.
                docQBXML.LoadXml(strBillPayCheckList);
                // The last successfully loaded reply is kept for GetXmlFileData.
                XmlFileData = strBillPayCheckList;

                // Matches are found at any depth and visited in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // When this is false, the else branch returns null at once, and rows added for
                    // earlier payments stay in the collection.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter for the applied-transaction arrays of this payment only.
                    int i = 0;

                    // Unset fields keep the constructor's values.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Length equals the payment's child count; for 9 children with 1
                    // AppliedToTxnRet, only slot 0 gets filled and 8 slots stay null.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired with ATRRefNumber by index.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // The payment's own TxnID; applied-transaction TxnIDs are handled inside
                        // their own element below.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Stored as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // The payee's FullName is the only part of the reference kept.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // APAccountRef yields its FullName alone.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // The date is reformatted according to the region name.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // The parse uses the current culture; failure of any kind is
                                // caught below.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Case-sensitive match against the English region name.
                                if (RegionalSettings == "United States")
                                {
                                    // Month first; the slash becomes the culture's date separator.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day first for all other regions.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw element text is kept when parsing fails.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName, stored into BankAccountRefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount is copied as text, never converted.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // No fallback here: non-numeric or empty text throws and aborts the call,
                        // so the current payment is not added.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Invariant rules: "1,000.50" parses to 1000.50, since the comma is read
                        // as a group separator.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The payment-level reference number.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Verbatim memo text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Each of the six address parts is optional and matched independently.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Stays text; no conversion to bool.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Fills slot i for this applied transaction, then advances i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // The 36-character limit decides between cut-and-trim and
                                    // storing as is.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Characters from index 36 onward are removed, then Trim
                                        // strips whitespace at both ends of what remains.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // The applied transaction's RefNumber shares slot i with its
                                // TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Any exception here is swallowed.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Moves to the next slot after each AppliedToTxnRet element.
                            i++;
                        }

                    }

                    // The row is appended only after its children are all read.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Cancellation yields null; the partial rows remain in the instance.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this, with rows from this call appended after any earlier ones.
            return this;
        }

        /// <summary>
        /// Same shape as the date-range loader with a filter, but the fetch goes through
        /// ModifiedGetListFromQuickBook and the end of the range arrives as a string. Parsing,
        /// cancellation and the return value follow the same rules as every other loader here.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // ToDate is handed over as given, a string. Nothing here checks it or converts it to a
            // date.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // Looked up after the fetch; a closed form makes the next line throw
            // NullReferenceException.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Polled once per payment for cancellation.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Fresh per call, so documents from different calls never mix.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Read once; every TxnDate in this reply uses the resulting pattern.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply returns this unchanged and leaves XmlFileData as it was.
            if (strBillPayCheckList != string.Empty)
            {
                // Malformed text throws XmlException here, and nothing is added.
                docQBXML.LoadXml(strBillPayCheckList);
                // Overwrites the previously stored reply before any row is read.
                XmlFileData = strBillPayCheckList;

                // Nested BillPaymentCheckRet elements are also found, in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // A pending cancellation returns null before this payment is built.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Restarts slot numbering for the applied-transaction arrays.
                    int i = 0;

                    // A fresh row per payment element.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // The child count bounds the number of AppliedToTxnRet elements, so slot i
                    // never overflows.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Same length, so the TxnID and RefNumber of one applied transaction share an
                    // index.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Direct child TxnID only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Kept as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName only; a reference without FullName leaves the property
                        // untouched.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // TxnDate gets the region-dependent pattern.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse, which succeeds or fails depending on the
                                // user's culture settings.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // An exact match on the English region name selects month-first.
                                if (RegionalSettings == "United States")
                                {
                                    // Month, day, year, separated by the culture's date separator.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day, month, year for all other regions.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // On failure the original text is kept.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // The bank account reference's FullName is stored.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text is copied without parsing.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on text that invariant parsing rejects, ending the call before
                        // this payment is added.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same invariant conversion; "0.5" gives 0.5 and empty text throws
                        // FormatException.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The top-level reference number.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo text unchanged.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts are read independently of their order.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // The text value is kept, not a bool.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // One applied transaction per slot, with index i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Longer than 36 characters means cut and trim; otherwise
                                    // stored as is.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // For a 50-character value, Remove(36, 14) keeps the first
                                        // 36 characters, and Trim follows.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Stored in the same slot as this transaction's TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Exceptions here are ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Next slot for the next AppliedToTxnRet.
                            i++;
                        }

                    }

                    // Appended after all fields of the payment are read.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Returns null on cancellation, and earlier rows remain in the collection.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // The shared instance is returned.
            return this;
        }

        /// <summary>
        /// A ModifiedGetListFromQuickBook variant taking two DateTime bounds and an entity filter.
        /// The reply is parsed exactly as in the other loaders, and rows go into this collection.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // The overload chosen here takes both dates as DateTime together with the filter.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // Needs the TransactionImporter form; a null result from the lookup throws on the next
            // line, after the fetch has run.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // The cancellation flag is read from this worker.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Parsing happens in this document, which is cleared after a complete pass.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // The region name picks month-first or day-first output for the dates below.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // Empty text means no rows, and this is returned as it is.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws XmlException on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // The stored reply is replaced from this point on, even if the call ends in
                // cancellation.
                XmlFileData = strBillPayCheckList;

                // Document-order list of every payment element in the reply.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Cancellation is checked before each payment and ends the method with null.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // The ATR slot index starts from zero for each payment.
                    int i = 0;

                    // Properties not found in the element keep the constructor's values.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // One slot per child node, enough for every AppliedToTxnRet child.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Parallel to ATRRefNumber.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Reads the payment's own transaction ID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Copied as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Only the FullName inside the payee reference is used.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Only the FullName inside the AP account reference is used.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // The date is reformatted by region; other fields are copied as they are.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Parsed with the current culture's rules.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Compared exactly with the English region name.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first, with the culture's separator in place of the
                                    // slash.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first otherwise.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // The unparsed text is kept on any exception.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // The bank account's FullName is stored in BankAccountRefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount is kept as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Only the currency's FullName is stored.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Invariant parse with no catch; an exception here leaves the current
                        // payment out and stops the call.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Invariant parse of the home-currency amount; "12,5" would read as 125,
                        // because the comma counts as a group separator.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The payment's own RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo is copied directly.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address sub-elements are picked by name, in any order.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Kept as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Fills slot i, then i advances after the inner loop.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // The 36-character threshold is strict: exactly 36 is stored
                                    // without trimming.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Keeps the first 36 characters, then trims both ends.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Shares slot i with the TxnID of the same applied transaction.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Failures here are silently ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // One step per AppliedToTxnRet element.
                            i++;
                        }

                    }

                    // The row joins the collection only once fully read.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation; already appended rows are not removed.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this collection.
            return this;
        }

        /// <summary>
        /// A ModifiedGetListFromQuickBook variant with a DateTime start and a string end, and no
        /// entity filter. Rows parsed from the reply are appended to this collection, and the
        /// return follows the shared rules: this, or null on cancellation.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string strBillPayCheckList = string.Empty;
            // The start is a DateTime and the end a string; both are passed straight through.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate);
            BillPaymentsCheckList objBillPayCheckList;
            // The fetch has already happened by this point, and a missing importer form makes the
            // next line throw.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Used only to read CancellationPending.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Fresh document for this call.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Sets the date pattern for this whole reply.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // No parsing and no new rows when the reply is the empty string.
            if (strBillPayCheckList != string.Empty)
            {
                // Non-XML text throws here.
                docQBXML.LoadXml(strBillPayCheckList);
                // Recorded for GetXmlFileData before any row is read.
                XmlFileData = strBillPayCheckList;

                // All payment elements, wherever they sit in the document.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Null is returned as soon as cancellation is seen here.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Applied-transaction slot counter, reset per payment.
                    int i = 0;

                    // New row object for this payment.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Length equals the payment's child count, so the slot index cannot go past
                    // the end.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Shares its length with ATRRefNumber so indices correspond.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // The payment-level TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Copied as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee: FullName only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account: FullName only.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Region-dependent date formatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // A failure in the current-culture parse jumps to the catch.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Only "United States" yields month-first.
                                if (RegionalSettings == "United States")
                                {
                                    // The output separator follows the current culture.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first pattern for other regions.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw text fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Text copy, no conversion.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Bad text throws here and aborts the call; rows from earlier payments
                        // remain.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The same invariant decimal conversion, with no fallback.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Reference number of the payment itself.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo verbatim.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts, each optional.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text kept as is.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Applied transaction into slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Values longer than 36 characters are shortened; others are
                                    // not touched.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // First 36 characters kept, then trimmed.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // RefNumber in the same slot as its TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors here are ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Next slot.
                            i++;
                        }

                    }

                    // The finished row is appended.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Cancellation returns null.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns the accumulated collection.
            return this;
        }

        /// <summary>
        /// A ModifiedGetListFromQuickBook variant with two DateTime bounds and no entity filter. It
        /// appends one row per payment element and returns this, or null on cancellation.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string strBillPayCheckList = string.Empty;
            // Request name, file name and both DateTime bounds are passed; no filter is sent.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate);
            BillPaymentsCheckList objBillPayCheckList;
            // The importer form must be open, or the next line throws after the fetch.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Its CancellationPending flag is polled per payment.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Parsing document, cleared after a complete loop.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // One region lookup per call.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply yields no rows and the method returns this.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws XmlException on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // The newest loaded reply replaces the stored one.
                XmlFileData = strBillPayCheckList;

                // Payment elements in document order, at any depth.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Returns null when cancellation is pending.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot index for this payment's applied transactions.
                    int i = 0;

                    // Fresh row per payment.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Upper-bound sizing by child count; trailing slots stay null.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired with ATRRefNumber.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // The payment's TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // The date format depends on the region.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse; failures go to the catch.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Exact English region name check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first output.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first output.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // The raw value is kept if parsing fails.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text copied.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on text that invariant parsing rejects; no catch.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same for the home-currency amount.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo copied.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts, in any order.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Kept as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i per applied transaction.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Strictly over 36 characters triggers the cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut to 36, then trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot as its TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance to the next slot.
                            i++;
                        }

                    }

                    // The row is appended.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Reference-number-range loader with an entity filter. FromRefnum, ToRefnum and the filter
        /// are passed to GetListFromQuickBook, and the reply is parsed into rows appended to this
        /// collection. It returns this, or null on cancellation.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // Both reference-number bounds are strings and go through unchanged; no dates are
            // involved.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // A missing TransactionImporter form makes the next line throw, after the fetch.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Only CancellationPending is consulted.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Document for this call's reply only.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Region name for date formatting.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // Empty reply means no rows.
            if (strBillPayCheckList != string.Empty)
            {
                // Non-XML text throws XmlException.
                docQBXML.LoadXml(strBillPayCheckList);
                // Stored for GetXmlFileData.
                XmlFileData = strBillPayCheckList;

                // Every payment element, in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // A pending cancellation returns null immediately.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter reset.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Sized by child count.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Parallel array of the same length.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date reformatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Month-first only for this exact region name.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first with the culture's separator.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on invalid text, and the payment is not added.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion and the same exceptions.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // The reference number that the range filter concerns is copied here as
                        // text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo copied.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Applied transaction into slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // The 36-character threshold.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut and trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Shares slot i.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance i.
                            i++;
                        }

                    }

                    // Append the row.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Reference-number-range loader without a filter. It calls the two-bound
        /// GetListFromQuickBook overload and appends parsed rows, returning this, or null on
        /// cancellation.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            string strBillPayCheckList = string.Empty;
            // Only the request name, file name and the two reference-number strings are sent.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromRefnum, ToRefnum);
            BillPaymentsCheckList objBillPayCheckList;
            // The form lookup comes after the fetch; a closed form makes the next line throw.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // The cancellation flag is read per payment.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Fresh document.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Region name read once.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // Empty text means nothing to add.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // Stored reply replaced.
                XmlFileData = strBillPayCheckList;

                // Payment elements in order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Null when cancelled.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot index for this payment.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Sized by child count.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Same length, index-paired.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date formatting by region.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Exact region check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw text on failure.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount as text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Invariant parse; throws on bad text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same for the home-currency amount.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i per applied transaction.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // First 36 kept, then trimmed.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot as the TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Next slot.
                            i++;
                        }

                    }

                    // Append the row.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Combined loader taking a date range, a reference-number range and an entity filter. All
        /// of them go to GetListFromQuickBook, and the reply is parsed as in the other loaders.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // Seven arguments: the request name, the file name, two DateTime bounds, two
            // reference-number strings and the filter.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // The importer form must be open, or the next line throws after the fetch has run.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Polled for cancellation once per payment.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Document for this reply.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Region name for the date pattern.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // Empty reply returns this unchanged.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // Reply kept for GetXmlFileData.
                XmlFileData = strBillPayCheckList;

                // Payment elements in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Returns null if cancelled.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Child-count sizing.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired array.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date reformatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Region name check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on bad text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut and trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance.
                            i++;
                        }

                    }

                    // Append.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Unfiltered loader: only the request name and file name go to GetListFromQuickBook, so
        /// the rows depend entirely on what that call returns. Parsing, cancellation and the return
        /// value are the same as in the filtered loaders.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName)
        {
            string strBillPayCheckList = string.Empty;
            // No date, reference or entity filter is passed.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName);
            BillPaymentsCheckList objBillPayCheckList;
            // Same form lookup as the other loaders; a null result throws on the next line.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Source of the cancellation flag.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Fresh parsing document.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty;
            // The region name sets the date pattern.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply adds nothing and returns this.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws XmlException on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // The stored reply is replaced.
                XmlFileData = strBillPayCheckList;

                // All payment elements, in document order.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                // One pass per payment element.
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Cancellation check before each payment.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter reset for this payment.
                    int i = 0;

                    // New row per payment.
                    objBillPayCheckList = new BillPaymentsCheckList();
                    // Child-count sizing keeps slot i in range.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count];
                    // Paired with ATRRefNumber.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count];

                    // Only direct children of the payment are visited.
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date formatting by region.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            // All failures are caught below.
                            try
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Exact English region name.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw text kept.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Invariant parse with no catch.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion for the home-currency amount.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Applied transaction into slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                // Applied-transaction TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                {
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut to 36, then trimmed.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Next slot.
                            i++;
                        }

                    }

                    // Append.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }

                // Clears the document after a complete pass.
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Date range plus reference-number range, without an entity filter, fetched through
        /// GetListFromQuickBook. Rows are appended to this collection.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> PopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string strBillPayCheckList = string.Empty;
            // Six arguments: the request name, the file name, two DateTime bounds and two
            // reference-number strings.
            strBillPayCheckList = QBCommonUtilities.GetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            BillPaymentsCheckList objBillPayCheckList;
            // The importer form must be open.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The cancellation source.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Parsing document.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty;
            // Region name read once.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply adds nothing.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // Reply stored.
                XmlFileData = strBillPayCheckList;

                // Payment elements.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                // One pass per payment.
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Cancellation check.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList();
                    // Child-count sizing.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count];
                    // Paired array.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count];

                    // Direct children only.
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date formatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Region check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on bad text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                // Applied-transaction TxnID.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                {
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut and trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance.
                            i++;
                        }

                    }

                    // Append.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }

                // Clears the document.
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// A ModifiedGetListFromQuickBook variant combining a date range, a reference-number range
        /// and an entity filter. Parsing and the return rules match every other loader in the
        /// class.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string strBillPayCheckList = string.Empty;
            // All six filter values go through unchanged with the request name.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            BillPaymentsCheckList objBillPayCheckList;
            // The importer form must be open, or the next line throws after the fetch.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Cancellation source.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Parsing document.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Region name for dates.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply adds nothing.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // Reply stored.
                XmlFileData = strBillPayCheckList;

                // Payment elements.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Cancellation check.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Child-count sizing.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired array.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date formatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Region check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on bad text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut and trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance.
                            i++;
                        }

                    }

                    // Append.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// A ModifiedGetListFromQuickBook variant with a date range and a reference-number range
        /// but no filter. It appends parsed rows and returns this, or null on cancellation.
        /// </summary>
        public System.Collections.ObjectModel.Collection<BillPaymentsCheckList> ModifiedPopulateBillPaymentList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string strBillPayCheckList = string.Empty;
            // Five filter-related arguments go through unchanged.
            strBillPayCheckList = QBCommonUtilities.ModifiedGetListFromQuickBook("BillPaymentCheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            BillPaymentsCheckList objBillPayCheckList;
            // The importer form must be open.
            TransactionImporter.TransactionImporter trans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"]; //09-July-2013
            // Cancellation source.
            BackgroundWorker BWGridLoaderCallfromExternal = trans.backgroundWorkerQBItemLoader;

            // Parsing document.
            XmlDocument docQBXML = new XmlDocument();
            string RegionalSettings = string.Empty; //Change the value for Regional setting//
            // Region name.
            RegionalSettings = RegionInfo.CurrentRegion.EnglishName;
            // An empty reply adds nothing.
            if (strBillPayCheckList != string.Empty)
            {
                // Throws on text that is not well-formed XML.
                docQBXML.LoadXml(strBillPayCheckList);
                // Reply stored.
                XmlFileData = strBillPayCheckList;

                // Payment elements.
                XmlNodeList oNodeListBillPayCheckListRs = docQBXML.GetElementsByTagName(Convert.ToString(BillPayCheck.BillPaymentCheckRet));

                //oNodeListBillPayCheckListRs represents a node with all the array of BillPayCheckRet element values
                foreach (XmlNode node in oNodeListBillPayCheckListRs)
                {
                    // Cancellation check.
                    if (!BWGridLoaderCallfromExternal.CancellationPending)
                {
                    // Slot counter.
                    int i = 0;

                    // New row.
                    objBillPayCheckList = new BillPaymentsCheckList(); //it represents each node of BillPayCheckRet
                    // Child-count sizing.
                    objBillPayCheckList.ATRRefNumber = new string[node.ChildNodes.Count]; //22-Jun-2013
                    // Paired array.
                    objBillPayCheckList.ATRTxnID = new string[node.ChildNodes.Count]; //28-Jun-2013

                    //there are number of child nodes inside each node of BillPayCheckRet, here looping through them
                    foreach (XmlNode nodeBillPayCheckRetChildNodes in node.ChildNodes)
                    {
                        // Payment TxnID.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                        {
                            objBillPayCheckList.TxnId = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Text copy.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnNumber)))
                        {
                            objBillPayCheckList.TxnNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Payee FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.PayeeEntityRef))) //cutomer/vendor
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.PayEntRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // AP account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.APAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.AccountRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Date formatting.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.TxnDate)))
                        {
                            try //Change the value for Regional setting//
                            {
                                // Current-culture parse.
                                DateTime newDate = Convert.ToDateTime(nodeBillPayCheckRetChildNodes.InnerText);
                                // Region check.
                                if (RegionalSettings == "United States")
                                {
                                    // Month-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    // Day-first.
                                    objBillPayCheckList.TxnDate = newDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Raw fallback.
                                objBillPayCheckList.TxnDate = nodeBillPayCheckRetChildNodes.InnerText;
                            }
                        }

                        // Bank account FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.BankAccountRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.BankAccountRefNumber = childnode.InnerText;
                                }
                            }
                        }

                        // Amount text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Amount)))
                        {
                            objBillPayCheckList.Amount = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Currency FullName.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.CurrencyRef)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.FullName)))
                                {
                                    objBillPayCheckList.CurrencyRefFullName = childnode.InnerText;
                                }
                            }
                        }

                        // Throws on bad text.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.ExchangeRate)))
                        {
                            objBillPayCheckList.ExchangeRate = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Same conversion.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AmountInHomeCurrency)))
                        {
                            objBillPayCheckList.AmountHomeCurrency = Convert.ToDecimal(nodeBillPayCheckRetChildNodes.InnerText, CultureInfo.InvariantCulture);
                        }

                        // Payment RefNumber.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                        {
                            objBillPayCheckList.RefNumber = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Memo.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Memo)))
                        {
                            objBillPayCheckList.Memo = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Address parts.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.Address)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr1)))
                                {
                                    objBillPayCheckList.Addr1 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Addr2)))
                                {
                                    objBillPayCheckList.Addr2 = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.City)))
                                {
                                    objBillPayCheckList.City = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.State)))
                                {
                                    objBillPayCheckList.State = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.PostalCode)))
                                {
                                    objBillPayCheckList.PostalCode = childnode.InnerText;
                                }

                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.Country)))
                                {
                                    objBillPayCheckList.Country = childnode.InnerText;
                                }
                            }
                        }

                        // Text value.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.IsToBePrinted)))
                        {
                            objBillPayCheckList.IsToBePrinted = nodeBillPayCheckRetChildNodes.InnerText;
                        }

                        // Slot i.
                        if (nodeBillPayCheckRetChildNodes.Name.Equals(Convert.ToString(BillPayCheck.AppliedToTxnRet)))
                        {
                            foreach (XmlNode childnode in nodeBillPayCheckRetChildNodes.ChildNodes)
                            {
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.TxnID)))
                                { //06-08-2013
                                    // Over 36 characters is cut.
                                    if (childnode.InnerText.Length > 36)
                                    {
                                        // Cut and trim.
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText.Remove(36, (childnode.InnerText.Length - 36)).Trim();
                                    }
                                    else
                                    {
                                        objBillPayCheckList.ATRTxnID[i] = childnode.InnerText;
                                    }
                                }
                                // Same slot.
                                if (childnode.Name.Equals(Convert.ToString(BillPayCheck.RefNumber)))
                                {
                                    // Errors ignored.
                                    try
                                    {
                                        objBillPayCheckList.ATRRefNumber[i] = (childnode.InnerText);
                                    }
                                    catch
                                    { }
                                }
                            }
                            // Advance.
                            i++;
                        }

                    }

                    // Append.
                    Add(objBillPayCheckList);
                }
                else
                {
                    // Null on cancellation.
                    return null;
                }
                    }//28-Jun-2013

                //18-07-2013
                docQBXML.RemoveAll();
            }

            // Returns this.
            return this;
        }

        /// <summary>
        /// Returns the raw text of the latest reply that loaded as XML, whichever loader received
        /// it. It is empty until some call gets a non-empty reply, and an empty reply never clears
        /// it.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
