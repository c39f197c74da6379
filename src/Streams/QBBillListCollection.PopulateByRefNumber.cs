/*
 * Fetches bill data as one XML string from QBCommonUtilities.GetListFromQuickBook for a range of
 * reference numbers, then walks every BillRet element and turns each one into a BillList appended
 * to this collection. Header fields go into single properties. Expense lines, item lines, item
 * groups and the item lines nested inside groups each fill their own set of parallel arrays,
 * indexed by a counter that restarts for each bill. Before each bill, the importer form's
 * background worker is checked, and a pending cancellation ends the load with a null result. The
 * output format of dates follows the current Windows region.
 */
using System;
using System.Collections.Generic;
using BriveVel;
using EDI.Constant;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using TransactionImporter;

namespace Streams
{
    public partial class QBBillListCollection:Collection<BillList>
    {
        /// <summary>
        /// Returns this same instance, so bills from earlier calls stay in it and new bills are
        /// appended after them. QBFileName, FromRefnum and ToRefnum are passed unchanged to the
        /// fetch call and not checked here. A null result means the load was cancelled. A non-null
        /// result may hold no new bills, for example when the response text is empty.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName,  string FromRefnum, string ToRefnum)
        {
            #region Get BillCollectionXml
            string BillCollectionXML = string.Empty;

            // The response is raw text. An empty string skips all parsing below, and the method
            // returns the collection unchanged.
            BillCollectionXML = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromRefnum, ToRefnum);
            #endregion

