/*
 * Queries the company file for credit card charges in a date and reference range, parses the XML
 * response, and appends one CreditCardChargeList per CreditCardChargeRet element to this
 * collection. Each charge's direct child elements are walked once. Header elements are copied into
 * scalar properties. ExpenseLineRet, ItemLineRet and ItemGroupLineRet children fill parallel
 * arrays through three position counters, and a fourth counter tracks item lines nested inside
 * groups. Before each charge the loop checks the background worker of the open TransactionImporter
 * form, so a cancel request stops the load and the method returns null. Numbers are parsed with
 * the invariant culture, and dates are reformatted by region name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using TransactionImporter;
using BriveVel;

namespace Streams
{
    /// <summary>
    /// Holds the charges built by PopulateCreditCardChargeList, one per CreditCardChargeRet
    /// element.
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Requests credit card charges for the given date and reference range from the company
        /// file. It turns each returned charge into a CreditCardChargeList with header fields and
        /// index-aligned arrays for expense, item and group lines.
        /// </summary>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {

            // Declared once outside the charge loop, but a new instance is assigned for every
            // charge before any field is written. As a result, no two records share arrays or
            // header values.
            CreditCardChargeList objCreditCardChargeList;
            // Starts empty and is replaced by the query response on the next statement. The
            // empty-string test below reads this local, not the instance member of the same name
            // set later through this.XmlFileData.
            string XmlFileData = string.Empty;
            // Passes the request name CreditCardChargeQueryRq and every filter argument through
            // unchanged. How the range and entity filter are applied is up to
            // GetListFromQuickBook; only its returned text is used here.
            XmlFileData = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum,entityFilter);
            // The worker is taken from the open TransactionImporter form. That form must be open
            // while this runs, so that cancellation from the UI can be seen here.
            TransactionImporter.TransactionImporter obj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Application.OpenForms returns null for a name with no open form. The cast then gives
            // null, and reading backgroundWorkerQBItemLoader throws after the query has already
            // run but before any parsing.
            BackgroundWorker objbackgroundWorker = obj.backgroundWorkerQBItemLoader;

            // An empty response skips all parsing, and the collection is returned unchanged.
            if (XmlFileData != string.Empty)
            {
                // The document is local to this call, so nothing of the parsed tree outlives the
                // method except the values copied into the records.
                XmlDocument XMLDoc = new XmlDocument();
                // LoadXml throws XmlException for text that is not well-formed XML. That exception
                // leaves the method before any charge is added.
                XMLDoc.LoadXml(XmlFileData);
                // Runs only after LoadXml succeeded, so the stored raw response is replaced only
                // by text that parsed as XML.
                this.XmlFileData = XmlFileData;
                // Holds the region name that the TxnDate branch compares against; it starts empty
                // and is set on the following statement.
                string regionName = string.Empty;
                // The region name is read once per call and reused for every TxnDate in the
                // response.
                regionName = RegionInfo.CurrentRegion.EnglishName;
                // GetElementsByTagName matches at any depth. Each matched element becomes one
                // CreditCardChargeList record.
                XmlNodeList CreditCardChargeRetNodeList = XMLDoc.GetElementsByTagName(QBCreditCardChargeList.CreditCardChargeRet.ToString());
                // Iterates in document order, so charges are added to the collection in the order
                // the response lists them. The node list is only read inside the loop, never
                // changed.
                foreach (XmlNode CreditCardChargeRetNodes in CreditCardChargeRetNodeList)
                {
                    // Cancellation is checked once per charge, before any of its fields are read.
                    // A charge that has started parsing is always finished and added before the
                    // next check.
                    if (!objbackgroundWorker.CancellationPending)
                    {
                        // All three line counters restart at zero for every charge, so each
                        // record's arrays are filled from slot 0 no matter how many charges came
                        // before.
                        int Expindex = 0;
                        // Counts only ItemLineRet children directly under the charge. Item lines
                        // inside a group are counted by ItemGrpLineID instead.
                        int Itemindex = 0;
                        // Counts ItemGroupLineRet children. Its value is also copied into
                        // GroupLineGroupIndex to tie each nested item line to its group.
                        int Grpindex = 0;
                        // Indexes the GroupLine arrays. It is shared by all groups of one charge
                        // and reset only when the next charge starts.
                        int ItemGrpLineID = 0;
                        // The relative path ItemGroupLineRet/ItemLineRet matches item lines
                        // exactly one level inside each group of this charge. A group can hold
                        // more lines than the charge has children. For example, 5 children with
                        // two groups of 4 and 3 item lines give a match count of 7, so
                        // groupLineSize is Max(5, 7) = 7 and ItemGrpLineID can reach 6 within the
                        // arrays.
                        int groupLineSize = Math.Max(CreditCardChargeRetNodes.ChildNodes.Count, CreditCardChargeRetNodes.SelectNodes(QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        // Header properties stay at the new instance's starting values until a
                        // matching child element is read. A charge with no Memo element, for
                        // example, never has Memo assigned here.
                        objCreditCardChargeList = new CreditCardChargeList();
                        // Every per-line array is sized by the number of child elements of this
                        // charge. Each expense, item or group line is itself one child element, so
                        // no line index can go past the array length. For example, a charge with 9
                        // children has at most 9 line slots, even if only 2 are used. The
                        // GroupLine arrays get groupLineSize slots, enough for every item line
                        // nested in the charge's groups.
                        objCreditCardChargeList.Cost = new Nullable<decimal>[CreditCardChargeRetNodes.ChildNodes.Count];
                        // Desc and Cost belong to item lines directly under the charge and are
                        // indexed by Itemindex, even though they lack the Item prefix.
                        objCreditCardChargeList.Desc = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpAmount = new Nullable<decimal>[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpBillableStatus = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpMemo = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        // The arrays sized by groupLineSize are indexed by ItemGrpLineID. The
                        // remaining arrays use Expindex, Itemindex or Grpindex.
                        objCreditCardChargeList.GroupLineAmount = new Nullable<decimal>[groupLineSize];
                        objCreditCardChargeList.GroupLineBillableStatus = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineCost = new Nullable<decimal>[groupLineSize];
                        objCreditCardChargeList.GroupLineDesc = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineQuantity = new Nullable<decimal>[groupLineSize];
                        objCreditCardChargeList.GroupLineTxnLineID = new string[groupLineSize];
                        // Nullable, so a slot that no nested line reaches stays null instead of
                        // reading as group 0.
                        objCreditCardChargeList.GroupLineGroupIndex = new int?[groupLineSize];
                        objCreditCardChargeList.GroupLineUOM = new string[groupLineSize];
                        // Holds one entry per group, indexed by Grpindex. The number of groups can
                        // never exceed the child count that sizes this array.
                        objCreditCardChargeList.GroupTxnLineID = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ItemAmount = new Nullable<decimal>[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ItemBillableStatus = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        // Quantity and UOM on the following lines are item line fields as well and
                        // are written at Itemindex.
                        objCreditCardChargeList.ItemTxnLineID = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.Quantity = new Nullable<decimal>[CreditCardChargeRetNodes.ChildNodes.Count];
                        // The Exp arrays from here on are written only inside the ExpenseLineRet
                        // branch, at Expindex.
                        objCreditCardChargeList.ExpAccountfullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpClassName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpCustomerFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpSalesTaxCodefullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ExpTxnLineID = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.GroupLineClassFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineCustomerFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineItemFullName = new string[groupLineSize];
                        objCreditCardChargeList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        objCreditCardChargeList.ItemClassFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ItemCustomerFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ItemFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        // Sits among the item arrays but is written with Grpindex, once per group,
                        // from the ItemGroupRef name.
                        objCreditCardChargeList.ItemGroupFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.ItemSalesTaxCodeFullName = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        objCreditCardChargeList.UOM = new string[CreditCardChargeRetNodes.ChildNodes.Count];
                        // Each child is tested against every tag name in turn through independent
                        // if statements, not an else chain. Names are compared with string.Equals,
                        // so a match must be exact in case and include any prefix. A child that
                        // matches no tag is skipped without effect.
                        foreach (XmlNode CreditCardChargeRetNode in CreditCardChargeRetNodes.ChildNodes)
                        {
                            //CreditCardChargeRetNode Loop
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.TxnID.ToString()))
                            {
                                // If a header tag appears more than once in a charge, each later
                                // element overwrites the earlier value, so the last one wins. The
                                // same holds for every scalar header field below.
                                objCreditCardChargeList.TxnID = CreditCardChargeRetNode.InnerText;
                            }
                          
                            // Only the FullName child of the reference is read. Any other child of
                            // AccountRef is ignored.
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (XmlNode txnNodeInfo in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objCreditCardChargeList.AccountFullName = txnNodeInfo.InnerText;
                                    }
                                }
                            }
                            // The payee is read the same way as AccountRef: the name comes from
                            // FullName and nothing else is kept.
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode txnNodeInfo in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objCreditCardChargeList.PayeeEntityFullName = txnNodeInfo.InnerText;
                                    }
                                }
                            }
                            //Modified for Displaying Date based on Region Settings
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                // If the text cannot be converted to a date, the raw text is
                                // stored unchanged, so a malformed date never stops the load.
                                try
                                {
                                    // Convert.ToDateTime parses the text with the current culture.
                                    // A failure of any kind is caught below instead of ending the
                                    // load.
                                    DateTime SrcDate = Convert.ToDateTime(CreditCardChargeRetNode.InnerText);
                                    // The date pattern depends only on the region's English name.
                                    // Any region other than "United States" gets day-first order.
                                    // For example, 2014-03-07 becomes 03/07/2014 for the United
                                    // States and 07/03/2014 elsewhere.
                                    if (regionName == "United States")
                                    {
                                        // The result is a string, so TxnDate holds formatted text
                                        // rather than a DateTime.
                                        objCreditCardChargeList.TxnDate = SrcDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        objCreditCardChargeList.TxnDate = SrcDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The fallback stores the text exactly as received. TxnDate
                                    // may therefore hold either a reformatted date or the raw
                                    // value, and consumers cannot assume a single pattern.
                                    objCreditCardChargeList.TxnDate = CreditCardChargeRetNode.InnerText;
                                }
                            }


                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture. Amounts that fail to
                                // convert throw, and the exception leaves this method.
                                objCreditCardChargeList.Amount = new Nullable<decimal>(Convert.ToDecimal(CreditCardChargeRetNode.InnerText, CultureInfo.InvariantCulture));
                            }
                            
                            // The currency name is taken from FullName in the same way as the
                            // other header references.
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode txnNodeInfo in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        objCreditCardChargeList.CurrencyFullName = txnNodeInfo.InnerText;
                                    }
                                }
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.ExchangeRate.ToString()))
                            {
                                // Parsed with the invariant culture, so text such as 1.25 gives
                                // 1.25 whatever the user's culture is. Empty or non-numeric text
                                // throws a FormatException that leaves the method.
                                objCreditCardChargeList.ExchangeRate = new Nullable<decimal>(Convert.ToDecimal(CreditCardChargeRetNode.InnerText, CultureInfo.InvariantCulture));
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                            {
                                // Uses the same invariant parsing, and the same exception
                                // behavior, as ExchangeRate.
                                objCreditCardChargeList.AmountInHomeCurrency = new Nullable<decimal>(Convert.ToDecimal(CreditCardChargeRetNode.InnerText, CultureInfo.InvariantCulture));
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.RefNumber.ToString()))
                            {
                                // Stored as text, so a reference number with leading zeros or
                                // letters keeps its exact form.
                                objCreditCardChargeList.RefNumber = CreditCardChargeRetNode.InnerText;
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                            {
                                objCreditCardChargeList.Memo = CreditCardChargeRetNode.InnerText;
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.IsTaxIncluded.ToString()))
                            {
                                // Kept as the raw element text, for example true or false as
                                // written in the response, rather than converted to a bool.
                                objCreditCardChargeList.IsTaxIncluded = CreditCardChargeRetNode.InnerText;
                            }
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode txnNodeInfo in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                    {
                                        // This header SalesTaxCodeRef is separate from the
                                        // per-line SalesTaxCodeRef elements. Each branch looks
                                        // only at the children of its own node, so the two never
                                        // overwrite each other.
                                        objCreditCardChargeList.SalesTaxCodeFullName = txnNodeInfo.InnerText;
                                    }
                                }
                            }
                            //ExpenseLineRet
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                // Walks the children of one expense line. Tags that also occur in
                                // the header, such as Amount and Memo, are matched here but
                                // written into the Exp arrays at Expindex, never into the header
                                // properties.
                                foreach (XmlNode ExpenseLineRetNode in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (ExpenseLineRetNode.InnerText.Length > 36)
                                        {
                                            // Keeps only the first 36 characters, then trims
                                            // trailing spaces. For example, a 40-character ID
                                            // becomes its first 36 characters, and a 36-character
                                            // ID is kept whole by the else branch.
                                            objCreditCardChargeList.ExpTxnLineID[Expindex] = ExpenseLineRetNode.InnerText.Remove(36, ExpenseLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // IDs of 36 characters or fewer are stored exactly as
                                            // received. Only the shortened branch calls Trim.
                                            objCreditCardChargeList.ExpTxnLineID[Expindex] = ExpenseLineRetNode.InnerText;
                                        }
                                    }

                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ExpenseLineRetNode.ChildNodes)
                                        {
                                            // Expense account names are matched against the
                                            // FullName tag through QBCheckList. The same element
                                            // name is used under each Ref node.
                                            if (txnNodeInfo.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ExpAccountfullName[Expindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // A malformed expense amount throws and leaves the method
                                        // partway through a charge, so that charge is never added
                                        // to the collection.
                                        objCreditCardChargeList.ExpAmount[Expindex] = new Nullable<decimal>(Convert.ToDecimal(ExpenseLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.Memo.ToString()))
                                    {
                                        // The expense memo goes to ExpMemo and stays separate from
                                        // the charge-level Memo.
                                        objCreditCardChargeList.ExpMemo[Expindex] = ExpenseLineRetNode.InnerText;
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // The customer, class and sales tax references of an
                                                // expense line each keep only their FullName, at the
                                                // same Expindex slot.
                                                objCreditCardChargeList.ExpCustomerFullName[Expindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ExpClassName[Expindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ExpenseLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ExpSalesTaxCodefullName[Expindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }

                                    if (ExpenseLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        // The billable status is stored as its raw text.
                                        objCreditCardChargeList.ExpBillableStatus[Expindex] = ExpenseLineRetNode.InnerText;
                                    }
                                    
                                }
                                // Expindex advances once per ExpenseLineRet element, after all of
                                // its fields are read. Every field of one expense line therefore
                                // lands at the same index across the Exp arrays.
                                Expindex++;
                            }
                            //ItemLineRet
                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                // Reads one item line that sits directly under the charge; every
                                // value is written at Itemindex.
                                foreach (XmlNode ItemLineRetNode in CreditCardChargeRetNode.ChildNodes)
                                {
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (ItemLineRetNode.InnerText.Length > 36)
                                        {
                                            // Applies the same 36-character cut and trim as for
                                            // expense line IDs.
                                            objCreditCardChargeList.ItemTxnLineID[Itemindex] = ItemLineRetNode.InnerText.Remove(36, ItemLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCreditCardChargeList.ItemTxnLineID[Itemindex] = ItemLineRetNode.InnerText;
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ItemFullName[Itemindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                    {
                                        // The item description goes to the Desc array, not to the
                                        // header Memo.
                                        objCreditCardChargeList.Desc[Itemindex] = ItemLineRetNode.InnerText;
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                    {
                                        // A line without a Quantity element leaves its slot null,
                                        // which keeps a missing quantity distinct from an explicit
                                        // 0.
                                        objCreditCardChargeList.Quantity[Itemindex] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                    {
                                        // UnitOfMeasure text is stored in the UOM array.
                                        objCreditCardChargeList.UOM[Itemindex] = ItemLineRetNode.InnerText;
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                    {
                                        objCreditCardChargeList.Cost[Itemindex] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                    {
                                        // The line amount goes to ItemAmount, separate from the
                                        // header Amount even though both come from the Amount tag.
                                        objCreditCardChargeList.ItemAmount[Itemindex] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                // The reference names of an item line are written at
                                                // the same Itemindex slot as its other fields.
                                                objCreditCardChargeList.ItemCustomerFullName[Itemindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ItemClassFullName[Itemindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ItemSalesTaxCodeFullName[Itemindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                    {
                                        objCreditCardChargeList.ItemBillableStatus[Itemindex] = ItemLineRetNode.InnerText;
                                    }
                                    
                                }
                                // Itemindex advances once per ItemLineRet element directly under
                                // the charge. The item arrays stay aligned by position in the same
                                // way as the expense arrays.
                                Itemindex++;
                            }

                            //ItemGroupLineRet


                            if (CreditCardChargeRetNode.Name.Equals(QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // ItemGrpLineID counts item lines inside the groups and carries on
                                // from the previous ItemGroupLineRet. Group line values are
                                // indexed by position across the whole charge, not within the
                                // current group.
                                foreach (XmlNode txnNode in CreditCardChargeRetNode.ChildNodes)
                                {
                                    // This is the TxnLineID of the group line itself. It is
                                    // written at Grpindex, while the IDs of lines inside the group
                                    // go to GroupLineTxnLineID.
                                    if (txnNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        if (txnNode.InnerText.Length > 36)
                                        {
                                            objCreditCardChargeList.GroupTxnLineID[Grpindex] = txnNode.InnerText.Remove(36, txnNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            objCreditCardChargeList.GroupTxnLineID[Grpindex] = txnNode.InnerText;
                                        }
                                    }
                                    // The group name is written once per group, at Grpindex.
                                    if (txnNode.Name.Equals(QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode txnNodeInfo in txnNode.ChildNodes)
                                        {
                                            if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                            {
                                                objCreditCardChargeList.ItemGroupFullName[Grpindex] = txnNodeInfo.InnerText;
                                            }
                                        }
                                    }
                                    //Grp item loop
                                    if (txnNode.Name.Equals(QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        // Each nested ItemLineRet is read like a top-level item
                                        // line, but every value goes to the GroupLine arrays at
                                        // ItemGrpLineID.
                                        foreach (XmlNode ItemLineRetNode in txnNode.ChildNodes)
                                        {
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                if (ItemLineRetNode.InnerText.Length > 36)
                                                {
                                                    // Applies the same 36-character cut and trim rule as
                                                    // the other line IDs.
                                                    objCreditCardChargeList.GroupLineTxnLineID[ItemGrpLineID] = ItemLineRetNode.InnerText.Remove(36, ItemLineRetNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    objCreditCardChargeList.GroupLineTxnLineID[ItemGrpLineID] = ItemLineRetNode.InnerText;
                                                }
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                                {
                                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objCreditCardChargeList.GroupLineItemFullName[ItemGrpLineID] = txnNodeInfo.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Desc.ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineDesc[ItemGrpLineID] = ItemLineRetNode.InnerText;
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Quantity.ToString()))
                                            {
                                                // Nested quantities are also parsed with the
                                                // invariant culture. A missing one leaves its slot
                                                // null.
                                                objCreditCardChargeList.GroupLineQuantity[ItemGrpLineID] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineUOM[ItemGrpLineID] = ItemLineRetNode.InnerText;
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Cost.ToString()))
                                            {
                                                objCreditCardChargeList.GroupLineCost[ItemGrpLineID] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.Amount.ToString()))
                                            {
                                                // The nested amount goes to GroupLineAmount,
                                                // separate from both the header Amount and
                                                // ItemAmount.
                                                objCreditCardChargeList.GroupLineAmount[ItemGrpLineID] = new Nullable<decimal>(Convert.ToDecimal(ItemLineRetNode.InnerText, CultureInfo.InvariantCulture));
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                                {
                                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objCreditCardChargeList.GroupLineCustomerFullName[ItemGrpLineID] = txnNodeInfo.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                                {
                                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objCreditCardChargeList.GroupLineClassFullName[ItemGrpLineID] = txnNodeInfo.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode txnNodeInfo in ItemLineRetNode.ChildNodes)
                                                {
                                                    if (txnNodeInfo.Name.Equals(QBCreditCardChargeList.FullName.ToString()))
                                                    {
                                                        objCreditCardChargeList.GroupLineSalesTaxCodeFullName[ItemGrpLineID] = txnNodeInfo.InnerText;
                                                    }
                                                }
                                            }
                                            if (ItemLineRetNode.Name.Equals(QBCreditCardChargeList.BillableStatus.ToString()))
                                            {
                                                // The billable status of a nested line is kept as
                                                // raw text, like the top-level status fields.
                                                objCreditCardChargeList.GroupLineBillableStatus[ItemGrpLineID] = ItemLineRetNode.InnerText;
                                            }


                                        }
                                        // Records which group the nested line belongs to by the
                                        // group's position. For a first group with 2 item lines
                                        // and a second with 1, GroupLineGroupIndex becomes [0, 0,
                                        // 1] and GroupLineTxnLineID fills slots 0 to 2. Slots past
                                        // the last nested line stay null.
                                        objCreditCardChargeList.GroupLineGroupIndex[ItemGrpLineID] = Grpindex;
                                        // Advances after each nested ItemLineRet in the group, so
                                        // the next nested line writes to the next slot of the
                                        // GroupLine arrays.
                                        ItemGrpLineID++;

                                    }
                                }
                                // Grpindex advances once per ItemGroupLineRet, so GroupTxnLineID
                                // and ItemGroupFullName hold one entry per group, in document
                                // order.
                                Grpindex++;
                            }
                            
                        }

                      // Each charge is added even when it has no line elements. In that case its
                      // line arrays keep only null entries.
                      Add(objCreditCardChargeList);
                       
                            
                    }
                    else
                    {
                        // When cancellation is requested, the method returns null instead of the
                        // collection. Callers must treat null as a cancelled load. Charges already
                        // added stay in this instance.
                        return null;
                    }
                }

                // Clears the parsed document after all charges have been read. The records already
                // built hold their own strings and values.
                XMLDoc.RemoveAll();
            }
            // Returns this same instance. Repeated calls keep adding to it, so results from
            // earlier calls stay in the collection.
            return this;
        }
    }
   
}
