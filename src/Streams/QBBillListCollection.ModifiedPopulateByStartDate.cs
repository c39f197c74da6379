/*
 * Fetches bills for a date range as one XML response, turns each BillRet element into a BillList
 * object and appends it to this collection. Header fields are copied by element name. Dates are
 * reformatted according to the current region, and amounts are parsed with the invariant culture.
 * Lines are spread over parallel arrays: expense lines and top-level item lines each have their
 * own counter, each group gets one slot, and lines inside groups share one bill-wide counter that
 * records their group's slot. The importer form's background worker is polled before each bill, so
 * a cancel stops the parse part-way through.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml;
using EDI.Constant;
using System.Globalization;
using BriveVel;
using System.Collections.ObjectModel;
#endregion

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {

        #region Get Bill Information in QuickBooks Format.
        /// <summary>
        /// Runs one BillQueryRq for the given range and adds one BillList per returned BillRet to
        /// this collection, which is also the return value. Bills from earlier calls stay in the
        /// collection, because nothing here clears it. Returns null when the user cancels, and
        /// returns the collection unchanged when the response is empty.
        /// </summary>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // Starts empty, and the query result then replaces it. The emptiness test further down
            // is the only gate between the query and the parser.
            string ResponseString = string.Empty;

            // The request name, the file name and both range bounds go to the shared query helper.
            // FromDate is passed as a DateTime but ToDate as text, so the caller must supply the
            // end bound already formatted. Only the returned string is used after this, and the
            // code compares it with an empty string only.
            ResponseString = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate);
            // Declared once for the whole method, but a fresh instance is assigned for every bill.
            // Each Add therefore receives a distinct object, and no line data leaks from one bill
            // into the next.
            BillList BillListObj;

          

            // The TransactionImporter form must already be open. Its background worker is the only
            // source of the cancel signal, and if the form is not found, reading its worker fails
            // before any parsing starts.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // Only the worker reference is kept from the form. Its CancellationPending flag is
            // read again for each bill, so a cancel requested while the response is being parsed
            // takes effect at the next BillRet, not at once.
            BackgroundWorker bgWorker = frm.backgroundWorkerQBItemLoader;
          
            // One document per call. It is loaded only when the response is non-empty, and it is
            // emptied again at the end of a full parse.
            XmlDocument ResponseXmlDoc = new XmlDocument();

            // The region name is read once, before any bill is parsed, so every date written
            // during one call follows the same format rule.
            string CultureShortform = string.Empty;
             // Dates are formatted by comparing this region's English name with the literal "United
             // States". Any other region, including ones that also write month first, gets
             // day-first dates.
             CultureShortform = RegionInfo.CurrentRegion.EnglishName;

            // An empty response skips parsing entirely, so the caller gets the collection as it
            // was before the call.
            if (ResponseString != string.Empty)
             {
                // LoadXml parses the whole response into memory at once. Invalid XML raises an
                // exception to the caller before any bill from this call is added.
                ResponseXmlDoc.LoadXml(ResponseString);
                // The raw response is kept in XmlFileData before parsing. A malformed response
                // therefore throws from LoadXml above, and nothing gets stored.
                XmlFileData = ResponseString;
                // GetElementsByTagName matches BillRet elements at any depth, not only direct
                // children of the response element.
                XmlNodeList BillRetNodeList = ResponseXmlDoc.GetElementsByTagName(QBBillList.BillRet.ToString());

                // Bills are visited in document order. New entries are appended in the order the
                // response lists them, after any entries that were already in the collection.
                foreach (XmlNode BillRetNodes in BillRetNodeList)
                {
                 
                        // Cancellation is checked once per bill, before that bill is parsed. A
                        // bill that has started parsing is always finished and added.
                        if (!bgWorker.CancellationPending)
                        {

                            // These counters index the parallel line arrays. Slot i of every
                            // expense array describes the i-th ExpenseLineRet of this bill, and
                            // the item and group arrays follow the same rule.
                            int ExpIndex = 0;
                            // Like ExpIndex, each of these starts at zero for every bill, so slot
                            // numbers never carry over between bills.
                            int ItemIndex = 0;
                            // GroupIndex numbers the ItemGroupLineRet elements of this bill, and
                            // it is also the value stored for each of their lines in
                            // GroupLineGroupIndex.
                            int GroupIndex = 0;
                            // GroupLineIndex is the only counter that runs across groups. It does
                            // not restart at zero when a new group begins.
                            int GroupLineIndex = 0;

                            // A new object for this bill. Any field whose element is missing from
                            // the response keeps whatever default BillList gives it.
                            BillListObj = new BillList();
                            // The path is relative to this BillRet, so it counts the ItemLineRet
                            // children of every ItemGroupLineRet in this bill and nothing from
                            // other bills. For example, two groups holding 4 and 5 lines give a
                            // count of 9.
                            int GroupLineCount = BillRetNodes.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count;
                            // Every line array is sized to at least the number of child nodes of
                            // this BillRet; the GroupLine arrays also fit every line of every group.
                            // Each top-level line is one of those children, so that count is an
                            // upper bound on any line count. For example, a bill with 12 children,
                            // 3 of them expense lines, gets arrays of length 12 with only slots 0
                            // to 2 filled; the rest stay null.
                            BillListObj.TxnLineID = new string[BillRetNodes.ChildNodes.Count];
                            // Expense-line arrays: slot i of each belongs to the i-th
                            // ExpenseLineRet and is written through ExpIndex.
                            BillListObj.AccountRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpAmount = new decimal?[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpBillableStatus = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpclassRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpCustomerRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpMemo = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ExpSalesTaxFullName = new string[BillRetNodes.ChildNodes.Count];
                            // Top-level item-line arrays start here. ItemIndex writes to them, and
                            // they take only ItemLineRet elements that are direct children of
                            // BillRet.
                            BillListObj.ItemTxnLineID = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.Desc = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.Cost = new decimal?[BillRetNodes.ChildNodes.Count];
                            // Lines inside groups are not direct children of BillRet, so the child
                            // count alone could be too small. With 7 children and the 9 group
                            // lines from the example above, Math.Max(7, 9) gives arrays of length
                            // 9, so GroupLineIndex can reach 8 without overflowing.
                            BillListObj.GroupLineAmount = new decimal?[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineBillableStatus = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineClassRefFullName = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineCost = new decimal?[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineCustomerRefFullName = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineDesc = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineItemRefFullName = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineQuantity = new decimal?[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineSalesTaxFullName = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineTxnLineID = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            // For each group line, this holds the index of the group it came from.
                            // Slots beyond the last group line stay null.
                            BillListObj.GroupLineGroupIndex = new int?[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            BillListObj.GroupLineUOM = new string[Math.Max(BillRetNodes.ChildNodes.Count, GroupLineCount)];
                            // Group-level arrays are indexed by GroupIndex. Each group is one
                            // child of BillRet, so the child count always leaves room for every
                            // group.
                            BillListObj.GroupTxnLineID = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemAmount = new decimal?[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemBillableStatus = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemClassRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemCustomerRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemGroupRefFullName = new string[BillRetNodes.ChildNodes.Count];
                            BillListObj.ItemSalesTaxFullName = new string[BillRetNodes.ChildNodes.Count];
                            // Quantity belongs to the top-level item lines. Quantities of lines
                            // inside groups go to GroupLineQuantity instead.
                            BillListObj.Quantity = new decimal?[BillRetNodes.ChildNodes.Count];

                            // Child elements are matched by name in a single pass, so their order
                            // inside BillRet does not matter. A field that appears twice keeps the
                            // last value read.
                            foreach (XmlNode BillRetSubNode in BillRetNodes.ChildNodes)
                            {
                                // String.Equals compares ordinally and case-sensitively, so an
                                // element is recognised only when its name matches exactly,
                                // including any prefix. Elements whose names match none of the
                                // tests below are skipped without error.
                                if (BillRetSubNode.Name.Equals(QBBillList.TxnID.ToString()))
                                {
                                    // InnerText joins the text of all descendants. For a plain
                                    // element this is just its own text.
                                    BillListObj.TxnID = BillRetSubNode.InnerText;
                                }

                                // Each reference element is handled the same way: only its
                                // FullName child is read, and any other child is skipped. A
                                // reference without FullName leaves the target field at its
                                // default.
                                if (BillRetSubNode.Name.Equals(QBBillList.VendorRef.ToString()))
                                {
                                    foreach (XmlNode VendorRefSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        if (VendorRefSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                        {
                                            BillListObj.VendorRefFullName = VendorRefSubNode.InnerText;
                                        }
                                    }
                                }

                                // The payable account reference uses the same FullName-only rule.
                                if (BillRetSubNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                                {
                                    foreach (XmlNode APAccountRefSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        if (APAccountRefSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                        {
                                            BillListObj.APAccountRefFullName = APAccountRefSubNode.InnerText;
                                        }
                                    }
                                }

                                // The date is parsed first and then rewritten as text, so TxnDate
                                // is always a string, never a DateTime.
                                if (BillRetSubNode.Name.Equals(QBBillList.TxnDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime temp = new DateTime();
                                        // Convert.ToDateTime parses with the current culture. If
                                        // the text cannot be read, the catch below stores it
                                        // exactly as received, so TxnDate may come out in either
                                        // display format or in the raw form.
                                        temp = Convert.ToDateTime(BillRetSubNode.InnerText);

                                        // The parsed date is written back as text. A date with day
                                        // 5 and month 3 becomes "03/05/yyyy" for the United States
                                        // and "05/03/yyyy" everywhere else.
                                        if (CultureShortform == "United States")

                                            BillListObj.TxnDate = temp.ToString("MM/dd/yyyy");
                                        else

                                            BillListObj.TxnDate = temp.ToString("dd/MM/yyyy");
                                    }
                                    catch
                                    {
                                        // The bare catch takes every exception that
                                        // Convert.ToDateTime can throw, not only format errors,
                                        // and falls back to the raw element text.
                                        BillListObj.TxnDate = BillRetSubNode.InnerText;
                                    }
                                }

                                // DueDate is optional per bill. When it is absent, the field keeps
                                // its default instead of being set to an empty string.
                                if (BillRetSubNode.Name.Equals(QBBillList.DueDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime temp = new DateTime();
                                        // Due dates follow the same parse-then-format rule as
                                        // TxnDate, and unparseable text is kept as it is.
                                        temp = Convert.ToDateTime(BillRetSubNode.InnerText);

                                        // This is the same region test used for TxnDate, so when
                                        // both dates parse they come out in the same format within
                                        // a bill.
                                        if (CultureShortform == "United States")
                                            BillListObj.DueDate = temp.ToString("MM/dd/yyyy");
                                        else
                                            BillListObj.DueDate = temp.ToString("dd/MM/yyyy");
                                    }
                                    catch
                                    {
                                        // A due date that does not parse is stored as received,
                                        // just as TxnDate is.
                                        BillListObj.DueDate = BillRetSubNode.InnerText;
                                    }
                                }

                                if (BillRetSubNode.Name.Equals(QBBillList.AmountDue.ToString()))
                                {
                                    // The amount fields use Convert.ToDecimal without a try block.
                                    // Text that does not parse in the invariant culture throws out
                                    // of the method, and bills already added stay in the
                                    // collection.
                                    BillListObj.AmountDue = Convert.ToDecimal(BillRetSubNode.InnerText, CultureInfo.InvariantCulture);
                                }

                                // Only the currency's FullName is read. The rate and the
                                // home-currency amount come from separate sibling elements below.
                                if (BillRetSubNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode CurrencyRefSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        if (CurrencyRefSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                        {
                                            BillListObj.CurrencyRefFullName = CurrencyRefSubNode.InnerText;
                                        }
                                    }
                                }

                                // Parsing with the invariant culture makes "1234.50" read as
                                // 1234.50 whatever the machine's culture.
                                if (BillRetSubNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                                {
                                    BillListObj.ExchangeRate = Convert.ToDecimal(BillRetSubNode.InnerText, CultureInfo.InvariantCulture);
                                }

                                // This is stored in the field spelled AmountDueInHomecurrency on
                                // BillList, with a lower-case c, even though the element name
                                // differs in case.
                                if (BillRetSubNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                                {
                                    BillListObj.AmountDueInHomecurrency = Convert.ToDecimal(BillRetSubNode.InnerText, CultureInfo.InvariantCulture);
                                }

                                // The reference number stays text and is never parsed as a number,
                                // so leading zeros survive.
                                if (BillRetSubNode.Name.Equals(QBBillList.RefNumber.ToString()))
                                {
                                    BillListObj.RefNumber = BillRetSubNode.InnerText;
                                }

                                // Reading the terms takes the FullName child only, like the other
                                // references; the TermsRef element itself holds no text that is
                                // used.
                                if (BillRetSubNode.Name.Equals(QBBillList.TermsRef.ToString()))
                                {
                                    foreach (XmlNode TermsRefSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        // Terms use the FullName child of TermsRef, the same way
                                        // the other reference fields do.
                                        if (TermsRefSubNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            BillListObj.TermsRefFullName = TermsRefSubNode.InnerText;
                                        }
                                    }
                                }

                                // The header Memo is matched only among direct children of
                                // BillRet. Memos inside expense lines go to ExpMemo and do not
                                // overwrite this field.
                                if (BillRetSubNode.Name.Equals(QBBillList.Memo.ToString()))
                                {
                                    BillListObj.Memo = BillRetSubNode.InnerText;
                                }

                                // Kept as raw element text and not converted to a bool, so
                                // consumers must compare strings.
                                if (BillRetSubNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                                {
                                    BillListObj.IsTaxIncluded = BillRetSubNode.InnerText;
                                }

                                // This is the bill-level tax code. Line-level tax codes are read
                                // separately into ExpSalesTaxFullName, ItemSalesTaxFullName and
                                // GroupLineSalesTaxFullName.
                                if (BillRetSubNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode SalesTaxCodeRefSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        if (SalesTaxCodeRefSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                        {
                                            BillListObj.SalesTaxCodeRefFullName = SalesTaxCodeRefSubNode.InnerText;
                                        }
                                    }
                                }

                                // IsPaid is stored as raw text too, with the same
                                // string-comparison consequence as IsTaxIncluded.
                                if (BillRetSubNode.Name.Equals(QBBillList.IsPaid.ToString()))
                                {
                                    BillListObj.IsPaid = BillRetSubNode.InnerText;
                                }

                                if (BillRetSubNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                                {
                                    // Only the TxnID inside LinkedTxn is read. When a bill has
                                    // several LinkedTxn elements, the last one overwrites the
                                    // earlier ones.
                                    foreach (XmlNode LinkedTxnSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        if (LinkedTxnSubNode.Name.Equals(QBBillList.TxnID.ToString()))
                                        {
                                            BillListObj.LinkedTxnID = LinkedTxnSubNode.InnerText;
                                        }
                                    }
                                }

                                // OpenAmount uses the same invariant, unguarded decimal conversion
                                // as AmountDue.
                                if (BillRetSubNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                                {
                                    BillListObj.OpenAmount = Convert.ToDecimal(BillRetSubNode.InnerText, CultureInfo.InvariantCulture);
                                }

                                #region Populating Bill Expense Line
                                // Each ExpenseLineRet writes into the slot given by the current
                                // ExpIndex. Every recognised child of the line targets that same
                                // slot.
                                if (BillRetSubNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                                {
                                    foreach (XmlNode ExpSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        // TxnLineID here is the expense line's own ID, stored in
                                        // the TxnLineID array. The bill's TxnID field is a
                                        // different value.
                                        if (ExpSubNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                        {
                                            // Line IDs longer than 36 characters are cut to their
                                            // first 36 characters and then trimmed. For example, a
                                            // 40-character ID keeps characters 0 to 35, and
                                            // trailing spaces inside those 36 are then dropped.
                                            // Shorter IDs are stored untouched, without trimming.
                                            if (ExpSubNode.InnerText.Length > 36)
                                                BillListObj.TxnLineID[ExpIndex] = ExpSubNode.InnerText.Remove(36, ExpSubNode.InnerText.Length - 36).Trim();
                                            else
                                                BillListObj.TxnLineID[ExpIndex] = ExpSubNode.InnerText;
                                        }

                                        // The expense account is read from AccountRef/FullName. A
                                        // line without it leaves a null in that slot.
                                        if (ExpSubNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                        {
                                            foreach (XmlNode AccountRefSubNode in ExpSubNode.ChildNodes)
                                            {
                                                if (AccountRefSubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.AccountRefFullName[ExpIndex] = AccountRefSubNode.InnerText;
                                                }
                                            }
                                        }

                                        // Expense amounts go to ExpAmount, which is kept apart
                                        // from ItemAmount and GroupLineAmount even though all
                                        // three come from an element with the same name.
                                        if (ExpSubNode.Name.Equals(QBBillList.Amount.ToString()))
                                        {
                                            BillListObj.ExpAmount[ExpIndex] = Convert.ToDecimal(ExpSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        // This Memo test sits inside the expense-line loop, so it
                                        // sees only the line's own Memo.
                                        if (ExpSubNode.Name.Equals(QBBillList.Memo.ToString()))
                                        {
                                            BillListObj.ExpMemo[ExpIndex] = ExpSubNode.InnerText;
                                        }

                                        // The customer is read from CustomerRef/FullName. A line
                                        // with no customer leaves its slot null.
                                        if (ExpSubNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode ExpCustomerRefSub in ExpSubNode.ChildNodes)
                                            {
                                                if (ExpCustomerRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ExpCustomerRefFullName[ExpIndex] = ExpCustomerRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // The class is read from ClassRef/FullName into
                                        // ExpclassRefFullName, whose name has a lower-case c.
                                        if (ExpSubNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode ExpClassRefSub in ExpSubNode.ChildNodes)
                                            {
                                                if (ExpClassRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ExpclassRefFullName[ExpIndex] = ExpClassRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // The expense line's tax code is read from
                                        // SalesTaxCodeRef/FullName.
                                        if (ExpSubNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode ExpSalesTaxCodeRef in ExpSubNode.ChildNodes)
                                            {
                                                if (ExpSalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ExpSalesTaxFullName[ExpIndex] = ExpSalesTaxCodeRef.InnerText;
                                                }
                                            }
                                        }

                                        // The billable status is stored as raw text, without
                                        // conversion.
                                        if (ExpSubNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                        {
                                            BillListObj.ExpBillableStatus[ExpIndex] = ExpSubNode.InnerText;
                                        }
                                    }
                                    // ExpIndex advances once per ExpenseLineRet, even when that
                                    // line had none of the recognised fields. This keeps the
                                    // expense arrays aligned with the order of the lines.
                                    ExpIndex++;
                                }
                                #endregion

                                #region Populating Bill ItemLine
                                // Only ItemLineRet elements that are direct children of BillRet
                                // reach this branch. Nested ones are handled in the group branch
                                // below.
                                if (BillRetSubNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                {
                                    foreach (XmlNode ItemSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        // Remove(36, Length - 36) drops everything from index 36
                                        // on. A 50-character ID becomes Remove(36, 14), which
                                        // leaves its first 36 characters before trimming.
                                        if (ItemSubNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                        {
                                            // Item line IDs use the same 36-character cut as
                                            // expense line IDs.
                                            if (ItemSubNode.InnerText.Length > 36)
                                                BillListObj.ItemTxnLineID[ItemIndex] = ItemSubNode.InnerText.Remove(36, ItemSubNode.InnerText.Length - 36).Trim();
                                            else
                                                BillListObj.ItemTxnLineID[ItemIndex] = ItemSubNode.InnerText;
                                        }

                                        // The item name comes from ItemRef/FullName and fills
                                        // ItemRefFullName at slot ItemIndex.
                                        if (ItemSubNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRefSub in ItemSubNode.ChildNodes)
                                            {
                                                if (ItemRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ItemRefFullName[ItemIndex] = ItemRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // Desc of a top-level item line. Group lines keep theirs
                                        // in GroupLineDesc.
                                        if (ItemSubNode.Name.Equals(QBBillList.Desc.ToString()))
                                        {
                                            BillListObj.Desc[ItemIndex] = ItemSubNode.InnerText;
                                        }

                                        // Quantity is parsed with the invariant culture and
                                        // without a guard, so bad text throws out of the method as
                                        // with the header amounts.
                                        if (ItemSubNode.Name.Equals(QBBillList.Quantity.ToString()))
                                        {
                                            BillListObj.Quantity[ItemIndex] = Convert.ToDecimal(ItemSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }


                                        if (ItemSubNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                        {
                                            BillListObj.UOM[ItemIndex] = ItemSubNode.InnerText;
                                        }

                                        // Cost per unit, parsed the same way as Quantity.
                                        if (ItemSubNode.Name.Equals(QBBillList.Cost.ToString()))
                                        {
                                            BillListObj.Cost[ItemIndex] = Convert.ToDecimal(ItemSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        // The line amount goes to ItemAmount, separate from the
                                        // expense amounts that share the element name.
                                        if (ItemSubNode.Name.Equals(QBBillList.Amount.ToString()))
                                        {
                                            BillListObj.ItemAmount[ItemIndex] = Convert.ToDecimal(ItemSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        // The customer on an item line is read from
                                        // CustomerRef/FullName.
                                        if (ItemSubNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode ItemCustomerRefSub in ItemSubNode.ChildNodes)
                                            {
                                                if (ItemCustomerRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ItemCustomerRefFullName[ItemIndex] = ItemCustomerRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // The class on an item line is read from
                                        // ClassRef/FullName.
                                        if (ItemSubNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode ItemClassRefSub in ItemSubNode.ChildNodes)
                                            {
                                                if (ItemClassRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ItemClassRefFullName[ItemIndex] = ItemClassRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // The item line's tax code comes from
                                        // SalesTaxCodeRef/FullName.
                                        if (ItemSubNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode ItemSalesTaxCodeRef in ItemSubNode.ChildNodes)
                                            {
                                                if (ItemSalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ItemSalesTaxFullName[ItemIndex] = ItemSalesTaxCodeRef.InnerText;
                                                }
                                            }
                                        }

                                        // The billable status of an item line is kept as raw text.
                                        if (ItemSubNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                        {
                                            BillListObj.ItemBillableStatus[ItemIndex] = ItemSubNode.InnerText;
                                        }
                                    }
                                    // ItemIndex advances once per ItemLineRet, so item slot i is
                                    // always the i-th item line of the bill.
                                    ItemIndex++;
                                }
                                #endregion

                                #region Populating Bill ItemGroupLineRet
                                // A group's own line ID and group reference go into the group
                                // arrays at GroupIndex. Children of the group other than
                                // TxnLineID, ItemGroupRef and ItemLineRet are not read.
                                if (BillRetSubNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                                {
                                    // GroupLineIndex counts the item lines of every group in this
                                    // bill. The GroupLine arrays are therefore indexed across the
                                    // whole bill, not within a group.


                                    foreach (XmlNode ItemGroupSubNode in BillRetSubNode.ChildNodes)
                                    {
                                        // The group's own ID is cut the same way. For a
                                        // 40-character ID, Remove(36, 4) keeps the first 36
                                        // characters.
                                        if (ItemGroupSubNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                        {
                                            // Group line IDs use the same 36-character cut and are
                                            // stored at the group's own position, GroupIndex.
                                            if (ItemGroupSubNode.InnerText.Length > 36)
                                                BillListObj.GroupTxnLineID[GroupIndex] = ItemGroupSubNode.InnerText.Remove(36, ItemGroupSubNode.InnerText.Length - 36).Trim();
                                            else
                                                BillListObj.GroupTxnLineID[GroupIndex] = ItemGroupSubNode.InnerText;
                                        }

                                        // The group name comes from ItemGroupRef/FullName and is
                                        // stored at the group's slot.
                                        if (ItemGroupSubNode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode ItemGroupRefSub in ItemGroupSubNode.ChildNodes)
                                            {
                                                if (ItemGroupRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    BillListObj.ItemGroupRefFullName[GroupIndex] = ItemGroupRefSub.InnerText;
                                                }
                                            }
                                        }

                                        // An ItemLineRet nested inside a group is read into the
                                        // GroupLine arrays. It does not go into the bill-level
                                        // item arrays, which only take ItemLineRet elements that
                                        // are direct children of BillRet.
                                        if (ItemGroupSubNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                        {
                                            // Every recognised child of this nested line writes
                                            // into the slot given by the current GroupLineIndex.
                                            foreach (XmlNode GroupLineSubNode in ItemGroupSubNode.ChildNodes)
                                            {
                                                // A nested line's ID goes to GroupLineTxnLineID, and
                                                // the group's own ID stays in GroupTxnLineID.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                                {
                                                    // Lines inside a group use the same 36-character ID
                                                    // cut as top-level lines.
                                                    if (GroupLineSubNode.InnerText.Length > 36)
                                                        BillListObj.GroupLineTxnLineID[GroupLineIndex] = GroupLineSubNode.InnerText.Remove(36, GroupLineSubNode.InnerText.Length - 36).Trim();
                                                    else
                                                        BillListObj.GroupLineTxnLineID[GroupLineIndex] = GroupLineSubNode.InnerText;
                                                }

                                                // The item name of a group line is read from
                                                // ItemRef/FullName.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemRefSub in GroupLineSubNode.ChildNodes)
                                                    {
                                                        if (ItemRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            BillListObj.GroupLineItemRefFullName[GroupLineIndex] = ItemRefSub.InnerText;
                                                        }
                                                    }
                                                }

                                                // Desc of a line inside a group.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.Desc.ToString()))
                                                {
                                                    BillListObj.GroupLineDesc[GroupLineIndex] = GroupLineSubNode.InnerText;
                                                }

                                                // The group line quantity uses the same unguarded
                                                // invariant conversion as the other numbers.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.Quantity.ToString()))
                                                {
                                                    BillListObj.GroupLineQuantity[GroupLineIndex] = Convert.ToDecimal(GroupLineSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                // The unit of measure for a line inside a group is
                                                // stored as text in GroupLineUOM.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                                {
                                                    BillListObj.GroupLineUOM[GroupLineIndex] = GroupLineSubNode.InnerText;
                                                }

                                                // Group line cost, parsed with the invariant
                                                // culture.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.Cost.ToString()))
                                                {
                                                    BillListObj.GroupLineCost[GroupLineIndex] = Convert.ToDecimal(GroupLineSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                // Group line amount, parsed with the invariant
                                                // culture.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.Amount.ToString()))
                                                {
                                                    BillListObj.GroupLineAmount[GroupLineIndex] = Convert.ToDecimal(GroupLineSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                // The customer of a group line is read from
                                                // CustomerRef/FullName.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemCustomerRefSub in GroupLineSubNode.ChildNodes)
                                                    {
                                                        if (ItemCustomerRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            BillListObj.GroupLineCustomerRefFullName[GroupLineIndex] = ItemCustomerRefSub.InnerText;
                                                        }
                                                    }
                                                }

                                                // The class of a group line is read from
                                                // ClassRef/FullName.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemClassRefSub in GroupLineSubNode.ChildNodes)
                                                    {
                                                        if (ItemClassRefSub.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            BillListObj.GroupLineClassRefFullName[GroupLineIndex] = ItemClassRefSub.InnerText;
                                                        }
                                                    }
                                                }

                                                // The tax code of a group line is read from
                                                // SalesTaxCodeRef/FullName.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemSalesTaxCodeRef in GroupLineSubNode.ChildNodes)
                                                    {
                                                        if (ItemSalesTaxCodeRef.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            BillListObj.GroupLineSalesTaxFullName[GroupLineIndex] = ItemSalesTaxCodeRef.InnerText;
                                                        }
                                                    }
                                                }

                                                // The billable status of a group line is kept as raw
                                                // text.
                                                if (GroupLineSubNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                                {
                                                    BillListObj.GroupLineBillableStatus[GroupLineIndex] = GroupLineSubNode.InnerText;
                                                }
                                            }
                                            // This links the line back to its group. For a bill
                                            // whose first group has 2 lines and whose second has
                                            // 3, slots 0 and 1 hold 0, slots 2 to 4 hold 1, and
                                            // the group IDs sit at GroupTxnLineID[0] and [1].
                                            BillListObj.GroupLineGroupIndex[GroupLineIndex] = GroupIndex;
                                            // The bill-wide group line counter advances once per
                                            // nested ItemLineRet.
                                            GroupLineIndex++;
                                        }
                                    }
                                    // GroupIndex advances once per ItemGroupLineRet, so group slot
                                    // i is the i-th group of the bill.
                                    GroupIndex++;
                                }
                                #endregion
                            }

                            // The bill is added only after all of its children have been read, so
                            // a bill is never added half-filled unless a field conversion throws
                            // first.
                            this.Add(BillListObj);
                        }
                        else
                        {
                            // On cancel the method returns null instead of the partial collection,
                            // so the caller must check for null. Bills added before the cancel
                            // remain in this instance.
                            return null;
                        }
                    }
               
                // Once every bill has been copied into BillList objects, the parsed nodes are
                // cleared from the document.
                ResponseXmlDoc.RemoveAll();
            }

            // The same instance is returned on every non-cancelled call, whether or not bills were
            // added. Callers holding an earlier result see the new bills appear in it too.
            return this;

        }
        #endregion

    }


}
