/*
 * Runs a dated credit card charge query against a QuickBooks company file and turns each
 * CreditCardChargeRet element of the XML response into one CreditCardChargeList object, which is
 * appended to this collection. Header values such as the account, payee, date and amounts become
 * single fields on that object. Expense lines, item lines, item group lines and the item lines
 * nested inside groups are stored in parallel arrays, each indexed by a counter kept for that kind
 * of line. The method needs the TransactionImporter form to be open, because that form's
 * background worker is checked between charges so a cancel ends the load early.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Represent QBCreditCardChargeListCollection
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// this function is calling ModifiedGetListFromQuickBook to retrive the list from QuickBooks.
        /// </summary>
        /// <param name="QBFileName">Pass Quickbook File name with path to  
        /// populate the desired CreditCardChargeList</param>
        /// <param name="FromDate">Pass FromDate to get the CreditCardChargeList
        /// from the specified fromDate</param>
        /// <param name="ToDate">Pass ToDate to get the CreditCardChargeList
        /// from the specified ToDate</param>
        /// <returns>Returns CreditCardChargeList from QuickBooks</returns>
        public Collection<CreditCardChargeList> ModifiedPopulateCreditCardChargeList(String QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // The variable starts as string.Empty so that the later test against string.Empty has
            // a defined value to compare. The query result replaces it before that test is
            // reached.
            string resp = string.Empty;
            // The query asks for charges between FromDate and ToDate from the given company file.
            // The result is kept as raw XML text.
            resp = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate);
            // This variable only holds the charge that is being filled at the moment. A new object
            // is assigned to it on each pass of the loop below, and it is handed to Add once its
            // children have been read.
            CreditCardChargeList CreditCardChargeLogListObject;
            // This looks up the open importer form by name to reach its background worker. The
            // form has to be open, because its worker's CancellationPending flag is polled for
            // every charge.
            TransactionImporter.TransactionImporter tiWindow = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is read once, before any parsing starts. The same worker is
            // then used for every cancellation check inside the charge loop.
            BackgroundWorker bgWorker = tiWindow.backgroundWorkerQBItemLoader;
            // The document is created even when the response turns out to be empty. It is only
            // loaded and read inside the non-empty branch.
            XmlDocument outputXMLDoc = new XmlDocument();
            // Starts empty and is overwritten on the next step. It is only compared against
            // "United States" when a TxnDate element is formatted.
            string region = string.Empty;
            // This is the English name of the current region. It is used below only to choose the
            // month/day order for transaction dates.
            region = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips parsing entirely. LoadXml would throw on an empty string.
            if (resp != string.Empty)
            {
                // LoadXml parses the whole response in one step. Malformed XML raises an
                // XmlException that nothing here catches. In that case XmlFileData has not been
                // set yet and no charge has been added, because both of those steps come after
                // this call.
                outputXMLDoc.LoadXml(resp);
                // The raw response text is kept in the field.
                XmlFileData = resp;
                // Every CreditCardChargeRet element anywhere in the response is treated as one
                // charge, in document order.
                XmlNodeList CreditCardChargeListNodeList = outputXMLDoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                // Each pass either builds and adds exactly one charge object, or sees a pending
                // cancellation and leaves the method at once. In the second case the remaining
                // nodes in the list are never visited.
                foreach (XmlNode CreditCardChargenodes in CreditCardChargeListNodeList)
                {
                    // Cancellation is checked only between charges. A charge that is already being
                    // read is finished before the next check.
                    if (!bgWorker.CancellationPending)
                    {
                        // These counters give the array slot for the next expense, item and group
                        // line. They restart at zero for every charge, so slot 0 always holds the
                        // first line of that kind within this charge.
                        int countExp = 0, countItemLine = 0, countItemGroupLine = 0, countGroupLineGroupLine = 0;
                        // The XPath is relative to the charge and selects ItemLineRet elements
                        // that sit directly under one of its ItemGroupLineRet children, so it
                        // counts nested lines across all groups together. The GroupLine arrays get
                        // the larger of that count and the direct child count. For example, 6
                        // direct children and two groups holding 4 and 5 nested lines give Max(6,
                        // 9) = 9 slots, which lets countGroupLineGroupLine reach 8.
                        int groupLineSize = Math.Max(CreditCardChargenodes.ChildNodes.Count, CreditCardChargenodes.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        // Creating a fresh object for each charge means that no header value and
                        // no array contents carry over from the previous charge.
                        CreditCardChargeLogListObject = new CreditCardChargeList();
                        #region Initialization of Headers

                        // Each line array is sized to the number of direct children of the charge
                        // element. Every expense, item or group line is itself one of those
                        // children, so a line index can never exceed the array bounds. Unused
                        // slots stay null. The GroupLine arrays get groupLineSize slots, enough
                        // for every item line nested in the charge's groups.
                        CreditCardChargeLogListObject.Cost = new decimal?[CreditCardChargenodes.ChildNodes.Count];
                        // Desc, Quantity, UOM and Cost carry no Item prefix, but they are filled
                        // only by direct item lines at slot countItemLine. Item lines nested in a
                        // group write to the GroupLine counterparts of these arrays instead.
                        CreditCardChargeLogListObject.Desc = new string[CreditCardChargenodes.ChildNodes.Count];
                        // ExpAmount, ExpBillableStatus and ExpMemo are written at countExp, with
                        // one slot for each ExpenseLineRet in this charge.
                        CreditCardChargeLogListObject.ExpAmount = new decimal?[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpBillableStatus = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpMemo = new string[CreditCardChargenodes.ChildNodes.Count];
                        // All of the GroupLine arrays share the index countGroupLineGroupLine.
                        // That counter numbers nested item lines across every group in the charge,
                        // not separately within each group.
                        CreditCardChargeLogListObject.GroupLineAmount = new decimal?[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineBillableStatus = new string[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineCost = new decimal?[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineDesc = new string[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineQuantity = new decimal?[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineTxnLineID = new string[groupLineSize];
                        // For each nested line slot, this array holds the slot of the group that
                        // line belongs to in GroupTxnLineID and ItemGroupFullName. Because it is
                        // nullable, unused slots read as null rather than 0, and 0 would point at
                        // the first group.
                        CreditCardChargeLogListObject.GroupLineGroupIndex = new int?[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID is indexed by the group counter, so it has one slot per
                        // ItemGroupLineRet. It is sized by the plain child count, not by
                        // groupLineSize.
                        CreditCardChargeLogListObject.GroupTxnLineID = new string[CreditCardChargenodes.ChildNodes.Count];
                        // ItemAmount, ItemBillableStatus and ItemTxnLineID share slot
                        // countItemLine with Desc, Quantity, UOM and Cost. Reading the same index
                        // across all of them gives the fields of a single item line.
                        CreditCardChargeLogListObject.ItemAmount = new decimal?[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ItemBillableStatus = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ItemTxnLineID = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.Quantity = new decimal?[CreditCardChargenodes.ChildNodes.Count];

                        // These reference-name arrays line up with ExpAmount and ExpMemo, so index
                        // n in each of them describes the same expense line.
                        CreditCardChargeLogListObject.ExpAccountfullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpClassName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpCustomerFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpSalesTaxCodefullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ExpTxnLineID = new string[CreditCardChargenodes.ChildNodes.Count];

                        // The reference names of nested group lines go here, at the same index as
                        // GroupLineAmount and GroupLineTxnLineID for that line.
                        CreditCardChargeLogListObject.GroupLineClassFullName = new string[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineCustomerFullName = new string[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineItemFullName = new string[groupLineSize];
                        CreditCardChargeLogListObject.GroupLineSalesTaxCodeFullName = new string[groupLineSize];

                        // ItemClassFullName, ItemCustomerFullName, ItemFullName,
                        // ItemSalesTaxCodeFullName and UOM follow countItemLine.
                        CreditCardChargeLogListObject.ItemClassFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ItemCustomerFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ItemFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        // Despite sitting among the item arrays, ItemGroupFullName is written at
                        // countItemGroupLine. It lines up with GroupTxnLineID, not with
                        // ItemFullName.
                        CreditCardChargeLogListObject.ItemGroupFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.ItemSalesTaxCodeFullName = new string[CreditCardChargenodes.ChildNodes.Count];
                        CreditCardChargeLogListObject.UOM = new string[CreditCardChargenodes.ChildNodes.Count];
                        #endregion

                        // The children are matched by element name. Each kind of line is stored at
                        // the current slot for its kind, and header fields overwrite any earlier
                        // value of the same name.
                        foreach (XmlNode CreditCardChargelogparams in CreditCardChargenodes.ChildNodes)
                        {
                            #region Getting Values
                            #region Retreving CC Txn General Detail

                            // Name.Equals is an exact, case-sensitive comparison of the element's
                            // tag with the enum member's name, so a tag spelled with different
                            // casing matches nothing and is silently skipped.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // InnerText joins all the text under the element. A second TxnID
                                // child would replace the first one.
                                CreditCardChargeLogListObject.TxnID = CreditCardChargelogparams.InnerText;
                            }
                            // Only the FullName child of a reference is kept. Other children of
                            // the reference are ignored.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the direct children of the reference are inspected, so a
                                // FullName that sits any deeper is not seen.
                                foreach (XmlNode CreditCardChargelogparam in CreditCardChargelogparams.ChildNodes)
                                {
                                    if (CreditCardChargelogparam.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // If the reference has no FullName child, AccountFullName
                                        // keeps the default value it had when the object was
                                        // created.
                                        CreditCardChargeLogListObject.AccountFullName = CreditCardChargelogparam.InnerText;
                                    }
                                }
                            }
                            // The payee reference is read the same way as the account reference,
                            // with only its FullName kept.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargelogparam in CreditCardChargelogparams.ChildNodes)
                                {
                                    if (CreditCardChargelogparam.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeLogListObject.PayeeEntityFullName = CreditCardChargelogparam.InnerText;
                                    }
                                }
                            }
                            // TxnDate is stored as a string. It holds either the reformatted date
                            // or, when parsing fails, the original text.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                // Only the date conversion is guarded here. The numeric header
                                // fields below have no such fallback.
                                try
                                {
                                    // The date text is parsed with the current culture. If it
                                    // cannot be parsed, the catch stores the raw text instead, so
                                    // a bad date never stops the load.
                                    DateTime TxnDate = Convert.ToDateTime(CreditCardChargelogparams.InnerText);
                                    // "United States" gets month-first output and every other
                                    // region gets day-first. For example, a date of March 4, 2020
                                    // becomes 03/04/2020 in the United States and 04/03/2020
                                    // elsewhere.
                                    if (region == "United States")
                                    {
                                        // In a custom format string, "/" stands for the current
                                        // culture's date separator. On a machine whose separator
                                        // is "." this line therefore yields 03.04.2020 rather than
                                        // 03/04/2020.
                                        CreditCardChargeLogListObject.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The same separator rule applies here, so the day-first
                                        // output also takes its separator from the current
                                        // culture.
                                        CreditCardChargeLogListObject.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }

                                }
                                catch
                                {
                                    // The element text is stored exactly as received. TxnDate may
                                    // then differ in layout from the dates formatted above, and a
                                    // later reader cannot tell the two cases apart.
                                    CreditCardChargeLogListObject.TxnDate = CreditCardChargelogparams.InnerText;
                                }
                            }
                            // This header Amount branch only sees direct children of the charge.
                            // Amount elements inside line elements are handled by the line
                            // branches below.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture and has no catch
                                // here. Text it cannot parse throws out of the whole method.
                                CreditCardChargeLogListObject.Amount = Convert.ToDecimal(CreditCardChargelogparams.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is kept. An empty or missing reference
                            // leaves CurrencyFullName at its default.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargelogparam in CreditCardChargelogparams.ChildNodes)
                                {
                                    if (CreditCardChargelogparam.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeLogListObject.CurrencyFullName = CreditCardChargelogparam.InnerText;
                                    }
                                }
                            }
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // With the invariant culture, "1.25" reads as 1.25 whatever the
                                // machine's culture is. A comma is taken as a group separator, so
                                // "1,25" reads as 125.
                                CreditCardChargeLogListObject.ExchangeRate = Convert.ToDecimal(CreditCardChargelogparams.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // This is parsed the same way as ExchangeRate. The value is read
                                // from the response and is not computed from Amount and
                                // ExchangeRate.
                                CreditCardChargeLogListObject.AmountInHomeCurrency = Convert.ToDecimal(CreditCardChargelogparams.InnerText, CultureInfo.InvariantCulture);
                            }
                            // RefNumber is kept as text, so leading zeros or letters in the
                            // reference survive unchanged.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                CreditCardChargeLogListObject.RefNumber = CreditCardChargelogparams.InnerText;
                            }
                            // Only the header-level Memo lands here. Memo elements inside expense
                            // lines go to ExpMemo.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                CreditCardChargeLogListObject.Memo = CreditCardChargelogparams.InnerText;
                            }
                            // The flag is kept as its raw text, for example "true", and is not
                            // converted to a bool.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                CreditCardChargeLogListObject.IsTaxIncluded = CreditCardChargelogparams.InnerText;
                            }
                            // This is the header-level tax code. Each line kind has its own
                            // SalesTaxCodeFullName array for line-level codes.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CreditCardChargelogparam in CreditCardChargelogparams.ChildNodes)
                                {
                                    if (CreditCardChargelogparam.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        CreditCardChargeLogListObject.SalesTaxCodeFullName = CreditCardChargelogparam.InnerText;
                                    }
                                }
                            }
                            #endregion

                            #region Retreving CC ExpenseLineRet Detail
                            // Each ExpenseLineRet fills slot countExp across all of the Exp
                            // arrays. Any field missing from a line leaves that slot null in the
                            // matching array.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                // Only direct children of the expense line are matched, and the
                                // same tag names as the header are reused here, but they write
                                // into the Exp arrays.
                                foreach (XmlNode CreditCardChargeExpLogParam in CreditCardChargelogparams.ChildNodes)
                                {
                                    // The line ID is checked for length before it is stored, so
                                    // the array never holds more than 36 characters for a long ID.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (CreditCardChargeExpLogParam.InnerText.Length > 36)
                                        {
                                            // A line ID longer than 36 characters keeps only its
                                            // first 36 characters, with trailing spaces trimmed.
                                            // For example, a 40-character ID loses its last 4
                                            // characters. An ID of 36 characters or fewer is
                                            // stored unchanged.
                                            CreditCardChargeLogListObject.ExpTxnLineID[countExp] = CreditCardChargeExpLogParam.InnerText.Remove(36, (CreditCardChargeExpLogParam.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            // An ID of 36 characters or fewer is not trimmed, so
                                            // any surrounding white space is kept as it is.
                                            CreditCardChargeLogListObject.ExpTxnLineID[countExp] = CreditCardChargeExpLogParam.InnerText;
                                        }
                                    }
                                    // An AccountRef inside an expense line only sets
                                    // ExpAccountfullName for that line. The header AccountFullName
                                    // is left untouched.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CreditCardChargeExpLogParam.ChildNodes)
                                        {
                                            // This match uses the FullName name taken from the
                                            // cheque list, not from the credit card charge list.
                                            if (Param.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ExpAccountfullName[countExp] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // Because this Amount is a child of the expense line, it goes
                                    // to ExpAmount and never changes the header Amount.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // An unparsable line amount throws just as a bad header
                                        // amount does, and ends the whole load.
                                        CreditCardChargeLogListObject.ExpAmount[countExp] = Convert.ToDecimal(CreditCardChargeExpLogParam.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        CreditCardChargeLogListObject.ExpMemo[countExp] = CreditCardChargeExpLogParam.InnerText;
                                    }
                                    // The customer and class references on an expense line keep
                                    // only their FullName, stored in the slot for this line.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CreditCardChargeExpLogParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ExpCustomerFullName[countExp] = Param.InnerText;
                                            }
                                        }
                                    }
                                    // The class name is written to ExpClassName. That array has no
                                    // FullName suffix, unlike the other Exp reference arrays.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CreditCardChargeExpLogParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ExpClassName[countExp] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // The line-level tax code is stored per expense line and does
                                    // not touch the header SalesTaxCodeFullName.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CreditCardChargeExpLogParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ExpSalesTaxCodefullName[countExp] = Param.InnerText;
                                            }
                                        }
                                    }
                                    // The billable status is stored as received, with no check on
                                    // its value.
                                    if (CreditCardChargeExpLogParam.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {

                                        CreditCardChargeLogListObject.ExpBillableStatus[countExp] = CreditCardChargeExpLogParam.InnerText;
                                    }
                                }

                                // The counter advances once per expense line, even if none of its
                                // fields matched. This keeps slot n lined up with the (n+1)th
                                // expense line in every Exp array.
                                countExp++;
                            }
                            #endregion

                            #region Retreving CC ItemLine Detail
                            // Only item lines that are direct children of the charge reach this
                            // branch. Item lines inside an ItemGroupLineRet are children of the
                            // group and are handled in the group branch.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode CCParam in CreditCardChargelogparams.ChildNodes)
                                {
                                    // Item line IDs follow the same 36-character rule as expense
                                    // line IDs.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (CCParam.InnerText.Length > 36)
                                        {
                                            // Trim is applied only to the shortened text, so it
                                            // can remove white space at either end of the first 36
                                            // characters.
                                            CreditCardChargeLogListObject.ItemTxnLineID[countItemLine] = CCParam.InnerText.Remove(36, (CCParam.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeLogListObject.ItemTxnLineID[countItemLine] = CCParam.InnerText;
                                        }
                                    }
                                    // Only the item's FullName is kept, and it is stored in
                                    // ItemFullName at this line's slot.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CCParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ItemFullName[countItemLine] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // Desc is shared by name with nothing else, and only direct
                                    // item lines write to it.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        CreditCardChargeLogListObject.Desc[countItemLine] = CCParam.InnerText;
                                    }
                                    // Quantity uses the same invariant-culture parse as the
                                    // amounts, and bad text throws out of the method.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        CreditCardChargeLogListObject.Quantity[countItemLine] = Convert.ToDecimal(CCParam.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The UnitOfMeasure element fills the UOM array.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        CreditCardChargeLogListObject.UOM[countItemLine] = CCParam.InnerText;
                                    }
                                    // Cost is the per-unit cost as given in the response. It is
                                    // not derived from Amount or Quantity.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        CreditCardChargeLogListObject.Cost[countItemLine] = Convert.ToDecimal(CCParam.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // This Amount belongs to the item line and goes to ItemAmount,
                                    // not to the header Amount.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        CreditCardChargeLogListObject.ItemAmount[countItemLine] = Convert.ToDecimal(CCParam.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // The customer reference on an item line is stored at this
                                    // line's slot in ItemCustomerFullName.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CCParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ItemCustomerFullName[countItemLine] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // Only the class's FullName is kept, at the current item slot.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CCParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ItemClassFullName[countItemLine] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // This is the tax code for this item line only.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CCParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ItemSalesTaxCodeFullName[countItemLine] = Param.InnerText;
                                            }
                                        }
                                    }

                                    // The billable status is stored as text, as it is for expense
                                    // lines.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        CreditCardChargeLogListObject.ItemBillableStatus[countItemLine] = CCParam.InnerText;
                                    }
                                }

                                // The counter advances once per item line, so all of the item
                                // arrays stay aligned on the same slot.
                                countItemLine++;
                            }
                            #endregion

                            #region Retreving CC ItemGroupLine Detail
                            // A group line fills two kinds of slot. The group's own ID and name go
                            // to slot countItemGroupLine, and each item line nested inside it
                            // takes the next GroupLine slot.
                            if (CreditCardChargelogparams.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // This counter carries on from the previous item group line. The
                                // lines nested inside a group are written after those of the
                                // earlier groups in the GroupLine arrays.
                                foreach (XmlNode CCParam in CreditCardChargelogparams.ChildNodes)
                                {
                                    // This is the group's own line ID. The IDs of the lines inside
                                    // the group are handled further down, into GroupLineTxnLineID.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (CCParam.InnerText.Length > 36)
                                        {
                                            CreditCardChargeLogListObject.GroupTxnLineID[countItemGroupLine] = CCParam.InnerText.Remove(36, (CCParam.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeLogListObject.GroupTxnLineID[countItemGroupLine] = CCParam.InnerText;
                                        }
                                    }

                                    // The group's FullName is stored at the same slot as its
                                    // GroupTxnLineID, so the two arrays describe the same group at
                                    // the same index.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode Param in CCParam.ChildNodes)
                                        {
                                            if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeLogListObject.ItemGroupFullName[countItemGroupLine] = Param.InnerText;
                                            }
                                        }
                                    }
                                    // These are item lines nested inside the group. They fill the
                                    // GroupLine arrays, not the item arrays.
                                    if (CCParam.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        // The children of a nested item line are matched with the
                                        // same tag names used for direct item lines, but every
                                        // value here goes to a GroupLine array at
                                        // countGroupLineGroupLine.
                                        foreach (XmlNode Params in CCParam.ChildNodes)
                                        {
                                            // Nested line IDs are shortened to 36 characters by
                                            // the same rule as the other line IDs.
                                            if (Params.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (Params.InnerText.Length > 36)
                                                {
                                                    CreditCardChargeLogListObject.GroupLineTxnLineID[countGroupLineGroupLine] = Params.InnerText.Remove(36, (Params.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    CreditCardChargeLogListObject.GroupLineTxnLineID[countGroupLineGroupLine] = Params.InnerText;
                                                }
                                            }
                                            // Only the nested item's FullName is kept, in
                                            // GroupLineItemFullName.
                                            if (Params.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode Param in Params.ChildNodes)
                                                {
                                                    if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeLogListObject.GroupLineItemFullName[countGroupLineGroupLine] = Param.InnerText;
                                                    }
                                                }
                                            }

                                            // The description of a nested line goes to
                                            // GroupLineDesc, not to Desc.
                                            if (Params.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineDesc[countGroupLineGroupLine] = Params.InnerText;
                                            }
                                            // Quantity, Cost and Amount of a nested line are
                                            // parsed with the invariant culture, and any of them
                                            // can throw on bad text.
                                            if (Params.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineQuantity[countGroupLineGroupLine] = Convert.ToDecimal(Params.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested line's unit of measure goes to
                                            // GroupLineUOM.
                                            if (Params.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineUOM[countGroupLineGroupLine] = Params.InnerText;
                                            }
                                            if (Params.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineCost[countGroupLineGroupLine] = Convert.ToDecimal(Params.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // The nested line's Amount is kept per line. No total
                                            // for the group is calculated here.
                                            if (Params.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineAmount[countGroupLineGroupLine] = Convert.ToDecimal(Params.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            // Customer, class and tax code names of nested lines
                                            // are stored at the same slot as that line's other
                                            // GroupLine values.
                                            if (Params.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode Param in Params.ChildNodes)
                                                {
                                                    if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeLogListObject.GroupLineCustomerFullName[countGroupLineGroupLine] = Param.InnerText;
                                                    }
                                                }
                                            }
                                            if (Params.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode Param in Params.ChildNodes)
                                                {
                                                    if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeLogListObject.GroupLineClassFullName[countGroupLineGroupLine] = Param.InnerText;
                                                    }
                                                }
                                            }

                                            if (Params.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode Param in Params.ChildNodes)
                                                {
                                                    if (Param.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        CreditCardChargeLogListObject.GroupLineSalesTaxCodeFullName[countGroupLineGroupLine] = Param.InnerText;
                                                    }
                                                }
                                            }
                                            // The billable status of a nested line is kept as text
                                            // at its slot.
                                            if (Params.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                CreditCardChargeLogListObject.GroupLineBillableStatus[countGroupLineGroupLine] = Params.InnerText;

                                            }
                                        }

                                        // This ties the nested line to its group before the group
                                        // counter moves on. For example, with two groups holding 2
                                        // and 1 nested lines, GroupLineGroupIndex becomes [0, 0,
                                        // 1]. Slots 0 and 1 then refer to GroupTxnLineID[0], and
                                        // slot 2 refers to GroupTxnLineID[1].
                                        CreditCardChargeLogListObject.GroupLineGroupIndex[countGroupLineGroupLine] = countItemGroupLine;
                                        // The counter advances once for each nested item line
                                        // inside the current group.
                                        countGroupLineGroupLine++;
                                    }
                                }

                                // The counter advances once per group, which keeps GroupTxnLineID
                                // and ItemGroupFullName aligned by group.
                                countItemGroupLine++;
                            }
                            #endregion
                            #endregion
                        }
                        // The charge is added only after all of its children have been read.
                        Add(CreditCardChargeLogListObject);
                    }
                    else
                    {
                        // If the user cancels the background load, the method returns null instead
                        // of a partial list. Any charges already added stay in this collection,
                        // but the caller does not get them through the return value.
                        return null;
                    }
                }
                // initilize the all noded of XmlDocument.
                outputXMLDoc.RemoveAll();
            }
            // The method returns this same collection. Charges are appended with Add and are never
            // cleared, so calling the method again on the same instance adds to the earlier
            // results. An empty response leaves the collection unchanged.
            return this;
        }
    }
}
