/*
 * Requests cheque records for a date range from QBCommonUtilities.GetListFromQuickBook as one XML
 * string, turns each CheckRet element into a CheckList and appends it to this collection. Header
 * values such as payee, reference number, date, amounts, address and linked transaction go into
 * single properties. Expense lines, item lines, item groups and the item lines inside groups go
 * into parallel arrays, each kind indexed by its own per-cheque counter. The background worker on
 * the open TransactionImporter form is checked before each cheque, and a pending cancellation
 * makes the method return null instead of the collection.
 */
using System;
using System.Collections.ObjectModel;
using TransactionImporter;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using BriveVel;


namespace Streams
{
    public partial class QBCheckListCollection : Collection<CheckList>
    {

        /// <summary>
        /// PopulateCheckList() method to set the Check values
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public Collection<CheckList> PopulateCheckList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {

            // Holds the whole response as text; only an empty result is treated as having nothing
            // to parse at the check further down.
            string xmlResponse = string.Empty;
            // The request name "CheckQueryRq" and both dates go to GetListFromQuickBook, and the
            // response is parsed only after the region lookup below.
            xmlResponse = QBCommonUtilities.GetListFromQuickBook("CheckQueryRq", QBFileName, FromDate, ToDate);

            // Declared once but replaced with a new CheckList for every cheque, so no value or
            // array carries over from one cheque to the next.
            CheckList CheckType;

            //assign the form object
            TransactionImporter.TransactionImporter objMainWindow = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];

            //To retrieve backgroundworker reference from the main form object
            BackgroundWorker bgWorker = objMainWindow.backgroundWorkerQBItemLoader;

            // Loaded only when the response is non-empty, and emptied with RemoveAll once every
            // cheque has been read without cancellation.
            XmlDocument XmlDocument = new XmlDocument();

            // The region's English name picks the output date order below; only the exact text
            // "United States" selects month-first.
            string strDispCurrentReg = string.Empty;