            #region Create List using XML
            // A new BillList is created for each bill inside the loop, so this variable only ever
            // holds the bill being filled at that moment.
            BillList objList;
            // The form named TransactionImporter must be open when this runs. Otherwise the lookup
            // yields null and reading its worker on the next line throws before any parsing
            // starts.
            TransactionImporter.TransactionImporter fosTrans = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used here only to read CancellationPending. This method reports no
            // progress through it.
            BackgroundWorker worker = fosTrans.backgroundWorkerQBItemLoader;
            if (BillCollectionXML != string.Empty)
            {
                XmlDocument QBBillFilterXmlDoc = new XmlDocument();
                // LoadXml throws on malformed text, which happens before XmlFileData is set and
                // before any bill is added.
                QBBillFilterXmlDoc.LoadXml(BillCollectionXML);
                // The raw response text is stored on the collection and stays set after the method
                // returns, including when the load is later cancelled.
                XmlFileData = BillCollectionXML;
                // count, count1 and count2 are the next free slots in the expense, item and group
                // arrays of the current bill. Each one moves forward once for every line element
                // of its kind.
                int count = 0;
                int count1 = 0;
                int count2 = 0;

                // strDateFormat receives the region's English name, not a format pattern. Both
                // date branches below compare it with the text United States.
                string strDateFormat = string.Empty;
                // The region's English name is read once, before the loop. A region change during
                // the load does not affect bills parsed later.
                strDateFormat = RegionInfo.CurrentRegion.EnglishName;

                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are appended in the order the response lists them.
                XmlNodeList BillRetNodeList = QBBillFilterXmlDoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                foreach (XmlNode BillRetNode in BillRetNodeList)
                {
                    // The flag is read once per bill, before parsing starts. A cancellation
                    // requested while a bill is being read takes effect at the start of the next
                    // bill.
                    if (!worker.CancellationPending)
                    {
                        // Resetting the counters for each bill makes every bill's line arrays
                        // start at index 0, with no carry-over from the previous bill.
                        count = 0;
                        count1 = 0;
                        count2 = 0;
                        // groupcount counts the nested item lines across all groups of this bill,
                        // and is the index into the GroupLine arrays.
                        int groupcount = 0;
                        objList = new BillList();
                        // Every per-line array is sized to at least the number of direct child elements of
                        // the bill, so no bill can carry more expense, item or group lines than it
                        // has children. Header fields take up some of those slots as well, so the
                        // arrays always have at least as many slots as any one kind of line needs.
                        // The nested group-line arrays also cover every item line inside the groups.
                        objList.TxnLineID = new string[BillRetNode.ChildNodes.Count];
                        objList.AccountRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ExpAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        objList.ExpBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        objList.ExpclassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ExpCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ExpMemo = new string[BillRetNode.ChildNodes.Count];
                        objList.ExpSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.Desc = new string[BillRetNode.ChildNodes.Count];
                        objList.Cost = new decimal?[BillRetNode.ChildNodes.Count];
                        // The XPath is relative to the bill, so it counts every ItemLineRet inside
                        // any ItemGroupLineRet of this bill. For example, a bill with 5 children,
                        // one of them a group holding 8 item lines, gets max(5, 8) = 8 slots in
                        // each GroupLine array.
                        int groupLineSize = Math.Max(BillRetNode.ChildNodes.Count, BillRetNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        objList.GroupLineAmount = new decimal?[groupLineSize];
                        objList.GroupLineBillableStatus = new string[groupLineSize];
                        objList.GroupLineClassRefFullName = new string[groupLineSize];
                        objList.GroupLineCost = new decimal?[groupLineSize];
                        objList.GroupLineCustomerRefFullName = new string[groupLineSize];
                        objList.GroupLineDesc = new string[groupLineSize];
                        objList.GroupLineItemRefFullName = new string[groupLineSize];
                        objList.GroupLineQuantity = new decimal?[groupLineSize];
                        objList.GroupLineSalesTaxFullName = new string[groupLineSize];
                        objList.GroupLineTxnLineID = new string[groupLineSize];
                        objList.GroupLineGroupIndex = new int?[groupLineSize];
                        objList.GroupLineUOM = new string[groupLineSize];
                        // The group-level arrays are indexed by count2, one slot per
                        // ItemGroupLineRet element, so the bill's child count is their size.
                        objList.GroupTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        objList.ItemBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemClassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemGroupRefFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.ItemSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];
                        objList.Quantity = new decimal?[BillRetNode.ChildNodes.Count];
                        // Each child is tested against every known element name in turn. A child
                        // whose name matches none is ignored. A repeated header element overwrites
                        // the earlier value, so the last occurrence wins.
                        foreach (XmlNode BillRetValueNode in BillRetNode.ChildNodes)
                        {
                            // Only a TxnID that is a direct child of the bill sets the bill's
                            // TxnID. A TxnID inside LinkedTxn goes to LinkedTxnID instead.
                            if (BillRetValueNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                objList.TxnID = BillRetValueNode.InnerText;
                            }
                            // Only the FullName child of the reference is kept. Any other children
                            // of the reference element are skipped.
                            if (BillRetValueNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode VendorRefNode in BillRetValueNode.ChildNodes)
                                {
                                    if (VendorRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objList.VendorRefFullName = VendorRefNode.InnerText;
                                    }
                                }
                            }
                            // The account reference uses the same pattern as the vendor reference:
                            // only its FullName child is read.
                            if (BillRetValueNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode VendorRefNode in BillRetValueNode.ChildNodes)
                                {
                                    if (VendorRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objList.APAccountRefFullName = VendorRefNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. Text in
                            // year-month-day form such as 2024-03-07 reads the same everywhere,
                            // but other forms can give different dates on machines with different
                            // settings.
                            if (BillRetValueNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(BillRetValueNode.InnerText);

                                    // The output format depends on the English name of the current
                                    // Windows region, not on the culture used to parse. Only an
                                    // exact "United States" match gives month-first output. Every
                                    // other region gets day-first. For example, 2024-03-07 becomes
                                    // 03/07/2024 or 07/03/2024.
                                    if (strDateFormat == "United States")
                                    {
                                        objList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If parsing throws, the element text is stored unchanged. For
                                    // example, an empty TxnDate element throws a FormatException,
                                    // and TxnDate becomes an empty string.
                                    objList.TxnDate = BillRetValueNode.InnerText;
                                }

                            }
                            // DueDate follows the same rules as TxnDate: the region decides the
                            // output format, and the raw text is kept when parsing fails.
                            if (BillRetValueNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(BillRetValueNode.InnerText);
                                    if (strDateFormat == "United States")
                                    {
                                        objList.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objList.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    objList.DueDate = BillRetValueNode.InnerText;
                                }
                            }
                            if (BillRetValueNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and has no catch. A
                                // value that culture cannot read throws and ends the whole load.
                                // This applies to every amount, rate, quantity and cost below.
                                objList.AmountDue = Convert.ToDecimal(BillRetValueNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is taken. A bill without a CurrencyRef
                            // element leaves CurrencyRefFullName at whatever BillList starts with.
                            if (BillRetValueNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in BillRetValueNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objList.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and AmountDueInHomecurrency are set only when their
                            // elements are present. Otherwise these properties keep their initial
                            // values.
                            if (BillRetValueNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                objList.ExchangeRate = Convert.ToDecimal(BillRetValueNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillRetValueNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                objList.AmountDueInHomecurrency = Convert.ToDecimal(BillRetValueNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber is stored as text and is not compared here with FromRefnum
                            // or ToRefnum. Which bills appear depends entirely on the fetched
                            // response.
                            if (BillRetValueNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                objList.RefNumber = BillRetValueNode.InnerText;
                            }
                            if (BillRetValueNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefNode in BillRetValueNode.ChildNodes)
                                {
                                    if (TermsRefNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objList.TermsRefFullName = TermsRefNode.InnerText;
                                    }
                                }
                            }
                            // Only a Memo that is a direct child of the bill sets Memo. Memos
                            // inside expense lines are children of those lines and go to ExpMemo.
                            if (BillRetValueNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                objList.Memo = BillRetValueNode.InnerText;
                            }
                            // IsTaxIncluded and IsPaid keep the element text as it is, so a value
                            // such as true stays a string and is not turned into a bool.
                            if (BillRetValueNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                objList.IsTaxIncluded = BillRetValueNode.InnerText;
                            }
                            if (BillRetValueNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode ItemRefNode in BillRetValueNode.ChildNodes)
                                {
                                    if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        objList.SalesTaxCodeRefFullName = ItemRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetValueNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                objList.IsPaid = BillRetValueNode.InnerText;
                            }
                            // Each LinkedTxn overwrites LinkedTxnID. A bill with several linked
                            // transactions keeps only the TxnID of the last one in document order.
                            if (BillRetValueNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnNode in BillRetValueNode.ChildNodes)
                                {
                                    if (LinkedTxnNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        objList.LinkedTxnID = LinkedTxnNode.InnerText;
                                    }
                                }
                            }
                            // OpenAmount follows the same invariant-culture conversion as
                            // AmountDue, with no fallback if it fails.
                            if (BillRetValueNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                objList.OpenAmount = Convert.ToDecimal(BillRetValueNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Each ExpenseLineRet fills slot count in every expense array. A field
                            // missing from the line leaves that slot null, which keeps the arrays
                            // lined up line by line.
                            if (BillRetValueNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode ExpenseLineRetNode in BillRetValueNode.ChildNodes)
                                {
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and then trimmed. For example, a
                                        // 40-character value keeps characters 0 to 35. Shorter
                                        // values are stored as they are, without trimming.
                                        if (ExpenseLineRetNode.InnerText.Length > 36)
                                        {
                                            objList.TxnLineID[count] = ExpenseLineRetNode.InnerText.Remove(36, ExpenseLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objList.TxnLineID[count] = ExpenseLineRetNode.InnerText;
                                        }
                                    }
                                    // The account's FullName goes into the same slot as the rest
                                    // of this expense line, so AccountRefFullName[i] and
                                    // ExpAmount[i] describe the same line.
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRefNode in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (AccountRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.AccountRefFullName[count] = AccountRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        objList.ExpAmount[count] = Convert.ToDecimal(ExpenseLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        objList.ExpMemo[count] = ExpenseLineRetNode.InnerText;
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefNode in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (CustomerRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ExpCustomerRefFullName[count] = CustomerRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefNode in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ExpclassRefFullName[count] = ClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ExpSalesTaxFullName[count] = SalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objList.ExpBillableStatus[count] = ExpenseLineRetNode.InnerText;
                                    }

                                }
                                // The counter moves forward once the whole line has been read,
                                // even if the line held none of the expected fields, so an empty
                                // line still takes a slot.
                                count = count + 1;
                            }

                            // Item lines follow the expense pattern, but use count1 and the Item
                            // arrays. Expense and item numbering are independent, so the first
                            // expense line and the first item line both use index 0.
                            if (BillRetValueNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemDetailNode in BillRetValueNode.ChildNodes)
                                {
                                    if (ItemDetailNode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // This uses the same 36-character cut and trim as the
                                        // expense line IDs above.
                                        if (ItemDetailNode.InnerText.Length > 36)
                                        {
                                            objList.ItemTxnLineID[count1] = ItemDetailNode.InnerText.Remove(36, ItemDetailNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objList.ItemTxnLineID[count1] = ItemDetailNode.InnerText;
                                        }
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in ItemDetailNode.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ItemRefFullName[count1] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        objList.Desc[count1] = ItemDetailNode.InnerText;
                                    }
                                    // Quantity, Cost and Amount of an item line are converted with
                                    // the invariant culture. For example, 2.50 becomes 2.50m, and
                                    // a value that culture cannot read ends the load.
                                    if (ItemDetailNode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        objList.Quantity[count1] = Convert.ToDecimal(ItemDetailNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        objList.UOM[count1] = ItemDetailNode.InnerText;
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        objList.Cost[count1] = Convert.ToDecimal(ItemDetailNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        objList.ItemAmount[count1] = Convert.ToDecimal(ItemDetailNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefNode in ItemDetailNode.ChildNodes)
                                        {
                                            if (CustomerRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ItemCustomerRefFullName[count1] = CustomerRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefNode in ItemDetailNode.ChildNodes)
                                        {
                                            if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ItemClassRefFullName[count1] = ClassRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in ItemDetailNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ItemSalesTaxFullName[count1] = SalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemDetailNode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        objList.ItemBillableStatus[count1] = ItemDetailNode.InnerText;
                                    }
                                }
                                // count1 moves forward once per ItemLineRet element, whether or
                                // not the line carried any matching fields.
                                count1 = count1 + 1;
                            }
                            // Each ItemGroupLineRet takes one slot, count2, in GroupTxnLineID and
                            // ItemGroupRefFullName. Its nested ItemLineRet elements are written to
                            // the GroupLine arrays, not to the Item arrays.
                            if (BillRetValueNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // The group's own lines continue the numbering of earlier group
                                // elements of the same bill. Their fields are written into the group-line arrays
                                // that belong to the whole bill.
                                foreach (XmlNode GroupLinenode in BillRetValueNode.ChildNodes)
                                {
                                    if (GroupLinenode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // The group's own TxnLineID gets the same 36-character cut
                                        // and trim as the line IDs above.
                                        if (GroupLinenode.InnerText.Length > 36)
                                        {
                                            objList.GroupTxnLineID[count2] = GroupLinenode.InnerText.Remove(36, GroupLinenode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objList.GroupTxnLineID[count2] = GroupLinenode.InnerText;
                                        }
                                    }
                                    if (GroupLinenode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefNode in GroupLinenode.ChildNodes)
                                        {
                                            if (ItemGroupRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                objList.ItemGroupRefFullName[count2] = ItemGroupRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // The fields of a nested line are matched by the same element
                                    // names as top-level item lines, but their values are stored
                                    // in the GroupLine arrays at index groupcount.
                                    if (GroupLinenode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode GroupLineRetnode in GroupLinenode.ChildNodes)
                                        {
                                            if (GroupLineRetnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the same 36-character cut and
                                                // trim as the other line IDs.
                                                if (GroupLineRetnode.InnerText.Length > 36)
                                                {
                                                    objList.GroupLineTxnLineID[groupcount] = GroupLineRetnode.InnerText.Remove(36, GroupLineRetnode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objList.GroupLineTxnLineID[groupcount] = GroupLineRetnode.InnerText;
                                                }
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefnode in GroupLineRetnode.ChildNodes)
                                                {
                                                    if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objList.GroupLineItemRefFullName[groupcount] = ItemRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                objList.GroupLineDesc[groupcount] = GroupLineRetnode.InnerText;
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                objList.GroupLineQuantity[groupcount] = Convert.ToDecimal(GroupLineRetnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                objList.GroupLineUOM[groupcount] = GroupLineRetnode.InnerText;
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                objList.GroupLineCost[groupcount] = Convert.ToDecimal(GroupLineRetnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                objList.GroupLineAmount[groupcount] = Convert.ToDecimal(GroupLineRetnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefnode in GroupLineRetnode.ChildNodes)
                                                {
                                                    if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objList.GroupLineCustomerRefFullName[groupcount] = ItemRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRefNode in GroupLineRetnode.ChildNodes)
                                                {
                                                    if (ClassRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objList.GroupLineClassRefFullName[groupcount] = ClassRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefNode in GroupLineRetnode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        objList.GroupLineSalesTaxFullName[groupcount] = SalesTaxCodeRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupLineRetnode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                objList.GroupLineBillableStatus[groupcount] = GroupLineRetnode.InnerText;
                                            }

                                        }
                                        // This ties the nested line to its enclosing group's slot.
                                        // For example, group A with 2 lines followed by group B
                                        // with 1 line gives GroupLineGroupIndex values 0, 0, 1 at
                                        // groupcount 0, 1, 2.
                                        objList.GroupLineGroupIndex[groupcount] = count2;
                                        // groupcount advances once per nested line, after its
                                        // group index has been recorded, so the next nested line
                                        // writes to a fresh slot.
                                        groupcount = groupcount + 1;
                                    }
                                }
                                // count2 advances only after all children of the group are read,
                                // so every nested line of this group was recorded with the group's
                                // own index.
                                count2 = count2 + 1;
                            }
                        }
                        // A bill is added only after all of its children have been read. If a
                        // conversion throws, this bill is not added, but bills added earlier in
                        // this call stay in the collection.
                        this.Add(objList);
                    }
                    else
                    {
                        // On cancellation the method returns null instead of the collection. Bills
                        // already added during this call stay in this instance, and the document
                        // cleanup below is skipped.
                        return null;
                    }
                }
                // RemoveAll empties the parsed document after every bill has been read. It runs
                // only when the loop finishes without cancellation.
                QBBillFilterXmlDoc.RemoveAll();
            }
            // This line is also reached when the response is empty. In that case the collection is
            // returned without any new bills.
            return this;
            #endregion
        }
    }
}
