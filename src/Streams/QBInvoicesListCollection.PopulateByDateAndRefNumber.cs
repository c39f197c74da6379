/*
 * Runs an invoice query through QBCommonUtilities.GetListFromQuickBook with the file name, two
 * dates and two reference numbers. Each InvoiceRet element in the returned XML becomes one
 * InvoicesList record appended to this collection. Header fields are copied as text, with dates
 * reformatted by region and amounts parsed as invariant decimals. Plain lines, line groups and the
 * lines nested in groups fill indexed members through three per-invoice counters. A background
 * worker on the open TransactionImporter form is polled between invoices, and a cancel makes the
 * method return null.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
namespace Streams
{
    /// <summary>
    /// Summary description for QBInvoicesListCollection.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Holds the raw response of the most recent query that returned data; an empty response
        /// leaves the previous value in place.
        /// </summary>

        #region Populate Invoices List from QuickBooks
        /// <summary>
        /// Populate the Invoices collection from QuickBooks
        /// </summary>
        /// <returns></returns>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            // The initial value is overwritten at once by the query result, so only the returned
            // string decides whether the parse below runs.
            string resXmlData = string.Empty;
            // An empty response skips all parsing, so the collection comes back unchanged rather
            // than null.
            resXmlData = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate,FromRefnum,ToRefnum);
            // A fresh InvoicesList is assigned to this variable for each invoice, so no header
            // field or line slot carries over from the previous invoice.
            InvoicesList InvoicesListObj;
            // The cast below requires the form registered under that name to be of this type; a
            // form of another type under the same name raises an InvalidCastException.
            TransactionImporter.TransactionImporter objTransactionImporter;
            // The TransactionImporter form must be open; its background worker is what carries the
            // cancel request into this loop.
            objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method never reports progress
            // or sets a result, so the cancel flag is its single link to the form.
            BackgroundWorker worker = objTransactionImporter.backgroundWorkerQBItemLoader;
            // The document is local to this call and holds the parsed tree only while the loop
            // runs; nodes read from it are used only to copy their text into records.
            XmlDocument xDoc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities named in the
            // response.
            xDoc.XmlResolver = null;
            // The region is read once per call, so every date in one batch uses the same
            // month-first or day-first choice even if the setting changes mid-run.
            string strCultureInfo = string.Empty;
            // The region's English name chooses the date layout for every date field below. Only
            // the exact text "United States" gives month-first; any other name gives day-first.
            strCultureInfo = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // If the response XML is not empty
            // Then pouplate all the items in a collection
            if (resXmlData != string.Empty)
            {
                // LoadXml throws an XmlException on text that is not well-formed. That exception
                // leaves the method before XmlFileData is updated and before any record is added.
                xDoc.LoadXml(resXmlData);
                // Set only after LoadXml has succeeded, so this method never stores text that
                // failed to parse, even if an invoice later throws on a bad amount.
                XmlFileData = resXmlData;
                // GetElementsByTagName matches InvoiceRet elements at any depth, not only direct
                // children of the response root.
                XmlNodeList custRetNodeList = xDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                // Invoices are handled in document order, and each becomes one collection entry in
                // that order. An InvoiceRet with none of the expected children still yields a
                // record, with every member left as constructed.
                foreach (XmlNode custRetNode in custRetNodeList)
                {
                    // Cancellation is checked once per invoice, so the invoice being parsed is
                    // always finished before the request is seen.
                    if (worker.CancellationPending == false)
                    {
                        // i counts the InvoiceLineRet children and j the InvoiceLineGroupRet
                        // children of this invoice. Both start at zero for each invoice and index
                        // that invoice's per-line arrays.
                        int i = 0;
                        int j = 0;
                        // All three counters are reset for each invoice, so slot numbering starts
                        // again at zero in every record; within one invoice, k runs across all of
                        // its groups.
                        int k = 0;
                        // Create a new instance of InvoicesList
                        InvoicesListObj = new InvoicesList();
                        // Each child is tested against every field name. When the same element
                        // name appears more than once, the last one read wins for single-valued
                        // fields.
                        foreach (XmlNode node in custRetNode.ChildNodes)
                        {
                            // String.Equals compares ordinally and case-sensitively against the
                            // enum member name. An element with a namespace prefix carries that
                            // prefix in Name and so matches no branch. Text and comment children
                            // have names such as #text and are passed over.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // Single-valued header fields are copied straight from InnerText.
                                // No field is required, so a missing element leaves the member as
                                // it was after construction.
                                InvoicesListObj.TxnID = node.InnerText;
                            }
                            // Any element whose name ends with TxnNumber matches here, not only an
                            // exact match.
                            if (node.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                InvoicesListObj.TxnNumber = node.InnerText;
                            }
                            // Of the header reference elements, only CustomerRef keeps both ListID
                            // and FullName; every other header reference below keeps just
                            // FullName.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        InvoicesListObj.CustomerListID = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.CustomerFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // The reference's children are scanned and only FullName is copied, so
                            // a ClassRef that has only a ListID leaves ClassFullName unchanged.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.ClassFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.ARAccountFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.TemplateFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // The date is parsed with the current culture. If it parses, it is
                            // rewritten as MM/dd/yyyy or dd/MM/yyyy; for the 7th of March that
                            // gives 03/07 or 07/03. If it does not parse, the raw text is kept.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                // A source text with a time of day loses that part, because both
                                // output formats carry only day, month and a four-digit year.
                                try
                                {
                                    DateTime strDate;
                                    // An empty element gives an empty InnerText.
                                    // Convert.ToDateTime throws FormatException on it, so the
                                    // catch stores the empty string.
                                    strDate = Convert.ToDateTime(node.InnerText);
                                    // This is an exact, case-sensitive comparison with the English
                                    // name read once above, so a name with any other spelling
                                    // takes the day-first branch.
                                    if (strCultureInfo == "United States")
                                    {
                                        InvoicesListObj.TxnDate = strDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // In a custom format the slash is replaced by the current
                                        // culture's date separator. A region that uses a dot
                                        // therefore gets 07.03 rather than 07/03 for the 7th of
                                        // March.
                                        InvoicesListObj.TxnDate = strDate.ToString("dd/MM/yyyy");

                                    }
                                }
                                catch
                                {
                                    // The bare catch handles every exception from the parse. The
                                    // stored value is either a reformatted date or the element's
                                    // exact text, and nothing in the record records which.
                                    InvoicesListObj.TxnDate = node.InnerText;
                                }
                            }
                            // RefNumber is stored as text with no length cut or trim, unlike the
                            // line IDs and item names further down.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                InvoicesListObj.RefNumber = node.InnerText;
                            }
                            // Only the six named children are read from the billing address; any
                            // other child of this element matches no branch and is ignored.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListObj.Addr1 = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListObj.Addr2 = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListObj.City = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListObj.State = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListObj.PostalCode = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListObj.Country = xmlnode.InnerText;
                                    }
                                }
                            }
                            // This matches the same child names as BillAddress but writes the
                            // ship-prefixed members, so the two addresses stay separate although
                            // they share enum names.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListObj.shipAddr1 = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListObj.ShipAddr2 = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListObj.ShipCity = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListObj.ShipState = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListObj.ShipPostalCode = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListObj.ShipCountry = xmlnode.InnerText;
                                    }
                                }
                            }
                            // Flag elements such as this one stay as their raw text and are not
                            // converted to bool, so the record holds whatever string the element
                            // carried.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                InvoicesListObj.ISPending = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                InvoicesListObj.IsFinanceCharge = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                InvoicesListObj.PONumber = node.InnerText;
                            }
                            
                            // TermsRef, SalesRepRef, ShipMethodRef and the later reference
                            // elements use the same scan of children, copying only FullName.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.TermsFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // Follows the same parse-and-reformat rule as TxnDate, with the raw
                            // text kept if parsing fails.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                
                                try
                                {
                                    DateTime strDate;
                                    strDate = Convert.ToDateTime(node.InnerText);
                                    if (strCultureInfo == "United States")
                                    {
                                        InvoicesListObj.DueDate = strDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListObj.DueDate = strDate.ToString("dd/MM/yyyy");
                                    }
                                    
                                }
                                catch
                                {
                                    // As with TxnDate, an unparseable or empty due date is kept
                                    // exactly as given, so this member may hold either format.
                                    InvoicesListObj.DueDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.SalesRepFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                InvoicesListObj.FOB = node.InnerText;
                            }
                            // Follows the same parse-and-reformat rule as TxnDate.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                
                                
                                try
                                {
                                    DateTime strDate;
                                    strDate = Convert.ToDateTime(node.InnerText);
                                    if (strCultureInfo == "United States")
                                    {
                                        InvoicesListObj.ShipDate = strDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListObj.ShipDate = strDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The fallback keeps the raw ship-date text, so callers cannot
                                    // assume the value matches the region's layout.
                                    InvoicesListObj.ShipDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.ShipMethodFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                InvoicesListObj.Memo = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.ItemSalesTaxFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays as text, while the amount fields below
                            // become decimals; a percentage that is not a number cannot fail here.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                InvoicesListObj.SalesTaxPercentage = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Convert.ToDecimal uses the invariant culture. Text that does not
                                // parse throws out of this method, because these header amounts
                                // have no catch.
                                InvoicesListObj.AppliedAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // This uses the same throwing invariant parse as AppliedAmount. An
                            // empty BalanceRemaining element raises FormatException and ends the
                            // whole call. Invoices already added stay in the collection, and this
                            // one is not added.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                InvoicesListObj.BalanceRemaining = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.CurrencyFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // The invariant culture reads a point as the decimal separator, so the
                            // text 1.25 becomes 1.25 whatever the machine's region.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                InvoicesListObj.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The home-currency balance goes through the same throwing conversion,
                            // so bad text here also stops the call.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                InvoicesListObj.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // IsPaid stays as raw text, like the other flags.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                InvoicesListObj.IsPaid = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.CustomerMsgFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                InvoicesListObj.IsToBePrinted = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                InvoicesListObj.IsToBeEmailed = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                InvoicesListObj.IsTaxIncluded = node.InnerText;
                            }
                            // The invoice-level tax code keeps only FullName and is separate from
                            // the per-line SalesTaxCodeRef values further down.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObj.CustomerSalesTaxCodeFullName = xmlnode.InnerText;
                                    }
                                }
                            }
                            // This uses the throwing invariant conversion, unlike the line amounts
                            // further down, which ignore parse errors.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                InvoicesListObj.SuggestedDiscountAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Follows the same parse-and-reformat rule as TxnDate.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                
                                try
                                {
                                    DateTime strDate;
                                    strDate = Convert.ToDateTime(node.InnerText);
                                    if (strCultureInfo == "United States")
                                    {
                                        InvoicesListObj.SuggestedDiscountDate = strDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesListObj.SuggestedDiscountDate = strDate.ToString("dd/MM/yyyy");

                                    }
                                }
                                catch
                                {
                                    // An unparseable discount date keeps its raw text, as with the
                                    // other header dates.
                                    InvoicesListObj.SuggestedDiscountDate = node.InnerText;
                                }
                            }
                            // Other is copied as plain text with no cut or trim.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                InvoicesListObj.Other = node.InnerText;
                            }
                            // Only a single LinkTxnID is kept. If there are several LinkedTxn
                            // elements, the last one overwrites the earlier ones.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    // This TxnID is matched only among LinkedTxn's children, so it
                                    // never overwrites the invoice's own TxnID read earlier.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        InvoicesListObj.LinkTxnID = xmlnode.InnerText;
                                    }
                                }
                            }
                            // Each InvoiceLineRet fills slot i of the line arrays, and i advances
                            // once per line element even if none of its children match.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // A line's children are scanned in order; if a child name repeats
                                // inside one line, slot i keeps the last value.
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // The line ID is cut to its first 36 characters and then
                                        // trimmed. For example, a 40-character value keeps
                                        // characters 0 to 35, and any trailing spaces in that part
                                        // are dropped.
                                        if (xmlnode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) keeps the same characters as
                                            // Substring(0, 36). Trim then strips leading as well
                                            // as trailing whitespace from what remains.
                                            InvoicesListObj.TxnLineID[i] = xmlnode.InnerText.Remove(36, xmlnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Values of 36 characters or fewer are stored
                                            // untouched, so surrounding whitespace is kept only in
                                            // this branch.
                                            InvoicesListObj.TxnLineID[i] = xmlnode.InnerText;
                                        }
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names longer than 159 characters are cut to
                                                // 159 and trimmed. Shorter names are stored as they
                                                // are, untrimmed.
                                                if (xmlchildnode.InnerText.Length > 159)
                                                {
                                                    // Remove(159, Length - 159) keeps characters 0 to
                                                    // 158; for example, a 170-character name loses its
                                                    // last 11 characters before the trim.
                                                    InvoicesListObj.ItemFullName[i] = xmlchildnode.InnerText.Remove(159, xmlchildnode.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesListObj.ItemFullName[i] = xmlchildnode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Desc has no length cut, unlike the line ID and the item
                                    // name.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListObj.Desc[i] = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // A quantity that fails to parse is skipped, so the slot
                                        // keeps whatever the InvoicesList constructor put there.
                                        try
                                        {
                                            // The invariant culture reads a point as the decimal
                                            // separator, so 2.5 is two and a half whatever the
                                            // machine's region.
                                            InvoicesListObj.Quantity[i] = Convert.ToDecimal(xmlnode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        // The UnitOfMeasure element is stored in UOM slot i as
                                        // plain text, with no check against the override set
                                        // below.
                                        InvoicesListObj.UOM[i] = xmlnode.InnerText;
                                    }
                                    
                                    // Only the override set's FullName is kept, in slot i, next to
                                    // the line's own unit text.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObj.OverrideUOMFullName[i] = xmlchildnode.InnerText;
                                            }
                                        }
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        // A rate that does not parse is ignored, the same as
                                        // Quantity.
                                        try
                                        {
                                            InvoicesListObj.Rate[i] = Convert.ToDecimal(xmlnode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // Amount is stored as given and not recomputed from Quantity
                                    // and Rate. A line with quantity 2 and rate 5.00 keeps
                                    // whatever the Amount element holds, whether or not that is
                                    // 10.00.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListObj.Amount[i] = Convert.ToDecimal(xmlnode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site is another reference that keeps only
                                    // FullName, written to slot i.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObj.InventorySiteRefFullName[i] = xmlchildnode.InnerText;
                                            }
                                        }
                                    }
                                    // Follows the same date rule as the header dates, applied to
                                    // slot i.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {

                                        try
                                        {
                                            DateTime strDate;
                                            // This is parsed with the current culture like the
                                            // header dates; the region name read once per call
                                            // picks the output order.
                                            strDate = Convert.ToDateTime(xmlnode.InnerText);
                                            if (strCultureInfo == "United States")
                                            {
                                                InvoicesListObj.ServiceDate[i] = strDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                InvoicesListObj.ServiceDate[i] = strDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            // A service date that fails to parse keeps its raw
                                            // text in slot i, so the line arrays can mix formats.
                                            InvoicesListObj.ServiceDate[i] = xmlnode.InnerText;
                                        }
                                    }
                                    // The per-line tax code keeps only FullName in slot i and is
                                    // separate from the invoice-level CustomerSalesTaxCodeRef.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObj.SalesTaxCodeFullName[i] = xmlchildnode.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are plain per-line text with no cut or
                                    // trim.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        InvoicesListObj.Other1[i] = xmlnode.InnerText;
                                    }
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        InvoicesListObj.Other2[i] = xmlnode.InnerText;
                                    }
                                }
                                // The counter is incremented after all children are read, so every
                                // field of one line element lands in the same slot. For example,
                                // the third plain line of an invoice writes slot 2, even if groups
                                // appear between the lines.
                                i++;
                            }
                            // Each group fills slot j of the group arrays. k counts the lines
                            // inside the groups and carries on from the previous group.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // Group-level children are matched here. The same names inside a
                                // nested InvoiceLineRet are handled by the inner loop below and go
                                // to the GroupLine members instead.
                                foreach (XmlNode xmlnode in node.ChildNodes)
                                {
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Applies the same 36-character cut and trim as the single
                                        // line IDs.
                                        if (xmlnode.InnerText.Length > 36)
                                        {
                                            InvoicesListObj.GroupTxnLineID[j] = xmlnode.InnerText.Remove(36, xmlnode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Short group line IDs are stored untouched, matching
                                            // the plain-line rule.
                                            InvoicesListObj.GroupTxnLineID[j] = xmlnode.InnerText;
                                        }
                                    }

                                    // The group's item comes from ItemGroupRef rather than
                                    // ItemRef. Its FullName is stored in slot j without the
                                    // 159-character cut used for plain lines.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObj.ItemGroupFullName[j] = xmlchildnode.InnerText;
                                            }
                                        }
                                    }
                                    // A Desc directly under the group goes to GroupDesc[j], while
                                    // a Desc inside one of its lines goes to GroupLineDesc[k].
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListObj.GroupDesc[j] = xmlnode.InnerText;
                                    }
                                    // A group quantity that does not parse is skipped silently,
                                    // like the plain line quantity.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListObj.GroupQuantity[j] = Convert.ToDecimal(xmlnode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The group's unit text is stored in GroupUOM slot j, separate
                                    // from the units of its nested lines.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesListObj.GroupUOM[j]=xmlnode.InnerText;
                                    }
                                    // This is stored as raw text in slot j, like the header flags.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        InvoicesListObj.IsPrintItemsInGroup[j] = xmlnode.InnerText;
                                    }
                                    // A line nested in a group fills slot k of the GroupLine
                                    // arrays, so each group's lines follow those of the earlier
                                    // groups.
                                    if (xmlnode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Nested lines use their own loop variable, so their
                                        // fields never reach the group's slot j members.
                                        foreach (XmlNode xmlchildnode in xmlnode.ChildNodes)
                                        {
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // The same 36-character cut and trim as plain line
                                                // IDs applies here, written to GroupLineTxnLineID
                                                // slot k.
                                                if (xmlchildnode.InnerText.Length > 36)
                                                {
                                                    InvoicesListObj.GroupLineTxnLineID[k] = xmlchildnode.InnerText.Remove(36, xmlchildnode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesListObj.GroupLineTxnLineID[k] = xmlchildnode.InnerText;
                                                }
                                            }
                                            // The nested item name is stored whole, without the
                                            // 159-character cut applied to ItemFullName on plain
                                            // lines.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode xmlchildnode2 in xmlchildnode.ChildNodes)
                                                {
                                                    if (xmlchildnode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListObj.GroupLineItemFullName[k] = xmlchildnode2.InnerText;
                                                    }
                                                }
                                            }
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                InvoicesListObj.GroupLineDesc[k] = xmlchildnode.InnerText;
                                            }
                                            // A nested quantity that does not parse leaves slot k
                                            // unchanged, the same as the other quantities.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObj.GroupLineQuantity[k] = Convert.ToDecimal(xmlchildnode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                InvoicesListObj.GroupLineUOM[k] = xmlchildnode.InnerText;
                                            }
                                            
                                            
                                            // Only the override set's FullName is kept, in
                                            // GroupLineOverrideUOM slot k.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode xmlchildnode2 in xmlchildnode.ChildNodes)
                                                {
                                                    if (xmlchildnode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListObj.GroupLineOverrideUOM[k] = xmlchildnode2.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested Rate and Amount ignore text that does not
                                            // parse, so their slot k keeps its earlier value.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObj.GroupLineRate[k] = Convert.ToDecimal(xmlchildnode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObj.GroupLineAmount[k] = Convert.ToDecimal(xmlchildnode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Follows the same date rule as the header dates,
                                            // applied to slot k.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                
                                                try
                                                {
                                                    DateTime strDate;
                                                    // This is parsed with the current culture and
                                                    // reformatted with the per-call region choice; text
                                                    // that fails to parse is kept as it stands in slot
                                                    // k.
                                                    strDate = Convert.ToDateTime(xmlchildnode.InnerText);
                                                    if (strCultureInfo == "United States")
                                                    {
                                                        InvoicesListObj.GroupLineServiceDate[k] = strDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        InvoicesListObj.GroupLineServiceDate[k] = strDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    InvoicesListObj.GroupLineServiceDate[k] = xmlchildnode.InnerText;
                                                }
                                            }
                                            // The nested line's tax code keeps only FullName, in
                                            // slot k.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode xmlchildnode2 in xmlchildnode.ChildNodes)
                                                {
                                                    if (xmlchildnode2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListObj.GroupLineSalesTaxCodeFullName[k] = xmlchildnode2.InnerText;
                                                    }
                                                }
                                            }
                                            // These write slot k of the GroupLine Other1 and Other2
                                            // arrays, like the nested line's other fields.
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                InvoicesListObj.GroupLineOther1[k] = xmlchildnode.InnerText;
                                            }
                                            if (xmlchildnode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                InvoicesListObj.GroupLineOther2[k] = xmlchildnode.InnerText;
                                            }
                                        }
                                        // This links nested line k back to its group. With two
                                        // lines in the first group and three in the second, k runs
                                        // from 0 to 4 and the stored group indexes are 0, 0, 1, 1,
                                        // 1.
                                        InvoicesListObj.GroupLineGroupIndex[k] = j;
                                        // k advances once per nested line, even if none of its
                                        // fields matched.
                                        k++;
                                    }
                                }
                                // The counter is incremented once per group, after all of its
                                // children, so the group's own fields and the group index of its
                                // nested lines share the same j.
                                j++;
                            }
                        }
                        // The record is added only after all of its children have been read, so a
                        // cancel never adds a half-filled record.
                        this.Add(InvoicesListObj);
                    }
                    else
                    {
                        // Invoices already added during this call stay in the collection, but the
                        // caller receives null instead of the collection.
                        return null;
                    }
                }
                // Clears the parsed DOM once every invoice has been read.
                xDoc.RemoveAll();
            }
            // Returns this same instance, so each call adds to the records from earlier calls
            // instead of replacing them.
            return this;
        }
        #endregion

    }
}
