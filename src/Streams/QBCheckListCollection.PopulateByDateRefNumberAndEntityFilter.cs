/*
 * Runs a check query against the accounting package for a date range, a reference-number range and
 * an entity filter, and turns the CheckRet elements of the XML reply into CheckList objects added
 * to this collection. QBCommonUtilities supplies the reply text, which is loaded into an
 * XmlDocument. Each check's child elements are then matched by name against the QBCheckList names
 * and, in a few places, the QBBillList names. Header elements fill single properties, while
 * expense, item and item group lines fill parallel arrays through separate slot counters, and item
 * lines nested in groups are tied to their group through GroupLineGroupIndex. The background
 * worker of the open TransactionImporter form is polled before each check, so a cancel ends the
 * call with null. The form must be open when this runs, and because the method returns this same
 * instance, its items build up across calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using BriveVel;
namespace Streams
{
    /// <summary>
    /// A collection of checks read from the accounting package's check query response.
    /// </summary>
    public partial class QBCheckListCollection : Collection<CheckList>
    {

        /// <summary>
        /// Used to populate CheckList object with all data for CheckList.
        /// </summary>
        /// <returns>returns its Refrence object of Collection<CheckList></returns>
        public Collection<CheckList> PopulateCheckList(string QBFileName,
            DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Starts empty and stays empty when the query helper returns empty text, in which case
            // the check further down skips all parsing and nothing is added.
            string inputXMLDoc = string.Empty;
            // Sends the request named CheckQueryRq, with both ranges and the entity filter, to the
            // shared helper and keeps the reply as one XML string. The reply is not inspected
            // here; it is compared with string.Empty and then loaded as XML below.
            inputXMLDoc = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq", QBFileName,
                   FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            // Declared once and assigned a new CheckList at the start of each CheckRet, so no
            // arrays or header values carry over from one check to the next.
            CheckList objCheckList;
            // The open importer form supplies the background worker, so cancelling from that form
            // stops this loop. This lookup assumes a form with that name is open.
            TransactionImporter.TransactionImporter qbCheckQueryInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Read once per call. Its CancellationPending flag, which becomes true after
            // CancelAsync is called on this worker, is polled before each check in the loop below.
            BackgroundWorker _AsyncWorkerCheckItemLoader = qbCheckQueryInstance.backgroundWorkerQBItemLoader;
            // A new document is built for each call and is loaded only when the reply text is not
            // empty.
            XmlDocument outputXMLDocCheckList = new XmlDocument();
            // The region name is read once per call, so every date in this reply is formatted by
            // the same rule even if the regional setting changes while the loop runs.
            string CountryName = string.Empty;
            // This is the region's English name, so the comparison below matches only when that
            // name is exactly this text.
            CountryName = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips parsing, and the method returns this collection with no new
            // items.
            if (inputXMLDoc != string.Empty)
            {
                // LoadXml throws an XmlException when the reply is not well-formed XML. Nothing
                // here catches it, so the method exits before any check of this reply is added.
                outputXMLDocCheckList.LoadXml(inputXMLDoc);
                // Kept so the raw response text stays available after the parsed document is
                // cleared below.
                XmlFileData = inputXMLDoc;
                #region CheckQuerry
                // This matches CheckRet elements at any depth in the response, in document order.
                XmlNodeList CheckRetNodeList = outputXMLDocCheckList.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                // Checks are added to the collection in the order their CheckRet elements appear
                // in the reply. The loop reads the document but never changes it.
                foreach (XmlNode CheckRet in CheckRetNodeList)
                {
                    // Cancellation is checked once per check, before it is parsed. A check that
                    // has already started is always finished before the flag is seen again.
                    if (_AsyncWorkerCheckItemLoader.CancellationPending == false)
                    {
                        // These counters are separate cursors into the parallel arrays.
                        // Index N in every Exp* array describes the same expense line, and the
                        // same holds for the Item* and Group* arrays, so a counter must advance
                        // only once per line.
                        int indexExp = 0; int indexItem = 0; int indexGroup = 0; int indexGroupLine = 0;
                        // Header properties that this check's reply lacks keep whatever value a
                        // new CheckList starts with; only matching child elements assign values.
                        objCheckList = new CheckList();
                        // The descending search also finds item lines nested inside groups. With 6
                        // direct children, one of them a group holding 8 item lines, the count is
                        // Math.Max(6, 8) = 8, so the GroupLine* arrays get 8 slots and the other
                        // arrays 6. Two further top-level item lines raise both counts, to 8
                        // children and 10 item lines, giving 10.
                        int groupLineCount = Math.Max(CheckRet.ChildNodes.Count, CheckRet.SelectNodes(".//" + QBCheckList.ItemLineRet.ToString()).Count);
                        #region Initialize Arrays
                        // Every per-line array is sized by the number of child nodes of this
                        // check. Each expense, item or group line is one child, so no line count
                        // can exceed this length. The GroupLine* arrays hold nested item lines,
                        // so they are also at least as long as the check's ItemLineRet count.
                        // Slots past the last real line stay null.
                        objCheckList.Cost = new decimal?[CheckRet.ChildNodes.Count];
                        objCheckList.Desc = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpAmount = new decimal?[CheckRet.ChildNodes.Count];
                        objCheckList.ExpBillableStatus = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpMemo = new string[CheckRet.ChildNodes.Count];
                        // The GroupLine* arrays use groupLineCount rather than the child count
                        // because the nested item lines of all groups in the check share them.
                        objCheckList.GroupLineAmount = new decimal?[groupLineCount];
                        objCheckList.GroupLineBillableStatus = new string[groupLineCount];
                        objCheckList.GroupLineCost = new decimal?[groupLineCount];
                        objCheckList.GroupLineDesc = new string[groupLineCount];
                        objCheckList.GroupLineQuantity = new decimal?[groupLineCount];
                        objCheckList.GroupLineTxnLineID = new string[groupLineCount];
                        // Holds, for each nested item line, the slot of its enclosing group in
                        // GroupTxnLineID and ItemGroupFullName. It is set at the end of each
                        // nested line.
                        objCheckList.GroupLineGroupIndex = new int?[groupLineCount];
                        objCheckList.GroupLineUOM = new string[groupLineCount];
                        // One slot per item group line, so the direct child count is enough here
                        // and for ItemGroupFullName further down.
                        objCheckList.GroupTxnLineID = new string[CheckRet.ChildNodes.Count];
                        // The Item* arrays, together with Quantity, Desc, Cost and UOM, are
                        // indexed by indexItem and hold top-level item lines only.
                        objCheckList.ItemAmount = new decimal?[CheckRet.ChildNodes.Count];
                        objCheckList.ItemBillableStatus = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ItemTxnLineID = new string[CheckRet.ChildNodes.Count];
                        objCheckList.Quantity = new decimal?[CheckRet.ChildNodes.Count];
                        // The Exp* arrays are indexed by indexExp and hold expense lines only.
                        objCheckList.ExpAccountfullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpClassName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpCustomerFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpSalesTaxCodefullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ExpTxnLineID = new string[CheckRet.ChildNodes.Count];
                        objCheckList.GroupLineClassFullName = new string[groupLineCount];
                        objCheckList.GroupLineCustomerFullName = new string[groupLineCount];
                        objCheckList.GroupLineItemFullName = new string[groupLineCount];
                        objCheckList.GroupLineSalesTaxCodeFullName = new string[groupLineCount];
                        objCheckList.ItemClassFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ItemCustomerFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ItemFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ItemGroupFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.ItemSalesTaxCodeFullName = new string[CheckRet.ChildNodes.Count];
                        objCheckList.UOM = new string[CheckRet.ChildNodes.Count];
                        #endregion
                        #region Check details popup itreration
                        // Children are handled in reply order, and each kind of line fills its own
                        // arrays from slot 0. For children ordered expense, item, expense, the
                        // expenses take expense slots 0 and 1 and the item takes item slot 0,
                        // however the kinds are interleaved.
                        foreach (XmlNode CheckRetChildNode in CheckRet.ChildNodes)
                        {
                            #region  ORListTxnWithRefNumber fields
                            // The checks below are independent ifs, so each child node is tested
                            // against every field name. Only the matching name takes effect.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.TxnID.ToString()))
                            {
                                // Only a direct TxnID child of the check reaches this branch. The
                                // TxnID inside LinkedTxn is one level deeper and is read in the
                                // LinkedTxn branch, so it cannot overwrite this value.
                                objCheckList.TxnID = CheckRetChildNode.InnerText;
                            }
                            // Only the FullName child of the reference is kept.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                // When a reference has several FullName children, each overwrites
                                // the one before and the last is kept. A reference with no
                                // FullName leaves AccountFullName unset.
                                foreach (XmlNode ListIDNode in CheckRetChildNode.ChildNodes)
                                {
                                    // Names are compared with string.Equals, so a match must be
                                    // exact and case-sensitive.
                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.AccountFullName = ListIDNode.InnerText;
                                    }
                                }
                            }
                            // The payee is read the same way as the account: only its FullName
                            // child is stored.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode ListIDNode in CheckRetChildNode.ChildNodes)
                                {
                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.PayeeEntityFullName = ListIDNode.InnerText;
                                    }
                                }
                            }
                            // Stored as text with no parsing, so leading zeros and letters in the
                            // reference number stay as sent. The RefNumber inside LinkedTxn is
                            // nested and does not reach this branch.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                            {
                                objCheckList.RefNumber = CheckRetChildNode.InnerText;
                            }
                            if (CheckRetChildNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                // The try covers both the parse and the formatting, so a failure
                                // in either falls to the catch below.
                                try
                                {
                                    DateTime tempDate;
                                    // Convert.ToDateTime parses with the current culture's rules,
                                    // so how an ambiguous text such as 03/07/2014 is read depends
                                    // on the machine's regional settings.
                                    tempDate = Convert.ToDateTime(CheckRetChildNode.InnerText);
                                    // US regions get month-first dates and every other region gets
                                    // day-first dates. For 2014-03-07, the US form is 03/07/2014
                                    // and the other form is 07/03/2014.
                                    if (CountryName == "United States")
                                    {
                                        // In a custom format string the slash stands for the
                                        // current culture's date separator, so the output uses
                                        // that separator rather than always a slash.
                                        objCheckList.TxnDate = tempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The same separator rule applies here; only the order of
                                        // day and month differs.
                                        objCheckList.TxnDate = tempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If the text cannot be parsed as a date, it is stored as
                                    // received instead of failing the whole check.
                                    objCheckList.TxnDate = CheckRetChildNode.InnerText;

                                }
                            }
                            // The exception is not caught anywhere in this method, so a bad amount
                            // ends the whole call, and checks added earlier in the loop remain in
                            // the collection.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.Amount.ToString()))
                            {
                                // The amount is parsed with the invariant number format,
                                // and text that isn't a number throws here.
                                objCheckList.Amount = Convert.ToDecimal(CheckRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName child is kept, as with the other
                            // references.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode ListIDNode in CheckRetChildNode.ChildNodes)
                                {
                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        objCheckList.CurrencyFullName = ListIDNode.InnerText;
                                    }
                                }
                            }
                            if (CheckRetChildNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                            {
                                // Parsed like Amount, with the invariant number rules.
                                objCheckList.ExchangeRate = Convert.ToDecimal(CheckRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (CheckRetChildNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                // With the invariant format a dot is the decimal mark, so 12.50 is
                                // read as twelve and a half whatever the regional setting.
                                objCheckList.AmountInHomeCurrency = Convert.ToDecimal(CheckRetChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (CheckRetChildNode.Name.Equals(QBCheckList.Memo.ToString()))
                            {
                                // The check-level memo is stored as received, with no trimming or
                                // length limit.
                                objCheckList.Memo = CheckRetChildNode.InnerText;
                            }
                            // Each Addr1 to Addr5 child fills its own field. Lines the response
                            // omits stay unset.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                // Each child of the Address element is compared with all five line
                                // names, so their order in the reply does not matter.
                                foreach (XmlNode AddressNode in CheckRetChildNode.ChildNodes)
                                {
                                    // Each Addr child found overwrites its field, so a repeated
                                    // Addr1 keeps its last value.
                                    if (AddressNode.Name.Equals(QBCheckList.Addr1.ToString()))
                                    {
                                        objCheckList.Address1 = AddressNode.InnerText;
                                    }
                                    if (AddressNode.Name.Equals(QBCheckList.Addr2.ToString()))
                                    {
                                        objCheckList.Address2 = AddressNode.InnerText;
                                    }
                                    if (AddressNode.Name.Equals(QBCheckList.Addr3.ToString()))
                                    {
                                        objCheckList.Address3 = AddressNode.InnerText;
                                    }
                                    if (AddressNode.Name.Equals(QBCheckList.Addr4.ToString()))
                                    {
                                        objCheckList.Address4 = AddressNode.InnerText;
                                    }
                                    if (AddressNode.Name.Equals(QBCheckList.Addr5.ToString()))
                                    {
                                        objCheckList.Address5 = AddressNode.InnerText;
                                    }
                                }
                            }
                            if (CheckRetChildNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                            {
                                // Kept as the element's raw text, not converted to a Boolean.
                                objCheckList.IsToBePrinted = CheckRetChildNode.InnerText;
                            }
                            
                            if (CheckRetChildNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                            {
                                // Also kept as raw text, like IsToBePrinted.
                                objCheckList.IsTaxIncluded = CheckRetChildNode.InnerText;
                            }
                            // If a check has more than one LinkedTxn, each later one overwrites
                            // the ID and reference number of the one before, so only the last is
                            // kept.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID and RefNumber children of the linked transaction
                                // are read; other children are skipped.
                                foreach (XmlNode AddressNode in CheckRetChildNode.ChildNodes)
                                {
                                    if (AddressNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                    {
                                        // This nested TxnID goes to LinkedTxnID and leaves the
                                        // check's own TxnID untouched.
                                        objCheckList.LinkedTxnID = AddressNode.InnerText;
                                    }
                                    if (AddressNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                    {
                                        objCheckList.LinkedRefNumber = AddressNode.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region ExpenseLineRet Iteration
                            // Expense lines are identified by the element name defined on the
                            // bill-list names. Their fields are then matched by the check-list
                            // names.
                            if (CheckRetChildNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Each child of the expense line is matched against every field
                                // name. A field the line repeats is overwritten, so its last
                                // occurrence wins.
                                foreach (XmlNode ExpLine in CheckRetChildNode.ChildNodes)
                                {
                                    if (ExpLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // Only the first 36 characters of a line ID are kept, with
                                        // trailing spaces trimmed; a 40-character ID becomes its
                                        // first 36 characters. IDs of 36 characters or fewer are
                                        // stored unchanged.
                                        if (ExpLine.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) deletes from index 36 to the
                                            // end; for a 40-character ID it removes 4 characters,
                                            // and Trim then strips whitespace from both ends of
                                            // the remaining 36.
                                            objCheckList.ExpTxnLineID[indexExp] = ExpLine.InnerText.Remove(36, ExpLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of up to 36 characters are stored without
                                            // trimming, so only longer IDs have surrounding
                                            // whitespace removed.
                                            objCheckList.ExpTxnLineID[indexExp] = ExpLine.InnerText;
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        // Only FullName is read from the expense line's account
                                        // reference.
                                        foreach (XmlNode ListIDNode in ExpLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                // Written to the current expense slot, indexExp,
                                                // which does not move until the whole line is read.
                                                objCheckList.ExpAccountfullName[indexExp] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // A line amount that is not a number throws here and ends
                                        // the whole call, as for the check's own Amount.
                                        objCheckList.ExpAmount[indexExp] = Convert.ToDecimal(ExpLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        // The expense memo is kept per line, separate from the
                                        // check's own Memo.
                                        objCheckList.ExpMemo[indexExp] = ExpLine.InnerText;
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ExpLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                // Customer, class and tax code references on expense
                                                // lines each keep only their FullName, in the same
                                                // slot as the line's other fields.
                                                objCheckList.ExpCustomerFullName[indexExp] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ExpLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpClassName[indexExp] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ExpLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ExpSalesTaxCodefullName[indexExp] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        // Stored as the element's text, not mapped to any fixed
                                        // set of values.
                                        objCheckList.ExpBillableStatus[indexExp] = ExpLine.InnerText;
                                    }
                                }
                                // Advance only after all fields of this expense line are written,
                                // so they all share the same slot. A field the line lacks leaves
                                // its slot null rather than shifting later lines.
                                indexExp++;
                            }
                            #endregion
                            #region ItemLineRet Iteration
                            // Only ItemLineRet elements that are direct children of the check
                            // match here. Those inside an item group are handled in the group
                            // branch below and do not move indexItem.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {
                                foreach (XmlNode ItemLine in CheckRetChildNode.ChildNodes)
                                {
                                    if (ItemLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (ItemLine.InnerText.Length > 36)
                                        {
                                            // The same 36-character cut as for expense line IDs.
                                            objCheckList.ItemTxnLineID[indexItem] = ItemLine.InnerText.Remove(36, ItemLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.ItemTxnLineID[indexItem] = ItemLine.InnerText;
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                        {
                                            // The FullName tag name is taken from the bill-list
                                            // names here, while the other references use the
                                            // check-list names.
                                            if (ListIDNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // The item's FullName goes to ItemFullName in the
                                                // current item slot.
                                                objCheckList.ItemFullName[indexItem] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        // The description is stored as text in the current item
                                        // slot.
                                        objCheckList.Desc[indexItem] = ItemLine.InnerText;
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity uses the invariant format, so 2.5 is two and a
                                        // half; non-numeric text throws and ends the call.
                                        objCheckList.Quantity[indexItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is kept as text in UOM, in the same
                                        // slot as this line's Quantity.
                                        objCheckList.UOM[indexItem] = ItemLine.InnerText;
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        // Cost and Amount are stored as sent; nothing here derives
                                        // either from Quantity or checks that they agree.
                                        objCheckList.Cost[indexItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        // The line amount goes to ItemAmount, separate from the
                                        // check-level Amount and from ExpAmount.
                                        objCheckList.ItemAmount[indexItem] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    if (ItemLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                // Customer, class and tax code on item lines follow
                                                // the expense-line pattern, writing only FullName
                                                // into the current item slot.
                                                objCheckList.ItemCustomerFullName[indexItem] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemClassFullName[indexItem] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCheckList.ItemSalesTaxCodeFullName[indexItem] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        // The item line's billable status is stored as raw text.
                                        objCheckList.ItemBillableStatus[indexItem] = ItemLine.InnerText;
                                    }
                                }
                                // Same rule as for expense lines: one slot per item line, advanced
                                // after every field of the line is stored.
                                indexItem++;
                            }
                            #endregion
                            #region ItemGroupLineRet Iteration
                            // A group line fills one slot in GroupTxnLineID and ItemGroupFullName,
                            // and as many slots in the GroupLine* arrays as it has nested item
                            // lines.
                            if (CheckRetChildNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // The item lines inside each group are counted across all groups
                                // of this check, so each group's lines follow the previous ones
                                // in the GroupLine* arrays.
                                foreach (XmlNode ItemGroupLine in CheckRetChildNode.ChildNodes)
                                {
                                    // Only the group's own TxnLineID, a direct child of the group,
                                    // lands here; the IDs of its nested item lines are read
                                    // further down.
                                    if (ItemGroupLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (ItemGroupLine.InnerText.Length > 36)
                                        {
                                            // The same 36-character cut as for other line IDs.
                                            objCheckList.GroupTxnLineID[indexGroup] = ItemGroupLine.InnerText.Remove(36, ItemGroupLine.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCheckList.GroupTxnLineID[indexGroup] = ItemGroupLine.InnerText;
                                        }
                                    }
                                    if (ItemGroupLine.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        // Only the group's FullName is stored; its other reference
                                        // children are skipped.
                                        foreach (XmlNode ListIDNode in ItemGroupLine.ChildNodes)
                                        {
                                            if (ListIDNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                // Stored in the group's slot, indexGroup, which
                                                // stays fixed while the group's children are read.
                                                objCheckList.ItemGroupFullName[indexGroup] = ListIDNode.InnerText;
                                            }
                                        }
                                    }
                                    // Item lines nested in a group are written to the GroupLine*
                                    // arrays, not to the Item* arrays used for top-level item
                                    // lines.
                                    if (ItemGroupLine.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        // Each nested item line writes into slot indexGroupLine,
                                        // which keeps counting on from the previous group rather
                                        // than restarting at zero.
                                        foreach (XmlNode ItemLine in ItemGroupLine.ChildNodes)
                                        {
                                            if (ItemLine.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                if (ItemLine.InnerText.Length > 36)
                                                {
                                                    // The same 36-character cut, applied to nested item
                                                    // line IDs.
                                                    objCheckList.GroupLineTxnLineID[indexGroupLine] = ItemLine.InnerText.Remove(36, ItemLine.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objCheckList.GroupLineTxnLineID[indexGroupLine] = ItemLine.InnerText;
                                                }
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                                {
                                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        // Unlike the top-level ItemRef, this FullName tag is
                                                        // matched by the check-list name.
                                                        objCheckList.GroupLineItemFullName[indexGroupLine] = ListIDNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                objCheckList.GroupLineDesc[indexGroupLine] = ItemLine.InnerText;
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                // Parsed with invariant rules; a non-numeric
                                                // quantity throws and ends the call.
                                                objCheckList.GroupLineQuantity[indexGroupLine] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                objCheckList.GroupLineUOM[indexGroupLine] = ItemLine.InnerText;
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                // Cost and Amount of nested lines are stored as
                                                // sent, like those of top-level item lines.
                                                objCheckList.GroupLineCost[indexGroupLine] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                objCheckList.GroupLineAmount[indexGroupLine] = Convert.ToDecimal(ItemLine.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                                {
                                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        // Customer, class and tax code for nested lines each
                                                        // keep only FullName, in the nested line's slot.
                                                        objCheckList.GroupLineCustomerFullName[indexGroupLine] = ListIDNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                                {
                                                    if (ListIDNode.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        // The class name here is matched by the bill-list
                                                        // FullName tag, as for the top-level ItemRef.
                                                        objCheckList.GroupLineClassFullName[indexGroupLine] = ListIDNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ListIDNode in ItemLine.ChildNodes)
                                                {
                                                    if (ListIDNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        objCheckList.GroupLineSalesTaxCodeFullName[indexGroupLine] = ListIDNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLine.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                // Stored as raw text in the nested line's slot.
                                                objCheckList.GroupLineBillableStatus[indexGroupLine] = ItemLine.InnerText;
                                            }
                                        }
                                        // Records the group slot for this nested line. indexGroup
                                        // advances only after the whole group is read, so every
                                        // line of a group gets that group's number: a first group
                                        // with 2 lines and a second with 3 give values 0, 0, 1, 1,
                                        // 1 in slots 0 to 4.
                                        objCheckList.GroupLineGroupIndex[indexGroupLine] = indexGroup;
                                        // Advance once per nested item line, after all of its
                                        // fields are written.
                                        indexGroupLine++;
                                    }
                                }
                                // One slot per item group in GroupTxnLineID and ItemGroupFullName.
                                // The lines inside the group use their own index.
                                indexGroup++;
                            }
                            #endregion

                        }
                        #endregion
                        // A check is added only after all of its children are read, so a parse
                        // exception part-way leaves it out of the collection.
                        this.Add(objCheckList);
                    }
                    else
                    {
                        // On cancel the caller gets null, not a partial collection. Checks added
                        // before the cancel stay in this collection's items.
                        return null;
                    }
                }
                #endregion
                // Clears the parsed document once every check has been read.
                outputXMLDocCheckList.RemoveAll();
            }
            // Returns this same instance, so repeated calls add to the items already held.
            return this;
        }

    }
}
