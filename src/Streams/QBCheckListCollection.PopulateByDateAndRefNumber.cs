/*
 * Queries QuickBooks for cheques within a date range and a reference-number range, then turns the
 * XML reply into one CheckList per cheque appended to this collection. PopulateCheckList fetches
 * the reply text through QBCommonUtilities, keeps a copy in XmlFileData, and walks every CheckRet
 * element. Header fields are copied into scalar properties, and expense, item and group lines are
 * copied into parallel arrays whose slots come from per-kind counters. The walk is tied to the
 * background worker of the open TransactionImporter form: a pending cancellation stops it and
 * makes the method return null, while a finished walk returns the collection itself. Dates are
 * reformatted by the current region, and numbers are parsed with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using EDI.Constant;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    public partial class QBCheckListCollection : Collection<CheckList>
    {

        /// <summary>
        /// This function will retrieve Checks from Quickbooks
        /// </summary>
        public Collection<CheckList> PopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string outAfterParse = string.Empty;
            // The query is sent as a CheckQueryRq with the file name and all four range values,
            // and the whole reply comes back as one string. If that string is empty, nothing is
            // loaded or parsed and the method returns this collection with nothing added by this
            // call.
            outAfterParse = QBCommonUtilities.GetListFromQuickBook(QBXMLMsgsRqType.CheckQueryRq.ToString(), QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // Declared once outside the loop and replaced by a fresh instance at the start of each
            // cheque, so no values carry over from one cheque to the next.
            CheckList newCheckList = null;


            //First check for the active open form and retrieve its backgroundworker

            TransactionImporter.TransactionImporter transactionImporterInstance = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is reached through the open TransactionImporter form, so that form must
            // be in OpenForms when this runs. The OpenForms lookup gives null for a form that is
            // not open, and reading the worker field would then throw. The worker is only read
            // here for its CancellationPending flag.
            BackgroundWorker backgroundWorkerQBCheckLoader = transactionImporterInstance.backgroundWorkerQBItemLoader;
            // One document serves the whole reply: it is loaded once and cleared only after the
            // last cheque has been handled.
            XmlDocument myXmlDocument = new XmlDocument();
            string regionName = string.Empty;
            // The region is read once, before any cheque, and the same value decides the date
            // format for every TxnDate handled in this call.
            regionName = RegionInfo.CurrentRegion.EnglishName; //Get the English name of the current region.
            if (outAfterParse != string.Empty)
            {
                // LoadXml throws an XmlException when the reply is not well-formed XML. That
                // exception leaves the method before any cheque is added.
                myXmlDocument.LoadXml(outAfterParse);
                // The raw reply is stored on the collection before parsing starts, so XmlFileData
                // holds it even if a later step throws or the load is cancelled.
                XmlFileData = outAfterParse;
                // GetElementsByTagName matches CheckRet elements at any depth, in document order,
                // so cheques are added in the order the reply lists them.
                XmlNodeList CheckXmlList = myXmlDocument.GetElementsByTagName(QBCheckList.CheckRet.ToString());

                foreach (XmlNode CheckNdXml in CheckXmlList)
                {
                    // Cancellation is tested once per cheque, before any of its fields are read. A
                    // cheque that has started parsing always finishes, and the flag is only seen
                    // at the start of the next one.
                    if (backgroundWorkerQBCheckLoader.CancellationPending == false)
                    {
                        // The four counters are reset for each cheque. Expense, item, group and
                        // nested group lines each fill their own arrays from index 0 in document
                        // order, so index n in ExpAmount, ExpMemo and the other Exp arrays all
                        // describe the same nth expense line.
                        int itemLineCounter = 0;
                        int expLineCounter = 0;
                        // itemGroupLineCounter indexes whole group lines in GroupTxnLineID and
                        // ItemGroupFullName. itemGroupLine indexes the item lines nested inside
                        // those groups in the GroupLine arrays.
                        int itemGroupLineCounter = 0;
                        int itemGroupLine = 0;

                        // Scalar header properties that have no matching element in the reply keep
                        // whatever value a new CheckList starts with.
                        newCheckList = new CheckList();
                        // Every per-line array is sized by the number of direct child elements of
                        // the cheque, not by the number of lines. Each expense, item or group line
                        // is itself one child, so no line counter can pass this bound. The
                        // GroupLine arrays grow to hold all nested group item lines when those
                        // outnumber the children. For
                        // example, a cheque with 9 header elements, 2 expense lines and 3 item
                        // lines gets arrays of length 14. Indexes 0-1 of the expense arrays and
                        // 0-2 of the item arrays are filled, and the remaining slots stay null.
                        int groupLineSize = Math.Max(CheckNdXml.ChildNodes.Count, CheckNdXml.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                        // Cost, Desc, Quantity and UOM hold item-line data. They are filled at
                        // itemLineCounter, the same slot as the Item arrays, so index n across all
                        // of them describes the nth item line.
                        newCheckList.Cost = new decimal?[CheckNdXml.ChildNodes.Count];
                        newCheckList.Desc = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpAmount = new decimal?[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpBillableStatus = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpMemo = new string[CheckNdXml.ChildNodes.Count];
                        // A worked case of the growth rule: a cheque with 10 children, one of them
                        // a group line holding 13 nested item lines, gives Max(10, 13) = 13. The
                        // GroupLine arrays get length 13, while every other array stays at 10.
                        newCheckList.GroupLineAmount = new decimal?[groupLineSize];
                        newCheckList.GroupLineBillableStatus = new string[groupLineSize];
                        newCheckList.GroupLineCost = new decimal?[groupLineSize];
                        newCheckList.GroupLineDesc = new string[groupLineSize];
                        newCheckList.GroupLineQuantity = new decimal?[groupLineSize];
                        newCheckList.GroupLineTxnLineID = new string[groupLineSize];
                        // For each nested line, GroupLineGroupIndex holds the slot of its parent
                        // group in GroupTxnLineID and ItemGroupFullName. The value is written when
                        // that nested line has been fully read.
                        newCheckList.GroupLineGroupIndex = new int?[groupLineSize];
                        newCheckList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed per group line, not per
                        // nested line. They are sized by child count because each group line is
                        // one child of the cheque.
                        newCheckList.GroupTxnLineID = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemAmount = new decimal?[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemBillableStatus = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemTxnLineID = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.Quantity = new decimal?[CheckNdXml.ChildNodes.Count];
                        // The Exp arrays, together with ExpAmount, ExpMemo and ExpBillableStatus,
                        // are indexed by expLineCounter.
                        newCheckList.ExpAccountfullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpClassName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpCustomerFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpSalesTaxCodefullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ExpTxnLineID = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.GroupLineClassFullName = new string[groupLineSize];
                        newCheckList.GroupLineCustomerFullName = new string[groupLineSize];
                        newCheckList.GroupLineItemFullName = new string[groupLineSize];
                        newCheckList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        newCheckList.ItemClassFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemCustomerFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemGroupFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.ItemSalesTaxCodeFullName = new string[CheckNdXml.ChildNodes.Count];
                        newCheckList.UOM = new string[CheckNdXml.ChildNodes.Count];

                        // Each direct child of the cheque is checked against every known name in
                        // turn, using separate if statements. A child matches at most one of them,
                        // and children with any other name are skipped without effect.
                        foreach (XmlNode childCheckNode in CheckNdXml.ChildNodes)
                        {
                            if (childCheckNode.Name.Equals(QBCheckList.TxnID.ToString()))
                            {
                                newCheckList.TxnID = childCheckNode.InnerText;
                            }

                            if (childCheckNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                // For reference elements only the FullName child is read. If a
                                // reference held several FullName children, each would overwrite
                                // the last and the final one would remain.
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        newCheckList.AccountFullName = childchildnode.InnerText;
                                    }
                                }
                            }
                            // The payee reference follows the same pattern as AccountRef: only its
                            // FullName is kept.
                            if (childCheckNode.Name.Equals(QBCheckList.PayeeEntityRef .ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        newCheckList.PayeeEntityFullName = childchildnode.InnerText;
                                    }
                                }
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                            {
                                newCheckList.RefNumber = childCheckNode.InnerText;
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If it
                                    // fails, the catch stores the raw text, so TxnDate can hold
                                    // either a reformatted date or the text exactly as received.
                                    DateTime txnDate = Convert.ToDateTime(childCheckNode.InnerText);
                                    // The output format depends only on the region's English name.
                                    // Only the exact string "United States" gives month-first, for
                                    // example 03/07/2024. Any other region gives day-first,
                                    // 07/03/2024.
                                    if (regionName == "United States")
                                    {
                                        newCheckList.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        newCheckList.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    newCheckList.TxnDate = childCheckNode.InnerText;
                                }
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.Amount.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture. Text it
                                // cannot read raises an exception, which ends the whole load,
                                // because only the date parse is guarded.
                                newCheckList.Amount = Convert.ToDecimal(childCheckNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // When the reply has no currency, exchange-rate or home-currency
                            // element, the matching property is left as the new CheckList sets it.
                            if (childCheckNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        newCheckList.CurrencyFullName = childchildnode.InnerText;
                                    }
                                }
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate and AmountInHomeCurrency are parsed the same
                                // unguarded way as Amount. Text that cannot be read ends the whole
                                // load here too.
                                newCheckList.ExchangeRate = Convert.ToDecimal(childCheckNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                newCheckList.AmountInHomeCurrency = Convert.ToDecimal(childCheckNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.Memo.ToString()))
                            {
                                newCheckList.Memo = childCheckNode.InnerText;
                            }
                            // Addr1 to Addr5 map one to one onto Address1 to Address5. Any address
                            // line the reply leaves out stays unset, and other children of Address
                            // are ignored.
                            if (childCheckNode.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.Addr1.ToString()))
                                    {
                                        newCheckList.Address1 = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Addr2.ToString()))
                                    {
                                        newCheckList.Address2 = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Addr3.ToString()))
                                    {
                                        newCheckList.Address3 = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Addr4.ToString()))
                                    {
                                        newCheckList.Address4 = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Addr5.ToString()))
                                    {
                                        newCheckList.Address5 = childchildnode.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted and IsTaxIncluded are stored as the raw text of the
                            // element, not converted to bool.
                            if (childCheckNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                            {
                                newCheckList.IsToBePrinted = childCheckNode.InnerText;
                            }
                            if (childCheckNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                            {
                                newCheckList.IsTaxIncluded = childCheckNode.InnerText;
                            }
                            // Only one linked transaction is held. If a cheque has several
                            // LinkedTxn elements, each overwrites LinkedTxnID and LinkedRefNumber,
                            // so the last one in the reply is what remains.
                            if (childCheckNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.TxnID.ToString()))
                                    {
                                        newCheckList.LinkedTxnID = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                    {
                                        newCheckList.LinkedRefNumber = childchildnode.InnerText;
                                    }
                                }
                            }
                            // Each expense line writes only to slot expLineCounter of the arrays
                            // it has data for. A field absent from the line leaves that slot null,
                            // which keeps the Exp arrays aligned by line.
                            if (childCheckNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters is cut to its first
                                        // 36 characters and then trimmed of surrounding white
                                        // space. For example, a 40-character ID keeps characters 0
                                        // to 35. An ID of 36 characters or fewer is stored as
                                        // received, without trimming.
                                        if (childchildnode.InnerText.Length > 36)
                                        {
                                            newCheckList.ExpTxnLineID[expLineCounter] = childchildnode.InnerText.Remove(36, childchildnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            newCheckList.ExpTxnLineID[expLineCounter] = childchildnode.InnerText;
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        // Account, customer, class and sales-tax references on an
                                        // expense line are each reduced to their FullName text,
                                        // stored at the line's slot.
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ExpAccountfullName[expLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // An expense amount that cannot be parsed throws here. The
                                        // current cheque is then never added, although cheques
                                        // added earlier stay in the collection.
                                        newCheckList.ExpAmount[expLineCounter] = Convert.ToDecimal(childchildnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        newCheckList.ExpMemo[expLineCounter] = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ExpCustomerFullName[expLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ExpClassName[expLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ExpSalesTaxCodefullName[expLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        newCheckList.ExpBillableStatus[expLineCounter] = childchildnode.InnerText;
                                    }
                                }
                                // The counter moves on once per expense line, after all its
                                // children, even if none of them matched. The next expense line
                                // therefore never reuses a slot.
                                expLineCounter++;
                            }

                            // Item lines follow the same slot pattern as expense lines, using
                            // itemLineCounter. Each present field goes to index itemLineCounter,
                            // and absent fields stay null.
                            if (childCheckNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {
                                    if (childchildnode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // The same 36-character cut and trim as for expense line
                                        // IDs.
                                        if (childchildnode.InnerText.Length > 36)
                                        {
                                            newCheckList.ItemTxnLineID[itemLineCounter] = childchildnode.InnerText.Remove(36, childchildnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            newCheckList.ItemTxnLineID[itemLineCounter] = childchildnode.InnerText;
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                newCheckList.ItemFullName[itemLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        newCheckList.Desc[itemLineCounter] = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity and Cost are nullable: a line without them
                                        // leaves null in its slot, while a line with unreadable
                                        // text throws and ends the load.
                                        newCheckList.Quantity[itemLineCounter] = Convert.ToDecimal(childchildnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        newCheckList.UOM[itemLineCounter] = childchildnode.InnerText;
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        newCheckList.Cost[itemLineCounter] = Convert.ToDecimal(childchildnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        newCheckList.ItemAmount[itemLineCounter] = Convert.ToDecimal(childchildnode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ItemCustomerFullName[itemLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                 newCheckList.ItemClassFullName[itemLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ItemSalesTaxCodeFullName[itemLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        newCheckList.ItemBillableStatus[itemLineCounter] = childchildnode.InnerText;
                                    }
                                }
                                // Advancing once per item line, whatever it contained, keeps index
                                // n in every item array tied to the nth item line.
                                itemLineCounter++;
                            }

                            if (childCheckNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // The index for lines nested inside a group carries on across all
                                // group lines on the cheque, so each group's nested lines follow
                                // those of the previous group in the GroupLine arrays.
                                foreach (XmlNode childchildnode in childCheckNode.ChildNodes)
                                {

                                    // The group line's own ID and group name are stored at slot
                                    // itemGroupLineCounter, separate from the slots of its nested
                                    // lines.
                                    if (childchildnode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (childchildnode.InnerText.Length > 36)
                                        {
                                            newCheckList.GroupTxnLineID[itemGroupLineCounter] = childchildnode.InnerText.Remove(36, childchildnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            newCheckList.GroupTxnLineID[itemGroupLineCounter] = childchildnode.InnerText;
                                        }
                                    }
                                    if (childchildnode.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                newCheckList.ItemGroupFullName[itemGroupLineCounter] = childchildnode1.InnerText;
                                            }
                                        }
                                    }
                                    // Only ItemLineRet children of a group are treated as nested
                                    // lines. Each one fills slot itemGroupLine across the
                                    // GroupLine arrays.
                                    if (childchildnode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode childchildnode1 in childchildnode.ChildNodes)
                                        {
                                            if (childchildnode1.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                // The same 36-character cut and trim as for the
                                                // other line IDs.
                                                if (childchildnode1.InnerText.Length > 36)
                                                {
                                                    newCheckList.GroupLineTxnLineID[itemGroupLine] = childchildnode1.InnerText.Remove(36, childchildnode1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    newCheckList.GroupLineTxnLineID[itemGroupLine] = childchildnode1.InnerText;
                                                }
                                            }
                                            // Nested lines carry the same fields as plain item
                                            // lines, but their values go only into the GroupLine
                                            // arrays, never into the Item arrays.
                                            if (childchildnode1.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childchildnode11 in childchildnode1.ChildNodes)
                                                {
                                                    if (childchildnode11.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        newCheckList.GroupLineItemFullName[itemGroupLine] = childchildnode11.InnerText;
                                                    }
                                                }
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                newCheckList.GroupLineDesc[itemGroupLine] = childchildnode1.InnerText;
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts are parsed
                                                // unguarded with the invariant culture, like the
                                                // other line numbers.
                                                newCheckList.GroupLineQuantity[itemGroupLine] = Convert.ToDecimal(childchildnode1.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                newCheckList.GroupLineUOM[itemGroupLine] = childchildnode1.InnerText;
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                newCheckList.GroupLineCost[itemGroupLine] = Convert.ToDecimal(childchildnode1.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                newCheckList.GroupLineAmount[itemGroupLine] = Convert.ToDecimal(childchildnode1.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode childchildnode11 in childchildnode1.ChildNodes)
                                                {
                                                    if (childchildnode11.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        newCheckList.GroupLineCustomerFullName[itemGroupLine] = childchildnode11.InnerText;
                                                    }
                                                }
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode childchildnode11 in childchildnode1.ChildNodes)
                                                {
                                                    if (childchildnode11.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        newCheckList.GroupLineClassFullName[itemGroupLine] = childchildnode11.InnerText;
                                                    }
                                                }
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childchildnode11 in childchildnode1.ChildNodes)
                                                {
                                                    if (childchildnode11.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        newCheckList.GroupLineSalesTaxCodeFullName[itemGroupLine] = childchildnode11.InnerText;
                                                    }
                                                }
                                            }
                                            if (childchildnode1.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                newCheckList.GroupLineBillableStatus[itemGroupLine] = childchildnode1.InnerText;
                                            }
                                        }
                                        // Recording the group slot ties each nested line back to
                                        // its group. For example, a first group with two item
                                        // lines and a second with one give GroupLineGroupIndex
                                        // values 0, 0, 1 at slots 0 to 2.
                                        newCheckList.GroupLineGroupIndex[itemGroupLine] = itemGroupLineCounter;
                                        // itemGroupLine is not reset between groups, so it counts
                                        // the nested lines of all earlier groups on the cheque as
                                        // well. groupLineSize was chosen to cover that total.
                                        itemGroupLine++;
                                    }
                                }
                                // The group counter advances only after the whole group, nested
                                // lines included, so every nested line of one group records the
                                // same group slot.
                                itemGroupLineCounter++;
                            }
                        }
                        // A cheque is added only after all its children have been read. An
                        // exception part-way through leaves that cheque out.
                        Add(newCheckList);
                    }
                    else
                    {
                        // On cancellation the method returns null instead of the collection.
                        // Cheques added before the flag was seen remain in this collection, and
                        // the document is not cleared.
                        return null;
                    }
                }
                // Clearing the document drops the parsed nodes before returning. This is reached
                // only when every cheque was handled without cancellation.
                myXmlDocument.RemoveAll();
            }
            // The result is this same collection instance, holding any items it had before plus
            // the cheques added by this call.
            return this;
        }
    }
}
