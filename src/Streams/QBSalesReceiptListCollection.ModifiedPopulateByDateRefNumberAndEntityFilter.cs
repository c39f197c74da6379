/*
 * Fetches sales receipts through QBCommonUtilities using date, reference-number and entity
 * filters, parses the XML reply and appends one SalesReceiptList per receipt element to this
 * collection. Each receipt's direct children are matched by tag name against QBSalesReceiptList
 * enum names. Header values become single properties. Plain item lines, item groups and the lines
 * nested inside groups are spread across parallel arrays, each filled through one of three
 * per-receipt slot counters. Before each receipt the loader worker on the open TransactionImporter
 * form is checked, and a pending cancel makes the method return null instead of the collection.
 */
using System;
using System.Collections.ObjectModel;
namespace Streams
{
    using BriveVel;
    using System.Xml;
    using System.Globalization;

    using TransactionImporter;
    using System.ComponentModel;
    using System.Windows.Forms;
    public partial class QBSalesReceiptListCollection : Collection<SalesReceiptList>
    {
        /// <summary>
        /// Modified PopulateSalesReceiptList 
        /// </summary>
        public Collection<SalesReceiptList> ModifiedPopulateSalesReceiptList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string entityFilter)
        {

            string GetXmlStr = String.Empty;
            // The request name and all five filter values are passed on as received. What comes
            // back is treated as XML text. An empty string means there is nothing to parse.
            GetXmlStr = QBCommonUtilities.ModifiedGetListFromQuickBook("SalesReceiptQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);
            // Only the declaration is shared across receipts. A new object is created for each
            // receipt element, so no header or line value carries over from one receipt to the
            // next.
            SalesReceiptList othSalesReceiptList;
            // The method needs a form registered under the name "TransactionImporter" to be open.
            // If none is open, the cast yields null and reading the worker on the next line throws
            // a NullReferenceException.
            TransactionImporter objTransactionImporter = (TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is only read here, and only its CancellationPending flag. This method
            // does not report progress to it or complete it.
            BackgroundWorker backgroundWorkerQBItemLoader = objTransactionImporter.backgroundWorkerQBItemLoader;
            // The document is created even when the reply is empty. In that case it is never
            // loaded.
            XmlDocument outputXMLDoc = new XmlDocument();
            string CurrentDateFormat = string.Empty;
            // This holds the English name of the current region, not a date pattern. The date
            // blocks below compare it with the literal "United States" to pick month-first or
            // day-first output.
            CurrentDateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName; 
            
            // When the query returns an empty string, the whole parse is skipped and the
            // collection is returned with whatever it already held.
            if (GetXmlStr != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text. It is not caught here, so the
                // exception reaches the caller and no receipt from this reply is added.
                outputXMLDoc.LoadXml(GetXmlStr);
                // The raw reply is stored only after LoadXml has accepted it. A reply that fails
                // to parse therefore never reaches XmlFileData.
                XmlFileData = GetXmlStr;
                // GetElementsByTagName collects matching elements at any depth, in document order.
                // The tag comes from the enum member's name, and the match is case-sensitive, so
                // the member name must spell the XML tag exactly.
                XmlNodeList eventdetailslist = outputXMLDoc.GetElementsByTagName(QBSalesReceiptList.SalesReceiptRet.ToString());


                // Receipts are handled in document order. Because each one is added as soon as it
                // is parsed, the collection keeps the same order as the reply.
                foreach (XmlNode getAllReports in eventdetailslist)
                {
                    // Cancellation is checked once per receipt, before any of its children are
                    // read. A cancel requested while a receipt is being parsed takes effect at the
                    // start of the next receipt.
                    if (!backgroundWorkerQBItemLoader.CancellationPending)
                    {
                        // There are three separate counters: one for plain item lines, one for
                        // item groups and one for the lines nested in groups. Each is a slot
                        // index into its own set of arrays and starts at zero for every receipt.
                        int salesReceiptLine = 0, salesReceiptLineGroup = 0, salesReceiptLineRet = 0;
                        // The nested-line count selects grandchildren, meaning line elements
                        // directly inside group elements of this receipt. Example: a receipt with
                        // 10 direct children, two of them groups holding 8 lines each, gives
                        // Max(10, 16) = 16 slots. That is enough for every nested line, where the
                        // child count alone would be too small.
                        int groupLineSize = Math.Max(getAllReports.ChildNodes.Count, getAllReports.SelectNodes(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString() + "/" + QBSalesReceiptList.SalesReceiptLineRet.ToString()).Count);
                        // Every array on this object is allocated below, before the child loop
                        // runs. The loop writes into them by slot index and never resizes them.
                        othSalesReceiptList = new SalesReceiptList();
                        // Every per-line array is sized by the number of direct children of the
                        // receipt element. Each line or group is one child, so the count is an
                        // upper bound on how many lines or groups one receipt can hold. For
                        // example, a receipt with 20 children, 3 of them lines, gets 20-slot
                        // arrays with slots 0 to 2 filled and the rest left null. Null in a slot
                        // means "no value", not zero. The GroupLine arrays get groupLineSize
                        // slots, enough for every line nested in the receipt's groups.
                        othSalesReceiptList.Amount = new decimal?[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.Desc = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.GroupDesc = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.GroupLineAmount = new decimal?[groupLineSize];
                        othSalesReceiptList.GroupLineDesc = new string[groupLineSize];
                        othSalesReceiptList.GroupLineQuantity = new decimal?[groupLineSize];
                        othSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        othSalesReceiptList.GroupLineUOM = new string[groupLineSize];
                        othSalesReceiptList.GroupTxnLineID = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.GroupLineItemFullName = new string[groupLineSize];
                        othSalesReceiptList.GroupLineSalesTaxCodeFullName = new string[groupLineSize];
                        othSalesReceiptList.GroupLineOther1 = new string[groupLineSize];
                        othSalesReceiptList.GroupLineOther2 = new string[groupLineSize];
                        // This array records, for each nested line slot, the group slot that line
                        // came from. Because it is int?, slots past the last nested line stay null
                        // rather than pointing at group 0.
                        othSalesReceiptList.GroupLineGroupIndex = new int?[groupLineSize];
                        othSalesReceiptList.GroupLineOverrideUOM = new string[groupLineSize];
                        othSalesReceiptList.GroupLineRate = new decimal?[groupLineSize];

                        // These arrays are sized the same way as the others of their kind, so
                        // the same slot index can be used across all of them.
                        othSalesReceiptList.GroupLineServiceDate = new string[groupLineSize];
                        othSalesReceiptList.GroupLineTxnLineID = new string[groupLineSize];
                        // The group-level arrays, from GroupQuantity through ItemGroupFullName and
                        // including GroupDesc and GroupTxnLineID, are indexed by
                        // salesReceiptLineGroup. The nested-line arrays are indexed by
                        // salesReceiptLineRet.
                        othSalesReceiptList.GroupQuantity = new decimal?[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.IsPrintItemsInGroup = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.Other1 = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.Other2 = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.OverrideUOMFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.ItemFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.ItemGroupFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.Quantity = new decimal?[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.Rate = new decimal?[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.LineClassRefFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.InventorySiteRefFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.SalesTaxCodeFullName = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.ServiceDate = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.TxnLineID = new string[getAllReports.ChildNodes.Count];
                        othSalesReceiptList.UOM = new string[getAllReports.ChildNodes.Count];

                        // Each child is tested against every tag name with separate if statements,
                        // not else-if. A child whose name matches none of them is ignored. If a
                        // single-valued element appears twice, the later one overwrites the
                        // earlier value.
                        foreach (XmlNode getallNodeInformation in getAllReports.ChildNodes)
                        {
                            if (getallNodeInformation.Name.Equals(BriveVel.QBSalesReceiptList.TxnID.ToString()))
                            {
                                // InnerText joins all text beneath the node, so the stored value
                                // is the element's full text content.
                                othSalesReceiptList.TxnID = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.TxnNumber.ToString()))
                            {
                                othSalesReceiptList.TxnNumber = getallNodeInformation.InnerText;
                            }
                            // Only the customer reference keeps its ListID as well as its
                            // FullName. The other reference elements below keep just FullName.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.ListID.ToString()))
                                    {
                                        othSalesReceiptList.CustomerListID = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.CustomerRefFullName = getAllchildInformation.InnerText;
                                    }
                                }

                            }
                            // At this level ClassRef fills the receipt's ClassRefFullName. The
                            // same tag inside a line element goes to LineClassRefFullName instead.
                            // Nesting depth, not the tag, decides where a value lands.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.ClassRefFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.TemplateRefFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // The date text is parsed with the current culture. A region whose
                            // English name is exactly "United States" gets month-first output, and
                            // any other region gets day-first output.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(getallNodeInformation.InnerText);
                                    if (CurrentDateFormat == "United States")
                                    {
                                        // In a custom .NET format the "/" character stands for the
                                        // current culture's date separator. The output therefore
                                        // uses that separator, not necessarily a slash.
                                        othSalesReceiptList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        othSalesReceiptList.TxnDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch covers any parse failure, for example
                                    // unrecognised text. The original string is then stored
                                    // unchanged, so TxnDate holds either a reformatted date or the
                                    // source text.
                                    othSalesReceiptList.TxnDate = getallNodeInformation.InnerText;
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.RefNumber.ToString()))
                            {
                                othSalesReceiptList.RefNumber = getallNodeInformation.InnerText;
                            }

                            // Only Addr1, Addr2, City, State, PostalCode and Country are read from
                            // the bill address. Any other address children are skipped.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.BillAddress.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        othSalesReceiptList.Addr1 = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        othSalesReceiptList.Addr2 = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        othSalesReceiptList.City = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        othSalesReceiptList.State = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        othSalesReceiptList.PostalCode = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        othSalesReceiptList.Country = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // The ship address uses the same child tag names as the bill address
                            // but fills the Ship-prefixed properties. The parent element alone
                            // decides which set a value goes to.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Addr1.ToString()))
                                    {
                                        othSalesReceiptList.ShipAddr1 = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Addr2.ToString()))
                                    {
                                        othSalesReceiptList.ShipAddr2 = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.City.ToString()))
                                    {
                                        othSalesReceiptList.ShipCity = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.State.ToString()))
                                    {
                                        othSalesReceiptList.ShipState = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.PostalCode.ToString()))
                                    {
                                        othSalesReceiptList.ShipPostalCode = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Country.ToString()))
                                    {
                                        othSalesReceiptList.ShipCountry = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // IsPending, like IsToBePrinted, IsToBeEmailed and IsTaxIncluded
                            // below, is stored as the element's text. It is not converted to a
                            // boolean.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.IsPending.ToString()))
                            {
                                othSalesReceiptList.IsPending = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.CheckNumber.ToString()))
                            {
                                othSalesReceiptList.CheckNumber = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.PaymentMethodRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.PaymentMethodRefFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // DueDate follows the same parse, region check and fallback as
                            // TxnDate.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(getallNodeInformation.InnerText);
                                    if (CurrentDateFormat == "United States")
                                    {
                                        othSalesReceiptList.DueDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        othSalesReceiptList.DueDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    othSalesReceiptList.DueDate = getallNodeInformation.InnerText;
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.SalesRepRefFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // ShipDate is handled exactly like the other header dates. An
                            // unparsable value is kept as raw text.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(getallNodeInformation.InnerText);
                                    if (CurrentDateFormat == "United States")
                                    {
                                        othSalesReceiptList.ShipDate = dt.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        othSalesReceiptList.ShipDate = dt.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    othSalesReceiptList.ShipDate = getallNodeInformation.InnerText;
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.ShipMethodRefFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.FOB.ToString()))
                            {
                                othSalesReceiptList.FOB = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.ItemSalesTaxFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // The tax percentage is stored as text without parsing. Its format is
                            // left to whatever reads the property.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.SalesTaxPercentage.ToString()))
                            {
                                othSalesReceiptList.SalesTaxPercentage = getallNodeInformation.InnerText;
                            }
                            // Unlike line amounts, this conversion is not wrapped in try. A
                            // non-numeric or empty total throws a FormatException out of the
                            // method, and receipts added before this one stay in the collection.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.TotalAmount.ToString()))
                            {
                                // Invariant culture means "." is the decimal separator on every
                                // machine. For example, "12.50" becomes 12.50m even where the
                                // regional settings use a comma.
                                othSalesReceiptList.TotalAmount = Convert.ToDecimal(getallNodeInformation.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.CurrencyFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.Memo.ToString()))
                            {
                                othSalesReceiptList.Memo = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.CustomerMsgFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.IsToBePrinted.ToString()))
                            {
                                othSalesReceiptList.IsToBePrinted = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.IsToBeEmailed.ToString()))
                            {
                                othSalesReceiptList.IsToBeEmailed = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.IsTaxIncluded.ToString()))
                            {
                                othSalesReceiptList.IsTaxIncluded = getallNodeInformation.InnerText;
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.CustomerSalesTaxFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.DepositToAccountRef.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                    {
                                        othSalesReceiptList.DepositToAccountFullName = getAllchildInformation.InnerText;
                                    }
                                }
                            }
                            // Header-level Other is a single string. Other1 and Other2 inside
                            // lines are per-slot arrays.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.Other.ToString()))
                            {
                                othSalesReceiptList.Other = getallNodeInformation.InnerText;
                            }
                            // Each plain line element fills slot salesReceiptLine across the line
                            // arrays. Fields missing from the element leave that slot null in the
                            // matching arrays.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                            {
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters keep only their first
                                        // 36, with trailing spaces trimmed. For example, a
                                        // 40-character ID loses its last 4 characters. IDs of 36
                                        // or fewer are stored untrimmed.
                                        if (getAllchildInformation.InnerText.Length > 36)
                                        {
                                            othSalesReceiptList.TxnLineID[salesReceiptLine] = getAllchildInformation.InnerText.Remove(36, (getAllchildInformation.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            othSalesReceiptList.TxnLineID[salesReceiptLine] = getAllchildInformation.InnerText;
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Item names longer than 25 characters are cut to
                                                // the first 25 and trimmed. A 30-character name
                                                // keeps characters 0 to 24, and a name of exactly 25
                                                // characters is kept as it is.
                                                if (getChildchildInformation.InnerText.Length > 25)
                                                {
                                                    othSalesReceiptList.ItemFullName[salesReceiptLine] = getChildchildInformation.InnerText.Remove(25, (getChildchildInformation.InnerText.Length - 25)).Trim();
                                                }
                                                else
                                                {
                                                    othSalesReceiptList.ItemFullName[salesReceiptLine] = getChildchildInformation.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        othSalesReceiptList.Desc[salesReceiptLine] = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If the quantity text fails to parse, the empty catch
                                            // leaves the slot null. A missing or bad quantity
                                            // cannot be told apart from an absent one.
                                            othSalesReceiptList.Quantity[salesReceiptLine] = Convert.ToDecimal(getAllchildInformation.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is copied as text into the same slot
                                        // as the rest of this line.
                                        othSalesReceiptList.UOM[salesReceiptLine] = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Only the FullName of the override unit set is kept
                                                // for the line.
                                                othSalesReceiptList.OverrideUOMFullName[salesReceiptLine] = getChildchildInformation.InnerText;
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // The rate is parsed the same way as quantity:
                                            // invariant culture, with a null slot on failure.
                                            othSalesReceiptList.Rate[salesReceiptLine] = Convert.ToDecimal(getAllchildInformation.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // Line-level class names go to LineClassRefFullName,
                                                // keeping them apart from the receipt's header
                                                // class.
                                                othSalesReceiptList.LineClassRefFullName[salesReceiptLine] = getChildchildInformation.InnerText;
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // The line amount is parsed with invariant culture. A
                                            // failure leaves the slot null and does not affect the
                                            // receipt total read earlier.
                                            othSalesReceiptList.Amount[salesReceiptLine] = Convert.ToDecimal(getAllchildInformation.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                othSalesReceiptList.InventorySiteRefFullName[salesReceiptLine] = getChildchildInformation.InnerText;
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // The service date is re-rendered by the same region
                                            // check as the header dates. If parsing fails, the raw
                                            // text is stored in the slot.
                                            DateTime dt = Convert.ToDateTime(getAllchildInformation.InnerText);
                                            if (CurrentDateFormat == "United States")
                                            {
                                                othSalesReceiptList.ServiceDate[salesReceiptLine] = dt.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                othSalesReceiptList.ServiceDate[salesReceiptLine] = dt.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            othSalesReceiptList.ServiceDate[salesReceiptLine] = getAllchildInformation.InnerText;
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The tax code FullName is stored per line in the
                                                // same slot index.
                                                othSalesReceiptList.SalesTaxCodeFullName[salesReceiptLine] = getChildchildInformation.InnerText;
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                    {
                                        // Line Other1 and Other2 values land in the current line
                                        // slot.
                                        othSalesReceiptList.Other1[salesReceiptLine] = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                    {
                                        othSalesReceiptList.Other2[salesReceiptLine] = getAllchildInformation.InnerText;
                                    }

                                }
                                // The counter moves on after every line element, even one with no
                                // recognised fields. Slot i therefore always matches the i-th
                                // plain line element of the receipt.
                                salesReceiptLine++;
                            }
                            // A group element fills the group arrays at slot
                            // salesReceiptLineGroup. The line elements inside it fill the
                            // GroupLine arrays instead.
                            if (getallNodeInformation.Name.Equals(QBSalesReceiptList.SalesReceiptLineGroupRet.ToString()))
                            {
                                // This counter numbers the member lines of all the groups and
                                // carries on from the previous group element.
                                foreach (XmlNode getAllchildInformation in getallNodeInformation.ChildNodes)
                                {
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                    {
                                        if (getAllchildInformation.InnerText.Length > 36)
                                        {
                                            // Group line IDs use the same 36-character cut as
                                            // plain lines.
                                            othSalesReceiptList.GroupTxnLineID[salesReceiptLineGroup] = getAllchildInformation.InnerText.Remove(36, (getAllchildInformation.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            othSalesReceiptList.GroupTxnLineID[salesReceiptLineGroup] = getAllchildInformation.InnerText;
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                            {
                                                // The group's item name is stored in full. Unlike
                                                // line item names, it is not cut to 25 characters.
                                                othSalesReceiptList.ItemGroupFullName[salesReceiptLineGroup] = getChildchildInformation.InnerText;
                                            }
                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                    {
                                        // A Desc directly under the group becomes GroupDesc. A
                                        // Desc inside one of its nested lines goes to
                                        // GroupLineDesc at the member slot.
                                        othSalesReceiptList.GroupDesc[salesReceiptLineGroup] = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group quantity is parsed with invariant culture.
                                            // A failure leaves the group slot null.
                                            othSalesReceiptList.GroupQuantity[salesReceiptLineGroup] = Convert.ToDecimal(getAllchildInformation.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // The print-items flag is kept as text for the group slot.
                                        othSalesReceiptList.IsPrintItemsInGroup[salesReceiptLineGroup] = getAllchildInformation.InnerText;
                                    }
                                    if (getAllchildInformation.Name.Equals(QBSalesReceiptList.SalesReceiptLineRet.ToString()))
                                    {
                                        // Each nested line is read field by field into the
                                        // GroupLine arrays at slot salesReceiptLineRet, using the
                                        // same rules as a plain line.
                                        foreach (XmlNode getChildchildInformation in getAllchildInformation.ChildNodes)
                                        {
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.TxnLineID.ToString()))
                                            {
                                                if (getChildchildInformation.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs are cut to 36 characters, matching
                                                    // plain and group IDs.
                                                    othSalesReceiptList.GroupLineTxnLineID[salesReceiptLineRet] = getChildchildInformation.InnerText.Remove(36, (getChildchildInformation.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    othSalesReceiptList.GroupLineTxnLineID[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode getChildGrandChildInformation in getChildchildInformation.ChildNodes)
                                                {
                                                    if (getChildGrandChildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        if (getChildGrandChildInformation.InnerText.Length > 25)
                                                        {
                                                            // Nested item names use the same 25-character cut as
                                                            // plain line item names.
                                                            othSalesReceiptList.GroupLineItemFullName[salesReceiptLineRet] = getChildGrandChildInformation.InnerText.Remove(25, (getChildGrandChildInformation.InnerText.Length - 25)).Trim();
                                                        }
                                                        else
                                                        {
                                                            othSalesReceiptList.GroupLineItemFullName[salesReceiptLineRet] = getChildGrandChildInformation.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Desc.ToString()))
                                            {
                                                // The nested line's description fills the member
                                                // slot, separate from the group's own GroupDesc.
                                                othSalesReceiptList.GroupLineDesc[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A bad nested quantity leaves its slot null, as on
                                                    // plain lines.
                                                    othSalesReceiptList.GroupLineQuantity[salesReceiptLineRet] = Convert.ToDecimal(getChildchildInformation.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure goes in the
                                                // member slot.
                                                othSalesReceiptList.GroupLineUOM[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode getChildGrandChildInformation in getChildchildInformation.ChildNodes)
                                                {
                                                    if (getChildGrandChildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // Only the FullName of the nested line's override
                                                        // unit set is kept.
                                                        othSalesReceiptList.GroupLineOverrideUOM[salesReceiptLineRet] = getChildGrandChildInformation.InnerText;
                                                    }
                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested rate is parsed with invariant culture,
                                                    // and a failure leaves it null.
                                                    othSalesReceiptList.GroupLineRate[salesReceiptLineRet] = Convert.ToDecimal(getChildchildInformation.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }

                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested amount is handled like a plain line
                                                    // amount. A parse failure leaves the slot null.
                                                    othSalesReceiptList.GroupLineAmount[salesReceiptLineRet] = Convert.ToDecimal(getChildchildInformation.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates use the same region-based
                                                    // format and the same raw-text fallback as every
                                                    // other date here.
                                                    DateTime dt = Convert.ToDateTime(getChildchildInformation.InnerText);
                                                    if (CurrentDateFormat == "United States")
                                                    {
                                                        othSalesReceiptList.GroupLineServiceDate[salesReceiptLineRet] = dt.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        othSalesReceiptList.GroupLineServiceDate[salesReceiptLineRet] = dt.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    othSalesReceiptList.GroupLineServiceDate[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                                }
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode getChildGrandChildInformation in getChildchildInformation.ChildNodes)
                                                {
                                                    if (getChildGrandChildInformation.Name.Equals(QBSalesReceiptList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code FullName is stored per
                                                        // member slot.
                                                        othSalesReceiptList.GroupLineSalesTaxCodeFullName[salesReceiptLineRet] = getChildGrandChildInformation.InnerText;
                                                    }
                                                }
                                            }
                                            // These writes use the member counter
                                            // salesReceiptLineRet, like the member line's other
                                            // fields.
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Other1.ToString()))
                                            {
                                                othSalesReceiptList.GroupLineOther1[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                            }
                                            if (getChildchildInformation.Name.Equals(QBSalesReceiptList.Other2.ToString()))
                                            {
                                                othSalesReceiptList.GroupLineOther2[salesReceiptLineRet] = getChildchildInformation.InnerText;
                                            }

                                        }
                                        // Recording the group slot lets a reader rebuild the
                                        // nesting from the flat arrays. Example: group 0 holding 2
                                        // lines and group 1 holding 3 lines give
                                        // GroupLineGroupIndex [0, 0, 1, 1, 1], with the member
                                        // counter ending at 5.
                                        othSalesReceiptList.GroupLineGroupIndex[salesReceiptLineRet] = salesReceiptLineGroup;
                                        // The member counter is advanced only for nested line
                                        // elements. Other group children, such as Desc or
                                        // Quantity, do not consume a member slot.
                                        salesReceiptLineRet++;

                                    }


                                }
                                // The group counter moves on after all of this group's children
                                // have been read. Every nested line written above is therefore
                                // tagged with this group's slot.
                                salesReceiptLineGroup++;
                            }
                        }
                        // The finished receipt is appended to this collection straight away. A
                        // later cancellation or exception does not remove it.
                        Add(othSalesReceiptList);
                    }
                    else
                    {
                        // Returning here skips RemoveAll and the normal return. The caller gets
                        // null, while receipts added earlier in this call remain in the
                        // collection.
                        return null;
                    }
                }
                // The parsed objects hold strings read through InnerText. Clearing the document's
                // nodes here does not change any value already copied into them.
                outputXMLDoc.RemoveAll();
            }
            // The collection itself is returned. Nothing in this method clears it first, so
            // receipts from this call follow any it already held.
            return this;

        }
    }
}
