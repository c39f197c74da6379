/*
 * Fetches sales receipts for a date range and entity filter as one response XML string, parses
 * each receipt element into a SalesReceiptList object and appends it to this collection. Header
 * fields map to single properties. Plain lines, line groups and the lines nested inside groups
 * fill parallel arrays, each indexed by its own counter. Dates are reformatted by the machine's
 * region, numbers are read with the invariant culture, and some identifiers are cut to fixed
 * lengths. The loader's background worker, taken from the open TransactionImporter form, is polled
 * between receipts so that a cancel stops the parse.
 */
#region Using directives
using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using System.Globalization;
using BriveVel;
using Streams;
#endregion

namespace Streams
{
    #region QBSalesReceiptListCollection class
    /// <summary>
    /// Strongly typed collection of SalesReceiptList items
    /// </summary>
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        #region QuickBook methods
        /// <summary>
        /// This function queries the DesktopEditions's Data(SalesReceiptList) between two dates and stores the records in SalesReceiptListCollection object.
        /// </summary>
        /// <param name="QBFileName">Desktop's Company File name as string parameter</param>
        /// <param name="FromDate">FromDate as DateTime</param>
        /// <param name="ToDate">ToDate as DateTime</param>
        /// <param name="entityFilter">entityFilter as String</param>
        /// <returns>SalesReceiptListCollection object</returns>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            // Everything below depends on this response string. An empty one skips parsing and
            // returns the collection as it stands, with nothing added. The request name, company
            // file name, both dates and the entity filter are handed to the shared query helper as
            // they are.
            string sListXML = string.Empty;
            //Storing response in sListxml string.
            sListXML = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            // A new object is assigned to item for each receipt, so no values carry over from one
            // receipt to the next.
            SalesReceiptList item;
            // The form named TransactionImporter must be open when this runs, because it is looked
            // up by name among the open forms and the result is cast and used at once.
            TransactionImporter.TransactionImporter objPI = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker's CancellationPending flag is used below. It is read once per
            // receipt, so a cancel takes effect before the next receipt starts, never partway
            // through one.
            BackgroundWorker backgroundWorkerQBItemLoader = objPI.backgroundWorkerQBItemLoader;
            //If response is not empty then parsing the response by xmldocument.
            XmlDocument outputXMLDoc = new XmlDocument();
            // The region's English name is read once per call and reused for every date field. All
            // dates in one result therefore share one layout.
            string apopCurrentRegion = string.Empty;
            apopCurrentRegion = RegionInfo.CurrentRegion.EnglishName;
            // Empty is the only case that skips parsing. A non-empty string that is not
            // well-formed XML makes LoadXml throw, and that exception leaves this method before
            // any receipt is added.
            if (sListXML != string.Empty)
            {
                outputXMLDoc.LoadXml(sListXML);
                // The raw response text is stored in XmlFileData before any receipt is parsed. It
                // therefore holds the whole response even when a cancel ends the loop early.
                XmlFileData = sListXML;
                // GetElementsByTagName matches receipt elements at any depth in the response, in
                // document order, so receipts are added in the order the response lists them.
                XmlNodeList oNodeList = outputXMLDoc.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());

