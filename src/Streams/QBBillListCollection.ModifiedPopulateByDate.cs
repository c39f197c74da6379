/*
 * Sends a bill query for a date range through QBCommonUtilities and turns each BillRet in the XML
 * response into a BillList that is added to this collection. A bill's header fields are copied as
 * text or parsed as invariant-culture decimals, and TxnDate and DueDate are reformatted according
 * to the current region. Expense lines, top-level item lines, item groups and the item lines
 * nested in groups each fill their own set of parallel arrays, and one running counter per set
 * chooses the slot. Between bills the method polls the CancellationPending flag of a
 * BackgroundWorker taken from the open TransactionImporter form. It returns null on cancel and the
 * collection itself otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms ;
using BriveVel;
using EDI.Constant;
using System.ComponentModel ;
namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// Queries bills between FromDate and ToDate from the given company file, then adds one
        /// BillList per returned BillRet to this collection. It returns null if the item loader's
        /// background worker is cancelled, and returns this collection otherwise.
        /// </summary>
        public Collection<BillList> ModifiedPopulateBillList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // This starts empty, so only a non-empty response from the query builder below leads
            // to any parsing.
            string strRequestXML = string.Empty;
            // The request element name BillQueryRq is passed as literal text together with the
            // company file path and both dates. Whatever text comes back is the only input the
            // rest of the method reads.
            strRequestXML = QBCommonUtilities.ModifiedGetListFromQuickBook("BillQueryRq", QBFileName, FromDate, ToDate);

            BillList QBBillListObj;
            // The worker is looked up through the open TransactionImporter form by name, so that
            // form must be open while this runs.
            TransactionImporter.TransactionImporter Form = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // This method only reads CancellationPending from the worker. It reports no progress
            // through the worker and does not cancel it.
            BackgroundWorker bw = Form.backgroundWorkerQBItemLoader;
            // The document is created even when the response turns out to be empty. It is loaded
            // and read only inside the check below.
            XmlDocument outputXMLDoc = new XmlDocument();
                // The region name is fetched once per call, before the response is checked, and
                // the same value is reused for every date of every bill.
                string regionDisplay = string.Empty;
                // The current region's English name decides the output date order below. Only the
                // exact text "United States" gives month-first dates.
                regionDisplay = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing, and the collection is returned with nothing
            // added.
            if (strRequestXML != string.Empty)
            {
                // LoadXml parses the whole response at once. Malformed text throws an XmlException
                // that is not caught here, so the call fails before any bill from this response is
                // added.
                outputXMLDoc.LoadXml(strRequestXML);
                // The raw response text is kept in XmlFileData in addition to the parsed bills.
                XmlFileData = strRequestXML;
                //Platform requirement and recommendations:
                //specify Tag name as enumeration member item

                XmlNodeList BillRetNodeList = outputXMLDoc.GetElementsByTagName(QBBillList.BillRet.ToString());
                // GetElementsByTagName matches BillRet elements at any depth and in document
                // order, so bills are added in the order the response lists them.
                foreach (XmlNode BillRetNode in BillRetNodeList)
                {

                    // Cancellation is checked once per bill, before that bill is parsed. On cancel
                    // the method returns null at once, and bills added by earlier iterations stay
                    // in this collection.
                    if (!bw.CancellationPending)
                    {
                        // All four counters restart at zero for each bill. ExpIndex and ItemIndex
                        // count this bill's top-level expense and item lines, GroupIndex counts
                        // its item groups, and GroupLineIndex counts the item lines nested in all
                        // of its groups together.
                        int ExpIndex = 0;
                        int ItemIndex = 0;
                        int GroupIndex = 0;
                        int GroupLineIndex = 0;
                        // A fresh BillList for each bill means that header fields a bill lacks
                        // keep their defaults instead of holding the previous bill's values.
                        QBBillListObj = new BillList();
                        // GroupLineCount is the larger of the bill's direct child count and the
                        // number of ItemLineRet elements anywhere under the bill, top-level and
                        // nested alike. For example, a bill with 6 children, one of them a group
                        // holding 9 item lines, gets 9 GroupLine slots, where the child count
                        // alone would give 6.
                        int GroupLineCount = Math.Max(BillRetNode.ChildNodes.Count, ((XmlElement)BillRetNode).GetElementsByTagName(QBBillList.ItemLineRet.ToString()).Count);

                        // Each expense, item and group line array is sized to the bill's direct
                        // child count. Every such line is one of those children, so the count can
                        // never be smaller than the number of lines. GroupLine* arrays are sized to
                        // also cover every nested item line. For example, a bill with 14
                        // children and 3 expense lines gets arrays of 14 with slots 0..2 filled
                        // and the rest left null.
                        QBBillListObj.TxnLineID = new string[BillRetNode.ChildNodes.Count];
                        // The expense arrays are filled at ExpIndex. TxnLineID here holds expense
                        // line IDs only, kept apart from ItemTxnLineID, GroupTxnLineID and
                        // GroupLineTxnLineID.
                        QBBillListObj.AccountRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpclassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpMemo = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ExpSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];

                        // The Item arrays, together with Desc and Cost, take their slots from
                        // ItemIndex, so the same index refers to the same top-level item line in
                        // each of them.
                        QBBillListObj.ItemTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.Desc = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.Cost = new decimal?[BillRetNode.ChildNodes.Count];
                        QBBillListObj.GroupLineAmount = new decimal?[GroupLineCount];
                        QBBillListObj.GroupLineBillableStatus = new string[GroupLineCount];
                        QBBillListObj.GroupLineClassRefFullName = new string[GroupLineCount];
                        QBBillListObj.GroupLineCost = new decimal?[GroupLineCount];
                        QBBillListObj.GroupLineCustomerRefFullName = new string[GroupLineCount];
                        QBBillListObj.GroupLineDesc = new string[GroupLineCount];
                        QBBillListObj.GroupLineItemRefFullName = new string[GroupLineCount];
                        QBBillListObj.GroupLineQuantity = new decimal?[GroupLineCount];
                        QBBillListObj.GroupLineSalesTaxFullName = new string[GroupLineCount];
                        QBBillListObj.GroupLineTxnLineID = new string[GroupLineCount];
                        // GroupLineGroupIndex holds int? so that a slot with no nested line stays
                        // null, which is different from a real 0 that points at the first group.
                        QBBillListObj.GroupLineGroupIndex = new int?[GroupLineCount];
                        QBBillListObj.GroupLineUOM = new string[GroupLineCount];
                        // GroupTxnLineID and ItemGroupRefFullName are filled at GroupIndex, one
                        // slot per group. Every group is a direct child of the bill, so the child
                        // count is enough for them.
                        QBBillListObj.GroupTxnLineID = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemAmount = new decimal?[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemBillableStatus = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemClassRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemCustomerRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemGroupRefFullName = new string[BillRetNode.ChildNodes.Count];
                        QBBillListObj.ItemSalesTaxFullName = new string[BillRetNode.ChildNodes.Count];
                        // Quantity belongs to top-level item lines and is filled at ItemIndex.
                        // Quantities of nested lines go to GroupLineQuantity instead.
                        QBBillListObj.Quantity = new decimal?[BillRetNode.ChildNodes.Count];
                        // Children are visited in document order, and that order is what lines up
                        // slot numbers with the order of the lines on the bill.
                        foreach (XmlNode BillRetChildNode in BillRetNode.ChildNodes)
                        {
                            // Each tag test is a separate if, not else-if, so every child is
                            // checked against every name. Names are matched exactly and
                            // case-sensitively against the enum member text.
                            if (BillRetChildNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // TxnID is the bill's own identifier, kept as raw text. Only
                                // direct children of BillRet are tested here, so the TxnID inside
                                // a LinkedTxn never reaches this branch.
                                QBBillListObj.TxnID = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                // Only the FullName child of VendorRef is copied and any other
                                // child is passed over. If FullName appeared twice, the last one
                                // would win.
                                foreach (XmlNode VendorRefNode in BillRetChildNode.ChildNodes)
                                {
                                    if (VendorRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillListObj.VendorRefFullName = VendorRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                // The account reference follows the same pattern: its FullName
                                // text alone is kept.
                                foreach (XmlNode APAccountRefNode in BillRetChildNode.ChildNodes)
                                {
                                    if (APAccountRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillListObj.APAccountRefFullName = APAccountRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If
                                    // parsing throws, the catch keeps the raw text instead of
                                    // failing the whole bill.
                                    DateTime ret = Convert.ToDateTime(BillRetChildNode.InnerText);
                                    // The parsed date is written back as text, month-first for the
                                    // United States region and day-first for every other region.
                                    // For example, 2024-03-07 becomes "03/07/2024" or
                                    // "07/03/2024".
                                    if (regionDisplay == "United States")
                                    {
                                        // In a custom format string the slash stands for the
                                        // current culture's date separator. This gives 03/07/2024
                                        // where the separator is a slash, and 03.07.2024 on a
                                        // culture whose separator is a dot.
                                        QBBillListObj.TxnDate = ret.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The same separator rule applies here: 07/03/2024, or
                                        // 07.03.2024 when the culture uses a dot.
                                        QBBillListObj.TxnDate = ret.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // The catch has no type filter, so any exception from parsing
                                    // or formatting leaves the unchanged InnerText. An empty
                                    // TxnDate element therefore gives an empty string.
                                    QBBillListObj.TxnDate = BillRetChildNode.InnerText;
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    // DueDate is handled the same way as TxnDate: region-dependent
                                    // output order, with the raw text kept when parsing fails.
                                    DateTime ret = Convert.ToDateTime(BillRetChildNode.InnerText);
                                    if (regionDisplay == "United States")
                                    {
                                        QBBillListObj.DueDate = ret.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBBillListObj.DueDate = ret.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // As with TxnDate, a DueDate that cannot be parsed reaches
                                    // BillList in the response's own layout, so this field can
                                    // hold dates in two different formats.
                                    QBBillListObj.DueDate = BillRetChildNode.InnerText;
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Amounts go through Convert.ToDecimal with the invariant culture.
                                // Unlike the dates, a value that cannot be parsed throws out of
                                // this method.
                                QBBillListObj.AmountDue = Convert.ToDecimal(BillRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Only the name of the currency is kept. ExchangeRate and
                            // AmountDueInHomeCurrency below are read from their own elements and
                            // are not worked out from it.
                            if (BillRetChildNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in BillRetChildNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillListObj.CurrencyRefFullName = CurrencyRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate is parsed the same way and throws on text that
                                // cannot be parsed.
                                QBBillListObj.ExchangeRate = Convert.ToDecimal(BillRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // Invariant parsing fixes '.' as the decimal mark, so "1250.75"
                                // reads as 1250.75 on any machine. A culture-aware parse on a
                                // culture that uses ',' as the decimal mark could take the '.' as
                                // a group separator and read 125075.
                                QBBillListObj.AmountDueInHomecurrency = Convert.ToDecimal(BillRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is copied as text with no length cut, unlike the
                                // 36-character rule used for line IDs.
                                QBBillListObj.RefNumber = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                // Only the FullName child of the terms reference is copied into
                                // TermsRefFullName.
                                foreach (XmlNode RefNumberNode in BillRetChildNode.ChildNodes)
                                {
                                    if (RefNumberNode.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        QBBillListObj.TermsRefFullName = RefNumberNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                // This is the bill's own memo. An expense line's Memo sits one
                                // level deeper, so it reaches ExpMemo through the expense branch
                                // and never this test.
                                QBBillListObj.Memo = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                // IsTaxIncluded, and IsPaid below, stay as the response text and
                                // are not converted to bool, so callers compare strings.
                                QBBillListObj.IsTaxIncluded = BillRetChildNode.InnerText;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxCodeRefNode in BillRetChildNode.ChildNodes)
                                {
                                    if (SalesTaxCodeRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        // This is the bill-level tax code. Expense and item lines
                                        // carry their own SalesTaxCodeRef, which is read into the
                                        // per-line arrays.
                                        QBBillListObj.SalesTaxCodeRefFullName = SalesTaxCodeRefNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                QBBillListObj.IsPaid = BillRetChildNode.InnerText;
                            }
                            // Each LinkedTxn child overwrites LinkedTxnID, so only the last linked
                            // transaction's TxnID is kept.
                            if (BillRetChildNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnNode in BillRetChildNode.ChildNodes)
                                {
                                    // The TxnID inside LinkedTxn is matched by the same enum name
                                    // as the bill's TxnID. Because it is a grandchild of BillRet,
                                    // it goes to LinkedTxnID and does not overwrite TxnID.
                                    if (LinkedTxnNode.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        QBBillListObj.LinkedTxnID = LinkedTxnNode.InnerText;
                                    }
                                }
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                // OpenAmount uses the same invariant parse. An empty OpenAmount
                                // element makes Convert.ToDecimal throw a FormatException, which
                                // ends the call without adding this bill.
                                QBBillListObj.OpenAmount = Convert.ToDecimal(BillRetChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }

                            //Platform requirement and recommendations:
                            //specify Tag name as enumeration member item
                            if (BillRetChildNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Fields inside an expense line may come in any order. Each is
                                // placed at ExpIndex and not by its position within the line, and
                                // ExpIndex is raised only after the whole line is read.
                                foreach (XmlNode ExpenseLineRetnode in BillRetChildNode.ChildNodes)
                                {
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed. For example, a 40-character ID
                                        // keeps characters 0..35, and trailing spaces in those are
                                        // removed. Shorter IDs are kept as they are, untrimmed.
                                        if (ExpenseLineRetnode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters, the same as Substring(0, 36). Trim then
                                            // strips leading whitespace as well as trailing.
                                            QBBillListObj.TxnLineID[ExpIndex] = (ExpenseLineRetnode.InnerText.Remove(36, ExpenseLineRetnode.InnerText.Length - 36)).Trim();
                                        }
                                        else {
                                            // An ID of exactly 36 characters takes this branch and
                                            // keeps any surrounding whitespace.
                                            QBBillListObj.TxnLineID[ExpIndex] = ExpenseLineRetnode.InnerText;
                                        }
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode AccountRefnode in ExpenseLineRetnode.ChildNodes)
                                        {
                                            if (AccountRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The account name shares ExpIndex with the other
                                                // expense fields, so the second expense line's
                                                // account lands in slot 1, next to ExpAmount[1].
                                                QBBillListObj.AccountRefFullName[ExpIndex] = AccountRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // A missing Amount leaves ExpAmount at this slot null,
                                        // which is why the array holds decimal? and not decimal.
                                        QBBillListObj.ExpAmount[ExpIndex] = Convert.ToDecimal(ExpenseLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        // The line memo goes to ExpMemo and is kept apart from the
                                        // bill-level Memo field.
                                        QBBillListObj.ExpMemo[ExpIndex] =
                                        ExpenseLineRetnode.InnerText;
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefnode in ExpenseLineRetnode.ChildNodes)
                                        {
                                            if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // If an expense line has no CustomerRef,
                                                // ExpCustomerRefFullName stays null at this slot.
                                                QBBillListObj.ExpCustomerRefFullName[ExpIndex] = CustomerRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefnode in ExpenseLineRetnode.ChildNodes)
                                        {
                                            if (ClassRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The class name is read the same way as the
                                                // customer name: only FullName, at the current
                                                // expense slot.
                                                QBBillListObj.ExpclassRefFullName[ExpIndex] = ClassRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefnode in ExpenseLineRetnode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The tax code of each expense line is kept per
                                                // slot, separate from the bill-level
                                                // SalesTaxCodeRefFullName.
                                                QBBillListObj.ExpSalesTaxFullName[ExpIndex] = SalesTaxCodeRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetnode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        // BillableStatus is stored as raw text, with no check
                                        // against a list of allowed values.
                                        QBBillListObj.ExpBillableStatus[ExpIndex] = ExpenseLineRetnode.InnerText;
                                    }

                                }
                                // ExpIndex goes up once per ExpenseLineRet, so slot i of each Exp*
                                // array belongs to the i-th expense line. A field missing from
                                // that line leaves its slot null.
                                ExpIndex++;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemLineRetnode in BillRetChildNode.ChildNodes)
                                {
                                    // Top-level item lines get the same field-by-field tests as
                                    // expense lines, but write to the Item arrays and to Desc,
                                    // Cost and Quantity at ItemIndex.
                                    if (ItemLineRetnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // This uses the same 36-character cut as expense line IDs.
                                        if (ItemLineRetnode.InnerText.Length > 36)
                                        {
                                            QBBillListObj.ItemTxnLineID[ItemIndex] = (ItemLineRetnode.InnerText.Remove(36, ItemLineRetnode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            QBBillListObj.ItemTxnLineID[ItemIndex] = ItemLineRetnode.InnerText;
                                        }
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefnode in ItemLineRetnode.ChildNodes)
                                        {
                                            if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // ItemRefFullName holds the item name of a top-level
                                                // line only. Item names inside groups go to
                                                // GroupLineItemRefFullName instead.
                                                QBBillListObj.ItemRefFullName[ItemIndex] = ItemRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        // The description is copied unchanged, with no length cut.
                                        QBBillListObj.Desc[ItemIndex] = ItemLineRetnode.InnerText;
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are parsed independently, so
                                        // one of them can be present while another stays null in
                                        // the same slot.
                                        QBBillListObj.Quantity[ItemIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        QBBillListObj.UOM[ItemIndex] = ItemLineRetnode.InnerText;
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        // Cost uses the same invariant decimal parse, so a
                                        // non-numeric Cost throws and the call stops without
                                        // adding this bill.
                                        QBBillListObj.Cost[ItemIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // The line amount goes to ItemAmount, kept apart from
                                        // ExpAmount even though both come from an element named
                                        // Amount.
                                        QBBillListObj.ItemAmount[ItemIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode CustomerRefnode in ItemLineRetnode.ChildNodes)
                                        {
                                            if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The customer, class and tax code names of a
                                                // top-level item line are all stored at ItemIndex,
                                                // next to the item's own fields.
                                                QBBillListObj.ItemCustomerRefFullName[ItemIndex] = CustomerRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefnode in ItemLineRetnode.ChildNodes)
                                        {
                                            if (ClassRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillListObj.ItemClassRefFullName[ItemIndex] = ClassRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefnode in ItemLineRetnode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillListObj.ItemSalesTaxFullName[ItemIndex] = SalesTaxCodeRefnode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetnode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        // Item-line billable status is kept as text in
                                        // ItemBillableStatus, apart from the expense-line status.
                                        QBBillListObj.ItemBillableStatus[ItemIndex] = ItemLineRetnode.InnerText;
                                    }

                                }
                                // The same holds for item lines: slot i of each Item* array, and
                                // of Desc, Cost and Quantity, belongs to the i-th top-level
                                // ItemLineRet.
                                ItemIndex++;
                            }
                            if (BillRetChildNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // GroupLineIndex continues from the previous ItemGroupLineRet.
                                // GroupLine* slots are therefore numbered across the whole bill,
                                // not by position inside the current group.
                                foreach (XmlNode ItemGroupLineRetnode in BillRetChildNode.ChildNodes)
                                {
                                    // Direct children of the group are tested here. The group's
                                    // own TxnLineID and ItemGroupRef go to slots at GroupIndex,
                                    // while its nested ItemLineRet children go to GroupLine slots.
                                    if (ItemGroupLineRetnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // This uses the same 36-character cut for the group's own
                                        // line ID.
                                        if (ItemGroupLineRetnode.InnerText.Length > 36)
                                        {
                                            QBBillListObj.GroupTxnLineID[GroupIndex] = (ItemGroupLineRetnode.InnerText.Remove(36, ItemGroupLineRetnode.InnerText.Length - 36)).Trim();
                                        }
                                        else {
                                            QBBillListObj.GroupTxnLineID[GroupIndex] = ItemGroupLineRetnode.InnerText;
                                        }
                                    }
                                    if (ItemGroupLineRetnode.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefnode in ItemGroupLineRetnode.ChildNodes)
                                        {
                                            if (ItemGroupRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The group's item name is stored at GroupIndex,
                                                // next to GroupTxnLineID for the same group.
                                                QBBillListObj.ItemGroupRefFullName[GroupIndex] = ItemGroupRefnode.InnerText;
                                            }
                                        }
                                    }
                                    // Nested item lines use the same ItemLineRet name as top-level
                                    // lines. They sit under the group rather than under the bill,
                                    // so the top-level ItemLineRet branch never sees them and
                                    // ItemIndex does not move for them.
                                    if (ItemGroupLineRetnode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode ItemLineRetnode in ItemGroupLineRetnode.ChildNodes)
                                        {
                                            if (ItemLineRetnode.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                // This uses the same 36-character cut for item lines
                                                // nested inside a group.
                                                if (ItemLineRetnode.InnerText.Length > 36)
                                                {
                                                    QBBillListObj.GroupLineTxnLineID[GroupLineIndex] = (ItemLineRetnode.InnerText.Remove(36, ItemLineRetnode.InnerText.Length - 36)).Trim();
                                                }
                                                else {
                                                    QBBillListObj.GroupLineTxnLineID[GroupLineIndex] = ItemLineRetnode.InnerText;
                                                }
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefnode in ItemLineRetnode.ChildNodes)
                                                {
                                                    if (ItemRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        // The nested line's item name is stored at
                                                        // GroupLineIndex, so it matches GroupLineTxnLineID
                                                        // and the other GroupLine fields at the same slot.
                                                        QBBillListObj.GroupLineItemRefFullName[GroupLineIndex] = ItemRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                QBBillListObj.GroupLineDesc[GroupLineIndex] = ItemLineRetnode.InnerText;
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                // Quantity, Cost and Amount of a nested line are
                                                // parsed with the invariant culture, so bad text
                                                // throws here just as it does for top-level lines.
                                                QBBillListObj.GroupLineQuantity[GroupLineIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                // The unit of measure of a nested line is kept as
                                                // text in GroupLineUOM.
                                                QBBillListObj.GroupLineUOM[GroupLineIndex] = ItemLineRetnode.InnerText;
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                QBBillListObj.GroupLineCost[GroupLineIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                QBBillListObj.GroupLineAmount[GroupLineIndex] = Convert.ToDecimal(ItemLineRetnode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode CustomerRefnode in ItemLineRetnode.ChildNodes)
                                                {
                                                    if (CustomerRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        // The customer, class and tax code names of nested
                                                        // lines follow the same FullName-only rule as
                                                        // top-level item lines.
                                                        QBBillListObj.GroupLineCustomerRefFullName[GroupLineIndex] = CustomerRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ClassRefnode in ItemLineRetnode.ChildNodes)
                                                {
                                                    if (ClassRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillListObj.GroupLineClassRefFullName[GroupLineIndex] = ClassRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefnode in ItemLineRetnode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefnode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillListObj.GroupLineSalesTaxFullName[GroupLineIndex] = SalesTaxCodeRefnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetnode.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                // The billable status of a nested line stays as raw
                                                // text at its GroupLineIndex slot.
                                                QBBillListObj.GroupLineBillableStatus[GroupLineIndex] = ItemLineRetnode.InnerText;
                                            }

                                        }
                                        // This records which group the nested line belongs to. For
                                        // example, a first group with 2 nested lines and a second
                                        // with 1 gives GroupLineGroupIndex = [0, 0, 1], and each
                                        // value is the index into GroupTxnLineID and
                                        // ItemGroupRefFullName.
                                        QBBillListObj.GroupLineGroupIndex[GroupLineIndex] = GroupIndex;
                                        // This moves to the next slot only after an ItemLineRet
                                        // inside the group. TxnLineID and ItemGroupRef nodes of
                                        // the group do not move it.
                                        GroupLineIndex++;
                                    }
                                }
                                // GroupIndex counts ItemGroupLineRet nodes, so slot i of
                                // GroupTxnLineID and ItemGroupRefFullName belongs to the i-th
                                // group on the bill.
                                GroupIndex++;
                            }
                        }
                        // Each bill is added after all of its children are read, so a cancel never
                        // leaves a half-filled bill in the collection.
                        Add(QBBillListObj);
                    }
                    else {
                        // Returning here skips the RemoveAll call below. The XmlDocument is a
                        // local and nothing reads it after the return.
                        return null;
                    }
                }
                // All nodes are cleared once every bill has been copied into BillList objects.
                // Nothing read later depends on the XML document.
                outputXMLDoc.RemoveAll();
            }
            // This method never clears the collection, so bills from earlier calls on the same
            // instance are returned too.
            return this;
        }
    }
}
