/*
 * Queries the QuickBooks company file for invoices, filtered by a ref-number range, a paid status
 * and an extra XML filter, and turns every InvoiceRet element of the reply into an InvoicesList
 * entry appended to this collection. The raw reply text is kept in XmlFileData before it is
 * parsed. Header fields are copied by tag name. Plain lines, line groups and the lines inside
 * groups are written into per-invoice arrays through three counters that restart for each invoice.
 * Dates are reformatted by region and money values are parsed with the invariant culture, while
 * the importer form's background worker is polled between invoices so a pending cancellation stops
 * the import.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
namespace Streams
{
    /// <summary>
    /// Mention the list name of Generic collection
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Declared global variable for assign xml format result from QBD
        /// </summary>

        /// <summary>
        /// This function is to populate the entities with its associated data from QBD
        /// </summary>
        /// <param name="QBFileName">QuickBooks company name</param>
        /// <param name="FromRefnum">From Invoice Number</param>
        /// <param name="ToRefnum">To Invoice Number</param>
        /// <param name="PaidStatus">Which Payment status need to be import</param>
        /// <param name="entityFilter">XML Request for the given Date Filter</param>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, string FromRefnum, string ToRefnum, string PaidStatus, string entityFilter)
        {
            // Holds the raw XML reply. The query below sends an InvoiceQueryRq built from the
            // company file name, the two ref-number bounds, the paid status and the entity filter,
            // all passed through exactly as the caller gave them.
            string strRequest = string.Empty;
            //Get XML result from company file
            strRequest = QBCommonUtilities.GetListFromQuickBookRefPaid("InvoiceQueryRq", QBFileName, FromRefnum, ToRefnum, PaidStatus, entityFilter);
            // Iteminfo is replaced with a fresh InvoicesList for each InvoiceRet, so no field
            // value or array slot filled for one invoice carries into the next.
            InvoicesList Iteminfo;
            // Looks up the open form registered under the name TransactionImporter. The form must
            // be open: if it is not, the lookup yields null and reading its worker on the next
            // line throws before any of the reply is parsed.
            TransactionImporter.TransactionImporter objTransaction = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker. The method reports no progress
            // through it and does not start or stop it.
            BackgroundWorker worker = objTransaction.backgroundWorkerQBItemLoader;
            // One XmlDocument serves the whole call. It is loaded once with the full reply and
            // emptied with RemoveAll after the last invoice has been read.
            XmlDocument XMLDoc = new XmlDocument();
            string Country = string.Empty;
            // Chosen once per call and reused for every date field below. The check compares the
            // English name of the current region with the literal "United States". Any other name
            // selects the day-first format.
            Country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // An empty reply skips all parsing and leaves XmlFileData as it was. The method then
            // returns the collection without adding any entries.
            if (strRequest != string.Empty)
            {
                //(3.19) - Load the result into XML
                XMLDoc.LoadXml(strRequest);
                // XmlFileData receives the complete reply text before any invoice is parsed. It
                // therefore also holds invoices that a later cancellation keeps out of the
                // collection.
                XmlFileData = strRequest;
                //Store SchemaName, XMLTag & XMLValue
                XmlNodeList nodeLst = XMLDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                //Load each entity into collection
                foreach (XmlNode accnode in nodeLst)
                {
                    // Cancellation is checked once per invoice, before that invoice is read, so an
                    // invoice already being parsed is always finished and added. On cancel the
                    // method returns null. Invoices added in earlier iterations stay in this
                    // collection, and the document is not cleared.
                    if (worker.CancellationPending != true)
                    {
                        // grnt counts InvoiceLineGroupRet elements, colCount counts top-level
                        // InvoiceLineRet elements, and lineCount counts the lines nested inside
                        // groups. All three restart at zero for each invoice, so every invoice
                        // fills its arrays from index 0.
                        int grnt = 0;
                        int colCount = 0;
                        int lineCount = 0;
                        Iteminfo = new InvoicesList();
                        // Each child of InvoiceRet is tested against every tag below with separate
                        // if statements rather than else-if chains. A child whose tag matches none
                        // of them is ignored. When the same tag appears twice, the later one
                        // overwrites the earlier value.
                        foreach (XmlNode eNode in accnode.ChildNodes)
                        {
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                //use xml tag name, to assign XML value into correct object property
                                Iteminfo.TxnID = eNode.InnerText;
                            }
                            // Unlike the other header tags, this one is matched by suffix with
                            // EndsWith. Any child tag whose name ends in TxnNumber therefore fills
                            // TxnNumber, and the last such tag in document order wins.
                            if (eNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                //use xml tag name, to assign XML value into correct object property
                                Iteminfo.TxnNumber = eNode.InnerText;
                            }
                            // Reference elements are read one level deeper, through their
                            // children. For CustomerRef both the ListID and the FullName are kept;
                            // the other header references below keep only FullName.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                        Iteminfo.CustomerListID = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.CustomerFullName = childNode.InnerText;
                                }
                            }
                            // Only the FullName child of ClassRef is read. A ClassRef without a
                            // FullName child leaves ClassFullName unset.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.ClassFullName = childNode.InnerText;
                                }
                            }
                            // Same FullName-only pattern as ClassRef. Any ListID inside
                            // ARAccountRef is not copied.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.ARAccountFullName = childNode.InnerText;
                                }
                            }
                            // TemplateRef follows the same FullName-only rule. Every other header
                            // reference below, up to CustomerSalesTaxCodeRef, is handled the same
                            // way.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.TemplateFullName = childNode.InnerText;
                                }
                            }
                            // The text is parsed with Convert.ToDateTime, which reads it under the
                            // current culture. It is then written back month-first or day-first
                            // according to Country. For example, a date on the fifth day of the
                            // third month becomes 03/05/yyyy when Country is United States and
                            // 05/03/yyyy otherwise.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime d = Convert.ToDateTime(eNode.InnerText);
                                    if (Country == "United States")
                                        Iteminfo.TxnDate = d.ToString("MM/dd/yyyy");
                                    else
                                        Iteminfo.TxnDate = d.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Text that cannot be parsed as a date is stored exactly as
                                    // received. TxnDate can therefore hold either the reformatted
                                    // value or the raw reply text, and callers cannot tell which
                                    // from the type alone.
                                    Iteminfo.TxnDate = eNode.InnerText;
                                }
                            }
                            // RefNumber is stored verbatim. It gets no trimming and no length cut,
                            // unlike the line IDs further down.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                Iteminfo.RefNumber = eNode.InnerText;
                            }
                            // Billing address children are copied into the unprefixed address
                            // properties. Only Addr1, Addr2, City, State, PostalCode and Country
                            // are read; any other child of BillAddress is dropped.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        Iteminfo.Addr1 = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        Iteminfo.Addr2 = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        Iteminfo.City = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        Iteminfo.State = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        Iteminfo.PostalCode = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        Iteminfo.Country = childNode.InnerText;
                                }
                            }
                            // The shipping address is read through the same child tags as
                            // BillAddress but written to the Ship-prefixed properties. The two
                            // addresses therefore never overwrite each other.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        Iteminfo.shipAddr1 = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        Iteminfo.ShipAddr2 = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        Iteminfo.ShipCity = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        Iteminfo.ShipState = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        Iteminfo.ShipPostalCode = childNode.InnerText;
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        Iteminfo.ShipCountry = childNode.InnerText;
                                }
                            }
                            // Flag tags such as IsPending are stored as the raw tag text and are
                            // not converted to bool. The same holds for IsFinanceCharge, IsPaid,
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded below.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                Iteminfo.ISPending = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                Iteminfo.IsFinanceCharge = eNode.InnerText;
                            }
                            // PONumber is copied as text with no length limit.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                Iteminfo.PONumber = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.TermsFullName = childNode.InnerText;
                                }
                            }
                            // DueDate follows the same parse-and-reformat rule as TxnDate, and
                            // keeps the raw text when parsing fails.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime d = Convert.ToDateTime(eNode.InnerText);
                                    // Country was read once before the loop, so every date in the
                                    // same call uses the same order.
                                    if (Country == "United States")
                                        Iteminfo.DueDate = d.ToString("MM/dd/yyyy");
                                    else
                                        Iteminfo.DueDate = d.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    Iteminfo.DueDate = eNode.InnerText;
                                }
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.SalesRepFullName = childNode.InnerText;
                                }
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                Iteminfo.FOB = eNode.InnerText;
                            }
                            // ShipDate uses the same rule. An empty ShipDate tag fails to parse
                            // and is stored as the empty text.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime d = Convert.ToDateTime(eNode.InnerText);
                                    if (Country == "United States")
                                        Iteminfo.ShipDate = d.ToString("MM/dd/yyyy");
                                    else
                                        Iteminfo.ShipDate = d.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    Iteminfo.ShipDate = eNode.InnerText;
                                }
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.ShipMethodFullName = childNode.InnerText;
                                }
                            }
                            // Memo is stored verbatim, including any line breaks it holds in the
                            // reply.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                Iteminfo.Memo = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.ItemSalesTaxFullName = childNode.InnerText;
                                }
                            }
                            // SalesTaxPercentage is kept as text, unlike the amount fields below,
                            // which are parsed to decimal.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                Iteminfo.SalesTaxPercentage = eNode.InnerText;
                            }
                            // AppliedAmount and the other header amounts are converted without a
                            // try block. Text that is not a number in invariant format throws out
                            // of the method and stops the whole import. With the invariant
                            // culture, "1234.50" becomes 1234.50 whatever the machine's regional
                            // settings are.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                Iteminfo.AppliedAmount = Convert.ToDecimal(eNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // BalanceRemaining uses the same invariant decimal parse. A
                            // comma-decimal value such as "12,5" does not come out as twelve and a
                            // half.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                Iteminfo.BalanceRemaining = Convert.ToDecimal(eNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.CurrencyFullName = childNode.InnerText;
                                }
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // Unguarded. It is parsed with the invariant culture, so the decimal
                                // separator in the text must be a dot.
                                Iteminfo.ExchangeRate = Convert.ToDecimal(eNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // The home-currency balance is parsed like the other header amounts
                            // and has no fallback on bad text.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                Iteminfo.BalanceRemainingInHomeCurrency = Convert.ToDecimal(eNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // IsPaid is kept as the raw text of the tag. It is not compared with
                            // the paid-status filter here; that filter is applied only through the
                            // query.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                Iteminfo.IsPaid = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.CustomerMsgFullName = childNode.InnerText;
                                }
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                Iteminfo.IsToBePrinted = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                Iteminfo.IsToBeEmailed = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                Iteminfo.IsTaxIncluded = eNode.InnerText;
                            }
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        Iteminfo.CustomerSalesTaxCodeFullName = childNode.InnerText;
                                }
                            }
                            // SuggestedDiscountAmount uses the same unguarded invariant parse as
                            // AppliedAmount.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                Iteminfo.SuggestedDiscountAmount = Convert.ToDecimal(eNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // SuggestedDiscountDate follows the shared date rule: region-dependent
                            // output, and raw text on failure.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime d = Convert.ToDateTime(eNode.InnerText);
                                    // Same month-first or day-first choice as the other dates.
                                    if (Country == "United States")
                                        Iteminfo.SuggestedDiscountDate = d.ToString("MM/dd/yyyy");
                                    else
                                        Iteminfo.SuggestedDiscountDate = d.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    Iteminfo.SuggestedDiscountDate = eNode.InnerText;
                                }
                            }
                            // Other is copied as plain text.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                Iteminfo.Other = eNode.InnerText;
                            }
                            // Only the TxnID child of LinkedTxn is read. When an invoice has
                            // several LinkedTxn elements, each one overwrites LinkTxnID, so only
                            // the last one in document order is kept.
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                        Iteminfo.LinkTxnID = childNode.InnerText;
                                   
                                }
                            }
                            //Invoice line Data
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Each top-level line writes into slot colCount of Iteminfo's line
                                // arrays. All fields of one line share the same index, so index i
                                // across TxnLineID, ItemFullName, Desc, Quantity, Rate, Amount and
                                // the rest describes the same line.
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // A TxnLineID longer than 36 characters keeps only its
                                        // first 36, then trimmed; a 40-character value loses its
                                        // last 4 characters. Values of 36 characters or fewer are
                                        // stored untouched and untrimmed.
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, Length - 36) deletes everything from
                                            // index 36 to the end, which leaves the first 36
                                            // characters.
                                            Iteminfo.TxnLineID[colCount] = childNode.InnerText.Remove(0 + 36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            Iteminfo.TxnLineID[colCount] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are cut at 159 characters the same
                                                // way. A 170-character name keeps characters 0 to
                                                // 158, and trimming then drops any spaces left at
                                                // either end.
                                                if (grandChild.InnerText.Length > 159)
                                                {
                                                    Iteminfo.ItemFullName[colCount] = grandChild.InnerText.Remove(0 + 159, grandChild.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                    Iteminfo.ItemFullName[colCount] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    // Line descriptions are stored without any length cut.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        Iteminfo.Desc[colCount] = childNode.InnerText;
                                    }
                                    // Line quantities, rates and amounts are parsed inside empty
                                    // catch blocks. Unparsable text leaves that array slot at the
                                    // value it already held, and reading moves on to the next
                                    // child.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            Iteminfo.Quantity[colCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is stored as text at the current line
                                    // index.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        Iteminfo.UOM[colCount] = childNode.InnerText;
                                    }
                                    // Only the FullName child of the override unit set is kept.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                Iteminfo.OverrideUOMFullName[colCount] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            Iteminfo.Rate[colCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            Iteminfo.Amount[colCount] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site name is stored per line at colCount.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                Iteminfo.InventorySiteRefFullName[colCount] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    // Line service dates use the same region-dependent format, and
                                    // keep the raw text when parsing fails.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime d = Convert.ToDateTime(childNode.InnerText);
                                            if (Country == "United States")
                                                Iteminfo.ServiceDate[colCount] = d.ToString("MM/dd/yyyy");
                                            else
                                                Iteminfo.ServiceDate[colCount] = d.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            Iteminfo.ServiceDate[colCount] = childNode.InnerText;
                                        }
                                    }
                                    // The line's sales tax code keeps only its FullName child.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                Iteminfo.SalesTaxCodeFullName[colCount] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are per-line text fields stored at
                                    // colCount.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        Iteminfo.Other1[colCount] = childNode.InnerText;
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        Iteminfo.Other2[colCount] = childNode.InnerText;
                                    }
                                }
                                // colCount advances once per InvoiceLineRet, after all its
                                // children are read and even when none of them matched. Line slots
                                // therefore stay in step with the order of lines in the reply.
                                colCount++;
                            }
                            //Invoice line group
                            if (eNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // lineCount numbers the lines inside the groups. It carries on from
                                // the previous group, so lines of different groups get their own
                                // GroupLine indexes.
                                // Group header fields are written at index grnt, and the group's
                                // own lines at index lineCount.
                                foreach (XmlNode childNode in eNode.ChildNodes)
                                {
                                    // The group's own TxnLineID is written at index grnt and gets
                                    // the same 36-character cut as plain lines.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (childNode.InnerText.Length > 36)
                                        {
                                            Iteminfo.GroupTxnLineID[grnt] = childNode.InnerText.Remove(0 + 36, childNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                            Iteminfo.GroupTxnLineID[grnt] = childNode.InnerText;
                                    }
                                    // The group's item name comes from the FullName child of
                                    // ItemGroupRef. Unlike plain item names, it has no
                                    // 159-character cut.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                Iteminfo.ItemGroupFullName[grnt] = grandChild.InnerText;
                                            }
                                        }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        Iteminfo.GroupDesc[grnt] = childNode.InnerText;
                                    }
                                    // Group quantity parse errors are swallowed, so the slot keeps
                                    // its previous value.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            Iteminfo.GroupQuantity[grnt] = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        Iteminfo.GroupUOM[grnt] = childNode.InnerText;
                                    }
                                    // IsPrintItemsInGroup is kept as raw text per group.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        Iteminfo.IsPrintItemsInGroup[grnt] = childNode.InnerText;
                                    }
                                    // A nested InvoiceLineRet is a line inside the group. Its
                                    // fields go into the GroupLine arrays at index lineCount, not
                                    // into the plain line arrays, so group lines never advance
                                    // colCount.
                                    if (childNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode grandChild in childNode.ChildNodes)
                                        {
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the same 36-character cut as
                                                // top-level line IDs.
                                                if (grandChild.InnerText.Length > 36)
                                                {
                                                    Iteminfo.GroupLineTxnLineID[lineCount] = grandChild.InnerText.Remove(0 + 36, grandChild.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                    Iteminfo.GroupLineTxnLineID[lineCount] = grandChild.InnerText;
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode item in grandChild.ChildNodes)
                                                {
                                                    if (item.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Group line item names are stored without the
                                                        // 159-character cut that top-level item names
                                                        // receive.
                                                        Iteminfo.GroupLineItemFullName[lineCount] = item.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                Iteminfo.GroupLineDesc[lineCount] = grandChild.InnerText;
                                            }
                                            // Nested quantity, rate and amount parses are wrapped
                                            // in empty catches like the top-level ones.
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    Iteminfo.GroupLineQuantity[lineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }

                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                Iteminfo.GroupLineUOM[lineCount] = grandChild.InnerText;
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode ouomSetref in grandChild.ChildNodes)
                                                {
                                                    if (ouomSetref.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        Iteminfo.GroupLineOverrideUOM[lineCount] = ouomSetref.InnerText;
                                                    }
                                                }
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    Iteminfo.GroupLineRate[lineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    Iteminfo.GroupLineAmount[lineCount] = Convert.ToDecimal(grandChild.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Nested service dates follow the same date rule,
                                            // including the raw-text fallback.
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime d = Convert.ToDateTime(grandChild.InnerText);
                                                    if (Country == "United States")
                                                        Iteminfo.GroupLineServiceDate[lineCount] = d.ToString("MM/dd/yyyy");
                                                    else
                                                        Iteminfo.GroupLineServiceDate[lineCount] = d.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    Iteminfo.GroupLineServiceDate[lineCount] = grandChild.InnerText;
                                                }
                                            }
                                            // Only the FullName of the nested line's sales tax
                                            // code is kept.
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode sctaxRef in grandChild.ChildNodes)
                                                {
                                                    if (sctaxRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        Iteminfo.GroupLineSalesTaxCodeFullName[lineCount] = sctaxRef.InnerText;
                                                    }
                                                }
                                            }

                                            // Group-line Other1 and Other2 are plain text at index
                                            // lineCount.
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                Iteminfo.GroupLineOther1[lineCount] = grandChild.InnerText;
                                            }
                                            if (grandChild.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                Iteminfo.GroupLineOther2[lineCount] = grandChild.InnerText;
                                            }
                                        }
                                        // GroupLineGroupIndex links each nested line back to its
                                        // group's header slot. For example, a group of two lines
                                        // followed by a group of three gives nested lines at
                                        // indexes 0 to 4, with group indexes 0, 0, 1, 1, 1.
                                        Iteminfo.GroupLineGroupIndex[lineCount] = grnt;
                                        // lineCount advances once per nested line, after all of
                                        // that line's fields are read.
                                        lineCount++;
                                    }
                                }
                                // grnt advances once per group, after its header and all its lines
                                // are read. The next group's header and its lines then use the
                                // next slot.
                                grnt++;
                            }
                        }
                        // The invoice is appended only after all its children are read. Add is the
                        // Collection<T> method, so the entry joins any entries already held by
                        // this collection.
                        Add(Iteminfo);
                    }
                    else
                        return null;
                }
                // RemoveAll drops the parsed nodes once every invoice has been copied. XmlFileData
                // still keeps the reply text.
                XMLDoc.RemoveAll();
            }

            // Returns this same collection instance, not a new one. Nothing here clears it at the
            // start, so callers see entries from previous calls alongside the new ones.
            return this;
        }

    }
}
