/*
 * Runs an invoice query through QBCommonUtilities.GetListFromQuickBook and turns each InvoiceRet
 * element of the returned XML into an InvoicesList object appended to this collection. Header
 * fields are copied as text. Dates are reformatted for the current region. Amounts are parsed as
 * invariant-culture decimals. Line items that sit directly under an invoice, item groups, and
 * lines nested inside groups go into three separate sets of per-index fields on the same object.
 * The loop polls the TransactionImporter form's background worker before each invoice so a pending
 * cancellation stops the load.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using BriveVel;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        #region public methods
        #region PopulateInvoicesList

        /// <summary>
        /// Fetches the invoices for the given file, date range and entity filter, parses them, and
        /// returns this same collection with them appended. It returns null when cancellation is
        /// seen before an invoice is parsed. It returns this unchanged when the query yields an
        /// empty string.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter, bool flag)
        {
            string invoicesList = string.Empty;
            // The request name "InvoiceQueryRq" selects the invoice query, and the dates and
            // filter are passed straight through. The XML response comes back as one string, and
            // an empty string means nothing is parsed below.
            invoicesList = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, entityFilter);
            InvoicesList invoicesListObj;
            // The TransactionImporter form must be open, because its backgroundWorkerQBItemLoader
            // is read on the next line. That worker is used here only to poll CancellationPending.
            TransactionImporter.TransactionImporter importerFormObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = importerFormObj.backgroundWorkerQBItemLoader;

            XmlDocument Xdoc = new XmlDocument();
            string currRegionSetting = string.Empty; 
            // Read once per call, so every date field parsed below uses the same region decision
            // even if the region changes during the load.
            currRegionSetting = RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing, and the method returns this with whatever it
            // already held.
            if (invoicesList != string.Empty)
            {
                Xdoc.LoadXml(invoicesList);
                // The raw XML response is kept in XmlFileData before any invoice is parsed.
                XmlFileData = invoicesList;
                // GetElementsByTagName matches InvoiceRet elements at any depth in the document
                // and returns them in document order, so invoices are added in the order the
                // response lists them.
                XmlNodeList invoicesListNodes = Xdoc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());

                foreach (XmlNode SubNode in invoicesListNodes)
                {
                    // Cancellation is checked once per invoice, before it is parsed. Invoices
                    // already added stay in this collection even though the method then returns
                    // null.
                    if (bgWorker.CancellationPending == false)
                    {
                        // The counters restart at zero for each invoice. i indexes the lines
                        // directly under the invoice, j indexes its item groups, and k indexes the
                        // lines nested inside those groups.
                        int i = 0;
                     int   j = 0;
                        int k = 0;
                        // A fresh object is made per invoice, so any field whose element is absent
                        // keeps whatever default InvoicesList gives it.
                        invoicesListObj = new InvoicesList();
                        // Only the direct children of the InvoiceRet are walked here. Each child
                        // is tested against every name below rather than in an else chain, so the
                        // order of the tests does not matter.
                        foreach (XmlNode Node in SubNode.ChildNodes)
                        {
                            // Element names are matched by exact, case-sensitive comparison with
                            // the text that QBInvoicesList.<member>.ToString() returns.
                            if (Node.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                invoicesListObj.TxnID = Node.InnerText;
                            // This test uses EndsWith instead of Equals, so any child whose name
                            // ends with the TxnNumber text matches it, not only an exact match.
                            if (Node.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                                invoicesListObj.TxnNumber = Node.InnerText;

                            // Reference elements are read through their children. If a FullName or
                            // ListID appears more than once, the last one wins.
                            if (Node.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.ListID.ToString()))
                                        invoicesListObj.CustomerListID = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.CustomerFullName = SubNode1.InnerText;
                                }
                            }
                            // Only FullName is taken from ClassRef, and any ListID inside it is
                            // ignored.
                            if (Node.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.ClassFullName = SubNode1.InnerText;
                                }
                            }
                            // The receivables account is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.ARAccountFullName = SubNode1.InnerText;
                                }
                            }
                            // The template is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.TemplateFullName = SubNode1.InnerText;
                                }
                            }
                            if (Node.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                try {
                                    // Convert.ToDateTime parses using the current culture. Text it
                                    // cannot read throws, and control goes to the catch below.
                                    DateTime datetest = Convert.ToDateTime(Node.InnerText);
                                    // Dates are shown month-first only when the current region's
                                    // English name is exactly "United States". Every other region
                                    // gets day-first. A date with day 7 and month 3 becomes
                                    // "03/07/yyyy" in the first case and "07/03/yyyy" in the
                                    // second.
                                    if (currRegionSetting == "United States")
                                        invoicesListObj.TxnDate = datetest.ToString("MM/dd/yyyy");
                                    else
                                        invoicesListObj.TxnDate = datetest.ToString("dd/MM/yyyy");
                                }
                                catch {
                                 // On a parse failure the original XML text is stored unchanged,
                                 // so TxnDate may hold either a reformatted date or the raw value.
                                 invoicesListObj.TxnDate = Node.InnerText;
                                }
                                   
                            }
                       
                            // Copied as plain text with no length limit or trimming.
                            if (Node.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                                invoicesListObj.RefNumber = Node.InnerText;

                            // Only Addr1, Addr2, City, State, PostalCode and Country are read from
                            // the billing address. Any other address lines or notes inside it are
                            // ignored.
                            if (Node.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        invoicesListObj.Addr1 = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        invoicesListObj.Addr2 = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.City.ToString()))
                                        invoicesListObj.City = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.State.ToString()))
                                        invoicesListObj.State = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        invoicesListObj.PostalCode = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Country.ToString()))
                                        invoicesListObj.Country = SubNode1.InnerText;
                                }
                            }
                            // Uses the same child names as BillAddress but writes them into the
                            // Ship fields, so the two addresses never overwrite each other.
                            if (Node.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        invoicesListObj.shipAddr1 = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        invoicesListObj.ShipAddr2 = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.City.ToString()))
                                        invoicesListObj.ShipCity = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.State.ToString()))
                                        invoicesListObj.ShipState = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        invoicesListObj.ShipPostalCode = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Country.ToString()))
                                        invoicesListObj.ShipCountry = SubNode1.InnerText;
                                }
                            }
                            // Boolean flags such as this one are stored as their text, for example
                            // "true" or "false", not converted to bool.
                            if (Node.Name.Equals(QBInvoicesList.IsPending.ToString()))
                                invoicesListObj.ISPending = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                                invoicesListObj.IsFinanceCharge = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.PONumber.ToString()))
                                invoicesListObj.PONumber = Node.InnerText;
                            // Terms are kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.TermsFullName = SubNode1.InnerText;
                                }
                            }

                            // Follows the same region-dependent formatting and raw-text fallback
                            // as TxnDate.
                            if (Node.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    // Text that the current culture cannot parse falls into the
                                    // catch, which keeps the raw value.
                                    DateTime datetest = Convert.ToDateTime(Node.InnerText);
                                    if (currRegionSetting == "United States")
                                        invoicesListObj.DueDate = datetest.ToString("MM/dd/yyyy");
                                    else
                                        invoicesListObj.DueDate = datetest.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    invoicesListObj.DueDate = Node.InnerText;
                                }

                                
                            }
                            // The sales rep is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.SalesRepFullName = SubNode1.InnerText;
                                }
                            }
                            // FOB is copied as plain text.
                            if (Node.Name.Equals(QBInvoicesList.FOB.ToString()))
                                invoicesListObj.FOB = Node.InnerText;
                            // Follows the same region-dependent formatting and raw-text fallback
                            // as TxnDate.
                            if (Node.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime datetest = Convert.ToDateTime(Node.InnerText);
                                    if (currRegionSetting == "United States")
                                        invoicesListObj.ShipDate = datetest.ToString("MM/dd/yyyy");
                                    else
                                        invoicesListObj.ShipDate = datetest.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    invoicesListObj.ShipDate = Node.InnerText;
                                }

                            }
                            // The shipping method is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.ShipMethodFullName = SubNode1.InnerText;
                                }
                            }
                            // Memo is copied as plain text.
                            if (Node.Name.Equals(QBInvoicesList.Memo.ToString()))
                                invoicesListObj.Memo = Node.InnerText;

                            // The sales tax item is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.ItemSalesTaxFullName = SubNode1.InnerText;
                                }
                            }
                            // Kept as text, unlike the amounts below, so no culture or number
                            // parsing applies to it.
                            if (Node.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                                invoicesListObj.SalesTaxPercentage = Node.InnerText;
                            // InvariantCulture reads a dot as the decimal separator, so "1234.50"
                            // gives 1234.50 in every region. No try surrounds this call, so text
                            // that does not parse throws out of the whole method, and no further
                            // invoices are added.
                            if (Node.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                                invoicesListObj.AppliedAmount = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // Parsed the same invariant way, with no try around it.
                            if (Node.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                                invoicesListObj.BalanceRemaining = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // The currency is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.CurrencyFullName = SubNode1.InnerText;
                                }
                            }
                            // Parsed invariantly, with no try around it. For example, "1.25" gives
                            // 1.25.
                            if (Node.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                                invoicesListObj.ExchangeRate = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // Parsed invariantly, with no try around it.
                            if (Node.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                                invoicesListObj.BalanceRemainingInHomeCurrency = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // IsPaid is stored as text.
                            if (Node.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                                invoicesListObj.IsPaid = Node.InnerText;
                            // The customer message is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.CustomerMsgFullName = SubNode1.InnerText;
                                }
                            }
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are stored as their
                            // text values.
                            if (Node.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                                invoicesListObj.IsToBePrinted = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                                invoicesListObj.IsToBeEmailed = Node.InnerText;
                            if (Node.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                                invoicesListObj.IsTaxIncluded = Node.InnerText;

                            // The customer's sales tax code is kept by FullName only.
                            if (Node.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        invoicesListObj.CustomerSalesTaxCodeFullName = SubNode1.InnerText;
                                }
                            }
                            // Parsed invariantly, with no try around it, like the other header
                            // amounts.
                            if (Node.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                                invoicesListObj.SuggestedDiscountAmount = Convert.ToDecimal(Node.InnerText, CultureInfo.InvariantCulture);
                            // Follows the same region-dependent formatting and raw-text fallback
                            // as TxnDate.
                            if (Node.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime datetest = Convert.ToDateTime(Node.InnerText);
                                    if (currRegionSetting == "United States")
                                        invoicesListObj.SuggestedDiscountDate = datetest.ToString("MM/dd/yyyy");
                                    else
                                        invoicesListObj.SuggestedDiscountDate = datetest.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    invoicesListObj.SuggestedDiscountDate = Node.InnerText;
                                }

                            }
                            // Other is copied as plain text.
                            if (Node.Name.Equals(QBInvoicesList.Other.ToString()))
                                invoicesListObj.Other = Node.InnerText;

                            // Each LinkedTxn overwrites LinkTxnID. With two linked transactions,
                            // only the TxnID of the second one is kept.
                            if (Node.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                        invoicesListObj.LinkTxnID = SubNode1.InnerText;
                                }
                            }
                            // A line directly under InvoiceRet fills index i of the line fields.
                            // Lines nested in a group are handled separately further down, and
                            // depth is what tells the two kinds apart.
                            if (Node.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    if (SubNode1.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36
                                        // characters and then trimmed. For example, a 40-character
                                        // value gives Remove(36, 4). Shorter values are stored
                                        // untrimmed.
                                        if (SubNode1.InnerText.Length > 36)
                                        {
                                            invoicesListObj.TxnLineID[i] = SubNode1.InnerText.Remove(36, (SubNode1.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            invoicesListObj.TxnLineID[i] = SubNode1.InnerText;
                                        }
                                    }
                                    // Only FullName is read from ItemRef, which fills ItemFullName
                                    // at the current line index.
                                    if (SubNode1.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Names longer than 159 characters are cut to the
                                                // first 159 and trimmed. A 200-character name loses
                                                // its last 41 characters.
                                                if (SubNode2.InnerText.Length > 159)
                                                {
                                                    invoicesListObj.ItemFullName[i] = SubNode2.InnerText.Remove(159, (SubNode2.InnerText.Length - 159)).Trim();
                                                }
                                                else
                                                {
                                                    invoicesListObj.ItemFullName[i] = SubNode2.InnerText;
                                                }
                                            }

                                        }
                                    // The description is stored at the same index as the rest of
                                    // this line.
                                    if (SubNode1.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        invoicesListObj.Desc[i] = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that fails to parse is silently skipped,
                                            // so this slot keeps its previous value.
                                            invoicesListObj.Quantity[i] = Convert.ToDecimal(SubNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is stored as text at this line's index.
                                    if (SubNode1.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        invoicesListObj.UOM[i] = SubNode1.InnerText;
                                    // Only FullName is read from OverrideUOMSetRef.
                                    if (SubNode1.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                invoicesListObj.OverrideUOMFullName[i] = SubNode2.InnerText;
                                        }
                                    if (SubNode1.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // An unparseable rate is skipped, just like the
                                            // quantity above.
                                            invoicesListObj.Rate[i] = Convert.ToDecimal(SubNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SubNode1.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // An unparseable amount is skipped, leaving the slot's
                                            // prior value in place.
                                            invoicesListObj.Amount[i] = Convert.ToDecimal(SubNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site is kept by FullName at this line's index.
                                    if (SubNode1.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                invoicesListObj.InventorySiteRefFullName[i] = SubNode2.InnerText;
                                        }
                                    if (SubNode1.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Follows the same region rule and raw-text fallback
                                            // as TxnDate, but is stored per line at index i.
                                            DateTime datetest = Convert.ToDateTime(SubNode1.InnerText);
                                            if (currRegionSetting == "United States")
                                                invoicesListObj.ServiceDate[i] = datetest.ToString("MM/dd/yyyy");
                                            else
                                                invoicesListObj.ServiceDate[i] = datetest.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            invoicesListObj.ServiceDate[i] = SubNode1.InnerText;
                                        }

                                    }
                                    // The line's sales tax code is kept by FullName only.
                                    if (SubNode1.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                invoicesListObj.SalesTaxCodeFullName[i] = SubNode2.InnerText;
                                        }

                                    // Other1 and Other2 are copied as plain text per line.
                                    if (SubNode1.Name.Equals(QBInvoicesList.Other1.ToString()))
                                        invoicesListObj.Other1[i] = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Other2.ToString()))
                                        invoicesListObj.Other2[i] = SubNode1.InnerText;
                                }
                                // Advances once per InvoiceLineRet, after all its children,
                                // whether or not any of them matched. The third line of an invoice
                                // therefore always writes index 2.
                                i++;
                            }
                            // The group's own values, its ID, item group name, description,
                            // quantity, unit of measure and print flag, go at index j, one slot
                            // per InvoiceLineGroupRet of this invoice.
                            if (Node.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // k counts the lines inside the groups of this invoice and carries
                                // on from the previous group, so each group's lines follow those of
                                // the earlier groups in the GroupLine arrays.
                                foreach (XmlNode SubNode1 in Node.ChildNodes)
                                {
                                    // Group IDs use the same 36-character cut-and-trim as line
                                    // IDs.
                                    if (SubNode1.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (SubNode1.InnerText.Length > 36)
                                        {
                                            invoicesListObj.GroupTxnLineID[j] = SubNode1.InnerText.Remove(36, (SubNode1.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            invoicesListObj.GroupTxnLineID[j] = SubNode1.InnerText;
                                        }
                                    }
                                    // Only FullName is read from ItemGroupRef.
                                    if (SubNode1.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                invoicesListObj.ItemGroupFullName[j] = SubNode2.InnerText;
                                        }
                                    // The group's description goes into GroupDesc, so it never
                                    // overwrites a line's Desc.
                                    if (SubNode1.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        invoicesListObj.GroupDesc[j] = SubNode1.InnerText;
                                    if (SubNode1.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that fails to parse is skipped,
                                            // keeping the slot's prior value.
                                            invoicesListObj.GroupQuantity[j] = Convert.ToDecimal(SubNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (SubNode1.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        invoicesListObj.GroupUOM[j] = SubNode1.InnerText;
                                    // The print flag is stored as text for the group at index j.
                                    if (SubNode1.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                        invoicesListObj.IsPrintItemsInGroup[j] = SubNode1.InnerText;
                                    // A line nested inside a group reuses the InvoiceLineRet
                                    // element name, but it is written into the GroupLine fields at
                                    // index k, not into the top-level line fields.
                                    if (SubNode1.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode SubNode2 in SubNode1.ChildNodes)
                                        {
                                            if (SubNode2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs use the same 36-character
                                                // cut-and-trim rule.
                                                if (SubNode2.InnerText.Length > 36)
                                                {
                                                    invoicesListObj.GroupLineTxnLineID[k] = SubNode2.InnerText.Remove(36, (SubNode2.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    invoicesListObj.GroupLineTxnLineID[k] = SubNode2.InnerText;
                                                }
                                            }
                                            // The nested line's item FullName is copied as-is.
                                            if (SubNode2.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                                foreach (XmlNode SubNode3 in SubNode2.ChildNodes)
                                                {
                                                    if (SubNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        invoicesListObj.GroupLineItemFullName[k] = SubNode3.InnerText;
                                                }
                                            if (SubNode2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                                invoicesListObj.GroupLineDesc[k] = SubNode2.InnerText;
                                            if (SubNode2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // Quantity, rate and amount of nested lines are
                                                    // parsed invariantly, and failures are skipped
                                                    // silently.
                                                    invoicesListObj.GroupLineQuantity[k] = Convert.ToDecimal(SubNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (SubNode2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                                invoicesListObj.GroupLineUOM[k] = SubNode2.InnerText;
                                            if (SubNode2.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                                foreach (XmlNode SubNode3 in SubNode2.ChildNodes)
                                                {
                                                    if (SubNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        invoicesListObj.GroupLineOverrideUOM[k] = SubNode3.InnerText;
                                                }
                                            if (SubNode2.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    invoicesListObj.GroupLineRate[k] = Convert.ToDecimal(SubNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (SubNode2.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    invoicesListObj.GroupLineAmount[k] = Convert.ToDecimal(SubNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (SubNode2.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Follows the same region rule and raw-text fallback
                                                    // as the other dates, stored at index k.
                                                    DateTime datetest = Convert.ToDateTime(SubNode2.InnerText);
                                                    if (currRegionSetting == "United States")
                                                        invoicesListObj.GroupLineServiceDate[k] = datetest.ToString("MM/dd/yyyy");
                                                    else
                                                        invoicesListObj.GroupLineServiceDate[k] = datetest.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    invoicesListObj.GroupLineServiceDate[k] = SubNode2.InnerText;
                                                }
                                              
                                            }
                                            if (SubNode2.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                                foreach (XmlNode SubNode3 in SubNode2.ChildNodes)
                                                {
                                                    // The nested line's sales tax code is kept by
                                                    // FullName only.
                                                    if (SubNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        invoicesListObj.GroupLineSalesTaxCodeFullName[k] = SubNode3.InnerText;
                                                }

                                            // Other1 and Other2 are copied as text at index k.
                                            if (SubNode2.Name.Equals(QBInvoicesList.Other1.ToString()))
                                                invoicesListObj.GroupLineOther1[k] = SubNode2.InnerText;
                                            if (SubNode2.Name.Equals(QBInvoicesList.Other2.ToString()))
                                                invoicesListObj.GroupLineOther2[k] = SubNode2.InnerText;
                                        }
                                        // Records which group each nested line belongs to. With
                                        // two lines in the first group and one in the second, k
                                        // values 0 and 1 map to group 0 and k value 2 maps to
                                        // group 1.
                                        invoicesListObj.GroupLineGroupIndex[k] = j;
                                        // Advances once per nested line, so k counts lines across
                                        // all groups, not per group.
                                        k++;
                                    }
                                }
                                // Advances after the whole group, including its nested lines, so
                                // the next group's header values go to the next index.
                                j++;
                            }

                        }
                        // Each invoice is added even if none of its children matched a known name.
                        this.Add(invoicesListObj);
                    }
                    else
                    {
                        // The method returns null instead of the partly filled collection,
                        // although the invoices parsed so far remain in this collection.
                        return null;
                    }
                }
                // Clears the parsed document once every InvoiceRet has been handled. This step is
                // not reached when the method returns early on cancellation.
                Xdoc.RemoveAll();
            }
            // Returns this same instance. The method does not clear the collection first, so
            // repeated calls on one instance append to what is already there.
            return this;
        }
        #endregion
        #endregion
    }
}
