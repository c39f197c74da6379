/*
 * Reads the sales receipts in a QuickBooks company file for a date range and entity filter, and
 * turns each receipt element of the XML reply into a SalesReceiptList added to this collection.
 * The method gets the reply text through QBCommonUtilities and loads it into an XmlDocument. It
 * then walks the direct children of each receipt, copying header fields into single properties and
 * line data into parallel arrays. Top-level lines, line groups and the lines nested inside groups
 * each have their own counter, so each family of arrays follows its own sequence. Before each
 * receipt it checks the importer form's background worker for a cancel request, and on a cancel it
 * returns null instead of the collection.
 */
namespace Streams
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.Xml;
    using System.ComponentModel;
    using System.Globalization;
    using TransactionImporter;
    using BriveVel;

    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Returns this collection after adding one entry per receipt found in the reply, or null
        /// when a cancel is seen before a receipt is read. The collection is not cleared first, so
        /// repeated calls keep adding to what it already holds. An empty reply leaves the
        /// collection unchanged. A TotalAmount that Convert.ToDecimal cannot read throws out of the
        /// method, and receipts already added stay in the collection.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // The empty string is the only value treated as "no reply". Any other text goes to
            // LoadXml, which throws if the text is not well-formed XML.
            string respBuilder = string.Empty;
            // The request name, file name, date range and entity filter are passed straight
            // through, and the raw XML text of the query result comes back.
            respBuilder = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // S is replaced by a new object for each receipt, so it holds only the receipt
            // currently being read.
            SalesReceiptList S;

            // The form registered under this name in Application.OpenForms must be open, because
            // the next line reads its background worker. The cast also requires that form to be a
            // TransactionImporter.
            TransactionImporter objTransactionImporter = (TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method never reports progress
            // through it.
            BackgroundWorker bkWorker = objTransactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument doc = new XmlDocument();
            // With no resolver set, LoadXml does not fetch external DTDs or entities that the
            // reply text refers to.
            doc.XmlResolver = null;

            // regionalCult is read once per call, so every date in every receipt of one reply uses
            // the same month-first or day-first choice.
            string regionalCult = string.Empty;
            // RegionInfo.CurrentRegion follows the machine's regional settings. Its EnglishName is
            // compared below as plain text to choose between month-first and day-first output.
            regionalCult = RegionInfo.CurrentRegion.EnglishName;

            // When the reply is empty, parsing is skipped and the method falls straight through to
            // return the collection as it was.
            if (respBuilder != String.Empty)
            {
                // LoadXml parses the whole reply at once. A malformed reply throws here, before
                // any receipt is added and before XmlFileData is set.
                doc.LoadXml(respBuilder);
                // XmlFileData keeps the raw reply text on the collection after a successful parse,
                // apart from the parsed entries.
                XmlFileData = respBuilder;
                // GetElementsByTagName finds receipt elements at any depth, in document order, so
                // entries are added in the order the reply lists them.
                XmlNodeList nodeLst = doc.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());

                // Each receipt node is read on its own; nothing carries over from one receipt to
                // the next except the collection itself.
                foreach (XmlNode node in nodeLst)
                {
                    // The cancel flag is checked once per receipt, not inside the field loops, so
                    // a cancel takes effect only between receipts.
                    if (!(bkWorker.CancellationPending))
                    {

                        // linecount indexes the top-level line arrays (TxnLineID, ItemFullName,
                        // Desc, Amount and the rest). It moves on after each line element that
                        // sits directly under the receipt.
                        int linecount = 0;
                        // grplinecount indexes the per-group arrays (GroupTxnLineID,
                        // ItemGroupFullName, GroupDesc, GroupQuantity, IsPrintItemsInGroup). It
                        // moves on once for each group element.
                        int grplinecount = 0;
                        // grpLineCount indexes the GroupLine arrays and counts every line nested
                        // in any group of this receipt. It starts at zero for each receipt.
                        int grpLineCount = 0;
                        // The relative XPath counts only the group/line pairs under this receipt.
                        // For example, 12 direct children and two groups of 8 nested lines each
                        // give Math.Max(12, 16) = 16 slots. With 30 children and 4 nested lines
                        // the result is 30.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // A fresh object for each receipt means no array or field value leaks from
                        // the previous receipt.
                        S = new SalesReceiptList();

                        // Every per-line array is sized to the number of direct children of the
                        // receipt element. Each line and each group is itself one of those
                        // children, so linecount and grplinecount can never go past this length.
                        // For example, a receipt with 20 children and 3 lines gets arrays of
                        // length 20, uses slots 0 to 2, and leaves slots 3 to 19 null. The
                        // GroupLine arrays get groupLineSize slots, enough for every line nested
                        // in the receipt's groups.
                        S.Amount = new decimal?[node.ChildNodes.Count];
                        // Desc belongs to top-level lines and is indexed by linecount; GroupDesc
                        // on the next line is indexed by grplinecount.
                        S.Desc = new string[node.ChildNodes.Count];
                        S.GroupDesc = new string[node.ChildNodes.Count];
                        // The GroupLine arrays are all sized by groupLineSize because they are
                        // indexed by grpLineCount, which can exceed the number of direct children.
                        S.GroupLineAmount = new decimal?[groupLineSize];
                        S.GroupLineDesc =  new string[groupLineSize];
                        S.GroupLineQuantity = new decimal?[groupLineSize];
                        S.GroupLineTxnLineID =  new string[groupLineSize];
                        S.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID holds one slot per group, indexed by grplinecount, unlike
                        // the GroupLine arrays around it.
                        S.GroupTxnLineID = new string[node.ChildNodes.Count];
                        // v8.0
                        S.GroupLineItemFullName = new string[groupLineSize];
                        S.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        S.GroupLineOther1 = new string[groupLineSize];
                        S.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex links each nested line to the grplinecount slot of
                        // the group that contains it.
                        S.GroupLineGroupIndex = new int?[groupLineSize];
                        S.GroupLineOverrideUOM = new string[groupLineSize];
                        S.GroupLineRate = new decimal?[groupLineSize];
                        S.GroupLineServiceDate =  new string[groupLineSize];
                        S.GroupLineTxnLineID = new string[groupLineSize];

                        // GroupQuantity, IsPrintItemsInGroup and ItemGroupFullName are per-group
                        // arrays, filled at grplinecount.
                        S.GroupQuantity = new decimal?[node.ChildNodes.Count];
                        S.IsPrintItemsInGroup = new string[node.ChildNodes.Count];
                        S.Other1 = new string[node.ChildNodes.Count];
                        S.Other2 = new string[node.ChildNodes.Count];
                        S.OverrideUOMFullName = new string[node.ChildNodes.Count];
                        // ItemFullName holds top-level line item names, cut to at most 25
                        // characters where they are filled.
                        S.ItemFullName = new string[node.ChildNodes.Count];
                        S.ItemGroupFullName = new string[node.ChildNodes.Count];
                        S.Quantity = new decimal?[node.ChildNodes.Count];
                        S.Rate = new decimal?[node.ChildNodes.Count];
                        // LineClassRefFullName is the class of each top-level line, separate from
                        // the receipt's own ClassRefFullName.
                        S.LineClassRefFullName =  new string[node.ChildNodes.Count];
                        S.InventorySiteRefFullName =  new string[node.ChildNodes.Count];
                        S.SalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        S.ServiceDate = new string[node.ChildNodes.Count];
                        S.TxnLineID = new string[node.ChildNodes.Count];
                        S.UOM = new string[node.ChildNodes.Count];

                        // get list of childnodes
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // check TxnID
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnID.ToString()))
                            {
                                // The child checks that follow are separate if statements, not an
                                // else-if chain. A child whose name matches none of them is
                                // ignored, and a single-value element that appears twice keeps the
                                // later value.
                                S.TxnID = childNode.InnerText;
                            }


                            // check TxnNumber
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                // TxnNumber is stored as the reply's text, with no numeric
                                // conversion.
                                S.TxnNumber = childNode.InnerText;
                            }


                            // check CustomerRef
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference;
                                // any other sub-element is skipped.
                                foreach (XmlNode nodeCustomerRef in childNode.ChildNodes)
                                {
                                    if (nodeCustomerRef.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                    {
                                        S.CustomerListID = nodeCustomerRef.InnerText;
                                    }

                                    if (nodeCustomerRef.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.CustomerRefFullName = nodeCustomerRef.InnerText;
                                    }
                                }
                            }


                            // ClassRef
                            if (childNode.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                            {
                                // This is the receipt-level class. A ClassRef inside a line is
                                // read separately into LineClassRefFullName.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.ClassRefFullName = nd.InnerText;
                                    }
                                }
                            }


                            // check TempRef if any
                            if (childNode.Name.Equals(QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                // Only FullName is taken from the template reference, and the last
                                // one found wins if it repeats.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.TemplateRefFullName = nd.InnerText;
                                    }
                                }
                            }


                            //Transaction Date
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnDate.ToString()))
                            {
                                // Dates are rebuilt from a parsed DateTime rather than copied, so
                                // the output format depends on the region, not on the reply's
                                // format.
                                try
                                {
                                    // Convert.ToDateTime reads the text with the current culture.
                                    // Text it cannot read throws and drops to the catch below.
                                    DateTime OrderDt = Convert.ToDateTime(childNode.InnerText);
                                    // Only an exact match on this English name gives month-first
                                    // output. For example, the fifth of March becomes "03/05/…"
                                    // for that region and "05/03/…" for every other region.
                                    if (regionalCult == "United States")
                                    {
                                        S.TxnDate = OrderDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        S.TxnDate = OrderDt.ToString("dd/MM/yyyy");
                                    }
                                }

                                catch
                                {
                                    // On a parse failure the reply text is kept as it is, so
                                    // TxnDate may hold either reformatted or raw text.
                                    S.TxnDate = childNode.InnerText;
                                }
                            }

                            // Reference Number
                            if (childNode.Name.Equals(QBSalesReceiptList.RefNumber.ToString()))
                            {
                                // RefNumber is kept at its full length, with no trimming or
                                // cutting.
                                S.RefNumber = childNode.InnerText;
                            }

                            //Billing Address
                            if (childNode.Name.Equals(QBSalesReceiptList.BillAddress.ToString()))
                            {
                                // BillAddress and ShipAddress read the same six sub-element names
                                // but fill separate property sets. Any other sub-element of the
                                // address is skipped.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        S.Addr1 = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        S.Addr2 = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        S.City = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        S.State = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        S.PostalCode = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        S.Country = subNode.InnerText;
                                    }
                                }
                            }


                            //Shipping Address
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                // Same six sub-element names as the billing address, written to
                                // the Ship-prefixed properties instead.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        S.ShipAddr1 = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        S.ShipAddr2 = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        S.ShipCity = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        S.ShipState = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        S.ShipPostalCode = subNode.InnerText;
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        S.ShipCountry = subNode.InnerText;
                                    }
                                }
                            }
                        
                            //IsPending
                            if (childNode.Name.Equals(QBSalesReceiptList.IsPending.ToString()))
                            {
                                // IsPending, like the other flags below, is stored as the reply's
                                // text and not converted to a bool.
                                S.IsPending = childNode.InnerText;
                            }

                            // Check Number
                            if (childNode.Name.Equals(QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                // CheckNumber is stored as text, so leading zeros or letters in it
                                // are kept.
                                S.CheckNumber = childNode.InnerText;
                            }


                            // PaymentMethod Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                // Only the FullName of the payment method reference is read.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.PaymentMethodRefFullName = nd.InnerText;
                                    }
                                }
                            }


                            //DueDate
                            if (childNode.Name.Equals(QBSalesReceiptList.DueDate.ToString()))
                            {
                                // DueDate uses the same steps as TxnDate: parse with the current
                                // culture, format by region, or keep the raw text if parsing
                                // fails.
                                try
                                {
                                    DateTime OrderDt = Convert.ToDateTime(childNode.InnerText);
                                    // The region test is repeated for each date field, but
                                    // regionalCult does not change within the call, so all fields
                                    // agree.
                                    if (regionalCult == "United States")
                                    {
                                        S.DueDate = OrderDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        S.DueDate = OrderDt.ToString("dd/MM/yyyy");
                                    }
                                }

                                catch
                                {
                                    // A due date that cannot be parsed is kept exactly as it
                                    // appears in the reply.
                                    S.DueDate = childNode.InnerText;
                                }
                            }

                            // SalesRep Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.SalesRepRefFullName = nd.InnerText;
                                    }
                                }
                            }


                            // Ship Date
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipDate.ToString()))
                            {
                                // ShipDate uses the same parse, format and fall-back steps as
                                // TxnDate and DueDate.
                                try
                                {
                                    DateTime OrderDt = Convert.ToDateTime(childNode.InnerText);
                                    if (regionalCult == "United States")
                                    {
                                        S.ShipDate = OrderDt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        S.ShipDate = OrderDt.ToString("dd/MM/yyyy");
                                    }
                                }

                                catch
                                {
                                    S.ShipDate = childNode.InnerText;
                                }
                            }

                            // ShipMethod Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                // Only the FullName of the ship method reference is read.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.ShipMethodRefFullName = nd.InnerText;
                                    }
                                }
                            }

                            // FOB
                            if (childNode.Name.Equals(QBSalesReceiptList.FOB.ToString()))
                            {
                                // FOB is copied as text.
                                S.FOB = childNode.InnerText;
                            }

                            // ItemSalesTax Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                // The sales tax item is taken by FullName only.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.ItemSalesTaxFullName = nd.InnerText;
                                    }
                                }
                            }


                            // SalesTaxPercentage
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                // SalesTaxPercentage stays text, unlike TotalAmount, which is
                                // converted to a decimal.
                                S.SalesTaxPercentage = childNode.InnerText;
                            }


                            // TotalAmount
                            if (childNode.Name.Equals(QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // The invariant culture reads "." as the decimal point on any
                                // machine: "1234.50" becomes 1234.50m even where the local
                                // separator is a comma. There is no try block here, so an
                                // unreadable value throws out of the method.
                                S.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }


                            // Currency Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                // Only the currency's FullName is stored.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.CurrencyFullName = nd.InnerText;
                                    }
                                }
                            }


                            // Memo
                            if (childNode.Name.Equals(QBSalesReceiptList.Memo.ToString()))
                            {
                                // Memo is copied whole, with no trimming or cutting.
                                S.Memo = childNode.InnerText;
                            }


                            // CustomerMsg Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                // The customer message is taken by FullName only.
                                foreach (XmlNode nd in childNode.ChildNodes)
                                {
                                    if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.CustomerMsgFullName = nd.InnerText;
                                    }
                                }
                            }


                            // IsToBePrinted
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                // Kept as the reply's text, like IsPending.
                                S.IsToBePrinted = childNode.InnerText;
                            }


                            // IsToBeEmailed
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                S.IsToBeEmailed = childNode.InnerText;
                            }


                            // IsTaxIncluded
                            if (childNode.Name.Equals(QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                S.IsTaxIncluded = childNode.InnerText;
                            }


                            // CustomerSalesTaxCode Ref
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                // Only FullName is read from the customer sales tax code
                                // reference.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.CustomerSalesTaxFullName = subNode.InnerText;
                                    }


                                }
                            }


                            // DepositToAccountRef
                            if (childNode.Name.Equals(QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                // The deposit account is stored by FullName only.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        S.DepositToAccountFullName = subNode.InnerText;
                                    }


                                }
                            }


                            // Other
                            if (childNode.Name.Equals(QBSalesReceiptList.Other.ToString()))
                            {
                                // The receipt-level Other field is kept separate from the per-line
                                // Other1 and Other2 arrays.
                                S.Other = childNode.InnerText;
                            }

                            // Each top-level line element fills slot linecount of every top-level
                            // line array. Fields the line does not have stay null in that slot.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Sub-elements are matched by name in any order, so field order
                                // within a line does not matter.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    if (subNode.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36
                                        // and then trimmed. A 40-character ID keeps characters 0
                                        // to 35, minus any trailing spaces at the cut. IDs of 36
                                        // or fewer are stored as they are, untrimmed.
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) drops everything from index
                                            // 36 to the end, which is the same as taking the first
                                            // 36 characters.
                                            S.TxnLineID[linecount] = subNode.InnerText.Remove(36, (subNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            S.TxnLineID[linecount] = subNode.InnerText;
                                        }
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names over 25 characters are cut to their
                                                // first 25 and then trimmed. A 30-character name
                                                // keeps 25 characters, or fewer if the cut leaves
                                                // trailing spaces.
                                                if (nd.InnerText.Length > 25)
                                                {
                                                    S.ItemFullName[linecount] = nd.InnerText.Remove(25, (nd.InnerText.Length - 25)).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 25 characters or fewer are stored
                                                    // unchanged, including any surrounding spaces.
                                                    S.ItemFullName[linecount] = nd.InnerText;
                                                }
                                            }
                                        }
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // Line descriptions are not cut, unlike line IDs and item
                                        // names.
                                        S.Desc[linecount] = subNode.InnerText;
                                    }


                                    //Quantity
                                    if (subNode.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that cannot be read is swallowed by the
                                            // empty catch, so the slot stays null rather than
                                            // becoming zero.
                                            S.Quantity[linecount] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        catch
                                        {
                                        }
                                    }


                                    // Unit Of Measure
                                    if (subNode.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is stored as text in the same slot
                                        // as the line's other fields.
                                        S.UOM[linecount] = subNode.InnerText;
                                    }


                                    //OverrideUOMSet Ref
                                    if (subNode.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit set is
                                                // kept.
                                                S.OverrideUOMFullName[linecount] = nd.InnerText;
                                            }
                                        }
                                    }


                                    //Rate
                                    if (subNode.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // A rate that cannot be read leaves the slot null, the
                                            // same as for quantity.
                                            S.Rate[linecount] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        catch
                                        {
                                        }
                                    }


                                    // Class Ref
                                    if (subNode.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The line's class goes to LineClassRefFullName, so
                                                // it does not overwrite the receipt-level
                                                // ClassRefFullName.
                                                S.LineClassRefFullName[linecount] = nd.InnerText;
                                            }
                                        }
                                    }


                                    // Amount
                                    if (subNode.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // The line amount is read with the invariant culture;
                                            // a failed read leaves null.
                                            S.Amount[linecount] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        catch
                                        {
                                        }
                                    }


                                    // InventorySite Ref
                                    if (subNode.Name.Equals(QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The inventory site is stored by FullName in this
                                                // line's slot.
                                                S.InventorySiteRefFullName[linecount] = nd.InnerText;
                                            }
                                        }
                                    }


                                    // ServiceDate
                                    if (subNode.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates per line follow the same
                                            // parse-and-format rule as the receipt dates.
                                            DateTime OrderDt = Convert.ToDateTime(subNode.InnerText);
                                            if (regionalCult == "United States")
                                            {
                                                S.ServiceDate[linecount] = OrderDt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                S.ServiceDate[linecount] = OrderDt.ToString("dd/MM/yyyy");
                                            }
                                        }

                                        catch
                                        {
                                            // When parsing fails, the raw text goes into this
                                            // line's slot instead.
                                            S.ServiceDate[linecount] = subNode.InnerText;
                                        }
                                    }


                                    // SalesTaxCode Ref
                                    if (subNode.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The tax code FullName for this line is stored at
                                                // linecount.
                                                S.SalesTaxCodeFullName[linecount] = nd.InnerText;
                                            }
                                        }
                                    }


                                    // Other1
                                    if (subNode.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 here belong to top-level lines; lines
                                        // inside groups use the GroupLine arrays instead.
                                        S.Other1[linecount] = subNode.InnerText;
                                    }


                                    // Other2
                                    if (subNode.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                    {
                                        S.Other2[linecount] = subNode.InnerText;
                                    }
                                }

                                // linecount moves on after every line element, even one with no
                                // recognised fields, so slot n always belongs to the n-th
                                // top-level line.
                                linecount++;
                            }


                            // Each group element fills slot grplinecount of the per-group arrays.
                            // Its nested line elements go to the GroupLine arrays.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // This counts the lines nested in the groups of this receipt and
                                // carries on from the previous group element.
                                foreach (XmlNode subNode in childNode.ChildNodes)
                                {
                                    // A group's own TxnLineID goes to GroupTxnLineID, separate
                                    // from the IDs of the lines inside it.
                                    if (subNode.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (subNode.InnerText.Length > 36)
                                        {
                                            // The same 36-character cut and trim as for top-level
                                            // line IDs.
                                            S.GroupTxnLineID[grplinecount] = subNode.InnerText.Remove(36, (subNode.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            S.GroupTxnLineID[grplinecount] = subNode.InnerText;
                                        }
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Group item names are stored whole, without the
                                                // 25-character cut applied to line item names.
                                                S.ItemGroupFullName[grplinecount] = nd.InnerText;
                                            }
                                        }
                                    }


                                    if (subNode.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // The group's description is kept per group, at
                                        // grplinecount.
                                        S.GroupDesc[grplinecount] = subNode.InnerText;
                                    }


                                    // Quanity
                                    if (subNode.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that cannot be read leaves the
                                            // group's slot null.
                                            S.GroupQuantity[grplinecount] = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                                        }

                                        catch
                                        {
                                        }
                                    }


                                    // IsPrintItemsInGroup
                                    if (subNode.Name.Equals(QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // Stored as the reply's text.
                                        S.IsPrintItemsInGroup[grplinecount] = subNode.InnerText;
                                    }


                                    // Each nested line fills slot grpLineCount of the GroupLine
                                    // arrays. For example, a first group with 2 nested lines and a
                                    // second with 3 use slots 0 to 4, with GroupLineGroupIndex set
                                    // to 0, 0, 1, 1, 1.
                                    if (subNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode nd in subNode.ChildNodes)
                                        {
                                            if (nd.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (nd.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs are cut to 36 characters and
                                                    // trimmed, like top-level ones.
                                                    S.GroupLineTxnLineID[grpLineCount] = nd.InnerText.Remove(36, (nd.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    S.GroupLineTxnLineID[grpLineCount] = nd.InnerText;
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode nd1 in nd.ChildNodes)
                                                {
                                                    if (nd1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        if (nd1.InnerText.Length > 25)
                                                        {
                                                            // Nested item names are cut to 25 characters and
                                                            // trimmed, like top-level item names.
                                                            S.GroupLineItemFullName[grpLineCount] = nd1.InnerText.Remove(25, (nd1.InnerText.Length - 25)).Trim();
                                                        }
                                                        else
                                                        {
                                                            S.GroupLineItemFullName[grpLineCount] = nd1.InnerText;
                                                        }
                                                    }
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // The nested line description is kept whole.
                                                S.GroupLineDesc[grpLineCount] = nd.InnerText;
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that cannot be read leaves the
                                                    // slot null.
                                                    S.GroupLineQuantity[grpLineCount] = Convert.ToDecimal(nd.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                catch
                                                {
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The unit of measure is stored as text for this
                                                // nested line.
                                                S.GroupLineUOM[grpLineCount] = nd.InnerText;
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode nd1 in nd.ChildNodes)
                                                {
                                                    if (nd1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only FullName is read from the nested line's
                                                        // override unit set.
                                                        S.GroupLineOverrideUOM[grpLineCount] = nd1.InnerText;
                                                    }
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested rate that cannot be read leaves null.
                                                    S.GroupLineRate[grpLineCount] = Convert.ToDecimal(nd.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                catch
                                                {
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested amount that cannot be read leaves null.
                                                    S.GroupLineAmount[grpLineCount] = Convert.ToDecimal(nd.InnerText, CultureInfo.InvariantCulture);
                                                }

                                                catch
                                                {
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested service date is parsed with the current
                                                    // culture and reformatted by region, as the other
                                                    // dates are.
                                                    DateTime OrderDt = Convert.ToDateTime(nd.InnerText);
                                                    if (regionalCult == "United States")
                                                    {
                                                        S.GroupLineServiceDate[grpLineCount] = OrderDt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        S.GroupLineServiceDate[grpLineCount] = OrderDt.ToString("dd/MM/yyyy");
                                                    }
                                                }

                                                catch
                                                {
                                                    // When parsing fails, the raw text is kept in this
                                                    // nested line's slot.
                                                    S.GroupLineServiceDate[grpLineCount] = nd.InnerText;
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode nd1 in nd.ChildNodes)
                                                {
                                                    if (nd1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The tax code is stored by FullName for this nested
                                                        // line.
                                                        S.GroupLineSalesTaxCodeFullName[grpLineCount] = nd1.InnerText;
                                                    }
                                                }
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                            {
                                                // This writes into the GroupLine Other1 array at
                                                // grpLineCount.
                                                S.GroupLineOther1[grpLineCount] = nd.InnerText;
                                            }


                                            if (nd.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                            {
                                                // This writes into the GroupLine Other2 array at
                                                // grpLineCount.
                                                S.GroupLineOther2[grpLineCount] = nd.InnerText;
                                            }
                                        }

                                        // grplinecount moves on only after the whole group element
                                        // has been read, so every nested line of one group gets
                                        // the same group index.
                                        S.GroupLineGroupIndex[grpLineCount] = grplinecount;
                                        // grpLineCount moves on once per nested line, whether or
                                        // not any of its fields matched, so the GroupLine slots
                                        // stay in document order across all groups.
                                        grpLineCount++;
                                    }
                                }

                                // grplinecount moves on once per group element, after its nested
                                // lines.
                                grplinecount++;
                            }

                        }

                        // Add item to list
                        this.Add(S);
                    }
                    else
                    {
                        // The receipt being read when the cancel is seen is never added. Receipts
                        // added earlier in this call stay in the collection, even though the
                        // caller gets null.
                        return null;
                    }
                }
                // RemoveAll empties the parsed document after the last receipt. It does not run
                // when the method returns null on a cancel.
                doc.RemoveAll();
            }
            // Also reached for an empty reply, returning the collection unchanged.
            return this;
        }
    }
}
