/*
 * Fetches bills for a date range and paid status from the accounting system, then flattens each
 * bill element of the XML reply into one BillList record added to this collection.
 * PopulateBillList gets the raw text from QBCommonUtilities.GetListFromQuickBookDatePaid, loads it
 * into an XmlDocument, and walks every BillRet element in document order. Header fields of a bill
 * are copied straight across. Expense lines, item lines and item lines nested inside item groups
 * are spread over parallel arrays, one array per field, and a counter for each kind of line picks
 * the slot. Between bills the method polls the TransactionImporter form's background worker and
 * returns null if a cancel is pending.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BriveVel;
using EDI.Constant;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// Collection of bill records filled from one accounting-system query; each call to
    /// PopulateBillList appends to what is already held, so calling it twice on the same instance
    /// keeps the earlier bills as well.
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// Raw response text from the most recent successful query, kept after the parsed document
        /// is cleared.
        /// </summary>
        #region Method To Populate Bil Object
        /// <summary>
        /// Reads each bill element of the response into a BillList record and adds it to this
        /// collection. It returns this collection, which is left unchanged when the response is
        /// empty. It returns null as soon as cancellation is seen; bills added before that point
        /// stay in the collection.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus)
        {
            string XMLFile = string.Empty;
            // The request name and the date and paid-status filters are passed through. An empty
            // string means there is nothing to parse.
            XMLFile = QBCommonUtilities.GetListFromQuickBookDatePaid("BillQueryRq", QBFileName, FromDate, ToDate, PaidStatus);
            // Declared outside the loop but given a fresh BillList for each bill, so no arrays or
            // header values carry over from one bill to the next.
            BillList streamBillList;
            // The form named "TransactionImporter" must be open. Its item-loader worker is polled
            // so a user cancel stops the parse between bills.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read once, before parsing. The loop checks CancellationPending on this
            // object, so only a cancel requested on this worker, for example through its
            // CancelAsync, stops the parse.
            BackgroundWorker worker = frm.backgroundWorkerQBItemLoader;
            // Only the empty string skips parsing. In that case neither XmlFileData nor the
            // collection is touched, and the method goes straight to returning this instance.
            if (XMLFile != "")
            {
                // The document is local to the call, so the added records and XmlFileData are all
                // that remain of the parse after the method returns.
                XmlDocument xmldoc = new XmlDocument();
                // RegionInfo.CurrentRegion follows the user's regional settings, so the same reply
                // can produce differently laid-out dates on different machines.
                string strCountry = string.Empty;
                // The English name of the current region decides the date layout for every bill in
                // this call. It is read once rather than per date.
                strCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

                // LoadXml throws XmlException on malformed text. Nothing here catches it, so the
                // exception leaves the method and no bill from this reply is added.
                xmldoc.LoadXml(XMLFile);
                // The raw text is stored only after LoadXml succeeds. Malformed XML throws before
                // this field is touched.
                XmlFileData = XMLFile;
                // GetElementsByTagName searches the whole document at any depth, not only the
                // root's direct children, and returns matches in document order. Bills are
                // therefore added in the order the reply lists them.
                XmlNodeList nodeListBillRetRet = xmldoc.GetElementsByTagName(QBBillList.BillRet.ToString());

                // Each pass either adds one record or ends the method, through the cancel return
                // or an escaping exception. No path skips a bill and carries on.
                foreach (XmlNode nodeBillRetRet in nodeListBillRetRet)
                {
                    // Cancellation is checked once per bill, not per line, so a bill that has
                    // already started is always finished.
                    if (worker.CancellationPending == false)
                    {
                        //Create Local Variables
                        int IntExpLineCount = 0;
                        // The counters are reset for every bill, so slot 0 of each array belongs
                        // to the first line of its kind in this bill. intChildItemLineCount is
                        // reset per bill, not per group, so nested lines from later groups
                        // continue after those of earlier groups.
                        int intItemLineCount = 0;
                        int intItemGroupLineCount = 0;
                        int intChildItemLineCount = 0;
                        // Nested group item lines are grandchildren of the bill, so the bill's
                        // child count alone could be too small for them. The XPath counts every
                        // ItemLineRet directly under an ItemGroupLineRet of this bill. For
                        // example, a bill with 5 children whose two groups hold 4 and 3 item lines
                        // gives Max(5, 7) = 7.
                        int intGroupLineSize = Math.Max(nodeBillRetRet.ChildNodes.Count, nodeBillRetRet.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // A new record per bill. Header properties whose element is absent from
                        // this bill keep the value BillList starts with.
                        streamBillList = new BillList();
                        // Every per-line array is sized by the bill's total child count, except the
                        // nested group-line arrays, which also fit every item line inside the groups.
                        // Each expense, item or group line is itself one child, so no line counter can
                        // exceed this length. For example, a bill with 12 children and 3 expense
                        // lines uses slots 0 to 2 and leaves the rest null.
                        streamBillList.TxnLineID = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.AccountRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpAmount = new decimal?[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpBillableStatus = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpclassRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpCustomerRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpMemo = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ExpSalesTaxFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        // The item-line arrays have the same length as the expense arrays but are
                        // filled by intItemLineCount, so slot i here and slot i in the expense
                        // arrays usually describe different lines.
                        streamBillList.ItemTxnLineID = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.Desc = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.Cost = new decimal?[nodeBillRetRet.ChildNodes.Count];
                        // The GroupLine arrays are filled at intChildItemLineCount, which counts
                        // nested item lines across all groups of the bill. That count can exceed
                        // the bill's direct child count, so these arrays take intGroupLineSize.
                        streamBillList.GroupLineAmount = new decimal?[intGroupLineSize];
                        streamBillList.GroupLineBillableStatus = new string[intGroupLineSize];
                        streamBillList.GroupLineClassRefFullName = new string[intGroupLineSize];
                        streamBillList.GroupLineCost = new decimal?[intGroupLineSize];
                        streamBillList.GroupLineCustomerRefFullName = new string[intGroupLineSize];
                        streamBillList.GroupLineDesc = new string[intGroupLineSize];
                        streamBillList.GroupLineItemRefFullName = new string[intGroupLineSize];
                        streamBillList.GroupLineQuantity = new decimal?[intGroupLineSize];
                        streamBillList.GroupLineSalesTaxFullName = new string[intGroupLineSize];
                        streamBillList.GroupLineTxnLineID = new string[intGroupLineSize];
                        // GroupLineGroupIndex records, for each nested line, the 0-based position
                        // of the group that held it. It is filled after each nested line has been
                        // read.
                        streamBillList.GroupLineGroupIndex = new int?[intGroupLineSize];
                        streamBillList.GroupLineUOM = new string[intGroupLineSize];
                        // GroupTxnLineID here and ItemGroupRefFullName below hold one entry per
                        // group and are filled at intItemGroupLineCount. They sit beside the
                        // nested-line arrays but are not indexed in step with them.
                        streamBillList.GroupTxnLineID = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemAmount = new decimal?[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemBillableStatus = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemClassRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemCustomerRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemGroupRefFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.ItemSalesTaxFullName = new string[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.Quantity = new decimal?[nodeBillRetRet.ChildNodes.Count];
                        streamBillList.UOM = new string[nodeBillRetRet.ChildNodes.Count];

                        // Each child is tested against every tag name. At most one branch matches,
                        // because a node has only one name.
                        foreach (XmlNode nodeChild in nodeBillRetRet.ChildNodes)
                        {
                            // Header tags copy InnerText as it stands, which joins the text of any
                            // descendants. If the same tag appears twice in one bill, the later
                            // value overwrites the earlier one.
                            if (nodeChild.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                streamBillList.TxnID = nodeChild.InnerText;

                            }
                            // Reference elements are read by scanning their children for FullName,
                            // and all other children of the reference are ignored. A reference
                            // with no FullName child leaves the property unset.
                            if (nodeChild.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode VendorRef in nodeChild.ChildNodes)
                                {
                                    // If more than one FullName is present, the last one read is
                                    // kept.
                                    if (VendorRef.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        streamBillList.VendorRefFullName = VendorRef.InnerText;
                                    }
                                }
                            }
                            if (nodeChild.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode APAccountRef in nodeChild.ChildNodes)
                                {
                                    if (APAccountRef.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        streamBillList.APAccountRefFullName = APAccountRef.InnerText;
                                    }
                                }
                            }
                            // A parsable date is rewritten month-first for "United States" and
                            // day-first for any other region. Text that fails to parse is kept
                            // exactly as received.
                            if (nodeChild.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture, so text
                                    // that is ambiguous between day-first and month-first can be
                                    // read differently, or fail, under different regional
                                    // settings. A year-month-day value for day 5 of month 3 comes
                                    // out as 03/05/yyyy in the United States and as 05/03/yyyy
                                    // elsewhere.
                                    DateTime date = Convert.ToDateTime(nodeChild.InnerText);
                                    // This is an exact match on the English name. Any other
                                    // region falls to the day-first layout.
                                    if (strCountry == "United States")
                                        streamBillList.TxnDate = date.ToString("MM/dd/yyyy");
                                    else
                                        streamBillList.TxnDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The catch has no exception type, so any failure in the parse
                                    // or format keeps the raw text. Once a TxnDate element is
                                    // present, the field is never left unset.
                                    streamBillList.TxnDate = nodeChild.InnerText;
                                }
                            }
                            if (nodeChild.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // DueDate follows the same parse-and-reformat rule as TxnDate.
                                    // In these custom formats each '/' is replaced by the current
                                    // culture's date separator, so the output can use another
                                    // separator, such as '.' or '-'.
                                    DateTime date1 = Convert.ToDateTime(nodeChild.InnerText);
                                    // strCountry was read before the bill loop, so every due date
                                    // and transaction date in this call uses the same layout.
                                    if (strCountry == "United States")
                                        streamBillList.DueDate = date1.ToString("MM/dd/yyyy");
                                    else
                                        streamBillList.DueDate = date1.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Due dates that cannot be parsed, including empty text, are
                                    // stored raw. DueDate can therefore hold either the
                                    // reformatted form or the reply's own text.
                                    streamBillList.DueDate = nodeChild.InnerText;
                                }

                            }
                            if (nodeChild.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and throws on
                                // non-numeric text. There is no catch here, so one bad amount
                                // stops the whole call.
                                streamBillList.AmountDue = Convert.ToDecimal(nodeChild.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (nodeChild.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in nodeChild.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        streamBillList.CurrencyRefFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and the home-currency amount below use the same
                            // invariant-culture conversion as AmountDue. A period is the decimal
                            // mark whatever the machine's culture, and text that cannot be read as
                            // a number throws with no catch.
                            if (nodeChild.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                streamBillList.ExchangeRate = Convert.ToDecimal(nodeChild.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (nodeChild.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                streamBillList.AmountDueInHomecurrency = Convert.ToDecimal(nodeChild.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber and Memo are stored as strings with no conversion, even
                            // when they look numeric.
                            if (nodeChild.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                streamBillList.RefNumber = nodeChild.InnerText;
                            }
                            if (nodeChild.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRef in nodeChild.ChildNodes)
                                {
                                    if (TermsRef.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        streamBillList.TermsRefFullName = TermsRef.InnerText;
                                    }
                                }
                            }
                            if (nodeChild.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                streamBillList.Memo = nodeChild.InnerText;
                            }

                            // IsTaxIncluded and IsPaid are kept as the reply's text rather than
                            // converted to bool, so they hold whatever spelling the reply used.
                            if (nodeChild.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                streamBillList.IsTaxIncluded = nodeChild.InnerText;
                            }
                            // The bill-level SalesTaxCodeRef goes to a single property. The same
                            // tag inside an expense or item line goes to that line's array slot,
                            // because the two are matched at different depths of the tree.
                            if (nodeChild.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxCodeRef in nodeChild.ChildNodes)
                                {
                                    if (SalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        streamBillList.SalesTaxCodeRefFullName = SalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            if (nodeChild.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                streamBillList.IsPaid = nodeChild.InnerText;
                            }
                            // Only the TxnID inside each LinkedTxn is read. With several linked
                            // transactions, the last one read overwrites the others.
                            if (nodeChild.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxn in nodeChild.ChildNodes)
                                {
                                    if (LinkedTxn.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        streamBillList.LinkedTxnID = LinkedTxn.InnerText;
                                    }
                                }
                            }
                            // OpenAmount is converted in the same way with no catch. A missing
                            // element leaves it unset, while empty or non-numeric text throws and
                            // ends the call.
                            if (nodeChild.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                streamBillList.OpenAmount = Convert.ToDecimal(nodeChild.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Each ExpenseLineRet fills slot IntExpLineCount in the expense
                            // arrays, which keeps field i of every expense array on the same line.
                            if (nodeChild.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Fields inside one expense line may come in any order. Each one
                                // is routed by its tag to this line's slot, and a repeated tag
                                // inside the line overwrites that slot.
                                foreach (XmlNode Expense in nodeChild.ChildNodes)
                                {
                                    if (Expense.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed. A 40-character ID has 4 characters
                                        // removed from position 36. IDs of 36 characters or fewer
                                        // are kept untrimmed.
                                        if (Expense.InnerText.Length > 36)
                                        {
                                            // Remove(36, n) keeps the first 36 characters, the
                                            // same as Substring(0, 36). Trim then strips leading
                                            // and trailing whitespace from that part, which can
                                            // leave fewer than 36 characters.
                                            streamBillList.TxnLineID[IntExpLineCount] = Expense.InnerText.Remove(36, Expense.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            streamBillList.TxnLineID[IntExpLineCount] = Expense.InnerText;
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRef in Expense.ChildNodes)
                                        {
                                            if (AccountRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.AccountRefFullName[IntExpLineCount] = AccountRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // A non-numeric expense amount throws out of the whole
                                        // method. Bills added earlier stay in the collection, but
                                        // this bill is never added because Add comes after all its
                                        // children are read.
                                        streamBillList.ExpAmount[IntExpLineCount] = Convert.ToDecimal(Expense.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Expense.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        streamBillList.ExpMemo[IntExpLineCount] = Expense.InnerText;
                                    }
                                    if (Expense.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRef in Expense.ChildNodes)
                                        {
                                            if (CustomerRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ExpCustomerRefFullName[IntExpLineCount] = CustomerRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRef in Expense.ChildNodes)
                                        {
                                            if (ClassRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ExpclassRefFullName[IntExpLineCount] = ClassRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef in Expense.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ExpSalesTaxFullName[IntExpLineCount] = SalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        streamBillList.ExpBillableStatus[IntExpLineCount] = Expense.InnerText;
                                    }
                                }
                                // The counter advances once per expense line, even if that line
                                // had none of the recognised fields, so slots stay aligned with
                                // line order.
                                IntExpLineCount = IntExpLineCount + 1;

                            }
                            // Item lines use their own counter and arrays, independent of expense
                            // lines. Both can start at slot 0 on the same bill.
                            if (nodeChild.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // Item lines are routed field by field like expense lines but into
                                // the Item arrays. They also carry Desc, Quantity, UOM and Cost,
                                // which the expense branch does not read.
                                foreach (XmlNode Expense in nodeChild.ChildNodes)
                                {
                                    if (Expense.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (Expense.InnerText.Length > 36)
                                        {
                                            // The 36-character cut used for expense line IDs,
                                            // stored in ItemTxnLineID rather than TxnLineID, so
                                            // expense line IDs and item line IDs never share an
                                            // array.
                                            streamBillList.ItemTxnLineID[intItemLineCount] = Expense.InnerText.Remove(36, Expense.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            streamBillList.ItemTxnLineID[intItemLineCount] = Expense.InnerText;
                                        }

                                    }
                                    if (Expense.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRef in Expense.ChildNodes)
                                        {
                                            if (ItemRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ItemRefFullName[intItemLineCount] = ItemRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        streamBillList.Desc[intItemLineCount] = Expense.InnerText;
                                    }
                                    if (Expense.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost use nullable arrays. A slot stays null
                                        // when the line has no such element, which tells an absent
                                        // value apart from zero.
                                        streamBillList.Quantity[intItemLineCount] = Convert.ToDecimal(Expense.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Expense.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        streamBillList.UOM[intItemLineCount] = Expense.InnerText;
                                    }
                                    if (Expense.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        streamBillList.Cost[intItemLineCount] = Convert.ToDecimal(Expense.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Expense.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // The same Amount tag fills ExpAmount inside an expense
                                        // line, ItemAmount inside an item line and GroupLineAmount
                                        // inside a nested group line. Which array it reaches
                                        // depends only on the branch being read.
                                        streamBillList.ItemAmount[intItemLineCount] = Convert.ToDecimal(Expense.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Expense.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRef in Expense.ChildNodes)
                                        {
                                            if (CustomerRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ItemCustomerRefFullName[intItemLineCount] = CustomerRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRef in Expense.ChildNodes)
                                        {
                                            if (ClassRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ItemClassRefFullName[intItemLineCount] = ClassRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef in Expense.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ItemSalesTaxFullName[intItemLineCount] = SalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    if (Expense.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        streamBillList.ItemBillableStatus[intItemLineCount] = Expense.InnerText;
                                    }
                                }
                                // The counter advances once per item line, whatever fields it
                                // contained.
                                intItemLineCount = intItemLineCount + 1;


                            }
                            // Group header fields are indexed by intItemGroupLineCount. The item
                            // lines nested inside a group are indexed by intChildItemLineCount,
                            // which continues across all groups of the bill.
                            if (nodeChild.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // A group's children include its header fields and its nested item
                                // lines. All are visited in one pass in document order, so a
                                // nested line can come before or after the group's own line ID.
                                foreach (XmlNode Expense in nodeChild.ChildNodes)
                                {
                                    // The group's own line ID is matched by a literal tag name,
                                    // not the enum value used elsewhere. The same 36-character cut
                                    // applies.
                                    if (Expense.Name == "TxnLineID")
                                    {
                                        if (Expense.InnerText.Length > 36)
                                        {
                                            // GroupTxnLineID is filled at the group counter, so
                                            // slot g holds the line ID of group g of this bill,
                                            // counted from 0.
                                            streamBillList.GroupTxnLineID[intItemGroupLineCount] = Expense.InnerText.Remove(36, Expense.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            streamBillList.GroupTxnLineID[intItemGroupLineCount] = Expense.InnerText;
                                        }

                                    }
                                    // The group reference name goes to ItemGroupRefFullName at the
                                    // same group slot as GroupTxnLineID, so the two arrays line up
                                    // by group.
                                    if (Expense.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRef in Expense.ChildNodes)
                                        {
                                            if (ItemGroupRef.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                streamBillList.ItemGroupRefFullName[intItemGroupLineCount] = ItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet children inside the group are read as group
                                    // lines. Other nested elements are skipped except the header
                                    // fields above.
                                    if (Expense.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        // Nested lines fill the GroupLine arrays at
                                        // intChildItemLineCount. They are read with the same
                                        // fields and the same 36-character ID cut as top-level
                                        // item lines.
                                        foreach (XmlNode ItemLineRet in Expense.ChildNodes)
                                        {
                                            if (ItemLineRet.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (ItemLineRet.InnerText.Length > 36)
                                                {
                                                    streamBillList.GroupLineTxnLineID[intChildItemLineCount] = ItemLineRet.InnerText.Remove(36, ItemLineRet.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    streamBillList.GroupLineTxnLineID[intChildItemLineCount] = ItemLineRet.InnerText;
                                                }
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (ItemRef.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        streamBillList.GroupLineItemRefFullName[intChildItemLineCount] = ItemRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                streamBillList.GroupLineDesc[intChildItemLineCount] = ItemLineRet.InnerText;
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantity, cost and amount use the same
                                                // invariant-culture conversion. Text that is not a
                                                // number ends the whole call, as it does at the top
                                                // level.
                                                streamBillList.GroupLineQuantity[intChildItemLineCount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                streamBillList.GroupLineUOM[intChildItemLineCount] = ItemLineRet.InnerText;
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                streamBillList.GroupLineCost[intChildItemLineCount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                streamBillList.GroupLineAmount[intChildItemLineCount] = Convert.ToDecimal(ItemLineRet.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustomerRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (CustomerRef.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        streamBillList.GroupLineCustomerRefFullName[intChildItemLineCount] = CustomerRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (ClassRef.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        streamBillList.GroupLineClassRefFullName[intChildItemLineCount] = ClassRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRef in ItemLineRet.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        streamBillList.GroupLineSalesTaxFullName[intChildItemLineCount] = SalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRet.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                streamBillList.GroupLineBillableStatus[intChildItemLineCount] = ItemLineRet.InnerText;
                                            }

                                        }
                                        // Tags the nested line with its group's 0-based position.
                                        // If the first group has two item lines and the second has
                                        // one, the three slots get 0, 0 and 1, which lets the flat
                                        // GroupLine arrays be split back into their groups.
                                        streamBillList.GroupLineGroupIndex[intChildItemLineCount] = intItemGroupLineCount;
                                        // The child counter advances once per nested item line and
                                        // is bounded by the group-line array size.
                                        intChildItemLineCount = intChildItemLineCount + 1;
                                    }
                                }
                                // The group counter advances once per group element.
                                intItemGroupLineCount = intItemGroupLineCount + 1;

                            }
                        }
                        // The record is added only after every child has been read, so a bill is
                        // never added half-filled unless an exception escapes first.
                        this.Add(streamBillList);
                    }
                    else
                    {
                        // Returning null here signals cancellation to the caller. It is distinct
                        // from an empty collection, which means no bills matched.
                        return null;
                    }
                }
                // The parsed tree is cleared once the loop completes. The raw text stays in
                // XmlFileData.
                xmldoc.RemoveAll();
            }
            // The instance itself is returned, so the caller sees any bills added by earlier calls
            // too.
            return this;
        }
        #endregion
    }

}
