/*
 * Fetches sales receipts for a date range as XML through QBCommonUtilities.GetListFromQuickBook
 * and turns each SalesReceiptRet element into a SalesReceiptList added to this collection. Header
 * fields are copied as text. Reference elements are reduced to their FullName, plus the ListID for
 * the customer. Dates are reformatted month-first or day-first by the machine's region. Plain
 * lines, groups and lines nested in groups go into parallel arrays, each kind with its own running
 * index. The raw response is kept in XmlFileData. The main form's background worker is polled once
 * per receipt, and a cancellation makes the method return null instead of the collection.
 */
using System;
using System.Web;
using System.Collections.ObjectModel;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using BriveVel;
using EnumQBSalesReceiptList = BriveVel.QBSalesReceiptList;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Returns this same collection after appending one SalesReceiptList per SalesReceiptRet
        /// element found. Nothing in the method clears the collection first, so calling it twice
        /// appends a second set of receipts to the first. The three arguments go unchanged into the
        /// query call. All filtering by date happens there, not in this parsing code.
        /// </summary>
        public Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string result = string.Empty;
            // The request name, file name and date range are passed through as given. An empty
            // string result skips all parsing, and the method then returns the collection
            // unchanged.
            result = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate);
            SalesReceiptList oSalesReceiptList;
            // Looks up the open form by the name "TransactionImporter" and casts it. The form must
            // be open when this runs, because its background worker is read on the next line.
            TransactionImporter.TransactionImporter mainform = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only this worker's CancellationPending flag is read. The method never reports
            // progress or sets a result on the worker.
            System.ComponentModel.BackgroundWorker bw = mainform.backgroundWorkerQBItemLoader;

            XmlDocument myXMLDoc = new XmlDocument();
            // Initialised empty and then set once. The same region name is used for every date in
            // every receipt of this call.
            string strCurrentRegion = string.Empty;
            // The English name is compared against the exact literal "United States" further down.
            // Any other value takes the day-first date branch.
            strCurrentRegion = RegionInfo.CurrentRegion.EnglishName;
            // Any non-empty response is handed to LoadXml. Text that is not well-formed XML throws
            // an XmlException out of the method before any receipt is added.
            if (result != string.Empty)
            {

                myXMLDoc.LoadXml(result);
                // The raw response text is kept before any receipt is built. It stays stored even
                // if parsing a later receipt throws.
                XmlFileData = result;
                // GetElementsByTagName matches elements at any depth, in document order. The tag
                // name comes from the enum member's ToString, so each enum member name used in
                // this method must equal the XML element name exactly, including case.
                XmlNodeList SalesReceiptNodeList = myXMLDoc.GetElementsByTagName(EnumQBSalesReceiptList.SalesReceiptRet.ToString());

                foreach (XmlNode myNode in SalesReceiptNodeList)
                {
                    // Cancellation is checked only between receipts. A receipt whose parsing has
                    // started always finishes and is added before the flag is seen again.
                    if (!bw.CancellationPending)
                    {
                        // The three counters restart at zero for each receipt. count indexes plain
                        // lines, groupCount indexes groups, and count1 indexes lines nested inside
                        // groups across all groups of the receipt.
                        int count = 0;
                        int groupCount = 0;
                        int count1 = 0;
                        // The relative XPath matches only grandchildren reached through a group
                        // element, so nested lines are counted across every group. For example, 10
                        // direct children and groups holding 4 and 5 lines give Max(10, 9) = 10
                        // slots. The same receipt with groups of 8 and 12 lines gives 20.
                        int groupLineSize = Math.Max(myNode.ChildNodes.Count, myNode.SelectNodes(EnumQBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + EnumQBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // A fresh object per receipt, so array contents and scalar fields never
                        // carry over from the previous receipt.
                        oSalesReceiptList = new SalesReceiptList();

                        // Every per-line array is sized to the receipt's direct child count. Each
                        // line or group is itself a direct child, so the count cannot exceed the
                        // array length. For example, a receipt with 14 children, 3 of them lines,
                        // gets arrays of length 14 with entries 0..2 filled and the rest left
                        // null. The GroupLine* arrays get groupLineSize slots instead, enough for
                        // every line nested in the receipt's groups.
                        oSalesReceiptList.Amount = new decimal?[myNode.ChildNodes.Count];
                        oSalesReceiptList.Desc = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.GroupDesc = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        oSalesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        oSalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        // Per-group values (GroupTxnLineID, ItemGroupFullName, GroupDesc,
                        // GroupQuantity, IsPrintItemsInGroup) are indexed by groupCount. They use
                        // the direct-child size, while values of lines inside groups use
                        // groupLineSize.
                        oSalesReceiptList.GroupTxnLineID = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        oSalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        oSalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        oSalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // Holds, for each nested line, the groupCount of the group it came from.
                        // This lets a nested line's slot be matched to its group's slot in the
                        // per-group arrays.
                        oSalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        oSalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        oSalesReceiptList.GroupLineRate = new decimal?[groupLineSize];
                        oSalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        oSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        oSalesReceiptList.GroupQuantity = new decimal?[myNode.ChildNodes.Count];
                        oSalesReceiptList.IsPrintItemsInGroup = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.Other1 = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.Other2 = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.OverrideUOMFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.ItemFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.ItemGroupFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.Quantity = new decimal?[myNode.ChildNodes.Count];
                        oSalesReceiptList.Rate = new decimal?[myNode.ChildNodes.Count];
                        oSalesReceiptList.LineClassRefFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.InventorySiteRefFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.SalesTaxCodeFullName = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.ServiceDate = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.TxnLineID = new string[myNode.ChildNodes.Count];
                        oSalesReceiptList.UOM = new string[myNode.ChildNodes.Count];

                        // Each direct child is tested against every branch with independent ifs,
                        // not else-if, so branch order does not matter. If an element appears
                        // twice, the later one overwrites the scalar field. Children that match no
                        // branch are skipped silently.
                        foreach (XmlNode myNodes in myNode.ChildNodes)
                        {

                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText concatenates all descendant text. For a leaf element
                                // like this it is just the element's own text, untrimmed.
                                oSalesReceiptList.TxnID = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.TxnNumber.ToString()))
                            {
                                oSalesReceiptList.TxnNumber = myNodes.InnerText;
                            }
                            // The customer reference is the only reference whose ListID is kept as
                            // well as its FullName. Every other reference below keeps only
                            // FullName.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode CustomerReferenceNodeColl in myNodes.ChildNodes)
                                {
                                    if (CustomerReferenceNodeColl.Name.Equals(EnumQBSalesReceiptList.ListID.ToString()))
                                    {
                                        oSalesReceiptList.CustomerListID = CustomerReferenceNodeColl.InnerText;
                                    }
                                    if (CustomerReferenceNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerRefFullName = CustomerReferenceNodeColl.InnerText;
                                    }
                                }
                            }

                            // This branch sees only the receipt's direct children, so it fills the
                            // header-level class. A ClassRef inside a line is handled separately
                            // and goes to LineClassRefFullName.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode Node in myNodes.ChildNodes)
                                {
                                    if (Node.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ClassRefFullName = Node.InnerText;
                                    }
                                }
                            }

                            // Only the template's FullName is read. Any other children of the
                            // reference are ignored.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode Node in myNodes.ChildNodes)
                                {
                                    if (Node.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.TemplateRefFullName = Node.InnerText;
                                    }
                                }
                            }

                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Any
                                    // parse failure lands in the catch below rather than stopping
                                    // the receipt.
                                    DateTime txndate = Convert.ToDateTime(myNodes.InnerText);

                                    if (strCurrentRegion == "United States")
                                    {
                                        // In a custom format string the "/" is replaced by the
                                        // current culture's date separator. The stored text
                                        // therefore uses that separator, not always a slash.
                                        oSalesReceiptList.TxnDate = txndate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        oSalesReceiptList.TxnDate = txndate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch handles any exception from parsing or
                                    // formatting by storing the element text as received. The
                                    // field then holds either the reformatted date or the original
                                    // text, with nothing recording which.
                                    oSalesReceiptList.TxnDate = myNodes.InnerText;
                                }
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.RefNumber.ToString()))
                            {
                                oSalesReceiptList.RefNumber = myNodes.InnerText;
                            }
                            // Only six address parts are read: Addr1, Addr2, City, State,
                            // PostalCode and Country. Any other children of the bill address are
                            // not copied.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode BillAddressNodeColl in myNodes.ChildNodes)
                                {
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Addr1.ToString()))
                                    {
                                        oSalesReceiptList.Addr1 = BillAddressNodeColl.InnerText;
                                    }
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Addr2.ToString()))
                                    {
                                        oSalesReceiptList.Addr2 = BillAddressNodeColl.InnerText;
                                    }
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.City.ToString()))
                                    {
                                        oSalesReceiptList.City = BillAddressNodeColl.InnerText;
                                    }
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.State.ToString()))
                                    {
                                        oSalesReceiptList.State = BillAddressNodeColl.InnerText;
                                    }
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        oSalesReceiptList.PostalCode = BillAddressNodeColl.InnerText;
                                    }
                                    if (BillAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Country.ToString()))
                                    {
                                        oSalesReceiptList.Country = BillAddressNodeColl.InnerText;
                                    }
                                }
                            }
                            // The same six parts as the bill address are read, written to the
                            // Ship-prefixed fields so the two addresses stay separate.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShipAddressNodeColl in myNodes.ChildNodes)
                                {
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Addr1.ToString()))
                                    {
                                        oSalesReceiptList.ShipAddr1 = ShipAddressNodeColl.InnerText;
                                    }
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Addr2.ToString()))
                                    {
                                        oSalesReceiptList.ShipAddr2 = ShipAddressNodeColl.InnerText;
                                    }
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.City.ToString()))
                                    {
                                        oSalesReceiptList.ShipCity = ShipAddressNodeColl.InnerText;
                                    }
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.State.ToString()))
                                    {
                                        oSalesReceiptList.ShipState = ShipAddressNodeColl.InnerText;
                                    }
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        oSalesReceiptList.ShipPostalCode = ShipAddressNodeColl.InnerText;
                                    }
                                    if (ShipAddressNodeColl.Name.Equals(EnumQBSalesReceiptList.Country.ToString()))
                                    {
                                        oSalesReceiptList.ShipCountry = ShipAddressNodeColl.InnerText;
                                    }
                                }
                            }
                            // Kept as the raw text of the element. No conversion to bool is
                            // attempted here, so any value the service sends passes through.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.IsPending.ToString()))
                            {
                                oSalesReceiptList.IsPending = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.CheckNumber.ToString()))
                            {
                                oSalesReceiptList.CheckNumber = myNodes.InnerText;
                            }

            
                            // As with the other references, a payment method element without a
                            // FullName child leaves the field at its default.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode Node in myNodes.ChildNodes)
                                {
                                    if (Node.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.PaymentMethodRefFullName = Node.InnerText;
                                    }
                                }
                            }
                            // Same parse, region choice and raw-text fallback as the transaction
                            // date, applied to the due date.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime txndate = Convert.ToDateTime(myNodes.InnerText);

                                    if (strCurrentRegion == "United States")
                                    {
                                        oSalesReceiptList.DueDate = txndate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        oSalesReceiptList.DueDate = txndate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    oSalesReceiptList.DueDate = myNodes.InnerText;
                                }
                            }
                            // Only the sales rep's FullName is taken from the reference.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode Node in myNodes.ChildNodes)
                                {
                                    if (Node.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.SalesRepRefFullName = Node.InnerText;
                                    }
                                };
                            }
                            // Same parse, region choice and raw-text fallback as the transaction
                            // date, applied to the ship date.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime txndate = Convert.ToDateTime(myNodes.InnerText);

                                    if (strCurrentRegion == "United States")
                                    {
                                        oSalesReceiptList.ShipDate = txndate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        oSalesReceiptList.ShipDate = txndate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    oSalesReceiptList.ShipDate = myNodes.InnerText;
                                }
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode Node in myNodes.ChildNodes)
                                {
                                    if (Node.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ShipMethodRefFullName = Node.InnerText;
                                    }
                                }
                            }
                            // Copied as plain text with no conversion.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.FOB.ToString()))
                            {
                                oSalesReceiptList.FOB = myNodes.InnerText;
                            };
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ItemSalesTaxReferenceNodeColl in myNodes.ChildNodes)
                                {
                                    if (ItemSalesTaxReferenceNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.ItemSalesTaxFullName = ItemSalesTaxReferenceNodeColl.InnerText;
                                    }
                                }
                            }
                            // Stored as text, not converted to a number, so no culture rules apply
                            // and a malformed value cannot throw here.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                oSalesReceiptList.SalesTaxPercentage = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // Unlike the line amounts, this conversion is not wrapped in
                                // try/catch. Text that does not parse as a decimal under the
                                // invariant culture throws out of the method, and the receipt is not
                                // added.
                                oSalesReceiptList.TotalAmount = Convert.ToDecimal(myNodes.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Only the currency's FullName is kept.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyReferenceNode in myNodes.ChildNodes)
                                {
                                    if (CurrencyReferenceNode.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CurrencyFullName = CurrencyReferenceNode.InnerText;
                                    }
                                }
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.Memo.ToString()))
                            {
                                oSalesReceiptList.Memo = myNodes.InnerText;
                            }
                            // Only the customer message's FullName is kept.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgReferenceNode in myNodes.ChildNodes)
                                {
                                    if (CustomerMsgReferenceNode.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerMsgFullName = CustomerMsgReferenceNode.InnerText;
                                    }
                                }
                            }
                            // These flag fields (IsToBePrinted, IsToBeEmailed, IsTaxIncluded) keep
                            // the element text as a string, with no parsing.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                oSalesReceiptList.IsToBePrinted = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                oSalesReceiptList.IsToBeEmailed = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                oSalesReceiptList.IsTaxIncluded = myNodes.InnerText;
                            }
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeReferenceNode in myNodes.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeReferenceNode.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.CustomerSalesTaxFullName = CustomerSalesTaxCodeReferenceNode.InnerText;
                                    }
                                }
                            }
                            // Only the deposit account's FullName is kept.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode DepositToAccountReferenceNode in myNodes.ChildNodes)
                                {
                                    if (DepositToAccountReferenceNode.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                    {
                                        oSalesReceiptList.DepositToAccountFullName = DepositToAccountReferenceNode.InnerText;
                                    }
                                }
                            }
                            // The header-level Other value is a single string, separate from the
                            // per-line Other1 and Other2 arrays.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.Other.ToString()))
                            {
                                oSalesReceiptList.Other = myNodes.InnerText;
                            };

                            // A plain line's fields are all written at index count, and count
                            // advances after every line element even when none of its children
                            // matched. Line k's values therefore share index k in every per-line
                            // array, and a field the line lacks stays null at that index.
                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {

                                foreach (XmlNode myNodeCol in myNodes.ChildNodes)
                                {
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Identifiers longer than 36 characters keep only their
                                        // first 36, then are trimmed. For example, a 40-character
                                        // value gives Remove(36, 4). Values of 36 characters or
                                        // fewer are stored untouched, without Trim.
                                        if (myNodeCol.InnerText.Length > 36)
                                        {
                                            oSalesReceiptList.TxnLineID[count] = myNodeCol.InnerText.Remove(36, (myNodeCol.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            oSalesReceiptList.TxnLineID[count] = myNodeCol.InnerText;
                                        }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (ItemRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters keep only the
                                                // first 25, then are trimmed. For example, a
                                                // 30-character name gives Remove(25, 5) and keeps
                                                // characters 0 to 24.
                                                if (ItemRefNodeColl.InnerText.Length > 25)
                                                {
                                                    oSalesReceiptList.ItemFullName[count] = ItemRefNodeColl.InnerText.Remove(25, (ItemRefNodeColl.InnerText.Length - 25)).Trim();
                                                }
                                                else
                                                {
                                                    oSalesReceiptList.ItemFullName[count] = ItemRefNodeColl.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Desc.ToString()))
                                    {
                                        oSalesReceiptList.Desc[count] = myNodeCol.InnerText;
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The invariant culture expects "." as the decimal
                                            // separator whatever the machine's region. Text that
                                            // fails to convert is swallowed, and the slot stays
                                            // null.
                                            oSalesReceiptList.Quantity[count] = Convert.ToDecimal(myNodeCol.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The UnitOfMeasure element fills the UOM array at this
                                        // line's index.
                                        oSalesReceiptList.UOM[count] = myNodeCol.InnerText;
                                    };

                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode OverrideUOMSetRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (OverrideUOMSetRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit set is
                                                // stored, at this line's index.
                                                oSalesReceiptList.OverrideUOMFullName[count] = OverrideUOMSetRefNodeColl.InnerText;
                                            }
                                        }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Same invariant-culture conversion as the quantity. A
                                            // failure leaves the rate slot null instead of
                                            // stopping the receipt.
                                            oSalesReceiptList.Rate[count] = Convert.ToDecimal(myNodeCol.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }

                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode ClassRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (ClassRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Goes to the per-line class array, separate from
                                                // the header ClassRefFullName set earlier.
                                                oSalesReceiptList.LineClassRefFullName[count] = ClassRefNodeColl.InnerText;
                                            }
                                        }
                                    };

                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // A failed conversion leaves the amount null.
                                            // TotalAmount, by contrast, throws on the same kind of
                                            // input.
                                            oSalesReceiptList.Amount[count] = Convert.ToDecimal(myNodeCol.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (InventorySiteRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.InventorySiteRefFullName[count] = InventorySiteRefNodeColl.InnerText;
                                            }
                                        }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Per-line service dates follow the same
                                            // current-culture parse, region-based format and
                                            // raw-text fallback as the header dates.
                                            DateTime Svdate = Convert.ToDateTime(myNodeCol.InnerText);

                                            if (strCurrentRegion == "United States")
                                            {
                                                oSalesReceiptList.ServiceDate[count] = Svdate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                oSalesReceiptList.ServiceDate[count] = Svdate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            oSalesReceiptList.ServiceDate[count] = myNodeCol.InnerText;
                                        }
                                    }

                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the tax code's FullName is stored, at this
                                                // line's index.
                                                oSalesReceiptList.SalesTaxCodeFullName[count] = SalesTaxCodeRefNodeColl.InnerText;
                                            }
                                        }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Other1.ToString()))
                                    {
                                        oSalesReceiptList.Other1[count] = myNodeCol.InnerText;
                                    };
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Other2.ToString()))
                                    {
                                        oSalesReceiptList.Other2[count] = myNodeCol.InnerText;
                                    };
                                }

                                // Incremented once per line element, after all its children are
                                // read. The next line therefore writes to the next slot.
                                count++;
                            }


                            if (myNodes.Name.Equals(EnumQBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // count1 indexes the lines nested in the groups and carries on
                                // from the previous group, so a later group's lines follow an
                                // earlier group's entries in the GroupLine* arrays.
                                foreach (XmlNode myNodeCol in myNodes.ChildNodes)
                                {
                                    // A group's own identifier goes to GroupTxnLineID at the
                                    // group's index, with the same 36-character cut as plain
                                    // lines.
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (myNodeCol.InnerText.Length > 36)
                                        {
                                            oSalesReceiptList.GroupTxnLineID[groupCount] = myNodeCol.InnerText.Remove(36, (myNodeCol.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            oSalesReceiptList.GroupTxnLineID[groupCount] = myNodeCol.InnerText;
                                        }
                                    }
                                    // The group item name is stored whole. Unlike ItemFullName, it
                                    // is not cut to 25 characters.
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefNodeColl in myNodeCol.ChildNodes)
                                        {
                                            if (ItemGroupRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                            {
                                                oSalesReceiptList.ItemGroupFullName[groupCount] = ItemGroupRefNodeColl.InnerText;
                                            }

                                        }
                                    }
                                    // The group's own Desc goes to GroupDesc, separate from the
                                    // descriptions of lines nested in the group.
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Desc.ToString()))
                                    {
                                        oSalesReceiptList.GroupDesc[groupCount] = myNodeCol.InnerText;
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group-level quantity is converted with the
                                            // invariant culture. A failure leaves the slot null.
                                            oSalesReceiptList.GroupQuantity[groupCount] = Convert.ToDecimal(myNodeCol.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // Stored as raw text at the group's index.
                                        oSalesReceiptList.IsPrintItemsInGroup[groupCount] = myNodeCol.InnerText;
                                    }
                                    // A line nested in a group is parsed like a plain line but
                                    // written to the GroupLine arrays at count1. It never touches
                                    // the plain-line arrays or count.
                                    if (myNodeCol.Name.Equals(EnumQBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode myNodeCols in myNodeCol.ChildNodes)
                                        {
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (myNodeCols.InnerText.Length > 36)
                                                {
                                                    // Same 36-character cut and trim as plain line
                                                    // identifiers, applied to the nested line.
                                                    oSalesReceiptList.GroupLineTxnLineID[count1] = myNodeCols.InnerText.Remove(36, (myNodeCols.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    oSalesReceiptList.GroupLineTxnLineID[count1] = myNodeCols.InnerText;
                                                }
                                            }
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefNodeColl in myNodeCols.ChildNodes)
                                                {
                                                    if (ItemRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        if (ItemRefNodeColl.InnerText.Length > 25)
                                                        {
                                                            // Nested item names are cut to 25 characters and
                                                            // trimmed exactly like plain line item names.
                                                            oSalesReceiptList.GroupLineItemFullName[count1] = ItemRefNodeColl.InnerText.Remove(25, (ItemRefNodeColl.InnerText.Length - 25)).Trim();
                                                        }
                                                        else
                                                        {
                                                            oSalesReceiptList.GroupLineItemFullName[count1] = ItemRefNodeColl.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Desc.ToString()))
                                            {
                                                oSalesReceiptList.GroupLineDesc[count1] = myNodeCols.InnerText;
                                            }
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested-line quantity, rate and amount each swallow
                                                    // conversion failures, leaving null in that count1
                                                    // slot.
                                                    oSalesReceiptList.GroupLineQuantity[count1] = Convert.ToDecimal(myNodeCols.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // Element text is stored as given. Unlike the
                                                // plain-line branch, no separate UOM override is
                                                // merged in.
                                                oSalesReceiptList.GroupLineUOM[count1] = myNodeCols.InnerText;
                                            }

                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode OverrideUOMSetRefNodeColl in myNodeCols.ChildNodes)
                                                {
                                                    if (OverrideUOMSetRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        oSalesReceiptList.GroupLineOverrideUOM[count1] = OverrideUOMSetRefNodeColl.InnerText;
                                                    }
                                                }
                                            }

                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    oSalesReceiptList.GroupLineRate[count1] = Convert.ToDecimal(myNodeCols.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    oSalesReceiptList.GroupLineAmount[count1] = Convert.ToDecimal(myNodeCols.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates use the same region-based
                                                    // formatting and raw-text fallback as every other
                                                    // date.
                                                    DateTime Svdate = Convert.ToDateTime(myNodeCols.InnerText);

                                                    if (strCurrentRegion == "United States")
                                                    {
                                                        oSalesReceiptList.GroupLineServiceDate[count1] = Svdate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        oSalesReceiptList.GroupLineServiceDate[count1] = Svdate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    oSalesReceiptList.GroupLineServiceDate[count1] = myNodeCols.InnerText;
                                                }
                                            }

                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefNodeColl in myNodeCols.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefNodeColl.Name.Equals(EnumQBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the tax code's FullName is kept for the
                                                        // nested line.
                                                        oSalesReceiptList.GroupLineSalesTaxCodeFullName[count1] = SalesTaxCodeRefNodeColl.InnerText;
                                                    }
                                                }
                                            }
                                            // These writes use count1, like the nested line's
                                            // other fields, so they land in the GroupLine
                                            // Other1/Other2 arrays.
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Other1.ToString()))
                                            {
                                                oSalesReceiptList.GroupLineOther1[count1] = myNodeCols.InnerText;
                                            };
                                            if (myNodeCols.Name.Equals(EnumQBSalesReceiptList.Other2.ToString()))
                                            {
                                                oSalesReceiptList.GroupLineOther2[count1] = myNodeCols.InnerText;
                                            };
                                        }
                                        // Records which group this nested line belongs to. For
                                        // example, a first group with 2 lines and a second with 3
                                        // give GroupLineGroupIndex values 0, 0, 1, 1, 1 at slots 0
                                        // to 4.
                                        oSalesReceiptList.GroupLineGroupIndex[count1] = groupCount;
                                        // Advanced once per nested line and never reset between
                                        // groups, so slots stay unique across the whole receipt.
                                        count1++;


                                    }

                                }
                                // Advanced after each group element, whether or not any of its
                                // children matched. Group slots therefore follow document order.
                                groupCount++;
                            }

                        }

                        // Collection<T>.Add appends the finished receipt. Only receipts whose
                        // parsing completed without an exception are added.
                        Add(oSalesReceiptList);
                    }
                    else
                    {
                        // On cancellation the method returns null instead of the collection.
                        // Receipts added before the flag was seen stay in the collection, and the
                        // document is not cleared.
                        return null;
                    }
                }

                // Clears all children of the loaded document once every receipt has been read.
                myXMLDoc.RemoveAll();
            }
            // Returns the same instance the method was called on, so the caller's reference and
            // the returned value are one collection.
            return this;
        }
    }
}
