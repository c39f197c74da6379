/*
 * Fetches a credit memo query response as XML text through QBCommonUtilities.GetListFromQuickBook,
 * parses it, and appends one CreditMemoList per CreditMemoRet element to this collection, which is
 * also what the method returns. Within a memo, header values come from direct children matched by
 * name. Standalone lines fill one set of parallel arrays through one counter, and group headers
 * fill another set through a second counter. Lines nested in groups fill the GroupLine arrays
 * through a third counter and are tied back to their group by GroupLineGroupIndex. Dates are
 * rewritten in a layout picked from the current region, amounts are parsed with the invariant
 * culture, and the TransactionImporter form's background worker is consulted so the user can stop
 * between memos.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.Management;
using BriveVel;
using System.Globalization;
using System.ComponentModel;
namespace Streams
{
    /// <summary>
    /// Collects one CreditMemoList per CreditMemoRet element of the company file's credit memo
    /// query response, with header fields, bill and ship addresses, lines and line groups.
    /// </summary>
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// Returns this same collection, with the new memos appended after any already added by
        /// earlier calls, or null if the user cancels partway; memos read before the cancel stay in
        /// the collection either way.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Starts empty and is replaced by the call's result. Its only later use is the
            // emptiness test that guards all parsing, so whatever GetListFromQuickBook returns
            // decides whether any memo is added on this call.
            String CreditMemoListXMLStr = String.Empty;
            // The request name, file name, ref number range and entity filter are all passed
            // through unchanged; an empty response string skips parsing and returns the collection
            // as it stands.
            CreditMemoListXMLStr = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
            // Declared once outside the loop but assigned a new CreditMemoList for every memo, so
            // no two memos in the collection share an object or any of its arrays.
            CreditMemoList lst;
            // The worker comes from the open TransactionImporter form, so that form must be open
            // before this runs; otherwise the cast yields null and reading the worker throws.
            TransactionImporter.TransactionImporter transactionImpoterNew = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is fetched before the response is checked, so the open form is needed
            // even when the response turns out empty and nothing is parsed. Only its
            // CancellationPending flag is read in this method; no progress is reported through it
            // here.
            BackgroundWorker worker = transactionImpoterNew.backgroundWorkerQBItemLoader;
            // The test is an exact match against the empty string, so a response made only of
            // whitespace still goes on to LoadXml.
            if (CreditMemoListXMLStr != String.Empty)
            {
                // A fresh document is built on each call. Nothing parsed on an earlier call is
                // kept in it; earlier results survive only as the memos already added to the
                // collection.
                XmlDocument docNew = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // response might reference.
                docNew.XmlResolver = null;
                // Overwritten a few lines below before any comparison, so the empty start value is
                // never used to choose a date layout.
                string dateFormatNew = string.Empty;
                // The region's English name picks the date layout below; only the exact text
                // "United States" gives month-first dates, and every other region gets day-first.
                dateFormatNew = RegionInfo.CurrentRegion.EnglishName;
                // Malformed text makes LoadXml throw an XmlException, which is not caught in this
                // method. It leaves before any memo of this call is added and before XmlFileData
                // is assigned, so XmlFileData keeps the value from the previous call.
                docNew.LoadXml(CreditMemoListXMLStr);
                // Keeps the raw response text on the instance; it is overwritten on each call that
                // gets a non-empty response.
                XmlFileData = CreditMemoListXMLStr;
                // GetElementsByTagName searches the whole tree, so CreditMemoRet elements are
                // matched at any depth, not just directly under the root.
                XmlNodeList nodeList = docNew.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());
                // The loop only reads from docNew and never changes it, so the node list from the
                // whole-tree search stays the same while it is walked, and memos are added in
                // document order.
                foreach (XmlNode node in nodeList)
                {
                    // Cancellation is checked once per memo, before it is parsed, so a memo
                    // already started is always finished and added.
                    if (worker.CancellationPending != true)
                    {
                        // Line and group counters restart for each memo; they index the per-memo
                        // arrays allocated below.
                        int XmlLineCount = 0;
                        // Indexes the group-level arrays, GroupTxnLineID and GroupItemRefFullName,
                        // with one slot per CreditMemoLineGroupRet child; a memo with two groups
                        // uses slots 0 and 1.
                        int XmlGroupLineCount = 0;
                        // Indexes the GroupLine arrays and is shared by all groups of the memo
                        // instead of restarting for each group. For example, with two groups of 2
                        // and 3 lines, the first group's lines take slots 0 and 1 and the second
                        // group's take slots 2 to 4.
                        int linecount = 0;
                        // Takes the larger of the memo's direct child count and the number of
                        // lines that sit directly inside a group that is itself a direct child of
                        // the memo, which are exactly the lines the group loop below reads. For
                        // example, 12 direct children with two groups of 8 lines each gives
                        // max(12, 16) = 16 slots, while the same memo with only 3 grouped lines
                        // gets 12. This keeps every linecount value in range.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A new memo object per CreditMemoRet. This method assigns each header
                        // field only when its element is present, so a field whose element is
                        // absent is never set here.
                        lst = new CreditMemoList();
                        // Each line array is sized to the memo's number of direct children; every
                        // line or group element is itself a direct child, so the count of lines
                        // plus groups can never exceed that size and the indexes stay in range.
                        // For example, a memo with 20 child elements, 3 of them lines, gets arrays
                        // of 20 with slots 0 to 2 filled and the rest null. The GroupLine arrays
                        // get groupLineSize slots, enough for every line nested in the memo's
                        // groups.
                        lst.Amount = new Decimal?[node.ChildNodes.Count];
                        lst.Desc = new string[node.ChildNodes.Count];
                        lst.GroupItemRefFullName = new string[node.ChildNodes.Count];
                        lst.GroupLineRate = new Decimal?[groupLineSize];
                        lst.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        lst.GroupLineServiceDate = new string[groupLineSize];
                        lst.GroupLineAmount = new Decimal?[groupLineSize];
                        lst.GroupLineDesc = new string[groupLineSize];
                        lst.GroupLineItemRefFullName = new string[groupLineSize];
                        lst.GroupLineQuantity = new Decimal?[groupLineSize];
                        lst.GroupLineTxnLineID = new string[groupLineSize];
                        lst.GroupLineUOM = new string[groupLineSize];
                        // Records, for each nested line, the index of its group in the group
                        // arrays; slots past the last nested line stay null.
                        lst.GroupLineGroupIndex = new int?[groupLineSize];
                        // Group-level arrays such as this one and GroupItemRefFullName are sized
                        // by the direct child count like the line arrays, which is enough because
                        // each group is also a direct child.
                        lst.GroupTxnLineID = new string[node.ChildNodes.Count];
                        lst.ItemRefFullName = new string[node.ChildNodes.Count];
                        lst.Rate = new Decimal?[node.ChildNodes.Count];
                        lst.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        lst.SalesTaxCodeRefFullName = new string[node.ChildNodes.Count];
                        lst.ServiceDate = new string[node.ChildNodes.Count];
                        lst.TxnLineID = new string[node.ChildNodes.Count];
                        lst.Quantity = new Decimal?[node.ChildNodes.Count];
                        lst.UOM = new string[node.ChildNodes.Count];
                        // Children are tested against every known name in turn, with no else
                        // between tests; each child matches at most one name, and a repeated
                        // element overwrites the earlier value.
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // A TxnID element also appears inside LinkedTxn, but there it is a
                            // grandchild and is read only by the LinkedTxn branch, so the memo's
                            // own TxnID is not overwritten by it.
                            if (childNode.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                            {
                                lst.TxnID = childNode.InnerText;
                            }
                            // For this and the other Ref elements only the child named FullName is
                            // kept. Any other children of the reference are skipped, and the memo
                            // field stays unset if no FullName child is present.
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.CustomerRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.ClassRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.ARAccountRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.TemplateRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // The date is parsed with the current culture and rewritten in the
                            // region's layout; text that will not parse is kept exactly as
                            // received, so TxnDate may hold either form.
                            if (childNode.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime reads the text with the current culture's
                                    // parsing rules before it is rewritten in one of the two
                                    // layouts below.
                                    DateTime TxnDtNew = Convert.ToDateTime(childNode.InnerText);
                                    // The region name is compared as exact text on every date, so
                                    // any region whose English name differs in any way, even by
                                    // letter case, takes the day-first branch.
                                    if (dateFormatNew == "United States")
                                    {
                                        // In a custom format the slash stands for the current
                                        // culture's date separator, so the output uses that
                                        // separator. For example, day 5 of month 3 gives 03, then
                                        // 05, then the year in this branch, and 05, then 03, then
                                        // the year in the other branch.
                                        lst.TxnDate = TxnDtNew.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        lst.TxnDate = TxnDtNew.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting lands here, not
                                    // only format errors, and the element's raw text is stored in
                                    // place of the reformatted date.
                                    lst.TxnDate = childNode.InnerText;
                                }
                            }
                            // Kept as text, so ref numbers with letters or leading zeros come
                            // through unchanged.
                            if (childNode.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                            {
                                lst.RefNumber = childNode.InnerText;
                            }
                            // Only six address parts are read, and any other child of BillAddress
                            // is ignored. ShipAddress below uses the same child names and is told
                            // apart only by its parent element.
                            if (childNode.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        lst.Addr1 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        lst.Addr2 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        lst.City = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        lst.State = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        lst.PostalCode = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        lst.Country = childNode1.InnerText;
                                    }
                                }
                            }
                            // Reads the same six parts as BillAddress but stores them in the Ship
                            // fields, so bill and ship values never overwrite each other.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        lst.ShipAddr1 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        lst.ShipAddr2 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        lst.ShipCity = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        lst.ShipState = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        lst.ShipPostalCode = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        lst.ShipCountry = childNode1.InnerText;
                                    }
                                }
                            }
                            // Kept as the element's text rather than converted to a bool.
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded below are handled the
                            // same way.
                            if (childNode.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                lst.IsPending = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                lst.PONumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.TermsRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // Same parse-and-reformat rule as TxnDate, with the raw text kept when
                            // parsing fails.
                            if (childNode.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDateNew = Convert.ToDateTime(childNode.InnerText);
                                    if (dateFormatNew == "United States")
                                    {
                                        lst.DueDate = DueDateNew.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        lst.DueDate = DueDateNew.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    lst.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    // This test uses the FullName name from QBSalesReceiptList
                                    // instead of QBCreditMemoList; it matches only while both
                                    // yield the same text.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        lst.SalesRepRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // FOB is stored exactly as the element's text.
                            if (childNode.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                lst.FOB = childNode.InnerText;
                            }
                            // Same date handling as TxnDate and DueDate, including the raw-text
                            // fallback.
                            if (childNode.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime ShipDtNew = Convert.ToDateTime(childNode.InnerText);
                                    if (dateFormatNew == "United States")
                                    {
                                        lst.ShipDate = ShipDtNew.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        lst.ShipDate = ShipDtNew.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    lst.ShipDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.ShipMethodRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.ItemSalesTaxRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // Stored as text, unlike the amount fields below, which are parsed to
                            // decimal.
                            if (childNode.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                lst.SalesTaxPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture with no try block
                                // here, so a total that will not parse throws out of the whole
                                // call.
                                lst.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Parsed the same way as TotalAmount, with no try block. Because the
                            // invariant culture is used, text such as 12.50 gives 12.50 whatever
                            // the machine's culture is.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                lst.CreditRemaining = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.CurrencyRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // Same unguarded invariant-culture parse as the totals, so an exchange
                            // rate that will not parse also throws out of the call, leaving
                            // earlier memos of this call in the collection.
                            if (childNode.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                lst.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Same parse and failure behavior as CreditRemaining.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                lst.CreditRemainingInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The memo text is stored as given, with no length limit, unlike line
                            // IDs and item names.
                            if (childNode.Name.Equals(QBCreditMemoList.Memo.ToString()))
                            {
                                lst.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.CustomerMsgRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                lst.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                lst.IsToBeEmailed = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                lst.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        lst.CustomerSalesTaxCodeRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // Only the TxnID of linked transactions is kept; with several
                            // LinkedTxn elements the last one wins.
                            if (childNode.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        lst.LinkedTxnID = childNode1.InnerText;   
                                    }
                                   
                                }
                            }
                            // Each CreditMemoLineRet fills one slot in the line arrays at
                            // XmlLineCount; fields missing from a line leave that slot null.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                // Each child of the line is tested against every line field name,
                                // and a line child with an unknown name is skipped without
                                // affecting XmlLineCount.
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36, then trimmed. For example, a 40-character ID
                                        // keeps characters 0 to 35.
                                        if (childNode1.InnerText.Length > 36)
                                        {
                                            lst.TxnLineID[XmlLineCount] = (childNode1.InnerText.Remove(36, childNode1.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            // Trimming happens only in the cut branch, so an ID of
                                            // 36 characters or fewer keeps any leading or trailing
                                            // spaces.
                                            lst.TxnLineID[XmlLineCount] = childNode1.InnerText;
                                        }
                                    }
                                    // Only the FullName under ItemRef is kept for the line; if
                                    // ItemRef has several FullName children, the last one wins.
                                    if (childNode1.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item full names are cut to 25 characters and
                                                // trimmed; names of 25 or fewer are kept untrimmed.
                                                if (childNode2.InnerText.Length > 25)
                                                {
                                                    lst.ItemRefFullName[XmlLineCount] = (childNode2.InnerText.Remove(25, childNode2.InnerText.Length - 25)).Trim();

                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored exactly
                                                    // as given, spaces included.
                                                    lst.ItemRefFullName[XmlLineCount] = childNode2.InnerText;
                                                }
                                            }

                                        }
                                    }
                                    // The description is stored uncut, unlike the line ID and item
                                    // name.
                                    if (childNode1.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                    {
                                        lst.Desc[XmlLineCount] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        // A quantity that will not parse is dropped, leaving that
                                        // slot null instead of stopping the read; Rate and Amount
                                        // below do the same.
                                        try
                                        {
                                            lst.Quantity[XmlLineCount] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The UnitOfMeasure element fills the UOM array at the same
                                    // slot as the rest of the line.
                                    if (childNode1.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        lst.UOM[XmlLineCount] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            lst.Rate[XmlLineCount] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (childNode1.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Like Quantity and Rate, an amount that fails to
                                            // parse leaves this slot null, so a null amount can
                                            // mean either a missing element or unreadable text.
                                            lst.Amount[XmlLineCount] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // Inventory site names are kept only for standalone lines; the
                                    // GroupLine arrays have no matching field, so a nested line's
                                    // site is not read.
                                    if (childNode1.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                lst.InventorySiteRefFullName[XmlLineCount] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    // Each line's service date follows the same region rule as
                                    // TxnDate and keeps the raw text if parsing fails.
                                    if (childNode1.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime SerDt = Convert.ToDateTime(childNode1.InnerText);
                                            if (dateFormatNew == "United States")
                                            {
                                                lst.ServiceDate[XmlLineCount] = SerDt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                lst.ServiceDate[XmlLineCount] = SerDt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            lst.ServiceDate[XmlLineCount] = childNode1.InnerText;
                                        }

                                    }
                                    // Only the tax code's FullName is stored, at the line's slot.
                                    if (childNode1.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                lst.SalesTaxCodeRefFullName[XmlLineCount] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances after every line element, even an empty one, so the
                                // line arrays keep the same order as the lines in the response.
                                XmlLineCount = XmlLineCount + 1;
                            }
                            // Each CreditMemoLineGroupRet fills one slot in the group arrays at
                            // XmlGroupLineCount; the lines inside a group go into the GroupLine
                            // arrays instead.
                            if (childNode.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // The index for lines inside a group carries on from the previous
                                // group, so a later group's lines follow the slots written by an
                                // earlier group.
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    // Group IDs get the same 36-character cut and trim as line
                                    // IDs.
                                    if (childNode1.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (childNode1.InnerText.Length > 36)
                                        {
                                            lst.GroupTxnLineID[XmlGroupLineCount] = (childNode1.InnerText.Remove(36, childNode1.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            lst.GroupTxnLineID[XmlGroupLineCount] = childNode1.InnerText;
                                        }
                                    }
                                    // The group's item name is stored uncut, unlike the
                                    // 25-character limit on standalone item names.
                                    if (childNode1.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                lst.GroupItemRefFullName[XmlGroupLineCount] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    // Only lines nested in a group are read here, into the
                                    // GroupLine arrays, and they are not counted in XmlLineCount.
                                    if (childNode1.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        // A nested line's children are matched against the same
                                        // names as a standalone line except InventorySiteRef, and
                                        // its values go to the GroupLine arrays at linecount.
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (childNode2.InnerText.Length > 36)
                                                {
                                                    // Same 36-character cut and trim as standalone line
                                                    // IDs; IDs of 36 characters or fewer are kept
                                                    // untrimmed.
                                                    lst.GroupLineTxnLineID[linecount] = (childNode2.InnerText.Remove(36, childNode2.InnerText.Length - 36)).Trim();

                                                }
                                                else
                                                {
                                                    lst.GroupLineTxnLineID[linecount] = childNode2.InnerText;
                                                }
                                            }
                                            // Nested item names are not cut to 25 characters,
                                            // unlike standalone item names.
                                            if (childNode2.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childNode3 in childNode2.ChildNodes)
                                                {
                                                    // This test uses the FullName name from
                                                    // QBInvoicesList; it matches only while that yields
                                                    // the same text as QBCreditMemoList's.
                                                    if (childNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        lst.GroupLineItemRefFullName[linecount] = childNode3.InnerText;
                                                    }
                                                }

                                            }
                                            if (childNode2.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                            {
                                                lst.GroupLineDesc[linecount] = childNode2.InnerText;
                                            }
                                            // Like the standalone fields, a nested quantity, rate
                                            // or amount that will not parse leaves its slot null
                                            // without stopping the read.
                                            if (childNode2.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    lst.GroupLineQuantity[linecount] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);

                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                lst.GroupLineUOM[linecount] = childNode2.InnerText;
                                            }
                                            if (childNode2.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    lst.GroupLineRate[linecount] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);

                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    lst.GroupLineAmount[linecount] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Same region-based date rule as the other dates, with
                                            // the raw text kept when parsing fails.
                                            if (childNode2.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime Date = Convert.ToDateTime(childNode2.InnerText);

                                                    if (dateFormatNew == "United States")
                                                    {
                                                        lst.GroupLineServiceDate[linecount] = Date.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        lst.GroupLineServiceDate[linecount] = Date.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    lst.GroupLineServiceDate[linecount] = childNode2.InnerText;
                                                }
                                            }
                                            // Only the tax code's FullName is kept for the nested
                                            // line.
                                            if (childNode2.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childNode3 in childNode2.ChildNodes)
                                                {
                                                    if (childNode3.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        lst.GroupLineSalesTaxCodeRefFullName[linecount] = childNode3.InnerText;
                                                    }
                                                }
                                            }

                                        }
                                        // Ties the nested line to its group's slot. For example,
                                        // if the first group holds 2 lines and the second holds 3,
                                        // this array becomes 0, 0, 1, 1, 1 for slots 0 to 4.
                                        lst.GroupLineGroupIndex[linecount] = XmlGroupLineCount;
                                        // Advances once per nested line, so the next nested line
                                        // goes to the next GroupLine slot.
                                        linecount = linecount + 1;
                                    }
                                }
                                // Advances after every group, even one with no ID or lines, so
                                // group slots follow the order of groups in the response and
                                // GroupLineGroupIndex values line up with them.
                                XmlGroupLineCount = XmlGroupLineCount + 1;
                            }

                        }




                        // The memo is added only once all of its children are read, so a memo is
                        // never added half-filled by this loop.
                        this.Add(lst);
                    }
                    else
                    {
                        // Returning null on cancel drops the reference to this collection for the
                        // caller, though memos added before the cancel are still in it.
                        return null;
                    }

                }
                // Empties the parsed document once every memo is read; a cancel returns before
                // this, leaving it for garbage collection.
                docNew.RemoveAll();
            }
            // Returns the same instance that was filled, including when the response was empty and
            // nothing was added; in that case XmlFileData is left unchanged as well.
            return this;

        }
    }
}
