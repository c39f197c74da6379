/*
 * Requests credit memos for one company file and date range through
 * QBCommonUtilities.ModifiedGetListFromQuickBook, parses each CreditMemoRet element of the XML
 * response into a CreditMemoList, and appends each one to this collection. Header fields go into
 * scalar properties. Lines directly under a memo fill parallel arrays at index i. Line groups fill
 * Group arrays at index j, and the lines nested inside them fill GroupLine arrays at index k, with
 * GroupLineGroupIndex pointing each nested line back to its group. A background worker read from
 * the open TransactionImporter form is polled once per memo, and a pending cancel makes the method
 * return null.
 */
#region USING DIRECTIVES

using BriveVel;
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

#endregion

namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// Returns this same collection, not a new one, with one entry appended for each
        /// CreditMemoRet in the response. The collection is not cleared first, so entries already
        /// in it remain ahead of the new ones. FromDate and ToDate are passed unchanged to the
        /// query helper. On cancellation the result is null, but the memos added before the cancel
        /// stay in the collection.
        /// </summary>
        public Collection<CreditMemoList> ModifiedPopulateCreditMemoList(string QBFileName, DateTime FromDate, string ToDate)
        {
            String QBXMLMsgsRs = string.Empty;
            // The whole response arrives as one string. An empty string skips all parsing, and the
            // method then returns the collection unchanged.
            QBXMLMsgsRs = QBCommonUtilities.ModifiedGetListFromQuickBook("CreditMemoQueryRq", QBFileName, FromDate, ToDate);
            CreditMemoList InfoCreditMemo; ;

            // The open form is found by the name "TransactionImporter" and cast to its type.
            // Below, only CancellationPending is read from its loader worker, so this method
            // reports no progress through it.
            TransactionImporter.TransactionImporter Form1Obj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker QBItemLoaderBackgroundWorkerObj = Form1Obj.backgroundWorkerQBItemLoader;


            XmlDocument CreditMemoListXmlDocObj = new XmlDocument();

            string CulS = string.Empty; ;
            // The English name of the current region is compared to "United States" with ordinal,
            // case-sensitive string equality. A match writes every date below month first and any
            // other name writes it day first. The choice is made once per call.
            CulS = RegionInfo.CurrentRegion.EnglishName;
            if (QBXMLMsgsRs != "")
            {
                // LoadXml throws on text that is not well-formed XML. The exception is not caught
                // here, so it leaves the method before any memo is added.
                CreditMemoListXmlDocObj.LoadXml(QBXMLMsgsRs);
                // XmlFileData takes the raw response before any memo is parsed, so it holds the
                // text even when the loop is cancelled part way through.
                XmlFileData = QBXMLMsgsRs;
                // GetElementsByTagName matches elements of this name at any depth and yields them
                // in document order, so memos are appended in the order the response lists them.
                XmlNodeList CreditMemoRetNodeList = CreditMemoListXmlDocObj.GetElementsByTagName(QBCreditMemoList.CreditMemoRet.ToString());


                // Each match becomes one CreditMemoList, built from that element's direct children
                // only.
                foreach (XmlNode CreditMemoRetNodeListObj in CreditMemoRetNodeList)
                {
                    // Cancellation is checked once, before a memo is parsed. A memo that has
                    // already started is finished and added before the next check. A pending
                    // cancel returns null at once, which also skips the RemoveAll call after the
                    // loop.
                    if (QBItemLoaderBackgroundWorkerObj.CancellationPending != true)
                    {

                        // These counters are reset for each memo. i counts line elements that sit
                        // directly under the memo, j counts line groups, and k counts lines inside
                        // groups, running on across all groups of the same memo.
                        int i = 0;
                        int j = 0;
                        int k = 0;
                        // SelectNodes with this relative path picks only lines that are
                        // grandchildren of the memo through a group. For example, a memo with 10
                        // direct children, two of them groups holding 6 lines each, gives Max(10,
                        // 12) = 12, so k values 0 to 11 all fit. With small groups the direct
                        // child count wins.
                        int groupLineSize = Math.Max(CreditMemoRetNodeListObj.ChildNodes.Count, CreditMemoRetNodeListObj.SelectNodes(QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + QBCreditMemoList.CreditMemoLineRet.ToString()).Count);
                        // Every per-line array is sized to the memo's direct child count. Each
                        // line or group is itself one direct child, so neither i nor j can exceed
                        // this size. For example, a memo with 20 children, 3 of them lines, fills
                        // slots 0 to 2 of Quantity and leaves the other 17 null. The GroupLine
                        // arrays get groupLineSize slots, enough for every line nested in the
                        // memo's groups.
                        InfoCreditMemo = new CreditMemoList();
                        // All arrays sized by the child count are parallel: slot i of Amount,
                        // Desc, ItemRefFullName, Quantity and the rest describe the same line. The
                        // array length is therefore the child count, not the line count, and
                        // trailing slots stay null.
                        InfoCreditMemo.Amount = new Decimal?[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.Desc = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        // GroupItemRefFullName, and GroupTxnLineID further down, are indexed by j,
                        // one slot per group.
                        InfoCreditMemo.GroupItemRefFullName = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.GroupLineRate = new Decimal?[groupLineSize];
                        InfoCreditMemo.GroupLineSalesTaxCodeRefFullName = new String[groupLineSize];
                        InfoCreditMemo.GroupLineServiceDate = new String[groupLineSize];
                        InfoCreditMemo.GroupLineAmount = new Decimal?[groupLineSize];
                        InfoCreditMemo.GroupLineDesc = new String[groupLineSize];
                        InfoCreditMemo.GroupLineItemRefFullName = new String[groupLineSize];
                        InfoCreditMemo.GroupLineQuantity = new Decimal?[groupLineSize];
                        InfoCreditMemo.GroupLineTxnLineID = new String[groupLineSize];
                        InfoCreditMemo.GroupLineUOM = new String[groupLineSize];
                        // Slots of GroupLineGroupIndex stay null until a nested line is read at
                        // that k.
                        InfoCreditMemo.GroupLineGroupIndex = new int?[groupLineSize];
                        InfoCreditMemo.GroupTxnLineID = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.ItemRefFullName = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.Rate = new Decimal?[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.InventorySiteRefFullName = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.SalesTaxCodeRefFullName = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.ServiceDate = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.TxnLineID = new String[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.Quantity = new Decimal?[CreditMemoRetNodeListObj.ChildNodes.Count];
                        InfoCreditMemo.UOM = new String[CreditMemoRetNodeListObj.ChildNodes.Count];

                        // Each direct child is tested against every known name with separate if
                        // statements, and children matching no name are ignored. If an element
                        // name appears twice, the later value overwrites the earlier one.
                        foreach (XmlNode SalesReceiptNodeObj in CreditMemoRetNodeListObj.ChildNodes)
                        {
                            // The memo's own transaction id is stored as raw text.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                            {
                                InfoCreditMemo.TxnID = SalesReceiptNodeObj.InnerText;
                            }
                            // For reference elements only the FullName child is read. Any other
                            // children of the reference are skipped.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.CustomerRefFullName = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // ClassRef, ARAccountRef and TemplateRef follow the same FullName-only
                            // pattern, each into its own property.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ClassRef.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.ClassRefFullName = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.ARAccountRefFullName = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.TemplateRefFullName = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses the text with the current culture. The "/"
                            // in the custom format string is replaced by the current culture's
                            // date separator, so a culture with another separator gets that
                            // separator. Text that fails to parse is kept as it was received.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.TxnDate.ToString()))
                            {

                                try
                                {
                                    DateTime dt = Convert.ToDateTime(SalesReceiptNodeObj.InnerText);
                                    // Month first for the United States region and day first for
                                    // every other region. DueDate, ShipDate and both ServiceDate
                                    // fields repeat this choice.
                                    if (CulS == "United States")
                                        InfoCreditMemo.TxnDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InfoCreditMemo.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InfoCreditMemo.TxnDate = SalesReceiptNodeObj.InnerText;
                                }
                            }
                            // RefNumber is kept as text, so leading zeros or letters in it
                            // survive.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.RefNumber.ToString()))
                            {
                                InfoCreditMemo.RefNumber = SalesReceiptNodeObj.InnerText;
                            }
                            // Only six address parts are read: Addr1, Addr2, City, State,
                            // PostalCode and Country. Any other address children are dropped.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.BillAddress.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        InfoCreditMemo.Addr1 = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        InfoCreditMemo.Addr2 = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        InfoCreditMemo.City = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        InfoCreditMemo.State = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        InfoCreditMemo.PostalCode = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        InfoCreditMemo.Country = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // The shipping address uses the same six child names as the billing
                            // address but writes them into the Ship-prefixed properties.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Addr1.ToString()))
                                    {
                                        InfoCreditMemo.ShipAddr1 = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Addr2.ToString()))
                                    {
                                        InfoCreditMemo.ShipAddr2 = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.City.ToString()))
                                    {
                                        InfoCreditMemo.ShipCity = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.State.ToString()))
                                    {
                                        InfoCreditMemo.ShipState = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.PostalCode.ToString()))
                                    {
                                        InfoCreditMemo.ShipPostalCode = CustomerRefNodeObj.InnerText;
                                    }
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.Country.ToString()))
                                    {
                                        InfoCreditMemo.ShipCountry = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // IsPending is stored as raw text, not converted to a bool. The same
                            // holds for IsToBePrinted, IsToBeEmailed and IsTaxIncluded further
                            // down.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.IsPending.ToString()))
                            {
                                InfoCreditMemo.IsPending = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.PONumber.ToString()))
                            {
                                InfoCreditMemo.PONumber = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.TermsRef.ToString()))
                            {
                                foreach (XmlNode CustomerRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (CustomerRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.TermsRefFullName = CustomerRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // DueDate uses the same parse, reformat and raw-text fallback as
                            // TxnDate.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(SalesReceiptNodeObj.InnerText);
                                    if (CulS == "United States")
                                        InfoCreditMemo.DueDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InfoCreditMemo.DueDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InfoCreditMemo.DueDate = SalesReceiptNodeObj.InnerText;
                                }
                            }
                            // The FullName name tested here comes from QBSalesReceiptList rather
                            // than QBCreditMemoList. The child must match that string for the
                            // sales rep to be stored.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode innerTextNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (innerTextNodeObj.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.SalesRepRefFullName = innerTextNodeObj.InnerText;
                                    }
                                }
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.FOB.ToString()))
                            {
                                InfoCreditMemo.FOB = SalesReceiptNodeObj.InnerText;
                            }
                            // ShipDate uses the same parse, reformat and raw-text fallback as
                            // TxnDate.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(SalesReceiptNodeObj.InnerText);
                                    if (CulS == "United States")
                                        InfoCreditMemo.ShipDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InfoCreditMemo.ShipDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InfoCreditMemo.ShipDate = SalesReceiptNodeObj.InnerText;
                                }
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode innerTextNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.ShipMethodRefFullName = innerTextNodeObj.InnerText;
                                    }
                                }
                            }
                            // Only the FullName child of the sales tax item reference is kept.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode SalesItemSalesTaxRefNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (SalesItemSalesTaxRefNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.ItemSalesTaxRefFullName = SalesItemSalesTaxRefNodeObj.InnerText;
                                    }
                                }
                            }
                            // The tax percentage is kept as text and is not parsed the way
                            // TotalAmount is.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.SalesTaxPercentage.ToString()))
                            {
                                InfoCreditMemo.SalesTaxPercentage = SalesReceiptNodeObj.InnerText;
                            }
                            // No try here, unlike the line amounts. Text that Convert.ToDecimal
                            // cannot parse throws out of the whole method, and no further memos
                            // are read. Parsing uses the invariant culture's decimal separator.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.TotalAmount.ToString()))
                            {
                                InfoCreditMemo.TotalAmount = Convert.ToDecimal(SalesReceiptNodeObj.InnerText, CultureInfo.InvariantCulture);
                            }
                            // This uses the same unguarded invariant-culture parse as TotalAmount.
                            // For example, "1234.50" becomes 1234.50m, and failing text ends the
                            // whole call.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CreditRemaining.ToString()))
                            {
                                InfoCreditMemo.CreditRemaining = Convert.ToDecimal(SalesReceiptNodeObj.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode innerTextNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.CurrencyRefFullName = innerTextNodeObj.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate and CreditRemainingInHomeCurrency are parsed the same
                            // way, with no try around them.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.ExchangeRate.ToString()))
                            {
                                InfoCreditMemo.ExchangeRate = Convert.ToDecimal(SalesReceiptNodeObj.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                            {
                                InfoCreditMemo.CreditRemainingInHomeCurrency = Convert.ToDecimal(SalesReceiptNodeObj.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Memo text is stored whole, with no length cut, unlike the line ids
                            // and item names.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.Memo.ToString()))
                            {
                                InfoCreditMemo.Memo = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode innerTextNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.CustomerMsgRefFullName = innerTextNodeObj.InnerText;
                                    }
                                }
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.IsToBePrinted.ToString()))
                            {
                                InfoCreditMemo.IsToBePrinted = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.IsToBeEmailed.ToString()))
                            {
                                InfoCreditMemo.IsToBeEmailed = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.IsTaxIncluded.ToString()))
                            {
                                InfoCreditMemo.IsTaxIncluded = SalesReceiptNodeObj.InnerText;
                            }
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerTextNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {
                                    if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                    {
                                        InfoCreditMemo.CustomerSalesTaxCodeRefFullName = innerTextNodeObj.InnerText;
                                    }
                                }
                            }
                            // Each LinkedTxn element overwrites LinkedTxnID. When a memo links
                            // several transactions, only the TxnID of the last one in document
                            // order remains. Other children of LinkedTxn are ignored.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.LinkedTxn.ToString()))
                            {

                                foreach (XmlNode InrTextObj in SalesReceiptNodeObj.ChildNodes)
                                {

                                    if (InrTextObj.Name.Equals(QBCreditMemoList.TxnID.ToString()))
                                    {
                                        InfoCreditMemo.LinkedTxnID = InrTextObj.InnerText;

                                    }

                                }
                            }


                            #region QBSalesReceiptLine

                            // Only lines that sit directly under the memo reach this branch. Lines
                            // inside a group are read by the group branch below and do not advance
                            // i.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                            {
                                foreach (XmlNode SalesReceiptLineRetNodeObj in SalesReceiptNodeObj.ChildNodes)
                                {

                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        // Remove(36, length - 36) keeps the first 36 characters,
                                        // and Trim then strips whitespace from both ends. For
                                        // example, a 40-character id keeps its first 36. Ids of 36
                                        // characters or fewer are stored untrimmed.
                                        if (SalesReceiptLineRetNodeObj.InnerText.Length > 36)
                                            InfoCreditMemo.TxnLineID[i] = SalesReceiptLineRetNodeObj.InnerText.Remove(36, (SalesReceiptLineRetNodeObj.InnerText.Length) - 36).Trim();
                                        else
                                            InfoCreditMemo.TxnLineID[i] = SalesReceiptLineRetNodeObj.InnerText;

                                    }
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode itemRefObj in SalesReceiptLineRetNodeObj.ChildNodes)
                                        {
                                            if (itemRefObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                // The item name is cut the same way at 25
                                                // characters. For example, a 30-character name keeps
                                                // its first 25, then is trimmed. Item names of group
                                                // lines further down are not cut.
                                                if (itemRefObj.InnerText.Length > 25)
                                                    InfoCreditMemo.ItemRefFullName[i] = itemRefObj.InnerText.Remove(25, (itemRefObj.InnerText.Length) - 25).Trim();
                                                else
                                                    InfoCreditMemo.ItemRefFullName[i] = itemRefObj.InnerText;

                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                    {
                                        InfoCreditMemo.Desc[i] = SalesReceiptLineRetNodeObj.InnerText;
                                    }
                                    // An unparsable quantity is swallowed by the empty catch. Slot
                                    // i stays null and the line still counts toward i.
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InfoCreditMemo.Quantity[i] = Convert.ToDecimal(SalesReceiptLineRetNodeObj.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                    {
                                        InfoCreditMemo.UOM[i] = SalesReceiptLineRetNodeObj.InnerText;
                                    }
                                    // Rate and Amount, below, follow the same pattern:
                                    // invariant-culture parse, with failures leaving slot i null.
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            InfoCreditMemo.Rate[i] = Convert.ToDecimal(SalesReceiptLineRetNodeObj.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            InfoCreditMemo.Amount[i] = Convert.ToDecimal(SalesReceiptLineRetNodeObj.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Only the FullName child of the inventory site reference is
                                    // kept for this line.
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode innerTextNodeObj in SalesReceiptLineRetNodeObj.ChildNodes)
                                        {
                                            if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                InfoCreditMemo.InventorySiteRefFullName[i] = innerTextNodeObj.InnerText;
                                            }
                                        }
                                    }
                                    // A line's service date goes through the same region-based
                                    // reformat, and the raw text is kept when parsing fails.
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dt = Convert.ToDateTime(SalesReceiptLineRetNodeObj.InnerText);
                                            if (CulS == "United States")
                                                InfoCreditMemo.ServiceDate[i] = dt.ToString("MM/dd/yyyy");
                                            else
                                                InfoCreditMemo.ServiceDate[i] = dt.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            InfoCreditMemo.ServiceDate[i] = SalesReceiptLineRetNodeObj.InnerText;
                                        }
                                    }
                                    // Only the FullName child of the line's tax code reference is
                                    // kept, at slot i.
                                    if (SalesReceiptLineRetNodeObj.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode innerTextNodeObj in SalesReceiptLineRetNodeObj.ChildNodes)
                                        {
                                            if (innerTextNodeObj.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                InfoCreditMemo.SalesTaxCodeRefFullName[i] = innerTextNodeObj.InnerText;
                                            }
                                        }
                                    }
                                }
                                // i advances after every direct line, even one with no matching
                                // children, so slot i always belongs to the i-th direct line of
                                // this memo.
                                i++;
                            }
                            #endregion



                            #region QBParsing Credit Memo Group
                            // Each group fills slot j of the Group arrays. The lines inside the
                            // group fill slot k of the GroupLine arrays, and k carries on from the
                            // previous group. With two groups of two lines each, the first group
                            // writes GroupLine slots 0 and 1 and the second group slots 2 and 3.
                            if (SalesReceiptNodeObj.Name.Equals(QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                            {
                                foreach (XmlNode innerTextGroupObject in SalesReceiptNodeObj.ChildNodes)
                                {

                                    // The group's own line id is cut at 36 characters in the same
                                    // way as the direct lines and stored at slot j.
                                    if (innerTextGroupObject.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                    {
                                        if (innerTextGroupObject.InnerText.Length > 36)
                                            InfoCreditMemo.GroupTxnLineID[j] = innerTextGroupObject.InnerText.Remove(36, (innerTextGroupObject.InnerText.Length) - 36).Trim();
                                        else
                                            InfoCreditMemo.GroupTxnLineID[j] = innerTextGroupObject.InnerText;
                                    }
                                    // Only the FullName child of the group's item reference is
                                    // kept, at slot j, with no length cut.
                                    if (innerTextGroupObject.Name.Equals(QBCreditMemoList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode innerTextSubGroupObject in innerTextGroupObject.ChildNodes)
                                        {
                                            if (innerTextSubGroupObject.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                            {
                                                InfoCreditMemo.GroupItemRefFullName[j] = innerTextSubGroupObject.InnerText;
                                            }
                                        }
                                    }
                                    // Each line nested in the group fills slot k. Its fields
                                    // mirror the direct line fields but go into the
                                    // GroupLine-prefixed arrays.
                                    if (innerTextGroupObject.Name.Equals(QBCreditMemoList.CreditMemoLineRet.ToString()))
                                    {
                                        foreach (XmlNode innerTextGroupLineObject in innerTextGroupObject.ChildNodes)
                                        {
                                            // A nested line id is cut at 36 characters, the same
                                            // as the other line ids.
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.TxnLineID.ToString()))
                                            {
                                                if (innerTextGroupLineObject.InnerText.Length > 36)
                                                    InfoCreditMemo.GroupLineTxnLineID[k] = innerTextGroupLineObject.InnerText.Remove(36, (innerTextGroupLineObject.InnerText.Length) - 36).Trim();
                                                else
                                                    InfoCreditMemo.GroupLineTxnLineID[k] = innerTextGroupLineObject.InnerText;
                                            }
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode innerTextGroupLineItemRefObject in innerTextGroupLineObject.ChildNodes)
                                                {
                                                    // The FullName name tested here comes from
                                                    // QBInvoicesList. The child must match that string
                                                    // for the nested line's item name to be stored.
                                                    if (innerTextGroupLineItemRefObject.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Unlike direct lines, the nested line's item name
                                                        // is stored at full length.
                                                        InfoCreditMemo.GroupLineItemRefFullName[k] = innerTextGroupLineItemRefObject.InnerText;
                                                    }

                                                }
                                            }
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.Desc.ToString()))
                                            {
                                                InfoCreditMemo.GroupLineDesc[k] = innerTextGroupLineObject.InnerText;
                                            }
                                            // Parse failures for nested quantity, rate and amount
                                            // are swallowed, leaving slot k null.
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.Quantity.ToString()))
                                            {
                                                try { InfoCreditMemo.GroupLineQuantity[k] = Convert.ToDecimal(innerTextGroupLineObject.InnerText, CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.UnitOfMeasure.ToString()))
                                            {
                                                InfoCreditMemo.GroupLineUOM[k] = innerTextGroupLineObject.InnerText;
                                            }
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.Rate.ToString()))
                                            {
                                                try { InfoCreditMemo.GroupLineRate[k] = Convert.ToDecimal(innerTextGroupLineObject.InnerText, CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.Amount.ToString()))
                                            {
                                                try { InfoCreditMemo.GroupLineAmount[k] = Convert.ToDecimal(innerTextGroupLineObject.InnerText, CultureInfo.InvariantCulture); }
                                                catch { }
                                            }
                                            // A nested line's service date uses the same
                                            // region-based reformat, with the raw text as
                                            // fallback.
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.ServiceDate.ToString()))
                                            {

                                                try
                                                {
                                                    DateTime dt = Convert.ToDateTime(innerTextGroupLineObject.InnerText);
                                                    if (CulS == "United States")
                                                        InfoCreditMemo.GroupLineServiceDate[k] = dt.ToString("MM/dd/yyyy");
                                                    else
                                                        InfoCreditMemo.GroupLineServiceDate[k] = dt.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    InfoCreditMemo.GroupLineServiceDate[k] = innerTextGroupLineObject.InnerText;
                                                }
                                            }
                                            // Only the FullName child of the nested line's tax
                                            // code reference is kept, at slot k.
                                            if (innerTextGroupLineObject.Name.Equals(QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode salesTaxCodeRefChild in innerTextGroupLineObject.ChildNodes)
                                                {
                                                    if (salesTaxCodeRefChild.Name.Equals(QBCreditMemoList.FullName.ToString()))
                                                    {
                                                        InfoCreditMemo.GroupLineSalesTaxCodeRefFullName[k] = salesTaxCodeRefChild.InnerText;
                                                    }
                                                }
                                            }

                                        }
                                        // This ties each nested line to the j slot of its group.
                                        // For example, in a memo with two groups, lines of the
                                        // first group record 0 and lines of the second record 1. k
                                        // then advances even when the nested line had no matching
                                        // children.
                                        InfoCreditMemo.GroupLineGroupIndex[k] = j;
                                        k++;
                                    }
                                }
                                // j advances after each group, so GroupTxnLineID[j] and
                                // GroupItemRefFullName[j] stay aligned with the values written to
                                // GroupLineGroupIndex.
                                j++;
                            }
                            #endregion
                        }


                        // Each parsed memo is appended to this collection, including a memo whose
                        // children matched no known name.
                        Add(InfoCreditMemo);
                    }
                    else
                    { return null; }

                }


                // RemoveAll empties the parsed document once every memo has been copied into plain
                // strings and decimals. It is reached only when no cancellation occurred.
                CreditMemoListXmlDocObj.RemoveAll();

            }

            // The collection itself is returned, which makes the return value and the instance the
            // same object for callers.
            return this;

        }
    }
}
