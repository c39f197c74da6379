/*
 * Queries bills through QBCommonUtilities.GetListFromQuickBook using a date range, a
 * reference-number range and an entity filter. Each BillRet element in the returned XML becomes a
 * BillList that is appended to this collection. Header values go into single properties. Expense,
 * item and group lines fill parallel arrays, indexed by counters that restart for every bill, and
 * each nested group item line records the index of its group. Before each bill, the background
 * worker of the open TransactionImporter form is checked, so a cancel stops the load and returns
 * null instead of the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using BriveVel;
using T = TransactionImporter;

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {

        /// <summary>
        /// Returns this same collection, not a new one. Bills are appended with Add and the
        /// collection is never cleared, so bills from earlier calls stay in front of the new ones.
        /// The return is null only when cancellation is seen while bills are being parsed. The
        /// string handed back by GetListFromQuickBook is what gets parsed, so the query name and
        /// the five filter arguments decide which bills appear.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter, bool flag)
        {
            string requestXML = string.Empty;

            // The string returned here is parsed as XML further down. An empty result skips all
            // parsing, so the method returns the collection unchanged.
            requestXML = QBCommonUtilities.GetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            BillList entBilllist;

            // The form is found by its name in Application.OpenForms. Its
            // backgroundWorkerQBItemLoader is used only to read CancellationPending, so the loop
            // can stop between bills.
            T.TransactionImporter xform = (T.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = xform.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDocBills = new XmlDocument();

            string DateFomat = string.Empty;

            // Reads the English name of the current region once. Both date fields of every bill
            // are later formatted by comparing this name.
            DateFomat = RegionInfo.CurrentRegion.EnglishName;

            // With an empty response no XML is loaded and XmlFileData keeps its previous value.
            if (requestXML != string.Empty)
            {
                outputXMLDocBills.LoadXml(requestXML);
                // Keeps the raw response text on the collection, next to the parsed bills, so it
                // can be read after this method returns.
                XmlFileData = requestXML;

                // GetElementsByTagName finds BillRet elements at any depth of the document, in
                // document order. The bills are therefore added in the order the response lists
                // them.
                XmlNodeList BillNodeList = outputXMLDocBills.GetElementsByTagName(QBBillList.BillRet.ToString());
                //Step 6. Parsing all Bill response data.
                foreach (XmlNode BillNode in BillNodeList)
                {
                    // Cancellation is checked once per bill, not inside a bill, so the bill being
                    // parsed always finishes first. When cancellation is seen, the method returns
                    // null at once. Bills already added stay in the collection, and the loaded
                    // document is not cleared by RemoveAll.
                    if (!bgWorker.CancellationPending)
                    {

                        // These counters restart at zero for every bill. indexExp, indexItem and
                        // indexGroup count the expense, item and group lines directly under the
                        // bill. indexGroupline counts the item lines nested inside groups, across
                        // all groups of the bill.
                        int indexExp = 0;
                        int indexItem = 0;
                        int indexGroup = 0;
                        int indexGroupline = 0;
                        entBilllist = new BillList();

                        // Every line array is sized to the number of child elements of this bill,
                        // and the GroupLine arrays also to the item lines nested in its groups.
                        // Each expense, item or group line is itself one such child, so a line
                        // index can never go past the array length. For example, a bill with 12
                        // child elements and 3 expense lines gets 12-slot arrays: slots 0 to 2 are
                        // filled and slots 3 to 11 stay null. Callers must skip the null slots
                        // rather than trust the array length.
                        entBilllist.TxnLineID = new string[BillNode.ChildNodes.Count];
                        entBilllist.AccountRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ExpAmount = new decimal?[BillNode.ChildNodes.Count];
                        entBilllist.ExpBillableStatus = new string[BillNode.ChildNodes.Count];
                        entBilllist.ExpclassRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ExpCustomerRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ExpMemo = new string[BillNode.ChildNodes.Count];
                        entBilllist.ExpSalesTaxFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemTxnLineID = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.Desc = new string[BillNode.ChildNodes.Count];
                        entBilllist.Cost = new decimal?[BillNode.ChildNodes.Count];
                        // The nested-line count comes from a relative XPath,
                        // ItemGroupLineRet/ItemLineRet, evaluated from the bill node, so it covers
                        // the item lines inside every group of this bill. For example, a bill with
                        // 6 child elements, two of them groups with 4 item lines each, has 8
                        // nested lines, so the GroupLine arrays get 8 slots instead of 6.
                        int groupLineSize = Math.Max(BillNode.ChildNodes.Count, BillNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        entBilllist.GroupLineAmount = new decimal?[groupLineSize];
                        entBilllist.GroupLineBillableStatus = new string[groupLineSize];
                        entBilllist.GroupLineClassRefFullName = new string[groupLineSize];
                        entBilllist.GroupLineCost = new decimal?[groupLineSize];
                        entBilllist.GroupLineCustomerRefFullName = new string[groupLineSize];
                        entBilllist.GroupLineDesc = new string[groupLineSize];
                        entBilllist.GroupLineItemRefFullName = new string[groupLineSize];
                        entBilllist.GroupLineQuantity = new decimal?[groupLineSize];
                        entBilllist.GroupLineSalesTaxFullName = new string[groupLineSize];
                        entBilllist.GroupLineTxnLineID = new string[groupLineSize];
                        entBilllist.GroupLineGroupIndex = new int?[groupLineSize];
                        entBilllist.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupRefFullName are indexed by indexGroup, one
                        // slot per group. They use the child count, not groupLineSize.
                        entBilllist.GroupTxnLineID = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemAmount = new decimal?[BillNode.ChildNodes.Count];
                        entBilllist.ItemBillableStatus = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemClassRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemCustomerRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemGroupRefFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.ItemSalesTaxFullName = new string[BillNode.ChildNodes.Count];
                        entBilllist.Quantity = new decimal?[BillNode.ChildNodes.Count];



                        //Step 6.1: Bill Node details
                        foreach (XmlNode BillValues in BillNode.ChildNodes)
                        {
                            // Every child is tested against every field name with separate ifs and
                            // no else. A child's name matches at most one branch, and children
                            // with other names are ignored. When the same element appears twice,
                            // the later value overwrites the earlier one.
                            if (BillValues.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                entBilllist.TxnID = BillValues.InnerText;
                            }
                            if (BillValues.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept. If the
                                // reference has no FullName, VendorRefFullName keeps its default
                                // value.
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {

                                    if (Childval.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        entBilllist.VendorRefFullName = Childval.InnerText;
                                    }
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {

                                    if (Childval.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        entBilllist.APAccountRefFullName = Childval.InnerText;
                                    }
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If
                                    // parsing throws, the catch below stores the raw text, so
                                    // TxnDate is always either a reformatted date or exactly what
                                    // the response held.
                                    DateTime prevdt = Convert.ToDateTime(BillValues.InnerText);
                                    // This compares the region's English name as exact text. Only
                                    // a match gives month-first dates, and every other region gets
                                    // day-first. Both forms use a four-digit year.
                                    if (DateFomat == "United States")
                                    {
                                        entBilllist.TxnDate = prevdt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        entBilllist.TxnDate = prevdt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any exception from parsing or formatting lands here, and the
                                    // bill still loads with the unformatted text.
                                    entBilllist.TxnDate = BillValues.InnerText;
                                }
                            }
                            // Same handling as TxnDate. The same region name picks month-first or
                            // day-first, and unparseable text is kept as it is.
                            if (BillValues.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime prevdt = Convert.ToDateTime(BillValues.InnerText);
                                    // The check reuses the region name read once before the loop,
                                    // so TxnDate and DueDate of every bill always share one
                                    // format.
                                    if (DateFomat == "United States")
                                    {
                                        entBilllist.DueDate = prevdt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        entBilllist.DueDate = prevdt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The raw text is used only when Convert.ToDateTime throws.
                                    // Empty due-date text would also end up here.
                                    entBilllist.DueDate = BillValues.InnerText;
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and is not wrapped in
                                // a try. Text that is not numeric throws and ends the whole load.
                                entBilllist.AmountDue = Convert.ToDecimal(BillValues.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillValues.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    if (Childval.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        entBilllist.CurrencyRefFullName = Childval.InnerText;
                                    }
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                // Like AmountDue, a non-numeric rate throws out
                                // of the method.
                                entBilllist.ExchangeRate = Convert.ToDecimal(BillValues.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Parsed like AmountDue and ExchangeRate, with the invariant culture,
                            // so a period is the decimal separator whatever the machine's region.
                            if (BillValues.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                entBilllist.AmountDueInHomecurrency = Convert.ToDecimal(BillValues.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (BillValues.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                entBilllist.RefNumber = BillValues.InnerText;
                            }
                            if (BillValues.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    // TermsRef matches its FullName child through QBInvoicesList
                                    // rather than QBBillList. Only a child whose name equals that
                                    // member's text is kept.
                                    if (Childval.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        entBilllist.TermsRefFullName = Childval.InnerText;
                                    }
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                entBilllist.Memo = BillValues.InnerText;
                            }
                            // IsTaxIncluded and IsPaid are kept as the raw element text, not
                            // converted to booleans.
                            if (BillValues.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                entBilllist.IsTaxIncluded = BillValues.InnerText;
                            }
                            if (BillValues.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    if (Childval.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        entBilllist.SalesTaxCodeRefFullName = Childval.InnerText;
                                    }
                                }
                            }
                            if (BillValues.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                entBilllist.IsPaid = BillValues.InnerText;
                            }
                            // Only the TxnID child of a LinkedTxn is read. LinkedTxnID is a single
                            // value, so with several LinkedTxn elements only the last one's ID
                            // remains.
                            if (BillValues.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    if (Childval.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        entBilllist.LinkedTxnID = Childval.InnerText;
                                    }

                                }
                            }
                            // A non-numeric OpenAmount throws out of the method just like the
                            // other amounts, ending the load for every bill that follows.
                            if (BillValues.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                entBilllist.OpenAmount = Convert.ToDecimal(BillValues.InnerText, CultureInfo.InvariantCulture);
                            }

                            #region Expense Lines

                            // Each ExpenseLineRet writes into slot indexExp of every expense
                            // array, and the counter moves on only after all its children are
                            // read. A field missing from a line leaves that slot null, so the
                            // arrays stay aligned by line and not by field.
                            if (BillValues.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    if (Childval.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters keeps only its first
                                        // 36 characters and is then trimmed. For example, 40
                                        // characters of text becomes the first 36, with any
                                        // whitespace at either end of that part removed. IDs of 36
                                        // characters or fewer are stored untrimmed.
                                        if (Childval.InnerText.Length > 36)
                                        {
                                            entBilllist.TxnLineID[indexExp] = Childval.InnerText.Remove(36, Childval.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            entBilllist.TxnLineID[indexExp] = Childval.InnerText;
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.AccountRefFullName[indexExp] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Amount text is parsed with the invariant culture. Text
                                        // such as 125.40 becomes 125.40m, and text that is not a
                                        // number throws out of the whole method.
                                        entBilllist.ExpAmount[indexExp] = Convert.ToDecimal(Childval.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Childval.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        entBilllist.ExpMemo[indexExp] = Childval.InnerText;
                                    }
                                    if (Childval.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ExpCustomerRefFullName[indexExp] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ExpclassRefFullName[indexExp] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ExpSalesTaxFullName[indexExp] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        entBilllist.ExpBillableStatus[indexExp] = Childval.InnerText;
                                    }
                                }


                                // The counter moves even when the line had no recognised children,
                                // which leaves an all-null slot that still counts as a line.
                                indexExp = indexExp + 1;

                            }

                            #endregion
                            #region Item Lines

                            // Item lines directly under the bill mirror the expense-line handling,
                            // with indexItem as the shared slot number for every item array.
                            if (BillValues.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    // Same 36-character cut as for expense line IDs, applied to
                                    // the item line's own ID.
                                    if (Childval.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (Childval.InnerText.Length > 36)
                                        {
                                            entBilllist.ItemTxnLineID[indexItem] = Childval.InnerText.Remove(36, Childval.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            entBilllist.ItemTxnLineID[indexItem] = Childval.InnerText;
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ItemRefFullName[indexItem] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        entBilllist.Desc[indexItem] = Childval.InnerText;
                                    }
                                    // Quantity, Cost and Amount are each parsed with the invariant
                                    // culture. Any one of them that is not numeric ends the load.
                                    if (Childval.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        entBilllist.Quantity[indexItem] = Convert.ToDecimal(Childval.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Childval.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        entBilllist.UOM[indexItem] = Childval.InnerText;
                                    }
                                    if (Childval.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        entBilllist.Cost[indexItem] = Convert.ToDecimal(Childval.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Childval.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        entBilllist.ItemAmount[indexItem] = Convert.ToDecimal(Childval.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (Childval.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ItemCustomerRefFullName[indexItem] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ItemClassRefFullName[indexItem] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ItemSalesTaxFullName[indexItem] = Childval1.InnerText;
                                            }
                                        }
                                    }
                                    if (Childval.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        entBilllist.ItemBillableStatus[indexItem] = Childval.InnerText;
                                    }
                                }
                                // Moves to the next item slot after the whole line is read, so all
                                // fields of one ItemLineRet share one index.
                                indexItem = indexItem + 1;

                            }

                            #endregion
                            #region GroupItem Lines

                            // A group fills slot indexGroup of GroupTxnLineID and
                            // ItemGroupRefFullName. Its nested item lines go into the GroupLine
                            // arrays at indexGroupline.
                            if (BillValues.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // Nested item lines use indexGroupline, which keeps counting
                                // across all groups of this bill.
                                foreach (XmlNode Childval in BillValues.ChildNodes)
                                {
                                    // The group's own line ID gets the same 36-character cut as
                                    // the other line IDs.
                                    if (Childval.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (Childval.InnerText.Length > 36)
                                        {
                                            entBilllist.GroupTxnLineID[indexGroup] = Childval.InnerText.Remove(36, Childval.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            entBilllist.GroupTxnLineID[indexGroup] = Childval.InnerText;
                                        }

                                    }
                                    if (Childval.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode Childval1 in Childval.ChildNodes)
                                        {
                                            if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                entBilllist.ItemGroupRefFullName[indexGroup] = Childval1.InnerText;
                                            }
                                        }

                                    }
                                    // Each nested ItemLineRet inside the group becomes one
                                    // GroupLine entry. Its fields are read the same way as a
                                    // direct item line's.
                                    if (Childval.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode ChildVal2 in Childval.ChildNodes)
                                        {
                                            // Nested line IDs are cut to 36 characters and trimmed
                                            // the same way as the other line IDs.
                                            if (ChildVal2.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (ChildVal2.InnerText.Length > 36)
                                                {
                                                    entBilllist.GroupLineTxnLineID[indexGroupline] = ChildVal2.InnerText.Remove(36, ChildVal2.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    entBilllist.GroupLineTxnLineID[indexGroupline] = ChildVal2.InnerText;
                                                }
                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode Childval1 in ChildVal2.ChildNodes)
                                                {
                                                    if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        entBilllist.GroupLineItemRefFullName[indexGroupline] = Childval1.InnerText;
                                                    }
                                                }

                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                entBilllist.GroupLineDesc[indexGroupline] = ChildVal2.InnerText;

                                            }
                                            // As for direct item lines, the nested Quantity, Cost
                                            // and Amount use invariant parsing and throw on
                                            // non-numeric text.
                                            if (ChildVal2.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                entBilllist.GroupLineQuantity[indexGroupline] = Convert.ToDecimal(ChildVal2.InnerText, CultureInfo.InvariantCulture);

                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                entBilllist.GroupLineUOM[indexGroupline] = ChildVal2.InnerText;

                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                entBilllist.GroupLineCost[indexGroupline] = Convert.ToDecimal(ChildVal2.InnerText, CultureInfo.InvariantCulture);

                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                entBilllist.GroupLineAmount[indexGroupline] = Convert.ToDecimal(ChildVal2.InnerText, CultureInfo.InvariantCulture);

                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode Childval1 in ChildVal2.ChildNodes)
                                                {
                                                    if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        entBilllist.GroupLineCustomerRefFullName[indexGroupline] = Childval1.InnerText;
                                                    }
                                                }
                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode Childval1 in ChildVal2.ChildNodes)
                                                {
                                                    if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        entBilllist.GroupLineClassRefFullName[indexGroupline] = Childval1.InnerText;
                                                    }
                                                }
                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode Childval1 in ChildVal2.ChildNodes)
                                                {
                                                    if (Childval1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        entBilllist.GroupLineSalesTaxFullName[indexGroupline] = Childval1.InnerText;
                                                    }
                                                }
                                            }
                                            if (ChildVal2.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                entBilllist.GroupLineBillableStatus[indexGroupline] = ChildVal2.InnerText;

                                            }
                                        }
                                        // Records which group this nested line belongs to, so
                                        // callers can rejoin lines to groups. For example, group 0
                                        // with two lines and group 1 with three gives
                                        // GroupLineGroupIndex values 0, 0, 1, 1, 1 in slots 0 to
                                        // 4, and indexGroupline ends at 5.
                                        entBilllist.GroupLineGroupIndex[indexGroupline] = indexGroup;
                                        indexGroupline = indexGroupline + 1;
                                    }
                                }
                                // Incremented only after all nested lines are read, so every
                                // nested line of this group records the same index.
                                indexGroup = indexGroup + 1;
                            }
                            #endregion

                        }
                        // The bill is added whether or not any field matched, so a BillRet with
                        // unexpected children still appears with null or default values.
                        this.Add(entBilllist);
                    }
                    else
                    {
                        return null;
                    }
                }
                // Clears the parsed document only after every bill has been read without
                // cancellation. The raw text stays in XmlFileData.
                outputXMLDocBills.RemoveAll();
            }
            // Reached for an empty response or after all bills are parsed. Either way, the caller
            // gets the same collection instance it called the method on.
            return this;
        }
    }
}
