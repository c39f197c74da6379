/*
 * Fetches a sales-receipt query response as XML text through
 * QBCommonUtilities.GetListFromQuickBook, parses it, and turns each SalesReceiptRet element into a
 * SalesReceiptList record appended to this collection. Header values go into scalar properties.
 * Standalone item lines go into parallel arrays indexed by a per-receipt line counter. Grouped
 * lines use two more counters: one fills the Group* header arrays per group, and the other fills
 * the GroupLine* arrays per nested line, with GroupLineGroupIndex linking each nested line back to
 * its group. The importer form named TransactionImporter must be open, because its background
 * worker's cancel flag is polled between receipts. Dates are rewritten by the machine's region,
 * and long line IDs and item names are cut as they are stored.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.Globalization;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {

        /// <summary>
        /// Builds one SalesReceiptList per SalesReceiptRet element in the query response for the
        /// given file and reference-number range, appending each to this collection and returning
        /// it. It returns null when the background job is cancelled partway through, and then the
        /// collection keeps whatever receipts were added before the cancel. When the query returns
        /// an empty string, nothing is parsed and the collection comes back unchanged. A caller
        /// that reuses the instance gets earlier receipts as well, because this method never clears
        /// the collection.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            // Starts empty and is replaced at once by the helper's result, and only that result
            // decides whether any parsing happens at all.
            string strReceiptList = string.Empty;
            // The request name selects a sales-receipt query. The file name and both reference
            // numbers go to the helper unchanged, so this method does not check the range and
            // leaves it to the helper to apply the bounds.
            strReceiptList = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromRefnum, ToRefnum);
            // Declared once but given a new instance for every receipt inside the loop, so each
            // record added to the collection is a separate object and a later receipt never
            // overwrites an earlier one.
            SalesReceiptList salesReceiptList;
            // Looks up the importer form by name to reach its background worker. If that form is
            // not open, the indexer yields null and the next line throws before any parsing
            // starts.
            TransactionImporter.TransactionImporter importer = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is read here. This method reports neither
            // progress nor a result through the worker.
            System.ComponentModel.BackgroundWorker bkWorker = importer.backgroundWorkerQBItemLoader;
            // A new document is created for each call, so nodes loaded by an earlier call are
            // never mixed into this parse.
            XmlDocument pXmlDoc = new XmlDocument();
            string strCountry = string.Empty;
            // The region's English name is read once and used for every date below.
            strCountry = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // The test is an exact comparison with the empty string, so only a fully empty
            // response skips parsing. Any other text, even whitespace alone, is handed to LoadXml.
            if (strReceiptList != string.Empty)
            {
                // LoadXml throws on malformed text, and that exception is not caught here.
                pXmlDoc.LoadXml(strReceiptList);
                // Keeps the raw response text on the collection after a non-empty query result. It
                // is set before any receipt is parsed, so it is present even if parsing later
                // throws or is cancelled.
                XmlFileData = strReceiptList;
                // GetElementsByTagName searches the whole document at any depth, so every
                // SalesReceiptRet element is visited wherever it sits.
                XmlNodeList pNodeList = pXmlDoc.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());
                // Receipts are walked in document order, so records are appended to the collection
                // in the same order the response lists them, after any records already in the
                // collection.
                foreach (XmlNode SalesReceiptNode in pNodeList)
                {
                    // Cancellation is checked once per receipt, before any of its fields are read,
                    // so a receipt is either added whole or not at all.
                    if (!bkWorker.CancellationPending)
                    {
                        // linecounter indexes the standalone item-line arrays and grouplinecounter
                        // indexes the group-header arrays. Both restart at zero for each receipt,
                        // so index 0 is always the first line of the current receipt.
                        int linecounter = 0; ;
                        int grouplinecounter = 0;
                        // grouplineitemcounter indexes the GroupLine* arrays and is reset only per
                        // receipt, never per group. For example, a receipt with two groups that
                        // hold 2 and 3 nested lines fills GroupLine slots 0 and 1 from the first
                        // group and slots 2 to 4 from the second.
                        int grouplineitemcounter = 0;
                        // The relative path counts every SalesReceiptLineRet that sits directly
                        // inside any SalesReceiptLineGroupRet child of this receipt, across all
                        // its groups. Taking the larger of that count and the receipt's child
                        // count leaves room for every nested line, even when the groups hold more
                        // lines than the receipt has direct children. For example, a receipt with
                        // 15 children whose two groups hold 10 lines each gets Math.Max(15, 20) =
                        // 20 slots, and grouplineitemcounter reaches at most 19.
                        int groupLineSize = Math.Max(SalesReceiptNode.ChildNodes.Count, SalesReceiptNode.SelectNodes(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Values whose tags are absent from the receipt keep the record's
                        // defaults. A receipt without a ShipAddress, for example, leaves every
                        // Ship-prefixed value unset.
                        salesReceiptList = new SalesReceiptList();
                        // Every per-line array is sized by the number of direct child elements of
                        // the receipt, not by the number of lines. Each line or group element is
                        // itself one of those children, so the line count can never exceed this
                        // size and the counters below stay in range. For example, a receipt with
                        // 20 header fields and 3 SalesReceiptLineRet children gets arrays of
                        // length 23, and only slots 0 to 2 are filled. The remaining slots stay
                        // null, so readers must stop at the first unused index or skip null
                        // entries. The GroupLine* arrays get groupLineSize slots, enough for every
                        // line nested in the receipt's groups.
                        salesReceiptList.Amount = new decimal?[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.Desc = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.GroupDesc = new string[SalesReceiptNode.ChildNodes.Count];
                        // The GroupLine* arrays are indexed by grouplineitemcounter, which counts
                        // nested lines across all groups, so they take groupLineSize. The Group*
                        // header arrays, such as GroupDesc and GroupTxnLineID, are indexed by
                        // grouplinecounter with one slot per group, so they stay at the child
                        // count.
                        salesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineDesc = new string[groupLineSize];
                        salesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        salesReceiptList.GroupLineUOM = new string[groupLineSize];
                        salesReceiptList.GroupTxnLineID = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        salesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        salesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        salesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex links the two kinds of group arrays. For each nested
                        // line it holds the index of that line's group in the Group* arrays.
                        // Because the type is int?, unused slots stay null and are not confused
                        // with group 0.
                        salesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];

                        salesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        salesReceiptList.GroupLineRate = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        salesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        // GroupQuantity and IsPrintItemsInGroup are Group* header arrays. Each
                        // holds one value per group element at grouplinecounter.
                        salesReceiptList.GroupQuantity = new decimal?[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.IsPrintItemsInGroup = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.Other1 = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.Other2 = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.OverrideUOMFullName = new string[SalesReceiptNode.ChildNodes.Count];

                        // The standalone line arrays from here on are all indexed by linecounter.
                        // The same index in ItemFullName, Quantity, Rate, Amount and the rest
                        // therefore always refers to the same SalesReceiptLineRet.
                        salesReceiptList.ItemFullName = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.ItemGroupFullName = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.Quantity = new decimal?[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.Rate = new decimal?[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.LineClassRefFullName = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.InventorySiteRefFullName = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.SalesTaxCodeFullName = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.ServiceDate = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.TxnLineID = new string[SalesReceiptNode.ChildNodes.Count];
                        salesReceiptList.UOM = new string[SalesReceiptNode.ChildNodes.Count];
                        // Every child element is tested against every known tag with independent
                        // ifs rather than else-if. Unknown tags are ignored. When a tag repeats,
                        // the later value overwrites the earlier one, except for line and group
                        // elements, which each take a new index.
                        foreach (XmlNode childNodes in SalesReceiptNode.ChildNodes)
                        {
                            // Tag names come from the QBSalesReceiptList enum through ToString, so
                            // each test matches an element whose name is exactly that enum
                            // member's name. string.Equals is ordinal and case-sensitive here, so
                            // a tag that differs only in case is ignored.
                            if (childNodes.Name.Equals(QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText is the combined text of the element and all its
                                // descendants, so a plain value element yields just its value.
                                salesReceiptList.TxnID = childNodes.InnerText;
                            }


                            if (childNodes.Name.Equals(QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                // TxnNumber is kept as text and is not converted to a number.
                                salesReceiptList.TxnNumber = childNodes.InnerText;
                            }

                            // Reference elements such as CustomerRef are walked child by child,
                            // and only the children named below are copied. The reference
                            // element's own combined text is never stored.
                            if (childNodes.Name.Equals(QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference.
                                // Any other child elements are ignored.
                                foreach (XmlNode custRef_childNodes in childNodes.ChildNodes)
                                {
                                    // ListID and FullName are tested independently, so a customer
                                    // reference that holds both fills CustomerListID and
                                    // CustomerRefFullName in one pass over its children. The
                                    // customer ListID is the only ListID this method reads from
                                    // any reference.
                                    if (custRef_childNodes.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                    {
                                        salesReceiptList.CustomerListID = custRef_childNodes.InnerText;
                                    }
                                    if (custRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerRefFullName = custRef_childNodes.InnerText;
                                    }
                                }
                            }

                            // The same ClassRef tag also appears inside line elements, but this
                            // branch tests only direct children of the receipt. It therefore fills
                            // the receipt-level ClassRefFullName, and a line's class goes to
                            // LineClassRefFullName.
                            if (childNodes.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode ClassRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (ClassRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ClassRefFullName = ClassRef_childNodes.InnerText;
                                    }
                                }
                            }

                            // Only the template's full name is kept. If the reference has several
                            // FullName children, the last one wins.
                            if (childNodes.Name.Equals(QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode TemplateRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (TemplateRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.TemplateRefFullName = TemplateRef_childNodes.InnerText;
                                    }
                                }
                            }

                            if (childNodes.Name.Equals(QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. The
                                    // result is rewritten month-first for the United States region
                                    // and day-first otherwise, for example 2014-03-07 becomes
                                    // 03/07/2014 or 07/03/2014. If parsing fails, the raw element
                                    // text is kept instead, so this field can hold either a
                                    // formatted date or the original string.
                                    DateTime tempDate = System.Convert.ToDateTime(childNodes.InnerText);
                                    // strCountry is compared exactly and case-sensitively, so only
                                    // a region whose English name is exactly United States gets
                                    // month-first output. Every other region gets day-first, even
                                    // one whose own convention is month-first.
                                    if (strCountry == "United States")
                                        salesReceiptList.TxnDate = tempDate.ToString("MM/dd/yyyy");
                                    else
                                        salesReceiptList.TxnDate = tempDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    salesReceiptList.TxnDate = childNodes.InnerText;
                                }
                            }

                            // RefNumber is stored as received, so leading zeros and non-digit
                            // characters are kept.
                            if (childNodes.Name.Equals(QBSalesReceiptList.RefNumber.ToString()))
                            {
                                salesReceiptList.RefNumber = childNodes.InnerText;
                            }

                            // The billing address fills the unprefixed address fields and the
                            // shipping address fills the Ship-prefixed ones, because both share
                            // the same child tag names. Address lines beyond Addr2 are not read.
                            if (childNodes.Name.Equals(QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode BillAddress_childNodes in childNodes.ChildNodes)
                                {
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        salesReceiptList.Addr1 = BillAddress_childNodes.InnerText;
                                    }
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        salesReceiptList.Addr2 = BillAddress_childNodes.InnerText;
                                    }
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        salesReceiptList.City = BillAddress_childNodes.InnerText;
                                    }
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        salesReceiptList.State = BillAddress_childNodes.InnerText;
                                    }
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        salesReceiptList.PostalCode = BillAddress_childNodes.InnerText;
                                    }
                                    // This is the billing address's own country element. It has no
                                    // link to strCountry, which comes from the machine's region
                                    // and only controls how dates are formatted.
                                    if (BillAddress_childNodes.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        salesReceiptList.Country = BillAddress_childNodes.InnerText;
                                    }
                                }
                            }

                            // ShipAddress is read with the same child tags as BillAddress. A
                            // receipt that has only a billing address leaves every Ship-prefixed
                            // value unset, and the billing values are not copied over.
                            if (childNodes.Name.Equals(QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShipAddress_childNodes in childNodes.ChildNodes)
                                {
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        salesReceiptList.ShipAddr1 = ShipAddress_childNodes.InnerText;
                                    }
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        salesReceiptList.ShipAddr2 = ShipAddress_childNodes.InnerText;
                                    }
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        salesReceiptList.ShipCity = ShipAddress_childNodes.InnerText;
                                    }
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        salesReceiptList.ShipState = ShipAddress_childNodes.InnerText;
                                    }
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        salesReceiptList.ShipPostalCode = ShipAddress_childNodes.InnerText;
                                    }
                                    if (ShipAddress_childNodes.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        salesReceiptList.ShipCountry = ShipAddress_childNodes.InnerText;
                                    }
                                }
                            }
                            // Yes-or-no values such as IsPending are stored as the element's text
                            // and not parsed into booleans, so callers get exactly the string the
                            // response carried.
                            if (childNodes.Name.Equals(QBSalesReceiptList.IsPending.ToString()))
                            {
                                salesReceiptList.IsPending = childNodes.InnerText;
                            }
                            // CheckNumber is copied as text, so an empty or non-numeric value
                            // passes through unchanged.
                            if (childNodes.Name.Equals(QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                salesReceiptList.CheckNumber = childNodes.InnerText;
                            }
                            // The payment method, sales rep, ship method, sales tax item,
                            // currency, customer message, customer tax code and deposit account
                            // references all follow one pattern: only their FullName child is read
                            // into a single scalar value.
                            if (childNodes.Name.Equals(QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode PaymentMethodRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (PaymentMethodRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.PaymentMethodRefFullName = PaymentMethodRef_childNodes.InnerText;
                                    }
                                }
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    // Same parse-and-reformat rule as TxnDate. Unparsable text is
                                    // stored unchanged.
                                    DateTime tempDate = System.Convert.ToDateTime(childNodes.InnerText);
                                    if (strCountry == "United States")
                                        salesReceiptList.DueDate = tempDate.ToString("MM/dd/yyyy");
                                    else
                                        salesReceiptList.DueDate = tempDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    salesReceiptList.DueDate = childNodes.InnerText;
                                }
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SalesRepRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (SalesRepRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.SalesRepRefFullName = SalesRepRef_childNodes.InnerText;
                                    }
                                }
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // Same parse-and-reformat rule as TxnDate. Unparsable text is
                                    // stored unchanged.
                                    DateTime tempDate = System.Convert.ToDateTime(childNodes.InnerText);
                                    if (strCountry == "United States")
                                        salesReceiptList.ShipDate = tempDate.ToString("MM/dd/yyyy");
                                    else
                                        salesReceiptList.ShipDate = tempDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    salesReceiptList.ShipDate = childNodes.InnerText;
                                }
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipMethodRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (ShipMethodRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ShipMethodRefFullName = ShipMethodRef_childNodes.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as free text with no checks.
                            if (childNodes.Name.Equals(QBSalesReceiptList.FOB.ToString()))
                            {
                                salesReceiptList.FOB = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ItemSalesTaxRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (ItemSalesTaxRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ItemSalesTaxFullName = ItemSalesTaxRef_childNodes.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays a string, unlike TotalAmount just below,
                            // which is converted to decimal.
                            if (childNodes.Name.Equals(QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                salesReceiptList.SalesTaxPercentage = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // Unlike the line amounts, this conversion has no try/catch. Text
                                // that cannot be read as a decimal in the invariant culture throws
                                // out of the whole method, and no further receipts are read.
                                salesReceiptList.TotalAmount = Convert.ToDecimal(childNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CurrencyFullName is set only when a currency reference is present.
                            // Receipts without one leave it unset, and no default currency is
                            // filled in.
                            if (childNodes.Name.Equals(QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (CurrencyRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CurrencyFullName = CurrencyRef_childNodes.InnerText;
                                    }
                                }
                            }
                            // Memo text is stored in full, without the length cuts applied to line
                            // IDs and item names.
                            if (childNodes.Name.Equals(QBSalesReceiptList.Memo.ToString()))
                            {
                                salesReceiptList.Memo = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (CustomerMsgRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerMsgFullName = CustomerMsgRef_childNodes.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are stored as text,
                            // in the same way as IsPending.
                            if (childNodes.Name.Equals(QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                salesReceiptList.IsToBePrinted = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                salesReceiptList.IsToBeEmailed = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                salesReceiptList.IsTaxIncluded = childNodes.InnerText;
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerSalesTaxFullName = CustomerSalesTaxCodeRef_childNodes.InnerText;
                                    }
                                }
                            }
                            if (childNodes.Name.Equals(QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode DepositToAccountRef_childNodes in childNodes.ChildNodes)
                                {
                                    if (DepositToAccountRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.DepositToAccountFullName = DepositToAccountRef_childNodes.InnerText;
                                    }
                                }
                            }

                            // Other is the receipt-level custom value. The line-level Other1 and
                            // Other2 values are read inside the line branches.
                            if (childNodes.Name.Equals(QBSalesReceiptList.Other.ToString()))
                            {
                                salesReceiptList.Other = childNodes.InnerText;
                            }

                            // A SalesReceiptLineRet found directly under the receipt is a
                            // standalone line. One nested inside a group is handled in the group
                            // branch below and never advances linecounter.
                            if (childNodes.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Each child of the line is tested against every line tag, and
                                // every value lands at the current linecounter index, because the
                                // counter advances only after this loop ends.
                                foreach (XmlNode SalesReceiptLineRet_childNodes in childNodes.ChildNodes)
                                {
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and then trimmed, so trailing spaces at the cut
                                        // point are dropped. For example, a 40-character ID keeps
                                        // characters 0 to 35. IDs of 36 characters or fewer are
                                        // stored untouched and untrimmed.
                                        if (SalesReceiptLineRet_childNodes.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) drops everything from index
                                            // 36 onward, so the first 36 characters are left for
                                            // Trim to work on.
                                            salesReceiptList.TxnLineID[linecounter] = SalesReceiptLineRet_childNodes.InnerText.Remove(36, SalesReceiptLineRet_childNodes.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            salesReceiptList.TxnLineID[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                        }

                                    }
                                    // ItemRef is a container, and only its FullName child is read.
                                    // A line whose item reference has no FullName leaves its
                                    // ItemFullName slot null.
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRef_childNodes in SalesReceiptLineRet_childNodes.ChildNodes)
                                        {
                                            if (ItemRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item full names longer than 25 characters are cut
                                                // to 25 and trimmed. Shorter names are kept exactly
                                                // as received. Two items whose names share the same
                                                // first 25 characters end up with the same stored
                                                // name.
                                                if (ItemRef_childNodes.InnerText.Length > 25)
                                                {
                                                    // For example, a 30-character name loses its last 5
                                                    // characters. If character 24 is a space, Trim
                                                    // removes it too, leaving 24 characters.
                                                    salesReceiptList.ItemFullName[linecounter] = ItemRef_childNodes.InnerText.Remove(25, ItemRef_childNodes.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    salesReceiptList.ItemFullName[linecounter] = ItemRef_childNodes.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // Line descriptions are stored in full, with no length
                                        // cut.
                                        salesReceiptList.Desc[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        // A quantity that fails to convert is silently skipped,
                                        // which leaves this line's slot null rather than zero.
                                        try
                                        {
                                            // With the invariant culture a period is always the
                                            // decimal separator, so a quantity written as 2.5
                                            // reads as 2.5 whatever the machine's regional
                                            // settings are.
                                            salesReceiptList.Quantity[linecounter] = Convert.ToDecimal(SalesReceiptLineRet_childNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is copied as text into the UOM array
                                        // at this line's index.
                                        salesReceiptList.UOM[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode OverrideUOMSetRef_childNodes in SalesReceiptLineRet_childNodes.ChildNodes)
                                        {
                                            if (OverrideUOMSetRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit-of-measure
                                                // set is kept, at the same index as the rest of this
                                                // line.
                                                salesReceiptList.OverrideUOMFullName[linecounter] = OverrideUOMSetRef_childNodes.InnerText;
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                    {
                                        // A rate that fails to convert leaves this line's slot
                                        // null.
                                        try
                                        {
                                            // Rate uses the same invariant-culture conversion as
                                            // Quantity.
                                            salesReceiptList.Rate[linecounter] = Convert.ToDecimal(SalesReceiptLineRet_childNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRef_childNodes in SalesReceiptLineRet_childNodes.ChildNodes)
                                        {
                                            if (ClassRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // This fills the line-level class, which is kept
                                                // apart from the receipt-level ClassRefFullName set
                                                // earlier.
                                                salesReceiptList.LineClassRefFullName[linecounter] = ClassRef_childNodes.InnerText;
                                            }
                                        }
                                    }

                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                    {
                                        // An amount that fails to convert leaves this line's slot
                                        // null.
                                        try
                                        {
                                            // The line amount is read as its own value and is not
                                            // computed from Quantity and Rate, so the three hold
                                            // exactly what the response gave.
                                            salesReceiptList.Amount[linecounter] = Convert.ToDecimal(SalesReceiptLineRet_childNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteRef_childNodes in SalesReceiptLineRet_childNodes.ChildNodes)
                                        {
                                            if (InventorySiteRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The inventory site's FullName is stored per line,
                                                // and lines without a site leave their slot null.
                                                salesReceiptList.InventorySiteRefFullName[linecounter] = InventorySiteRef_childNodes.InnerText;
                                            }
                                        }
                                    }
                                    // Service dates are per line, so lines in one receipt can hold
                                    // different shapes of text: a reformatted date where parsing
                                    // worked and the raw text where it did not.
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Same region-based date rewrite for each line's
                                            // service date, stored at that line's index.
                                            // Unparsable text falls back to the raw value.
                                            DateTime tempDate = System.Convert.ToDateTime(SalesReceiptLineRet_childNodes.InnerText);
                                            if (strCountry == "United States")
                                                salesReceiptList.ServiceDate[linecounter] = tempDate.ToString("MM/dd/yyyy");
                                            else
                                                salesReceiptList.ServiceDate[linecounter] = tempDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            salesReceiptList.ServiceDate[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef_childNodes in SalesReceiptLineRet_childNodes.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The tax code's FullName goes to
                                                // SalesTaxCodeFullName at this line's index. The
                                                // receipt-level customer tax code is kept separately
                                                // in CustomerSalesTaxFullName.
                                                salesReceiptList.SalesTaxCodeFullName[linecounter] = SalesTaxCodeRef_childNodes.InnerText;
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 are per-line custom values, copied as
                                        // text without conversion.
                                        salesReceiptList.Other1[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                    }
                                    if (SalesReceiptLineRet_childNodes.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                    {
                                        salesReceiptList.Other2[linecounter] = SalesReceiptLineRet_childNodes.InnerText;
                                    }
                                }
                                // The counter advances once per SalesReceiptLineRet, whether or
                                // not that line carried any fields. This keeps index N tied to the
                                // Nth line even when a line has no TxnLineID or item. A line with
                                // an unparsable Quantity, Rate or Amount therefore still occupies
                                // its slot, with null in that column.
                                linecounter++;
                            }

                            // A group element never advances linecounter, so standalone lines
                            // after a group keep consecutive indexes. For example, the child order
                            // line, group, line fills standalone slots 0 and 1 and Group slot 0.
                            if (childNodes.Name.Equals(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // Counts the item lines nested inside the groups. It carries on
                                // from the previous group element, so the GroupLine* arrays index
                                // lines across the whole receipt rather than within a group.


                                foreach (XmlNode SalesReceiptLineGroupRet_childNodes in childNodes.ChildNodes)
                                {
                                    // Group header values are written at grouplinecounter. It
                                    // still holds this group's index, because it is advanced only
                                    // after all of the group's children have been walked.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs follow the same 36-character cut-and-trim
                                        // rule as standalone line IDs.
                                        if (SalesReceiptLineGroupRet_childNodes.InnerText.Length > 36)
                                        {
                                            salesReceiptList.GroupTxnLineID[grouplinecounter] = SalesReceiptLineGroupRet_childNodes.InnerText.Remove(36, SalesReceiptLineGroupRet_childNodes.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            salesReceiptList.GroupTxnLineID[grouplinecounter] = SalesReceiptLineGroupRet_childNodes.InnerText;
                                        }

                                    }
                                    // The group's item name is stored in full, without the
                                    // 25-character cut applied to item names on lines.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRef_childNodes in SalesReceiptLineGroupRet_childNodes.ChildNodes)
                                        {
                                            if (ItemGroupRef_childNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.ItemGroupFullName[grouplinecounter] = ItemGroupRef_childNodes.InnerText;
                                            }
                                        }
                                    }
                                    // The group's own description goes to GroupDesc. Descriptions
                                    // of the lines inside the group go to GroupLineDesc.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        salesReceiptList.GroupDesc[grouplinecounter] = SalesReceiptLineGroupRet_childNodes.InnerText;
                                    }


                                    // The group quantity uses the same invariant-culture
                                    // conversion as line quantities.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        // A group quantity that fails to convert leaves the
                                        // group's slot null.
                                        try
                                        {
                                            salesReceiptList.GroupQuantity[grouplinecounter] = Convert.ToDecimal(SalesReceiptLineGroupRet_childNodes.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // IsPrintItemsInGroup is kept as text at the group's index.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        salesReceiptList.IsPrintItemsInGroup[grouplinecounter] = SalesReceiptLineGroupRet_childNodes.InnerText;
                                    }

                                    // Item lines nested inside a group are written to the
                                    // GroupLine* arrays, not to the standalone line arrays.
                                    if (SalesReceiptLineGroupRet_childNodes.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // Every value of this nested line is written at
                                        // grouplineitemcounter. That counter advances only once
                                        // all of the line's children have been read, so all
                                        // GroupLine* values for one line share one index.
                                        foreach (XmlNode SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes in SalesReceiptLineGroupRet_childNodes.ChildNodes)
                                        {
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                // Nested group-line IDs follow the same 36-character
                                                // cut-and-trim rule.
                                                if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText.Length > 36)
                                                {
                                                    // The slice keeps the first 36 characters, and Trim
                                                    // then removes any spaces at either end of that
                                                    // slice.
                                                    salesReceiptList.GroupLineTxnLineID[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText.Remove(36, SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    salesReceiptList.GroupLineTxnLineID[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                                }

                                            }
                                            // As with standalone lines, only the item's FullName
                                            // is read from ItemRef, and its ListID is not stored.
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRef_childSalesReceiptLineRetNodes in SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.ChildNodes)
                                                {
                                                    if (ItemRef_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Nested item names follow the same 25-character
                                                        // cut-and-trim rule as standalone item names.
                                                        if (ItemRef_childSalesReceiptLineRetNodes.InnerText.Length > 25)
                                                        {
                                                            // For example, a 40-character nested item name keeps
                                                            // characters 0 to 24, and Trim then drops any space
                                                            // left at the cut.
                                                            salesReceiptList.GroupLineItemFullName[grouplineitemcounter] = ItemRef_childSalesReceiptLineRetNodes.InnerText.Remove(25, ItemRef_childSalesReceiptLineRetNodes.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            salesReceiptList.GroupLineItemFullName[grouplineitemcounter] = ItemRef_childSalesReceiptLineRetNodes.InnerText;
                                                        }
                                                    }
                                                }
                                            }

                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // Nested line descriptions are stored in full.
                                                salesReceiptList.GroupLineDesc[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                // A nested line quantity that fails to convert
                                                // leaves its slot null.
                                                try
                                                {
                                                    // The nested quantity is read with the invariant
                                                    // culture, as for standalone lines.
                                                    salesReceiptList.GroupLineQuantity[grouplineitemcounter] = Convert.ToDecimal(SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure is copied as
                                                // text.
                                                salesReceiptList.GroupLineUOM[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode OverrideUOMSetRef_childSalesReceiptLineRetNodes in SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.ChildNodes)
                                                {
                                                    if (OverrideUOMSetRef_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the FullName of the nested line's override
                                                        // unit-of-measure set is kept.
                                                        salesReceiptList.GroupLineOverrideUOM[grouplineitemcounter] = OverrideUOMSetRef_childSalesReceiptLineRetNodes.InnerText;
                                                    }
                                                }
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                            {
                                                // A nested line rate that fails to convert leaves
                                                // its slot null.
                                                try
                                                {
                                                    // Rate and Amount of a nested line are read
                                                    // separately, so the stored amount is the one the
                                                    // response gives, not Quantity times Rate.
                                                    salesReceiptList.GroupLineRate[grouplineitemcounter] = Convert.ToDecimal(SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                            {
                                                // A nested line amount that fails to convert leaves
                                                // its slot null.
                                                try
                                                {
                                                    salesReceiptList.GroupLineAmount[grouplineitemcounter] = Convert.ToDecimal(SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Nested service dates use the same strCountry value
                                            // as the receipt dates and the standalone line dates.
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Same region-based date rewrite for each line
                                                    // nested in a group, with the raw text kept on
                                                    // failure.
                                                    DateTime tempDate = System.Convert.ToDateTime(SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText);
                                                    if (strCountry == "United States")
                                                        salesReceiptList.GroupLineServiceDate[grouplineitemcounter] = tempDate.ToString("MM/dd/yyyy");
                                                    else
                                                        salesReceiptList.GroupLineServiceDate[grouplineitemcounter] = tempDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    salesReceiptList.GroupLineServiceDate[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                                }
                                            }
                                            // The nested line's tax code goes to
                                            // GroupLineSalesTaxCodeFullName, which is separate
                                            // from the standalone SalesTaxCodeFullName array.
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRef_childSalesReceiptLineRetNodes in SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRef_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        salesReceiptList.GroupLineSalesTaxCodeFullName[grouplineitemcounter] = SalesTaxCodeRef_childSalesReceiptLineRetNodes.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested Other1 and Other2 values are copied as text
                                            // at this nested line's index.
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                            {
                                                salesReceiptList.GroupLineOther1[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                            }
                                            if (SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                            {
                                                salesReceiptList.GroupLineOther2[grouplineitemcounter] = SalesReceiptLineGroupRet_childSalesReceiptLineRetNodes.InnerText;
                                            }
                                        }
                                        // This tags the nested line with the index of the group it
                                        // sits in. grouplinecounter advances only after the whole
                                        // group is walked, so every line in the first group gets
                                        // 0, every line in the second gets 1, and so on. For
                                        // example, groups of 2 and 3 lines give
                                        // GroupLineGroupIndex values 0, 0, 1, 1, 1 in slots 0 to
                                        // 4.
                                        salesReceiptList.GroupLineGroupIndex[grouplineitemcounter] = grouplinecounter;
                                        // Advances once per nested SalesReceiptLineRet inside the
                                        // group, matching the per-line counter used for standalone
                                        // lines.
                                        grouplineitemcounter++;
                                    }
                                }
                                // Advances once per SalesReceiptLineGroupRet, so group header
                                // fields for the Nth group sit at index N of the Group* arrays,
                                // separate from the standalone line numbering.
                                grouplinecounter++;
                            }
                        }
                        // The record is added only after all of the receipt's children have been
                        // read. When a conversion such as TotalAmount throws, the half-built
                        // record is never added, but receipts added before it stay in the
                        // collection.
                        this.Add(salesReceiptList);
                    }
                    else
                    {
                        // Returning here skips the RemoveAll below and leaves the loaded document
                        // as it is. The null result is the only sign to the caller that the run
                        // was cancelled rather than completed.
                        return (null);
                    }
                }
                // Drops the parsed nodes once every receipt has been copied into records. Only the
                // XmlFileData string keeps the response after this point.
                pXmlDoc.RemoveAll();
            }
            // Returns this same instance, so the caller's result and the collection are one
            // object.
            return this;
        }


    }
}
