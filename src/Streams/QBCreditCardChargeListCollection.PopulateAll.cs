/*
 * Sends a credit card charge query for the given company file through QBCommonUtilities, loads the
 * XML reply and turns each CreditCardChargeRet element into one CreditCardChargeList, which it
 * appends to this collection. Header values of a charge go into single properties. Its expense,
 * item and item group lines go into parallel arrays, where one index picks one line across every
 * array of that kind. Per-charge counters decide those indexes, and the item lines nested in
 * groups use a separate running index that is linked back to their group. Before each charge the
 * method checks the background worker of the open TransactionImporter form, and a pending
 * cancellation makes it return null instead of this collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Streams;
using System.Windows.Forms;
using System.Xml;

namespace Streams
{
    /// <summary>
    /// Represents the CreditCardChargeList Collection.
    /// </summary>
    public partial class QBCreditCardChargeListCollection : Collection<CreditCardChargeList>
    {
        /// <summary>
        /// Method to parse CreditCardChargeList XML response.
        /// </summary>
        /// <param name="QBFileName">Name of the company file.</param>
        /// <returns>CreditCardChargeList collection.</returns>
        public Collection<CreditCardChargeList> PopulateCreditCardChargeList(string QBFileName)
        {

            // The response starts empty, so if the query returns an empty string all parsing is
            // skipped and the method returns this collection without adding anything.
            string resp = string.Empty;
            //Get a QuickBook CreditCardCharge query response as collection
            resp = QBCommonUtilities.GetListFromQuickBook("CreditCardChargeQueryRq", QBFileName);
            // Holds the record for the charge being parsed. A new instance is created for each
            // CreditCardChargeRet, so no field carries over from one charge to the next.
            CreditCardChargeList creditCardChargeListCollection;
            string DateFormat = string.Empty;
            // The form is looked up by name among the open forms and cast. This method expects
            // that form to be open when it runs, because the next line reads its worker field
            // directly.
            TransactionImporter.TransactionImporter tm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker, and it is read once per charge.
            // The method reports no progress through it.
            System.ComponentModel.BackgroundWorker bgWorker = tm.backgroundWorkerQBItemLoader;
            XmlDocument outputXMLDocOfCCChargeList = new XmlDocument();
            // This is the current region's English name, not a date pattern. It is only compared
            // against "United States" when formatting TxnDate.
            DateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // With an empty response nothing is parsed, and XmlFileData is not assigned by this
            // call.
            if (resp != string.Empty)
            {
                // LoadXml throws an XmlException for a malformed reply, and nothing catches it
                // here, so the exception leaves the method before any charge from this response is
                // added.
                outputXMLDocOfCCChargeList.LoadXml(resp);
                // The raw reply is stored before parsing starts, so XmlFileData holds it even if a
                // later charge fails to parse or the run is cancelled.
                this.XmlFileData = resp;
                // GetElementsByTagName matches at any depth, so every CreditCardChargeRet in the
                // reply is found in document order, however deeply the response wraps it.
                XmlNodeList CCChargeListNodeList = outputXMLDocOfCCChargeList.GetElementsByTagName(BriveVel.QBCreditCardChargeList.CreditCardChargeRet.ToString());

                // Each charge is added as soon as it has been parsed. A cancellation or an
                // exception partway through leaves the earlier charges from this call in the
                // collection.
                foreach (XmlNode CCChargeNode in CCChargeListNodeList)
                {
                    // The check runs once per charge, not once per line, so a charge that has
                    // started parsing is always finished first. When cancellation is pending, the
                    // method returns null even though the charges already parsed remain added to
                    // this collection.
                    if (!bgWorker.CancellationPending)
                    {
                        // All four counters restart at zero for each charge, so line indexes are
                        // local to that charge's arrays. ExpCount, ItemCount and GroupCount count
                        // the expense, item and group lines seen so far, and index counts the item
                        // lines nested inside groups.
                        int ExpCount = 0;
                        int ItemCount = 0;
                        int GroupCount = 0;
                        int index = 0;
                        // The XPath is relative to the charge node, so it counts only ItemLineRet
                        // elements that sit directly under this charge's ItemGroupLineRet
                        // children. For example, a charge with 7 children, one of them a group
                        // holding 10 item lines, gets groupLineSize = max(7, 10) = 10.
                        int groupLineSize = Math.Max(CCChargeNode.ChildNodes.Count, CCChargeNode.SelectNodes(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString() + "/" + BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()).Count);
                        creditCardChargeListCollection = new CreditCardChargeList();
                        // Each line array is sized by the charge's total child count. Every
                        // expense, item or group line is one of those children, so ExpCount,
                        // ItemCount and GroupCount can never pass that size. For example, a charge
                        // with 9 children and 3 expense lines gets 9 slots, and only slots 0 to 2
                        // are filled. Unused slots stay null, so readers must treat null as "no
                        // line". The GroupLine arrays get groupLineSize slots, enough for every
                        // item line nested in the charge's groups.
                        creditCardChargeListCollection.Cost = new decimal?[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.Desc = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpAmount = new decimal?[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpBillableStatus = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpMemo = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.GroupLineAmount = new decimal?[groupLineSize];
                        creditCardChargeListCollection.GroupLineBillableStatus = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineCost = new decimal?[groupLineSize];
                        creditCardChargeListCollection.GroupLineDesc = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineQuantity = new decimal?[groupLineSize];
                        creditCardChargeListCollection.GroupLineTxnLineID = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineGroupIndex = new int?[groupLineSize];
                        creditCardChargeListCollection.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID is sized by the child count because it is indexed by
                        // GroupCount, with one slot per group line rather than one per nested item
                        // line.
                        creditCardChargeListCollection.GroupTxnLineID = new string[CCChargeNode.ChildNodes.Count];
                        // The Item arrays, together with Desc, Quantity, UOM and Cost, are indexed
                        // by ItemCount and describe top-level item lines only. Item lines nested
                        // in groups go to the GroupLine arrays instead.
                        creditCardChargeListCollection.ItemAmount = new decimal?[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ItemBillableStatus = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ItemTxnLineID = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.Quantity = new decimal?[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpAccountfullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpClassName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpCustomerFullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpSalesTaxCodefullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ExpTxnLineID = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.GroupLineClassFullName = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineCustomerFullName = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineItemFullName = new string[groupLineSize];
                        creditCardChargeListCollection.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        creditCardChargeListCollection.ItemClassFullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ItemCustomerFullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ItemFullName = new string[CCChargeNode.ChildNodes.Count];
                        // ItemGroupFullName is indexed by GroupCount, like GroupTxnLineID, even
                        // though its name starts with Item.
                        creditCardChargeListCollection.ItemGroupFullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.ItemSalesTaxCodeFullName = new string[CCChargeNode.ChildNodes.Count];
                        creditCardChargeListCollection.UOM = new string[CCChargeNode.ChildNodes.Count];


                        // Each child is tested against every known element name in turn. The names
                        // come from distinct enum members, so a child matches at most one branch,
                        // and unknown elements fall through untouched. If an element repeats, such
                        // as two Memo nodes, the later value overwrites the earlier one.
                        foreach (XmlNode CCChargeParseNode in CCChargeNode.ChildNodes)
                        {
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnID.ToString()))
                                creditCardChargeListCollection.TxnID = CCChargeParseNode.InnerText;

                            // Reference elements are read only through their FullName child, and
                            // any other child of the reference is ignored. The same pattern
                            // repeats for every Ref element below.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                        creditCardChargeListCollection.AccountFullName = item.InnerText;
                                }
                            }

                            // PayeeEntityRef likewise yields only PayeeEntityFullName. When the
                            // reply has no PayeeEntityRef, that property is not assigned.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.PayeeEntityRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                        creditCardChargeListCollection.PayeeEntityFullName = item.InnerText;
                                }
                            }
                            // Convert.ToDateTime parses the text with the current culture, so the
                            // machine's settings decide how the date is read before it is
                            // reformatted below.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime TDate = Convert.ToDateTime(CCChargeParseNode.InnerText);
                                    // The output order depends only on the current region's
                                    // English name. For example, 7 March 2015 becomes "03/07/2015"
                                    // for "United States" and "07/03/2015" for any other region.
                                    if (DateFormat == "United States")
                                    {
                                        creditCardChargeListCollection.TxnDate = TDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        creditCardChargeListCollection.TxnDate = TDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A date that cannot be parsed is kept as its raw text, so
                                    // TxnDate is always assigned whenever the element is present.
                                    creditCardChargeListCollection.TxnDate = CCChargeParseNode.InnerText;
                                }
                            }
                            // Numeric fields are parsed with the invariant culture, so a period is
                            // the decimal separator whatever the machine's region. Text that is
                            // not a valid decimal throws a FormatException, which nothing here
                            // catches, so it ends the whole method.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                creditCardChargeListCollection.Amount = Convert.ToDecimal(CCChargeParseNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                            // Only the FullName of the currency reference is kept, and
                            // CurrencyFullName is not assigned when the reply has no CurrencyRef.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.CurrencyRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                        creditCardChargeListCollection.CurrencyFullName = item.InnerText;
                                }
                            }
                            // ExchangeRate and AmountInHomeCurrency use the same invariant
                            // parsing, so "1.25" becomes 1.25m on any machine.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExchangeRate.ToString()))
                                creditCardChargeListCollection.ExchangeRate = Convert.ToDecimal(CCChargeParseNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.AmountInHomeCurrency.ToString()))
                                creditCardChargeListCollection.AmountInHomeCurrency = Convert.ToDecimal(CCChargeParseNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                            // RefNumber, Memo and IsTaxIncluded are copied as raw text.
                            // IsTaxIncluded stays a string such as "true" and is not converted to
                            // a bool.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.RefNumber.ToString()))
                                creditCardChargeListCollection.RefNumber = CCChargeParseNode.InnerText;

                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                                creditCardChargeListCollection.Memo = CCChargeParseNode.InnerText;

                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.IsTaxIncluded.ToString()))
                                creditCardChargeListCollection.IsTaxIncluded = CCChargeParseNode.InnerText;

                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                        creditCardChargeListCollection.SalesTaxCodeFullName = item.InnerText;
                                }
                            }
                            // Each ExpenseLineRet fills slot ExpCount of every Exp array. A field
                            // missing from the line leaves that slot null.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.ExpenseLineRet.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed, while IDs of 36 characters or
                                        // fewer are stored exactly as received. For example, a
                                        // 40-character ID keeps characters 0 to 35, and any spaces
                                        // at the end of that prefix are removed.
                                        if (item.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) deletes everything from
                                            // index 36 to the end, which leaves the same
                                            // 36-character prefix as a Substring(0, 36) would.
                                            creditCardChargeListCollection.ExpTxnLineID[ExpCount] = item.InnerText.Remove(36, item.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeListCollection.ExpTxnLineID[ExpCount] = item.InnerText;
                                        }
                                    }
                                    // The AccountRef inside an expense line is stored per line in
                                    // ExpAccountfullName. It is separate from the charge-level
                                    // AccountFullName, which is read from the charge's own
                                    // AccountRef.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCheckList.FullName.ToString()))
                                                creditCardChargeListCollection.ExpAccountfullName[ExpCount] = item1.InnerText;
                                        }
                                    }
                                    // ExpAmount uses the same invariant parsing as the header
                                    // Amount, and a bad value throws and stops the method.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                        creditCardChargeListCollection.ExpAmount[ExpCount] = Convert.ToDecimal(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Memo.ToString()))
                                        creditCardChargeListCollection.ExpMemo[ExpCount] = item.InnerText;

                                    // CustomerRef, ClassRef and SalesTaxCodeRef of an expense line
                                    // each store only their FullName, at slot ExpCount.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ExpCustomerFullName[ExpCount] = item1.InnerText;
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                            creditCardChargeListCollection.ExpClassName[ExpCount] = item1.InnerText;
                                        }
                                    }

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ExpSalesTaxCodefullName[ExpCount] = item1.InnerText;
                                        }
                                    }

                                    // BillableStatus is kept as raw text with no conversion.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                        creditCardChargeListCollection.ExpBillableStatus[ExpCount] = item.InnerText;
                                }
                                // The counter advances once the whole line has been read, whether
                                // or not any field matched, so each ExpenseLineRet takes its own
                                // slot. With three expense lines the slots used are 0, 1 and 2,
                                // and ExpCount ends at 3.
                                ExpCount++;
                            }

                            // Top-level item lines fill slot ItemCount of ItemTxnLineID,
                            // ItemFullName, Desc, Quantity, UOM, Cost, ItemAmount and the Item
                            // reference arrays, so slot k of each array describes the same item
                            // line.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                            {
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))                             
                                    {
                                        // This is the same 36-character cut used for expense line
                                        // IDs.
                                        if (item.InnerText.Length > 36)
                                        {
                                            creditCardChargeListCollection.ItemTxnLineID[ItemCount] = item.InnerText.Remove(36, item.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeListCollection.ItemTxnLineID[ItemCount] = item.InnerText;
                                        }
                                    }

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ItemFullName[ItemCount] = item1.InnerText;
                                        }
                                    }

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                        creditCardChargeListCollection.Desc[ItemCount] = item.InnerText;

                                    // Quantity and Cost are parsed with the invariant culture, so
                                    // a Cost of "12.5" becomes 12.5m. Non-numeric text throws and
                                    // ends the method.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                        creditCardChargeListCollection.Quantity[ItemCount] = Convert.ToDecimal(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                        creditCardChargeListCollection.UOM[ItemCount] = item.InnerText;

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                        creditCardChargeListCollection.Cost[ItemCount] = Convert.ToDecimal(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                    // The line's Amount goes to ItemAmount and is kept apart from
                                    // the charge-level Amount set earlier.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                        creditCardChargeListCollection.ItemAmount[ItemCount] = Convert.ToDecimal(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ItemCustomerFullName[ItemCount] = item1.InnerText;
                                        }
                                    }
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ItemClassFullName[ItemCount] = item1.InnerText;
                                        }
                                    }

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                creditCardChargeListCollection.ItemSalesTaxCodeFullName[ItemCount] = item1.InnerText;
                                        }
                                    }

                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                        creditCardChargeListCollection.ItemBillableStatus[ItemCount] = item.InnerText;
                                }
                                // ItemCount advances once per ItemLineRet, independently of
                                // ExpCount, so interleaved lines still get dense 0-based
                                // numbering. For example, the order expense, item, expense fills
                                // Exp slots 0 and 1 and Item slot 0.
                                ItemCount++;
                            }
                            // Group lines are stored in two tiers. The group's own TxnLineID and
                            // ItemGroupRef name go to slot GroupCount, and each nested ItemLineRet
                            // goes to slot index of the GroupLine arrays. No other child of the
                            // group is read.
                            if (CCChargeParseNode.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupLineRet.ToString()))
                            {
                                // Index counts the ItemLineRet children of the groups and carries
                                // on from the previous group. The GroupLine arrays are filled by
                                // this index, not by GroupCount.
                                foreach (System.Xml.XmlNode item in CCChargeParseNode.ChildNodes)
                                {
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs get the same 36-character cut and trim as
                                        // the other line IDs.
                                        if (item.InnerText.Length > 36)
                                        {
                                            creditCardChargeListCollection.GroupTxnLineID[GroupCount] = item.InnerText.Remove(36, item.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            creditCardChargeListCollection.GroupTxnLineID[GroupCount] = item.InnerText;
                                        }
                                    }

                                    // Only the FullName of the group's item reference is kept, in
                                    // ItemGroupFullName at the group's slot.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ItemGroupRef.ToString()))
                                    {
                                        {
                                            foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                            {
                                                if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                    creditCardChargeListCollection.ItemGroupFullName[GroupCount] = item1.InnerText;
                                            }
                                        }
                                    }

                                    // A nested line is read the same way as a top-level item line
                                    // but written to the GroupLine arrays. Index is not reset
                                    // between groups, so the lines of each later group follow on
                                    // after those of the earlier groups.
                                    if (item.Name.Equals(BriveVel.QBCreditCardChargeList.ItemLineRet.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode item1 in item.ChildNodes)
                                        {
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs follow the same rule: IDs over 36
                                                // characters become a trimmed 36-character prefix.
                                                if (item1.InnerText.Length > 36)
                                                {
                                                    creditCardChargeListCollection.GroupLineTxnLineID[index] = item1.InnerText.Remove(36, item1.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    creditCardChargeListCollection.GroupLineTxnLineID[index] = item1.InnerText;
                                                }
                                            }

                                            // The ItemRef, CustomerRef, ClassRef and
                                            // SalesTaxCodeRef of a nested line each keep only
                                            // their FullName, at slot index.
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.ItemRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode item2 in item1.ChildNodes)
                                                {
                                                    if (item2.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                        creditCardChargeListCollection.GroupLineItemFullName[index] = item2.InnerText;
                                                }
                                            }

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.Desc.ToString()))
                                                creditCardChargeListCollection.GroupLineDesc[index] = item1.InnerText;

                                            // Nested Quantity, Cost and Amount values use
                                            // invariant-culture parsing, and a non-numeric value
                                            // throws and ends the method.
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.Quantity.ToString()))
                                                creditCardChargeListCollection.GroupLineQuantity[index] = Convert.ToDecimal(item1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.UnitOfMeasure.ToString()))
                                                creditCardChargeListCollection.GroupLineUOM[index] = item1.InnerText;

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.Cost.ToString()))
                                                creditCardChargeListCollection.GroupLineCost[index] = Convert.ToDecimal(item1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.Amount.ToString()))
                                                creditCardChargeListCollection.GroupLineAmount[index] = Convert.ToDecimal(item1.InnerText, System.Globalization.CultureInfo.InvariantCulture);

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.CustomerRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode item2 in item1.ChildNodes)
                                                {
                                                    if (item2.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                        creditCardChargeListCollection.GroupLineCustomerFullName[index] = item2.InnerText;
                                                }
                                            }
                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.ClassRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode item2 in item1.ChildNodes)
                                                {
                                                    if (item2.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                        creditCardChargeListCollection.GroupLineClassFullName[index] = item2.InnerText;
                                                }
                                            }

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode item2 in item1.ChildNodes)
                                                {
                                                    if (item2.Name.Equals(BriveVel.QBCreditCardChargeList.FullName.ToString()))
                                                        creditCardChargeListCollection.GroupLineSalesTaxCodeFullName[index] = item2.InnerText;
                                                }
                                            }

                                            if (item1.Name.Equals(BriveVel.QBCreditCardChargeList.BillableStatus.ToString()))
                                                creditCardChargeListCollection.GroupLineBillableStatus[index] = item1.InnerText;
                                        }
                                        // GroupLineGroupIndex ties each nested line back to its
                                        // group's GroupCount slot. For example, group 0 with two
                                        // lines and group 1 with three lines give slots 0 and 1
                                        // the value 0 and slots 2, 3 and 4 the value 1. A reader
                                        // can then find the group of slot 3 through
                                        // GroupTxnLineID[1] and ItemGroupFullName[1].
                                        creditCardChargeListCollection.GroupLineGroupIndex[index] = GroupCount;
                                        // Index advances once per ItemLineRet inside the group, so
                                        // the next item line goes to the next GroupLine slot.
                                        index++;
                                    }
                                }
                                // GroupCount advances only after the group and all its nested
                                // lines have been read, so every GroupLineGroupIndex written
                                // inside the loop holds this group's number.
                                GroupCount++;
                            }
                        }

                        // The charge is appended only after all of its children have been parsed.
                        // If any line throws, this charge is never added.
                        Add(creditCardChargeListCollection);
                    }

                    else
                        return null;
                }
                // RemoveAll clears the loaded document's nodes after the last charge. This line
                // runs only when no cancellation occurred, because a cancellation returns before
                // reaching it.
                outputXMLDocOfCCChargeList.RemoveAll();
            }
            // Returns this same collection, which still holds any charges added by earlier calls,
            // since nothing in this method clears it first.
            return this;
        }

    }
}
