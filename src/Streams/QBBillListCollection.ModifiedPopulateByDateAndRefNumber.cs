/*
 * Asks QuickBooks for bills in a date range and a reference-number range, then turns each BillRet
 * element of the XML reply into a BillList appended to this collection. Header fields are copied
 * as text or decimals, and dates are rewritten in a region-dependent order. Expense, item and
 * item-group lines go into parallel arrays on the bill, each kind indexed by its own counter. Item
 * lines nested in groups go into their own arrays, with a group index pointing back to the owning
 * group. The loader worker on the open TransactionImporter form is polled before each bill, and a
 * pending cancel makes the method return null instead of the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using BriveVel;


namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        #region ModifiedPopulateBillList
        // BillList

        /// <summary>
        /// PopulateBillList.
        /// </summary>
        /// <param name="QBFileName">QBFileName.</param>
        /// <param name="FromDate">FromDate.</param>
        /// <param name="ToDate">ToDate.</param>
        /// <param name="FromRefnum">FromRefnum.</param>
        /// <param name="ToRefnum">ToRefnum.</param>
        /// <returns>Bill List</returns>

        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // Starts empty so that an empty reply from the query leaves it empty and the check
            // further down skips all parsing.
            string resXMLOut = string.Empty;
            // The request name "BillQueryRq" and all four filter arguments are passed through
            // unchanged. The text returned is the full XML reply, or empty when there is nothing
            // to parse.
            resXMLOut = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // Declared once here, but a new BillList is created for each BillRet element. No field
            // values carry over from one bill to the next.
            BillList bill;
            // Fetches the open form by its key in the application's open-forms list and casts it.
            // Only its item-loader background worker is used below, as the source of the
            // cancellation flag.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWrkechk = objTransactionImporter.backgroundWorkerQBItemLoader;
            // One document holds the whole reply. It is emptied with RemoveAll only after every
            // bill has been read.
            XmlDocument xmldocRes = new XmlDocument();
            #region Get Regional Settings
            string CurrentdoMain = string.Empty;
            // The region's English name decides the order of day and month in the dates this
            // method outputs. Only an exact match on "United States" gives month-first output, and
            // every other region gets day-first.
            CurrentdoMain = RegionInfo.CurrentRegion.EnglishName;
            #endregion

            // With an empty reply nothing is parsed, XmlFileData is not touched, and the
            // collection is returned with the same contents it had on entry.
            if (resXMLOut != string.Empty)
            {
                // LoadXml throws on text that is not well-formed XML. Nothing in this method
                // catches that, so the exception reaches the caller before any bill is added.
                xmldocRes.LoadXml(resXMLOut);

                // Keeps the raw reply text on the collection, set once per non-empty reply before
                // any bill is read.
                this.XmlFileData = resXMLOut.ToString();
                // GetElementsByTagName matches BillRet elements at any depth and returns them in
                // document order. That order is the order in which bills are added.
                XmlNodeList billRetNodeList = xmldocRes.GetElementsByTagName(QBBillList.BillRet.ToString());

                // Each BillRet becomes exactly one BillList, unless a cancel is seen first.
                foreach (XmlNode billRetNode in billRetNodeList)
                {
                    // The flag is read once per bill, before that bill is parsed. A cancel
                    // requested while a bill is being read takes effect at the next BillRet, so
                    // the current bill is still added.
                    if (!bgWrkechk.CancellationPending)
                    {
                        // All four counters restart at zero for each bill. The first three give
                        // the next free slot for expense lines, item lines and item-group lines.
                        // The fourth counts nested item lines across every group of this bill.
                        int countExp = 0;
                        int countItem = 0;
                        int countItemGrp = 0;
                        int countInGrp = 0;
                        // The GroupLine arrays also hold every item line nested inside the item
                        // groups, so they are sized to cover all of those lines as well.
                        int grpLineSize = Math.Max(billRetNode.ChildNodes.Count, billRetNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // A fresh bill means every array below is newly allocated, so slots left
                        // unfilled stay null rather than holding values from an earlier bill.
                        bill = new BillList();
                        // Every line array is sized to at least the number of direct children of this bill.
                        // Each expense, item or item-group line is one such child, so the per-kind
                        // counters below can never pass that size. Unused slots stay null, so a
                        // bill with 10 children and 2 expense lines leaves 8 null entries in each
                        // expense array.
                        bill.TxnLineID = new string[billRetNode.ChildNodes.Count];
                        bill.AccountRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ExpAmount = new decimal?[billRetNode.ChildNodes.Count];
                        bill.ExpBillableStatus = new string[billRetNode.ChildNodes.Count];
                        bill.ExpclassRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ExpCustomerRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ExpMemo = new string[billRetNode.ChildNodes.Count];
                        bill.ExpSalesTaxFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ItemTxnLineID = new string[billRetNode.ChildNodes.Count];
                        bill.ItemRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.Desc = new string[billRetNode.ChildNodes.Count];
                        bill.Cost = new decimal?[billRetNode.ChildNodes.Count];
                        bill.GroupLineAmount = new decimal?[grpLineSize];
                        bill.GroupLineBillableStatus = new string[grpLineSize];
                        bill.GroupLineClassRefFullName = new string[grpLineSize];
                        bill.GroupLineCost = new decimal?[grpLineSize];
                        bill.GroupLineCustomerRefFullName = new string[grpLineSize];
                        bill.GroupLineDesc = new string[grpLineSize];
                        bill.GroupLineItemRefFullName = new string[grpLineSize];
                        bill.GroupLineQuantity = new decimal?[grpLineSize];
                        bill.GroupLineSalesTaxFullName = new string[grpLineSize];
                        bill.GroupLineTxnLineID = new string[grpLineSize];
                        bill.GroupLineGroupIndex = new int?[grpLineSize];
                        bill.GroupLineUOM = new string[grpLineSize];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by the group
                        // counter, not by the nested-line counter. The direct-child count is
                        // therefore enough for them, unlike the GroupLine arrays above.
                        bill.GroupTxnLineID = new string[billRetNode.ChildNodes.Count];
                        bill.ItemAmount = new decimal?[billRetNode.ChildNodes.Count];
                        bill.ItemBillableStatus = new string[billRetNode.ChildNodes.Count];
                        bill.ItemClassRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ItemCustomerRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ItemGroupRefFullName = new string[billRetNode.ChildNodes.Count];
                        bill.ItemSalesTaxFullName = new string[billRetNode.ChildNodes.Count];
                        bill.Quantity = new decimal?[billRetNode.ChildNodes.Count];

                        // Each direct child is tested against every name below. A header element
                        // that appears more than once simply overwrites the value stored from its
                        // earlier occurrence.
                        foreach (XmlNode childNode in billRetNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // TxnID is copied as raw text with no length check, unlike the
                                // line IDs further down.
                                bill.TxnID = childNode.InnerText;
                            }
                            //To get the Vendor
                            if (childNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept, and any other
                                // children are ignored. If FullName occurs twice, the last one
                                // wins.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        bill.VendorRefFullName = subNode.InnerText;
                                    }
                                }
                            }

                            //To get the Accounts Payable
                            if (childNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        bill.APAccountRefFullName = subNode.InnerText;
                                    }
                                }
                            }

                            //To get the Bill Date
                            if (childNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses the text using the current
                                    // culture. Text it cannot read throws and drops into the catch
                                    // below.
                                    DateTime TransBilldt = Convert.ToDateTime(childNode.InnerText);
                                    if (CurrentdoMain == "United States")
                                    {
                                        // For month 4, day 5, the US branch writes 04/05 followed
                                        // by the four-digit year, and the other branch writes
                                        // 05/04 followed by the year.
                                        bill.TxnDate = TransBilldt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        bill.TxnDate = TransBilldt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On a parse failure the original text is stored as is.
                                    // TxnDate can therefore hold either reformatted text or the
                                    // reply's own text, and callers cannot tell which from the
                                    // value alone.
                                    bill.TxnDate = childNode.InnerText;
                                }
                            }

                            //To get the Due Date
                            if (childNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // Same parse-then-format steps as the bill date, with the same
                                    // current-culture parsing.
                                    DateTime DueDates = Convert.ToDateTime(childNode.InnerText);
                                    if (CurrentdoMain == "United States")
                                    {
                                        bill.DueDate = DueDates.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        bill.DueDate = DueDates.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // As with TxnDate, an unreadable due date is kept verbatim
                                    // instead of being reformatted.
                                    bill.DueDate = childNode.InnerText;
                                }
                            }
                            //To get the Amount
                            if (childNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and throws on
                                // text that is not numeric. Unlike the dates, amounts have no
                                // fallback, so a bad value ends the whole call.
                                bill.AmountDue = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            //To get the CurrencyRef
                            if (childNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        bill.CurrencyRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            //To get the ExchangeRate
                            if (childNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                // Invariant-culture parsing treats a period as the decimal point
                                // and allows commas as group separators. So "1.25" gives 1.25,
                                // while "12,50" gives 1250.
                                bill.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            //To get the Amount in Home Currency
                            if (childNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // Parsed the same way as AmountDue, and it throws on non-numeric
                                // text with no fallback.
                                bill.AmountDueInHomecurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            //To get the RefNumber
                            if (childNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is stored as plain text. No comparison against the
                                // requested reference range is made here, so any filtering is left
                                // to the query itself.
                                bill.RefNumber = childNode.InnerText;
                            }
                            //To get the Terms Ref
                            if (childNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        bill.TermsRefFullName = subNode.InnerText;
                                    }
                                }
                            }

                            //To get the MEM0
                            if (childNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                // Only the bill-level Memo is read here. A Memo inside an expense
                                // line is handled separately and stored per line.
                                bill.Memo = childNode.InnerText;
                            }
                            //To get the Taxincluded
                            if (childNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                // Kept as the raw text of the element, not converted to a boolean.
                                // IsPaid below is treated the same way.
                                bill.IsTaxIncluded = childNode.InnerText;
                            }
                            //To get the Tax code ref
                            if (childNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        bill.SalesTaxCodeRefFullName = subNode.InnerText;
                                    }
                                }
                            }
                            //To get the Is Paid
                            if (childNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                bill.IsPaid = childNode.InnerText;
                            }
                            // Only the TxnID inside a linked transaction is read. When a bill has
                            // several LinkedTxn children, LinkedTxnID ends up holding the last
                            // one's ID.
                            if (childNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        bill.LinkedTxnID = subNode.InnerText;
                                    }
                                }
                            }
                            //To get the OPEN Amount
                            if (childNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                // Parsed with the invariant culture like the other amounts, so
                                // non-numeric text throws and ends the whole call.
                                bill.OpenAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            #region For ExpenseLineRet

                            // Every field of one expense line is written at the same index,
                            // countExp. Entry n of each expense array therefore describes the same
                            // line.
                            if (childNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed. A 40-character ID keeps
                                        // characters 0 to 35, minus any leading or trailing spaces
                                        // left in that span.
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            bill.TxnLineID[countExp] = subNode.InnerText.Remove(36, (subNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored exactly as
                                            // received, with no trimming.
                                            bill.TxnLineID[countExp] = subNode.InnerText;
                                        }
                                    }

                                    // For Account Ref
                                    if (subNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        // Only the FullName of the account reference is kept for
                                        // this expense line's slot.
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.AccountRefFullName[countExp] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    //To get the Amount
                                    if (subNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Invariant-culture parsing again. A non-numeric amount
                                        // throws out of the method, even for a single bad line.
                                        bill.ExpAmount[countExp] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    //To get the memo
                                    if (subNode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        // Stored in the per-line ExpMemo array, separate from the
                                        // bill's own Memo field.
                                        bill.ExpMemo[countExp] = subNode.InnerText;
                                    }

                                    // For Customer Ref
                                    if (subNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ExpCustomerRefFullName[countExp] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    // For Class Ref
                                    if (subNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ExpclassRefFullName[countExp] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    // For Sales Tax Code Ref
                                    if (subNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ExpSalesTaxFullName[countExp] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    //To get the BillableStatus
                                    if (subNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        // Billable status is kept as the element's text, with no
                                        // check against a set of allowed values.
                                        bill.ExpBillableStatus[countExp] = subNode.InnerText;
                                    }
                                }
                                // Increments after every expense line, even one with no recognised
                                // children. The k-th expense line in document order therefore
                                // always lands in slot k-1, and empty lines leave all-null slots.
                                countExp++;
                            }
                            #endregion
                            #region For ItemLineRet
                            // Item lines fill ItemTxnLineID, ItemRefFullName, Desc, Quantity,
                            // Cost, ItemAmount and the item reference arrays, all at the shared
                            // index countItem.
                            if (childNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // Same 36-character cut and trim as for expense line
                                            // IDs, applied to the item line's ID.
                                            bill.ItemTxnLineID[countItem] = subNode.InnerText.Remove(36, (subNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bill.ItemTxnLineID[countItem] = subNode.InnerText;
                                        }
                                    }

                                    // For Item Ref
                                    if (subNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ItemRefFullName[countItem] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    //To get the Desc
                                    if (subNode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        // The Desc and Cost arrays belong to direct item lines
                                        // only. Descriptions and costs of lines nested in groups
                                        // go to GroupLineDesc and GroupLineCost.
                                        bill.Desc[countItem] = subNode.InnerText;
                                    }

                                    //To get the Quantity
                                    if (subNode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity uses the same invariant-culture parsing as the
                                        // amounts, so "2.5" gives 2.5.
                                        bill.Quantity[countItem] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    //To get the UOM
                                    if (subNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        bill.UOM[countItem] = subNode.InnerText;
                                    }

                                    //To get the Cost
                                    if (subNode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        // A non-numeric cost throws here and stops the whole
                                        // method, like the other decimal fields.
                                        bill.Cost[countItem] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    //To get the Amount
                                    if (subNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Kept in ItemAmount, separate from ExpAmount, so item and
                                        // expense amounts never share an index space.
                                        bill.ItemAmount[countItem] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // For Customer Ref
                                    if (subNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ItemCustomerRefFullName[countItem] = subsubNode.InnerText;
                                            }
                                        }
                                    }


                                    // For Class Ref
                                    if (subNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ItemClassRefFullName[countItem] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    // For Sales Tax Code Ref
                                    if (subNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                bill.ItemSalesTaxFullName[countItem] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    //To get the BillableStatus
                                    if (subNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        bill.ItemBillableStatus[countItem] = subNode.InnerText;
                                    }
                                }
                                // Advances once per item line whatever its content, keeping item
                                // slots in document order.
                                countItem++;
                            }
                            #endregion

                            #region For ItemGroupLineRet
                            // A group line writes its own ID and group name at index countItemGrp.
                            // Each ItemLineRet nested inside it writes to the GroupLine arrays at
                            // countInGrp instead.
                            if (childNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // The nested item-line counter runs across all item-group lines of
                                // the bill, so each nested item line gets its own slot.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // Group line IDs get the same 36-character cut and
                                            // trim as the other line IDs.
                                            bill.GroupTxnLineID[countItemGrp] = subNode.InnerText.Remove(36, (subNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            bill.GroupTxnLineID[countItemGrp] = subNode.InnerText;
                                        }

                                    }
                                    //To get the ItemGroup
                                    if (subNode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The group's FullName is stored at the group index,
                                                // which is the same index its nested lines record in
                                                // GroupLineGroupIndex.
                                                bill.ItemGroupRefFullName[countItemGrp] = subsubNode.InnerText;
                                            }
                                        }
                                    }

                                    //To get the ItemLineRet
                                    if (subNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        // Every field of one nested item line is written at the
                                        // current countInGrp slot. That slot is then tagged with
                                        // its group and the counter advances.
                                        foreach (XmlNode subsubNode in subNode.ChildNodes)
                                        {
                                            if (subsubNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (subsubNode.InnerText.Length > 36)
                                                {
                                                    // The nested line's ID is cut to 36 characters and
                                                    // trimmed in the same way as a top-level line ID.
                                                    bill.GroupLineTxnLineID[countInGrp] = subsubNode.InnerText.Remove(36, (subsubNode.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    bill.GroupLineTxnLineID[countInGrp] = subsubNode.InnerText;
                                                }
                                            }
                                            //To get the Item
                                            if (subsubNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode subsubsubNode in subsubNode.ChildNodes)
                                                {
                                                    if (subsubsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        bill.GroupLineItemRefFullName[countInGrp] = subsubsubNode.InnerText;
                                                    }
                                                }
                                            }
                                            //To get the Desc
                                            if (subsubNode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                bill.GroupLineDesc[countInGrp] = subsubNode.InnerText;
                                            }

                                            //To get the Quantity
                                            if (subsubNode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts use
                                                // invariant-culture parsing, so a bad value here
                                                // also ends the whole call.
                                                bill.GroupLineQuantity[countInGrp] = Convert.ToDecimal(subsubNode.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            //To get the UOM
                                            if (subsubNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                bill.GroupLineUOM[countInGrp] = subsubNode.InnerText;
                                            }

                                            //To get the Cost
                                            if (subsubNode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                bill.GroupLineCost[countInGrp] = Convert.ToDecimal(subsubNode.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            //To get the Amount
                                            if (subsubNode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                bill.GroupLineAmount[countInGrp] = Convert.ToDecimal(subsubNode.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            // For Customer Ref
                                            if (subsubNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode subsubsubNode in subsubNode.ChildNodes)
                                                {
                                                    if (subsubsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        bill.GroupLineCustomerRefFullName[countInGrp] = subsubsubNode.InnerText;
                                                    }
                                                }
                                            }

                                            // For Class Ref
                                            if (subsubNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode subsubsubNode in subsubNode.ChildNodes)
                                                {
                                                    if (subsubsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        bill.GroupLineClassRefFullName[countInGrp] = subsubsubNode.InnerText;
                                                    }
                                                }
                                            }

                                            // For Sales Tax Code Ref
                                            if (subsubNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode subsubsubNode in subsubNode.ChildNodes)
                                                {
                                                    if (subsubsubNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        bill.GroupLineSalesTaxFullName[countInGrp] = subsubsubNode.InnerText;
                                                    }
                                                }
                                            }

                                            //To get the BillableStatus
                                            if (subsubNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                bill.GroupLineBillableStatus[countInGrp] = subsubNode.InnerText;
                                            }
                                        }
                                        // Links this nested line to its parent group slot. If the
                                        // first group has two nested lines and the second has one,
                                        // GroupLineGroupIndex becomes 0, 0, 1 and GroupTxnLineID
                                        // holds the two group IDs at 0 and 1.
                                        bill.GroupLineGroupIndex[countInGrp] = countItemGrp;
                                        // Incremented after recording the group index, so the next
                                        // nested line, even one in a later group, takes the next
                                        // slot.
                                        countInGrp++;
                                    }
                                }
                                // Incremented only after all nested lines of this group are
                                // stored, so every one of them was tagged with this group's index.
                                countItemGrp++;
                            }
                            #endregion
                        }
                        // Appends to this collection. Nothing in the method clears it first, so a
                        // second call adds its bills after those already present.
                        Add(bill);
                    }
                    else
                    {
                        // Returning here leaves bills already added in the collection, but the
                        // caller receives null instead of the collection. The document is also not
                        // emptied on this path.
                        return null;
                    }
                }
                // Releases the parsed nodes once all bills are read. The raw text is still kept in
                // XmlFileData.
                xmldocRes.RemoveAll();

            }
            // Returns the collection itself, not a copy. Its contents are whatever it held on
            // entry plus the bills added by this call.
            return this;
        }

        #endregion
    }
}
