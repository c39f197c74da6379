/*
 * Reads an XML check-query response and turns each check in it into a CheckList entry in this
 * collection. PopulateCheckListEntityFilter gets the response text from QBCommonUtilities for a
 * CheckQueryRq built from the given file name and entity filter. It loads that text into an
 * XmlDocument and visits every CheckRet element. For each one it fills scalar fields from the
 * check's header elements and parallel arrays from its expense lines, item lines, item groups and
 * the item lines nested inside those groups. Before each check it polls the importer window's
 * background worker, and a pending cancel makes it return null. Otherwise it returns this same
 * collection, which is not cleared first, so entries from earlier calls stay in front of the new
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EDI.Constant;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using TransactionImporter;
using Streams;

namespace Streams
{
    #region COLLECTION CLASS

public partial class QBCheckListCollection : Collection<CheckList>
{
    /// <summary>
    /// The result is either null, when a cancel is seen, or this collection with one CheckList
    /// appended per CheckRet found, in document order. The entity filter is not inspected here; it
    /// is only handed on with the file name to build the request.
    /// </summary>
    public Collection<CheckList> PopulateCheckListEntityFilter(string QBFileName, string entityFilter)
    {
        string requestXML = string.Empty;
        // The response arrives as a single XML string. An empty string means nothing is parsed
        // below, no cancel check is made, and the collection is returned as it was.
        requestXML = QBCommonUtilities.GetListFromQuickBookEntityFilter("CheckQueryRq", QBFileName, entityFilter);
        CheckList CheckEntityInstance;

        // The importer window is found by its form name in the open-forms list and cast to its
        // concrete type. Its background worker is used only to read CancellationPending, so the
        // method needs that form to be open while it runs.
        TransactionImporter.TransactionImporter TransactionImporterCurrentInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
        System.ComponentModel.BackgroundWorker backgroundWorkerBillList = TransactionImporterCurrentInstance.backgroundWorkerQBItemLoader;

        // Pulling country specific date format e.g: Canada format dd/mm/yyyy , USA	format mm/dd/yyyy
        System.Xml.XmlDocument xdoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the response
        // text refers to.
        xdoc.XmlResolver = null;
        string currentCountry = string.Empty;
        // The English name is read once per call, and every check in this response uses it.
        currentCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

        // Only a non-empty response is parsed. For an empty one the method skips straight to
        // returning this collection.
        if (requestXML != string.Empty)
        {
            // LoadXml throws on text that is not well-formed XML, and nothing in this method
            // catches it, so the exception reaches the caller.
            xdoc.LoadXml(requestXML);
            // The raw response text is stored in XmlFileData before any element is read, so it is
            // set even when the response holds no CheckRet at all.
            XmlFileData = requestXML;

            // GetElementsByTagName searches the whole document, not just the root's children, so a
            // CheckRet at any depth is found. The list is in document order, and that order is the
            // order the checks are added.
            XmlNodeList CheckNodeList = xdoc.GetElementsByTagName(QBCheckList.CheckRet.ToString());

            foreach (XmlNode CheckNode in CheckNodeList)
            {
                // The cancel flag is tested once per check, before any of its fields are read. A
                // check whose parsing has started always finishes and is added before the next
                // test.
                if (!backgroundWorkerBillList.CancellationPending)
                {
                    // Separate counters for expense lines (e), item lines (f), item groups (g)
                    // and item lines nested in groups (i) let each kind of line fill its own
                    // arrays from slot zero, whatever order the lines come in within the check.
                    int e = 0; int f = 0; int g = 0; int i = 0;
                    // Example: a check with 9 direct children, two of them groups holding 6 and 7
                    // item lines, gives 13 nested lines from the relative XPath, so the group-line
                    // arrays get 13 slots while the rest get 9. With no groups the XPath finds
                    // nothing and the child count wins.
                    int groupLineSize = Math.Max(CheckNode.ChildNodes.Count, CheckNode.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);

                    // A new CheckList is made for every check, so no array or field is shared
                    // between checks. Header elements that are absent from the XML are simply
                    // never assigned here.
                    CheckEntityInstance = new CheckList();
                    // Every per-line array is sized to the number of direct children of CheckRet.
                    // That count is at least the number of expense, item or group lines, because
                    // each such line is a single direct child, so e, f and g stay within bounds.
                    // The GroupLine arrays also hold every item line nested in the groups, if
                    // those are more. Slots past the last real line stay null.
                    CheckEntityInstance.Cost = new decimal?[CheckNode.ChildNodes.Count];
                    // Desc, Cost, Quantity and UOM carry no Item prefix but belong to item lines
                    // and are indexed by f, the same as ItemAmount and ItemFullName. The Exp
                    // arrays are indexed by e.
                    CheckEntityInstance.Desc = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpAmount = new decimal?[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpBillableStatus = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpMemo = new string[CheckNode.ChildNodes.Count];
                    // The GroupLine arrays use groupLineSize because they are indexed by i, which
                    // counts nested item lines across every group of the check and can exceed the
                    // number of direct children.
                    CheckEntityInstance.GroupLineAmount = new decimal?[groupLineSize];
                    CheckEntityInstance.GroupLineBillableStatus = new string[groupLineSize];
                    CheckEntityInstance.GroupLineCost = new decimal?[groupLineSize];
                    CheckEntityInstance.GroupLineDesc = new string[groupLineSize];
                    CheckEntityInstance.GroupLineQuantity = new decimal?[groupLineSize];
                    CheckEntityInstance.GroupLineTxnLineID = new string[groupLineSize];
                    CheckEntityInstance.GroupLineGroupIndex = new int?[groupLineSize];
                    CheckEntityInstance.GroupLineUOM = new string[groupLineSize];
                    // GroupTxnLineID and ItemGroupFullName hold one slot per group and are indexed
                    // by g. Each group is one direct child, so the child count is enough for them.
                    CheckEntityInstance.GroupTxnLineID = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemAmount = new decimal?[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemBillableStatus = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemTxnLineID = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.Quantity = new decimal?[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpAccountfullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpClassName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpCustomerFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpSalesTaxCodefullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ExpTxnLineID = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.GroupLineClassFullName = new string[groupLineSize];
                    CheckEntityInstance.GroupLineCustomerFullName = new string[groupLineSize];
                    CheckEntityInstance.GroupLineItemFullName = new string[groupLineSize];
                    CheckEntityInstance.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                    CheckEntityInstance.ItemClassFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemCustomerFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemGroupFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.ItemSalesTaxCodeFullName = new string[CheckNode.ChildNodes.Count];
                    CheckEntityInstance.UOM = new string[CheckNode.ChildNodes.Count];

                    // Each direct child is tested against every element name in turn. The names
                    // are distinct, so at most one branch acts on a given node. Children matching
                    // none of them are ignored, but they still count toward the array sizes set
                    // above.
                    foreach (XmlNode childNode in CheckNode.ChildNodes)
                    {
                        // For header elements, a repeated element overwrites the earlier value, so
                        // the last one in the check wins. The same holds for every scalar field
                        // below.
                        if (childNode.Name.Equals(QBCheckList.TxnID.ToString()))
                        {
                            CheckEntityInstance.TxnID = childNode.InnerText;
                        }
                        if (childNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                        {
                            // Of the reference's children only FullName is kept. If it is absent,
                            // AccountFullName stays unassigned for this check.
                            foreach (XmlNode ChildChildNodeI in childNode.ChildNodes)
                            {
                                if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                {
                                    CheckEntityInstance.AccountFullName = ChildChildNodeI.InnerText;
                                }
                            }
                        }

                        if (childNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                        {
                            // The payee name comes from the FullName child of PayeeEntityRef, in
                            // the same way as the account name.
                            foreach (XmlNode ChildChildNodeI in childNode.ChildNodes)
                            {
                                if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                {
                                    CheckEntityInstance.PayeeEntityFullName = ChildChildNodeI.InnerText;
                                }
                            }
                        }

                        if (childNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                        {
                            CheckEntityInstance.RefNumber = childNode.InnerText;
                        }
                        if (childNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                        {
                            try
                            {
                                // Convert.ToDateTime parses with the current thread culture. Text
                                // it cannot read raises an exception, which the catch below
                                // handles.
                                DateTime dateTime = System.Convert.ToDateTime(childNode.InnerText);
                                // The date format is picked by comparing the region's English name
                                // to the exact string "United States". Every other region
                                // gets day-first format. For example,
                                // 2014-03-05 becomes 03/05/2014 in the first case and 05/03/2014
                                // otherwise.
                                if (currentCountry == "United States")
                                {
                                    CheckEntityInstance.TxnDate = dateTime.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    CheckEntityInstance.TxnDate = dateTime.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // A date that cannot be parsed keeps its raw element text, so
                                // TxnDate can hold either formatted pattern or the original
                                // string. A bad date therefore never stops the load.
                                CheckEntityInstance.TxnDate = childNode.InnerText;
                            }
                        }

                        if (childNode.Name.Equals(QBCheckList.Amount.ToString()))
                        {
                            // Convert.ToDecimal uses the invariant culture and throws on malformed
                            // text. Nothing here catches that, so one bad amount aborts the whole
                            // load.
                            CheckEntityInstance.Amount = System.Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (childNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                            {
                                if (ChildChildNode.Name.Equals(QBCheckList.FullName.ToString()))
                                {
                                    // Only the currency's full name is kept. Any other child of
                                    // CurrencyRef is skipped.
                                    CheckEntityInstance.CurrencyFullName = ChildChildNode.InnerText;
                                }
                            }
                        }
                        if (childNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                        {
                            // ExchangeRate is parsed with the invariant culture, the same as
                            // Amount, so a period is the decimal separator on any machine. For
                            // example, "1.25" becomes 1.25m.
                            CheckEntityInstance.ExchangeRate = System.Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (childNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                        {
                            // AmountInHomeCurrency uses the same parse, so it can abort the load
                            // in the same way as Amount.
                            CheckEntityInstance.AmountInHomeCurrency = System.Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (childNode.Name.Equals(QBCheckList.Memo.ToString()))
                        {
                            CheckEntityInstance.Memo = childNode.InnerText;
                        }
                        if (childNode.Name.Equals(QBCheckList.Address.ToString()))
                        {
                            // Each of the five address lines is copied only if its element is
                            // present. Missing lines are left unassigned rather than set to empty.
                            foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                            {
                                if (ChildChildNode.Name.Equals(QBCheckList.Addr1.ToString()))
                                {
                                    CheckEntityInstance.Address1 = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Addr2.ToString()))
                                {
                                    CheckEntityInstance.Address2 = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Addr3.ToString()))
                                {
                                    CheckEntityInstance.Address3 = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Addr4.ToString()))
                                {
                                    CheckEntityInstance.Address4 = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Addr5.ToString()))
                                {
                                    CheckEntityInstance.Address5 = ChildChildNode.InnerText;
                                }
                            }
                        }

                        if (childNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                        {
                            // The print flag is stored as the element's text, not converted to a
                            // bool. Callers compare or parse the string themselves.
                            CheckEntityInstance.IsToBePrinted = childNode.InnerText;
                        }
                        if (childNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                        {
                            // IsTaxIncluded is kept as text for the same reason.
                            CheckEntityInstance.IsTaxIncluded = childNode.InnerText;
                        }

                        if (childNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                        {
                            // LinkedTxnID and LinkedRefNumber are single fields. If a check has
                            // several LinkedTxn elements, each one overwrites the previous, and
                            // only the last pair remains.
                            foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                            {
                                if (ChildChildNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                {
                                    CheckEntityInstance.LinkedTxnID = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                {
                                    CheckEntityInstance.LinkedRefNumber = ChildChildNode.InnerText;
                                }
                            }
                        }

                        if (childNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                        {
                            // Every field of one expense line goes into slot e of the Exp arrays,
                            // so reading across the arrays at one index gives one line.
                            foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                            {
                                if (ChildChildNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                {
                                    // An ID longer than 36 characters keeps only its first 36, and
                                    // that result is trimmed. For example, a 40-character value
                                    // loses its last 4 characters. A value of 36 or fewer
                                    // characters is stored unchanged and untrimmed. The item,
                                    // group and nested-line IDs follow the same rule.
                                    if (ChildChildNode.InnerText.Length > 36) {
                                        CheckEntityInstance.ExpTxnLineID[e] = ChildChildNode.InnerText.Remove(36, ChildChildNode.InnerText.Length - 36).Trim();
                                    }
                                    else {
                                        CheckEntityInstance.ExpTxnLineID[e] = ChildChildNode.InnerText;
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            // The account of an expense line is its AccountRef's
                                            // FullName. Lines without one leave a null in this
                                            // slot.
                                            CheckEntityInstance.ExpAccountfullName[e] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Amount.ToString()))
                                {
                                    // A malformed expense amount throws here, as the header amount
                                    // does, and ends the whole load.
                                    CheckEntityInstance.ExpAmount[e] = System.Convert.ToDecimal(ChildChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Memo.ToString()))
                                {
                                    CheckEntityInstance.ExpMemo[e] = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            // Customer, class and sales tax code are each read
                                            // from the FullName child of their reference, one slot
                                            // per expense line.
                                            CheckEntityInstance.ExpCustomerFullName[e] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ExpClassName[e] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ExpSalesTaxCodefullName[e] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                {
                                    CheckEntityInstance.ExpBillableStatus[e] = ChildChildNode.InnerText;
                                }
                            }
                            // e advances once per expense line even when the line has none of the
                            // expected children. Slot numbers therefore match the order of expense
                            // lines within the check.
                            e++;
                        }

                        if (childNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                        {
                            // Item lines fill slot f of every item-line array, independent of how
                            // many expense lines or groups come before them.
                            foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                            {
                                if (ChildChildNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                {
                                    if (ChildChildNode.InnerText.Length > 36) {
                                        CheckEntityInstance.ItemTxnLineID[f] = ChildChildNode.InnerText.Remove(36, ChildChildNode.InnerText.Length - 36).Trim();
                                    }
                                    else {
                                        // IDs of 36 characters or fewer are stored exactly as
                                        // received.
                                        CheckEntityInstance.ItemTxnLineID[f] = ChildChildNode.InnerText;
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBBillList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ItemFullName[f] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Desc.ToString()))
                                {
                                    CheckEntityInstance.Desc[f] = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                {
                                    // Quantity and Cost use the invariant-culture decimal parse,
                                    // so either one can throw on bad text, just as the amounts do.
                                    CheckEntityInstance.Quantity[f] = System.Convert.ToDecimal(ChildChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                {
                                    // UOM takes the text of the UnitOfMeasure element directly.
                                    CheckEntityInstance.UOM[f] = ChildChildNode.InnerText;
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Cost.ToString()))
                                {
                                    CheckEntityInstance.Cost[f] = System.Convert.ToDecimal(ChildChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.Amount.ToString()))
                                {
                                    CheckEntityInstance.ItemAmount[f] = System.Convert.ToDecimal(ChildChildNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ItemCustomerFullName[f] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ItemClassFullName[f] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                    {
                                        if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                        {
                                            CheckEntityInstance.ItemSalesTaxCodeFullName[f] = ChildChildNodeI.InnerText;
                                        }
                                    }
                                }
                                if (ChildChildNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                {
                                    CheckEntityInstance.ItemBillableStatus[f] = ChildChildNode.InnerText;
                                }
                            }
                            // f advances once per item line, so the next item line writes to the
                            // next slot.
                            f++;
                        }
                        {
                            {
                                // A group line writes its own ID and group name to slot g. Each
                                // item line inside the group writes to slot i of the GroupLine
                                // arrays.
                                if (childNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                                {
                                    // The index for lines nested inside a group, like the group
                                    // index g, keeps counting across groups within the same check.
                                    foreach (XmlNode ChildChildNode in childNode.ChildNodes)
                                    {
                                        // This is the group's own TxnLineID, kept apart from the
                                        // IDs of the lines inside it.
                                        if (ChildChildNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                        {
                                            if (ChildChildNode.InnerText.Length > 36) {
                                                CheckEntityInstance.GroupTxnLineID[g] = ChildChildNode.InnerText.Remove(36, ChildChildNode.InnerText.Length - 36).Trim();
                                            }
                                            else {
                                                CheckEntityInstance.GroupTxnLineID[g] = ChildChildNode.InnerText;
                                            }
                                        }
                                        if (ChildChildNode.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                            {
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.FullName.ToString()))
                                                {
                                                    CheckEntityInstance.ItemGroupFullName[g] = ChildChildNodeI.InnerText;
                                                }
                                            }
                                        }
                                        // Only ItemLineRet children of the group are treated as
                                        // nested lines. Other group children apart from TxnLineID
                                        // and ItemGroupRef are skipped.
                                        if (ChildChildNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                        {
                                            foreach (XmlNode ChildChildNodeI in ChildChildNode.ChildNodes)
                                            {
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                                {
                                                    if (ChildChildNodeI.InnerText.Length > 36) {
                                                        // Nested line IDs are cut to 36 characters in the
                                                        // same way as the top-level line IDs.
                                                        CheckEntityInstance.GroupLineTxnLineID[i] = ChildChildNodeI.InnerText.Remove(36, ChildChildNodeI.InnerText.Length - 36).Trim();
                                                    }
                                                    else {
                                                        CheckEntityInstance.GroupLineTxnLineID[i] = ChildChildNodeI.InnerText;
                                                    }
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode ChildChildNodeII in ChildChildNodeI.ChildNodes)
                                                    {
                                                        if (ChildChildNodeII.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            CheckEntityInstance.GroupLineItemFullName[i] = ChildChildNodeII.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.Desc.ToString()))
                                                {
                                                    CheckEntityInstance.GroupLineDesc[i] = ChildChildNodeI.InnerText;
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.Quantity.ToString()))
                                                {
                                                    // Nested quantities, costs and amounts use the same
                                                    // invariant-culture parse and can abort the load in
                                                    // the same way.
                                                    CheckEntityInstance.GroupLineQuantity[i] = System.Convert.ToDecimal(ChildChildNodeI.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                                {
                                                    CheckEntityInstance.GroupLineUOM[i] = ChildChildNodeI.InnerText;
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.Cost.ToString()))
                                                {
                                                    CheckEntityInstance.GroupLineCost[i] = System.Convert.ToDecimal(ChildChildNodeI.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.Amount.ToString()))
                                                {
                                                    CheckEntityInstance.GroupLineAmount[i] = System.Convert.ToDecimal(ChildChildNodeI.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                                {
                                                    foreach (XmlNode ChildChildNodeII in ChildChildNodeI.ChildNodes)
                                                    {
                                                        if (ChildChildNodeII.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            CheckEntityInstance.GroupLineCustomerFullName[i] = ChildChildNodeII.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.ClassRef.ToString()))
                                                {
                                                    foreach (XmlNode ChildChildNodeII in ChildChildNodeI.ChildNodes)
                                                    {
                                                        if (ChildChildNodeII.Name.Equals(QBBillList.FullName.ToString()))
                                                        {
                                                            CheckEntityInstance.GroupLineClassFullName[i] = ChildChildNodeII.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode ChildChildNodeII in ChildChildNodeI.ChildNodes)
                                                    {
                                                        if (ChildChildNodeII.Name.Equals(QBCheckList.FullName.ToString()))
                                                        {
                                                            CheckEntityInstance.GroupLineSalesTaxCodeFullName[i] = ChildChildNodeII.InnerText;
                                                        }
                                                    }
                                                }
                                                if (ChildChildNodeI.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                                {
                                                    CheckEntityInstance.GroupLineBillableStatus[i] = ChildChildNodeI.InnerText;
                                                }
                                            }
                                            // This links each nested line to its group's slot in
                                            // GroupTxnLineID and ItemGroupFullName. For example,
                                            // if the first group holds two lines and the second
                                            // holds one, slots 0 and 1 get group index 0 and slot
                                            // 2 gets 1.
                                            CheckEntityInstance.GroupLineGroupIndex[i] = g;
                                            // i advances after the group index is recorded, so
                                            // index and line stay in the same slot.
                                            i++;
                                        }
                                    }
                                    // g advances only after all of the group's nested lines are
                                    // read, so every line inside the group saw the same g.
                                    g++;
                                }
                            }
                        }
                    }
                    // The check is added even if some header elements were absent, for example
                    // with no TxnID. Its arrays may hold trailing null slots.
                    this.Add(CheckEntityInstance);
                }
                else
                {
                    // On cancel the caller gets null instead of the collection. Checks added
                    // before the cancel stay in this instance, and the document is not cleared.
                    return null;
                }
            }
            // RemoveAll empties the parsed document once all checks have been read. It is skipped
            // when the loop exits early on cancel.
            xdoc.RemoveAll();            
        }
        // The same instance is returned, holding earlier entries plus this call's checks. For an
        // empty response it is returned unchanged.
        return this;
    }
}

#endregion
}
