/*
 * Asks for checks whose reference numbers lie in a given range and turns each CheckRet element of
 * the XML reply into a CheckList that is appended to this collection. Header fields are copied
 * into single properties. Expense, item and group lines go into parallel arrays, and one counter
 * per line kind keeps each line's fields at the same index. The importer form's background worker
 * is polled before each check, and a pending cancellation ends the call with null. Dates are
 * reformatted by the current region, and numbers are read with the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using BriveVel;
using EDI.Constant;
using System.Globalization;

namespace Streams
{
   public partial class QBCheckListCollection:Collection<CheckList>
    {
       //Create the getList for CheckQuery
       /// <summary>
       /// Fills this collection with the checks whose reference numbers fall between FromRefnum and
       /// ToRefnum and returns it. It returns null if the background loader is cancelled partway
       /// through. Records added before the cancellation stay in this collection even though the
       /// caller receives null. The collection is never cleared here, so calling it again on the
       /// same instance adds to the records already held.
       /// </summary>
       public Collection<CheckList> PopulateCheckList(string QBFileName, string FromRefnum, string ToRefnum)
       {

           // The reply is expected as XML text. An empty string means there is nothing to parse,
           // and the method then returns this collection unchanged.
           String InputReqMsg = String.Empty;
           InputReqMsg = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq", QBFileName, FromRefnum, ToRefnum);
           CheckList objCheckList;
           // The form is looked up by its open-form name, so the importer form must be open when
           // this runs. If it is not, the lookup gives null and reading its worker on the next
           // line throws before any parsing starts.
           var frm1 = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
           // The worker is only read here, through CancellationPending. Nothing in this method
           // reports progress to it or starts it.
           System.ComponentModel.BackgroundWorker worker = frm1.backgroundWorkerQBItemLoader;

           // This guard compares against the empty string only. Whatever the query helper returns
           // for no data has to be exactly empty to skip LoadXml.
           if (InputReqMsg != string.Empty)
           {
               XmlDocument outputXMLDoc = new XmlDocument();
               // LoadXml throws on text that is not well-formed XML. Nothing here catches that, so
               // the exception reaches the caller and no check from this reply is added.
               outputXMLDoc.LoadXml(InputReqMsg);
               // The raw reply text is kept on the collection. Each call with a non-empty reply
               // overwrites it, even though the parsed checks from earlier calls stay in the
               // collection.
               XmlFileData = InputReqMsg;
               var regionName = string.Empty;
               // The current region's English name is read once per call and decides the date
               // format for every check in this response.
               regionName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

               // GetElementsByTagName matches CheckRet elements at any depth, in document order.
               // The enum member's name is used as the tag name, so the member names must match
               // the XML element names exactly.
               XmlNodeList CheckRetNodeList = outputXMLDoc.GetElementsByTagName(QBCheckList.CheckRet.ToString());
               foreach (XmlNode CheckRetNodes in CheckRetNodeList)
               {
                   // Cancellation is checked once per check, before parsing starts. A check that
                   // is already being parsed always finishes, and no check is ever added
                   // half-built.
                   if (worker.CancellationPending != true)
                   {
                       // The four counters restart at zero for every check. expCount indexes the
                       // expense arrays, ItemCount the item arrays, groupcount the per-group
                       // arrays and regCount the item lines nested inside groups.
                       int expCount = 0;
                       int ItemCount = 0;
                       int groupcount = 0;
                       int regCount = 0;
                       // The XPath is relative to this CheckRet, so it counts ItemLineRet elements
                       // that are direct children of any of its ItemGroupLineRet children. For
                       // example, a check with 6 children, one of them a group holding 9 item
                       // lines, gets regSize 9. If the same check held only 2 nested lines,
                       // regSize would be 6.
                       int regSize = Math.Max(CheckRetNodes.ChildNodes.Count, CheckRetNodes.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                       objCheckList = new CheckList();
                       // Every line array is sized to the number of direct children of this
                       // CheckRet. Each expense, item or group line is itself one of those
                       // children, so the line indexes can never pass that size. For example, a
                       // check with 4 header elements and 3 ItemLineRet elements gets arrays of 7
                       // slots, and only slots 0 to 2 of the item arrays are filled. The remaining
                       // slots stay null, so readers must treat a null entry as "no line". The
                       // GroupLine arrays also hold every item line nested in the groups, if those
                       // are more.
                       objCheckList.Cost = new decimal?[CheckRetNodes.ChildNodes.Count];
                       objCheckList.Desc = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpAmount = new decimal?[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpBillableStatus = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpMemo = new string[CheckRetNodes.ChildNodes.Count];
                       // These GroupLine arrays are indexed by regCount, which counts nested lines
                       // across all groups of the check, so they use regSize instead of the child
                       // count.
                       objCheckList.GroupLineAmount = new decimal?[regSize];
                       objCheckList.GroupLineBillableStatus = new string[regSize];
                       objCheckList.GroupLineCost = new decimal?[regSize];
                       objCheckList.GroupLineDesc = new string[regSize];
                       objCheckList.GroupLineQuantity = new decimal?[regSize];
                       objCheckList.GroupLineTxnLineID = new string[regSize];
                       // An entry stays null until a nested item line is written at that index. A
                       // non-null value is the zero-based position of the group that owns that
                       // line.
                       objCheckList.GroupLineGroupIndex = new int?[regSize];
                       objCheckList.GroupLineUOM = new string[regSize];
                       // GroupTxnLineID and ItemGroupFullName are indexed per group by groupcount
                       // rather than per nested line. The child count is therefore enough for
                       // them.
                       objCheckList.GroupTxnLineID = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemAmount = new decimal?[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemBillableStatus = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemTxnLineID = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.Quantity = new decimal?[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpAccountfullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpClassName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpCustomerFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpSalesTaxCodefullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ExpTxnLineID = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.GroupLineClassFullName = new string[regSize];
                       objCheckList.GroupLineCustomerFullName = new string[regSize];
                       objCheckList.GroupLineItemFullName = new string[regSize];
                       objCheckList.GroupLineSalesTaxCodeFullName = new string[regSize];
                       objCheckList.ItemClassFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemCustomerFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemGroupFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.ItemSalesTaxCodeFullName = new string[CheckRetNodes.ChildNodes.Count];
                       objCheckList.UOM = new string[CheckRetNodes.ChildNodes.Count];

                       // Each child goes through every name test below. The tests are independent,
                       // and an element whose name matches none of them is skipped. String.Equals
                       // compares ordinally, so tag names must match in case too.
                       foreach (XmlNode CheckRetNode in CheckRetNodes.ChildNodes)
                       {

                           // If an element appears more than once in a check, the last occurrence
                           // overwrites the earlier value. This holds for every single-value
                           // header field below.
                           if (CheckRetNode.Name.Equals(QBCheckList.TxnID.ToString()))
                           {
                               objCheckList.TxnID = CheckRetNode.InnerText;
                           }
                           // Of the reference element, only its FullName child is kept. Any other
                           // child, such as an identifier, is ignored.
                           if (CheckRetNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                           {
                               foreach (XmlNode AccountRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (AccountRetNode.Name.Equals(QBCheckList.FullName.ToString()))
                                   {
                                       objCheckList.AccountFullName = AccountRetNode.InnerText;
                                   }

                               }
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                           {
                               foreach (XmlNode PayeeEntityRefRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (PayeeEntityRefRetNode.Name.Equals(QBCheckList.FullName.ToString()))
                                   {
                                       objCheckList.PayeeEntityFullName = PayeeEntityRefRetNode.InnerText;
                                   }
                               }
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                           {
                               objCheckList.RefNumber = CheckRetNode.InnerText;
                           }
                           // A date that cannot be parsed does not stop the check from being read.
                           // It is stored as the original text instead of a reformatted one.
                           if (CheckRetNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                           {
                               try
                               {
                                   // Convert.ToDateTime reads the text with the current culture.
                                   // The format check and the catch below depend on that parse,
                                   // and any exception it throws goes to the bare catch.
                                   var dateValue = Convert.ToDateTime(CheckRetNode.InnerText);
                                   // This comparison uses the English name exactly as the system
                                   // reports it. Any other text takes the day-first format.
                                   if (regionName == "United States")
                                   {
                                       objCheckList.TxnDate = dateValue.ToString("MM/dd/yyyy");
                                   }
                                   else
                                   {
                                       objCheckList.TxnDate = dateValue.ToString("dd/MM/yyyy");
                                   }
                               }
                               catch
                               {
                                   // The raw text is stored unchanged, so the resulting TxnDate
                                   // may not follow either of the two output formats.
                                   objCheckList.TxnDate = CheckRetNode.InnerText;
                               }
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.Amount.ToString()))
                           {
                               // Convert.ToDecimal parses using the invariant culture. Text it
                               // cannot parse throws, and that exception leaves the method,
                               // because only the date step is guarded.
                               objCheckList.Amount = Convert.ToDecimal(CheckRetNode.InnerText, CultureInfo.InvariantCulture);
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                           {
                               foreach (XmlNode CurrencyRefRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (CurrencyRefRetNode.Name.Equals(QBCheckList.FullName.ToString()))
                                   {
                                       objCheckList.CurrencyFullName = CurrencyRefRetNode.InnerText;
                                   }

                               }
                           }

                           // Like Amount, the rate is parsed with the invariant culture. A period
                           // is the decimal separator, and text that cannot be parsed ends the
                           // whole call with an exception.
                           if (CheckRetNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                           {
                               objCheckList.ExchangeRate = Convert.ToDecimal(CheckRetNode.InnerText, CultureInfo.InvariantCulture);
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                           {
                               objCheckList.AmountInHomeCurrency = Convert.ToDecimal(CheckRetNode.InnerText, CultureInfo.InvariantCulture);
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.Memo.ToString()))
                           {
                               objCheckList.Memo = CheckRetNode.InnerText;
                           }
                           // Each of the five address lines is mapped to its own property. Any
                           // address child other than Addr1 to Addr5 is dropped.
                           if (CheckRetNode.Name.Equals(QBCheckList.Address.ToString()))
                           {
                               foreach (XmlNode AddressForChecksRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (AddressForChecksRetNode.Name.Equals(QBCheckList.Addr1.ToString()))
                                   {
                                       objCheckList.Address1 = AddressForChecksRetNode.InnerText;
                                   }
                                   if (AddressForChecksRetNode.Name.Equals(QBCheckList.Addr2.ToString()))
                                   {
                                       objCheckList.Address2 = AddressForChecksRetNode.InnerText;
                                   }
                                   if (AddressForChecksRetNode.Name.Equals(QBCheckList.Addr3.ToString()))
                                   {
                                       objCheckList.Address3 = AddressForChecksRetNode.InnerText;
                                   }
                                   if (AddressForChecksRetNode.Name.Equals(QBCheckList.Addr4.ToString()))
                                   {
                                       objCheckList.Address4 = AddressForChecksRetNode.InnerText;
                                   }
                                   if (AddressForChecksRetNode.Name.Equals(QBCheckList.Addr5.ToString()))
                                   {
                                       objCheckList.Address5 = AddressForChecksRetNode.InnerText;
                                   }
                               }
                           }
                           // The flag is stored as the element's text. It is not converted to a
                           // boolean, so callers compare the text.
                           if (CheckRetNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                           {
                               objCheckList.IsToBePrinted = CheckRetNode.InnerText;
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                           {
                               objCheckList.IsTaxIncluded = CheckRetNode.InnerText;
                           }
                           // A check holds only one linked-transaction ID and reference number.
                           // With several LinkedTxn elements, each one overwrites the previous,
                           // and the last one in document order remains.
                           if (CheckRetNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                           {
                               foreach (XmlNode LinkedTxnRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (LinkedTxnRetNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                   {
                                       objCheckList.LinkedTxnID = LinkedTxnRetNode.InnerText;
                                   }

                                   if (LinkedTxnRetNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                   {
                                       objCheckList.LinkedRefNumber = LinkedTxnRetNode.InnerText;
                                   }
                               }
                           }
                           // The tag name here comes from the QBBillList enum and not from
                           // QBCheckList. Only the member's string name matters to this
                           // comparison.
                           if (CheckRetNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                           {
                               foreach (XmlNode ExpenseLineRetNode in CheckRetNode.ChildNodes)
                               {
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                   {
                                       // IDs longer than 36 characters are cut to their first 36
                                       // and then trimmed. For example, 40 characters become
                                       // Remove(36, 4), leaving 36. Shorter IDs are stored exactly
                                       // as given, without trimming.
                                       if (ExpenseLineRetNode.InnerText.Length > 36)
                                       { objCheckList.ExpTxnLineID[expCount] = ExpenseLineRetNode.InnerText.Remove(36, ExpenseLineRetNode.InnerText.Length - 36).Trim(); }
                                       else
                                       { objCheckList.ExpTxnLineID[expCount] = ExpenseLineRetNode.InnerText; }
                                   }
                                   // Only the account's FullName goes into the expense slot at
                                   // expCount. An expense line without an AccountRef leaves that
                                   // slot null.
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                   {
                                       foreach (XmlNode SaleRepRefNode in ExpenseLineRetNode.ChildNodes)
                                       {
                                           if (SaleRepRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ExpAccountfullName[expCount] = SaleRepRefNode.InnerText;
                                           }
                                       }
                                   }
                                   // An unparsable expense amount throws and leaves the method.
                                   // Checks already added in this call stay in the collection.
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.Amount.ToString()))
                                   {
                                       objCheckList.ExpAmount[expCount] = Convert.ToDecimal(ExpenseLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                   }
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.Memo.ToString()))
                                   {
                                       objCheckList.ExpMemo[expCount] = ExpenseLineRetNode.InnerText;
                                   }
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                   {
                                       foreach (XmlNode ExpenseLineCustomerNode in ExpenseLineRetNode.ChildNodes)
                                       {
                                           if (ExpenseLineCustomerNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ExpCustomerFullName[expCount] = ExpenseLineCustomerNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                   {
                                       foreach (XmlNode ExpenseLineCustomerNode in ExpenseLineRetNode.ChildNodes)
                                       {
                                           if (ExpenseLineCustomerNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ExpClassName[expCount] = ExpenseLineCustomerNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                   {
                                       foreach (XmlNode ExpenseLineCustomerNode in ExpenseLineRetNode.ChildNodes)
                                       {
                                           if (ExpenseLineCustomerNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ExpSalesTaxCodefullName[expCount] = ExpenseLineCustomerNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ExpenseLineRetNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                   {
                                       objCheckList.ExpBillableStatus[expCount] = ExpenseLineRetNode.InnerText;
                                   }
                               }
                               // The counter advances once per ExpenseLineRet, even if none of its
                               // children matched. Slot n therefore always describes the (n+1)th
                               // expense line of the check.
                               expCount++;
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                           {
                               foreach (XmlNode ItemLineRetNode in CheckRetNode.ChildNodes)
                               {
                                   // The same 36-character cut used for expense lines applies to
                                   // item line IDs.
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                   {
                                       if (ItemLineRetNode.InnerText.Length > 36)
                                       { objCheckList.ItemTxnLineID[ItemCount] = ItemLineRetNode.InnerText.Remove(36, ItemLineRetNode.InnerText.Length - 36).Trim(); }
                                       else
                                       { objCheckList.ItemTxnLineID[ItemCount] = ItemLineRetNode.InnerText; }
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                   {
                                       foreach (XmlNode ItemRefNode in ItemLineRetNode.ChildNodes)
                                       {
                                           // The FullName tag name for item references comes from
                                           // QBBillList, which works because only the member's
                                           // string name is compared.
                                           if (ItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                           {
                                               objCheckList.ItemFullName[ItemCount] = ItemRefNode.InnerText;
                                           }
                                       }
                                   }
                                   // Desc, Quantity, UOM and Cost share the ItemCount index with
                                   // the item amount and references. A caller reads one item line
                                   // by taking the same index across all these arrays.
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.Desc.ToString()))
                                   {
                                       objCheckList.Desc[ItemCount] = ItemLineRetNode.InnerText;
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                   {
                                       // Quantity and Cost are parsed with the invariant culture
                                       // and are not guarded. Text they cannot parse ends the call
                                       // the same way a bad amount does.
                                       objCheckList.Quantity[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                   {
                                       objCheckList.UOM[ItemCount] = ItemLineRetNode.InnerText;
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.Cost.ToString()))
                                   {
                                       objCheckList.Cost[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.Amount.ToString()))
                                   {
                                       objCheckList.ItemAmount[ItemCount] = Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                   {
                                       foreach (XmlNode ItemLineCustomerRefNode in ItemLineRetNode.ChildNodes)
                                       {
                                           if (ItemLineCustomerRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ItemCustomerFullName[ItemCount] = ItemLineCustomerRefNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                   {
                                       foreach (XmlNode ItemLineClassRefNode in ItemLineRetNode.ChildNodes)
                                       {
                                           if (ItemLineClassRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ItemClassFullName[ItemCount] = ItemLineClassRefNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                   {
                                       foreach (XmlNode ItemLineSalesTaxCodeRefNode in ItemLineRetNode.ChildNodes)
                                       {
                                           if (ItemLineSalesTaxCodeRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ItemSalesTaxCodeFullName[ItemCount] = ItemLineSalesTaxCodeRefNode.InnerText;
                                           }
                                       }
                                   }
                                   if (ItemLineRetNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                   {
                                       objCheckList.ItemBillableStatus[ItemCount] = ItemLineRetNode.InnerText;
                                   }
                               }
                               // The counter moves once per ItemLineRet that is a direct child of
                               // the check. Item lines inside groups are not counted here; they
                               // use regCount instead.
                               ItemCount++;
                           }
                           if (CheckRetNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                           {
                               // regCount carries on across the ItemGroupLineRet elements, so the
                               // nested lines of each group follow those of the previous group in
                               // the GroupLine arrays.
                               foreach (XmlNode ItemGroupRetNode in CheckRetNode.ChildNodes)
                               {
                                   // A group's own line ID goes into the per-group array at
                                   // groupcount. The IDs of its nested lines go into
                                   // GroupLineTxnLineID further down.
                                   if (ItemGroupRetNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                   {
                                       if (ItemGroupRetNode.InnerText.Length > 36)
                                       { objCheckList.GroupTxnLineID[groupcount] = ItemGroupRetNode.InnerText.Remove(36, ItemGroupRetNode.InnerText.Length - 36).Trim(); }
                                       else
                                       { objCheckList.GroupTxnLineID[groupcount] = ItemGroupRetNode.InnerText; }
                                   }
                                   // ItemGroupFullName is indexed by groupcount, so slot n names
                                   // the (n+1)th group of the check.
                                   if (ItemGroupRetNode.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                   {
                                       foreach (XmlNode ItemGroupRefNode in ItemGroupRetNode.ChildNodes)
                                       {
                                           if (ItemGroupRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                           {
                                               objCheckList.ItemGroupFullName[groupcount] = ItemGroupRefNode.InnerText;
                                           }
                                       }
                                   }
                                   // Each nested ItemLineRet fills one regCount slot in all the
                                   // GroupLine arrays. It mirrors the top-level item line fields,
                                   // except that it stores no billable status per group.
                                   if (ItemGroupRetNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                   {
                                       foreach (XmlNode GroupItemRetNode in ItemGroupRetNode.ChildNodes)
                                       {
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                           {
                                               // The same 36-character cut applied to other line
                                               // IDs is used for nested lines.
                                               if (GroupItemRetNode.InnerText.Length > 36)
                                               { objCheckList.GroupLineTxnLineID[regCount] = GroupItemRetNode.InnerText.Remove(36, GroupItemRetNode.InnerText.Length - 36).Trim(); }
                                               else
                                               { objCheckList.GroupLineTxnLineID[regCount] = GroupItemRetNode.InnerText; }
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                           {
                                               foreach (XmlNode ItemRefNode in GroupItemRetNode.ChildNodes)
                                               {
                                                   if (ItemRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                   {
                                                       objCheckList.GroupLineItemFullName[regCount] = ItemRefNode.InnerText;
                                                   }
                                               }
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.Desc.ToString()))
                                           {
                                               objCheckList.GroupLineDesc[regCount] = GroupItemRetNode.InnerText;
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                           {
                                               // Nested quantities, costs and amounts are parsed
                                               // the same way as top-level item lines and are not
                                               // guarded either.
                                               objCheckList.GroupLineQuantity[regCount] = Convert.ToDecimal(GroupItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                           {
                                               objCheckList.GroupLineUOM[regCount] = GroupItemRetNode.InnerText;
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.Cost.ToString()))
                                           {
                                               objCheckList.GroupLineCost[regCount] = Convert.ToDecimal(GroupItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.Amount.ToString()))
                                           {
                                               objCheckList.GroupLineAmount[regCount] = Convert.ToDecimal(GroupItemRetNode.InnerText, CultureInfo.InvariantCulture);
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                           {
                                               foreach (XmlNode GroupItemLineCustomerRefNode in GroupItemRetNode.ChildNodes)
                                               {
                                                   if (GroupItemLineCustomerRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                   {
                                                       objCheckList.GroupLineCustomerFullName[regCount] = GroupItemLineCustomerRefNode.InnerText;
                                                   }
                                               }
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                           {
                                               foreach (XmlNode GroupItemLineClassRefNode in GroupItemRetNode.ChildNodes)
                                               {
                                                   if (GroupItemLineClassRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                   {
                                                       objCheckList.GroupLineClassFullName[regCount] = GroupItemLineClassRefNode.InnerText;
                                                   }
                                               }
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                           {
                                               foreach (XmlNode GroupItemLineSalesTaxCodeRefNode in GroupItemRetNode.ChildNodes)
                                               {
                                                   if (GroupItemLineSalesTaxCodeRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                                   {
                                                       objCheckList.GroupLineSalesTaxCodeFullName[regCount] = GroupItemLineSalesTaxCodeRefNode.InnerText;
                                                   }
                                               }
                                           }
                                           if (GroupItemRetNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                           {
                                               objCheckList.GroupLineBillableStatus[regCount] = GroupItemRetNode.InnerText;
                                           }
                                       }
                                       // This links the nested line back to its group. For
                                       // example, group 0 with two lines and group 1 with one line
                                       // fill slots 0 and 1 with 0, and slot 2 with 1.
                                       objCheckList.GroupLineGroupIndex[regCount] = groupcount;
                                       // regCount advances only after the whole nested line has
                                       // been read, so all of that line's fields land in the same
                                       // slot.
                                       regCount++;

                                   }
                               }
                               // groupcount advances once per ItemGroupLineRet. Its value before
                               // the increment is the group index written for each of that group's
                               // nested lines.
                               groupcount++;
                           }
                       }
                       // The finished check is appended to this instance through
                       // Collection<CheckList>.Add. Checks appear in the order their CheckRet
                       // elements occur in the reply.
                       this.Add(objCheckList);
                   }
                   else
                   {
                       // Returning null here discards the reference to this collection for the
                       // caller. The checks parsed before the cancellation remain in the instance
                       // itself.
                       return null;
                   }
               } outputXMLDoc.RemoveAll();
           }
           // The same instance is returned, not a copy. Its contents include every check parsed by
           // this call plus anything it held before.
           return this;

       }

    }
}
