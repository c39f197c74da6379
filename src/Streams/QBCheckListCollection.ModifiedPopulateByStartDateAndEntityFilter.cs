/*
 * Fetches cheque transactions from QuickBooks through
 * QBCommonUtilities.ModifiedGetListFromQuickBook, using a "CheckQueryRq" request with the given
 * file, date range and entity filter. It then turns every CheckRet element in the XML response
 * into a CheckList and appends it to this collection. Each cheque gets header values copied from
 * its direct child elements. It also gets parallel per-line arrays for expense lines, item lines,
 * item groups and the item lines nested inside those groups. Before each cheque the loader
 * background worker on the open TransactionImporter form is checked, and a pending cancellation
 * makes the method return null. Otherwise the method returns the collection itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Streams
{
    public partial class QBCheckListCollection : System.Collections.ObjectModel.Collection<CheckList>
    {
        /// <summary>
        /// Appends to the existing contents and does not clear them, so calling it twice on the
        /// same instance yields the cheques of both responses. An empty response adds nothing and
        /// returns this unchanged, and a cancellation returns null. The TransactionImporter form
        /// must be open, because a missing form gives a null reference when its background worker
        /// is read.
        /// </summary>
        public Collection<CheckList> ModifiedPopulateCheckList(string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            //Defining QuikBook query request makro in XML format
            string input = string.Empty;
            // The whole response arrives as one XML string. An empty string means nothing is
            // parsed, and the method falls through to return the collection as it is.
            input = QBCommonUtilities.ModifiedGetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // Declared once but replaced by a fresh instance for every cheque, so no values carry
            // over from one cheque to the next.
            CheckList iItemNonInventory;

            //Gets reference to the current main form
            TransactionImporter.TransactionImporter mainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            //Gets reference to backgroud worker
            BackgroundWorker bw = mainForm.backgroundWorkerQBItemLoader;

            // Holds the parsed response only for the length of this call. It is emptied again
            // after the last cheque is read.
            XmlDocument outputXMLDoc = new XmlDocument();

            //Get current region
            string currentRegion = string.Empty;
            // Read once per call and used only to choose the text format of each cheque's TxnDate.
            currentRegion = RegionInfo.CurrentRegion.EnglishName;

            #region Get the requested data and populate it in an object

            // Only a non-empty response is parsed. LoadXml throws an XmlException on malformed
            // text, and nothing here catches it.
            if (input != string.Empty)
            {
                //Load the response XML string into xmldocument
                outputXMLDoc.LoadXml(input);
                // Keeps the raw response text in XmlFileData, replacing whatever an earlier call
                // left there.
                XmlFileData = input;

                //Query and insert results recursively
                XmlNodeList XItemNonInventoryRetNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBCheckList.CheckRet.ToString());
                // GetElementsByTagName matches elements of that name at any depth, in document
                // order, so cheques are added in the order the response lists them.
                foreach (XmlNode resultNode in XItemNonInventoryRetNodeList)
                {
                    //Check if background worker is cancelled
                    if (!bw.CancellationPending)
                    {
                        // Each counter is the next free slot in its own set of arrays and restarts
                        // at zero for every cheque. itrfExp serves expense lines, itrfItem serves
                        // direct item lines, itrfGroup serves item groups, and itrfGroupLine
                        // serves item lines nested in groups.
                        int itrfExp = 0, itrfItem = 0, itrfGroup = 0, itrfGroupLine = 0;
                        // Takes the larger of the cheque's child count and the number of item
                        // lines nested one level inside its item groups. For example, a cheque
                        // with 10 children and two groups of 7 nested lines each gives max(10, 14)
                        // = 14 slots.
                        int itrfGroupLineSize = Math.Max(resultNode.ChildNodes.Count, resultNode.SelectNodes(BriveVel.QBCheckList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBCheckList.ItemLineRet.ToString()).Count);
                        // A new record is created only after the cancellation check passes, so a
                        // cancelled run never builds a partial cheque.
                        iItemNonInventory = new CheckList();

                        #region initiate arrays
                        // Every per-line array is sized to the cheque's child element count, which
                        // is always at least the number of line elements of any one kind. For
                        // example, a cheque with 12 children gets arrays of length 12 even if it
                        // has only 2 expense lines, and the slots past the last line stay null.
                        // The GroupLine arrays also hold every item line nested in the groups, if
                        // those are more.
                        iItemNonInventory.Cost = new decimal?[resultNode.ChildNodes.Count];
                        // Cost and Desc are filled from direct item lines and share the itrfItem
                        // index with Quantity, UOM and the Item arrays.
                        iItemNonInventory.Desc = new string[resultNode.ChildNodes.Count];

                        // The Exp arrays are all written at the same itrfExp slot, so slot n of
                        // each describes the nth expense line of the cheque.
                        iItemNonInventory.ExpAmount = new decimal?[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpAccountfullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpBillableStatus = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpClassName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpCustomerFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpMemo = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpSalesTaxCodefullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ExpTxnLineID = new string[resultNode.ChildNodes.Count];

                        // The GroupLine arrays are indexed by itrfGroupLine, which runs over the
                        // nested item lines of all groups together rather than per group.
                        iItemNonInventory.GroupLineAmount = new decimal?[itrfGroupLineSize];
                        iItemNonInventory.GroupLineBillableStatus = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineClassFullName = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineCost = new decimal?[itrfGroupLineSize];
                        iItemNonInventory.GroupLineCustomerFullName = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineDesc = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineItemFullName = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineQuantity = new decimal?[itrfGroupLineSize];
                        iItemNonInventory.GroupLineSalesTaxCodeFullName = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineTxnLineID = new string[itrfGroupLineSize];
                        iItemNonInventory.GroupLineGroupIndex = new int?[itrfGroupLineSize];
                        iItemNonInventory.GroupLineUOM = new string[itrfGroupLineSize];
                        // This array is indexed by group number, not by nested line. Groups are
                        // direct children, so the child count is always enough.
                        iItemNonInventory.GroupTxnLineID = new string[resultNode.ChildNodes.Count];

                        // Slot n of every Item array describes the nth direct item line, in the
                        // order the lines appear under the cheque.
                        iItemNonInventory.ItemAmount = new decimal?[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemBillableStatus = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemClassFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemCustomerFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemGroupFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemSalesTaxCodeFullName = new string[resultNode.ChildNodes.Count];
                        iItemNonInventory.ItemTxnLineID = new string[resultNode.ChildNodes.Count];

                        // Like Cost and Desc, these two arrays hold direct item lines only. Nested
                        // group lines use GroupLineQuantity and GroupLineUOM instead.
                        iItemNonInventory.Quantity = new decimal?[resultNode.ChildNodes.Count];
                        iItemNonInventory.UOM = new string[resultNode.ChildNodes.Count];
                        #endregion
                        // Only direct children are examined, each against every known element
                        // name. Names are compared with a case-sensitive ordinal match against the
                        // ToString text of the BriveVel.QBCheckList members, and unmatched
                        // elements are ignored.
                        foreach (XmlNode childNode in resultNode.ChildNodes)
                        {
                            //Transaction details
                            if (childNode.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                            {
                                // A repeated element simply overwrites the earlier value, so the
                                // last occurrence wins. The same holds for every single-valued
                                // header field below.
                                iItemNonInventory.TxnID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                            {
                                // Only the FullName child of the reference is kept. Any other
                                // child of AccountRef is ignored.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        iItemNonInventory.AccountFullName = node.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.PayeeEntityRef.ToString()))
                            {
                                // Only the payee's FullName is stored. If the reference has no
                                // FullName child, PayeeEntityFullName keeps its previous value.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        iItemNonInventory.PayeeEntityFullName = node.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                            {
                                // Kept as the exact text of the element, with no trimming or
                                // conversion.
                                iItemNonInventory.RefNumber = childNode.InnerText;
                            }
                            // TxnDate is re-formatted as month-first text only when the region
                            // English name is exactly "United States", and as day-first text
                            // otherwise. For example, 2015-03-07 becomes "03/07/2015" or
                            // "07/03/2015".
                            if (childNode.Name.Equals(BriveVel.QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture's rules,
                                    // and any failure is handled by the catch below.
                                    DateTime newTxnDate = Convert.ToDateTime(childNode.InnerText);
                                    // The comparison is an exact, case-sensitive string match
                                    // against the region's English name.
                                    if (currentRegion == "United States")
                                    {
                                        iItemNonInventory.TxnDate = newTxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        iItemNonInventory.TxnDate = newTxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When the text cannot be read as a date, the raw element text
                                    // is kept unchanged, so TxnDate may hold either format or the
                                    // original string.
                                    iItemNonInventory.TxnDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                            {
                                // The invariant culture makes "1234.56" read as 1234.56 whatever
                                // the machine's locale. Text that does not parse throws out of the
                                // method, leaving earlier cheques already added to the collection.
                                iItemNonInventory.Amount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                    {
                                        // As with the other references, only the FullName child is
                                        // copied.
                                        iItemNonInventory.CurrencyFullName = node.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.ExchangeRate.ToString()))
                            {
                                // Parsed with the invariant culture, like every numeric field
                                // here, so the decimal point is always a dot.
                                iItemNonInventory.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                // Stored separately from Amount. The code does not check whether
                                // the two amounts agree with ExchangeRate.
                                iItemNonInventory.AmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                            {
                                // The header memo. Each expense line has its own memo, stored in
                                // ExpMemo.
                                iItemNonInventory.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.Address.ToString()))
                            {
                                // Each of the five address lines goes to its own property. Other
                                // children of the address, and absent lines, leave those
                                // properties untouched.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.Addr1.ToString()))
                                    {
                                        iItemNonInventory.Address1 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Addr2.ToString()))
                                    {
                                        iItemNonInventory.Address2 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Addr3.ToString()))
                                    {
                                        iItemNonInventory.Address3 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Addr4.ToString()))
                                    {
                                        iItemNonInventory.Address4 = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Addr5.ToString()))
                                    {
                                        iItemNonInventory.Address5 = node.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.IsToBePrinted.ToString()))
                            {
                                // Kept as the raw element text rather than converted to a Boolean.
                                iItemNonInventory.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.IsTaxIncluded.ToString()))
                            {
                                // Also kept as raw text, so callers compare strings rather than
                                // Booleans.
                                iItemNonInventory.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBCheckList.LinkedTxn.ToString()))
                            {
                                // Only one linked transaction fits in these two fields. If a
                                // cheque has several LinkedTxn children, each overwrites the last,
                                // and the values of the final one remain.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.TxnID.ToString()))
                                    {
                                        iItemNonInventory.LinkedTxnID = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.RefNumber.ToString()))
                                    {
                                        iItemNonInventory.LinkedRefNumber = node.InnerText;
                                    }
                                }
                            }
                            //Expense Line
                            if (childNode.Name.Equals(BriveVel.QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Every value found in this expense line is written to slot
                                // itrfExp of the matching Exp array.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        // An identifier longer than 36 characters is cut to its
                                        // first 36 characters and then trimmed, so a 40-character
                                        // value keeps characters 0 to 35. Shorter values are
                                        // stored untouched and untrimmed.
                                        if (node.InnerText.Length > 36)
                                        {
                                            iItemNonInventory.ExpTxnLineID[itrfExp] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            iItemNonInventory.ExpTxnLineID[itrfExp] = node.InnerText;
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ExpAccountfullName[itrfExp] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        // A missing Amount element leaves the slot null rather
                                        // than zero, which lets callers tell "absent" from "0".
                                        iItemNonInventory.ExpAmount[itrfExp] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Memo.ToString()))
                                    {
                                        iItemNonInventory.ExpMemo[itrfExp] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ExpCustomerFullName[itrfExp] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ExpClassName[itrfExp] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ExpSalesTaxCodefullName[itrfExp] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        iItemNonInventory.ExpBillableStatus[itrfExp] = node.InnerText;
                                    }
                                }
                                // Advanced once per expense line even when none of its children
                                // matched. The slots therefore stay in line order, and an empty
                                // line leaves an all-null slot.
                                itrfExp++;
                            }
                            //ItemLine
                            if (childNode.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                            {
                                // Direct item lines fill slot itrfItem across the Item arrays and
                                // the shared Cost, Desc, Quantity and UOM arrays.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (node.InnerText.Length > 36)
                                        {
                                            // The same 36-character cut and trim used for expense
                                            // lines is applied here.
                                            iItemNonInventory.ItemTxnLineID[itrfItem] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            iItemNonInventory.ItemTxnLineID[itrfItem] = node.InnerText;
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ItemFullName[itrfItem] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                    {
                                        iItemNonInventory.Desc[itrfItem] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                    {
                                        // Quantity, Cost and Amount are parsed independently. A
                                        // line may carry any subset of them, and the absent ones
                                        // stay null.
                                        iItemNonInventory.Quantity[itrfItem] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        iItemNonInventory.UOM[itrfItem] = node.InnerText;
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                    {
                                        iItemNonInventory.Cost[itrfItem] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                    {
                                        iItemNonInventory.ItemAmount[itrfItem] = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ItemCustomerFullName[itrfItem] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ItemClassFullName[itrfItem] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                iItemNonInventory.ItemSalesTaxCodeFullName[itrfItem] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                    {
                                        iItemNonInventory.ItemBillableStatus[itrfItem] = node.InnerText;
                                    }
                                }
                                // Advanced once per item line, so line n of the cheque always
                                // lands in slot n even when some of its fields are absent.
                                itrfItem++;
                            }
                            //Item Group Line
                            if (childNode.Name.Equals(BriveVel.QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // The group-line counter runs on across the groups of the cheque,
                                // so the lines of a second group follow those of the first.
                                foreach (XmlNode node in childNode.ChildNodes)
                                {
                                    if (node.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (node.InnerText.Length > 36)
                                        {
                                            // The group's own line identifier goes to
                                            // GroupTxnLineID at the group's index, separate from
                                            // the identifiers of its nested lines.
                                            iItemNonInventory.GroupTxnLineID[itrfGroup] = node.InnerText.Remove(36, node.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            iItemNonInventory.GroupTxnLineID[itrfGroup] = node.InnerText;
                                        }
                                    }
                                    if (node.Name.Equals(BriveVel.QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                            {
                                                // ItemGroupFullName is sized to the child count but
                                                // indexed by group number, so only its first
                                                // itrfGroup slots are used.
                                                iItemNonInventory.ItemGroupFullName[itrfGroup] = cnode.InnerText;
                                            }
                                        }
                                    }
                                    //Group Line
                                    if (node.Name.Equals(BriveVel.QBCheckList.ItemLineRet.ToString()))
                                    {
                                        // Each nested item line is copied into the GroupLine
                                        // arrays at slot itrfGroupLine.
                                        foreach (XmlNode cnode in node.ChildNodes)
                                        {
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.TxnLineID.ToString()))
                                            {
                                                if (cnode.InnerText.Length > 36)
                                                {
                                                    // Nested line identifiers get the same 36-character
                                                    // cut and trim as the other line identifiers.
                                                    iItemNonInventory.GroupLineTxnLineID[itrfGroupLine] = cnode.InnerText.Remove(36, cnode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    iItemNonInventory.GroupLineTxnLineID[itrfGroupLine] = cnode.InnerText;
                                                }
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ccnode in cnode.ChildNodes)
                                                {
                                                    if (ccnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        iItemNonInventory.GroupLineItemFullName[itrfGroupLine] = ccnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.Desc.ToString()))
                                            {
                                                iItemNonInventory.GroupLineDesc[itrfGroupLine] = cnode.InnerText;
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.Quantity.ToString()))
                                            {
                                                // Parsed with the invariant culture. A malformed
                                                // quantity throws and stops the whole call.
                                                iItemNonInventory.GroupLineQuantity[itrfGroupLine] = Convert.ToDecimal(cnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                iItemNonInventory.GroupLineUOM[itrfGroupLine] = cnode.InnerText;
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.Cost.ToString()))
                                            {
                                                iItemNonInventory.GroupLineCost[itrfGroupLine] = Convert.ToDecimal(cnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.Amount.ToString()))
                                            {
                                                iItemNonInventory.GroupLineAmount[itrfGroupLine] = Convert.ToDecimal(cnode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode ccnode in cnode.ChildNodes)
                                                {
                                                    if (ccnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        iItemNonInventory.GroupLineCustomerFullName[itrfGroupLine] = ccnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode ccnode in cnode.ChildNodes)
                                                {
                                                    if (ccnode.Name.Equals(BriveVel.QBBillList.FullName.ToString()))
                                                    {
                                                        iItemNonInventory.GroupLineClassFullName[itrfGroupLine] = ccnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode ccnode in cnode.ChildNodes)
                                                {
                                                    if (ccnode.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                    {
                                                        iItemNonInventory.GroupLineSalesTaxCodeFullName[itrfGroupLine] = ccnode.InnerText;
                                                    }
                                                }
                                            }
                                            if (cnode.Name.Equals(BriveVel.QBCheckList.BillableStatus.ToString()))
                                            {
                                                iItemNonInventory.GroupLineBillableStatus[itrfGroupLine] = cnode.InnerText;
                                            }
                                        }
                                        // Records which group the nested line came from, using the
                                        // zero-based group counter. For example, a first group
                                        // with 2 lines and a second with 3 give slots 0 to 4 the
                                        // values 0, 0, 1, 1, 1.
                                        iItemNonInventory.GroupLineGroupIndex[itrfGroupLine] = itrfGroup;
                                        // The slot advances once per nested item line. The
                                        // arrays have a slot for every nested line of the cheque.
                                        itrfGroupLine++;
                                    }
                                }
                                // Advanced once per group after all of its nested lines are read,
                                // so the group index stored above is always the group currently
                                // being read.
                                itrfGroup++;
                            }
                        }
                        //Add the populated list of objects to the collection
                        this.Add(iItemNonInventory);
                    }
                    //If cancelled return empty
                    else
                    {
                        // Cheques added before the cancellation stay in the collection, but the
                        // caller receives null instead of the collection.
                        return null;
                    }
                }
                // Reached only when every cheque was read without cancellation, and it empties the
                // parsed document before returning.
                outputXMLDoc.RemoveAll();
            }

            // Returns the same instance the method was called on, including anything it held
            // before this call.
            return this;
            #endregion
        }
    }
}
