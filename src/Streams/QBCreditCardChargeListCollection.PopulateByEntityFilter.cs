/*
 * Asks QuickBooks for credit card charges that match an entity filter, parses the XML reply, and
 * appends one CreditCardChargeList per CreditCardChargeRet element to this collection. Header
 * fields become single properties. Expense lines, item lines and item-group lines go into parallel
 * arrays, each filled by its own counter that restarts for every charge. Item lines nested inside
 * a group go into separate GroupLine arrays, and GroupLineGroupIndex ties each of them back to its
 * group. Before each charge the loader background worker of the open TransactionImporter form is
 * checked, and a pending cancel makes the method return null while keeping any charges already
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;

namespace Streams
{
    public partial class QBCreditCardChargeListCollection : System.Collections.ObjectModel.Collection<CreditCardChargeList>
    {

        /// <summary>
        /// QBFileName and entityFilter are passed straight to the query helper together with the
        /// request name CreditCardChargeQueryRq. The method returns this collection with the new
        /// charges appended after any items it already held, because nothing here clears it first.
        /// It returns null when the user cancels partway. An empty response string skips all
        /// parsing, and the collection comes back unchanged.
        /// </summary>
        public System.Collections.ObjectModel.Collection<CreditCardChargeList> PopulateCreditCardChargeListEntityFilter
            (string QBFileName, string entityFilter)
        {
            //Initialize the local variables
            string StringOfCreditCardList = string.Empty;

            //Getting the CreditCard List in the given QuickBooks company file
            StringOfCreditCardList = QBCommonUtilities.GetListFromQuickBookEntityFilter("CreditCardChargeQueryRq", QBFileName, entityFilter);

            // Declared once outside the loop, but it gets a new instance for every charge, so no
            // array or field carries over from one charge to the next.
            CreditCardChargeList CreditCardChargeListObj;
            // Application.OpenForms looks the form up by name and returns null when no open form
            // has that name, so the member access on the next line would throw. A
            // TransactionImporter form must therefore be open before this runs. A form of another
            // type under that name makes the cast throw InvalidCastException.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // This worker is only polled through CancellationPending. The method neither reports
            // progress through it nor starts it.
            BackgroundWorker bgWorker = TransactionImporterObj.backgroundWorkerQBItemLoader;

            //If proper response comes from QuickBooks
            if (StringOfCreditCardList != string.Empty)
            {

                // The document is only built when the response text is non-empty. If LoadXml
                // rejects the text, the exception escapes this method and XmlFileData is left
                // unassigned.
                XmlDocument CreditCardXmldoc = new XmlDocument();

                //Loads the QB Credit Card Charge data to XML document
                CreditCardXmldoc.LoadXml(StringOfCreditCardList);

                //To Store the QB Credit Card Charge XML
                XmlFileData = StringOfCreditCardList;

                string RegionalSetting = string.Empty;
                // The region is read once per call, from the current user's Windows region
                // setting, and then reused for every TxnDate in the response. Changing the region
                // in the middle of a load has no effect until the next call.
                RegionalSetting = RegionInfo.CurrentRegion.EnglishName;
                //Parsing the XML document
                XmlNodeList CreditCardXmlList = CreditCardXmldoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());

                // GetElementsByTagName returns matching elements at any depth, in document order.
                // The charges are therefore added in the order QuickBooks listed them.
                foreach (XmlNode CreditCardNodes in CreditCardXmlList)
                {
                    // Cancellation is checked once per charge, before its parsing starts. A charge
                    // that is already being parsed is always finished and added before the next
                    // check.
                    if (!bgWorker.CancellationPending)
                    {
                        // Index of the next free slot in the expense-line arrays. The first
                        // ExpenseLineRet goes to slot 0, the second to slot 1, and so on, counting
                        // only expense lines.
                        int ExpTxnLineId = 0;
                        // Index of the next free slot in the item-line arrays (Desc, Quantity,
                        // UOM, Cost, ItemAmount and the Item* arrays). It counts only top-level
                        // ItemLineRet elements, not items nested in groups.
                        int ItemTxnLineId = 0;
                        // Index of the current group. It fills GroupTxnLineID and
                        // ItemGroupFullName, and it is the value written to GroupLineGroupIndex
                        // for every nested item of that group.
                        int GroupTxnLineId = 0;
                        // Running count of items nested in groups across the whole charge. It is
                        // the index into all the GroupLine arrays.
                        int grpItemCnt = 0;
                        // Nested group items are grandchildren of the charge, not children, so
                        // their count can be larger than the child count. The XPath is relative to
                        // the charge node and counts only ItemLineRet elements directly under an
                        // ItemGroupLineRet. For example, 3 header fields plus one group holding 5
                        // items gives 4 children and 5 nested items, so the size is 5.
                        int groupLineSize = Math.Max(CreditCardNodes.ChildNodes.Count, CreditCardNodes.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);

                        // A charge with none of a given element keeps that property at its
                        // default, for example a null Memo or TxnID. Each array starts with every
                        // slot null.
                        CreditCardChargeListObj = new CreditCardChargeList();

                        // Each line array is sized by the charge's total child count. Every
                        // expense, item or group line is itself one child, so no line index can
                        // pass the array length, for example 3 header fields plus 4 lines gives
                        // length 7. Slots past the last line read stay null. The GroupLine arrays
                        // get groupLineSize slots, enough for every item line nested in the
                        // charge's groups.
                        CreditCardChargeListObj.Cost = new decimal?[CreditCardNodes.ChildNodes.Count];
                        // The expense, item and group arrays are indexed by different counters.
                        // Slot 0 of Desc is the first item line, while slot 0 of ExpMemo is the
                        // first expense line, even when the expense line appears first in the XML.
                        CreditCardChargeListObj.Desc = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpAmount = new decimal?[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpBillableStatus = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpMemo = new string[CreditCardNodes.ChildNodes.Count];
                        // This array and the other GroupLine arrays sized by groupLineSize are
                        // filled only through the nested-item counter. Slots past the last nested
                        // item stay null.
                        CreditCardChargeListObj.GroupLineAmount = new decimal?[groupLineSize];
                        CreditCardChargeListObj.GroupLineBillableStatus = new string[groupLineSize];
                        CreditCardChargeListObj.GroupLineCost = new decimal?[groupLineSize];
                        CreditCardChargeListObj.GroupLineDesc = new string[groupLineSize];
                        CreditCardChargeListObj.GroupLineQuantity = new decimal?[groupLineSize];
                        CreditCardChargeListObj.GroupLineTxnLineID = new string[groupLineSize];
                        // For each nested item, this holds the zero-based index of its group
                        // within the charge. That index points into GroupTxnLineID and
                        // ItemGroupFullName.
                        CreditCardChargeListObj.GroupLineGroupIndex = new int?[groupLineSize];
                        CreditCardChargeListObj.GroupLineUOM = new string[groupLineSize];
                        // This array is indexed by the group counter, so it holds one entry per
                        // ItemGroupLineRet. Sizing it by child count is enough because each group
                        // is itself one child.
                        CreditCardChargeListObj.GroupTxnLineID = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemAmount = new decimal?[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemBillableStatus = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemTxnLineID = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.Quantity = new decimal?[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpAccountfullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpClassName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpCustomerFullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ExpSalesTaxCodefullName = new string[CreditCardNodes.ChildNodes.Count];
                        // Each expense array slot lines up with the ExpTxnLineID slot of the same
                        // index. An expense line without an account, customer or class leaves the
                        // matching slot null rather than moving later values up.
                        CreditCardChargeListObj.ExpTxnLineID = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.GroupLineClassFullName = new string[groupLineSize];
                        CreditCardChargeListObj.GroupLineCustomerFullName = new string[groupLineSize];
                        CreditCardChargeListObj.GroupLineItemFullName = new string[groupLineSize];
                        CreditCardChargeListObj.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        CreditCardChargeListObj.ItemClassFullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemCustomerFullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemFullName = new string[CreditCardNodes.ChildNodes.Count];
                        // Although it is named like the item arrays, ItemGroupFullName is written
                        // with the group counter, so its slot k belongs to group k, not to item
                        // line k.
                        CreditCardChargeListObj.ItemGroupFullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.ItemSalesTaxCodeFullName = new string[CreditCardNodes.ChildNodes.Count];
                        CreditCardChargeListObj.UOM = new string[CreditCardNodes.ChildNodes.Count];

                        // Each child is tested against every element name in a chain of separate
                        // if statements, and a name that matches none of them is skipped. Element
                        // order does not matter. When a single-value element repeats, the last one
                        // read wins.
                        foreach (XmlNode childNodes in CreditCardNodes.ChildNodes)
                        {

                            //To get TxnId
                            if (childNodes.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants. For a plain text
                                // element like this one, that is just its value.
                                CreditCardChargeListObj.TxnID = childNodes.InnerText;
                            }
                            //To get AccountFullName
                            if (childNodes.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                // Only the FullName child of the reference is read, and any other
                                // child is ignored. If FullName is absent, AccountFullName keeps
                                // its previous value, which is null on a new charge.
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    if (node.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // If the reference held more than one FullName, the last
                                        // one would overwrite the earlier ones. The same holds for
                                        // the other reference lookups below.
                                        CreditCardChargeListObj.AccountFullName = node.InnerText;
                                    }
                                }
                            }

                            //To get PayeeEntityFullName
                            if (childNodes.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    if (node.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // The payee name is stored as plain text, with no lookup
                                        // against any list.
                                        CreditCardChargeListObj.PayeeEntityFullName = node.InnerText;
                                    }
                                }
                            }

                            //To get Transaction Date
                            if (childNodes.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                // The try covers both the parse and the formatting. Any exception
                                // from either one falls back to the raw text.
                                try
                                {
                                    // Convert.ToDateTime parses the text with the current culture.
                                    // Text the current culture cannot read as a date sends control
                                    // to the catch below.
                                    DateTime ddate = Convert.ToDateTime(childNodes.InnerText);
                                    // The date is compared against the English name of the current
                                    // Windows region, not a culture code, so only an exact "United
                                    // States" match gets month-first output; every other region
                                    // gets day-first.
                                    if (RegionalSetting == "United States")
                                    {
                                        // In a custom format string, "/" is replaced by the
                                        // current culture's date separator. A culture using dots
                                        // or dashes therefore gets those characters here instead
                                        // of slashes.
                                        CreditCardChargeListObj.TxnDate = ddate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The same separator rule applies, so only the order of
                                        // day and month is fixed by this branch.
                                        CreditCardChargeListObj.TxnDate = ddate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The catch takes any exception, so an unreadable date is kept
                                    // as the exact text QuickBooks sent. TxnDate can therefore
                                    // hold either a reformatted date or the raw text.
                                    CreditCardChargeListObj.TxnDate = childNodes.InnerText;
                                }
                            }

                            //To get Amount
                            if (childNodes.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and throws on
                                // text it cannot read; unlike the date, there is no fallback, so
                                // one bad amount stops the whole load.
                                CreditCardChargeListObj.Amount = Convert.ToDecimal(childNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            //To get CurrencyFullName
                            if (childNodes.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    if (node.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // The currency name is kept as text. ExchangeRate and
                                        // AmountInHomeCurrency below are parsed separately and are
                                        // not checked against it.
                                        CreditCardChargeListObj.CurrencyFullName = node.InnerText;
                                    }
                                }
                            }

                            //To get ExchangeRate
                            if (childNodes.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // This uses the same invariant-culture parse as Amount. Malformed
                                // text throws, and the rest of the response is not loaded.
                                CreditCardChargeListObj.ExchangeRate = Convert.ToDecimal(childNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            //To get AmountInHomeCurrency
                            if (childNodes.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // This parse also throws on bad text. An absent element leaves
                                // AmountInHomeCurrency at its default.
                                CreditCardChargeListObj.AmountInHomeCurrency = Convert.ToDecimal(childNodes.InnerText, CultureInfo.InvariantCulture);
                            }

                            //To get RefNumber
                            if (childNodes.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                // RefNumber stays text, so leading zeros and letters are kept
                                // exactly as received.
                                CreditCardChargeListObj.RefNumber = childNodes.InnerText;
                            }

                            //To get Memo
                            if (childNodes.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                // This only matches the charge-level Memo, because expense-line
                                // memos are nested one level deeper and are read in the
                                // expense-line branch.
                                CreditCardChargeListObj.Memo = childNodes.InnerText;
                            }
                            //To get IsTaxIncluded
                            if (childNodes.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // The flag is stored as the raw element text, not converted to a
                                // boolean.
                                CreditCardChargeListObj.IsTaxIncluded = childNodes.InnerText;
                            }
                            //To get SalesTaxCodefullName
                            if (childNodes.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    if (node.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // This is the charge-level tax code. Each line's own tax
                                        // code goes to the matching per-line array.
                                        CreditCardChargeListObj.SalesTaxCodeFullName = node.InnerText;
                                    }
                                }
                            }

                            //Get Expense List Report
                            if (childNodes.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                // Every field of this expense line is written at the same
                                // ExpTxnLineId slot. The slot only moves on after all the children
                                // of the line have been read.
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    //To get Exp.Line TxnLineID
                                    if (node.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed. For example, a 40-character ID
                                        // keeps characters 0 to 35. IDs of 36 characters or fewer
                                        // are stored exactly, without trimming.
                                        if (node.InnerText.Length > 36)
                                        {
                                            CreditCardChargeListObj.ExpTxnLineID[ExpTxnLineId] = node.InnerText.Remove(36, (node.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeListObj.ExpTxnLineID[ExpTxnLineId] = node.InnerText;
                                        }
                                    }
                                    //To get Exp.Line AccountFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                // The account name of an expense line is taken from
                                                // the FullName child of its AccountRef.
                                                CreditCardChargeListObj.ExpAccountfullName[ExpTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Exp.Line Amount
                                    if (node.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // The same invariant-culture parse is used, with no
                                        // fallback. A bad expense amount throws out of the whole
                                        // method.
                                        CreditCardChargeListObj.ExpAmount[ExpTxnLineId] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //To get Exp.Line Memo
                                    if (node.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        // This is the expense line's own memo, separate from the
                                        // charge-level Memo.
                                        CreditCardChargeListObj.ExpMemo[ExpTxnLineId] = node.InnerText;
                                    }
                                    //To get Exp.Line CustomerFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the customer name for the expense line,
                                                // stored at the slot of the current expense line.
                                                CreditCardChargeListObj.ExpCustomerFullName[ExpTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Exp.Line ClassName
                                    if (node.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the class name for the expense line,
                                                // stored at the same slot.
                                                CreditCardChargeListObj.ExpClassName[ExpTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Exp.Line SalesTaxCodeFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the expense line's tax code name, separate
                                                // from the charge-level SalesTaxCodeFullName.
                                                CreditCardChargeListObj.ExpSalesTaxCodefullName[ExpTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Exp.Line Billable Status
                                    if (node.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        // The billable status is stored as raw text.
                                        CreditCardChargeListObj.ExpBillableStatus[ExpTxnLineId] = node.InnerText;
                                    }
                                }
                                // The counter advances once per ExpenseLineRet, even when that
                                // line had no recognized child elements. This keeps slot k tied to
                                // the k-th expense line.
                                ExpTxnLineId++;
                            }

                            //Get Item List Report
                            if (childNodes.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                // Only top-level item lines reach this branch. Items inside a
                                // group are handled in the group branch below and never use
                                // ItemTxnLineId.
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    //To get Item TxnLineID
                                    if (node.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // This uses the same 36-character cut as expense lines.
                                        // For example, a 50-character ID keeps its first 36
                                        // characters, then trimmed.
                                        if (node.InnerText.Length > 36)
                                        {
                                            CreditCardChargeListObj.ItemTxnLineID[ItemTxnLineId] = node.InnerText.Remove(36, (node.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeListObj.ItemTxnLineID[ItemTxnLineId] = node.InnerText;
                                        }
                                    }
                                    //To get Item  ItemFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // The item name for this item line, from the
                                                // FullName inside ItemRef.
                                                CreditCardChargeListObj.ItemFullName[ItemTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }

                                    //To get Item Description
                                    if (node.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        // Desc is written only for top-level item lines.
                                        // Descriptions of items in groups go to GroupLineDesc.
                                        CreditCardChargeListObj.Desc[ItemTxnLineId] = node.InnerText;
                                    }
                                    //To get Item Quantity
                                    if (node.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount on an item line all use the
                                        // same invariant-culture decimal parse and throw on bad text.
                                        CreditCardChargeListObj.Quantity[ItemTxnLineId] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //To get UnitOfMeasure
                                    if (node.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is kept as text at the item-line
                                        // slot.
                                        CreditCardChargeListObj.UOM[ItemTxnLineId] = node.InnerText;
                                    }
                                    //To get Item Cost
                                    if (node.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        // The unit cost is parsed like Quantity and throws on bad
                                        // text.
                                        CreditCardChargeListObj.Cost[ItemTxnLineId] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    //To get Item Amount
                                    if (node.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // The line amount goes to ItemAmount, which is separate
                                        // from the charge-level Amount and from ExpAmount.
                                        CreditCardChargeListObj.ItemAmount[ItemTxnLineId] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }


                                    //To get Item CustomerFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the customer name for the item line,
                                                // stored at the slot of the current item line.
                                                CreditCardChargeListObj.ItemCustomerFullName[ItemTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Item ClassFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the class name for the item line, stored
                                                // at the same slot.
                                                CreditCardChargeListObj.ItemClassFullName[ItemTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //To get Item SalesTaxCodeFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // This is the tax code name for the item line.
                                                CreditCardChargeListObj.ItemSalesTaxCodeFullName[ItemTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }

                                    //To get Item Billable Status
                                    if (node.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        // The billable status for the item line is stored as raw
                                        // text.
                                        CreditCardChargeListObj.ItemBillableStatus[ItemTxnLineId] = node.InnerText;
                                    }
                                }
                                // This counter also advances once per ItemLineRet, whether or not
                                // any field matched, so item slots stay in XML order.
                                ItemTxnLineId++;
                            }
                            //Get ItemGroup List Report
                            if (childNodes.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // This index counts the item lines inside the groups and carries
                                // on from the previous group element, so the group-line arrays are
                                // positioned across the whole charge rather than within the group.
                                foreach (XmlNode node in childNodes.ChildNodes)
                                {
                                    //To get ItemGroup TxnLineID
                                    if (node.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // The group's own line ID is cut at 36 characters by the
                                        // same rule and stored at the group slot.
                                        if (node.InnerText.Length > 36)
                                        {
                                            CreditCardChargeListObj.GroupTxnLineID[GroupTxnLineId] = node.InnerText.Remove(36, (node.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            CreditCardChargeListObj.GroupTxnLineID[GroupTxnLineId] = node.InnerText;
                                        }
                                    }
                                    //To get ItemGroup ItemGroupFullName
                                    if (node.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        // Only the FullName of the group reference is read. It is
                                        // stored in ItemGroupFullName at the group index.
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            if (node1.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                CreditCardChargeListObj.ItemGroupFullName[GroupTxnLineId] = node1.InnerText;
                                            }
                                        }
                                    }
                                    //Get ItemGroupLine List Report
                                    if (node.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        // Each nested item line fills one slot of the GroupLine
                                        // arrays. The group's own fields, read above, stay in the
                                        // group-indexed arrays.
                                        foreach (XmlNode node1 in node.ChildNodes)
                                        {
                                            //To get ItemGroupLine TxnLineID
                                            if (node1.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs longer than 36 characters are
                                                // shortened the same way as top-level ones.
                                                if (node1.InnerText.Length > 36)
                                                {
                                                    CreditCardChargeListObj.GroupLineTxnLineID[grpItemCnt] = node1.InnerText.Remove(36, (node1.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    CreditCardChargeListObj.GroupLineTxnLineID[grpItemCnt] = node1.InnerText;
                                                }
                                            }
                                            //To get ItemGroupLine ItemFullName
                                            if (node1.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        // This is the item name of the nested line, stored
                                                        // at the running nested index.
                                                        CreditCardChargeListObj.GroupLineItemFullName[grpItemCnt] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            //To get ItemGroupLine Description
                                            if (node1.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                // This is the description of the nested line.
                                                // Top-level Desc is not touched here.
                                                CreditCardChargeListObj.GroupLineDesc[grpItemCnt] = node1.InnerText;
                                            }
                                            //To get ItemGroupLine Quantity
                                            if (node1.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // Nested quantity, cost and amount use the same
                                                // invariant-culture parse and throw on bad text.
                                                CreditCardChargeListObj.GroupLineQuantity[grpItemCnt] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            //To get ItemGroupLine UnitOfMeasure
                                            if (node1.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                // This is the unit of measure of the nested line.
                                                CreditCardChargeListObj.GroupLineUOM[grpItemCnt] = node1.InnerText;
                                            }

                                            //To get ItemGroupLine Cost
                                            if (node1.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                // The nested cost uses the same parse, with no
                                                // fallback.
                                                CreditCardChargeListObj.GroupLineCost[grpItemCnt] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            //To get ItemGroupLine Amount
                                            if (node1.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                // The nested amount is stored in GroupLineAmount. It
                                                // does not add to ItemAmount.
                                                CreditCardChargeListObj.GroupLineAmount[grpItemCnt] = Convert.ToDecimal(node1.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            //To get ItemGroup CustomerFullName
                                            if (node1.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        // This is the customer of the nested line, not of
                                                        // the group itself.
                                                        CreditCardChargeListObj.GroupLineCustomerFullName[grpItemCnt] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            //To get ItemGroup ClassFullName
                                            if (node1.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        // This is the class of the nested line.
                                                        CreditCardChargeListObj.GroupLineClassFullName[grpItemCnt] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            //To get ItemGroup SalesTaxCodeFullName
                                            if (node1.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node2 in node1.ChildNodes)
                                                {
                                                    if (node2.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        // This is the tax code of the nested line.
                                                        CreditCardChargeListObj.GroupLineSalesTaxCodeFullName[grpItemCnt] = node2.InnerText;
                                                    }
                                                }
                                            }
                                            //To get ItemGroup Billable Status
                                            if (node1.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                // The billable status of the nested line is stored
                                                // as raw text.
                                                CreditCardChargeListObj.GroupLineBillableStatus[grpItemCnt] = node1.InnerText;
                                            }

                                        }
                                        // This records which group the nested item came from. For
                                        // example, a first group with 2 items and a second group
                                        // with 1 item fill slots 0, 1 and 2 with group indexes 0,
                                        // 0 and 1.
                                        CreditCardChargeListObj.GroupLineGroupIndex[grpItemCnt] = GroupTxnLineId;
                                        // The counter is not reset when the next group starts, so
                                        // the second group's items continue after the first
                                        // group's.
                                        grpItemCnt++;
                                    }
                                }
                                // This advances once per ItemGroupLineRet, after all its nested
                                // items have been recorded with the current value.
                                GroupTxnLineId++;
                            }
                        }

                        // Collection.Add appends the charge to this collection even if some fields
                        // or lines were never filled.
                        Add(CreditCardChargeListObj);
                    }
                    else
                    {
                        // The method returns immediately. Charges added before the cancel stay in
                        // the collection, and the XML document is not cleared on this path.
                        return null;
                    }
                }

                // This clears the parsed document's child nodes and attributes after every charge
                // has been read. It runs only when the loop finished without a cancel.
                CreditCardXmldoc.RemoveAll();

            }
            // Returning this lets callers use the filled collection directly. It is the same
            // instance that holds any earlier items.
            return this;
        }

    }
}