                foreach (XmlNode oNode in oNodeList)
                {
                    // Cancellation is checked at the top of each receipt. Receipts already added
                    // stay in the collection, but the method then returns null instead of the
                    // collection, so a caller has to read null as cancelled rather than as no
                    // data.
                    if (!backgroundWorkerQBItemLoader.CancellationPending)
                    {

                        #region Parsing the response xml to business object
                        // Three separate counters drive the arrays. iOLineCnt indexes plain lines,
                        // iSGLineCnt indexes groups, and iGORCnt indexes lines nested inside
                        // groups across every group of this receipt. All three restart at zero for
                        // each receipt.
                        int iOLineCnt = 0;
                        int iSGLineCnt = 0;
                        int iGORCnt = 0;
                        // The XPath is relative to the receipt node, so it counts only the lines
                        // nested in this receipt's groups. groupLineSize is the larger of that
                        // count and the direct child count. For example, 9 children and two groups
                        // holding 7 and 6 lines give 13 nested lines, so the GroupLine arrays get
                        // 13 slots; 9 children and 4 nested lines give 9.
                        int groupLineSize = Math.Max(oNode.ChildNodes.Count, oNode.SelectNodes(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        item = new SalesReceiptList();
                        // Every per-line array gets one slot for each direct child of the receipt.
                        // Each plain line and each group is one such child, so the line counters
                        // can never pass this length. For example, a receipt with 12 children, 3
                        // of them lines, gets 12 slots with only indexes 0 to 2 filled. Slots that
                        // no line fills stay null. The GroupLine arrays get groupLineSize slots,
                        // enough for every line nested in the receipt's groups.
                        item.Amount = new decimal?[oNode.ChildNodes.Count];
                        item.Desc = new string[oNode.ChildNodes.Count];
                        item.GroupDesc = new string[oNode.ChildNodes.Count];
                        item.GroupLineAmount = new decimal?[groupLineSize];
                        item.GroupLineDesc = new string[groupLineSize];
                        item.GroupLineQuantity = new decimal?[groupLineSize];
                        item.GroupLineTxnLineID = new string[groupLineSize];
                        item.GroupLineUOM = new string[groupLineSize];
                        item.GroupTxnLineID = new string[oNode.ChildNodes.Count];
                        item.GroupLineItemFullName = new string[groupLineSize];
                        item.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        item.GroupLineOther1 = new string[groupLineSize];
                        item.GroupLineOther2 = new string[groupLineSize];
                        // GroupLineGroupIndex is an int? array, so slots past the last nested line
                        // stay null instead of 0, which would read as a link to the first group.
                        item.GroupLineGroupIndex = new int?[groupLineSize];
                        item.GroupLineOverrideUOM = new string[groupLineSize];
                        item.GroupLineRate = new decimal?[groupLineSize];
                        item.GroupLineServiceDate = new string[groupLineSize];
                        item.GroupLineTxnLineID = new string[groupLineSize];
                        item.GroupQuantity = new decimal?[oNode.ChildNodes.Count];
                        item.IsPrintItemsInGroup = new string[oNode.ChildNodes.Count];
                        item.Other1 = new string[oNode.ChildNodes.Count];
                        item.Other2 = new string[oNode.ChildNodes.Count];
                        item.OverrideUOMFullName = new string[oNode.ChildNodes.Count];
                        item.ItemFullName = new string[oNode.ChildNodes.Count];
                        item.ItemGroupFullName = new string[oNode.ChildNodes.Count];
                        item.Quantity = new decimal?[oNode.ChildNodes.Count];
                        item.Rate = new decimal?[oNode.ChildNodes.Count];
                        item.LineClassRefFullName = new string[oNode.ChildNodes.Count];
                        item.InventorySiteRefFullName = new string[oNode.ChildNodes.Count];
                        item.SalesTaxCodeFullName = new string[oNode.ChildNodes.Count];
                        item.ServiceDate = new string[oNode.ChildNodes.Count];
                        item.TxnLineID = new string[oNode.ChildNodes.Count];
                        item.UOM = new string[oNode.ChildNodes.Count];
                        // Every direct child of the receipt runs through the whole chain of
                        // separate name tests below. Each test compares against a different name,
                        // so a child matches at most one of them and the order of the tests does
                        // not change the result. A child that matches none is passed over, though
                        // it still counted toward the array sizes.
                        foreach (XmlNode childNode in oNode.ChildNodes)
                        {
                            // Each match overwrites its property, so a header element that appears
                            // more than once keeps its last value.
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnID.ToString()))
                            {
                                item.TxnID = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                item.TxnNumber = childNode.InnerText;
                            }
                            // The customer reference is read one level down. Only its ListID and
                            // FullName children are kept, and any other child is ignored.
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                    {
                                        item.CustomerListID = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.CustomerRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // For the header's ClassRef only FullName is kept. The same element
                            // name inside a line is handled separately below and fills
                            // LineClassRefFullName instead.
                            if (childNode.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.ClassRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // TemplateRef, like the other references that keep one value, reads
                            // only its FullName child. A reference that carries only a ListID
                            // leaves the property null.
                            if (childNode.Name.Equals(QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.TemplateRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.TxnDate.ToString()))
                            {
                                DateTime oTempDate;
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Text it
                                    // cannot read lands in the catch, so TxnDate can end up in
                                    // either formatted layout or as the original string.
                                    oTempDate = Convert.ToDateTime(childNode.InnerText);
                                    // The check is an exact text comparison against the region's
                                    // English name. Any other name, including a different
                                    // spelling, falls through to the day-first layout. For
                                    // example, 2014-03-05 becomes "03/05/2014" on the first branch
                                    // and "05/03/2014" on the second.
                                    if (apopCurrentRegion == "United States")
                                    {
                                        // this will return the Date in US Format
                                        item.TxnDate = oTempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // this will return the Date in UK Format
                                        item.TxnDate = oTempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // On a parse failure the original text is kept as is, so a bad
                                    // date never stops the receipt from being added.
                                    item.TxnDate = childNode.InnerText;
                                }
                            }
                            // RefNumber is copied as it is, with no length limit, unlike the line
                            // IDs and item names below.
                            if (childNode.Name.Equals(QBSalesReceiptList.RefNumber.ToString()))
                            {
                                item.RefNumber = childNode.InnerText;
                            }
                            // The bill and ship addresses share child names from Addr1 to Country.
                            // The parent element decides whether the values go to the plain or the
                            // Ship-prefixed properties. Only Addr1, Addr2, City, State, PostalCode
                            // and Country are read; other address children are dropped.
                            if (childNode.Name.Equals(QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        item.Addr1 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        item.Addr2 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        item.City = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        item.State = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        item.PostalCode = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        item.Country = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        item.ShipAddr1 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        item.ShipAddr2 = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        item.ShipCity = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        item.ShipState = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        item.ShipPostalCode = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        item.ShipCountry = childNode1.InnerText;
                                    }
                                }
                            }
                            // Flags such as IsPending are stored as their raw text with no
                            // conversion to bool, so whatever spelling the response uses reaches
                            // the object unchanged.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsPending.ToString()))
                            {
                                item.IsPending = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                item.CheckNumber = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.PaymentMethodRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // DueDate goes through the same parse-then-format path as TxnDate,
                            // with the raw text as the fallback.
                            if (childNode.Name.Equals(QBSalesReceiptList.DueDate.ToString()))
                            {
                                DateTime oTempDate;
                                try
                                {
                                    oTempDate = Convert.ToDateTime(childNode.InnerText);
                                    if (apopCurrentRegion == "United States")
                                    {
                                        // this will return the Date in US Format
                                        item.DueDate = oTempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // this will return the Date in UK Format
                                        item.DueDate = oTempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    item.DueDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.SalesRepRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // ShipDate follows the same path. The header dates and the line
                            // service dates all use the one region name read at the start.
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipDate.ToString()))
                            {
                                DateTime oTempDate;
                                try
                                {
                                    oTempDate = Convert.ToDateTime(childNode.InnerText);
                                    if (apopCurrentRegion == "United States")
                                    {
                                        // this will return the Date in US Format
                                        item.ShipDate = oTempDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // this will return the Date in UK Format
                                        item.ShipDate = oTempDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    item.ShipDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.ShipMethodRefFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.FOB.ToString()))
                            {
                                item.FOB = childNode.InnerText;
                            }
                            // The sales tax item, currency, customer message, customer tax code
                            // and deposit account references each keep only their FullName child,
                            // so any nested ListID is dropped.
                            if (childNode.Name.Equals(QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.ItemSalesTaxFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays a string, while TotalAmount just below is
                            // converted to decimal.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                item.SalesTaxPercentage = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // TotalAmount is parsed with the invariant culture, so a dot is
                                // the decimal separator whatever the machine's settings: "1250.75"
                                // becomes 1250.75. This conversion has no catch, unlike the line
                                // amounts. Text that is not a number throws out of the method, so
                                // this receipt and the ones after it are not added.
                                item.TotalAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.CurrencyFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.Memo.ToString()))
                            {
                                item.Memo = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.CustomerMsgFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // The printing, emailing and tax-included flags are kept as raw text,
                            // like IsPending above.
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                item.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                item.IsToBeEmailed = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                item.IsTaxIncluded = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.CustomerSalesTaxFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        item.DepositToAccountFullName = childNode1.InnerText;
                                    }
                                }
                            }
                            // Other is the header-level field. Other1 and Other2 inside lines are
                            // stored per line below.
                            if (childNode.Name.Equals(QBSalesReceiptList.Other.ToString()))
                            {
                                item.Other = childNode.InnerText;
                            }

                            #region SalesReceipt Line Concatination

                            // Each plain line fills index iOLineCnt in every per-line array.
                            // Fields the line lacks leave that index null, so the arrays stay
                            // aligned by line number.
                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    if (childNode1.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // An ID longer than 36 characters keeps only its first 36,
                                        // which are then trimmed at both ends. Shorter IDs are
                                        // stored untouched and not trimmed. For example, a
                                        // 40-character ID loses its last 4 characters.
                                        if (childNode1.InnerText.Length > 36)
                                        {
                                            item.TxnLineID[iOLineCnt] = childNode1.InnerText.Remove(36, childNode1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            item.TxnLineID[iOLineCnt] = childNode1.InnerText;
                                        }
                                    }
                                    // Only FullName inside ItemRef is read, so the line names its
                                    // item but carries no item ListID.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names are cut the same way at 25 characters:
                                                // a 30-character name keeps its first 25, trimmed.
                                                // Names of 25 or fewer are stored as they are.
                                                if (childNode2.InnerText.Length > 25)
                                                {
                                                    item.ItemFullName[iOLineCnt] = childNode2.InnerText.Remove(25, childNode2.InnerText.Length - 25).Trim();
                                                }
                                                else
                                                {
                                                    item.ItemFullName[iOLineCnt] = childNode2.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // The line description is copied in full, with no length
                                    // limit.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        item.Desc[iOLineCnt] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that is not a number in invariant form is
                                            // caught and ignored, leaving the slot null rather
                                            // than zero.
                                            item.Quantity[iOLineCnt] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // UnitOfMeasure is copied as text into UOM. The override set
                                    // reference just below keeps only its FullName.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        item.UOM[iOLineCnt] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                item.OverrideUOMFullName[iOLineCnt] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Rate follows the same rule as Quantity: an
                                            // invariant-culture parse, with null left in place on
                                            // failure.
                                            item.Rate[iOLineCnt] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The line-level ClassRef fills LineClassRefFullName, separate
                                    // from the header's ClassRefFullName.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                item.LineClassRefFullName[iOLineCnt] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount also parses invariantly and stays null on
                                            // failure, so a null amount can mean either that the
                                            // element was missing or that its text was not a
                                            // number.
                                            item.Amount[iOLineCnt] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);

                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site keeps only its FullName, at this line's
                                    // index.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                item.InventorySiteRefFullName[iOLineCnt] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        DateTime oTempDate;
                                        try
                                        {
                                            // Line service dates use the same region-based layout
                                            // and raw-text fallback as the header dates.
                                            oTempDate = Convert.ToDateTime(childNode1.InnerText);
                                            if (apopCurrentRegion == "United States")
                                            {
                                                // this will return the Date in US Format
                                                item.ServiceDate[iOLineCnt] = oTempDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                // this will return the Date in UK Format
                                                item.ServiceDate[iOLineCnt] = oTempDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            item.ServiceDate[iOLineCnt] = childNode1.InnerText;
                                        }
                                    }
                                    // The line's tax code reference keeps only its FullName,
                                    // separate from the header's customer tax code.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                item.SalesTaxCodeFullName[iOLineCnt] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as text into this line's slot.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                    {
                                        item.Other1[iOLineCnt] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                    {
                                        item.Other2[iOLineCnt] = childNode1.InnerText;
                                    }
                                }
                                // The counter advances once per line element, after all its
                                // children, even if the line held none of the known fields. Index
                                // n thus stays tied to the n-th plain line of the receipt.
                                iOLineCnt++;
                            }

                            #endregion

                            #region Sales Receipt Group Line Concatination

                            if (childNode.Name.Equals(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // iGORCnt carries on from the previous group. The indexes of lines
                                // inside a group therefore follow those of the earlier groups.

                                foreach (XmlNode childNode1 in childNode.ChildNodes)
                                {
                                    // The group's own fields go to arrays indexed by iSGLineCnt,
                                    // which counts groups only. Group 0 is the first group even if
                                    // plain lines came before it in the receipt.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Group IDs get the same 36-character cut as plain line
                                        // IDs.
                                        if (childNode1.InnerText.Length > 36)
                                        {
                                            item.GroupTxnLineID[iSGLineCnt] = childNode1.InnerText.Remove(36, childNode1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            item.GroupTxnLineID[iSGLineCnt] = childNode1.InnerText;
                                        }
                                    }
                                    // The group's item name is stored in full. Unlike plain and
                                    // nested line item names, it has no 25-character limit.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                item.ItemGroupFullName[iSGLineCnt] = childNode2.InnerText;
                                            }
                                        }
                                    }
                                    // The group description goes to GroupDesc, not to Desc, so
                                    // group text never overwrites a plain line's description at
                                    // the same index.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        item.GroupDesc[iSGLineCnt] = childNode1.InnerText;
                                    }
                                    if (childNode1.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group quantity follows the line rule: an
                                            // invariant-culture parse, with null on failure.
                                            item.GroupQuantity[iSGLineCnt] = Convert.ToDecimal(childNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // IsPrintItemsInGroup is stored per group as raw text.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        item.IsPrintItemsInGroup[iSGLineCnt] = childNode1.InnerText;
                                    }
                                    // A line nested in a group fills index iGORCnt of the
                                    // GroupLine arrays. Its field rules match those of a plain
                                    // line: a 36-character ID cut, a 25-character item name cut,
                                    // invariant numbers that fall back to null, and
                                    // region-formatted service dates.
                                    if (childNode1.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        foreach (XmlNode childNode2 in childNode1.ChildNodes)
                                        {
                                            if (childNode2.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs longer than 36 characters keep
                                                // their first 36, trimmed. Shorter ones are stored
                                                // as they are.
                                                if (childNode2.InnerText.Length > 36)
                                                {
                                                    item.GroupLineTxnLineID[iGORCnt] = childNode2.InnerText.Remove(36, childNode2.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    item.GroupLineTxnLineID[iGORCnt] = childNode2.InnerText;
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode childNode21 in childNode2.ChildNodes)
                                                {
                                                    if (childNode21.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Nested item names are cut at 25 characters like
                                                        // plain line item names, though the group's own item
                                                        // name above is not.
                                                        if (childNode21.InnerText.Length > 25)
                                                        {
                                                            item.GroupLineItemFullName[iGORCnt] = childNode21.InnerText.Remove(25, childNode21.InnerText.Length - 25).Trim();
                                                        }
                                                        else
                                                        {
                                                            item.GroupLineItemFullName[iGORCnt] = childNode21.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                            {
                                                item.GroupLineDesc[iGORCnt] = childNode2.InnerText;
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that does not parse leaves its
                                                    // slot null.
                                                    item.GroupLineQuantity[iGORCnt] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                item.GroupLineUOM[iGORCnt] = childNode2.InnerText;
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode childNode21 in childNode2.ChildNodes)
                                                {
                                                    if (childNode21.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only FullName is taken from the nested line's
                                                        // override set reference.
                                                        item.GroupLineOverrideUOM[iGORCnt] = childNode21.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested rate and amount below use the invariant
                                                    // culture and leave null on failure.
                                                    item.GroupLineRate[iGORCnt] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    item.GroupLineAmount[iGORCnt] = Convert.ToDecimal(childNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                DateTime oTempDate;
                                                try
                                                {
                                                    oTempDate = Convert.ToDateTime(childNode2.InnerText);
                                                    // Nested service dates use the same region check as
                                                    // every other date, with the raw text kept if
                                                    // parsing fails.
                                                    if (apopCurrentRegion == "United States")
                                                    {
                                                        // this will return the Date in US Format
                                                        item.GroupLineServiceDate[iGORCnt] = oTempDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        // this will return the Date in UK Format
                                                        item.GroupLineServiceDate[iGORCnt] = oTempDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    item.GroupLineServiceDate[iGORCnt] = childNode2.InnerText;
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode childNode21 in childNode2.ChildNodes)
                                                {
                                                    if (childNode21.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code keeps only its
                                                        // FullName.
                                                        item.GroupLineSalesTaxCodeFullName[iGORCnt] = childNode21.InnerText;
                                                    }
                                                }
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                            {
                                                item.GroupLineOther1[iGORCnt] = childNode2.InnerText;
                                            }
                                            if (childNode2.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                            {
                                                item.GroupLineOther2[iGORCnt] = childNode2.InnerText;
                                            }
                                        }
                                        // Linking each nested line back to its group lets a reader
                                        // regroup the flat GroupLine arrays. For example, a first
                                        // group with 2 lines and a second with 3 give
                                        // GroupLineGroupIndex values 0, 0, 1, 1, 1 at indexes 0 to
                                        // 4.
                                        item.GroupLineGroupIndex[iGORCnt] = iSGLineCnt;
                                        // Advancing only after the line's fields and its group
                                        // link are written keeps every GroupLine array aligned:
                                        // index n in each belongs to the n-th nested line of the
                                        // receipt.
                                        iGORCnt++;
                                    }
                                }
                                // The group counter moves on only after the group's own children,
                                // nested lines included, have been read. Every nested line above
                                // was therefore tagged with this group's index.
                                iSGLineCnt++;
                            }

                            #endregion
                        }
                        // The receipt is added only after all its children have been read. A
                        // receipt with none of the known fields is still added, with null
                        // properties.
                        Add(item);
                        #endregion
                    }
                    else
                    {
                        // Returning here leaves the remaining receipts unparsed and skips the
                        // RemoveAll below. Receipts added before the cancel remain in this
                        // collection.
                        return null;
                    }
                }
                // RemoveAll empties the parsed document once every receipt has been copied into
                // objects. Nothing after this point reads the document.
                outputXMLDoc.RemoveAll();
            }
            // The method returns the collection itself, not a copy. Nothing here clears it, so any
            // receipts it held before this call are still in it. With an empty response the result
            // is that unchanged collection.
            return this;
        }

        #endregion
    }
    #endregion
}
