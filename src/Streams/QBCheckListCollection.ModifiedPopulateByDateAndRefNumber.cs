/*
 * Queries cheque transactions for a date range and a reference-number range through
 * QBCommonUtilities, parses the XML reply, and appends one CheckList per CheckRet element to this
 * collection. Cheque-level values are copied from the direct children of each CheckRet. Expense
 * lines, item lines, item groups and the item lines inside groups each fill their own set of
 * parallel arrays, and a separate counter per kind picks the slot. Before each cheque, the loop
 * reads the cancel flag of the background worker on the open TransactionImporter form, so that
 * form must exist while this runs. The raw reply is kept in a field, and GetXmlFileData returns
 * that field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BriveVel;
using System.Collections.ObjectModel;
using EDI.Constant;
using TransactionImporter;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
namespace Streams
{
    /// <summary>
    /// Collection of cheque records read from the accounting package's XML reply. Each call to
    /// ModifiedPopulateCheckList appends to this same collection, so entries from an earlier call
    /// stay in it.
    /// </summary>
    public partial class QBCheckListCollection : Collection<CheckList>
    {
        /// <summary>
        /// Holds the raw XML of the most recent non-empty reply so GetXmlFileData can return it. It
        /// stays empty until a reply with data arrives, and an empty reply leaves the previous
        /// value in place.
        /// </summary>
        private string XmlFileData = string.Empty;
        /// <summary>
        /// Queries cheques between FromDate and ToDate and between FromRefnum and ToRefnum, then
        /// builds one CheckList per CheckRet element. Returns this collection, or null if the user
        /// cancels part way through. Records added before the cancel remain in the collection.
        /// </summary>
        public Collection<CheckList> ModifiedPopulateCheckList(String QBFileName, DateTime FromDate, DateTime ToDate, String FromRefnum, String ToRefnum)
        {
            string QBXmlData = string.Empty;
            // Passes the request name "CheckQueryRq", the company file name and both ranges. The
            // string that comes back is the only data the rest of the method parses.
            QBXmlData = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            // Declared once but given a new CheckList for each cheque, so no value or array from
            // one cheque can carry over into the next.
            CheckList objCheckList;

            // Finds the open TransactionImporter form by name so the loop can see its background
            // worker's cancel flag. If that form is not open, this cast gives null and the next
            // line throws.
            TransactionImporter.TransactionImporter objfrm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read once. The loop then polls its CancellationPending property before
            // each cheque, and that is how a cancel request from the form stops this load.
            System.ComponentModel.BackgroundWorker backgroundWorkerObj = objfrm.backgroundWorkerQBItemLoader;

            // The document is created even for an empty reply, but it is only loaded and cleared
            // when the reply has data.
            XmlDocument outputXMLDocCustomerList = new XmlDocument();
            // Despite its name, sDate holds a region name, not a date. It is read once before the
            // loop, so every cheque in this reply gets the same date layout.
            string sDate = string.Empty;
            // The region's English name picks the date layout below. Only the exact text "United
            // States" gives month-first output; every other region gets day-first.
            sDate = RegionInfo.CurrentRegion.EnglishName;

            // An empty reply means nothing was returned, so no records are added and the
            // collection comes back unchanged.
            if (QBXmlData != string.Empty)
            {
                // LoadXml throws on malformed text. Because it runs before the next line, a reply
                // that fails to parse adds no records and does not replace the stored XML.
                outputXMLDocCustomerList.LoadXml(QBXmlData);
                // The raw text is stored before any cheque is parsed, so GetXmlFileData returns
                // this reply even if the loop later stops through a cancel or an exception.
                XmlFileData = QBXmlData;

                // GetElementsByTagName searches the whole document, so CheckRet elements at any
                // depth are picked up, in document order.
                XmlNodeList CheckListNodeList = outputXMLDocCustomerList.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                // Cheques are handled in document order, so they are appended after any records
                // left by earlier calls, in the same order as in the reply.
                foreach (XmlNode CheckListNode in CheckListNodeList)
                {
                    {
                        // Cancellation is checked once per cheque, before it is parsed. A cheque
                        // that is already being parsed is finished first.
                        if (backgroundWorkerObj.CancellationPending != true)
                        {
                            // These counters are separate per-cheque indexes into the expense,
                            // item and group arrays. They start at zero for each cheque, so line 0
                            // of each kind is that cheque's first line.
                            int intCounterExp = 0;
                            int intCounterItem = 0;
                            int intCounterGroup = 0;
                            // This counter indexes the GroupLine arrays, which are sized by
                            // intGroupLineSize rather than by the child count that bounds the
                            // other three counters.
                            int intCounterGroupLine = 0;


                            objCheckList = new CheckList();
                            // The ".//" XPath counts ItemLineRet elements at any depth, both
                            // top-level ones and those nested in groups. For example, a cheque
                            // with 10 children, 3 of them top-level item lines and one a group
                            // holding 12 item lines, gets Math.Max(10, 15) = 15 GroupLine slots.
                            int intGroupLineSize = Math.Max(CheckListNode.ChildNodes.Count, CheckListNode.SelectNodes(".//" + QBCheckList.ItemLineRet.ToString()).Count);
                            // Every per-line array except the GroupLine arrays is sized to the
                            // number of direct children of the cheque. The GroupLine arrays are
                            // sized to the larger of that and the number of item lines at any
                            // depth. A cheque can never have more expense, item or group
                            // lines than that, so the counters stay in range. Unused slots keep
                            // null. For example, a cheque with 12 children and 2 expense lines has
                            // ExpAmount[0..1] filled and [2..11] null.
                            objCheckList.Cost = new decimal?[CheckListNode.ChildNodes.Count];
                            // Desc, Quantity, Cost and UOM have no Item prefix, but they hold
                            // values of top-level item lines only, indexed by intCounterItem.
                            // Lines inside groups use the GroupLine arrays instead.
                            objCheckList.Desc = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpAmount = new decimal?[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpBillableStatus = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpMemo = new string[CheckListNode.ChildNodes.Count];
                            // With the 15-slot example above, all 12 nested lines fit here even
                            // though the cheque itself has only 10 children.
                            objCheckList.GroupLineAmount = new decimal?[intGroupLineSize];
                            objCheckList.GroupLineBillableStatus = new string[intGroupLineSize];
                            objCheckList.GroupLineCost = new decimal?[intGroupLineSize];
                            objCheckList.GroupLineDesc = new string[intGroupLineSize];
                            objCheckList.GroupLineQuantity = new decimal?[intGroupLineSize];
                            objCheckList.GroupLineTxnLineID = new string[intGroupLineSize];
                            // GroupLineGroupIndex is the only int? array. For each group line it
                            // holds the index of the group that contains it, written after that
                            // line's fields are read.
                            objCheckList.GroupLineGroupIndex = new int?[intGroupLineSize];
                            objCheckList.GroupLineUOM = new string[intGroupLineSize];
                            // GroupTxnLineID, and ItemGroupFullName further down, are indexed by
                            // intCounterGroup with one slot per group. That is why they use the
                            // child count, like the expense and item arrays.
                            objCheckList.GroupTxnLineID = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemAmount = new decimal?[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemBillableStatus = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemTxnLineID = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.Quantity = new decimal?[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpAccountfullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpClassName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpCustomerFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpSalesTaxCodefullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ExpTxnLineID = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.GroupLineClassFullName = new string[intGroupLineSize];
                            objCheckList.GroupLineCustomerFullName = new string[intGroupLineSize];
                            objCheckList.GroupLineItemFullName = new string[intGroupLineSize];
                            objCheckList.GroupLineSalesTaxCodeFullName = new string[intGroupLineSize];
                            objCheckList.ItemClassFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemCustomerFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemGroupFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.ItemSalesTaxCodeFullName = new string[CheckListNode.ChildNodes.Count];
                            objCheckList.UOM = new string[CheckListNode.ChildNodes.Count];
                            // Each child is tested against every tag name, not in an else-chain.
                            // The order of the tests does not matter, and a repeated scalar tag
                            // simply overwrites the earlier value.
                            foreach (XmlNode InfoNode in CheckListNode.ChildNodes)
                            {
                                // Tag names are compared with string.Equals, which is ordinal and
                                // case-sensitive. An element matches only when its name equals the
                                // enum member's name exactly, including any prefix.
                                if (InfoNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                {
                                    objCheckList.TxnID = InfoNode.InnerText;
                                }
                                // Only the FullName child of the reference is kept. Any other
                                // child of AccountRef is ignored, and if FullName appeared twice
                                // the later one would win.
                                if (InfoNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode BillAddresss in InfoNode.ChildNodes)
                                    {
                                        if (BillAddresss.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            objCheckList.AccountFullName = BillAddresss.InnerText;
                                        }
                                    }
                                }
                                // Same pattern as AccountRef: the payee's FullName is the only
                                // part of the reference that is stored.
                                if (InfoNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                                {
                                    foreach (XmlNode Phone in InfoNode.ChildNodes)
                                    {
                                        if (Phone.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            objCheckList.PayeeEntityFullName = Phone.InnerText;
                                        }
                                    }
                                }
                                // RefNumber is kept as text without parsing, so leading zeros and
                                // non-digit characters survive unchanged.
                                if (InfoNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                {
                                    objCheckList.RefNumber = InfoNode.InnerText;
                                }

                                if (InfoNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                                {
                                    // Convert.ToDateTime parses with the current culture. If
                                    // parsing fails, the raw text is kept instead of losing the
                                    // value.
                                    try
                                    {
                                        // An empty TxnDate element makes this conversion throw, so
                                        // the catch below stores the empty text instead.
                                        DateTime TxnDate = Convert.ToDateTime(InfoNode.InnerText);
                                        // The output layout depends on the region, while the
                                        // parsing above depends on the current culture, so the two
                                        // settings can differ. With day 5 of month 4, the United
                                        // States branch writes 04/05 and every other region writes
                                        // 05/04, each followed by the four-digit year.
                                        if (sDate == "United States")
                                        {
                                            // In a .NET custom format string, the slash stands for
                                            // the current culture's date separator. The character
                                            // between the parts therefore follows the culture and
                                            // is not always a slash.
                                            objCheckList.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            objCheckList.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        // The bare catch takes any exception from parsing or
                                        // formatting, and the cheque keeps the date text exactly
                                        // as it came in the reply.
                                        objCheckList.TxnDate = InfoNode.InnerText;
                                    }
                                }
                                if (InfoNode.Name.Equals(QBCheckList.Amount.ToString()))
                                {
                                    // Convert.ToDecimal uses the invariant culture here.
                                    // Unlike the date, a malformed amount is not caught and ends
                                    // the whole load with an exception.
                                    objCheckList.Amount = Convert.ToDecimal(InfoNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                // The currency is stored only by its FullName, like the account
                                // and payee references above.
                                if (InfoNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode CurrencyRef in InfoNode.ChildNodes)
                                    {
                                        if (CurrencyRef.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            objCheckList.CurrencyFullName = CurrencyRef.InnerText;
                                        }
                                    }
                                }
                                if (InfoNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                                {
                                    // Parsed with the invariant culture, so a period is the
                                    // decimal separator. As with Amount, a value that fails to
                                    // parse is not caught and ends the load.
                                    objCheckList.ExchangeRate = Convert.ToDecimal(InfoNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (InfoNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                                {
                                    // Also invariant-culture and uncaught. Amount, ExchangeRate
                                    // and this value are stored independently and are not checked
                                    // against each other.
                                    objCheckList.AmountInHomeCurrency = Convert.ToDecimal(InfoNode.InnerText, CultureInfo.InvariantCulture);
                                }
                                if (InfoNode.Name.Equals(QBCheckList.Memo.ToString()))
                                {
                                    // Only direct children of CheckRet are tested here, so a Memo
                                    // inside an expense line cannot overwrite the cheque's own
                                    // Memo.
                                    objCheckList.Memo = InfoNode.InnerText;
                                }

                                // Each of the five address lines is copied only when present.
                                // Lines missing from the Address element are not assigned on this
                                // record.
                                if (InfoNode.Name.Equals(QBCheckList.Address.ToString()))
                                {
                                    foreach (XmlNode Addr in InfoNode.ChildNodes)
                                    {
                                        // Addr1 to Addr5 map one-to-one onto Address1 to Address5.
                                        // A repeated AddrN element overwrites the earlier one.
                                        if (Addr.Name.Equals(QBCheckList.Addr1.ToString()))
                                        {
                                            objCheckList.Address1 = Addr.InnerText;
                                        }
                                        if (Addr.Name.Equals(QBCheckList.Addr2.ToString()))
                                        {
                                            objCheckList.Address2 = Addr.InnerText;
                                        }
                                        if (Addr.Name.Equals(QBCheckList.Addr3.ToString()))
                                        {
                                            objCheckList.Address3 = Addr.InnerText;
                                        }
                                        if (Addr.Name.Equals(QBCheckList.Addr4.ToString()))
                                        {
                                            objCheckList.Address4 = Addr.InnerText;
                                        }
                                        if (Addr.Name.Equals(QBCheckList.Addr5.ToString()))
                                        {
                                            objCheckList.Address5 = Addr.InnerText;
                                        }
                                    }

                                }
                                if (InfoNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                                {
                                    // IsToBePrinted and IsTaxIncluded are kept as the reply's text
                                    // and are not converted to bool values.
                                    objCheckList.IsToBePrinted = InfoNode.InnerText;
                                }
                                if (InfoNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                                {
                                    objCheckList.IsTaxIncluded = InfoNode.InnerText;
                                }
                                // Only one linked-transaction ID and reference is stored. If
                                // several LinkedTxn elements appear, the last one overwrites the
                                // others.
                                if (InfoNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                                {
                                    // Within one LinkedTxn, TxnID and RefNumber are assigned
                                    // independently. If a later LinkedTxn lacks one of them, the
                                    // value from an earlier LinkedTxn stays.
                                    foreach (XmlNode LinkedTxn in InfoNode.ChildNodes)
                                    {
                                        // A TxnID inside LinkedTxn is matched only in this inner
                                        // loop, so it fills LinkedTxnID and never replaces the
                                        // cheque's own TxnID.
                                        if (LinkedTxn.Name.Equals(QBCheckList.TxnID.ToString()))
                                        {
                                            objCheckList.LinkedTxnID = LinkedTxn.InnerText;
                                        }
                                        if (LinkedTxn.Name.Equals(QBCheckList.RefNumber.ToString()))
                                        {
                                            objCheckList.LinkedRefNumber = LinkedTxn.InnerText;
                                        }
                                    }
                                }

                                // The expense-line tag name is taken from QBBillList rather than
                                // QBCheckList. Changing either enum's member name changes which
                                // elements match here.
                                if (InfoNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                                {
                                    // Every field below is written at intCounterExp, the slot for
                                    // this expense line. A field missing from the line leaves its
                                    // slot at null.
                                    foreach (XmlNode ExpenseLine in InfoNode.ChildNodes)
                                    {
                                        // If an expense line has no TxnLineID, its slot stays null
                                        // but the counter still advances, so later lines keep
                                        // their own aligned slots.
                                        if (ExpenseLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            // Line IDs longer than 36 characters are cut to their
                                            // first 36, then trimmed. For example, a 40-character
                                            // ID keeps characters 0 to 35. Shorter IDs are stored
                                            // as they are, without trimming.
                                            if (ExpenseLine.InnerText.Length > 36)
                                            {
                                                objCheckList.ExpTxnLineID[intCounterExp] = ExpenseLine.InnerText.Remove(36, ExpenseLine.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                objCheckList.ExpTxnLineID[intCounterExp] = ExpenseLine.InnerText;
                                            }
                                        }
                                        // The expense account, customer, class and sales tax code
                                        // each come from the FullName child of their reference
                                        // element, stored at this line's index.
                                        if (ExpenseLine.Name.Equals(QBCheckList.AccountRef.ToString()))
                                        {
                                            foreach (XmlNode AccountRef in ExpenseLine.ChildNodes)
                                            {
                                                if (AccountRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ExpAccountfullName[intCounterExp] = AccountRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLine.Name.Equals(QBCheckList.Amount.ToString()))
                                        {
                                            // An unparsable line amount throws here and ends the
                                            // whole load, because no catch surrounds it.
                                            objCheckList.ExpAmount[intCounterExp] = Convert.ToDecimal(ExpenseLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ExpenseLine.Name.Equals(QBCheckList.Memo.ToString()))
                                        {
                                            objCheckList.ExpMemo[intCounterExp] = ExpenseLine.InnerText;
                                        }
                                        if (ExpenseLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode CustomerRef in ExpenseLine.ChildNodes)
                                            {
                                                if (CustomerRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ExpCustomerFullName[intCounterExp] = CustomerRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode ClassRef in ExpenseLine.ChildNodes)
                                            {
                                                if (ClassRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ExpClassName[intCounterExp] = ClassRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ExpenseLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode SalesTaxCodeRef in ExpenseLine.ChildNodes)
                                            {
                                                if (SalesTaxCodeRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ExpSalesTaxCodefullName[intCounterExp] = SalesTaxCodeRef.InnerText;
                                                }
                                            }
                                        }
                                        // The billable status is kept per expense line as the
                                        // reply's raw text.
                                        if (ExpenseLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        {
                                            objCheckList.ExpBillableStatus[intCounterExp] = ExpenseLine.InnerText;
                                        }

                                    }
                                    // The counter moves forward once per expense line, after all
                                    // of its fields are read. Every field of a line therefore
                                    // lands at the same index.
                                    intCounterExp++;
                                }
                                if (InfoNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                {
                                    // Every field of a top-level item line uses intCounterItem as
                                    // its slot. Missing fields leave null in that slot, and the
                                    // counter advances regardless.
                                    foreach (XmlNode ItemLine in InfoNode.ChildNodes)
                                    {
                                        if (ItemLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            if (ItemLine.InnerText.Length > 36)
                                            {
                                                // Item line IDs get the same 36-character cut and
                                                // trim as the expense line IDs.
                                                objCheckList.ItemTxnLineID[intCounterItem] = ItemLine.InnerText.Remove(36, ItemLine.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                objCheckList.ItemTxnLineID[intCounterItem] = ItemLine.InnerText;
                                            }
                                        }

                                        // Only the item's FullName is stored, in ItemFullName at
                                        // this line's slot.
                                        if (ItemLine.Name.Equals(QBCheckList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRef in ItemLine.ChildNodes)
                                            {
                                                // The FullName tag for the item reference comes from
                                                // QBBillList, so a match here depends on that enum
                                                // member's name rather than QBCheckList's.
                                                if (ItemRef.Name.Equals(QBBillList.FullName.ToString()))
                                                {
                                                    objCheckList.ItemFullName[intCounterItem] = ItemRef.InnerText;
                                                }
                                            }
                                        }

                                        if (ItemLine.Name.Equals(QBCheckList.Desc.ToString()))
                                        {
                                            objCheckList.Desc[intCounterItem] = ItemLine.InnerText;
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.Quantity.ToString()))
                                        {
                                            // Quantity, Cost and Amount of an item line are parsed
                                            // with the invariant culture. Bad input throws and
                                            // ends the load, like the cheque-level Amount.
                                            objCheckList.Quantity[intCounterItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                        {
                                            objCheckList.UOM[intCounterItem] = ItemLine.InnerText;
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.Cost.ToString()))
                                        {
                                            objCheckList.Cost[intCounterItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.Amount.ToString()))
                                        {
                                            // ItemAmount holds the line's Amount. The cheque-level
                                            // Amount is set only from a direct child of CheckRet,
                                            // so the two never collide.
                                            objCheckList.ItemAmount[intCounterItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        // The customer, class and sales tax code of an item line
                                        // each store their FullName at intCounterItem, in the
                                        // Item-prefixed arrays.
                                        if (ItemLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                        {
                                            foreach (XmlNode CustomerRef in ItemLine.ChildNodes)
                                            {
                                                if (CustomerRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ItemCustomerFullName[intCounterItem] = CustomerRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                        {
                                            foreach (XmlNode ClassRef in ItemLine.ChildNodes)
                                            {
                                                if (ClassRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ItemClassFullName[intCounterItem] = ClassRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode SalesTaxCodeRef in ItemLine.ChildNodes)
                                            {
                                                if (SalesTaxCodeRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ItemSalesTaxCodeFullName[intCounterItem] = SalesTaxCodeRef.InnerText;
                                                }
                                            }
                                        }
                                        if (ItemLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                        {
                                            objCheckList.ItemBillableStatus[intCounterItem] = ItemLine.InnerText;
                                        }
                                    }
                                    // Same pattern as the expense lines: one index per
                                    // ItemLineRet, shared by all of that line's arrays.
                                    intCounterItem++;
                                }


                                if (InfoNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                                {
                                    // The group-line counter runs across all groups of the cheque,
                                    // and the GroupLine values do not carry the group's index.
                                    foreach (XmlNode val in InfoNode.ChildNodes)
                                    {
                                        // The group's own TxnLineID and ItemGroupRef go at
                                        // intCounterGroup, while its nested item lines go at
                                        // intCounterGroupLine.
                                        if (val.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            if (val.InnerText.Length > 36)
                                            {
                                                // Group line IDs get the same 36-character cut and
                                                // trim.
                                                objCheckList.GroupTxnLineID[intCounterGroup] = val.InnerText.Remove(36, val.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                objCheckList.GroupTxnLineID[intCounterGroup] = val.InnerText;
                                            }
                                        }
                                        // Only the group's FullName is kept, in ItemGroupFullName
                                        // at the group's slot.
                                        if (val.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode itemref in val.ChildNodes)
                                            {
                                                if (itemref.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    objCheckList.ItemGroupFullName[intCounterGroup] = itemref.InnerText;
                                                }
                                            }
                                        }
                                        // Item lines nested inside a group fill the GroupLine
                                        // arrays. They do not touch the top-level item arrays or
                                        // intCounterItem.
                                        if (val.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                        {
                                            // Every field of this nested line is written at
                                            // intCounterGroupLine, which advances only after the
                                            // whole line has been read.
                                            foreach (XmlNode assm in val.ChildNodes)
                                            {
                                                if (assm.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                                {
                                                    if (assm.InnerText.Length > 36)
                                                    {
                                                        objCheckList.GroupLineTxnLineID[intCounterGroupLine] = assm.InnerText.Remove(36, assm.InnerText.Length - 36).Trim();
                                                    }
                                                    else
                                                    {
                                                        objCheckList.GroupLineTxnLineID[intCounterGroupLine] = assm.InnerText;
                                                    }
                                                }
                                                if (assm.Name.Equals(QBCheckList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemRef in assm.ChildNodes)
                                                    {
                                                        if (ItemRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            objCheckList.GroupLineItemFullName[intCounterGroupLine] = ItemRef.InnerText;
                                                        }
                                                    }
                                                }
                                                if (assm.Name.Equals(QBCheckList.Desc.ToString()))
                                                {
                                                    objCheckList.GroupLineDesc[intCounterGroupLine] = assm.InnerText;
                                                }
                                                if (assm.Name.Equals(QBCheckList.Quantity.ToString()))
                                                {
                                                    // Group line numbers use the invariant culture and,
                                                    // like the top-level ones, a failure to parse is not
                                                    // caught.
                                                    objCheckList.GroupLineQuantity[intCounterGroupLine] = Convert.ToDecimal(assm.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (assm.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                                {
                                                    objCheckList.GroupLineUOM[intCounterGroupLine] = assm.InnerText;
                                                }
                                                if (assm.Name.Equals(QBCheckList.Cost.ToString()))
                                                {
                                                    objCheckList.GroupLineCost[intCounterGroupLine] = Convert.ToDecimal(assm.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                if (assm.Name.Equals(QBCheckList.Amount.ToString()))
                                                {
                                                    objCheckList.GroupLineAmount[intCounterGroupLine] = Convert.ToDecimal(assm.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                // Customer, class and sales tax code of a group line
                                                // store their FullName in the GroupLine arrays. The
                                                // class match below uses the QBBillList member, as
                                                // the top-level item reference does.
                                                if (assm.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                                {
                                                    foreach (XmlNode customerref in assm.ChildNodes)
                                                    {
                                                        if (customerref.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            objCheckList.GroupLineCustomerFullName[intCounterGroupLine] = customerref.InnerText;
                                                        }
                                                    }
                                                }
                                                if (assm.Name.Equals(QBCheckList.ClassRef.ToString()))
                                                {
                                                    foreach (XmlNode Classref in assm.ChildNodes)
                                                    {
                                                        if (Classref.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            objCheckList.GroupLineClassFullName[intCounterGroupLine] = Classref.InnerText;
                                                        }
                                                    }
                                                }
                                                if (assm.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode SalesTaxCodeRef in assm.ChildNodes)
                                                    {
                                                        if (SalesTaxCodeRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            objCheckList.GroupLineSalesTaxCodeFullName[intCounterGroupLine] = SalesTaxCodeRef.InnerText;
                                                        }
                                                    }
                                                }
                                                if (assm.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                                {
                                                    objCheckList.GroupLineBillableStatus[intCounterGroupLine] = assm.InnerText;
                                                }
                                            }
                                            // Ties the line to its group. For example, a first
                                            // group with 2 lines and a second with 3 fill
                                            // GroupLine slots 0 to 4, with GroupLineGroupIndex 0,
                                            // 0, 1, 1, 1.
                                            objCheckList.GroupLineGroupIndex[intCounterGroupLine] = intCounterGroup;
                                            intCounterGroupLine++;
                                        }


                                    }
                                    // Advanced after all of the group's children are read, so the
                                    // group's ID, its name and its nested lines' group index all
                                    // use the same value.
                                    intCounterGroup++;
                                }
                            }
                            // The record is added only after every child has been read, so a
                            // cheque whose parsing throws part way is never added.
                            this.Add(objCheckList);
                        }
                        else
                        {
                            // Returning here skips the current cheque, the remaining ones and the
                            // RemoveAll call below, and the caller gets null instead of this
                            // collection.
                            return null;
                        }
                    }
                }
                // Clears the parsed DOM once every cheque has been read. XmlFileData still keeps
                // the raw text.
                outputXMLDocCustomerList.RemoveAll();
            }
            // The same instance is returned, so the caller sees the records from every earlier
            // call as well as this one.
            return this;
        }
        /// <summary>
        /// Returns the raw XML of the last non-empty reply, or an empty string if no reply with
        /// data has been received.
        /// </summary>
        public string GetXmlFileData()
        {
            // Reads the field without copying or clearing it, so repeated calls return the same
            // text until another non-empty reply replaces it.
            return XmlFileData;
        }
    }
}
