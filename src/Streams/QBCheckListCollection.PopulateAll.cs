/*
 * Fills the collection with CheckList objects parsed from the XML text that
 * QBCommonUtilities.GetListFromQuickBook returns for a "CheckQueryRq" request. PopulateCheckList
 * loads that text into an XmlDocument and walks every CheckRet element. For each one it copies the
 * header values into scalar fields of a new CheckList. Each expense, item and group line is spread
 * over parallel arrays, indexed by counters that restart for every check. Nested lines inside a
 * group are tied back to their group through GroupLineGroupIndex. Before each check it polls the
 * background worker of the open TransactionImporter form, returns null when cancellation is
 * pending, and otherwise returns the collection itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
namespace Streams
{
    /// <summary>
    /// This class provides a container for storing type CheckList
    /// and collection logic for populating the list.
    /// </summary> 
    public partial class QBCheckListCollection : System.Collections.ObjectModel.Collection<CheckList>
    {
        /// <summary>
        /// Contains XML File Data.
        /// </summary>
      
        /// <summary>
        /// Populates the Qb Data in to class objects
        /// </summary> 
        public Collection<CheckList> PopulateCheckList(string QBFileName)
        {
            // The whole result rests on one request. The file name and the fixed request name
            // "CheckQueryRq" go to GetListFromQuickBook, and only the string it returns is parsed
            // below. An empty string means no parsing at all.
            string OutputXMLBillFile = string.Empty;
            OutputXMLBillFile = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq",QBFileName);
            CheckList CheckItems;
            // The worker is found through the form registered under the name
            // "TransactionImporter". If no open form has that name, the FormCollection indexer
            // yields null and the next line throws. If the form is of another type, the cast
            // throws.
            TransactionImporter.TransactionImporter mdiParent = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used here only to poll CancellationPending between checks. This method
            // reports no progress through it.
            System.ComponentModel.BackgroundWorker BGWorker = mdiParent.backgroundWorkerQBItemLoader;
            // An empty response skips parsing entirely. The method then falls through to return
            // this, unchanged, so the caller gets the collection with nothing added.
            if (OutputXMLBillFile != string.Empty)
            {
                //Create the XmlDocument.
                XmlDocument doccheckData = new XmlDocument();
                // The region is read once per call, not once per check. Every TxnDate in this call
                // is therefore formatted the same way, even if the region setting changes while
                // the loop runs.
                String region = String.Empty;
                region = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
                // LoadXml throws on malformed text, and nothing in this method catches it. A bad
                // response therefore aborts the call before any check is added.
                doccheckData.LoadXml(OutputXMLBillFile);
                // The raw response is stored before any check is parsed. XmlFileData therefore
                // holds the text even when cancellation later makes the method return null.
                XmlFileData = OutputXMLBillFile;
                // GetElementsByTagName matches CheckRet elements at any depth, in document order.
                // The order of the collection follows the order of the response.
                XmlNodeList nodeCheckList = doccheckData.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                foreach (XmlNode nodeCheck in nodeCheckList)
                {
                    // Cancellation is tested once per check, before that check is parsed. A check
                    // is therefore either fully parsed and added or not touched at all. Checks
                    // added before cancellation stay in the collection, even though the caller
                    // receives null.
                    if (BGWorker.CancellationPending == false)
                    {
                        // These are per-check cursors into the line arrays. DrCount is the next
                        // expense slot, CrCount the next item slot, GroupLn the next group
                        // slot and GpCount the next nested group line slot. They start again at
                        // zero for every check, so index 0 is always that check's first line of
                        // each kind.
                        int DrCount = 0;
                        int CrCount = 0;
                        int GroupLn = 0;
                        int GpCount = 0;
                        // A fresh CheckList per check means no line arrays or counters carry over
                        // from the previous check. Header fields whose element is absent are
                        // simply never assigned here.
                        CheckItems = new CheckList();
                        // Every line array is sized to at least the number of child elements of
                        // this check. Each expense, item or group line is one of those children, so
                        // a check can never have more top-level lines than the array has slots. The
                        // GroupLine arrays also hold every nested group line. Unused slots stay null.
                        int groupLineSize = Math.Max(nodeCheck.ChildNodes.Count, nodeCheck.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                        // These arrays are sized by ChildNodes.Count, which counts every child
                        // node of the check and not only line elements. For example, a check with
                        // TxnID, RefNumber, three ExpenseLineRet and two ItemLineRet children gets
                        // at least seven slots per array. Exp arrays fill 0..2, Item arrays fill
                        // 0..1, and the rest stay null.
                        CheckItems.Cost = new decimal?[nodeCheck.ChildNodes.Count];
                        CheckItems.Desc = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpAmount = new decimal?[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpBillableStatus = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpMemo = new string[nodeCheck.ChildNodes.Count];
                        // The group-line arrays use groupLineSize, because nested lines can
                        // outnumber the check's direct children. For example, a check with three
                        // children, one of them a group holding five ItemLineRet lines, gets size
                        // max(3, 5) = 5, so GpCount can reach 4 safely.
                        CheckItems.GroupLineAmount = new decimal?[groupLineSize];
                        CheckItems.GroupLineBillableStatus = new string[groupLineSize];
                        CheckItems.GroupLineCost = new decimal?[groupLineSize];
                        CheckItems.GroupLineDesc = new string[groupLineSize];
                        CheckItems.GroupLineQuantity = new decimal?[groupLineSize];
                        CheckItems.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupLineGroupIndex holds, for each nested line slot, the GroupLn slot
                        // of the group that contains it. This is the only link between the
                        // GroupLine arrays and GroupTxnLineID/ItemGroupFullName.
                        CheckItems.GroupLineGroupIndex = new int?[groupLineSize];
                        CheckItems.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID and ItemGroupFullName are indexed by GroupLn, one slot
                        // per group. Groups are direct children, so the child count is enough.
                        CheckItems.GroupTxnLineID = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemAmount = new decimal?[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemBillableStatus = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemTxnLineID = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.Quantity = new decimal?[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpAccountfullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpClassName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpCustomerFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpSalesTaxCodefullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ExpTxnLineID = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.GroupLineClassFullName = new string[groupLineSize];
                        CheckItems.GroupLineCustomerFullName = new string[groupLineSize];
                        CheckItems.GroupLineItemFullName = new string[groupLineSize];
                        CheckItems.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        CheckItems.ItemClassFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemCustomerFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemGroupFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.ItemSalesTaxCodeFullName = new string[nodeCheck.ChildNodes.Count];
                        CheckItems.UOM = new string[nodeCheck.ChildNodes.Count];
                        // Each child is tested against every element name with independent if
                        // statements rather than else-if. A child whose name matches none of them
                        // is skipped without error.
                        foreach (XmlNode childDrNode in nodeCheck.ChildNodes)
                        {
                            // Header values are plain assignments. If an element appeared more
                            // than once, the last occurrence would be the value kept.
                            if (childDrNode.Name.Equals(QBCheckList.TxnID.ToString()))
                            {
                                CheckItems.TxnID = childDrNode.InnerText;
                            }
                            // Only the FullName child of AccountRef is read. Any other child of
                            // the reference is ignored.
                            if (childDrNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode childNode in childDrNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckItems.AccountFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // As with AccountRef, only FullName is taken from the payee reference.
                            if (childDrNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckItems.PayeeEntityFullName = childName.InnerText;
                                    }
                                }
                            }
                            if (childDrNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                            {
                                CheckItems.RefNumber = childDrNode.InnerText;
                            }
                            // The date branch never fails the check. Any text that cannot be read
                            // as a date is kept as it came in.
                            if (childDrNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime BadDate;
                                    // Convert.ToDateTime reads the text with the current culture,
                                    // so the same string may parse or fail depending on the
                                    // machine's settings.
                                    BadDate = Convert.ToDateTime(childDrNode.InnerText);
                                    // The comparison is exact and uses the current region's
                                    // English name. Month-first order is used only when that name
                                    // is exactly this string, and every other region gets
                                    // day-first. For example, the fifth of March prints as
                                    // 03/05/yyyy in the first case and 05/03/yyyy otherwise.
                                    if (region == "United States")
                                    {
                                        CheckItems.TxnDate = BadDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        CheckItems.TxnDate = BadDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The catch takes any exception from the conversion and stores
                                    // the source text unchanged. TxnDate can therefore hold either
                                    // a reformatted date or the original string.
                                    CheckItems.TxnDate = childDrNode.InnerText;
                                }
                            }
                            if (childDrNode.Name.Equals(QBCheckList.Amount.ToString()))
                            {
                                // The invariant culture makes "1234.50" parse as 1234.50 in every
                                // region, including regions with a comma decimal separator. Text
                                // that is not a number throws. That exception is not caught here,
                                // so the whole call stops, and checks added earlier stay in the
                                // collection.
                                CheckItems.Amount = Convert.ToDecimal(childDrNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Only FullName is read from CurrencyRef, in the same way as the other
                            // references.
                            if (childDrNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckItems.CurrencyFullName = childName.InnerText;
                                    }
                                }
                            }
                            if (childDrNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate uses the same invariant parsing as Amount, with the
                                // same uncaught failure on non-numeric text.
                                CheckItems.ExchangeRate = Convert.ToDecimal(childDrNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (childDrNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                // AmountInHomeCurrency is parsed the same way, so a malformed
                                // value here also ends the call.
                                CheckItems.AmountInHomeCurrency = Convert.ToDecimal(childDrNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (childDrNode.Name.Equals(QBCheckList.Memo.ToString()))
                            {
                                CheckItems.Memo = childDrNode.InnerText;
                            }
                            // Only Addr1 through Addr5 are copied from the address. Any other
                            // child of the Address element is ignored.
                            if (childDrNode.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.Addr1.ToString()))
                                    {
                                        CheckItems.Address1 = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.Addr2.ToString()))
                                    {
                                        CheckItems.Address2 = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.Addr3.ToString()))
                                    {
                                        CheckItems.Address3 = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.Addr4.ToString()))
                                    {
                                        CheckItems.Address4 = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.Addr5.ToString()))
                                    {
                                        CheckItems.Address5 = childName.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted and IsTaxIncluded are kept as raw strings. No boolean
                            // parsing happens, so callers see the element's exact text.
                            if (childDrNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                            {
                                CheckItems.IsToBePrinted = childDrNode.InnerText;
                            }
                            if (childDrNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                            {
                                CheckItems.IsTaxIncluded = childDrNode.InnerText;
                            }
                            // A check can hold only one LinkedTxnID and one LinkedRefNumber. With
                            // several LinkedTxn elements, each one overwrites the previous, so
                            // only the last is kept.
                            if (childDrNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.TxnID.ToString()))
                                    {
                                        CheckItems.LinkedTxnID = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.RefNumber.ToString()))
                                    {
                                        CheckItems.LinkedRefNumber = childName.InnerText;
                                    }
                                }
                            }
                            // Every field of one expense line is written to the same DrCount slot.
                            // The Exp arrays therefore line up by index: slot k of each array
                            // describes the k-th expense line of this check.
                            if (childDrNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed. For example, a 40-character
                                        // ID keeps characters 0..35, minus any trailing spaces.
                                        // IDs of 36 characters or fewer are stored as is, without
                                        // trimming.
                                        if (childName.InnerText.Length > 36)
                                        {
                                            CheckItems.ExpTxnLineID[DrCount] = childName.InnerText.Remove(36, childName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckItems.ExpTxnLineID[DrCount] = childName.InnerText;
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ExpAccountfullName[DrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // An expense line amount that cannot be parsed throws out
                                        // of the method, just as header amounts do.
                                        CheckItems.ExpAmount[DrCount] = Convert.ToDecimal(childName.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childName.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        CheckItems.ExpMemo[DrCount] = childName.InnerText;
                                    }
                                    // CustomerRef, ClassRef and SalesTaxCodeRef below each
                                    // contribute only their FullName, stored at the same DrCount
                                    // slot.
                                    if (childName.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ExpCustomerFullName[DrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ExpClassName[DrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ExpSalesTaxCodefullName[DrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is stored as raw text in the expense line's
                                    // slot.
                                    if (childName.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        CheckItems.ExpBillableStatus[DrCount] = childName.InnerText;
                                    }
                                }
                                // DrCount advances once per expense line, whatever fields the line
                                // had. A missing field leaves null in its slot and does not shift
                                // later lines.
                                DrCount++;
                            }
                            // Item lines follow the same slot pattern as expense lines, using
                            // CrCount. Slot k of every Item array, Desc, Quantity, UOM and Cost
                            // describes the k-th item line.
                            if (childDrNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Item line IDs get the same 36-character cut and trim as
                                        // expense line IDs.
                                        if (childName.InnerText.Length > 36)
                                        {
                                            CheckItems.ItemTxnLineID[CrCount] = childName.InnerText.Remove(36, childName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckItems.ItemTxnLineID[CrCount] = childName.InnerText;
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                CheckItems.ItemFullName[CrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        CheckItems.Desc[CrCount] = childName.InnerText;
                                    }
                                    if (childName.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity uses invariant parsing. Non-numeric text throws
                                        // and ends the call.
                                        CheckItems.Quantity[CrCount] = Convert.ToDecimal(childName.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childName.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        CheckItems.UOM[CrCount] = childName.InnerText;
                                    }
                                    // Cost and Amount on an item line are parsed the same way.
                                    // Amount goes to ItemAmount, not to the check's header Amount.
                                    if (childName.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        CheckItems.Cost[CrCount] = Convert.ToDecimal(childName.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childName.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        CheckItems.ItemAmount[CrCount] = Convert.ToDecimal(childName.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (childName.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ItemCustomerFullName[CrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ItemClassFullName[CrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childName.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ItemSalesTaxCodeFullName[CrCount] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    // The item line's BillableStatus is kept as raw text at the
                                    // current CrCount slot.
                                    if (childName.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        CheckItems.ItemBillableStatus[CrCount] = childName.InnerText;
                                    }
                                }
                                // CrCount advances once per item line, even when the line had no
                                // recognised fields, keeping the Item arrays aligned.
                                CrCount++;
                            }
                           
                            // A group line fills two kinds of slots. The group's own ID and item
                            // group name go to slot GroupLn, and each nested ItemLineRet goes to
                            // the next free GpCount slot.
                            if (childDrNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // GpCount counts the nested item lines across all groups of this
                                // check, so each group's lines follow the previous group's. The
                                // GroupLine arrays are indexed by this count, not by GroupLn.
                                foreach (XmlNode childName in childDrNode.ChildNodes)
                                {
                                    if (childName.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // The group's own line ID gets the same 36-character cut
                                        // and trim as other line IDs.
                                        if (childName.InnerText.Length > 36)
                                        {
                                            CheckItems.GroupTxnLineID[GroupLn] = childName.InnerText.Remove(36, childName.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckItems.GroupTxnLineID[GroupLn] = childName.InnerText;
                                        }
                                    }
                                    // Only the FullName of ItemGroupRef is kept, in
                                    // ItemGroupFullName at the group's slot.
                                    if (childName.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckItems.ItemGroupFullName[GroupLn] = childNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested item line inside the group is copied field by
                                    // field into the GroupLine arrays at the current GpCount slot.
                                    if (childName.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode childNode in childName.ChildNodes)
                                        {
                                            if (childNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs are shortened by the same rule:
                                                // more than 36 characters are cut to 36 and trimmed,
                                                // otherwise stored as is.
                                                if (childNode.InnerText.Length > 36)
                                                {
                                                    CheckItems.GroupLineTxnLineID[GpCount] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CheckItems.GroupLineTxnLineID[GpCount] = childNode.InnerText;
                                                }
                                            }
                                            if (childNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childName2 in childNode.ChildNodes)
                                                {
                                                    if (childName2.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckItems.GroupLineItemFullName[GpCount] = childName2.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                CheckItems.GroupLineDesc[GpCount] = childNode.InnerText;
                                            }
                                            if (childNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                // Nested quantities, costs and amounts use invariant
                                                // parsing. Malformed text throws and stops the whole
                                                // call.
                                                CheckItems.GroupLineQuantity[GpCount] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (childNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                CheckItems.GroupLineUOM[GpCount] = childNode.InnerText;
                                            }
                                            if (childNode.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                CheckItems.GroupLineCost[GpCount] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (childNode.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                CheckItems.GroupLineAmount[GpCount] = Convert.ToDecimal(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            if (childNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode childName2 in childNode.ChildNodes)
                                                {
                                                    if (childName2.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckItems.GroupLineCustomerFullName[GpCount] = childName2.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode childName2 in childNode.ChildNodes)
                                                {
                                                    if (childName2.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        CheckItems.GroupLineClassFullName[GpCount] = childName2.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childName2 in childNode.ChildNodes)
                                                {
                                                    if (childName2.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckItems.GroupLineSalesTaxCodeFullName[GpCount] = childName2.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested line's BillableStatus is stored as raw
                                            // text.
                                            if (childNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                CheckItems.GroupLineBillableStatus[GpCount] = childNode.InnerText;
                                            }
                                        }
                                        // Recording GroupLn here links each nested line to its
                                        // group. For example, group 0 with two lines and group 1
                                        // with one line give GroupLineGroupIndex values 0, 0, 1 in
                                        // slots 0, 1 and 2.
                                        CheckItems.GroupLineGroupIndex[GpCount] = GroupLn;
                                        // GpCount advances only after a nested ItemLineRet, so
                                        // other group children such as TxnLineID or ItemGroupRef
                                        // use no GroupLine slot.
                                        GpCount++;
                                    }
                                }
                                // GroupLn advances once per group, even a group with no nested
                                // lines. That keeps GroupTxnLineID and ItemGroupFullName aligned
                                // by group.
                                GroupLn++;
                            }
                        }
                        // Add appends to this collection. This method never clears it first, so
                        // calling it again adds the checks again after the existing ones.
                        Add(CheckItems);
                    }
                    else
                    {
                        // Returning null tells the caller the load was cancelled. Checks added
                        // before this point remain in the collection, and the document cleanup
                        // below is skipped.
                        return null;
                    }
                }
                // RemoveAll empties the local document after all checks are parsed. The parsed
                // values already live in the CheckList objects and XmlFileData.
                doccheckData.RemoveAll();
            }
            // The collection itself is returned, not a copy. It is non-null whenever the load was
            // not cancelled, even when the response was empty.
            return this;
        }
    }
}
