/*
 * Fetches sales receipts for a date range through QBCommonUtilities.ModifiedGetListFromQuickBook
 * and turns each SalesReceiptRet element of the XML response into one SalesReceiptList record
 * appended to this collection. Header fields go into scalar properties. Plain lines, line groups
 * and lines nested inside groups go into three families of parallel arrays, each filled through
 * its own counter, so one index reads one whole line across its family. A background worker taken
 * from the open TransactionImporter form is polled before each receipt, and a pending cancellation
 * makes the method return null. Dates are reformatted by the machine's region, and numeric line
 * values are parsed with the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Sends a "SalesReceiptQueryRq" request for the given file and date range, then parses the
        /// reply into records added to this collection. On success it returns the collection
        /// itself. When cancellation is seen it returns null, but receipts parsed before that point
        /// stay in the collection. Nothing here clears the collection first, so a second call
        /// appends to what earlier calls left.
        /// </summary>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // The empty-string start is what the check further down compares against to decide
            // whether there is anything to parse.
            string outputXMLString = string.Empty;
            // FromDate is passed as a DateTime but ToDate as a string, so any formatting or
            // meaning of the upper bound is left to the helper. The reply is the raw XML text that
            // is parsed below.
            outputXMLString = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate);
            // Declared without a value here. A fresh instance is created for each receipt inside
            // the loop, so no receipt's arrays or fields leak into the next.
            SalesReceiptList SalesReceiptListCollection;
            // Finds the running form by its name "TransactionImporter" in the application's open
            // forms. The form must be open when this runs. If it is not, the lookup yields null
            // and reading the worker on the next line throws.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is used, and it is read once per receipt.
            // Cancelling partway through a receipt therefore takes effect only at the next receipt
            // boundary.
            BackgroundWorker bw = TransactionImporterObj.backgroundWorkerQBItemLoader;
            // One document is used for the whole response and emptied with RemoveAll once every
            // receipt has been read.
            XmlDocument outputXMLDoc = new XmlDocument();
            // Read once, before the loop, so every date in the response is formatted the same way
            // even if the region changes during parsing.
            string regionName = string.Empty;
            // The date format depends on the English name of the machine's current region. Only an
            // exact match with "United States" gives month-first output; every other region gets
            // day-first. A date with month 3 and day 7 therefore shows as 03/07/yyyy in one case
            // and 07/03/yyyy in the other.
            regionName = (RegionInfo.CurrentRegion).EnglishName;
            // An empty reply skips all parsing, and the method returns the collection unchanged.
            // LoadXml is not guarded, so text that is not well-formed XML throws out of this
            // method.
            if (outputXMLString != string.Empty)
            {
                outputXMLDoc.LoadXml(outputXMLString);
                // Keeps the raw response text on the collection next to the parsed records, so
                // callers can see exactly what was received.
                XmlFileData = outputXMLString;
                // GetElementsByTagName matches elements with this name at any depth in the
                // document, not only direct children of the root. The tag is the text of the enum
                // member, and every name comparison in this method works the same way. The
                // comparisons are exact and case-sensitive.
                XmlNodeList SalesReceiptNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());
                foreach (XmlNode ReceiptNodes in SalesReceiptNodeList)
                {
                    // The check runs before each receipt is parsed. A receipt already being parsed
                    // is always completed and added first.
                    if (!bw.CancellationPending)
                    {
                        // Three counters, all reset for each receipt. lnIndex numbers plain lines.
                        // GroupLnIndex numbers line groups. GroupLineIndex numbers lines nested in
                        // groups, running across all of the receipt's groups.
                        int lnIndex = 0;
                        int GroupLnIndex = 0;
                        int GroupLineIndex = 0;
                        // SelectNodes with this relative path counts lines nested one level inside
                        // the receipt's group elements. For example, 10 direct children and two
                        // groups of 4 nested lines each give Max(10, 8) = 10 slots.
                        int groupLineSize = Math.Max(ReceiptNodes.ChildNodes.Count, ReceiptNodes.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        SalesReceiptListCollection = new SalesReceiptList();
                        // Each per-line array gets one slot for every direct child of the receipt
                        // element, whether it is a header field, a line or a group. Each line or
                        // group element is itself one of those children, so the count is always at
                        // least the number of lines or groups. For example, 12 header children
                        // plus 3 lines gives 15 slots, of which 3 are filled. Unused slots stay
                        // null, so readers of these arrays must expect trailing nulls. The
                        // GroupLine arrays get groupLineSize slots, enough for every line nested
                        // in the receipt's groups.
                        SalesReceiptListCollection.Amount = new decimal?[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.Desc = new string[ReceiptNodes.ChildNodes.Count];
                        // The Group* arrays without "Line" in their names hold one entry per group
                        // element and are written through GroupLnIndex. The GroupLine* arrays hold
                        // one entry per nested line and are written through GroupLineIndex.
                        // Header-level line arrays such as Desc and Amount are written through
                        // lnIndex.
                        SalesReceiptListCollection.GroupDesc = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.GroupLineAmount = new decimal?[groupLineSize];
                        SalesReceiptListCollection.GroupLineDesc = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineQuantity = new decimal?[groupLineSize];
                        SalesReceiptListCollection.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineUOM = new string[groupLineSize];
                        SalesReceiptListCollection.GroupTxnLineID = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.GroupLineItemFullName = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineOther1 = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineOther2 = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineGroupIndex = new int?[groupLineSize];
                        SalesReceiptListCollection.GroupLineOverrideUOM = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineRate = new decimal?[groupLineSize];
                        SalesReceiptListCollection.GroupLineServiceDate = new string[groupLineSize];
                        SalesReceiptListCollection.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptListCollection.GroupQuantity = new decimal?[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.IsPrintItemsInGroup = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.Other1 = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.Other2 = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.OverrideUOMFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.ItemFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.ItemGroupFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.Quantity = new decimal?[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.Rate = new decimal?[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.LineClassRefFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.InventorySiteRefFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.SalesTaxCodeFullName = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.ServiceDate = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.TxnLineID = new string[ReceiptNodes.ChildNodes.Count];
                        SalesReceiptListCollection.UOM = new string[ReceiptNodes.ChildNodes.Count];
                        // Each direct child is tested against every known name in turn with
                        // separate if statements. A child with an unknown name matches none of
                        // them and is ignored. If the same header element appears twice, the later
                        // one overwrites the earlier value.
                        foreach(XmlNode ChildNode in ReceiptNodes.ChildNodes)
                        {
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                // Header values like this are copied as raw InnerText, with no
                                // trimming or conversion.
                                SalesReceiptListCollection.TxnID = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                SalesReceiptListCollection.TxnNumber = ChildNode.InnerText;
                            }
                            // From a customer reference only the ListID and FullName children are
                            // kept. Any other child of the reference is skipped.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        SalesReceiptListCollection.CustomerListID = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.CustomerRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // This is the receipt-level class. A ClassRef inside a line element is
                            // handled separately below and goes into LineClassRefFullName, so the
                            // two never overwrite each other.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.ClassRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Only FullName is taken from this reference; the same pattern is used
                            // for the other single-name references that follow.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.TemplateRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. On success the
                            // date is re-rendered with the region-dependent pattern. On failure
                            // the bare catch stores the original text unchanged, so TxnDate may
                            // hold either the reformatted or the received form.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime TxnDate = Convert.ToDateTime(ChildNode.InnerText);
                                    // This is an exact, case-sensitive comparison with the English
                                    // region name, so any other region's name falls through to the
                                    // day-first pattern.
                                    if (regionName == "United States")
                                    {
                                        SalesReceiptListCollection.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListCollection.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptListCollection.TxnDate = ChildNode.InnerText;
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                SalesReceiptListCollection.RefNumber = ChildNode.InnerText;
                            }
                            // Only these six address parts are copied into the billing fields. Any
                            // other child element of the address is ignored.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListCollection.Addr1 = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListCollection.Addr2 = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListCollection.City = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListCollection.State = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListCollection.PostalCode = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListCollection.Country = childNode.InnerText;
                                    }
                                }
                            }
                            // Shipping address parts use the same child names as the billing
                            // address but are written to the Ship-prefixed fields.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipAddr1 = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipAddr2 = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipCity = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipState = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipPostalCode = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipCountry = childNode.InnerText;
                                    }
                                }

                            }
                            // Kept as the received text rather than parsed into a boolean. The
                            // other flag fields below, such as IsToBePrinted, are handled the same
                            // way.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                SalesReceiptListCollection.IsPending = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                SalesReceiptListCollection.CheckNumber = ChildNode.InnerText;
                            }

                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.PaymentMethodRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Same parse-then-reformat pattern as the transaction date, including
                            // keeping the raw text when the value does not parse.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDate = Convert.ToDateTime(ChildNode.InnerText);
                                    if (regionName == "United States")
                                    {
                                        SalesReceiptListCollection.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListCollection.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptListCollection.DueDate = ChildNode.InnerText;
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.SalesRepRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Same pattern again for the ship date: parse with the current
                            // culture, reformat by region, or fall back to the raw text.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime ShipDate = Convert.ToDateTime(ChildNode.InnerText);
                                    if (regionName == "United States")
                                    {
                                        SalesReceiptListCollection.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptListCollection.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptListCollection.ShipDate = ChildNode.InnerText;
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.ShipMethodRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                SalesReceiptListCollection.FOB = ChildNode.InnerText;
                            }

                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.ItemSalesTaxFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // The percentage stays a string; unlike the total and the line
                            // amounts, it is not converted to a number.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                SalesReceiptListCollection.SalesTaxPercentage = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // The invariant culture fixes '.' as the decimal separator, so
                                // "1234.50" becomes 1234.50 on any machine. This conversion has no
                                // try/catch, unlike the line-level ones. A total that is not a
                                // number throws out of the method and leaves this receipt unadded.
                                SalesReceiptListCollection.TotalAmount = Convert.ToDecimal(ChildNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.CurrencyFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // The memo is copied verbatim, including any line breaks it contains.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                SalesReceiptListCollection.Memo = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.CustomerMsgFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                SalesReceiptListCollection.IsToBePrinted = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                SalesReceiptListCollection.IsToBeEmailed = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                SalesReceiptListCollection.IsTaxIncluded = ChildNode.InnerText;
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.CustomerSalesTaxFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptListCollection.DepositToAccountFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Receipt-level Other is a single string, separate from the per-line
                            // Other1 and Other2 arrays filled below.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                SalesReceiptListCollection.Other = ChildNode.InnerText;
                            }
                            // Each line element fills slot lnIndex across the line arrays. The
                            // index moves on after the element whether or not any field was found.
                            // A line missing, say, Rate therefore keeps a null at that slot, and
                            // later lines stay aligned.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Keeps only the first 36 characters and then trims
                                        // surrounding spaces. A 40-character ID becomes its first
                                        // 36 characters, while IDs of 36 characters or fewer are
                                        // stored untouched and are not trimmed.
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            SalesReceiptListCollection.TxnLineID[lnIndex] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptListCollection.TxnLineID[lnIndex] = childNode.InnerText;
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode InvAddChildNode in childNode.ChildNodes)
                                        {
                                            if (InvAddChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names over 25 characters are cut to their
                                                // first 25 and trimmed. A 30-character name whose
                                                // 25th character is a space therefore ends up with
                                                // 24 characters. Shorter names are stored as
                                                // received.
                                                if (InvAddChildNode.InnerText.Length > 25)
                                                {
                                                    SalesReceiptListCollection.ItemFullName[lnIndex] = InvAddChildNode.InnerText.Remove(25, InvAddChildNode.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListCollection.ItemFullName[lnIndex] = InvAddChildNode.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListCollection.Desc[lnIndex] = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        // A quantity that fails to parse is silently skipped,
                                        // leaving that slot null rather than zero. Rate and Amount
                                        // below follow the same rule.
                                        try
                                        {
                                            SalesReceiptListCollection.Quantity[lnIndex] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        SalesReceiptListCollection.UOM[lnIndex] = childNode.InnerText;
                                    }

                                    // Only the FullName of the override unit-of-measure set is
                                    // kept, in its own array beside the plain UOM text.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode InvAddChildNode in childNode.ChildNodes)
                                        {
                                            if (InvAddChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListCollection.OverrideUOMFullName[lnIndex] = InvAddChildNode.InnerText;
                                            }
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            SalesReceiptListCollection.Rate[lnIndex] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    // A line's class goes into LineClassRefFullName at the line's
                                    // slot, separate from the receipt-level ClassRefFullName.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNode.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListCollection.LineClassRefFullName[lnIndex] = childNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // The invariant culture means "12.5" reads as 12.5
                                            // regardless of the machine's decimal separator.
                                            SalesReceiptListCollection.Amount[lnIndex] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNode.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListCollection.InventorySiteRefFullName[lnIndex] = childNode1.InnerText;
                                            }
                                        }
                                    }
                                    // Per-line service dates use the same region rule and raw-text
                                    // fallback as the header dates, written to this line's slot.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime SvDate = Convert.ToDateTime(childNode.InnerText);
                                            if (regionName == "United States")
                                            {
                                                SalesReceiptListCollection.ServiceDate[lnIndex] = SvDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                SalesReceiptListCollection.ServiceDate[lnIndex] = SvDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            SalesReceiptListCollection.ServiceDate[lnIndex] = childNode.InnerText;
                                        }
                                    }
                                    // Only the FullName of the line's tax code reference is kept,
                                    // at the line's slot.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode1 in childNode.ChildNodes)
                                        {
                                            if (childNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                SalesReceiptListCollection.SalesTaxCodeFullName[lnIndex] = childNode1.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are stored per line as raw text at
                                    // lnIndex.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        SalesReceiptListCollection.Other1[lnIndex] = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        SalesReceiptListCollection.Other2[lnIndex] = childNode.InnerText;
                                    }
                                }
                                // Advancing here, after all children are read, keeps every field
                                // of one line element at the same index.
                                lnIndex++;
                            }
                            // A group element fills slot GroupLnIndex in the group arrays with its
                            // own ID, item group name, description, quantity and print flag. Its
                            // nested line elements go into the GroupLine arrays instead.
                            if (ChildNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // GroupLineIndex carries on from the previous group element. Each
                                // group's nested lines are therefore written after those of the
                                // earlier groups in the GroupLine arrays.
                                foreach (XmlNode childNode in ChildNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            // Group IDs get the same 36-character cut and trim as
                                            // plain line IDs.
                                            SalesReceiptListCollection.GroupTxnLineID[GroupLnIndex] = childNode.InnerText.Remove(36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptListCollection.GroupTxnLineID[GroupLnIndex] = childNode.InnerText;
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode InvAddChildNode in childNode.ChildNodes)
                                        {
                                            if (InvAddChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Group item names are stored in full; the
                                                // 25-character cut applies only to the item names of
                                                // lines.
                                                SalesReceiptListCollection.ItemGroupFullName[GroupLnIndex] = InvAddChildNode.InnerText;
                                            }
                                        }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        SalesReceiptListCollection.GroupDesc[GroupLnIndex] = childNode.InnerText;
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that does not parse leaves the slot
                                            // null; the exception is swallowed.
                                            SalesReceiptListCollection.GroupQuantity[GroupLnIndex] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // The print flag is kept as received text for each group
                                        // slot.
                                        SalesReceiptListCollection.IsPrintItemsInGroup[GroupLnIndex] = childNode.InnerText;
                                    }

                                    // A nested line fills slot GroupLineIndex across the GroupLine
                                    // arrays, using the same field rules as a plain line: the
                                    // 36-character ID cut, the 25-character name cut,
                                    // invariant-culture numbers and region-formatted dates.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode invadChildNode in childNode.ChildNodes)
                                        {
                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (invadChildNode.InnerText.Length > 36)
                                                {
                                                    SalesReceiptListCollection.GroupLineTxnLineID[GroupLineIndex] = invadChildNode.InnerText.Remove(36, invadChildNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptListCollection.GroupLineTxnLineID[GroupLineIndex] = invadChildNode.InnerText;
                                                }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode InvAddChildNode in invadChildNode.ChildNodes)
                                                {
                                                    if (InvAddChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        if (InvAddChildNode.InnerText.Length > 25)
                                                        {
                                                            // Same cut as for plain lines: names longer than 25
                                                            // characters keep their first 25, trimmed.
                                                            SalesReceiptListCollection.GroupLineItemFullName[GroupLineIndex] = InvAddChildNode.InnerText.Remove(25, InvAddChildNode.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            SalesReceiptListCollection.GroupLineItemFullName[GroupLineIndex] = InvAddChildNode.InnerText;
                                                        }
                                                    }
                                                }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                SalesReceiptListCollection.GroupLineDesc[GroupLineIndex] = invadChildNode.InnerText;
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A failed parse leaves a null here, so consumers
                                                    // cannot tell a missing quantity from an unreadable
                                                    // one.
                                                    SalesReceiptListCollection.GroupLineQuantity[GroupLineIndex] = Convert.ToDecimal(invadChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                SalesReceiptListCollection.GroupLineUOM[GroupLineIndex] = invadChildNode.InnerText;
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode InvAddChildNode in invadChildNode.ChildNodes)
                                                {
                                                    if (InvAddChildNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        SalesReceiptListCollection.GroupLineOverrideUOM[GroupLineIndex] = InvAddChildNode.InnerText;
                                                    }
                                                }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptListCollection.GroupLineRate[GroupLineIndex] = Convert.ToDecimal(invadChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptListCollection.GroupLineAmount[GroupLineIndex] = Convert.ToDecimal(invadChildNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Same region-dependent reformatting as elsewhere,
                                                    // and the raw text is kept when parsing fails.
                                                    DateTime SvDate = Convert.ToDateTime(invadChildNode.InnerText);
                                                    if (regionName == "United States")
                                                    {
                                                        SalesReceiptListCollection.GroupLineServiceDate[GroupLineIndex] = SvDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        SalesReceiptListCollection.GroupLineServiceDate[GroupLineIndex] = SvDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    SalesReceiptListCollection.GroupLineServiceDate[GroupLineIndex] = invadChildNode.InnerText;
                                                }
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childNode1 in invadChildNode.ChildNodes)
                                                {
                                                    if (childNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        SalesReceiptListCollection.GroupLineSalesTaxCodeFullName[GroupLineIndex] = childNode1.InnerText;
                                                    }
                                                }
                                            }
                                            // These writes use GroupLineIndex, like the nested
                                            // line's other fields.
                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                SalesReceiptListCollection.GroupLineOther1[GroupLineIndex] = invadChildNode.InnerText;
                                            }

                                            if (invadChildNode.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                SalesReceiptListCollection.GroupLineOther2[GroupLineIndex] = invadChildNode.InnerText;
                                            }
                                        }
                                        // Records which group the nested line belongs to as that
                                        // group's slot in the group arrays. For example, group 0
                                        // with two lines and group 1 with one line give entries 0,
                                        // 0, 1 in slots 0 to 2, with GroupLineIndex ending at 3.
                                        SalesReceiptListCollection.GroupLineGroupIndex[GroupLineIndex] = GroupLnIndex;
                                        GroupLineIndex++;
                                    }
                                }
                                // Advances after the whole group, including its nested lines, so
                                // the index stored above for those lines matches the slot the
                                // group's own fields were written to.
                                GroupLnIndex++;
                            }
                        }
                        // The record is added only after all of its children have been read; a
                        // receipt that throws partway through is never added.
                        this.Add(SalesReceiptListCollection);
                    }
                    else
                    {
                        // Leaving here skips the RemoveAll below. The caller gets null even though
                        // earlier receipts were already added to this collection.
                        return null;
                    }
                }
                // Drops the parsed nodes once every receipt has been copied into records; the raw
                // text is still kept in XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // Returned both when receipts were parsed and when the reply was empty, so an empty
            // result does not by itself show whether anything was fetched.
            return this;
        }
    }
}
