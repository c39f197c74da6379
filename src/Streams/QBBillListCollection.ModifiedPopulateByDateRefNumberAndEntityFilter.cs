/*
 * Reads bills from the company file and appends one BillList per bill to this collection. The
 * query text comes from QBCommonUtilities.ModifiedGetListFromQuickBook, bounded by date range,
 * reference-number range and entity filter. The response is loaded as XML, and each BillRet is
 * walked child by child. Header fields become single values. Expense, item and group lines are
 * written into parallel arrays, using running counters that are reset for each bill. Between bills
 * the method checks a worker on the open TransactionImporter form, and a cancel returns null.
 * Dates follow the current region's layout, while amounts are parsed with the invariant culture.
 */
using System;
using System.Data.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// Holds the bills read from the company file; each call appends to the same collection, and
    /// the same instance is returned.
    /// </summary>
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// Builds one BillList per BillRet element in the response, returning this collection, or
        /// null when the user cancels part way through.
        /// </summary>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter, bool flag)
        {
            //Getting bill details from the quickbook
            string strBillOutput = string.Empty;
            // Queries bills by date range, reference-number range and entity filter; the flag
            // argument is not used in this method.
            strBillOutput = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            // Declared once but given a fresh BillList for every bill, so parsing a later bill
            // never changes a bill already added to the collection.
            BillList billListItem;
            // Takes the worker from the open TransactionImporter form so this load can notice the
            // user's cancel; the form must be open under that name or the next line throws.
            TransactionImporter.TransactionImporter transactionImporterForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The item loader's worker is the one watched for cancellation of the bill load.
            BackgroundWorker bkGroundWorkerQBBillLoader = transactionImporterForm.backgroundWorkerQBItemLoader;
            // An empty response means no bills were returned; the collection is then returned as
            // it stands.
            if (strBillOutput != string.Empty)
            {
                // The document lives only for this call; once the loop ends it is emptied and the
                // raw text is kept in XmlFileData instead.
                XmlDocument outputXMLBills = new XmlDocument();
                // The empty value is replaced on the next statement before it is ever compared, so
                // it has no effect on the date layout.
                string dateFormat = string.Empty;
                // The region's English name decides the date layout used for TxnDate and DueDate
                // below.
                dateFormat = RegionInfo.CurrentRegion.EnglishName;
                // LoadXml throws if the response is not well-formed XML, and nothing here catches
                // it; because XmlFileData is assigned after this line, a failed parse leaves
                // XmlFileData holding whatever it held before the call.
                outputXMLBills.LoadXml(strBillOutput);
                // The raw response is kept on the instance after it has loaded as XML.
                XmlFileData = strBillOutput;
                // Bills are found by tag name anywhere in the response document.
                XmlNodeList bills = outputXMLBills.GetElementsByTagName(BriveVel.QBBillList.BillRet.ToString());
                // Bills are visited in document order, so the collection receives them in the
                // order the response lists them; a cancel seen at, say, the third bill returns
                // null with the first two already added.
                foreach (XmlNode bill in bills)
                {
                    // Cancellation is checked once per bill, before it is parsed; a bill already
                    // being parsed is always finished first.
                    if (!bkGroundWorkerQBBillLoader.CancellationPending)
                    {
                        // Separate running indexes for expense, item and group lines; each
                        // advances only after a line of its own kind is read, so line n of a kind
                        // lands at slot n of that kind's arrays.
                        int iExpence = 0, iItem = 0, iGroup = 0, groupLineCount = 0;
                        // Item lines nested in all group lines together can outnumber the bill's
                        // child elements, so the GroupLine arrays are sized to hold them all.
                        int groupLineSize = Math.Max(bill.ChildNodes.Count, bill.ChildNodes.Cast<XmlNode>().Where(n => n.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString())).Sum(n => n.ChildNodes.Cast<XmlNode>().Count(c => c.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))));
                        // Any field whose element is missing from the response keeps the value
                        // BillList gives it on construction, so absent header fields and unused
                        // array slots are left at their defaults.
                        billListItem = new BillList();
                        // Each per-line array is sized to the bill's child element count, which is
                        // an upper bound on how many expense, item or group lines the bill can
                        // hold; the GroupLine arrays are at least as large as every nested item
                        // line, so the running indexes below stay in range.
                        billListItem.TxnLineID = new string[bill.ChildNodes.Count];
                        // The expense arrays share the index iExpence, so slot n of each holds the
                        // matching field of the bill's n-th ExpenseLineRet; with 12 child elements
                        // and 3 expense lines, slots 0 to 2 are filled and slots 3 to 11 stay
                        // null.
                        billListItem.AccountRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.ExpAmount = new decimal?[bill.ChildNodes.Count];
                        billListItem.ExpBillableStatus = new string[bill.ChildNodes.Count];
                        billListItem.ExpclassRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.ExpCustomerRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.ExpMemo = new string[bill.ChildNodes.Count];
                        billListItem.ExpSalesTaxFullName = new string[bill.ChildNodes.Count];
                        // The item arrays here and the ones allocated further down share the index
                        // iItem, so slot n of each belongs to the bill's n-th top-level
                        // ItemLineRet.
                        billListItem.ItemTxnLineID = new string[bill.ChildNodes.Count];
                        billListItem.ItemRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.Desc = new string[bill.ChildNodes.Count];
                        billListItem.Cost = new decimal?[bill.ChildNodes.Count];
                        // Every GroupLine array is indexed by groupLineCount, which numbers the
                        // nested item lines across all groups of the bill; with two groups holding
                        // 4 lines each, the size is 8 even if the bill has only 5 child elements.
                        billListItem.GroupLineAmount = new decimal?[groupLineSize];
                        billListItem.GroupLineBillableStatus = new string[groupLineSize];
                        billListItem.GroupLineClassRefFullName = new string[groupLineSize];
                        billListItem.GroupLineCost = new decimal?[groupLineSize];
                        billListItem.GroupLineCustomerRefFullName = new string[groupLineSize];
                        billListItem.GroupLineDesc = new string[groupLineSize];
                        billListItem.GroupLineItemRefFullName = new string[groupLineSize];
                        billListItem.GroupLineQuantity = new decimal?[groupLineSize];
                        billListItem.GroupLineSalesTaxFullName = new string[groupLineSize];
                        billListItem.GroupLineTxnLineID = new string[groupLineSize];
                        // For each nested line, this records which group it came from, so nested
                        // lines can be linked back to their parent group's slots in GroupTxnLineID
                        // and ItemGroupRefFullName.
                        billListItem.GroupLineGroupIndex = new int?[groupLineSize];
                        billListItem.GroupLineUOM = new string[groupLineSize];
                        // This array is indexed by iGroup, one slot per ItemGroupLineRet, so the
                        // child count is enough to bound it.
                        billListItem.GroupTxnLineID = new string[bill.ChildNodes.Count];
                        // These item arrays continue the set indexed by iItem; a slot stays null
                        // when that item line lacks the matching element.
                        billListItem.ItemAmount = new decimal?[bill.ChildNodes.Count];
                        billListItem.ItemBillableStatus = new string[bill.ChildNodes.Count];
                        billListItem.ItemClassRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.ItemCustomerRefFullName = new string[bill.ChildNodes.Count];
                        // Despite the Item prefix, this array is indexed by iGroup and holds each
                        // group line's group name, not a field of a top-level item line.
                        billListItem.ItemGroupRefFullName = new string[bill.ChildNodes.Count];
                        billListItem.ItemSalesTaxFullName = new string[bill.ChildNodes.Count];
                        billListItem.Quantity = new decimal?[bill.ChildNodes.Count];
                        // Header fields are matched by element name; when an element appears more
                        // than once, the later value overwrites the earlier one.
                        foreach (XmlNode node in bill.ChildNodes)
                        {
                            // Each child element is tested against every tag name in turn. The
                            // TxnID read here is the bill's own ID; the TxnID inside LinkedTxn is
                            // a grandchild and never reaches this test.
                            if (node.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                billListItem.TxnID = node.InnerText;
                            // Only the FullName child of the reference is kept; any other children
                            // of VendorRef are ignored.
                            if (node.Name.Equals(BriveVel.QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        billListItem.VendorRefFullName=child.InnerText;
                                }
                            }
                            // The payable account is read the same way, keeping only the FullName
                            // child of APAccountRef.
                            if (node.Name.Equals(BriveVel.QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        billListItem.APAccountRefFullName = child.InnerText;
                                }
                            }
                            // TxnDate is parsed and then rewritten in the region's layout, or kept
                            // as raw text if it cannot be parsed.
                            if (node.Name.Equals(BriveVel.QBBillList.TxnDate.ToString()))
                            {
                                // Only the parse can throw inside this block; the format strings
                                // are fixed, so the catch below handles only unreadable date text.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture.
                                    DateTime date=Convert.ToDateTime(node.InnerText);
                                    // The date is written month-first only when the region's
                                    // English name is exactly "United States", and day-first for
                                    // every other region, so 2014-03-07 becomes 03/07/2014 or
                                    // 07/03/2014.
                                    if(dateFormat == "United States")
                                        billListItem.TxnDate=date.ToString("MM/dd/yyyy");
                                    else
                                        billListItem.TxnDate=date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // When the text cannot be parsed, it is stored unchanged, so
                                    // TxnDate can hold either the reformatted date or the
                                    // response's own text.
                                    billListItem.TxnDate=node.InnerText;
                                }

                            }
                            // DueDate goes through the same parse, region test and raw-text
                            // fallback as TxnDate.
                            if (node.Name.Equals(BriveVel.QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime date = Convert.ToDateTime(node.InnerText);
                                    // This is the same exact comparison against the region's
                                    // English name, so both dates of one bill always share one
                                    // layout.
                                    if (dateFormat == "United States")
                                        billListItem.DueDate = date.ToString("MM/dd/yyyy");
                                    else
                                        billListItem.DueDate = date.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Unreadable due dates are kept verbatim, as with TxnDate.
                                    billListItem.DueDate=node.InnerText;
                                }
                            }

                            // Convert.ToDecimal parses with the invariant culture and throws on text
                            // it cannot read, and nothing here catches it, so one such amount
                            // stops the whole load.
                            if (node.Name.Equals(BriveVel.QBBillList.AmountDue.ToString()))
                                billListItem.AmountDue = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            // Only the FullName of the currency reference is stored.
                            if (node.Name.Equals(BriveVel.QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        billListItem.CurrencyRefFullName = child.InnerText;

                                }
                            }
                            // Because the invariant culture is used, text such as 0.8375 reads as
                            // 0.8375 even where the current culture writes decimals with a comma.
                            if (node.Name.Equals(BriveVel.QBBillList.ExchangeRate.ToString()))
                                billListItem.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            // The home-currency amount is parsed in the same invariant way as
                            // AmountDue.
                            if (node.Name.Equals(BriveVel.QBBillList.AmountDueInHomeCurrency.ToString()))
                                billListItem.AmountDueInHomecurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            // The reference number is stored as text exactly as received, with no
                            // trimming or length limit.
                            if (node.Name.Equals(BriveVel.QBBillList.RefNumber.ToString()))
                                billListItem.RefNumber = node.InnerText;
                            // The terms reference stores only its FullName child.
                            if (node.Name.Equals(BriveVel.QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    // The FullName tag is taken from the invoice list enum here;
                                    // the comparison still works only while that name matches the
                                    // bill list's FullName.
                                    if (child.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        billListItem.TermsRefFullName = child.InnerText;
                                }
                            }
                            // This is the bill-level memo; the Memo inside an ExpenseLineRet is a
                            // grandchild and goes to ExpMemo instead.
                            if (node.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                billListItem.Memo = node.InnerText;
                            // The flag is kept as the element's text and is not converted to a
                            // boolean.
                            if (node.Name.Equals(BriveVel.QBBillList.IsTaxIncluded.ToString()))
                                billListItem.IsTaxIncluded = node.InnerText;
                            // This is the bill-level tax code; tax codes inside expense, item and
                            // group lines are read further down into their own arrays.
                            if (node.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                        billListItem.SalesTaxCodeRefFullName = child.InnerText;
                                }
                            }
                            // The paid flag is also kept as raw text.
                            if (node.Name.Equals(BriveVel.QBBillList.IsPaid.ToString()))
                                billListItem.IsPaid = node.InnerText;
                            // Only TxnID children of the link are examined; other elements inside
                            // LinkedTxn are ignored.
                            if (node.Name.Equals(BriveVel.QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    // A bill can link to several transactions; each later
                                    // LinkedTxn overwrites this field, so only the last linked ID
                                    // is kept.
                                    if (child.Name.Equals(BriveVel.QBBillList.TxnID.ToString()))
                                        billListItem.LinkedTxnID = child.InnerText;
                                }
                            }
                            // The open amount is parsed with the invariant culture; unreadable
                            // text throws here as it does for AmountDue.
                            if (node.Name.Equals(BriveVel.QBBillList.OpenAmount.ToString()))
                                billListItem.OpenAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            // Every child of one expense line is written at the current iExpence
                            // slot; if a child element repeats within a line, the later value
                            // replaces the earlier one.
                            if (node.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36 characters, trimmed; for example, a 40-character ID
                                        // loses its last 4 characters.
                                        if (child.InnerText.Length > 36)
                                        {
                                            // Remove keeps characters 0 to 35, and Trim can then
                                            // shorten the result further if it ends in spaces.
                                            billListItem.TxnLineID[iExpence] = child.InnerText.Remove(36, child.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored exactly as
                                            // received, without Trim, so surrounding whitespace is
                                            // kept only in this branch.
                                            billListItem.TxnLineID[iExpence] = child.InnerText;
                                        }
                                    }
                                    // The account used by the expense line is its AccountRef's
                                    // FullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                billListItem.AccountRefFullName[iExpence] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    // The same Amount tag fills ExpAmount here and ItemAmount or
                                    // GroupLineAmount elsewhere; the parent element alone decides
                                    // which array receives it.
                                    if (child.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        billListItem.ExpAmount[iExpence] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
                                    // The line memo is stored as text at the expense line's slot.
                                    if (child.Name.Equals(BriveVel.QBBillList.Memo.ToString()))
                                        billListItem.ExpMemo[iExpence] = child.InnerText;
                                    // The customer is read from the FullName child of CustomerRef,
                                    // as with every reference in this method.
                                    if (child.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ExpCustomerRefFullName[iExpence] = grandChild.InnerText;
                                        }
                                    }
                                    // The class reference follows the same FullName-only pattern.
                                    if (child.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ExpclassRefFullName[iExpence] = grandChild.InnerText;
                                        }
                                    }
                                    // This is the line-level tax code, kept separately from the
                                    // bill's SalesTaxCodeRefFullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ExpSalesTaxFullName[iExpence] = grandChild.InnerText;
                                        }
                                    }
                                    // The billable status is stored as raw text.
                                    if (child.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        billListItem.ExpBillableStatus[iExpence] = child.InnerText;
                                }
                                // The expense index advances once per ExpenseLineRet, even when
                                // that line has no fields this loop recognises.
                                iExpence++;
                            }
                            // Only top-level item lines reach this branch; item lines nested
                            // inside a group are children of ItemGroupLineRet and are read into
                            // the GroupLine arrays.
                            if (node.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    // The 36-character rule for line IDs applies here exactly as
                                    // it does for expense lines.
                                    if (child.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (child.InnerText.Length > 36)
                                        {
                                            billListItem.ItemTxnLineID[iItem] = child.InnerText.Remove(36, child.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billListItem.ItemTxnLineID[iItem] = child.InnerText;
                                        }
                                    }
                                    // The item is identified by its ItemRef FullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ItemRefFullName[iItem] = grandChild.InnerText;
                                        }
                                    }
                                    // The description is stored as text with no length limit.
                                    if (child.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                        billListItem.Desc[iItem] = child.InnerText;
                                    // Quantity uses the invariant culture, so a value like 2.5
                                    // parses the same under any regional setting.
                                    if (child.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                        billListItem.Quantity[iItem] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
                                    if (child.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                        billListItem.UOM[iItem] = child.InnerText;
                                    // Cost and Amount are stored as separate values; neither is
                                    // computed from the other or from Quantity.
                                    if (child.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                        billListItem.Cost[iItem] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
                                    if (child.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                        billListItem.ItemAmount[iItem] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
                                    // The customer reference for item lines is read the same way
                                    // as for expense lines.
                                    if (child.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ItemCustomerRefFullName[iItem] = grandChild.InnerText;
                                        }
                                    }
                                    // The class reference of an item line goes to
                                    // ItemClassRefFullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ItemClassRefFullName[iItem] = grandChild.InnerText;
                                        }
                                    }
                                    // The tax code of an item line goes to ItemSalesTaxFullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ItemSalesTaxFullName[iItem] = grandChild.InnerText;
                                        }
                                    }
                                    // The billable status of an item line is kept as text.
                                    if (child.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                        billListItem.ItemBillableStatus[iItem] = child.InnerText;
                                }
                                // The item index advances once per ItemLineRet, whether or not any
                                // of its fields were found.
                                iItem++;
                            }
                            // Group fields go to the iGroup slot, and the group's nested item
                            // lines go to consecutive groupLineCount slots, so group headers and
                            // nested lines are numbered independently.
                            if (node.Name.Equals(BriveVel.QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // Lines nested inside groups are counted across all groups of the
                                // bill, so each lands in its own slot of the GroupLine arrays.
                                foreach (XmlNode child in node.ChildNodes)
                                {
                                    // This TxnLineID belongs to the group line itself; the nested
                                    // lines' IDs are read below into GroupLineTxnLineID.
                                    if (child.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                    {
                                        if (child.InnerText.Length > 36)
                                        {
                                            billListItem.GroupTxnLineID[iGroup] = child.InnerText.Remove(36, child.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            billListItem.GroupTxnLineID[iGroup] = child.InnerText;
                                        }
                                    }
                                    // The group's name is stored at iGroup in
                                    // ItemGroupRefFullName.
                                    if (child.Name.Equals(BriveVel.QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                billListItem.ItemGroupRefFullName[iGroup] = grandChild.InnerText;
                                        }
                                    }
                                    // An ItemLineRet inside a group line is read here into the
                                    // GroupLine arrays, not into the Item arrays used by the
                                    // top-level item lines.
                                    if (child.Name.Equals(BriveVel.QBBillList.ItemLineRet.ToString()))
                                    {
                                        // Each nested line writes every field it has at the
                                        // current groupLineCount slot before that index moves on.
                                        foreach (XmlNode grandChild in child.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.TxnLineID.ToString()))
                                            {
                                                // The nested line ID is truncated and trimmed by the
                                                // same 36-character rule.
                                                if (grandChild.InnerText.Length > 36)
                                                {
                                                    billListItem.GroupLineTxnLineID[groupLineCount] = grandChild.InnerText.Remove(36, grandChild.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    billListItem.GroupLineTxnLineID[groupLineCount] = grandChild.InnerText;
                                                }
                                            }
                                            // The item of a nested line comes from its ItemRef
                                            // FullName.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode greatGrandChild in grandChild.ChildNodes)
                                                {
                                                    if (greatGrandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        billListItem.GroupLineItemRefFullName[groupLineCount] = greatGrandChild.InnerText;
                                                }
                                            }
                                            // The nested description is stored as text.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.Desc.ToString()))
                                                billListItem.GroupLineDesc[groupLineCount] = grandChild.InnerText;
                                            // Nested quantities are parsed with the invariant
                                            // culture, like top-level ones.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.Quantity.ToString()))
                                                billListItem.GroupLineQuantity[groupLineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                            // The nested unit of measure goes into GroupLineUOM,
                                            // which this method allocates for every bill.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.UnitOfMeasure.ToString()))
                                                billListItem.GroupLineUOM[groupLineCount] = grandChild.InnerText;
                                            // Nested cost is parsed with the invariant culture and
                                            // stored separately from amount.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.Cost.ToString()))
                                                billListItem.GroupLineCost[groupLineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                            // The nested amount goes to GroupLineAmount, not
                                            // ItemAmount.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.Amount.ToString()))
                                                billListItem.GroupLineAmount[groupLineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                            // The nested customer is read from its FullName child.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode greatGrandChild in grandChild.ChildNodes)
                                                {
                                                    if (greatGrandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        billListItem.GroupLineCustomerRefFullName[groupLineCount] = greatGrandChild.InnerText;
                                                }
                                            }
                                            // The nested class is read from its FullName child.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode greatGrandChild in grandChild.ChildNodes)
                                                {
                                                    if (greatGrandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        billListItem.GroupLineClassRefFullName[groupLineCount] = greatGrandChild.InnerText;
                                                }
                                            }
                                            // The nested tax code is read from its FullName child.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode greatGrandChild in grandChild.ChildNodes)
                                                {
                                                    if (greatGrandChild.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                        billListItem.GroupLineSalesTaxFullName[groupLineCount] = greatGrandChild.InnerText;
                                                }
                                            }
                                            // The nested billable status is kept as text.
                                            if (grandChild.Name.Equals(BriveVel.QBBillList.BillableStatus.ToString()))
                                                billListItem.GroupLineBillableStatus[groupLineCount] = grandChild.InnerText;
                                        }
                                        // With two groups holding 2 and 1 lines,
                                        // GroupLineGroupIndex becomes [0, 0, 1] and groupLineCount
                                        // ends at 3; a nested line with no recognised fields still
                                        // takes a slot and a group index.
                                        billListItem.GroupLineGroupIndex[groupLineCount] = iGroup;
                                        // The nested line index advances once per item line inside
                                        // the group.
                                        groupLineCount++;
                                    }
                                }
                                // The group index advances once per ItemGroupLineRet, after all of
                                // its nested item lines have been read.
                                iGroup++;
                            }
                        }
                        // The bill is added only after all of its lines have been read.
                        this.Add(billListItem);
                    }
                    else
                        return null;
                }
                // The parsed document is emptied once every bill has been read; the raw response
                // text stays in XmlFileData.
                outputXMLBills.RemoveAll();
                // Reaching this point means no cancel was seen, so every BillRet in the response
                // has been added.
                return this;
            }

            // An empty response skips parsing entirely and returns the collection unchanged,
            // including any bills left by earlier calls.
            return this;
        }
    }
}
