/*
 * Gets a sales-receipt query response from QBCommonUtilities as one XML string and parses every
 * receipt element in it. For each receipt it appends one SalesReceiptList record to this
 * collection. Header values become single fields on the record. Plain lines, line groups and lines
 * nested in groups are spread across parallel arrays, and three per-receipt counters (i, k and j)
 * pick the slots. Dates are reformatted by the current region, numbers are parsed with the
 * invariant culture, and most fields fall back quietly when their text does not parse. Between
 * receipts the loop polls the importer form's background worker and returns null if a cancel was
 * requested.
 */
using System;
using System.Collections.Generic;
using Interop.QBXMLRP2;
using BriveVel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Streams
{
    public partial class QBSalesReceiptListCollection : System.Collections.ObjectModel.Collection<SalesReceiptList>
    {
        /// <summary>
        /// Loads the sales receipts for the given file, reference-number range and filter, and adds
        /// one SalesReceiptList record per receipt to this collection. It returns this collection
        /// when parsing finishes. It returns null if the user cancels. If the query returns an
        /// empty string, nothing is parsed and the collection comes back as it was.
        /// </summary>
        public System.Collections.ObjectModel.Collection<SalesReceiptList> PopulateSalesReceiptList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter)
        {
            // Starts empty and is replaced by the query result on the next statement. The
            // emptiness test further down therefore checks what the query returned, not this
            // starting value.
            string resXmlOut = string.Empty;

            // The whole response arrives as one XML string. Everything below parses that string;
            // nothing is requested again per receipt.
            resXmlOut = QBCommonUtilities.GetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
            // Declared once, outside the loop. It gets a new record for every receipt, so no field
            // written for one receipt carries over into the next receipt's record.
            SalesReceiptList SalesReceiptList;
            // The main form must be open under the name "TransactionImporter", or the cast and the
            // next line fail. The form is used only to reach its background worker, so the loop
            // can see a cancel request.
            TransactionImporter.TransactionImporter Importer = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is read once per call. Its CancellationPending flag is read
            // again before each receipt, so a CancelAsync issued in the middle of a load takes
            // effect at the next receipt, not at once.
            BackgroundWorker bw = Importer.backgroundWorkerQBItemLoader;
            // A new document is made on each call, so nodes from an earlier call can never mix
            // into this parse, even when the same collection instance is reused.
            XmlDocument myDOC = new XmlDocument();
            // Overwritten by the region name straight away. The empty starting value is never
            // compared with anything.
            string RegionInfo = string.Empty;
            // This is read once per call and holds the region's English name. The date branches
            // below compare it with a fixed English name. Only a region whose English name is
            // exactly "United States" gets month-first dates; every other region gets day-first
            // dates.
            RegionInfo = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // An empty response means there is nothing to parse. Skipping LoadXml here avoids the
            // exception it would throw on empty input.
            if (resXmlOut != string.Empty)
            {
                // Malformed XML makes LoadXml throw, and nothing in this method catches it. The
                // exception leaves before any receipt from this response is added and before
                // XmlFileData is updated, so XmlFileData keeps whatever an earlier call stored. An
                // empty response also leaves XmlFileData untouched, because the assignment sits
                // inside this branch.
                myDOC.LoadXml(resXmlOut.ToString());

                // The raw response text is kept on the collection. It stays available after the
                // parsed document is cleared at the end.
                XmlFileData = resXmlOut;

                // GetElementsByTagName matches at any depth, so every receipt element in the
                // response is visited, wherever it is nested.
                XmlNodeList QBSalesReceiptListNodeList = myDOC.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());

                // Each node in the list is one receipt element. Nothing in the loop adds nodes to
                // the document or removes them, so the list keeps the same members from the first
                // iteration to the last.
                foreach (XmlNode QBSalesReceiptListNodes in QBSalesReceiptListNodeList)
                {
                    // Cancellation is checked once per receipt, before that receipt is parsed. A
                    // receipt already being parsed is always finished first. Receipts added before
                    // the cancel stay in the collection, but the caller gets null.
                    if (!bw.CancellationPending)
                    {
                        // i counts the plain line elements and k counts the group elements of the
                        // current receipt. Both start again at 0 for every receipt, so each
                        // receipt's arrays are indexed from 0.
                        int i = 0;
                        // k is the slot for the next group's own fields. After a receipt with two
                        // groups, k ends at 2 and slots 0 and 1 of the per-group arrays are
                        // filled, in the order the groups appear.
                        int k = 0;
                        // j is the next free slot in the GroupLine arrays. Unlike i and k it
                        // counts nested lines, and it is reset only here, once per receipt. If a
                        // receipt's first group holds 3 lines, the second group's first line goes
                        // to slot 3.
                        int j = 0;
                        // The relative path makes SelectNodes count only lines that sit inside a
                        // group element directly under this receipt. Taking the maximum with the
                        // child count keeps the GroupLine arrays at least as long as the other
                        // arrays. For example, a receipt with 10 children that include 2 groups of
                        // 8 lines each gets max(10, 16) = 16 slots, so every nested line has a
                        // slot at its j.
                        int groupLineSize = Math.Max(QBSalesReceiptListNodes.ChildNodes.Count, QBSalesReceiptListNodes.SelectNodes(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // A fresh record for this receipt. Every array assigned to it next starts
                        // with all slots null, and a slot only gets a value when the matching
                        // element is found.
                        SalesReceiptList = new SalesReceiptList();
                        // Every per-line and per-group array is sized to the receipt's number of
                        // direct children. Each line or group element is one of those children, so
                        // their count can never exceed the array length. For example, a receipt
                        // with 14 child elements gets arrays of length 14, even if only 3 of those
                        // children are lines. Slots that no line fills stay null. The GroupLine
                        // arrays get groupLineSize slots, enough for every line nested in the
                        // receipt's groups.
                        SalesReceiptList.Amount = new decimal?[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.Desc = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        // GroupDesc, GroupTxnLineID, GroupQuantity, IsPrintItemsInGroup and
                        // ItemGroupFullName hold one value per group and are indexed by k. They
                        // are sized by the child count, like the plain-line arrays.
                        SalesReceiptList.GroupDesc = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        // The GroupLine arrays are indexed by j, the running count of nested lines
                        // across all groups of this receipt, not by k. A line's position within
                        // its own group is not stored directly.
                        SalesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        SalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        SalesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        SalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        SalesReceiptList.GroupTxnLineID = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        SalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        SalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        SalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // Each filled slot will hold the k of the group that owns the nested line
                        // at that j. Slots past the last nested line stay null, which tells a
                        // caller where the used part of the arrays ends.
                        SalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        SalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        SalesReceiptList.GroupLineRate = new decimal?[groupLineSize];                        
                        SalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        SalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        SalesReceiptList.GroupQuantity = new decimal?[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.IsPrintItemsInGroup = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.Other1 = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.Other2 = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.OverrideUOMFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];

                        // Indexed by i. The plain-line arrays and the group arrays are sized the
                        // same way, but they never share an index counter, so slot 0 here and slot
                        // 0 of a group array can belong to different elements.
                        SalesReceiptList.ItemFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        // Although it sits among the per-line arrays, this one is written per
                        // group at slot k, from each group's item group reference.
                        SalesReceiptList.ItemGroupFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.Quantity = new decimal?[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.Rate = new decimal?[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.LineClassRefFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.InventorySiteRefFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.SalesTaxCodeFullName = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.ServiceDate = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        // Indexed by i. The group's own line ID goes to GroupTxnLineID and a
                        // nested line's ID goes to GroupLineTxnLineID, so the three sets of line
                        // IDs never overwrite one another.
                        SalesReceiptList.TxnLineID = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        SalesReceiptList.UOM = new string[QBSalesReceiptListNodes.ChildNodes.Count];
                        // The header fields, addresses, lines and groups are all direct children
                        // of the receipt element. Each child is tested against every known name
                        // with independent ifs, not else-ifs. The children's order in the XML
                        // therefore does not change the result, and unknown names are simply
                        // ignored.
                        foreach (XmlNode QBSalesReceiptListNode in QBSalesReceiptListNodes.ChildNodes)
                        {
                            // If the same element name appears twice among a receipt's children,
                            // the later one wins, because every match assigns again and nothing
                            // checks for an earlier value.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants. A child that itself
                                // held nested elements would therefore be stored with their texts
                                // run together.
                                SalesReceiptList.TxnID = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                // Kept as the text received. No numeric conversion is done, so a
                                // value that is not a number is still stored.
                                SalesReceiptList.TxnNumber = QBSalesReceiptListNode.InnerText;
                            }
                            // Only ListID and FullName are taken from the customer reference; any
                            // other child elements are ignored.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    // The customer reference is the only reference on the receipt
                                    // whose ListID is stored. The other references below keep only
                                    // their FullName.
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.ListID.ToString()))
                                    {
                                        SalesReceiptList.CustomerListID = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.CustomerRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            // This is the receipt-level class. A line's own class reference is
                            // matched only inside the line branch and stored in
                            // LineClassRefFullName, so the two values cannot overwrite each other.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.ClassRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            // If the template reference has no FullName child, TemplateRefFullName
                            // keeps its default value on the new record.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.TemplateRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            // The same date rule is used for the transaction, due, ship and
                            // service dates. The text is parsed with the current culture, then
                            // written month-first or day-first depending on the region. For
                            // example, the fifth of March becomes "03/05/…" for the United States
                            // and "05/03/…" elsewhere. If the text cannot be parsed, the raw text
                            // is stored unchanged, so a bad date never stops the load.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime reads the text by the current culture's
                                    // rules. Text it cannot read throws a FormatException, which
                                    // goes to the catch below instead of ending the load.
                                    DateTime TxnDate = Convert.ToDateTime(QBSalesReceiptListNode.InnerText);
                                    // An exact, case-sensitive string comparison. Any other
                                    // spelling or casing of the region name falls into the
                                    // day-first branch.
                                    if (RegionInfo == "United States")
                                    {
                                        // In a custom format string, the slash stands for the
                                        // current culture's date separator. A culture that
                                        // separates dates with dots therefore gets dots here, not
                                        // slashes.
                                        SalesReceiptList.TxnDate = TxnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptList.TxnDate = TxnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch takes any exception from parsing or
                                    // formatting, so TxnDate is always set whenever the element is
                                    // present.
                                    SalesReceiptList.TxnDate = QBSalesReceiptListNode.InnerText;
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.RefNumber.ToString()))
                            {
                                // The reference number is stored as received. This method does not
                                // check it against FromRefnum and ToRefnum; those values are
                                // passed only to the query call.
                                SalesReceiptList.RefNumber = QBSalesReceiptListNode.InnerText;
                            }

                            // The billing and shipping addresses share the same child element
                            // names. The parent element decides which set of fields receives them.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.BillAddress.ToString()))
                            {
                                // Only Addr1, Addr2, City, State, PostalCode and Country are read.
                                // Any other child of the billing address is ignored and leaves no
                                // trace on the record.
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptList.Addr1 = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptList.Addr2 = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptList.City = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptList.State = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptList.PostalCode = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptList.Country = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }

                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                // The same six child names as the billing address are matched
                                // here, but the values go to the Ship-prefixed fields, so the two
                                // addresses stay separate.
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        SalesReceiptList.ShipAddr1 = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        SalesReceiptList.ShipAddr2 = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.City.ToString()))
                                    {
                                        SalesReceiptList.ShipCity = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.State.ToString()))
                                    {
                                        SalesReceiptList.ShipState = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        SalesReceiptList.ShipPostalCode = QBSalesReceiptListNode1.InnerText;
                                    }
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.Country.ToString()))
                                    {
                                        SalesReceiptList.ShipCountry = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }

                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.IsPending.ToString()))
                            {
                                // Flags such as this one are kept as their raw text and are not
                                // converted to bool. The same holds for IsToBePrinted,
                                // IsToBeEmailed and IsTaxIncluded further down.
                                SalesReceiptList.IsPending = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                // Stored as text, so a check number keeps any leading zeros and
                                // any characters that are not digits.
                                SalesReceiptList.CheckNumber = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                // Only the payment method's FullName is kept. Its other children
                                // are not read.
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.PaymentMethodRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }

                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime DueDate = Convert.ToDateTime(QBSalesReceiptListNode.InnerText);
                                    if (RegionInfo == "United States")
                                    {
                                        SalesReceiptList.DueDate = DueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptList.DueDate = DueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On a parse failure the field holds the response's original
                                    // text. Callers may therefore see either the reformatted form
                                    // or the raw form in any date field, depending on whether
                                    // parsing worked.
                                    SalesReceiptList.DueDate = QBSalesReceiptListNode.InnerText;
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                // Only the sales rep's FullName is taken. Other children of the
                                // reference are skipped.
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.SalesRepRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime ShipDate = Convert.ToDateTime(QBSalesReceiptListNode.InnerText);
                                    if (RegionInfo == "United States")
                                    {
                                        SalesReceiptList.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        SalesReceiptList.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    SalesReceiptList.ShipDate = QBSalesReceiptListNode.InnerText;
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                // Only the ship method's FullName is stored.
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        SalesReceiptList.ShipMethodRefFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.FOB.ToString()))
                            {
                                // FOB is copied as plain text, without conversion or truncation.
                                SalesReceiptList.FOB = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // The receipt-level sales tax item. Each line's tax code
                                        // is read separately, in the line branches, into
                                        // SalesTaxCodeFullName or GroupLineSalesTaxCodeFullName.
                                        SalesReceiptList.ItemSalesTaxFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            // The tax percentage is kept as text, exactly as received, and is not
                            // converted to a number.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                SalesReceiptList.SalesTaxPercentage = QBSalesReceiptListNode.InnerText;
                            }
                            // Unlike the line amounts, this conversion has no try block. A total
                            // that does not parse as a decimal in the invariant culture throws out
                            // of the method, and the rest of the load is lost.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // If this throws, the receipts added on earlier iterations stay in
                                // the collection and the current receipt is not added. XmlFileData
                                // already holds the response, and the document is not cleared,
                                // because the RemoveAll call is never reached.
                                SalesReceiptList.TotalAmount = Convert.ToDecimal(QBSalesReceiptListNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // Only the currency's FullName is kept.
                                        SalesReceiptList.CurrencyFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.Memo.ToString()))
                            {
                                // The memo is stored at full length. Unlike item names and line
                                // IDs, it is not cut down.
                                SalesReceiptList.Memo = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // The customer message reference contributes only its
                                        // FullName.
                                        SalesReceiptList.CustomerMsgFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                SalesReceiptList.IsToBePrinted = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                SalesReceiptList.IsToBeEmailed = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                SalesReceiptList.IsTaxIncluded = QBSalesReceiptListNode.InnerText;
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // The customer's tax code at receipt level. The per-line
                                        // SalesTaxCodeRef handled in the line branches fills
                                        // different arrays, so neither value overwrites the other.
                                        SalesReceiptList.CustomerSalesTaxFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                    {
                                        // Only the deposit account's FullName is kept.
                                        SalesReceiptList.DepositToAccountFullName = QBSalesReceiptListNode1.InnerText;
                                    }
                                }
                            }
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.Other.ToString()))
                            {
                                // Other is a single header value. Other1 and Other2 are per-line
                                // arrays, filled only inside the line branches.
                                SalesReceiptList.Other = QBSalesReceiptListNode.InnerText;
                            }
                            // One SalesReceiptLineRet child is one plain line. All of its fields
                            // are written at index i, so the same index in every per-line array
                            // describes the same line.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                // Each child of the line element is compared with the line field
                                // names. Children with other names are skipped, but the line still
                                // uses up its index i.
                                foreach (XmlNode SalesReceiptLineRetNode in QBSalesReceiptListNode.ChildNodes)
                                {
                                    // Line IDs longer than 36 characters keep only their first 36
                                    // characters, and then surrounding whitespace is trimmed. For
                                    // example, a 40-character ID keeps characters 0 to 35. IDs of
                                    // 36 characters or fewer are stored as received, without
                                    // trimming.
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (SalesReceiptLineRetNode.InnerText.Length > 36)
                                        {
                                            // Removing from index 36 to the end keeps exactly the
                                            // first 36 characters. The trim that follows can make
                                            // the stored value shorter: if characters 33 to 35 are
                                            // spaces and character 32 is not, the stored ID is 33
                                            // characters long.
                                            SalesReceiptList.TxnLineID[i] = SalesReceiptLineRetNode.InnerText.Remove(36, SalesReceiptLineRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptList.TxnLineID[i] = SalesReceiptLineRetNode.InnerText;
                                        }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        // Only the item's FullName is taken. The item's ListID is
                                        // not stored for plain lines.
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to
                                                // their first 25 characters and trimmed. A
                                                // 30-character name loses its last 5 characters.
                                                // Shorter names are stored untouched.
                                                if (QBSalesReceiptListNode1.InnerText.Length > 25)
                                                {
                                                    // Removing from index 25 onward keeps the first 25
                                                    // characters. The trim can then remove whitespace
                                                    // left at the cut, so a truncated name may end up
                                                    // shorter than 25 characters.
                                                    SalesReceiptList.ItemFullName[i] = QBSalesReceiptListNode1.InnerText.Remove(25, QBSalesReceiptListNode1.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptList.ItemFullName[i] = QBSalesReceiptListNode1.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // Line descriptions are stored at full length, with no
                                        // truncation.
                                        SalesReceiptList.Desc[i] = SalesReceiptLineRetNode.InnerText;
                                    }
                                    // If the quantity does not parse as a decimal, the exception
                                    // is swallowed and the slot stays null. The same holds for the
                                    // rate and amount below, so one bad number does not drop the
                                    // rest of the line.
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // With the invariant culture the dot is the decimal
                                            // mark, so "2.5" becomes 2.5 whatever the user's
                                            // regional settings are.
                                            SalesReceiptList.Quantity[i] = Convert.ToDecimal(SalesReceiptLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is copied as text to index i,
                                        // alongside the rest of the line.
                                        SalesReceiptList.UOM[i] = SalesReceiptLineRetNode.InnerText;
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit-of-measure
                                                // set is kept, at index i.
                                                SalesReceiptList.OverrideUOMFullName[i] = QBSalesReceiptListNode1.InnerText;
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Parsed the same way as the quantity. A rate element
                                            // with empty text fails to parse and leaves the slot
                                            // null.
                                            SalesReceiptList.Rate[i] = Convert.ToDecimal(SalesReceiptLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The line's class goes to LineClassRefFullName and
                                                // leaves the header ClassRefFullName as it was.
                                                SalesReceiptList.LineClassRefFullName[i] = QBSalesReceiptListNode1.InnerText;
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Line amounts are parsed on their own. Nothing here
                                            // checks that they add up to TotalAmount.
                                            SalesReceiptList.Amount[i] = Convert.ToDecimal(SalesReceiptLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The inventory site's FullName is stored per line,
                                                // at index i.
                                                SalesReceiptList.InventorySiteRefFullName[i] = QBSalesReceiptListNode1.InnerText;
                                            }
                                        }
                                    }
                                    // A service date that cannot be parsed is stored as its raw
                                    // text, the same as the header dates.
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime ServiceDate = Convert.ToDateTime(SalesReceiptLineRetNode.InnerText);
                                            if (RegionInfo == "United States")
                                            {
                                                // Line service dates use the region name read once
                                                // at the start of the call. A region change during
                                                // the load has no effect until the next call.
                                                SalesReceiptList.ServiceDate[i] = ServiceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                SalesReceiptList.ServiceDate[i] = ServiceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            SalesReceiptList.ServiceDate[i] = SalesReceiptLineRetNode.InnerText;
                                        }
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The line's tax code FullName, kept apart from the
                                                // receipt-level CustomerSalesTaxFullName.
                                                SalesReceiptList.SalesTaxCodeFullName[i] = QBSalesReceiptListNode1.InnerText;
                                            }
                                        }
                                    }

                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 are plain text per line, stored at
                                        // index i without conversion.
                                        SalesReceiptList.Other1[i] = SalesReceiptLineRetNode.InnerText;
                                    }
                                    if (SalesReceiptLineRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                    {
                                        SalesReceiptList.Other2[i] = SalesReceiptLineRetNode.InnerText;
                                    }
                                }
                                // i advances after every line element, even one that had none of
                                // the known fields. This keeps each following line on its own
                                // index in all the parallel arrays.
                                i++;
                            }

                            // One SalesReceiptLineGroupRet child is one group. The group's own
                            // fields are written at index k, and the lines inside it are written
                            // to separate GroupLine arrays.
                            if (QBSalesReceiptListNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // j numbers the lines inside the groups. It carries on from the
                                // previous group, so the GroupLine arrays give the line's
                                // position across the receipt, not within its group.
                                foreach (XmlNode SalesReceiptLineGroupRetNode in QBSalesReceiptListNode.ChildNodes)
                                {
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs are truncated to 36 characters in the
                                        // same way as plain line IDs.
                                        if (SalesReceiptLineGroupRetNode.InnerText.Length > 36)
                                        {
                                            // Indexed by k, so this stores the group's own line
                                            // ID. The IDs of the lines nested in the group are
                                            // written separately, at j.
                                            SalesReceiptList.GroupTxnLineID[k] = SalesReceiptLineGroupRetNode.InnerText.Remove(36, SalesReceiptLineGroupRetNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            SalesReceiptList.GroupTxnLineID[k] = SalesReceiptLineGroupRetNode.InnerText;
                                        }
                                    }
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListNode1 in SalesReceiptLineGroupRetNode.ChildNodes)
                                        {
                                            if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The group's item group name, at slot k, from the
                                                // FullName child only.
                                                SalesReceiptList.ItemGroupFullName[k] = QBSalesReceiptListNode1.InnerText;
                                            }
                                        }
                                    }
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // The group's description goes to slot k. Descriptions of
                                        // its nested lines go to GroupLineDesc at their j slots.
                                        SalesReceiptList.GroupDesc[k] = SalesReceiptLineGroupRetNode.InnerText;
                                    }
                                    // If a group quantity does not parse, the slot stays null
                                    // instead of stopping the receipt.
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Parsed with the invariant culture, like the
                                            // plain-line quantities.
                                            SalesReceiptList.GroupQuantity[k] = Convert.ToDecimal(SalesReceiptLineGroupRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // Kept as raw text, like the header flags.
                                        SalesReceiptList.IsPrintItemsInGroup[k] = SalesReceiptLineGroupRetNode.InnerText;
                                    }

                                    // A line nested in a group uses the same element name as a
                                    // plain line. It is only told apart by being under a group
                                    // element, so it does not advance i.
                                    if (SalesReceiptLineGroupRetNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode QBSalesReceiptListInGroupLineNode in SalesReceiptLineGroupRetNode.ChildNodes)
                                        {
                                            // All the nested line's fields below are written at
                                            // the same j. One j value therefore ties together
                                            // every GroupLine array entry that belongs to a single
                                            // nested line.
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (QBSalesReceiptListInGroupLineNode.InnerText.Length > 36)
                                                {
                                                    // Truncated to 36 characters and trimmed, the same
                                                    // way as plain and group line IDs.
                                                    SalesReceiptList.GroupLineTxnLineID[j] = QBSalesReceiptListInGroupLineNode.InnerText.Remove(36, QBSalesReceiptListInGroupLineNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    SalesReceiptList.GroupLineTxnLineID[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                                }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListInGroupLineNode.ChildNodes)
                                                {
                                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Item names inside groups are cut to 25 characters,
                                                        // the same as names on plain lines.
                                                        if (QBSalesReceiptListNode1.InnerText.Length > 25)
                                                        {
                                                            SalesReceiptList.GroupLineItemFullName[j] = QBSalesReceiptListNode1.InnerText.Remove(25, QBSalesReceiptListNode1.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            SalesReceiptList.GroupLineItemFullName[j] = QBSalesReceiptListNode1.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // A nested line's description is stored at full
                                                // length, at j.
                                                SalesReceiptList.GroupLineDesc[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                            }
                                            // If a quantity, rate or amount inside a group line
                                            // does not parse, that slot stays null and the other
                                            // fields are still read.
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptList.GroupLineQuantity[j] = Convert.ToDecimal(QBSalesReceiptListInGroupLineNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure, at j.
                                                SalesReceiptList.GroupLineUOM[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListInGroupLineNode.ChildNodes)
                                                {
                                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the FullName of the nested line's override
                                                        // unit-of-measure set is kept.
                                                        SalesReceiptList.GroupLineOverrideUOM[j] = QBSalesReceiptListNode1.InnerText;
                                                    }
                                                }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptList.GroupLineRate[j] = Convert.ToDecimal(QBSalesReceiptListInGroupLineNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    SalesReceiptList.GroupLineAmount[j] = Convert.ToDecimal(QBSalesReceiptListInGroupLineNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // A group line's service date follows the same
                                            // regional format and raw-text fallback as the other
                                            // dates.
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime ServiceDate = Convert.ToDateTime(QBSalesReceiptListInGroupLineNode.InnerText);
                                                    if (RegionInfo == "United States")
                                                    {
                                                        SalesReceiptList.GroupLineServiceDate[j] = ServiceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        SalesReceiptList.GroupLineServiceDate[j] = ServiceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    SalesReceiptList.GroupLineServiceDate[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                                }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode QBSalesReceiptListNode1 in QBSalesReceiptListInGroupLineNode.ChildNodes)
                                                {
                                                    if (QBSalesReceiptListNode1.Name.Equals(BriveVel.QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code FullName, at j.
                                                        SalesReceiptList.GroupLineSalesTaxCodeFullName[j] = QBSalesReceiptListNode1.InnerText;
                                                    }
                                                }
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Other1.ToString()))
                                            {
                                                // Other1 and Other2 of nested lines go to their own
                                                // GroupLine arrays, not to the plain-line Other1 and
                                                // Other2.
                                                SalesReceiptList.GroupLineOther1[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                            }
                                            if (QBSalesReceiptListInGroupLineNode.Name.Equals(BriveVel.QBSalesReceiptList.Other2.ToString()))
                                            {
                                                SalesReceiptList.GroupLineOther2[j] = QBSalesReceiptListInGroupLineNode.InnerText;
                                            }
                                        }
                                        // Records which group owns this nested line. For example,
                                        // a first group (k = 0) with two lines and a second group
                                        // (k = 1) with one line give GroupLineGroupIndex values 0,
                                        // 0 and 1 at j = 0, 1 and 2.
                                        SalesReceiptList.GroupLineGroupIndex[j] = k;
                                        // j advances after every line inside the group, so the
                                        // next nested line goes to the next slot.
                                        j++;
                                    }
                                }
                                // k advances once per group element, whether or not any of its
                                // fields were found.
                                k++;
                            }
                        }
                        // A receipt is added only after all of its children have been read. A
                        // cancel request cannot leave a half-filled record in the collection.
                        Add(SalesReceiptList);
                    }
                    else
                    {
                        // Returning here also skips the RemoveAll call below, so the parsed
                        // document is not cleared after a cancel. XmlFileData has already been set
                        // to this response by then.
                        return null;
                    }
                }
                // Clearing the document releases the parsed nodes. The raw text is still kept in
                // XmlFileData.
                myDOC.RemoveAll();
            }
            // The method returns the collection itself, not a copy. Receipts from earlier calls on
            // the same instance remain in it, alongside the new ones.
            return this;
        }
    }
}