            //To get Current Region Name like (United States)
            strDispCurrentReg = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing, leaves XmlFileData as it was and falls through
            // to return the collection unchanged.
            if (xmlResponse != string.Empty)
            {
                //// Load the Response XML File
                XmlDocument.LoadXml(xmlResponse);
                //// Store the XML Format file
                XmlFileData = xmlResponse;

                // GetElementsByTagName returns every CheckRet element at any depth in document
                // order, so cheques are appended in the order the response lists them.
                XmlNodeList OXmlNodeList = XmlDocument.GetElementsByTagName(QBCheckList.CheckRet.ToString());
                // Each pass builds one CheckList from one CheckRet element and its descendants.
                foreach (XmlNode rXmlNode in OXmlNodeList)
                {
                    // Cancellation is checked once per cheque, before parsing starts. A cheque
                    // whose parsing has begun is always finished and added before the flag is
                    // looked at again.
                    if (!bgWorker.CancellationPending)
                    {
                        // The four counters restart at zero for every cheque, and each one indexes
                        // a different set of arrays. indexCost serves the expense-line arrays,
                        // index the item-line arrays, indexDesc the item-group arrays and
                        // innerIndex the arrays for item lines inside groups. Each counter
                        // advances only when a line of its kind ends, so slot n holds the (n+1)th
                        // line of that kind.
                        int indexCost = 0;
                        int indexDesc = 0;
                        int index = 0;
                        int innerIndex = 0;
                        // A fresh object per cheque; header properties whose elements are absent
                        // from this CheckRet keep the values a new CheckList starts with.
                        CheckType = new CheckList();

                        // Each line array gets one slot per direct child of CheckRet, which is
                        // enough for expense, item and group lines because each is a direct child.
                        // For example, a cheque with 10 children of which 3 are ExpenseLineRet
                        // uses ExpTxnLineID[0..2] and leaves slots 3 to 9 null.
                        CheckType.Cost = new decimal?[rXmlNode.ChildNodes.Count];
                        // Every array created here starts with all slots null, so a slot stays
                        // null when its line lacks that element or when fewer lines exist than
                        // slots.
                        CheckType.Desc = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpAmount = new decimal?[rXmlNode.ChildNodes.Count];
                        CheckType.ExpBillableStatus = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpMemo = new string[rXmlNode.ChildNodes.Count];
                        // Group-line arrays are sized by the cheque's direct children or by the
                        // total lines inside all groups, whichever is larger.
                        int groupLineSlots = Math.Max(rXmlNode.ChildNodes.Count, rXmlNode.SelectNodes(QBCheckList.ItemGroupLineRet.ToString() + "/" + QBCheckList.ItemLineRet.ToString()).Count);
                        CheckType.GroupLineAmount = new decimal?[groupLineSlots];
                        CheckType.GroupLineBillableStatus = new string[groupLineSlots];
                        CheckType.GroupLineCost = new decimal?[groupLineSlots];
                        CheckType.GroupLineDesc = new string[groupLineSlots];
                        CheckType.GroupLineQuantity = new decimal?[groupLineSlots];
                        CheckType.GroupLineTxnLineID = new string[groupLineSlots];
                        // Filled below with the indexDesc of the group each inner line belongs to,
                        // so the GroupLine arrays can be joined back to GroupTxnLineID and
                        // ItemGroupFullName.
                        CheckType.GroupLineGroupIndex = new int?[groupLineSlots];
                        CheckType.GroupLineUOM = new string[groupLineSlots];
                        // GroupTxnLineID and ItemGroupFullName take one slot per group and are
                        // indexed by indexDesc, so the direct-child count is enough for them.
                        CheckType.GroupTxnLineID = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemAmount = new decimal?[rXmlNode.ChildNodes.Count];
                        CheckType.ItemBillableStatus = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemTxnLineID = new string[rXmlNode.ChildNodes.Count];
                        CheckType.Quantity = new decimal?[rXmlNode.ChildNodes.Count];
                        CheckType.ExpAccountfullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpClassName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpCustomerFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpSalesTaxCodefullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ExpTxnLineID = new string[rXmlNode.ChildNodes.Count];
                        CheckType.GroupLineClassFullName = new string[groupLineSlots];
                        CheckType.GroupLineCustomerFullName = new string[groupLineSlots];
                        CheckType.GroupLineItemFullName = new string[groupLineSlots];
                        CheckType.GroupLineSalesTaxCodeFullName = new string[groupLineSlots];
                        CheckType.ItemClassFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemCustomerFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemGroupFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.ItemSalesTaxCodeFullName = new string[rXmlNode.ChildNodes.Count];
                        CheckType.UOM = new string[rXmlNode.ChildNodes.Count];



                        // Each direct child is tested against every tag name in turn, and tags
                        // that match none are ignored. Only direct children reach these tests, so
                        // a TxnID inside LinkedTxn or an ItemLineRet inside a group never reaches
                        // the header or item-line branches.
                        foreach (XmlNode childNode in rXmlNode.ChildNodes)
                        {
                            // Matches only the cheque's own TxnID. The TxnID inside LinkedTxn is
                            // read separately below and never overwrites this one.
                            if (childNode.Name.Equals(QBCheckList.TxnID.ToString()))
                            {
                                CheckType.TxnID = childNode.InnerText;
                            }
                            // Only FullName is kept from the account reference. If several
                            // FullName children appeared, the last one read would win, as with
                            // every reference read this way.
                            if (childNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                            {
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckType.AccountFullName = childItemNode.InnerText;
                                    }
                                }
                            }

                            // The payee reference is read the same way: only its FullName text is
                            // kept.
                            if (childNode.Name.Equals(QBCheckList.PayeeEntityRef.ToString()))
                            {
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckType.PayeeEntityFullName = childItemNode.InnerText;
                                    }
                                }
                            }

                            // Stored as the raw element text with no conversion or length limit.
                            if (childNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                            {
                                CheckType.RefNumber = childNode.InnerText;
                            }

                            // Convert.ToDateTime parses with the current culture, and in the
                            // custom formats below "/" is written as the current culture's date
                            // separator. For month 3, day 5 the first branch writes 03/05 and the
                            // second 05/03, each followed by the four-digit year.
                            if (childNode.Name.Equals(QBCheckList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime TempTxnDate = Convert.ToDateTime(childNode.InnerText);
                                    if (strDispCurrentReg == "United States")
                                    {
                                        CheckType.TxnDate = TempTxnDate.ToString("MM/dd/yyyy");

                                    }
                                    else
                                    {
                                        CheckType.TxnDate = TempTxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Text that Convert.ToDateTime cannot parse is kept exactly as
                                    // received, so TxnDate may hold either a reformatted date or
                                    // the raw value.
                                    CheckType.TxnDate = childNode.InnerText;
                                }

                            }

                            if (childNode.Name.Equals(QBCheckList.Amount.ToString()))
                            {
                                // Convert.ToDecimal parses with the invariant culture and has no
                                // catch here, so an amount it cannot read throws and ends the
                                // whole load.
                                CheckType.Amount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            // Only the currency reference's FullName is kept.
                            if (childNode.Name.Equals(QBCheckList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.FullName.ToString()))
                                    {
                                        CheckType.CurrencyFullName = childItemNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and AmountInHomeCurrency parse like Amount, so
                            // unreadable text in either also ends the load with an exception.
                            if (childNode.Name.Equals(QBCheckList.ExchangeRate.ToString()))
                            {
                                CheckType.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBCheckList.AmountInHomeCurrency.ToString()))
                            {
                                CheckType.AmountInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The cheque memo is copied as plain text; a missing Memo element
                            // leaves the property as it started.
                            if (childNode.Name.Equals(QBCheckList.Memo.ToString()))
                            {
                                CheckType.Memo = childNode.InnerText;
                            }

                            // Addr1 to Addr5 map one to one onto Address1 to Address5. Any other
                            // child of Address is not read.
                            if (childNode.Name.Equals(QBCheckList.Address.ToString()))
                            {
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.Addr1.ToString()))
                                    {
                                        CheckType.Address1 = childItemNode.InnerText;
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Addr2.ToString()))
                                    {
                                        CheckType.Address2 = childItemNode.InnerText;
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Addr3.ToString()))
                                    {
                                        CheckType.Address3 = childItemNode.InnerText;
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Addr4.ToString()))
                                    {
                                        CheckType.Address4 = childItemNode.InnerText;
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Addr5.ToString()))
                                    {
                                        CheckType.Address5 = childItemNode.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted and IsTaxIncluded are stored as the element text as
                            // received, not converted to a boolean.
                            if (childNode.Name.Equals(QBCheckList.IsToBePrinted.ToString()))
                            {
                                CheckType.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBCheckList.IsTaxIncluded.ToString()))
                            {
                                CheckType.IsTaxIncluded = childNode.InnerText;
                            }
                            // LinkedTxnID and LinkedRefNumber are single values, so when a cheque
                            // has several LinkedTxn elements each overwrites the previous one and
                            // only the last link's values remain.
                            if (childNode.Name.Equals(QBCheckList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childLinkNode in childNode.ChildNodes)
                                {
                                    if (childLinkNode.Name.Equals(QBCheckList.TxnID.ToString()))
                                    {
                                        CheckType.LinkedTxnID = childLinkNode.InnerText;
                                    }
                                    if (childLinkNode.Name.Equals(QBCheckList.RefNumber.ToString()))
                                    {
                                        CheckType.LinkedRefNumber = childLinkNode.InnerText;
                                    }
                                }
                            }

