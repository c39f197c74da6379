/*
 * Fetches credit memos for a reference-number range as XML text from
 * QBCommonUtilities.GetListFromQuickBook and appends one CreditMemoList to this collection for
 * each CreditMemoRet element. Header fields are copied as text or decimals, and dates are
 * rewritten in a region-dependent format. Each CreditMemoLineRet and CreditMemoLineGroupRet is
 * spread across parallel arrays indexed by running counters. Lines nested in groups go to
 * GroupLine arrays that record which group they came from, so a caller can rebuild the nesting.
 * Before each memo the loader's BackgroundWorker on the open TransactionImporter form is checked,
 * and a pending cancellation makes the method return null instead of the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Globalization;
namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {

        /// <summary>
        /// Returns this same collection with the parsed memos appended, or null if the background
        /// loader was cancelled partway through. It never clears the collection, so items from
        /// earlier calls or from memos parsed before a cancellation stay in it. FromRefnum and
        /// ToRefnum are only passed through to the query helper together with the request name and
        /// file name. How they bound the result is decided there, not here.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            // Starts as the empty string so the later comparison can tell "no response text" apart
            // from a real document. An empty result skips all parsing and returns the collection
            // unchanged.
            string XMLData = string.Empty;
            XMLData = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromRefnum, ToRefnum);
            CreditMemoList QBCreditMemoList;
            // Precondition: a form registered under the name TransactionImporter must be open and
            // be of that type. If OpenForms has no such entry, the indexer yields null and reading
            // backgroundWorkerQBItemLoader on the next line throws. A form of another type makes
            // the cast throw.
            System.Windows.Forms.Form QBPopupList = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker is only read here, never started or reported to. Its CancellationPending
            // flag is the sole way a caller can stop the per-memo loop below.
            System.ComponentModel.BackgroundWorker backgroundWorker = ((TransactionImporter.TransactionImporter)QBPopupList).backgroundWorkerQBItemLoader;
            if (XMLData != string.Empty)
            {
                XmlDocument QBXmlDoc = new XmlDocument();
                string strCurrentCulture = string.Empty;
                // The region's English name decides how every date in this method is written. Only
                // the exact text "United States" gives month-first output. Every other region,
                // including other English-speaking ones, gets day-first output. For example, a
                // date read as 2014-03-07 becomes 03/07/2014 in the first case and 07/03/2014 in
                // the second.
                strCurrentCulture = RegionInfo.CurrentRegion.EnglishName;
                // LoadXml throws XmlException on text that is not well-formed. That exception
                // leaves the method before XmlFileData is set and before any memo is added.
                QBXmlDoc.LoadXml(XMLData);
                // Keeps the raw response text on the collection only after it has parsed, so
                // XmlFileData always holds a loadable document from the latest call that got this
                // far.
                XmlFileData = XMLData;
                // GetElementsByTagName searches the whole tree, not just the root's children, and
                // returns matches in document order. The tag name is the ToString() text of the
                // BriveVel.QBCreditMemoList member, so it must match the element name exactly,
                // including case.
                XmlNodeList QBItemNodeList = QBXmlDoc.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());
                foreach (XmlNode ItemNodeChild in QBItemNodeList)
                {
                    // Checked once per memo, before any of its fields are read. A cancellation
                    // therefore never leaves a half-filled memo in the collection, but it does
                    // skip the RemoveAll call below and returns null.
                    if (!backgroundWorker.CancellationPending)
                    {
                        // rc counts top-level CreditMemoLineRet elements, gc counts
                        // CreditMemoLineGroupRet elements, and gi counts lines nested inside
                        // groups. All three restart at zero for each memo, so array indexes are
                        // always relative to the current memo.
                        int rc = 0; int gc = 0;
                        int gi = 0;
                        // SelectNodes with this relative path counts only lines that are
                        // grandchildren through a group. For example, a memo with 18 direct
                        // children whose two groups hold 4 and 20 lines gives Max(18, 24) = 24
                        // slots. The direct child count alone would overflow when gi reaches 18.
                        int groupLineSize = Math.Max(ItemNodeChild.ChildNodes.Count, ItemNodeChild.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // A fresh object per memo, so the arrays allocated next belong to this
                        // memo only. Fields that never appear in the XML keep whatever default
                        // CreditMemoList gives them.
                        QBCreditMemoList = new CreditMemoList();
                        // Every per-line array is sized to the number of direct child elements of
                        // this CreditMemoRet, not to the number of lines. Each line or group
                        // element is itself one of those children, so the count is always at least
                        // the number of line or group entries. That keeps the rc and gc indexes
                        // inside the arrays. Unused slots stay null. The GroupLine arrays get
                        // groupLineSize slots, enough for every line nested in the memo's groups.
                        QBCreditMemoList.Amount = new decimal?[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.Desc = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.GroupItemRefFullName = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.GroupLineRate = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                        QBCreditMemoList.GroupLineServiceDate = new string[groupLineSize];
                        QBCreditMemoList.GroupLineAmount = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineDesc = new string[groupLineSize];
                        QBCreditMemoList.GroupLineItemRefFullName = new string[groupLineSize];
                        QBCreditMemoList.GroupLineQuantity = new decimal?[groupLineSize];
                        QBCreditMemoList.GroupLineTxnLineID = new string[groupLineSize];
                        QBCreditMemoList.GroupLineUOM = new string[groupLineSize];
                        QBCreditMemoList.GroupLineGroupIndex = new int?[groupLineSize];
                        // GroupTxnLineID and GroupItemRefFullName hold one entry per group and are
                        // indexed by gc. In contrast, the GroupLine arrays above hold one entry
                        // per nested line and are indexed by gi.
                        QBCreditMemoList.GroupTxnLineID = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.ItemRefFullName = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.Rate = new decimal?[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.InventorySiteRefFullName = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.SalesTaxCodeRefFullName = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.ServiceDate = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.TxnLineID = new string[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.Quantity = new decimal?[ItemNodeChild.ChildNodes.Count];
                        QBCreditMemoList.UOM = new string[ItemNodeChild.ChildNodes.Count];

                        // Only direct children are walked here. The branches below are independent
                        // if statements rather than an else chain, and because each tests a
                        // different element name, at most one fires per node. When an element
                        // repeats, the last occurrence overwrites earlier values.
                        foreach (XmlNode ItemNode in ItemNodeChild.ChildNodes)
                        {

                            // This matches only the memo's own TxnID. A TxnID nested under
                            // LinkedTxn is a grandchild and is handled by the LinkedTxn branch, so
                            // it cannot overwrite this value.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                            {
                                QBCreditMemoList.TxnID = ItemNode.InnerText;
                            }
                            // Reference elements are read by scanning their children for FullName
                            // alone. Any other child of the reference is ignored, and a reference
                            // without a FullName leaves the field unset. The same pattern repeats
                            // for every ...Ref branch below.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode CustomerNode in ItemNode.ChildNodes)
                                {
                                    if (CustomerNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.CustomerRefFullName = CustomerNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode ClassNode in ItemNode.ChildNodes)
                                {
                                    if (ClassNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.ClassRefFullName = ClassNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountNode in ItemNode.ChildNodes)
                                {
                                    if (ARAccountNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.ARAccountRefFullName = ARAccountNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode TemplateRefNode in ItemNode.ChildNodes)
                                {
                                    if (TemplateRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.TemplateRefFullName = TemplateRefNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture, so the same text
                            // can read as different days on different machines. For example,
                            // 03/07/2014 is March 7 under a month-first culture and July 3 under a
                            // day-first one. If parsing fails, the catch stores the raw element
                            // text unchanged, so TxnDate may hold either format.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime TxnDt = Convert.ToDateTime(ItemNode.InnerText);
                                    if (strCurrentCulture == "United States")
                                    {
                                        QBCreditMemoList.TxnDate = TxnDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBCreditMemoList.TxnDate = TxnDt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch { QBCreditMemoList.TxnDate = ItemNode.InnerText; }

                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                            {
                                QBCreditMemoList.RefNumber = ItemNode.InnerText;
                            }
                            // Only six address parts are kept. Any other child of BillAddress is
                            // ignored because nothing matches it.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode BillAddrNode in ItemNode.ChildNodes)
                                {
                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        QBCreditMemoList.Addr1 = BillAddrNode.InnerText;
                                    }

                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        QBCreditMemoList.Addr2 = BillAddrNode.InnerText;
                                    }

                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        QBCreditMemoList.City = BillAddrNode.InnerText;
                                    }

                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        QBCreditMemoList.State = BillAddrNode.InnerText;
                                    }
                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        QBCreditMemoList.PostalCode = BillAddrNode.InnerText;
                                    }
                                    if (BillAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        QBCreditMemoList.Country = BillAddrNode.InnerText;
                                    }

                                }
                            }
                            // Uses the same child element names as BillAddress. The parent element
                            // alone decides whether a value lands in the Ship-prefixed fields or
                            // the billing fields.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShipAddrNode in ItemNode.ChildNodes)
                                {
                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    {
                                        QBCreditMemoList.ShipAddr1 = ShipAddrNode.InnerText;
                                    }

                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    {
                                        QBCreditMemoList.ShipAddr2 = ShipAddrNode.InnerText;
                                    }

                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    {
                                        QBCreditMemoList.ShipCity = ShipAddrNode.InnerText;
                                    }

                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    {
                                        QBCreditMemoList.ShipState = ShipAddrNode.InnerText;
                                    }
                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        QBCreditMemoList.ShipPostalCode = ShipAddrNode.InnerText;
                                    }
                                    if (ShipAddrNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    {
                                        QBCreditMemoList.ShipCountry = ShipAddrNode.InnerText;
                                    }
                                }
                            }
                            // Kept as the raw element text rather than converted to a bool, so a
                            // caller comparing it must match the exact text in the response. The
                            // same holds for IsToBePrinted, IsToBeEmailed and IsTaxIncluded below.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                            {
                                QBCreditMemoList.IsPending = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                            {
                                QBCreditMemoList.PONumber = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefNode in ItemNode.ChildNodes)
                                {
                                    if (TermsRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.TermsRefFullName = TermsRefNode.InnerText;
                                    }
                                }
                            }
                            // Follows the same parse, reformat, or fall-back-to-raw-text rule as
                            // TxnDate.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                            	   DateTime dueDate = Convert.ToDateTime(ItemNode.InnerText);
                                if (strCurrentCulture == "United States")
                                {
                                    QBCreditMemoList.DueDate = dueDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    QBCreditMemoList.DueDate = dueDate.ToString("dd/MM/yyyy");
                                }
                                }
                                catch { QBCreditMemoList.DueDate = ItemNode.InnerText;}

                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SalesReprefNode in ItemNode.ChildNodes)
                                {
                                    if (SalesReprefNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.SalesRepRefFullName = SalesReprefNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                            {
                                QBCreditMemoList.FOB = ItemNode.InnerText;
                            }
                            // Same date handling as TxnDate. A ShipDate that cannot be parsed is
                            // stored exactly as received.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                DateTime ShipdDt = Convert.ToDateTime(ItemNode.InnerText);
                                if (strCurrentCulture == "United States")
                                {
                                    QBCreditMemoList.ShipDate = ShipdDt.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    QBCreditMemoList.ShipDate = ShipdDt.ToString("dd/MM/yyyy");
                                }
                                }
                                catch { QBCreditMemoList.ShipDate = ItemNode.InnerText;}
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipmthdRefnode in ItemNode.ChildNodes)
                                {
                                    if (ShipmthdRefnode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.ShipMethodRefFullName = ShipmthdRefnode.InnerText;
                                    }
                                }
                            }

                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode SalesTaxNode in ItemNode.ChildNodes)
                                {
                                    if (SalesTaxNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.ItemSalesTaxRefFullName = SalesTaxNode.InnerText;
                                    }
                                }
                            }

                            // Stored as text, unlike the amounts below, so no number parsing
                            // happens and no culture applies to this field.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                QBCreditMemoList.SalesTaxPercentage = ItemNode.InnerText;
                            }

                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                            {
                                // InvariantCulture fixes the period as the decimal separator
                                // regardless of the machine's region. For example, 19.99 becomes
                                // 19.99m even where the region writes 19,99. There is no try block
                                // here, so text that is not a number throws and ends the whole
                                // call after earlier memos have already been added.
                                QBCreditMemoList.TotalAmount = Convert.ToDecimal(ItemNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                // Parsed the same way as TotalAmount, with the same
                                // invariant-culture rule and no catch.
                                QBCreditMemoList.CreditRemaining = Convert.ToDecimal(ItemNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyNode in ItemNode.ChildNodes)
                                {
                                    if (CurrencyNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.CurrencyRefFullName = CurrencyNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate and CreditRemainingInHomeCurrency follow the
                                // TotalAmount rule: invariant-culture parsing, and any parse
                                // failure propagates out of the method.
                                QBCreditMemoList.ExchangeRate = Convert.ToDecimal(ItemNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                QBCreditMemoList.CreditRemainingInHomeCurrency = Convert.ToDecimal(ItemNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                            {
                                QBCreditMemoList.Memo = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgRefNode in ItemNode.ChildNodes)
                                {
                                    if (CustomerMsgRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.CustomerMsgRefFullName = CustomerMsgRefNode.InnerText;
                                    }
                                }
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                QBCreditMemoList.IsToBePrinted = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                QBCreditMemoList.IsToBeEmailed = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                QBCreditMemoList.IsTaxIncluded = ItemNode.InnerText;
                            }
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeNode in ItemNode.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    {
                                        QBCreditMemoList.CustomerSalesTaxCodeRefFullName = CustomerSalesTaxCodeNode.InnerText;
                                    }
                                }
                            }

                            // Only the linked TxnID is kept, in one scalar field. A memo with
                            // several LinkedTxn elements ends up with the TxnID of the last one.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnNode in ItemNode.ChildNodes)
                                {
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    {
                                        QBCreditMemoList.LinkedTxnID = LinkedTxnNode.InnerText;
                                    }
                                }
                            }
                            // Every value read from this line is written at index rc, so all the
                            // per-line arrays stay aligned. For example, Desc[2], Amount[2] and
                            // TxnLineID[2] all belong to the third top-level line.
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                foreach (XmlNode LinkedTxnNode in ItemNode.ChildNodes)
                                {
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Values longer than 36 characters keep only their first
                                        // 36, because Remove deletes from index 36 to the end.
                                        // Only that shortened text is trimmed. For example, a
                                        // 40-character ID keeps characters 0 to 35.
                                        if (LinkedTxnNode.InnerText.Length > 36)
                                        {
                                            QBCreditMemoList.TxnLineID[rc] = LinkedTxnNode.InnerText.Remove(36, LinkedTxnNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCreditMemoList.TxnLineID[rc] = LinkedTxnNode.InnerText;
                                        }
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in LinkedTxnNode.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                // Item names are capped at 25 characters the same
                                                // way. A 30-character full name keeps its first 25
                                                // characters, with trailing spaces trimmed, while
                                                // shorter names are stored untouched.
                                                if (ItemRefNode.InnerText.Length > 25)
                                                {
                                                    QBCreditMemoList.ItemRefFullName[rc] = ItemRefNode.InnerText.Remove(25, ItemRefNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    QBCreditMemoList.ItemRefFullName[rc] = ItemRefNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                    {
                                        QBCreditMemoList.Desc[rc] = LinkedTxnNode.InnerText;
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                    {
                                        // A quantity that does not parse is swallowed by the empty
                                        // catch, so Quantity[rc] stays null. That null is
                                        // indistinguishable from a line that had no Quantity
                                        // element. Rate and Amount below behave the same.
                                        try
                                        {
                                            QBCreditMemoList.Quantity[rc] = Convert.ToDecimal(LinkedTxnNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        QBCreditMemoList.UOM[rc] = LinkedTxnNode.InnerText;
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            QBCreditMemoList.Rate[rc] = Convert.ToDecimal(LinkedTxnNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            QBCreditMemoList.Amount[rc] = Convert.ToDecimal(LinkedTxnNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Only top-level lines record an inventory site. Nested group
                                    // lines have no matching array, and any site they carry is not
                                    // read.
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode SitenameNode in LinkedTxnNode.ChildNodes)
                                        {
                                            if (SitenameNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                QBCreditMemoList.InventorySiteRefFullName[rc] = SitenameNode.InnerText;
                                            }
                                        }
                                    }
                                    // Uses the region-based date rule from TxnDate and falls back
                                    // to the raw text when parsing fails.
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime serviceDt = Convert.ToDateTime(LinkedTxnNode.InnerText);
                                            if (strCurrentCulture == "United States")
                                            {
                                                QBCreditMemoList.ServiceDate[rc] = serviceDt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                QBCreditMemoList.ServiceDate[rc] = serviceDt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch { QBCreditMemoList.ServiceDate[rc] = LinkedTxnNode.InnerText ; }
                                    }
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxcodeNode in LinkedTxnNode.ChildNodes)
                                        {
                                            if (SalesTaxcodeNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                QBCreditMemoList.SalesTaxCodeRefFullName[rc] = SalesTaxcodeNode.InnerText;
                                            }
                                        }
                                    }
                                }
                                // Advances after every line element, even one with none of the
                                // children above. A line with empty data still uses a slot, so
                                // indexes keep matching the order of lines in the XML.
                                rc++;
                            }
                            //To get CreditMemoLineGroupRet
                            if (ItemNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                // gi indexes the lines inside the groups and carries on from the
                                // previous group element. The group-line arrays are filled across
                                // all groups, while gc tracks which group is being read.
                                foreach (XmlNode SubInventoryNode in ItemNode.ChildNodes)
                                {
                                    // A group's own TxnLineID is stored per group at index gc and
                                    // uses the same 36-character cut as top-level lines.
                                    if (SubInventoryNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (SubInventoryNode.InnerText.Length > 36)
                                        {
                                            QBCreditMemoList.GroupTxnLineID[gc] = SubInventoryNode.InnerText.Remove(36, SubInventoryNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBCreditMemoList.GroupTxnLineID[gc] = SubInventoryNode.InnerText;
                                        }
                                    }
                                    // Only the group item's FullName is recorded, per group. The
                                    // group's nested lines are read by the next branch.
                                    if (SubInventoryNode.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItgroupRefNode in SubInventoryNode.ChildNodes)
                                        {
                                            if (ItgroupRefNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            {
                                                QBCreditMemoList.GroupItemRefFullName[gc] = ItgroupRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Each nested line writes at index gi. Because gi is not reset
                                    // between groups, lines from all groups of the memo share one
                                    // continuous run of slots in the GroupLine arrays.
                                    if (SubInventoryNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode GrouplinedNode in SubInventoryNode.ChildNodes)
                                        {
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut as for top-level line IDs.
                                                if (GrouplinedNode.InnerText.Length > 36)
                                                {
                                                    QBCreditMemoList.GroupLineTxnLineID[gi] = GrouplinedNode.InnerText.Remove(36, GrouplinedNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBCreditMemoList.GroupLineTxnLineID[gi] = GrouplinedNode.InnerText;
                                                }
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode GroupReflinedNode in GrouplinedNode.ChildNodes)
                                                {
                                                    if (GroupReflinedNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBCreditMemoList.GroupLineItemRefFullName[gi] = GroupReflinedNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                            {
                                                QBCreditMemoList.GroupLineDesc[gi] = GrouplinedNode.InnerText;
                                            }
                                            // As with top-level lines, a parse failure leaves the
                                            // slot null. The same applies to GroupLineRate and
                                            // GroupLineAmount below.
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineQuantity[gi] = Convert.ToDecimal(GrouplinedNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                QBCreditMemoList.GroupLineUOM[gi] = GrouplinedNode.InnerText;
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineRate[gi] = Convert.ToDecimal(GrouplinedNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBCreditMemoList.GroupLineAmount[gi] = Convert.ToDecimal(GrouplinedNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Applies the region-based date rule and keeps the raw
                                            // text when parsing fails.
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime serviceDt = Convert.ToDateTime(GrouplinedNode.InnerText);
                                                    if (strCurrentCulture == "United States")
                                                    {
                                                        QBCreditMemoList.GroupLineServiceDate[gi] = serviceDt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        QBCreditMemoList.GroupLineServiceDate[gi] = serviceDt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch { QBCreditMemoList.GroupLineServiceDate[gi] = GrouplinedNode.InnerText ;}
                                            }
                                            if (GrouplinedNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode GroupRefSalesTaxcodeNode in GrouplinedNode.ChildNodes)
                                                {
                                                    if (GroupRefSalesTaxcodeNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        QBCreditMemoList.GroupLineSalesTaxCodeRefFullName[gi] = GroupRefSalesTaxcodeNode.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                        // Links the nested line back to its group. For example,
                                        // groups of 2 and 3 lines give GroupLineGroupIndex values
                                        // 0, 0, 1, 1, 1 at gi 0 to 4. A caller can then pair each
                                        // line with GroupTxnLineID[gc] and
                                        // GroupItemRefFullName[gc].
                                        QBCreditMemoList.GroupLineGroupIndex[gi] = gc;
                                        // Advances once per nested line element, whether or not
                                        // any of its children matched.
                                        gi++;
                                    }
                                }
                                // Advances only after all of this group's children are read, so
                                // every nested line above was tagged with the current group's
                                // index.
                                gc++;
                            }
                        }
                        // Runs after every child of the memo is processed. Memos with no lines or
                        // groups are added too, with arrays that hold only nulls.
                        Add(QBCreditMemoList);
                    }
                    else { return null; }
                }

                // Empties the parsed document once every memo has been read. This is reached only
                // when the loop finishes without a cancellation.
                QBXmlDoc.RemoveAll();
            }
            // Hands back the collection itself, now holding every memo appended by this and any
            // earlier calls.
            return this;
        }

    }
}
