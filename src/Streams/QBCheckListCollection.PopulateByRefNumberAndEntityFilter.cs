/*
 * Asks QuickBooks for checks by passing the "CheckQueryRq" request, the company file, a ref number
 * range and an entity filter to QBCommonUtilities.GetListFromQuickBook, then turns the XML reply
 * into CheckList objects and adds them to this collection. Each CheckRet element that is processed
 * becomes one CheckList. Header fields are copied as text, as invariant-culture decimals, or as a
 * region-formatted date. Expense, item and item-group lines fill parallel arrays, each indexed by
 * a counter that restarts for every check. Lines nested inside item groups share one running index
 * across all groups of a check, and each records the group it came from. Before each check, the
 * importer form's background worker is polled, and the method returns null once cancellation is
 * pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;

namespace Streams
{
    public partial class QBCheckListCollection : Collection<CheckList>
    {

        /// <summary>
        /// This function Popullates the list of Check available from quickbooks company file.
        /// </summary>
        /// <param name="QBFileName">Quickbooks Company file to import check from.</param>
        /// <param name="FromRefnum">From Ref NUmber</param>
        /// <param name="ToRefnum">To RefNumber</param>
        public Collection<CheckList> PopulateCheckList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            string response = string.Empty;
            // The request name, file name, both ref number bounds and the entity filter are passed
            // through unchanged. The result is the XML reply as a string, and an empty string
            // means nothing below is parsed.
            response = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
            CheckList item;
            // Precondition: a form registered as "TransactionImporter" must be open. If the lookup
            // yields null, the next line throws before any XML is read.
            TransactionImporter.TransactionImporter frmGetList = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is read once, and its CancellationPending flag is polled before each
            // check so a running import can be stopped between checks.
            System.ComponentModel.BackgroundWorker bkgWorker = frmGetList.backgroundWorkerQBItemLoader;
            // One document is built per call. It is emptied again after the last check has been
            // read.
            XmlDocument xmldocCustomer = new XmlDocument();
            string strCountry = string.Empty;
            // The region comes from the system's current region settings and is read once per
            // call, not once per date. Every TxnDate in this reply is formatted by this single
            // value.
            strCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;


            // An empty reply skips all parsing, and the collection is returned unchanged. Nothing
            // clears the collection first, so items added by earlier calls on the same instance
            // stay in it.
            if (response != "")
            {
                // LoadXml throws on malformed XML, and nothing here catches that, so the exception
                // leaves the method before any item is added.
                xmldocCustomer.LoadXml(response);
                // The raw reply is stored before any check is parsed, so it is kept even if
                // parsing later throws or is cancelled.
                this.XmlFileData = response;
                // GetElementsByTagName finds CheckRet elements at any depth, in document order.
                // Checks are therefore added in the order the reply lists them.
                XmlNodeList nodeList = xmldocCustomer.GetElementsByTagName(BriveVel.QBCheckList.CheckRet.ToString());
                foreach (XmlNode node in nodeList)
                {
                    // Cancellation is tested only here, before a check starts. A check already
                    // being read is always finished and added.
                    if (!bkgWorker.CancellationPending)
                    {
                        // All four counters restart at zero for every check, so line arrays never
                        // carry entries over from the previous check.
                        int expCount = 0;
                        int itemCount = 0;
                        int itemGroupCount = 0;
                        int groupLineCount = 0;
                        item = new CheckList();
                        // Worked example: a check with 10 direct children, two of them
                        // ItemGroupLineRet holding 4 and 9 ItemLineRet, gives Max(10, 13) = 13.
                        // The path is relative to this check and counts only ItemLineRet elements
                        // sitting directly under its group lines.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(BriveVel.QBCheckList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBCheckList.ItemLineRet.ToString()).Count);
                        // Every per-line array is sized to the number of direct children of the
                        // check. Each expense, item or group line is itself one of those children,
                        // so those counters cannot exceed this length. Lines nested in groups may
                        // outnumber the children, so the GroupLine arrays are made long enough to
                        // hold all of them. For example, a check with 12
                        // children, 3 of them ExpenseLineRet, gets arrays of length 12, and only
                        // slots 0 to 2 of the expense arrays are filled.
                        item.Cost = new Decimal?[node.ChildNodes.Count];
                        item.Desc = new string[node.ChildNodes.Count];
                        item.ExpAmount = new Decimal?[node.ChildNodes.Count];
                        item.ExpBillableStatus = new string[node.ChildNodes.Count];
                        item.ExpMemo = new string[node.ChildNodes.Count];
                        item.GroupLineAmount = new decimal?[groupLineSize];
                        item.GroupLineBillableStatus = new string[groupLineSize];
                        item.GroupLineCost = new decimal?[groupLineSize];
                        item.GroupLineDesc = new string[groupLineSize];
                        item.GroupLineQuantity = new decimal?[groupLineSize];
                        item.GroupLineTxnLineID = new string[groupLineSize];
                        item.GroupLineGroupIndex = new int?[groupLineSize];
                        item.GroupLineUOM = new string[groupLineSize];
                        // Unlike the GroupLine arrays, this array holds one entry per group rather
                        // than per nested line, and it is indexed by the group counter. The child
                        // count is enough for it.
                        item.GroupTxnLineID = new string[node.ChildNodes.Count];
                        item.ItemAmount = new decimal?[node.ChildNodes.Count];
                        item.ItemBillableStatus = new string[node.ChildNodes.Count];
                        item.ItemTxnLineID = new string[node.ChildNodes.Count];
                        item.Quantity = new decimal?[node.ChildNodes.Count];
                        item.ExpAccountfullName = new string[node.ChildNodes.Count];
                        item.ExpClassName = new string[node.ChildNodes.Count];
                        item.ExpCustomerFullName = new string[node.ChildNodes.Count];
                        item.ExpSalesTaxCodefullName = new string[node.ChildNodes.Count];
                        item.ExpTxnLineID = new string[node.ChildNodes.Count];
                        item.GroupLineClassFullName = new string[groupLineSize];
                        item.GroupLineCustomerFullName = new string[groupLineSize];
                        item.GroupLineItemFullName = new string[groupLineSize];
                        item.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        item.ItemClassFullName = new string[node.ChildNodes.Count];
                        item.ItemCustomerFullName = new string[node.ChildNodes.Count];
                        item.ItemFullName = new string[node.ChildNodes.Count];
                        item.ItemGroupFullName = new string[node.ChildNodes.Count];
                        item.ItemSalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        item.UOM = new string[node.ChildNodes.Count];
                        // Children are read in document order. Each child is compared against
                        // every known name, and only the matching branch runs. Children with any
                        // other name are skipped without error.
                        foreach (XmlNode node1 in node.ChildNodes)
                        {

                            // Single-value header fields are overwritten when an element repeats,
                            // so the last occurrence in the check wins.
                            if (node1.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                            {
                                item.TxnID = node1.InnerText;
                            }
                            // Only the FullName child of the reference is kept, and any other
                            // child of AccountRef is ignored. The same pattern is used for every
                            // Ref element below.
                            if (node1.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        item.AccountFullName = node2.InnerText;
                                    }
                                }
                            }
                            // The payee's FullName is stored as text. The entity filter passed to
                            // the query is not applied again here.
                            if (node1.Name.Equals(BriveVel.QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        item.PayeeEntityFullName = node2.InnerText;
                                    }
                                }
                            }
                            // The ref number is stored exactly as sent, with no trimming or length
                            // limit.
                            if (node1.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                            {
                                item.RefNumber = node1.InnerText;
                            }

                            // Dates are re-formatted for display. A value that cannot be parsed is
                            // kept in its original form instead of stopping the import.
                            if (node1.Name.Equals(BriveVel.QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. For
                                    // example, a reply value of 2021-03-04 becomes "03/04/2021"
                                    // for a United States region and "04/03/2021" for any other
                                    // region.
                                    DateTime dt = Convert.ToDateTime(node1.InnerText);
                                    // Only a region whose English name is exactly "United States"
                                    // gets month-first output. Every other region gets day-first
                                    // output. The check uses the region's English name.
                                    if (strCountry == "United States")
                                    {
                                        item.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        item.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When parsing fails, the raw text is stored unchanged.
                                    // TxnDate can then hold a value in neither of the two formats
                                    // above.
                                    item.TxnDate = node1.InnerText;
                                }
                            }
                            if (node1.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                            {
                                // Decimals are parsed with the invariant culture, so "1234.50"
                                // reads as 1234.50 even on machines that use a comma separator. A
                                // value that cannot be parsed throws out of the method, unlike the
                                // date above.
                                item.Amount = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is kept. The ExchangeRate and
                            // AmountInHomeCurrency that follow are read separately and are not
                            // checked against it.
                            if (node1.Name.Equals(BriveVel.QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        item.CurrencyFullName = node2.InnerText;
                                    }
                                }
                            }
                            if (node1.Name.Equals(BriveVel.QBCheckList.ExchangeRate.ToString()))
                            {
                                // Like Amount, this is parsed with the invariant culture, and a
                                // bad value is not caught.
                                item.ExchangeRate = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node1.Name.Equals(BriveVel.QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                item.AmountInHomeCurrency = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node1.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                            {
                                item.Memo = node1.InnerText;
                            }
                            // Each of the five address lines is set only if its element is
                            // present. Missing lines keep whatever value a new CheckList has by
                            // default.
                            if (node1.Name.Equals(BriveVel.QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Addr1.ToString()))
                                    {
                                        item.Address1 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Addr2.ToString()))
                                    {
                                        item.Address2 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Addr3.ToString()))
                                    {
                                        item.Address3 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Addr4.ToString()))
                                    {
                                        item.Address4 = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Addr5.ToString()))
                                    {
                                        item.Address5 = node2.InnerText;
                                    }

                                }
                            }
                            // Both flags are kept as the raw text of the reply and are not
                            // converted to bool.
                            if (node1.Name.Equals(BriveVel.QBCheckList.IsToBePrinted.ToString()))
                            {
                                item.IsToBePrinted = node1.InnerText;
                            }
                            if (node1.Name.Equals(BriveVel.QBCheckList.IsTaxIncluded.ToString()))
                            {
                                item.IsTaxIncluded = node1.InnerText;
                            }
                            // LinkedTxnID and LinkedRefNumber are single fields. When a check has
                            // several LinkedTxn elements, only the values from the last one
                            // remain.
                            if (node1.Name.Equals(BriveVel.QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                                    {
                                        item.LinkedTxnID = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                                    {
                                        item.LinkedRefNumber = node2.InnerText;
                                    }
                                }
                            }
                            // Each expense line fills slot expCount of every Exp array. Fields
                            // absent from that line leave their slot null.
                            if (node1.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        // TxnLineID values longer than 36 characters keep their
                                        // first 36 characters, which are then trimmed. For
                                        // example, a 40-character id whose 36th character is a
                                        // space ends up 35 characters long. Values of 36
                                        // characters or fewer are stored as they are, without
                                        // trimming.
                                        if (node2.InnerText.Length > 36)
                                        {
                                            item.ExpTxnLineID[expCount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            item.ExpTxnLineID[expCount] = node2.InnerText;
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ExpAccountfullName[expCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        // The line amount goes into the same slot as the line's
                                        // account and memo, keeping the Exp arrays aligned by
                                        // line.
                                        item.ExpAmount[expCount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                                    {
                                        item.ExpMemo[expCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                // This is the expense line's own customer reference
                                                // and is separate from the check's payee read above.
                                                item.ExpCustomerFullName[expCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ExpClassName[expCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ExpSalesTaxCodefullName[expCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        item.ExpBillableStatus[expCount] = node2.InnerText;
                                    }
                                }
                                // The counter advances once per ExpenseLineRet, even if the line
                                // had no recognised children, so slot numbers always match the
                                // order of expense lines.
                                expCount++;
                            }
                            // This branch handles only item lines that are direct children of the
                            // check. Item lines inside a group are read by the group branch below
                            // and never advance itemCount.
                            if (node1.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (node2.InnerText.Length > 36)
                                        {
                                            // Uses the same 36-character cut and trim as the
                                            // expense lines, applied here to item line ids.
                                            item.ItemTxnLineID[itemCount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            item.ItemTxnLineID[itemCount] = node2.InnerText;
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                // The item name goes to the itemCount slot, so
                                                // ItemFullName, Desc, Quantity, Cost and ItemAmount
                                                // stay aligned for each item line.
                                                item.ItemFullName[itemCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                    {
                                        item.Desc[itemCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity and the Cost and Amount below are parsed with
                                        // the invariant culture. A missing element leaves its slot
                                        // null, which differs from zero.
                                        item.Quantity[itemCount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        item.UOM[itemCount] = node2.InnerText;
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                    {
                                        // The item line's Cost is stored separately from its
                                        // Amount, and neither value is derived from the other
                                        // here.
                                        item.Cost[itemCount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        item.ItemAmount[itemCount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ItemCustomerFullName[itemCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ItemClassFullName[itemCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                item.ItemSalesTaxCodeFullName[itemCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    if (node2.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        item.ItemBillableStatus[itemCount] = node2.InnerText;
                                    }
                                }
                                // This advances once per top-level item line, independently of the
                                // expense and group counters.
                                itemCount++;
                            }
                            // Each group line writes its own id and name at slot itemGroupCount.
                            // Its nested item lines go to the GroupLine arrays at the shared
                            // running index.
                            if (node1.Name.Equals(BriveVel.QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // This index counts the ItemLineRet children inside the groups
                                // of this check, and it continues from the previous group.
                                int i = groupLineCount;
                                foreach (XmlNode node2 in node1.ChildNodes)
                                {

                                    // Only the group's own TxnLineID lands here. The TxnLineIDs of
                                    // its nested item lines are handled in the inner branch and
                                    // stored in GroupLineTxnLineID.
                                    if (node2.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (node2.InnerText.Length > 36)
                                        {
                                            item.GroupTxnLineID[itemGroupCount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            item.GroupTxnLineID[itemGroupCount] = node2.InnerText;
                                        }
                                    }
                                    // The group's FullName is stored per group, at the same index
                                    // as GroupTxnLineID.
                                    if (node2.Name.Equals(BriveVel.QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                item.ItemGroupFullName[itemGroupCount] = node3.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested ItemLineRet fills slot i of all the GroupLine
                                    // arrays. The array size set from groupLineSize keeps i in
                                    // range even when nested lines outnumber the check's children.
                                    if (node2.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                            {
                                                if (node3.InnerText.Length > 36)
                                                {
                                                    // Uses the same 36-character cut and trim as the
                                                    // top-level lines, applied here to nested line ids.
                                                    item.GroupLineTxnLineID[i] = node3.InnerText.Remove(36, node3.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    item.GroupLineTxnLineID[i] = node3.InnerText;
                                                }
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        // Field order inside the nested line does not
                                                        // matter, because every field writes to the same
                                                        // slot i until the line ends.
                                                        item.GroupLineItemFullName[i] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                            {
                                                item.GroupLineDesc[i] = node3.InnerText;
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                            {
                                                item.GroupLineQuantity[i] = Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                item.GroupLineUOM[i] = node3.InnerText;
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                            {
                                                item.GroupLineCost[i] = Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                            {
                                                item.GroupLineAmount[i] = Convert.ToDecimal(node3.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        item.GroupLineCustomerFullName[i] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        item.GroupLineClassFullName[i] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node4 in node3.ChildNodes)
                                                {
                                                    if (node4.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        item.GroupLineSalesTaxCodeFullName[i] = node4.InnerText;
                                                    }
                                                }
                                            }
                                            if (node3.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                            {
                                                item.GroupLineBillableStatus[i] = node3.InnerText;
                                            }
                                        }
                                        // This links the nested line back to its group. Worked
                                        // example: a first group with 2 lines fills slots 0 and 1
                                        // with index 0, and a second group with 3 lines fills
                                        // slots 2 to 4 with index 1.
                                        item.GroupLineGroupIndex[i] = itemGroupCount;
                                        i++;
                                    }
                                }
                                // The running index is saved so the next group on this check
                                // continues after the last slot used here instead of overwriting
                                // it.
                                groupLineCount = i;
                                // The group counter advances once per group line, even for a group
                                // with no nested item lines.
                                itemGroupCount++;
                            }
                        }
                        // The item is added even if none of its children matched. In that case its
                        // line arrays hold only null entries.
                        this.Add(item);
                    }
                    else
                    {
                        // On cancellation the method returns null instead of the collection.
                        // Checks added before this point remain in this instance.
                        return null;
                    }
                }
                // RemoveAll empties the document after the last check, because its nodes are not
                // used again once all CheckList objects are built.
                xmldocCustomer.RemoveAll();
            }
            // The method returns this instance itself, so the caller sees the same collection that
            // was filled, along with anything it held before the call.
            return this;
        }

    }
}
