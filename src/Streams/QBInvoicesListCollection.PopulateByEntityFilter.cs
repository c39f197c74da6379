/*
 * Reads invoices that match an entity filter and appends each one to this collection as an
 * InvoicesList. The raw query response comes from QBCommonUtilities and is loaded as XML. Each
 * InvoiceRet element is then walked, and child element names are matched against QBInvoicesList
 * names to fill header fields, plain line arrays and group line arrays. Three counters per invoice
 * keep the line arrays aligned: one for plain lines, one for groups, and one for lines nested
 * inside groups, and each nested line is tagged with the index of its group. Dates are reformatted
 * by region, amounts are parsed with the invariant culture, and the TransactionImporter form's
 * background worker is polled so a cancel can stop the loop between invoices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using BriveVel;
using System.Windows.Forms;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Return icollection of InvoicesList class which have Invoice List of the quickBooks account.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesListEntityFilter(string QBFileName, string entityFilter)
        {
            // The response starts empty and is replaced by the query result on the next statement.
            // Only a non-empty result leads to any XML parsing further down.
            String strResponseString = string.Empty;
            //To get the invoices from quickbooks
            strResponseString = QBCommonUtilities.GetListFromQuickBookEntityFilter("InvoiceQueryRq", QBFileName, entityFilter);

            // The variable is declared once for the whole method, but a new InvoicesList is
            // assigned to it for each invoice. Header and line values set for one invoice
            // therefore never carry over into the next.
            InvoicesList varInvoices;
            // The open TransactionImporter form must exist. Its background worker is used only to
            // check for cancellation, and a missing form causes a NullReferenceException here.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is taken once, before the loop. Its CancellationPending flag is
            // read again for each invoice, so a cancel requested partway through the load is seen
            // at the next InvoiceRet.
            System.ComponentModel.BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            // The document is created even when the response turns out to be empty; in that case
            // it is never loaded or cleared.
            XmlDocument xmldoc = new XmlDocument();

            // The empty start value is replaced on the next statement, before any date is
            // formatted, so no date ever compares against an empty region name.
            string countryName = string.Empty;
            // The region's English name is read once per call. Every date in this load uses it to
            // choose the output order, so changing the region during a load has no effect until
            // the next call.
            countryName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // If the query returns an empty string, no XML is parsed and the collection is
            // returned unchanged. That collection may still hold invoices from an earlier call.
            if (strResponseString != string.Empty)
            {
                // The response is parsed before XmlFileData is assigned. A response that is not
                // well-formed XML makes LoadXml throw here, so the assignment below is never
                // reached and no invoice is added.
                xmldoc.LoadXml(strResponseString);
                // The raw response is kept in XmlFileData before parsing.
                XmlFileData = strResponseString;
                // GetElementsByTagName searches the whole document, so each InvoiceRet element
                // becomes exactly one InvoicesList, in document order.
                XmlNodeList oXmlNodelist = xmldoc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());
                // childnodes only aliases the InvoiceRet being read. It is declared outside the
                // loop and reassigned on each pass, so it always points at the current invoice.
                XmlNode childnodes;
                // If the response has no InvoiceRet elements, this loop does not run. The method
                // then returns the collection with nothing added, although XmlFileData has already
                // been replaced with the new response.
                foreach (XmlNode mainnodes in oXmlNodelist)
                {
                    // Cancellation is checked once per invoice, before that invoice is read. An
                    // invoice already being parsed is always finished and added.
                    if (bgWorker.CancellationPending != true)
                    {
                        // Enumerating an XmlNode visits only its direct children. Elements nested
                        // deeper, such as address parts, reference names and line fields, are
                        // reached only through the inner loops below.
                        childnodes = mainnodes;
                        // iCount indexes plain invoice lines and jCount indexes group lines. Both
                        // start at zero for each invoice, so line arrays are never shared between
                        // invoices. The arrays are written by index with no bounds check here, so
                        // their size in InvoicesList caps how many lines one invoice can have.
                        Int32 iCount = 0;
                        // jCount is also written into GroupLineGroupIndex for each nested line.
                        // That link lets a nested line be traced back to the group it belongs to
                        // in the Group arrays.
                        Int32 jCount = 0;
                        // pcount moves on once per nested line, not once per group. For example,
                        // an invoice whose first group has 2 nested lines and whose second group
                        // has 3 uses pcount 0 to 4, and GroupLineGroupIndex holds 0, 0, 1, 1, 1.
                        Int32 pcount = 0;
                        // A field whose element does not appear in this InvoiceRet keeps the value
                        // InvoicesList gives it when constructed, so absent elements are not
                        // written as empty text.
                        varInvoices = new InvoicesList();
                        // Child elements are matched by name one after another, so element order
                        // does not matter. When an element repeats, the last one wins for
                        // single-valued fields.
                        foreach (XmlNode node in childnodes)
                        {
                            // Only a TxnID that is a direct child of InvoiceRet reaches this
                            // branch. The TxnID inside LinkedTxn is one level deeper and is read
                            // only by the LinkedTxn branch further down, so the two never
                            // overwrite each other.
                            if (node.Name.Equals(QBInvoicesList.TxnID.ToString()))
                            {
                                varInvoices.TxnID = node.InnerText;
                            }

                            // This uses EndsWith rather than Equals, so any child element whose
                            // name ends in the TxnNumber name is stored here. If several elements
                            // match, the last one wins.
                            if (node.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                            {
                                varInvoices.TxnNumber = node.InnerText;
                            }

                            // Reference elements hold ListID and FullName children. For most
                            // references only FullName is kept, but the customer reference keeps
                            // both.
                            if (node.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only the ListID and FullName children are read, and any other
                                // child of the customer reference is ignored. If one of the two is
                                // missing, its field keeps its earlier value.
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.ListID.ToString()))
                                    {
                                        varInvoices.CustomerListID = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.CustomerFullName = node1.InnerText;
                                    }
                                }


                            }

                            // The class name is read from FullName only, and the reference's
                            // ListID is ignored. If FullName is absent, ClassFullName is not set.
                            if (node.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.ClassFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The accounts receivable reference is reduced to its FullName, which
                            // goes into ARAccountFullName. Its ListID is not read.
                            if (node.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.ARAccountFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The template reference is reduced to its FullName, which goes into
                            // TemplateFullName. Its ListID is not read.
                            if (node.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.TemplateFullName = node1.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                // Every date is parsed with the current culture. If parsing fails,
                                // the raw text from the response is stored as it is, so a date
                                // field can hold either a reformatted date or the original string.
                                try
                                {
                                    DateTime mfgRawDate;
                                    // The parse uses the current culture, while the output order
                                    // below depends on the region name. The two settings are
                                    // chosen independently of each other, and any time part of the
                                    // parsed value is dropped because both formats write only day,
                                    // month and year.
                                    mfgRawDate = Convert.ToDateTime(node.InnerText);
                                    // The output order depends only on the region's English name.
                                    // An exact match of "United States" gives month/day/year, for
                                    // example 2014-03-07 becomes 03/07/2014. Any other region
                                    // gives day/month/year, so the same date becomes 07/03/2014.
                                    if (countryName == "United States")
                                    {
                                        // In a custom .NET format string, "/" stands for the
                                        // current culture's date separator. Under a culture that
                                        // uses "." as its separator, the date from the example
                                        // above is written as 03.07.2014 rather than 03/07/2014.
                                        varInvoices.TxnDate = mfgRawDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // This branch covers every region name except an exact
                                        // "United States", including the empty string and any
                                        // other English name. It uses the same culture-dependent
                                        // separator rule as the branch above.
                                        varInvoices.TxnDate = mfgRawDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                { varInvoices.TxnDate = node.InnerText; }
                            }
                            // The reference number is stored as raw text with no trimming or
                            // length cut, unlike the line IDs further down.
                            if (node.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                            {
                                varInvoices.RefNumber = node.InnerText;
                            }
                            // The billing address fills the unprefixed address fields, and
                            // ShipAddress fills the Ship-prefixed fields below.
                            if (node.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {
                                // Only six address parts are read here: Addr1, Addr2, City, State,
                                // PostalCode and Country. Any other child of BillAddress, such as
                                // further address lines, is ignored.
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        varInvoices.Addr1 = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        varInvoices.Addr2 = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        varInvoices.City = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        varInvoices.State = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        varInvoices.PostalCode = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        varInvoices.Country = node1.InnerText;
                                    }
                                }


                            }
                            // The same six parts are read as for the billing address, but they are
                            // written to shipAddr1 and the other Ship-prefixed fields. Other
                            // children of ShipAddress are ignored.
                            if (node.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        varInvoices.shipAddr1 = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        varInvoices.ShipAddr2 = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        varInvoices.ShipCity = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        varInvoices.ShipState = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        varInvoices.ShipPostalCode = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        varInvoices.ShipCountry = node1.InnerText;
                                    }
                                }
                            }
                            // Flags such as IsPending, IsPaid and IsToBePrinted are kept as the
                            // raw text from the response and are not converted to bool.
                            if (node.Name.Equals(QBInvoicesList.IsPending.ToString()))
                            {
                                // The text is stored in the field named ISPending. Whatever the
                                // response holds, such as "true" or "false", is copied over
                                // unchanged.
                                varInvoices.ISPending = node.InnerText;
                            }
                            // The finance-charge flag is kept as raw text, like the other flags.
                            if (node.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                varInvoices.IsFinanceCharge = node.InnerText;
                            }
                            // The PO number is copied as raw text and is never parsed.
                            if (node.Name.Equals(QBInvoicesList.PONumber.ToString()))
                            {
                                varInvoices.PONumber = node.InnerText;
                            }
                            // The terms reference is reduced to its FullName, which goes into
                            // TermsFullName. Its ListID is ignored.
                            if (node.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.TermsFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The due date follows the same rule as TxnDate: it is parsed with the
                            // current culture, written with the region-based order, and falls back
                            // to the raw text if parsing fails.
                            if (node.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime mfgRawDate;
                                    // A due date the current culture cannot read throws here. The
                                    // catch below then stores the response text unchanged, so
                                    // DueDate never stays unset when the element is present.
                                    mfgRawDate = Convert.ToDateTime(node.InnerText);
                                    if (countryName == "United States")
                                    {
                                        varInvoices.DueDate = mfgRawDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        varInvoices.DueDate = mfgRawDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                { varInvoices.DueDate = node.InnerText; }
                            }
                            // The sales rep reference is reduced to its FullName, which goes into
                            // SalesRepFullName. Its ListID is ignored.
                            if (node.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.SalesRepFullName = node1.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as raw text.
                            if (node.Name.Equals(QBInvoicesList.FOB.ToString()))
                            {
                                varInvoices.FOB = node.InnerText;
                            }
                            // The ship date uses the same parse, reorder and fallback steps as the
                            // transaction and due dates.
                            if (node.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime mfgRawDate;
                                    // The same parse-then-fallback pattern means ShipDate may end
                                    // up holding either a reformatted date or the original
                                    // response text.
                                    mfgRawDate = Convert.ToDateTime(node.InnerText);
                                    if (countryName == "United States")
                                    {
                                        varInvoices.ShipDate = mfgRawDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        varInvoices.ShipDate = mfgRawDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                { varInvoices.ShipDate = node.InnerText; }
                            }
                            // The ship method reference is reduced to its FullName, which goes
                            // into ShipMethodFullName.
                            if (node.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.ShipMethodFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The memo is stored in full, with no trimming or length limit.
                            if (node.Name.Equals(QBInvoicesList.Memo.ToString()))
                            {
                                varInvoices.Memo = node.InnerText;
                            }
                            // This is the invoice-level sales tax item. Per-line tax codes are
                            // read separately, from SalesTaxCodeRef inside each line.
                            if (node.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.ItemSalesTaxFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The percentage is kept as text and not converted, so a malformed
                            // value here cannot throw, unlike the amount fields that follow.
                            if (node.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                varInvoices.SalesTaxPercentage = node.InnerText;
                            }
                            if (node.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Unlike the line amounts, header amounts are not wrapped in
                                // try/catch. Text that Convert.ToDecimal cannot parse throws out
                                // of the whole method and ends the load.
                                varInvoices.AppliedAmount = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The invariant culture makes "." the decimal separator on every
                            // machine. So 1234.50 is read as 1234.50 whatever culture the machine
                            // runs under.
                            if (node.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // A value Convert.ToDecimal cannot read throws out of the method,
                                // and the invoice being built is never added.
                                varInvoices.BalanceRemaining = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The currency reference is reduced to its FullName, which goes into
                            // CurrencyFullName.
                            if (node.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.CurrencyFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The exchange rate is parsed to decimal with the invariant culture.
                            // Like the other header amounts, text that cannot be read throws out
                            // of the method.
                            if (node.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                            {
                                varInvoices.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The home-currency balance uses the same invariant-culture conversion
                            // as the other header amounts and throws the same way on unreadable
                            // text.
                            if (node.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                varInvoices.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // IsPaid is stored as the response text, not as a boolean.
                            if (node.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                            {
                                varInvoices.IsPaid = node.InnerText;
                            }
                            // The customer message reference is reduced to its FullName, which
                            // goes into CustomerMsgFullName.
                            if (node.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.CustomerMsgFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The print flag is kept as raw text.
                            if (node.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                varInvoices.IsToBePrinted = node.InnerText;
                            }
                            // The email flag is kept as raw text.
                            if (node.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                varInvoices.IsToBeEmailed = node.InnerText;
                            }
                            // The tax-included flag is kept as raw text.
                            if (node.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                varInvoices.IsTaxIncluded = node.InnerText;
                            }
                            // This tax code belongs to the customer on the invoice header. It goes
                            // into its own field, apart from the per-line SalesTaxCodeFullName
                            // arrays.
                            if (node.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        varInvoices.CustomerSalesTaxCodeFullName = node1.InnerText;
                                    }
                                }
                            }
                            // The suggested discount is a header amount, so it has no try/catch
                            // and unreadable text ends the load in the same way.
                            if (node.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                varInvoices.SuggestedDiscountAmount = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The suggested discount date is parsed and reordered like the other
                            // header dates and falls back to the raw text if parsing fails.
                            if (node.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime mfgRawDate;
                                    mfgRawDate = Convert.ToDateTime(node.InnerText);
                                    if (countryName == "United States")
                                    {
                                        varInvoices.SuggestedDiscountDate = mfgRawDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        varInvoices.SuggestedDiscountDate = mfgRawDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                { varInvoices.SuggestedDiscountDate = node.InnerText; }
                            }
                            // The Other field is copied as raw text.
                            if (node.Name.Equals(QBInvoicesList.Other.ToString()))
                            {
                                varInvoices.Other = node.InnerText;
                            }
                            // Only the TxnID of a linked transaction is kept. When an invoice has
                            // several LinkedTxn elements, the last one read wins.
                            if (node.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Any child of LinkedTxn other than TxnID, such as its type or
                                // amount, is ignored.
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                    {
                                        varInvoices.LinkTxnID = node1.InnerText;
                                    }
                                }
                            }
                            // Only an InvoiceLineRet that is a direct child of InvoiceRet reaches
                            // this branch. Lines nested inside InvoiceLineGroupRet are handled by
                            // the group branch and write to the GroupLine arrays.
                            if (node.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {

                                // Each child of the line writes into slot iCount of its own array.
                                // A field missing from this line leaves that slot as it was.
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    if (node1.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and then trimmed. For example, a
                                        // 40-character ID keeps characters 0 to 35. IDs of 36
                                        // characters or fewer are stored exactly as they are,
                                        // without trimming.
                                        if (node1.InnerText.Length > 36)
                                        {
                                            // The trim runs after the cut, so trailing spaces
                                            // inside the first 36 characters are removed too. If
                                            // character 35 is a space, the stored ID is 35
                                            // characters or fewer.
                                            varInvoices.TxnLineID[iCount] = node1.InnerText.Remove(36, node1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // Short IDs are copied without trimming, so
                                            // surrounding spaces are kept only when the ID is 36
                                            // characters or fewer.
                                            varInvoices.TxnLineID[iCount] = node1.InnerText;
                                        }
                                    }
                                    // Only the item reference's FullName is read. Its ListID is
                                    // not kept for plain lines.
                                    if (node1.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are cut to their first 159
                                                // characters and then trimmed. A 200-character name
                                                // loses its last 41 characters. Shorter names are
                                                // stored unchanged.
                                                if (node2.InnerText.Length > 159)
                                                {
                                                    // Remove(159, Length - 159) keeps exactly the first
                                                    // 159 characters, the same result as taking a
                                                    // substring from 0 with length 159, and the trim
                                                    // then removes any trailing spaces from that part.
                                                    varInvoices.ItemFullName[iCount] = node2.InnerText.Remove(159, node2.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    varInvoices.ItemFullName[iCount] = node2.InnerText;
                                                }
                                            }
                                        }


                                    }
                                    // The description is stored in full, with no length cut,
                                    // unlike the line ID and the item name.
                                    if (node1.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        varInvoices.Desc[iCount] = node1.InnerText;
                                    }
                                    // The conversion is wrapped in try/catch, unlike the header
                                    // amounts, so a bad line quantity does not end the load.
                                    if (node1.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A quantity that cannot be parsed is ignored, so the
                                            // slot keeps whatever value it already had. A bad line
                                            // value never stops the load.
                                            varInvoices.Quantity[iCount] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The element is named UnitOfMeasure, but its text goes into
                                    // the UOM array.
                                    if (node1.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        varInvoices.UOM[iCount] = node1.InnerText;
                                    }
                                    // The override unit-of-measure set reference is reduced to its
                                    // FullName.
                                    if (node1.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                varInvoices.OverrideUOMFullName[iCount] = node2.InnerText;
                                            }
                                        }
                                    }
                                    // The rate follows the same silent-skip rule as the quantity:
                                    // if parsing fails, slot iCount keeps its earlier value.
                                    if (node1.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            varInvoices.Rate[iCount] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The amount uses the same invariant-culture parse and silent
                                    // skip. A line with an unreadable amount is still kept, with
                                    // its other fields filled.
                                    if (node1.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            varInvoices.Amount[iCount] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The inventory site reference is reduced to its FullName,
                                    // stored per line in slot iCount.
                                    if (node1.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                varInvoices.InventorySiteRefFullName[iCount] = node2.InnerText;
                                            }
                                        }
                                    }
                                    // Service dates use the same region-based reformatting as the
                                    // header dates. If parsing fails, the raw text is stored in
                                    // slot iCount.
                                    if (node1.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime mfgRawDate;
                                            mfgRawDate = Convert.ToDateTime(node1.InnerText);
                                            if (countryName == "United States")
                                            {
                                                varInvoices.ServiceDate[iCount] = mfgRawDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                varInvoices.ServiceDate[iCount] = mfgRawDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        { varInvoices.ServiceDate[iCount] = node1.InnerText; }
                                    }
                                    // This is the line's own tax code FullName, kept apart from
                                    // the customer tax code on the header.
                                    if (node1.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                varInvoices.SalesTaxCodeFullName[iCount] = node2.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as raw text into slot iCount.
                                    if (node1.Name.Equals(QBInvoicesList.Other1.ToString()))
                                    {
                                        varInvoices.Other1[iCount] = node1.InnerText;
                                    }
                                    if (node1.Name.Equals(QBInvoicesList.Other2.ToString()))
                                    {
                                        varInvoices.Other2[iCount] = node1.InnerText;
                                    }
                                }
                                // iCount moves on once per InvoiceLineRet element, whether or not
                                // any of its children matched. This keeps all the per-line arrays
                                // (TxnLineID, ItemFullName, Desc, Quantity and the rest) lined up,
                                // so index 2 always refers to the third line of this invoice.
                                iCount++;
                            }
                            // One InvoiceLineGroupRet fills slot jCount of each Group array with
                            // the group's own fields. Its nested InvoiceLineRet children go to the
                            // GroupLine arrays instead.
                            if (node.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // pcount counts the lines nested inside the groups and carries on
                                // from one InvoiceLineGroupRet to the next. So the GroupLine arrays
                                // hold the lines of every group on the invoice, none overwriting
                                // another.
                                foreach (XmlNode node1 in node.ChildNodes)
                                {
                                    // This TxnLineID is the group's own ID, a direct child of the
                                    // group, and it is stored at jCount. IDs of the lines inside
                                    // the group are read in the nested branch below and stored at
                                    // pcount.
                                    if (node1.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs follow the same 36-character cut as plain
                                        // line IDs.
                                        if (node1.InnerText.Length > 36)
                                        {
                                            varInvoices.GroupTxnLineID[jCount] = node1.InnerText.Remove(36, node1.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            varInvoices.GroupTxnLineID[jCount] = node1.InnerText;
                                        }
                                    }
                                    // The group item name is stored with no length cut, unlike the
                                    // 159-character cut on plain-line item names.
                                    if (node1.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                varInvoices.ItemGroupFullName[jCount] = node2.InnerText;
                                            }
                                        }
                                    }
                                    // The group description goes to GroupDesc at jCount, apart
                                    // from the descriptions of its nested lines.
                                    if (node1.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        varInvoices.GroupDesc[jCount] = node1.InnerText;
                                    }
                                    // The group quantity is parsed with the invariant culture. If
                                    // parsing fails, the slot is left as it was.
                                    if (node1.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            varInvoices.GroupQuantity[jCount] = Convert.ToDecimal(node1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The group's unit of measure goes to GroupUOM at jCount.
                                    if (node1.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        varInvoices.GroupUOM[jCount] = node1.InnerText;
                                    }
                                    // The print-items flag is kept as raw text, one per group.
                                    if (node1.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        varInvoices.IsPrintItemsInGroup[jCount] = node1.InnerText;
                                    }
                                    // Lines nested inside a group write to the GroupLine arrays,
                                    // indexed by pcount, not to the plain line arrays.
                                    if (node1.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {

                                        // The children of the nested line are matched by the same
                                        // names as a plain line, but they are written to the
                                        // GroupLine arrays at slot pcount.
                                        foreach (XmlNode node2 in node1.ChildNodes)
                                        {
                                            if (node2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Lines nested inside a group follow the same
                                                // 36-character cut for their line ID. Their item
                                                // names have no length cut, unlike plain lines.
                                                if (node2.InnerText.Length > 36)
                                                {
                                                    varInvoices.GroupLineTxnLineID[pcount] = node2.InnerText.Remove(36, node2.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    varInvoices.GroupLineTxnLineID[pcount] = node2.InnerText;
                                                }
                                            }
                                            // Only the FullName of the nested line's item
                                            // reference is read, and it is stored untrimmed and
                                            // uncut.
                                            if (node2.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode node3 in node2.ChildNodes)
                                                {
                                                    if (node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        varInvoices.GroupLineItemFullName[pcount] = node3.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested line's description goes into
                                            // GroupLineDesc with no length cut.
                                            if (node2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                            {
                                                varInvoices.GroupLineDesc[pcount] = node2.InnerText;
                                            }
                                            // The nested quantity uses the same invariant-culture
                                            // parse and silent skip as plain lines.
                                            if (node2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    varInvoices.GroupLineQuantity[pcount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // The nested line's unit of measure goes into
                                            // GroupLineUOM at pcount.
                                            if (node2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                varInvoices.GroupLineUOM[pcount] = node2.InnerText;
                                            }
                                            // The override unit-of-measure set is reduced to its
                                            // FullName, stored in GroupLineOverrideUOM.
                                            if (node2.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode node3 in node2.ChildNodes)
                                                {
                                                    if (node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        varInvoices.GroupLineOverrideUOM[pcount] = node3.InnerText;
                                                    }
                                                }
                                            }
                                            // The nested rate is skipped silently when it cannot
                                            // be parsed, and the slot keeps its earlier value.
                                            if (node2.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    varInvoices.GroupLineRate[pcount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // The nested amount follows the same silent-skip rule
                                            // as the nested rate.
                                            if (node2.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    varInvoices.GroupLineAmount[pcount] = Convert.ToDecimal(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // The nested service date is reformatted by region
                                            // like the other dates. If parsing fails, the raw text
                                            // is stored.
                                            if (node2.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime mfgRawDate;
                                                    mfgRawDate = Convert.ToDateTime(node2.InnerText);
                                                    if (countryName == "United States")
                                                    {
                                                        varInvoices.GroupLineServiceDate[pcount] = mfgRawDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        varInvoices.GroupLineServiceDate[pcount] = mfgRawDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                { varInvoices.GroupLineServiceDate[pcount] = node2.InnerText; }
                                            }
                                            // The nested line's tax code is reduced to its
                                            // FullName, stored at pcount.
                                            if (node2.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode node3 in node2.ChildNodes)
                                                {
                                                    if (node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        varInvoices.GroupLineSalesTaxCodeFullName[pcount] = node3.InnerText;
                                                    }
                                                }
                                            }
                                            // Other1 and Other2 on nested lines are copied as raw
                                            // text into slot pcount.
                                            if (node2.Name.Equals(QBInvoicesList.Other1.ToString()))
                                            {
                                                varInvoices.GroupLineOther1[pcount] = node2.InnerText;
                                            }
                                            if (node2.Name.Equals(QBInvoicesList.Other2.ToString()))
                                            {
                                                varInvoices.GroupLineOther2[pcount] = node2.InnerText;
                                            }
                                        }
                                        // jCount still holds the current group's index here,
                                        // because it moves on only after this group's loop ends.
                                        // For example, every line nested in the second group of an
                                        // invoice is tagged with 1.
                                        varInvoices.GroupLineGroupIndex[pcount] = jCount;
                                        // pcount moves on once per nested InvoiceLineRet inside a
                                        // group, so the GroupLine arrays stay lined up with the
                                        // lines of that group.
                                        pcount++;
                                    }
                                }
                                // jCount moves on once per InvoiceLineGroupRet element. This keeps
                                // the Group arrays lined up by group in the same way iCount does
                                // for plain lines.
                                jCount++;
                            }
                        }
                        // The invoice is added only after all of its child elements have been
                        // read.
                        Add(varInvoices);
                    }
                    else
                    {
                        // When the background job asks to cancel, the whole method returns null
                        // instead of the collection, so callers must handle null as well as a
                        // possibly partly filled collection; invoices added before the cancel stay
                        // in this collection.
                        return null;
                    }

                }
                // The document is cleared after every invoice has been read. It is used only
                // within this call.
                xmldoc.RemoveAll();
            }

            // The method returns this collection itself, not a copy, so results build up across
            // calls on the same instance.
            return this;
        }

    }
}
