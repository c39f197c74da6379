/*
 * Fetches a sales receipt query response for one company file through QBCommonUtilities, parses it
 * as XML, and turns each receipt element into a SalesReceiptList that is appended to this
 * collection. Header fields become scalar properties. Plain lines and line groups are spread
 * across parallel arrays, each indexed by a counter kept per receipt, so one index picks the same
 * line in every array of its kind. Between receipts the method reads the TransactionImporter
 * form's background worker and stops if a cancel is pending. Dates are reformatted by a region
 * rule, amounts are parsed with the invariant culture, and line IDs and item names are cut to
 * fixed lengths.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Loads every sales receipt from the named company file and adds one SalesReceiptList per
        /// receipt to this collection. The TransactionImporter form must be open, because its
        /// background worker is read to check for cancellation. The collection is never cleared, so
        /// calling this twice adds the receipts again. The method returns this collection, or null
        /// if the user cancelled part way through.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName)
        {
            var response = string.Empty;
            // The request name and company file name are passed on unchanged. The empty-string
            // check below is the only test made on the returned text before it is loaded as one
            // XML document.
            response = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName);
            // This variable is declared outside the loop but gets a new object for each receipt,
            // so no header field or array carries over from one receipt to the next.
            SalesReceiptList salesReceiptList;
            // The form is looked up by its name, and that name must match the open form for the
            // cast and worker access to work.
            var transactionImporter =
                (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is captured once, and its CancellationPending flag is read again before
            // each receipt. A cancel requested while the response is being fetched or loaded takes
            // effect only when the first receipt is reached. An empty response never reaches that
            // check, so it returns this collection even if a cancel is pending.
            var bw = transactionImporter.backgroundWorkerQBItemLoader;
            // The document is filled only when the response is non-empty, and it is emptied with
            // RemoveAll after the last receipt. The early return on cancel leaves the method
            // before that call.
            var xmldoc = new XmlDocument();
            var regionInfo = string.Empty;
            // The region name is read once for the whole call. Every TxnDate, DueDate, ShipDate
            // and line service date parsed in this call therefore uses the same month-first or
            // day-first rule.
            regionInfo = RegionInfo.CurrentRegion.EnglishName;
            // An empty response adds nothing, and the collection is returned unchanged.
            if (response != string.Empty)
            {
                // LoadXml throws an XmlException for text that is not well-formed XML. Nothing
                // here catches it, so such a response reaches the caller as an exception and no
                // receipt from it is added.
                xmldoc.LoadXml(response);
                // The raw response is kept so the unparsed XML is still available after parsing.
                XmlFileData = response;
                // GetElementsByTagName matches receipt elements at any depth, in document order.
                var nodeList = xmldoc.GetElementsByTagName(BriveVel.QBSalesReceiptList.SalesReceiptRet.ToString());
                // Each matched element is one receipt. The counters and arrays below are rebuilt
                // for every receipt, so no index runs across two receipts.
                foreach (XmlNode node in nodeList)
                {
                    // Cancellation is checked once per receipt, so the receipt being parsed always
                    // finishes before the loop stops.
                    if (!bw.CancellationPending)
                    {
                        // z counts plain lines and g counts groups within this receipt. Both start
                        // at 0 for every receipt.
                        var z = 0;
                        var g = 0;
                        // nm counts lines nested inside groups across every group of this receipt,
                        // and it is the only index used for the GroupLine* arrays. Unlike g, it is
                        // not reset per group, so the first line of the second group goes into the
                        // slot after the last line of the first group.
                        var nm = 0;
                        // SelectNodes with this relative path counts only line elements that are
                        // direct children of group elements that are direct children of the
                        // receipt, which matches how often nm is advanced. For example, a receipt
                        // with 12 children and groups holding 4 and 9 lines gets Max(12, 13) = 13
                        // slots. Because the larger count is taken, the GroupLine* arrays are
                        // never shorter than the receipt's child count.
                        int groupLineSize = Math.Max(node.ChildNodes.Count, node.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Scalar header properties that the receipt does not contain keep the
                        // value the new object starts with. Only elements found in the loop below
                        // overwrite them.
                        salesReceiptList = new SalesReceiptList();
                        // Every per-line array has one slot for each child element of the receipt.
                        // Each line or group is itself one child, so this count is an upper bound
                        // on z and g. For example, a receipt with 20 header fields and 3 lines
                        // gets 23 slots, and only slots 0 to 2 are filled. The GroupLine* arrays
                        // get groupLineSize slots, enough for every line nested in the groups.
                        salesReceiptList.Amount = new decimal?[node.ChildNodes.Count];
                        salesReceiptList.Desc = new string[node.ChildNodes.Count];
                        salesReceiptList.GroupDesc = new string[node.ChildNodes.Count];
                        salesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineDesc = new string[groupLineSize];
                        salesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        salesReceiptList.GroupLineUOM = new string[groupLineSize];
                        // GroupTxnLineID, GroupDesc, GroupQuantity, IsPrintItemsInGroup and
                        // ItemGroupFullName hold one entry per group and are indexed by g. Each
                        // group is one child of the receipt, so the child count bounds them the
                        // same way it bounds the plain line arrays.
                        salesReceiptList.GroupTxnLineID = new string[node.ChildNodes.Count];
                        salesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        salesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        salesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        salesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex records, for each nested line, the g value of the
                        // group that held it. Being int?, every slot past the last nested line
                        // stays null, so a reader can tell used slots from padding.
                        salesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        salesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        salesReceiptList.GroupLineRate = new decimal?[groupLineSize];
                        salesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        salesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        // Group quantities use decimal? like the line quantities, so a group
                        // without a Quantity element, or with one that fails to parse, shows null
                        // rather than zero.
                        salesReceiptList.GroupQuantity = new decimal?[node.ChildNodes.Count];
                        salesReceiptList.IsPrintItemsInGroup = new string[node.ChildNodes.Count];
                        salesReceiptList.Other1 = new string[node.ChildNodes.Count];
                        salesReceiptList.Other2 = new string[node.ChildNodes.Count];
                        salesReceiptList.OverrideUOMFullName = new string[node.ChildNodes.Count];
                        salesReceiptList.ItemFullName = new string[node.ChildNodes.Count];
                        salesReceiptList.ItemGroupFullName = new string[node.ChildNodes.Count];
                        // Numeric line slots are nullable, so a missing or unparsable value is
                        // null rather than zero. A real quantity or rate of zero can still be told
                        // apart from no value at all.
                        salesReceiptList.Quantity = new decimal?[node.ChildNodes.Count];
                        salesReceiptList.Rate = new decimal?[node.ChildNodes.Count];
                        salesReceiptList.LineClassRefFullName = new string[node.ChildNodes.Count];
                        salesReceiptList.InventorySiteRefFullName = new string[node.ChildNodes.Count];
                        salesReceiptList.SalesTaxCodeFullName = new string[node.ChildNodes.Count];
                        salesReceiptList.ServiceDate = new string[node.ChildNodes.Count];
                        salesReceiptList.TxnLineID = new string[node.ChildNodes.Count];
                        salesReceiptList.UOM = new string[node.ChildNodes.Count];
                        // Each child is tested against every known name in turn, with separate if
                        // statements rather than else-if, and a child whose name matches none is
                        // passed over. If a header element appears twice, the later one overwrites
                        // the earlier value. string.Equals is ordinal and case-sensitive, so a
                        // name that differs only in letter case is ignored.
                        foreach (XmlNode result in node.ChildNodes)
                        {
                            // TxnID is copied as raw text, with no trimming and no length limit,
                            // unlike the line IDs handled further down.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                salesReceiptList.TxnID = result.InnerText;
                            }
                            // TxnNumber is kept as text, so no conversion is attempted and any
                            // content is accepted here.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                salesReceiptList.TxnNumber = result.InnerText;
                            }
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                                //Fetch Customer Element From XML(SalesReceiptRet)
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                    //void foreach on childnode for customerref element
                                {
                                    // The customer is the only reference here whose ListID is
                                    // kept. The other references keep only FullName.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                        // customerref having ListID,FullName childnodes
                                    {
                                        salesReceiptList.CustomerListID = childNode.InnerText;
                                        //assign listid element values
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerRefFullName = childNode.InnerText;
                                        //assign fullname element values
                                    }
                                }
                            }
                            // This ClassRef is a direct child of the receipt and fills
                            // ClassRefFullName. A ClassRef inside a line element is handled in the
                            // line branch and fills LineClassRefFullName, so the nesting, not the
                            // element name, decides which property gets the value.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                //Fetch Class Element From XML(SalesReceiptRet)
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                    //void foreach on childnode for classref element
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ClassRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Only FullName is read from TemplateRef. Any other child it has, such
                            // as a ListID, is ignored.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                                //Fetch TemplateRef Element From XML(SalesReceiptRet)
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                    //void foreach on childnode for TemplateRef element
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.TemplateRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses using the current culture.
                                    var dt = Convert.ToDateTime(result.InnerText);
                                    // Only the region whose English name is exactly "United
                                    // States" gets month-first dates. Every other region gets
                                    // day-first. For example, 7 March 2015 becomes "03/07/2015" in
                                    // the first case and "07/03/2015" in the second.
                                    if (regionInfo == "United States")
                                    {
                                        // A slash in a custom format string is replaced by the
                                        // current culture's date separator. In a culture that
                                        // separates dates with a dot or a dash, that character
                                        // appears in place of the slash.
                                        salesReceiptList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // The day-first form applies to every region name other
                                        // than the one exact string tested above, including any
                                        // other region that also writes dates month-first.
                                        salesReceiptList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // If the date text cannot be parsed, it is kept exactly as
                                    // received rather than dropped.
                                    salesReceiptList.TxnDate = result.InnerText;
                                }
                            }
                            // RefNumber is stored as text with no length limit or trimming.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                salesReceiptList.RefNumber = result.InnerText;
                            }
                            // Only six address children are mapped, and any other child of
                            // BillAddress is ignored. Each match overwrites its property, so if a
                            // child repeats, the last one wins.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        salesReceiptList.Addr1 = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        salesReceiptList.Addr2 = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        salesReceiptList.City = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        salesReceiptList.State = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        salesReceiptList.PostalCode = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        salesReceiptList.Country = childNode.InnerText;
                                    }
                                }
                            }
                            // ShipAddress uses the same child names as BillAddress but fills the
                            // Ship-prefixed properties. The parent element alone decides which of
                            // the two addresses receives a value.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        salesReceiptList.ShipAddr1 = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        salesReceiptList.ShipAddr2 = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        salesReceiptList.ShipCity = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        salesReceiptList.ShipState = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        salesReceiptList.ShipPostalCode = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        salesReceiptList.ShipCountry = childNode.InnerText;
                                    }
                                }
                            }
                            // IsPending is stored as the element's raw text, not as a bool. No
                            // parse is done, so any text is passed on unchanged.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                salesReceiptList.IsPending = result.InnerText;
                            }
                            // CheckNumber is kept as text, so leading zeros or letters in it are
                            // preserved.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                salesReceiptList.CheckNumber = result.InnerText;
                            }
                            // Only the payment method's FullName is stored. The reference's other
                            // children are skipped.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.PaymentMethodRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // DueDate follows the TxnDate rules. It is parsed with the current
                            // culture, written month-first only for the one tested region name,
                            // and kept exactly as received if parsing throws.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    var dt = Convert.ToDateTime(result.InnerText);
                                    if (regionInfo == "United States")
                                    {
                                        salesReceiptList.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        salesReceiptList.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    salesReceiptList.DueDate = result.InnerText;
                                }
                            }
                            // Only the sales rep's FullName is kept.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.SalesRepRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // ShipDate uses the same parse, region rule and raw-text fallback as
                            // TxnDate and DueDate.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    var dt = Convert.ToDateTime(result.InnerText);
                                    if (regionInfo == "United States")
                                    {
                                        salesReceiptList.ShipDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        salesReceiptList.ShipDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    salesReceiptList.ShipDate = result.InnerText;
                                }
                            }
                            // Only the FullName of the ship method is read.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ShipMethodRefFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as raw text.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                salesReceiptList.FOB = result.InnerText;
                            }
                            // ItemSalesTaxRef is read at receipt level into one property. The tax
                            // code on each line comes from the SalesTaxCodeRef inside that line
                            // and goes into the SalesTaxCodeFullName array instead.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.ItemSalesTaxFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage is kept as text and never parsed, so an odd value
                            // cannot throw here, unlike TotalAmount.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                salesReceiptList.SalesTaxPercentage = result.InnerText;
                            }
                            // Parsing with the invariant culture makes the period the decimal
                            // point in every region. For example, 1234.56 becomes 1234.56 even
                            // where the current region writes decimals with a comma.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // This conversion has no try block, so a total that cannot be
                                // parsed stops the whole load with an exception.
                                salesReceiptList.TotalAmount = Convert.ToDecimal(result.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency reference's FullName is stored.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CurrencyFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Memo is stored as raw text with no length limit.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                salesReceiptList.Memo = result.InnerText;
                            }
                            // Only the customer message's FullName is kept.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerMsgFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // The print, email and tax-included flags are each stored as the
                            // element's raw text, with no conversion to bool.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                salesReceiptList.IsToBePrinted = result.InnerText;
                            }
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                salesReceiptList.IsToBeEmailed = result.InnerText;
                            }
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                salesReceiptList.IsTaxIncluded = result.InnerText;
                            }
                            // Only the customer sales tax code's FullName is read. It is stored
                            // separately from the receipt-level ItemSalesTaxFullName and the
                            // per-line tax codes.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.CustomerSalesTaxFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Only the deposit account's FullName is kept.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        salesReceiptList.DepositToAccountFullName = childNode.InnerText;
                                    }
                                }
                            }
                            // Other is copied as raw text. It is the receipt-level field, separate
                            // from the per-line Other1 and Other2 arrays.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                salesReceiptList.Other = result.InnerText;
                            }
                            // Only line elements that are direct children of the receipt reach
                            // this branch. Lines nested inside a group are read through the group
                            // branch below and stored in the GroupLine* arrays instead. Every
                            // field of one line is written at the same index z.
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // A line ID longer than 36 characters keeps only its first
                                        // 36 characters, with spaces trimmed. A 40-character ID
                                        // loses its last 4 characters. Shorter IDs are stored
                                        // unchanged.
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the first 36
                                            // characters, and Trim then strips whitespace at
                                            // either end, so the stored ID can be shorter than 36
                                            // characters when the kept part starts or ends with
                                            // spaces.
                                            salesReceiptList.TxnLineID[z] = childNode.InnerText.Remove(36,
                                                childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // An ID of 36 characters or fewer is stored without
                                            // Trim, so any surrounding whitespace survives only on
                                            // this path.
                                            salesReceiptList.TxnLineID[z] = childNode.InnerText;
                                        }
                                    }
                                    // Only the item's FullName is kept. Its ListID, if present, is
                                    // not stored.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names are cut to their first 25 characters
                                                // and then trimmed. A 30-character name keeps
                                                // characters 0 to 24.
                                                if (childData.InnerText.Length > 25)
                                                {
                                                    // The test is strictly greater than 25, so a name of
                                                    // exactly 25 characters takes the else branch and is
                                                    // stored whole and untrimmed.
                                                    salesReceiptList.ItemFullName[z] = childData.InnerText.Remove(25,
                                                        childData.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    salesReceiptList.ItemFullName[z] = childData.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Line descriptions are stored with no length limit.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        salesReceiptList.Desc[z] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If the quantity cannot be parsed, the slot is left
                                            // null and the line is still kept.
                                            salesReceiptList.Quantity[z] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The unit of measure is copied as raw text into slot z.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        salesReceiptList.UOM[z] = childNode.InnerText;
                                    }
                                    // Only the FullName of the override unit-of-measure set is
                                    // kept, at the same index z as the rest of the line.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.OverrideUOMFullName[z] = childData.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable rate leaves the slot null.
                                            salesReceiptList.Rate[z] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // This ClassRef is inside a line, so it fills
                                    // LineClassRefFullName[z] and leaves the receipt-level
                                    // ClassRefFullName untouched.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.LineClassRefFullName[z] = childData.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable amount leaves the slot null.
                                            salesReceiptList.Amount[z] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site's FullName is stored per line at index z.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.InventorySiteRefFullName[z] = childData.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates use the same region rule as the header
                                            // dates, and unparsable text is kept as it is.
                                            var dt = Convert.ToDateTime(childNode.InnerText);
                                            if (regionInfo == "United States")
                                            {
                                                // Like the header dates, the slash here becomes the
                                                // current culture's date separator.
                                                salesReceiptList.ServiceDate[z] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                salesReceiptList.ServiceDate[z] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            salesReceiptList.ServiceDate[z] = childNode.InnerText;
                                        }
                                    }
                                    // The per-line tax code's FullName goes to
                                    // SalesTaxCodeFullName[z], separate from the receipt-level
                                    // ItemSalesTaxFullName.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.SalesTaxCodeFullName[z] = childData.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are stored per line as raw text at index
                                    // z.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        salesReceiptList.Other1[z] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        salesReceiptList.Other2[z] = childNode.InnerText;
                                    }
                                }
                                // z advances once for each line element, even when some of its
                                // fields are missing. This keeps every per-line array aligned, so
                                // index z means the same line in all of them. Missing fields stay
                                // null.
                                z = z + 1;
                            }
                            if (result.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // nm carries on from the previous group, so the lines inside a
                                // group follow those of the earlier groups.
                                foreach (XmlNode childNode in result.ChildNodes)
                                {
                                    // This TxnLineID is the group's own ID, a direct child of the
                                    // group element, and is stored at index g. The IDs of the
                                    // lines inside the group are read further down into
                                    // GroupLineTxnLineID at index nm.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            // Group line IDs follow the same 36-character limit as
                                            // plain line IDs.
                                            salesReceiptList.GroupTxnLineID[g] = childNode.InnerText.Remove(36,
                                                childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            salesReceiptList.GroupTxnLineID[g] = childNode.InnerText;
                                        }
                                    }
                                    // The group's item reference fills ItemGroupFullName[g].
                                    // Unlike item names on lines, this name is not cut to 25
                                    // characters.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                salesReceiptList.ItemGroupFullName[g] = childData.InnerText;
                                            }
                                        }
                                    }
                                    // A group's Desc goes to GroupDesc, not to Desc, so group and
                                    // line descriptions never share an array or an index.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        salesReceiptList.GroupDesc[g] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // An unparsable group quantity leaves the slot null.
                                            salesReceiptList.GroupQuantity[g] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // IsPrintItemsInGroup is kept as raw text, one entry per group
                                    // at index g.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        salesReceiptList.IsPrintItemsInGroup[g] = childNode.InnerText;
                                    }
                                    // Each line inside a group fills slot nm of the GroupLine*
                                    // arrays.
                                    if (childNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // Every field of one nested line is written to slot nm,
                                        // which all GroupLine* arrays share, so one nm value
                                        // identifies the same nested line across them.
                                        foreach (XmlNode childData in childNode.ChildNodes)
                                        {
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (childData.InnerText.Length > 36)
                                                {
                                                    // The same 36-character cut and trim as for plain
                                                    // line IDs applies. IDs at or under the limit are
                                                    // stored untrimmed.
                                                    salesReceiptList.GroupLineTxnLineID[nm] = childData.InnerText.Remove(
                                                        36,
                                                        childData.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    salesReceiptList.GroupLineTxnLineID[nm] = childData.InnerText;
                                                }
                                            }
                                            // Only the FullName of a nested line's item is kept,
                                            // cut to 25 characters in the same way as on plain
                                            // lines.
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childData1 in childData.ChildNodes)
                                                {
                                                    if (childData1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Item names on group lines are also cut to 25
                                                        // characters.
                                                        if (childData1.InnerText.Length > 25)
                                                        {
                                                            salesReceiptList.GroupLineItemFullName[nm] =
                                                                childData1.InnerText.Remove(25,
                                                                    childData1.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            salesReceiptList.GroupLineItemFullName[nm] =
                                                                childData1.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            // Nested line descriptions have no length limit and go
                                            // to GroupLineDesc, apart from the group's own
                                            // GroupDesc.
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                salesReceiptList.GroupLineDesc[nm] = childData.InnerText;
                                            }
                                            // If a nested quantity, rate or amount fails to parse,
                                            // its nm slot is left null and the line is still kept,
                                            // as on plain lines.
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    salesReceiptList.GroupLineQuantity[nm] =
                                                        Convert.ToDecimal(childData.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                salesReceiptList.GroupLineUOM[nm] = childData.InnerText;
                                            }
                                            // Only the FullName of the override unit-of-measure
                                            // set is stored for a nested line.
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode childData1 in childData.ChildNodes)
                                                {
                                                    if (childData1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        salesReceiptList.GroupLineOverrideUOM[nm] = childData1.InnerText;
                                                    }
                                                }
                                            }
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    salesReceiptList.GroupLineRate[nm] =
                                                        Convert.ToDecimal(childData.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    salesReceiptList.GroupLineAmount[nm] =
                                                        Convert.ToDecimal(childData.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Group line service dates follow the same region
                                                    // and fallback rules.
                                                    var dt = Convert.ToDateTime(childData.InnerText);
                                                    if (regionInfo == "United States")
                                                    {
                                                        salesReceiptList.GroupLineServiceDate[nm] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        salesReceiptList.GroupLineServiceDate[nm] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    salesReceiptList.GroupLineServiceDate[nm] = childData.InnerText;
                                                }
                                            }
                                            // The nested line's tax code FullName goes to
                                            // GroupLineSalesTaxCodeFullName[nm].
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childData1 in childData.ChildNodes)
                                                {
                                                    if (childData1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        salesReceiptList.GroupLineSalesTaxCodeFullName[nm] =
                                                            childData1.InnerText;
                                                    }
                                                }
                                            }
                                            // Other1 and Other2 on nested lines are kept as raw
                                            // text at index nm.
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                salesReceiptList.GroupLineOther1[nm] = childData.InnerText;
                                            }
                                            if (childData.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                salesReceiptList.GroupLineOther2[nm] = childData.InnerText;
                                            }
                                        }
                                        // Storing g ties each nested line back to its group. For
                                        // example, if the first group has 2 lines and the second
                                        // has 3, slots 0 to 4 hold 0, 0, 1, 1, 1, and
                                        // GroupTxnLineID[1] is the ID of the group that owns slots
                                        // 2 to 4. This only works because g is still unchanged
                                        // here and advances after the group's children are done.
                                        salesReceiptList.GroupLineGroupIndex[nm] = g;
                                        // nm advances only for line elements, so other group
                                        // children such as Desc or Quantity do not use up a slot.
                                        nm = nm + 1;
                                    }
                                }
                                // g advances once for each group, which keeps the Group* arrays
                                // aligned with each other in the same way z does for plain lines.
                                g = g + 1;
                            }
                        }
                        // A receipt is added only after all its children are read. If TotalAmount
                        // fails to parse, the exception leaves the method before this line, so
                        // that receipt is not added, while receipts added earlier in the loop stay
                        // in the collection.
                        Add(salesReceiptList);
                    }
                    else
                    {
                        // Cancelling returns null straight away. Receipts added before the cancel
                        // stay in this collection, but the caller only sees null.
                        return null;
                    }
                }
                // This clears the parsed document once every receipt has been read.
                xmldoc.RemoveAll();
            }
            // Returns the same collection instance, which now holds the receipts from this call
            // and any earlier ones.
            return this;
        }
    }
}
