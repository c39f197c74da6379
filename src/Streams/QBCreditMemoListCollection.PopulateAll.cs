/*
 * Queries QuickBooks for credit memos in the given company file and turns each CreditMemoRet
 * element of the XML reply into one CreditMemoList entry appended to this collection. Header
 * fields go into scalar properties. Plain lines, line groups and lines nested inside groups go
 * into parallel arrays, each filled at its own per-memo counter (lineIndex, groupIndex,
 * groupLineIndex). GroupLineGroupIndex ties each nested line back to its group's slot. Dates are
 * reformatted by the current region's English name, and decimals are parsed with the invariant
 * culture. The main form's background worker is polled once per memo so a cancel request makes the
 * method return null part way.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Streams
{
    public partial class QBCreditMemoListCollection : Collection<CreditMemoList>
    {
        /// <summary>
        /// Returns this same collection rather than a new one, and nothing here clears it first, so
        /// repeated calls append further entries. When the reply is empty, nothing is parsed and
        /// the collection comes back unchanged; when cancelled, the result is null while any memos
        /// already added stay in the collection.
        /// </summary>
        public Collection<CreditMemoList> PopulateCreditMemoList(string QBFileName)
        {
            string responseXml = string.Empty;
            // Whatever this call returns is the only input; an empty string skips the whole parse
            // below and leaves XmlFileData untouched.
            responseXml = QBCommonUtilities.GetListFromQuickBook("CreditMemoQueryRq", QBFileName);

            // Application.OpenForms returns null for a name that is not open, so the form named
            // TransactionImporter must be open before this runs or the next line throws a
            // NullReferenceException.
            TransactionImporter.TransactionImporter mainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is used only to read CancellationPending; this method never reports
            // progress through it.
            BackgroundWorker loader = mainForm.backgroundWorkerQBItemLoader;

            XmlDocument document = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources, such as a DTD, that the
            // reply might reference.
            document.XmlResolver = null;

            string countryName = string.Empty;
            // Read once per call. Every date below is compared against this exact English name, so
            // the chosen format is fixed for the whole reply.
            countryName = RegionInfo.CurrentRegion.EnglishName;

            if (responseXml != string.Empty)
            {
                // LoadXml is not wrapped in a try, so a malformed reply throws XmlException out of
                // this method before any memo is added.
                document.LoadXml(responseXml);
                // Keeps the raw reply text on the collection, so it is still available after the
                // parsed document is emptied at the end.
                XmlFileData = responseXml;

                // GetElementsByTagName matches elements at any depth and yields them in document
                // order, so memos are added in the order the reply lists them.
                XmlNodeList creditMemoNodes = document.GetElementsByTagName(BriveVel.QBCreditMemoList.CreditMemoRet.ToString());
                foreach (XmlNode creditMemoNode in creditMemoNodes)
                {
                    // Checked only between memos, so the memo being built is always finished and
                    // added before a cancel can take effect.
                    if (loader.CancellationPending)
                    {
                        return null;
                    }

                    // All three counters restart at zero for each memo because every memo gets its
                    // own set of arrays.
                    int lineIndex = 0;
                    int groupIndex = 0;
                    int groupLineIndex = 0;
                    // Every line and group element is a direct child of the credit memo node. That
                    // means the number of lines or groups can never exceed the child count, so
                    // sizing each per-line array to it keeps lineIndex and groupIndex in range.
                    // For example, a memo with 12 children (header fields plus 3 lines) gets
                    // arrays of length 12, and only slots 0 to 2 are filled. The GroupLine arrays
                    // get groupLineSize slots, enough for every line nested in the memo's groups.
                    int childCount = creditMemoNode.ChildNodes.Count;
                    // The relative path selects lines that sit directly inside a
                    // CreditMemoLineGroupRet child. For example, a memo with 8 children whose two
                    // groups hold 5 and 6 lines gives Max(8, 11) = 11 slots, so groupLineIndex,
                    // which runs across all groups of the memo, stays within bounds.
                    int groupLineSize = Math.Max(childCount, creditMemoNode.SelectNodes(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString() + "/" + BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()).Count);

                    // Every array slot starts as null. A slot left null means that line had no
                    // such element or its value could not be parsed.
                    CreditMemoList creditMemo = new CreditMemoList();
                    creditMemo.Amount = new decimal?[childCount];
                    creditMemo.Desc = new string[childCount];
                    creditMemo.GroupItemRefFullName = new string[childCount];
                    creditMemo.GroupLineRate = new decimal?[groupLineSize];
                    creditMemo.GroupLineSalesTaxCodeRefFullName = new string[groupLineSize];
                    creditMemo.GroupLineServiceDate = new string[groupLineSize];
                    creditMemo.GroupLineAmount = new decimal?[groupLineSize];
                    creditMemo.GroupLineDesc = new string[groupLineSize];
                    creditMemo.GroupLineItemRefFullName = new string[groupLineSize];
                    creditMemo.GroupLineQuantity = new decimal?[groupLineSize];
                    creditMemo.GroupLineTxnLineID = new string[groupLineSize];
                    creditMemo.GroupLineUOM = new string[groupLineSize];
                    creditMemo.GroupLineGroupIndex = new int?[groupLineSize];
                    creditMemo.GroupTxnLineID = new string[childCount];
                    creditMemo.ItemRefFullName = new string[childCount];
                    creditMemo.Rate = new decimal?[childCount];
                    creditMemo.InventorySiteRefFullName = new string[childCount];
                    creditMemo.SalesTaxCodeRefFullName = new string[childCount];
                    creditMemo.ServiceDate = new string[childCount];
                    creditMemo.TxnLineID = new string[childCount];
                    creditMemo.Quantity = new decimal?[childCount];
                    creditMemo.UOM = new string[childCount];

                    // Each child is tested against every known name in turn. Unknown elements
                    // match nothing and are skipped, and a header element that appears twice
                    // leaves the value from the later one.
                    foreach (XmlNode node in creditMemoNode.ChildNodes)
                    {
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                        {
                            creditMemo.TxnID = node.InnerText;
                        }

                        // For every Ref element, only the FullName child is copied; other children
                        // are ignored, and a Ref without FullName leaves the property at its
                        // default.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CustomerRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.CustomerRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ClassRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.ClassRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ARAccountRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.ARAccountRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.TemplateRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.TemplateRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.TxnDate.ToString()))
                        {
                            try
                            {
                                // Convert.ToDateTime parses with the current culture. Text it
                                // cannot parse throws, and the catch then keeps the text exactly
                                // as received.
                                DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                // The output order depends only on the region's English name. The
                                // United States gets month first; every other region gets day
                                // first, always as two-digit day and month with a four-digit year.
                                if (countryName == "United States")
                                    creditMemo.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                else
                                    creditMemo.TxnDate = txnDate.ToString("dd/MM/yyyy");
                            }
                            catch
                            {
                                // The stored value is then in whatever form the reply used, not
                                // the regional format above.
                                creditMemo.TxnDate = node.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.RefNumber.ToString()))
                        {
                            creditMemo.RefNumber = node.InnerText;
                        }

                        // Only six address parts are copied (Addr1, Addr2, City, State,
                        // PostalCode, Country); any other child of the address is dropped.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.BillAddress.ToString()))
                        {
                            foreach (XmlNode addressNode in node.ChildNodes)
                            {
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    creditMemo.Addr1 = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    creditMemo.Addr2 = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    creditMemo.City = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    creditMemo.State = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    creditMemo.PostalCode = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    creditMemo.Country = addressNode.InnerText;
                            }
                        }

                        // Same child names as the billing address, written to the Ship* properties
                        // instead.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ShipAddress.ToString()))
                        {
                            foreach (XmlNode addressNode in node.ChildNodes)
                            {
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Addr1.ToString()))
                                    creditMemo.ShipAddr1 = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Addr2.ToString()))
                                    creditMemo.ShipAddr2 = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.City.ToString()))
                                    creditMemo.ShipCity = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.State.ToString()))
                                    creditMemo.ShipState = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.PostalCode.ToString()))
                                    creditMemo.ShipPostalCode = addressNode.InnerText;
                                if (addressNode.Name.Equals(BriveVel.QBCreditMemoList.Country.ToString()))
                                    creditMemo.ShipCountry = addressNode.InnerText;
                            }
                        }

                        // Flags such as this one, IsToBePrinted, IsToBeEmailed and IsTaxIncluded
                        // are stored as the raw element text and not converted to bool.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.IsPending.ToString()))
                        {
                            creditMemo.IsPending = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.PONumber.ToString()))
                        {
                            creditMemo.PONumber = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.TermsRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.TermsRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.DueDate.ToString()))
                        {
                            try
                            {
                                DateTime dueDate = Convert.ToDateTime(node.InnerText);
                                // Same region rule and same fallback to raw text as TxnDate.
                                if (countryName == "United States")
                                    creditMemo.DueDate = dueDate.ToString("MM/dd/yyyy");
                                else
                                    creditMemo.DueDate = dueDate.ToString("dd/MM/yyyy");
                            }
                            catch
                            {
                                creditMemo.DueDate = node.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.SalesRepRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    creditMemo.SalesRepRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.FOB.ToString()))
                        {
                            creditMemo.FOB = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ShipDate.ToString()))
                        {
                            try
                            {
                                DateTime shipDate = Convert.ToDateTime(node.InnerText);
                                // Same region rule and same fallback to raw text as TxnDate.
                                if (countryName == "United States")
                                    creditMemo.ShipDate = shipDate.ToString("MM/dd/yyyy");
                                else
                                    creditMemo.ShipDate = shipDate.ToString("dd/MM/yyyy");
                            }
                            catch
                            {
                                creditMemo.ShipDate = node.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ShipMethodRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.ShipMethodRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.ItemSalesTaxRefFullName = refNode.InnerText;
                            }
                        }

                        // Kept as text, unlike the header amounts below, which are parsed to
                        // decimal.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxPercentage.ToString()))
                        {
                            creditMemo.SalesTaxPercentage = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.TotalAmount.ToString()))
                        {
                            // No try/catch here, unlike the per-line amounts, so text
                            // Convert.ToDecimal cannot parse under the invariant culture throws
                            // FormatException and ends the whole call. The same holds for
                            // CreditRemaining, ExchangeRate and CreditRemainingInHomeCurrency.
                            creditMemo.TotalAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CreditRemaining.ToString()))
                        {
                            creditMemo.CreditRemaining = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CurrencyRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.CurrencyRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.ExchangeRate.ToString()))
                        {
                            creditMemo.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CreditRemainingInHomeCurrency.ToString()))
                        {
                            creditMemo.CreditRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.Memo.ToString()))
                        {
                            creditMemo.Memo = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CustomerMsgRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.CustomerMsgRefFullName = refNode.InnerText;
                            }
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.IsToBePrinted.ToString()))
                        {
                            creditMemo.IsToBePrinted = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.IsToBeEmailed.ToString()))
                        {
                            creditMemo.IsToBeEmailed = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.IsTaxIncluded.ToString()))
                        {
                            creditMemo.IsTaxIncluded = node.InnerText;
                        }

                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CustomerSalesTaxCodeRef.ToString()))
                        {
                            foreach (XmlNode refNode in node.ChildNodes)
                            {
                                if (refNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                    creditMemo.CustomerSalesTaxCodeRefFullName = refNode.InnerText;
                            }
                        }

                        // Only the linked transaction's TxnID is kept, in one property, so when
                        // several LinkedTxn elements are present each overwrites the previous and
                        // the last one wins.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.LinkedTxn.ToString()))
                        {
                            foreach (XmlNode linkedNode in node.ChildNodes)
                            {
                                if (linkedNode.Name.Equals(BriveVel.QBCreditMemoList.TxnID.ToString()))
                                    creditMemo.LinkedTxnID = linkedNode.InnerText;
                            }
                        }

                        // A CreditMemoLineRet directly under the memo is a plain line. Its fields
                        // all go into the slot at lineIndex, so the arrays stay aligned: slot 2 of
                        // Desc, Rate and Amount describe the same third line.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                        {
                            foreach (XmlNode lineNode in node.ChildNodes)
                            {
                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                {
                                    // Remove(36, length - 36) keeps only the first 36 characters,
                                    // and Trim then drops leading or trailing spaces from that
                                    // part. A 40-character ID, for example, is stored as its first
                                    // 36 characters; IDs of 36 or fewer are stored untrimmed.
                                    if (lineNode.InnerText.Length > 36)
                                        creditMemo.TxnLineID[lineIndex] = lineNode.InnerText.Remove(36, lineNode.InnerText.Length - 36).Trim();
                                    else
                                        creditMemo.TxnLineID[lineIndex] = lineNode.InnerText;
                                }

                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                {
                                    foreach (XmlNode itemNode in lineNode.ChildNodes)
                                    {
                                        if (itemNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                        {
                                            // Item names are capped at 25 characters the same way;
                                            // a 30-character name is stored as its first 25,
                                            // trimmed. Names inside groups below are not capped.
                                            if (itemNode.InnerText.Length > 25)
                                                creditMemo.ItemRefFullName[lineIndex] = itemNode.InnerText.Remove(25, itemNode.InnerText.Length - 25).Trim();
                                            else
                                                creditMemo.ItemRefFullName[lineIndex] = itemNode.InnerText;
                                        }
                                    }
                                }

                                // Descriptions are stored in full, with no length cap.
                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                {
                                    creditMemo.Desc[lineIndex] = lineNode.InnerText;
                                }

                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                {
                                    // A quantity that Convert.ToDecimal cannot parse under the
                                    // invariant culture is ignored, and the slot stays null. The
                                    // line is still kept.
                                    try
                                    {
                                        creditMemo.Quantity[lineIndex] = Convert.ToDecimal(lineNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }

                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                {
                                    creditMemo.UOM[lineIndex] = lineNode.InnerText;
                                }

                                // Same rule as Quantity: unparsable text leaves the slot null and
                                // the line is kept.
                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                {
                                    try
                                    {
                                        creditMemo.Rate[lineIndex] = Convert.ToDecimal(lineNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // Same rule as Quantity: unparsable text leaves the slot null.
                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                {
                                    try
                                    {
                                        creditMemo.Amount[lineIndex] = Convert.ToDecimal(lineNode.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                    }
                                }

                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.InventorySiteRef.ToString()))
                                {
                                    foreach (XmlNode siteNode in lineNode.ChildNodes)
                                    {
                                        if (siteNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            creditMemo.InventorySiteRefFullName[lineIndex] = siteNode.InnerText;
                                    }
                                }

                                // Same region rule as the header dates, with the raw text kept in
                                // the slot when parsing fails.
                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime serviceDate = Convert.ToDateTime(lineNode.InnerText);
                                        if (countryName == "United States")
                                            creditMemo.ServiceDate[lineIndex] = serviceDate.ToString("MM/dd/yyyy");
                                        else
                                            creditMemo.ServiceDate[lineIndex] = serviceDate.ToString("dd/MM/yyyy");
                                    }
                                    catch
                                    {
                                        creditMemo.ServiceDate[lineIndex] = lineNode.InnerText;
                                    }
                                }

                                if (lineNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode taxNode in lineNode.ChildNodes)
                                    {
                                        if (taxNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            creditMemo.SalesTaxCodeRefFullName[lineIndex] = taxNode.InnerText;
                                    }
                                }
                            }
                            // Incremented once per line element, even when none of its children
                            // matched, so each line keeps its position in the arrays.
                            lineIndex++;
                        }

                        // A group's own ID and item name go into slots at groupIndex, while every
                        // line nested in it goes into the GroupLine arrays at groupLineIndex.
                        if (node.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineGroupRet.ToString()))
                        {
                            // groupLineIndex carries on from the previous CreditMemoLineGroupRet.
                            // It counts only the lines nested inside groups.
                            foreach (XmlNode groupNode in node.ChildNodes)
                            {
                                // Group line IDs use the same 36-character cap and trim as plain
                                // line IDs.
                                if (groupNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                {
                                    if (groupNode.InnerText.Length > 36)
                                        creditMemo.GroupTxnLineID[groupIndex] = groupNode.InnerText.Remove(36, groupNode.InnerText.Length - 36).Trim();
                                    else
                                        creditMemo.GroupTxnLineID[groupIndex] = groupNode.InnerText;
                                }

                                // The group's item name is stored in full, without the
                                // 25-character cap applied to plain lines.
                                if (groupNode.Name.Equals(BriveVel.QBCreditMemoList.ItemGroupRef.ToString()))
                                {
                                    foreach (XmlNode itemGroupNode in groupNode.ChildNodes)
                                    {
                                        if (itemGroupNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                            creditMemo.GroupItemRefFullName[groupIndex] = itemGroupNode.InnerText;
                                    }
                                }

                                // Only lines directly inside this group are handled here; they
                                // share the GroupLine arrays with the lines of every other group
                                // in the memo.
                                if (groupNode.Name.Equals(BriveVel.QBCreditMemoList.CreditMemoLineRet.ToString()))
                                {
                                    foreach (XmlNode groupLineNode in groupNode.ChildNodes)
                                    {
                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.TxnLineID.ToString()))
                                        {
                                            // Same 36-character cap and trim as the other line
                                            // IDs.
                                            if (groupLineNode.InnerText.Length > 36)
                                                creditMemo.GroupLineTxnLineID[groupLineIndex] = groupLineNode.InnerText.Remove(36, groupLineNode.InnerText.Length - 36).Trim();
                                            else
                                                creditMemo.GroupLineTxnLineID[groupLineIndex] = groupLineNode.InnerText;
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode itemNode in groupLineNode.ChildNodes)
                                            {
                                                // Stored in full, without the 25-character cap used
                                                // for plain lines.
                                                if (itemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    creditMemo.GroupLineItemRefFullName[groupLineIndex] = itemNode.InnerText;
                                            }
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.Desc.ToString()))
                                        {
                                            creditMemo.GroupLineDesc[groupLineIndex] = groupLineNode.InnerText;
                                        }

                                        // Same rule as plain-line quantities: unparsable text
                                        // leaves the slot null.
                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.Quantity.ToString()))
                                        {
                                            try
                                            {
                                                creditMemo.GroupLineQuantity[groupLineIndex] = Convert.ToDecimal(groupLineNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.UnitOfMeasure.ToString()))
                                        {
                                            creditMemo.GroupLineUOM[groupLineIndex] = groupLineNode.InnerText;
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.Rate.ToString()))
                                        {
                                            try
                                            {
                                                creditMemo.GroupLineRate[groupLineIndex] = Convert.ToDecimal(groupLineNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.Amount.ToString()))
                                        {
                                            try
                                            {
                                                creditMemo.GroupLineAmount[groupLineIndex] = Convert.ToDecimal(groupLineNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // Same region rule and raw-text fallback as the other
                                        // dates.
                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.ServiceDate.ToString()))
                                        {
                                            try
                                            {
                                                DateTime serviceDate = Convert.ToDateTime(groupLineNode.InnerText);
                                                if (countryName == "United States")
                                                    creditMemo.GroupLineServiceDate[groupLineIndex] = serviceDate.ToString("MM/dd/yyyy");
                                                else
                                                    creditMemo.GroupLineServiceDate[groupLineIndex] = serviceDate.ToString("dd/MM/yyyy");
                                            }
                                            catch
                                            {
                                                creditMemo.GroupLineServiceDate[groupLineIndex] = groupLineNode.InnerText;
                                            }
                                        }

                                        if (groupLineNode.Name.Equals(BriveVel.QBCreditMemoList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode taxNode in groupLineNode.ChildNodes)
                                            {
                                                if (taxNode.Name.Equals(BriveVel.QBCreditMemoList.FullName.ToString()))
                                                    creditMemo.GroupLineSalesTaxCodeRefFullName[groupLineIndex] = taxNode.InnerText;
                                            }
                                        }
                                    }
                                    // Records which group this nested line belongs to. For
                                    // example, a first group with 2 lines and a second with 3
                                    // gives groupLineIndex 0 to 4 and GroupLineGroupIndex values
                                    // 0, 0, 1, 1, 1.
                                    creditMemo.GroupLineGroupIndex[groupLineIndex] = groupIndex;
                                    groupLineIndex++;
                                }
                            }
                            // Incremented after each group, whether or not it had a TxnLineID or
                            // ItemGroupRef, so group slots follow document order.
                            groupIndex++;
                        }
                    }

                    // Added only after every child has been read, so a memo is never added half
                    // filled.
                    Add(creditMemo);
                }

                // Empties the parsed document's nodes once all memos are built. The raw text in
                // XmlFileData is unaffected.
                document.RemoveAll();
            }

            // The same instance is returned whether or not any memo was found.
            return this;
        }
    }
}