                            // The expense-line tag name is taken from QBBillList instead of
                            // QBCheckList. The match compares ToString() text only, so that text
                            // alone must equal the element name.
                            if (childNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {

                                // Children of an expense line are matched by name, so their order
                                // inside the line does not matter. Every value goes into slot
                                // indexCost.
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36 and is then trimmed; a 40-character value loses
                                        // its last 4. A value of 36 characters or fewer is stored
                                        // as received, without Trim. Item, group and inner group
                                        // line IDs follow the same rule below.
                                        if (childItemNode.InnerText.Length > 36)
                                        {
                                            CheckType.ExpTxnLineID[indexCost] = childItemNode.InnerText.Remove(36, childItemNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckType.ExpTxnLineID[indexCost] = childItemNode.InnerText;
                                        }
                                    }
                                    // The expense line's account reference keeps only its
                                    // FullName, written at the current expense slot.
                                    if (childItemNode.Name.Equals(QBCheckList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode childItemNodename in childItemNode.ChildNodes)
                                        {
                                            if (childItemNodename.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ExpAccountfullName[indexCost] = childItemNodename.InnerText;
                                            }
                                        }
                                    }

                                    // Expense amounts parse like the cheque Amount, and unreadable
                                    // text throws out of the whole method.
                                    if (childItemNode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        CheckType.ExpAmount[indexCost] = Convert.ToDecimal(childItemNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Memo.ToString()))
                                    {
                                        CheckType.ExpMemo[indexCost] = childItemNode.InnerText;

                                    }
                                    // Customer, class and sales tax code references on an expense
                                    // line each keep only their FullName at slot indexCost.
                                    if (childItemNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childItemNodename in childItemNode.ChildNodes)
                                        {
                                            if (childItemNodename.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ExpCustomerFullName[indexCost] = childItemNodename.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childItemClassNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemClassNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ExpClassName[indexCost] = childItemClassNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childItemSalesTaxCodeNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemSalesTaxCodeNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ExpSalesTaxCodefullName[indexCost] = childItemSalesTaxCodeNode.InnerText;
                                            }
                                        }
                                    }
                                    // Billable status is stored as the raw element text.
                                    if (childItemNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        CheckType.ExpBillableStatus[indexCost] = childItemNode.InnerText;
                                    }
                                }
                                // Advances after every ExpenseLineRet, even one holding none of
                                // the fields above, so expense slot n always matches the (n+1)th
                                // expense element.
                                indexCost = indexCost + 1;
                            }
                            // Only item lines that are direct children of the cheque land here.
                            // Item lines inside a group are handled by the group branch and go to
                            // the GroupLine arrays instead.
                            if (childNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                            {

                                // Each matched child of the item line writes into slot index of
                                // its array; children with other names are skipped.
                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    if (childItemNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (childItemNode.InnerText.Length > 36)
                                        {
                                            CheckType.ItemTxnLineID[index] = childItemNode.InnerText.Remove(36, childItemNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckType.ItemTxnLineID[index] = childItemNode.InnerText;
                                        }
                                    }

                                    // The FullName under ItemRef is compared with
                                    // QBBillList.FullName, while the other references use
                                    // QBCheckList.FullName. Both compare ToString() text.
                                    if (childItemNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                CheckType.ItemFullName[index] = childItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Desc.ToString()))
                                    {
                                        CheckType.Desc[index] = childItemNode.InnerText;
                                    }
                                    // Quantity, Cost and Amount are each optional on an item line.
                                    // A missing one leaves its nullable slot null, and an
                                    // unreadable one throws like the other decimal fields.
                                    if (childItemNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                    {
                                        CheckType.Quantity[index] = Convert.ToDecimal(childItemNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                    {
                                        CheckType.UOM[index] = childItemNode.InnerText;
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Cost.ToString()))
                                    {
                                        CheckType.Cost[index] = Convert.ToDecimal(childItemNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.Amount.ToString()))
                                    {
                                        CheckType.ItemAmount[index] = Convert.ToDecimal(childItemNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    // Customer, class and sales tax code references on an item
                                    // line keep only their FullName at slot index.
                                    if (childItemNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ItemCustomerFullName[index] = childItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ItemClassFullName[index] = childItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ItemSalesTaxCodeFullName[index] = childItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                    {
                                        CheckType.ItemBillableStatus[index] = childItemNode.InnerText;
                                    }
                                }
                                // Advances once per direct ItemLineRet, whether or not any of its
                                // fields were present.
                                index = index + 1;
                            }

                            if (childNode.Name.Equals(QBCheckList.ItemGroupLineRet.ToString()))
                            {
                                // innerIndex continues across item groups, so each group writes its
                                // inner lines after those of any earlier group on the same cheque.

                                foreach (XmlNode childItemNode in childNode.ChildNodes)
                                {
                                    // The group's own TxnLineID and ItemGroupRef are stored at
                                    // indexDesc, which counts groups on this cheque; its inner
                                    // lines use innerIndex instead.
                                    if (childItemNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                    {
                                        if (childItemNode.InnerText.Length > 36)
                                        {
                                            CheckType.GroupTxnLineID[indexDesc] = childItemNode.InnerText.Remove(36, childItemNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            CheckType.GroupTxnLineID[indexDesc] = childItemNode.InnerText;
                                        }
                                    }
                                    if (childItemNode.Name.Equals(QBCheckList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBCheckList.FullName.ToString()))
                                            {
                                                CheckType.ItemGroupFullName[indexDesc] = childItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each inner ItemLineRet fills the GroupLine arrays at
                                    // innerIndex with the same fields an ordinary item line has:
                                    // line ID, item, description, quantity, unit, cost, amount,
                                    // customer, class, tax code and billable status.
                                    if (childItemNode.Name.Equals(QBCheckList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode childItemRefNode in childItemNode.ChildNodes)
                                        {
                                            if (childItemRefNode.Name.Equals(QBCheckList.TxnLineID.ToString()))
                                            {
                                                // The 36-character cut applies to inner line IDs
                                                // exactly as to the other line IDs.
                                                if (childItemRefNode.InnerText.Length > 36)
                                                {
                                                    CheckType.GroupLineTxnLineID[innerIndex] = childItemRefNode.InnerText.Remove(36, childItemRefNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    CheckType.GroupLineTxnLineID[innerIndex] = childItemRefNode.InnerText;
                                                }
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childItemNodeVal in childItemRefNode.ChildNodes)
                                                {
                                                    if (childItemNodeVal.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckType.GroupLineItemFullName[innerIndex] = childItemNodeVal.InnerText;
                                                    }
                                                }
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.Desc.ToString()))
                                            {
                                                CheckType.GroupLineDesc[innerIndex] = childItemRefNode.InnerText;
                                            }
                                            // Inner quantity, cost and amount parse with the
                                            // invariant culture and throw on unreadable text, like
                                            // their direct item-line counterparts.
                                            if (childItemRefNode.Name.Equals(QBCheckList.Quantity.ToString()))
                                            {
                                                CheckType.GroupLineQuantity[innerIndex] = Convert.ToDecimal(childItemRefNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.UnitOfMeasure.ToString()))
                                            {
                                                CheckType.GroupLineUOM[innerIndex] = childItemRefNode.InnerText;
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.Cost.ToString()))
                                            {
                                                CheckType.GroupLineCost[innerIndex] = Convert.ToDecimal(childItemRefNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.Amount.ToString()))
                                            {
                                                CheckType.GroupLineAmount[innerIndex] = Convert.ToDecimal(childItemRefNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            if (childItemRefNode.Name.Equals(QBCheckList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode childItemNodeRef in childItemRefNode.ChildNodes)
                                                {
                                                    if (childItemNodeRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckType.GroupLineCustomerFullName[innerIndex] = childItemNodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Class FullName here is matched through
                                            // QBBillList.FullName, again by ToString() text.
                                            if (childItemRefNode.Name.Equals(QBCheckList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode childItemRefVal in childItemRefNode.ChildNodes)
                                                {
                                                    if (childItemRefVal.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        CheckType.GroupLineClassFullName[innerIndex] = childItemRefVal.InnerText;
                                                    }
                                                }
                                            }

                                            if (childItemRefNode.Name.Equals(QBCheckList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childItemNodeRef in childItemRefNode.ChildNodes)
                                                {
                                                    if (childItemNodeRef.Name.Equals(QBCheckList.FullName.ToString()))
                                                    {
                                                        CheckType.GroupLineSalesTaxCodeFullName[innerIndex] = childItemNodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            // Billable status of the inner line is stored as raw
                                            // text at innerIndex.
                                            if (childItemRefNode.Name.Equals(QBCheckList.BillableStatus.ToString()))
                                            {
                                                CheckType.GroupLineBillableStatus[innerIndex] = childItemRefNode.InnerText;
                                            }
                                        }
                                        // Written after all fields of the inner line are read,
                                        // while indexDesc still points at the enclosing group. A
                                        // first group with two inner lines and a second with one
                                        // gives [0, 0, 1], so
                                        // ItemGroupFullName[GroupLineGroupIndex[i]] is the group
                                        // name for inner line i.
                                        CheckType.GroupLineGroupIndex[innerIndex] = indexDesc;
                                        // Advances once per inner ItemLineRet; the arrays have at
                                        // least one slot per inner line across all groups.
                                        innerIndex = innerIndex + 1;
                                    }
                                }
                                // indexDesc advances only after the whole group has been read, so
                                // every inner line of this group has already recorded the group's
                                // position.
                                indexDesc = indexDesc + 1;
                            }
                        }
                        
                        // Add appends to this collection. Nothing in this method clears it, so any
                        // entries it already held stay ahead of the new cheques.
                        Add(CheckType);
                    }
                    else
                    {
                        // Cancellation returns null, yet the cheques already added stay in the
                        // collection, and RemoveAll on the parsed document is not reached on this
                        // path.
                        return null;
                    }

                }

                // Reached only after every CheckRet has been processed without a pending
                // cancellation.
                XmlDocument.RemoveAll();
            }
            // Returns the collection itself, so the caller gets this instance with the new cheques
            // appended. After an empty response it is returned holding whatever it already had.
            return this;
        }
    }
}
