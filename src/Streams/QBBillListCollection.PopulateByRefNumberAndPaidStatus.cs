/*
 * Fetches bills from QuickBooks through QBCommonUtilities.GetListFromQuickBookRefPaid, filtered by
 * a reference-number range and a paid status. It turns each BillRet element of the XML response
 * into a BillList and adds it to this collection. Header fields are copied as text or as
 * invariant-culture decimals, and dates are reformatted by region. Each kind of line (expense,
 * item, item group, and item lines nested in groups) is written into parallel arrays, each indexed
 * by its own per-bill counter. The background worker of the open TransactionImporter form is
 * polled before each bill, so a cancel stops parsing between bills. The raw response is kept in
 * XmlFileData, and the collection itself is returned.
 */
using System;
using System.Collections.ObjectModel;

using BriveVel;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace Streams
{
    public partial class QBBillListCollection : Collection<BillList>
    {
        /// <summary>
        /// Returns this collection with one BillList appended per BillRet in the response, or null
        /// if the worker is cancelled part way. The four parameters are passed unchanged, together
        /// with the request name "BillQueryRq", to the query helper. Parsing is all done here by
        /// walking the XML tree by element name, so a tag missing from a response simply leaves the
        /// matching field at its default.
        /// </summary>
        public Collection<BillList> PopulateBillList(string QBFileName, string FromRefnum, string ToRefnum, string PaidStatus)
        {
			string outXmlDoc = string.Empty;
			// An empty result skips all parsing below, and the method returns the collection
			// unchanged.
			outXmlDoc = QBCommonUtilities.GetListFromQuickBookRefPaid("BillQueryRq", QBFileName, FromRefnum, ToRefnum, PaidStatus);

            BillList QBBillLst;

            // The form named "TransactionImporter" must be open when this runs. Otherwise the
            // lookup yields null and reading its worker on the next line throws
            // NullReferenceException after the query has already been sent.
            TransactionImporter.TransactionImporter TI = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is only read for CancellationPending; this method reports no progress
            // through it.
            BackgroundWorker worker = TI.backgroundWorkerQBItemLoader;

            XmlDocument xmldoc = new XmlDocument();

            // Read once per call, so every bill in one response is formatted with the same date
            // order.
            string RegionalSetting = string.Empty;
            // The English name of the current region decides the date order used for TxnDate and
            // DueDate below.
            RegionalSetting = RegionInfo.CurrentRegion.EnglishName;

            // Only an empty string skips parsing; any other text goes to LoadXml.
            if (outXmlDoc != string.Empty)
            {
                // LoadXml throws XmlException on malformed text, before any bill has been added.
                xmldoc.LoadXml(outXmlDoc);
                // Stores the raw response on the instance before parsing starts, so it is kept
                // even if a later conversion throws or the worker cancels.
                XmlFileData = outXmlDoc;
                //Fetch response node
                XmlNodeList outputNodelst = xmldoc.GetElementsByTagName(QBBillList.BillRet.ToString());

                // GetElementsByTagName matches BillRet elements at any depth, in document order,
                // so bills are added in the order the response lists them.
                foreach (XmlNode parentNode in outputNodelst)
                {
                    // Cancellation is checked once per bill, before it is parsed. A cancel
                    // requested while a bill is being read takes effect only at the start of the
                    // next bill.
                    if (!worker.CancellationPending)
                    {
                        // ItemCounter indexes expense lines and GroupCounter indexes item lines.
                        // GroupLineCounter indexes item group lines, and GroupItemCounter indexes
                        // item lines nested inside all groups of this bill. All four restart at 0
                        // for each bill, because each bill gets fresh arrays.
                        int ItemCounter = 0;
                        int GroupCounter = 0;
                        int GroupLineCounter = 0;
                        int GroupItemCounter = 0;



                        // Header fields that never appear in this bill's XML stay at the BillList
                        // defaults.
                        QBBillLst = new BillList();
                        // The relative path ItemGroupLineRet/ItemLineRet counts nested item lines
                        // across every group of this bill. The GroupLine arrays need room for that
                        // total, which can exceed the bill's direct child count. For example, a
                        // bill with 6 children, one of them a group holding 9 item lines, gives
                        // Max(6, 9) = 9.
                        int GroupLineSize = Math.Max(parentNode.ChildNodes.Count, parentNode.SelectNodes(QBBillList.ItemGroupLineRet.ToString() + "/" + QBBillList.ItemLineRet.ToString()).Count);
                        // Every expense, item and group line is a direct child of the bill
                        // element, so the bill's child count is an upper bound on the number of
                        // lines of any one kind; item lines nested in groups are counted
                        // separately for the GroupLine arrays. For example, a bill with 12 children, 3 of them
                        // expense lines, fills indexes 0 to 2 of the expense arrays and leaves the
                        // rest null.
                        QBBillLst.TxnLineID = new string[parentNode.ChildNodes.Count];
                        QBBillLst.AccountRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ExpAmount = new decimal?[parentNode.ChildNodes.Count];
                        QBBillLst.ExpBillableStatus = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ExpclassRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ExpCustomerRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ExpMemo = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ExpSalesTaxFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemTxnLineID = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.Desc = new string[parentNode.ChildNodes.Count];
                        QBBillLst.Cost = new decimal?[parentNode.ChildNodes.Count];
                        QBBillLst.GroupLineAmount = new decimal?[GroupLineSize];
                        QBBillLst.GroupLineBillableStatus = new string[GroupLineSize];
                        QBBillLst.GroupLineClassRefFullName = new string[GroupLineSize];
                        QBBillLst.GroupLineCost = new decimal?[GroupLineSize];
                        QBBillLst.GroupLineCustomerRefFullName = new string[GroupLineSize];
                        QBBillLst.GroupLineDesc = new string[GroupLineSize];
                        QBBillLst.GroupLineItemRefFullName = new string[GroupLineSize];
                        QBBillLst.GroupLineQuantity = new decimal?[GroupLineSize];
                        QBBillLst.GroupLineSalesTaxFullName = new string[GroupLineSize];
                        QBBillLst.GroupLineTxnLineID = new string[GroupLineSize];
                        QBBillLst.GroupLineGroupIndex = new int?[GroupLineSize];
                        QBBillLst.GroupLineUOM = new string[GroupLineSize];
                        QBBillLst.GroupTxnLineID = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemAmount = new decimal?[parentNode.ChildNodes.Count];
                        QBBillLst.ItemBillableStatus = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemClassRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemCustomerRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemGroupRefFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.ItemSalesTaxFullName = new string[parentNode.ChildNodes.Count];
                        QBBillLst.Quantity = new decimal?[parentNode.ChildNodes.Count];

                        // Each direct child is tested against every tag name in turn, and a child
                        // can match only one of them. If a scalar element such as Memo appears
                        // twice, the last one read wins.
                        foreach (XmlNode childNode in parentNode.ChildNodes)
                        {
                            if (childNode.Name.Equals(QBBillList.TxnID.ToString()))
                            {
                                // InnerText copies the element's text as is, with no trimming or
                                // validation.
                                QBBillLst.TxnID = childNode.InnerText;
                            }
                            // Only the FullName child of VendorRef is kept; any other child of the
                            // reference is ignored.
                            if (childNode.Name.Equals(QBBillList.VendorRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillLst.VendorRefFullName = childNode1.InnerText;
                                    }
                                }
                            }

                            // The AP account reference is read the same way as the vendor
                            // reference, keeping only FullName.
                            if (childNode.Name.Equals(QBBillList.APAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillLst.APAccountRefFullName = childNode1.InnerText;
                                    }
                                }
                            }

                            // Convert.ToDateTime parses with the current culture. In a custom
                            // format string, "/" is replaced by the current culture's date
                            // separator, so the output separator can differ from a slash. If
                            // parsing or formatting throws, the bare catch keeps the raw element
                            // text instead, so TxnDate is never left empty when the element
                            // exists.
                            if (childNode.Name.Equals(QBBillList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime convertedTime = System.Convert.ToDateTime(childNode.InnerText);
                                    // The comparison is exact and case-sensitive. Every other
                                    // region name, including other English-speaking regions, takes
                                    // the day-first branch.
                                    if (RegionalSetting == "United States")
                                    {
                                        QBBillLst.TxnDate = convertedTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBBillLst.TxnDate = convertedTime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBBillLst.TxnDate = childNode.InnerText;
                                }

                            }
                            // DueDate follows the same parse, region choice and raw-text fallback
                            // as TxnDate.
                            if (childNode.Name.Equals(QBBillList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime convertedTime = System.Convert.ToDateTime(childNode.InnerText);
                                    if (RegionalSetting == "United States")
                                    {
                                        QBBillLst.DueDate = convertedTime.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBBillLst.DueDate = convertedTime.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBBillLst.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBBillList.AmountDue.ToString()))
                            {
                                // Decimal fields are converted with the invariant culture and are
                                // not wrapped in a try block. Text that cannot be parsed throws
                                // out of the method part way through the bills.
                                QBBillLst.AmountDue = System.Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only FullName of the currency reference is kept.
                            if (childNode.Name.Equals(QBBillList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillLst.CurrencyRefFullName = childNode1.InnerText;
                                    }
                                }
                            }


                            // ExchangeRate and the home-currency amount below use the same
                            // invariant-culture conversion, so a point is the decimal separator
                            // whatever the user's region is.
                            if (childNode.Name.Equals(QBBillList.ExchangeRate.ToString()))
                            {
                                QBBillLst.ExchangeRate = System.Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (childNode.Name.Equals(QBBillList.AmountDueInHomeCurrency.ToString()))
                            {
                                // The XML tag AmountDueInHomeCurrency fills the property spelled
                                // AmountDueInHomecurrency.
                                QBBillLst.AmountDueInHomecurrency = System.Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBBillList.RefNumber.ToString()))
                            {
                                // RefNumber is copied as text. The range filter on reference
                                // numbers is applied by the query helper, not re-checked here.
                                QBBillLst.RefNumber = childNode.InnerText;
                            }
                            // The terms reference keeps only the child whose name equals
                            // QBInvoicesList.FullName.ToString().
                            if (childNode.Name.Equals(QBBillList.TermsRef.ToString()))
                            {
                                foreach (XmlNode childNodeinvoice in childNode.ChildNodes)
                                {
                                    if (childNodeinvoice.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        QBBillLst.TermsRefFullName = childNodeinvoice.InnerText;
                                    }
                                }
                            }


                            if (childNode.Name.Equals(QBBillList.Memo.ToString()))
                            {
                                QBBillLst.Memo = childNode.InnerText;
                            }
                            // IsTaxIncluded and IsPaid are kept as the raw text of the element and
                            // are not converted to bool.
                            if (childNode.Name.Equals(QBBillList.IsTaxIncluded.ToString()))
                            {
                                QBBillLst.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNodeinvoice in childNode.ChildNodes)
                                {
                                    if (childNodeinvoice.Name.Equals(QBBillList.FullName.ToString()))
                                    {
                                        QBBillLst.SalesTaxCodeRefFullName = childNodeinvoice.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(QBBillList.IsPaid.ToString()))
                            {
                                QBBillLst.IsPaid = childNode.InnerText;
                            }
                            // LinkedTxnID is a single field. When a bill has several LinkedTxn
                            // elements, each one overwrites it, so only the last linked TxnID is
                            // kept.
                            if (childNode.Name.Equals(QBBillList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBBillList.TxnID.ToString()))
                                    {
                                        QBBillLst.LinkedTxnID = childNode1.InnerText;
                                    }
                                }
                            }

                            // OpenAmount is converted like the other decimals, so unparseable text
                            // throws out of the loop.
                            if (childNode.Name.Equals(QBBillList.OpenAmount.ToString()))
                            {
                                QBBillLst.OpenAmount = System.Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            //Expense Section

                            if (childNode.Name.Equals(QBBillList.ExpenseLineRet.ToString()))
                            {
                                // Every field of one expense line goes into slot ItemCounter of
                                // the Exp arrays. A field missing from that line leaves its slot
                                // null, so readers must allow nulls at any index below the count
                                // of expense lines.
                                foreach (XmlNode childNodeinvoic in childNode.ChildNodes)
                                {
                                    if (childNodeinvoic.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // Remove(36, length - 36) keeps the first 36 characters,
                                        // and Trim then strips whitespace from both ends. For
                                        // example, a 40-character value becomes its first 36
                                        // characters. Values of 36 characters or fewer are stored
                                        // untrimmed.
                                        if (childNodeinvoic.InnerText.Length > 36)
                                        {
                                            QBBillLst.TxnLineID[ItemCounter] = childNodeinvoic.InnerText.Remove(36, childNodeinvoic.InnerText.Length - 36).Trim();
                                        }
                                        else { QBBillLst.TxnLineID[ItemCounter] = childNodeinvoic.InnerText; }
                                    }

                                    // The account reference of the expense line keeps only
                                    // FullName, in the same slot as the line's other fields.
                                    if (childNodeinvoic.Name.Equals(QBBillList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.AccountRefFullName[ItemCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // The expense amount fills ExpAmount, which is kept apart
                                        // from ItemAmount used for item lines.
                                        QBBillLst.ExpAmount[ItemCounter] = System.Convert.ToDecimal(childNodeinvoic.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.Memo.ToString()))
                                    {
                                        QBBillLst.ExpMemo[ItemCounter] = childNodeinvoic.InnerText;
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ExpCustomerRefFullName[ItemCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ExpclassRefFullName[ItemCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ExpSalesTaxFullName[ItemCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        QBBillLst.ExpBillableStatus[ItemCounter] = childNodeinvoic.InnerText;
                                    }

                                }
                                // The counter advances once per ExpenseLineRet, even if no field
                                // matched. This keeps slot n tied to the (n+1)th expense line in
                                // document order.
                                ItemCounter = ItemCounter + 1;
                            }


                            //Item Section


                            if (childNode.Name.Equals(QBBillList.ItemLineRet.ToString()))
                            {
                                // Item lines are indexed by GroupCounter. Their fields go to
                                // ItemTxnLineID, ItemRefFullName, Desc, Quantity, Cost, ItemAmount
                                // and the Item reference arrays, all sharing that one slot per
                                // line.
                                foreach (XmlNode childNodeinvoic in childNode.ChildNodes)
                                {
                                    if (childNodeinvoic.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        // The same 36-character cut applies to item line IDs:
                                        // longer values are truncated and trimmed, shorter ones
                                        // are stored as is.
                                        if (childNodeinvoic.InnerText.Length > 36)
                                        {
                                            QBBillLst.ItemTxnLineID[GroupCounter] = childNodeinvoic.InnerText.Remove(36, childNodeinvoic.InnerText.Length - 36).Trim();
                                        }
                                        else { QBBillLst.ItemTxnLineID[GroupCounter] = childNodeinvoic.InnerText; }
                                    }


                                    if (childNodeinvoic.Name.Equals(QBBillList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ItemRefFullName[GroupCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.Desc.ToString()))
                                    {
                                        QBBillLst.Desc[GroupCounter] = childNodeinvoic.InnerText;
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.Quantity.ToString()))
                                    {
                                        QBBillLst.Quantity[GroupCounter] = System.Convert.ToDecimal(childNodeinvoic.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                    {
                                        QBBillLst.UOM[GroupCounter] = childNodeinvoic.InnerText;
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.Cost.ToString()))
                                    {
                                        QBBillLst.Cost[GroupCounter] = System.Convert.ToDecimal(childNodeinvoic.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    if (childNodeinvoic.Name.Equals(QBBillList.Amount.ToString()))
                                    {
                                        // Within an item line, Amount fills ItemAmount, while Cost
                                        // fills Cost. They are separate values from the XML and
                                        // are not derived from each other.
                                        QBBillLst.ItemAmount[GroupCounter] = System.Convert.ToDecimal(childNodeinvoic.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.CustomerRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ItemCustomerRefFullName[GroupCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ItemClassRefFullName[GroupCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ItemSalesTaxFullName[GroupCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.BillableStatus.ToString()))
                                    {
                                        QBBillLst.ItemBillableStatus[GroupCounter] = childNodeinvoic.InnerText;
                                    }


                                }
                                // Advances once per ItemLineRet element that is a direct child of
                                // the bill. Item lines nested in groups are not counted here.
                                GroupCounter = GroupCounter + 1;
                            }


                            // The group's own TxnLineID and ItemGroupRef name go to GroupTxnLineID
                            // and ItemGroupRefFullName at slot GroupLineCounter. Item lines nested
                            // inside the group go to the GroupLine arrays at slot ItemCounter1.
                            if (childNode.Name.Equals(QBBillList.ItemGroupLineRet.ToString()))
                            {
                                // ItemCounter1 indexes the item lines nested inside this one
                                // group. It carries on after the lines of earlier groups on this
                                // bill, so the GroupLine arrays hold the nested lines of every group.
                                int ItemCounter1 = GroupItemCounter;
                                foreach (XmlNode childNodeinvoic in childNode.ChildNodes)
                                {
                                    // This TxnLineID is the group's own line ID. Line IDs of
                                    // nested item lines are read further down, one level deeper.
                                    if (childNodeinvoic.Name.Equals(QBBillList.TxnLineID.ToString()))
                                    {
                                        if (childNodeinvoic.InnerText.Length > 36)
                                        {
                                            QBBillLst.GroupTxnLineID[GroupLineCounter] = childNodeinvoic.InnerText.Remove(36, childNodeinvoic.InnerText.Length - 36).Trim();
                                        }
                                        else { QBBillLst.GroupTxnLineID[GroupLineCounter] = childNodeinvoic.InnerText; }
                                    }

                                    if (childNodeinvoic.Name.Equals(QBBillList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                            {
                                                QBBillLst.ItemGroupRefFullName[GroupLineCounter] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    // Each nested ItemLineRet fills one slot of every GroupLine
                                    // array. Fields absent from that nested line leave their slot
                                    // null.
                                    if (childNodeinvoic.Name.Equals(QBBillList.ItemLineRet.ToString()))
                                    {
                                        foreach (XmlNode childNodeinvoic1 in childNodeinvoic.ChildNodes)
                                        {
                                            if (childNodeinvoic1.Name.Equals(QBBillList.TxnLineID.ToString()))
                                            {
                                                if (childNodeinvoic1.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs get the same cut: more than 36
                                                    // characters are truncated to 36 and trimmed.
                                                    QBBillLst.GroupLineTxnLineID[ItemCounter1] = childNodeinvoic1.InnerText.Remove(36, childNodeinvoic1.InnerText.Length - 36).Trim();
                                                }
                                                else { QBBillLst.GroupLineTxnLineID[ItemCounter1] = childNodeinvoic1.InnerText; }
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childNode1 in childNodeinvoic1.ChildNodes)
                                                {
                                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillLst.GroupLineItemRefFullName[ItemCounter1] = childNode1.InnerText;
                                                    }
                                                }
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.Desc.ToString()))
                                            {
                                                QBBillLst.GroupLineDesc[ItemCounter1] = childNodeinvoic1.InnerText;
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.Quantity.ToString()))
                                            {
                                                QBBillLst.GroupLineQuantity[ItemCounter1] = System.Convert.ToDecimal(childNodeinvoic1.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.UnitOfMeasure.ToString()))
                                            {
                                                QBBillLst.GroupLineUOM[ItemCounter1] = childNodeinvoic1.InnerText;
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.Cost.ToString()))
                                            {
                                                QBBillLst.GroupLineCost[ItemCounter1] = System.Convert.ToDecimal(childNodeinvoic1.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.Amount.ToString()))
                                            {
                                                QBBillLst.GroupLineAmount[ItemCounter1] = System.Convert.ToDecimal(childNodeinvoic1.InnerText, CultureInfo.InvariantCulture);
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.CustomerRef.ToString()))
                                            {
                                                foreach (XmlNode childNode1 in childNodeinvoic1.ChildNodes)
                                                {
                                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillLst.GroupLineCustomerRefFullName[ItemCounter1] = childNode1.InnerText;
                                                    }
                                                }
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.ClassRef.ToString()))
                                            {
                                                foreach (XmlNode childNode1 in childNodeinvoic1.ChildNodes)
                                                {
                                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillLst.GroupLineClassRefFullName[ItemCounter1] = childNode1.InnerText;
                                                    }
                                                }
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childNode1 in childNodeinvoic1.ChildNodes)
                                                {
                                                    if (childNode1.Name.Equals(QBBillList.FullName.ToString()))
                                                    {
                                                        QBBillLst.GroupLineSalesTaxFullName[ItemCounter1] = childNode1.InnerText;
                                                    }
                                                }
                                            }

                                            if (childNodeinvoic1.Name.Equals(QBBillList.BillableStatus.ToString()))
                                            {
                                                QBBillLst.GroupLineBillableStatus[ItemCounter1] = childNodeinvoic1.InnerText;
                                            }

                                        }
                                        // Records which group owns this nested line, so the flat
                                        // GroupLine arrays can be split back by group. For
                                        // example, a first group with 2 lines and a second with 3
                                        // fill slots 0 to 4 with group indexes 0, 0, 1, 1, 1.
                                        QBBillLst.GroupLineGroupIndex[ItemCounter1] = GroupLineCounter;
                                        // Advanced only after a whole nested line has been read,
                                        // so all of its fields share one slot.
                                        ItemCounter1 = ItemCounter1 + 1;
                                    }
                                }
                                // Writing the running count back means the next group on this bill
                                // continues from the next free slot instead of overwriting this
                                // group's lines.
                                GroupItemCounter = ItemCounter1;
                                // Incremented after the group's nested lines are stored, so every
                                // GroupLineGroupIndex written above matches this group's slot in
                                // GroupTxnLineID.
                                GroupLineCounter = GroupLineCounter + 1;
                            }
                        }

                        // A bill is added only after all its children are read. If a conversion
                        // throws part way through a bill, that bill is not added, and bills added
                        // earlier stay in the collection.
                        this.Add(QBBillLst);
                    }
                    else
                    {
                        // Returning null on cancel discards the reference to the collection, but
                        // bills parsed before the cancel stay in it. RemoveAll below is also
                        // skipped.
                        return null;
                    }

                }
                // Clears the parsed document once every bill has been read; the collection holds
                // its own BillList objects.
                xmldoc.RemoveAll();
            }

            // Nothing in this method clears the collection first, so calling it again on the same
            // instance appends to the bills already present.
            return this;
        }
    }
}
