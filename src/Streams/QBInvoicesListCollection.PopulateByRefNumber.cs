/*
 * Fetches invoices whose reference numbers fall in a given range, parses the XML response and
 * appends one InvoicesList entry per InvoiceRet element to this collection. The response text is
 * loaded into an XmlDocument with no resolver. Each invoice's child elements are then walked by
 * name, copying header fields, reference names, both addresses and reformatted dates onto the
 * entry. Item lines and item groups go into per-line arrays on the entry, indexed by three
 * counters reset for each invoice: cnt for top-level lines, rowcnt for groups and linecnt for
 * lines nested in groups, with GroupLineGroupIndex tying each nested line back to its group.
 * Between invoices the worker on the open TransactionImporter form is polled for cancellation, and
 * the current region's English name decides the day and month order of every formatted date.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Returns this same collection after appending to it, or null if cancellation is seen
        /// before an invoice is parsed. QBFileName and both range strings are passed unchanged to
        /// the query call. They are not checked, trimmed or compared with each other here, so the
        /// order and format of FromRefnum and ToRefnum are whatever the caller supplies.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName,string FromRefnum, string ToRefnum)
        {
            // Starts as the empty string so the later comparison with string.Empty has a value to
            // test. The query result replaces it on the next statement.
            string xmlOut = string.Empty;
            // Asks the accounting file for invoices whose reference numbers lie between FromRefnum
            // and ToRefnum; an empty string back means no result to parse.
            xmlOut=QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName,  FromRefnum , ToRefnum  );
            // The background worker on the open TransactionImporter form is read only to see
            // whether the user has asked to cancel.
            System.Windows.Forms.Form TransactionImporter = (System.Windows.Forms.Form)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Precondition: a form registered under the name TransactionImporter must be open and
            // be castable to the TransactionImporter type. OpenForms gives null for a name it does
            // not hold, and reading the worker field through that null throws before the query
            // result is parsed. The worker is only read here and is never started or stopped by
            // this method.
            System.ComponentModel.BackgroundWorker bg = ((TransactionImporter.TransactionImporter)TransactionImporter).backgroundWorkerQBItemLoader;
            // Filled from RegionInfo.CurrentRegion on the next statement. Every date branch below
            // compares this one captured string, so all dates in one call share the same layout.
            string RegionDispName = string.Empty;
            // The region name is read once per call and drives the date format for every date in
            // every invoice.
            RegionDispName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // With no response text the collection is returned as it stands, with nothing added.
            if (xmlOut != string.Empty)
            {
                // A new document is built for each call, so no nodes from an earlier response are
                // carried into this one.
                XmlDocument outputXMLDoc = new XmlDocument();
                // No resolver is set, so the parser never fetches external entities or DTDs while
                // loading the response.
                outputXMLDoc.XmlResolver = null;
                // LoadXml throws XmlException on text that is not well-formed XML. The throw
                // leaves the method before XmlFileData is assigned and before any entry is added,
                // so a bad response leaves XmlFileData holding whatever an earlier call stored.
                outputXMLDoc.LoadXml(xmlOut);
                // The raw response is kept on the instance after a successful load.
                XmlFileData = xmlOut;
                // Each InvoiceRet element becomes one entry; elements are matched by tag name
                // anywhere in the document.
                XmlNodeList QBXmlNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                // Invoices are visited in document order, so entries are appended in the order the
                // response lists them. The document is not changed inside the loop; RemoveAll runs
                // only after the loop has finished.
                foreach (XmlNode QBXmlNode in QBXmlNodeList)
                {
                    // Cancellation is checked once per invoice, before it is parsed; an invoice
                    // already being parsed always completes.
                    if (!bg.CancellationPending)
                    {
                        // Line and group counters are declared per invoice, so each entry's arrays
                        // are filled from index 0.
                        int cnt = 0;
                        // rowcnt and linecnt start at 0 for each invoice. For example, a first
                        // group holding two nested lines and a second group holding one leave
                        // rowcnt at 2 and linecnt at 3 once the invoice is done.
                        int rowcnt = 0;
                        int linecnt = 0;
                        // There is one DateTime local for each kind of date. Each is assigned and
                        // read only inside its own try block, so no parsed value reaches another
                        // field or another invoice.
                        DateTime d1;
                        DateTime d2;
                        DateTime d3;
                        DateTime d4;
                        DateTime d5;
                        DateTime d6;
                        // A new entry is created for every invoice before its children are read.
                        // Any field whose element is absent keeps whatever value InvoicesList
                        // gives it on construction, including the slots of the per-line arrays.
                        InvoicesList QBInvoicesListEntry = new InvoicesList();
                        // Child elements are matched by name in any order; unrecognised names are
                        // ignored and a repeated name overwrites the earlier value.
                        foreach (XmlNode QBObject in QBXmlNode )
                        {
                            // string.Equals with one argument is an ordinal, case-sensitive
                            // comparison, so only an element whose name matches the ToString()
                            // result exactly is taken.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendant nodes. For a leaf
                                // element like this it is simply the element's value, kept as a
                                // string.
                                QBInvoicesListEntry.TxnID = QBObject.InnerText;
                            }
                            // EndsWith, not Equals, so any element whose name ends in "TxnNumber"
                            // is also taken here.
                            if (QBObject.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                // EndsWith with a single string argument compares case-sensitively
                                // under the current culture. The transaction number is kept as
                                // text and is not converted to a number.
                                QBInvoicesListEntry.TxnNumber = QBObject.InnerText;
                            }
                            // The customer reference is read by walking its children. A
                            // CustomerRef with neither ListID nor FullName leaves both customer
                            // fields at their initial values.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the customer reference.
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes )
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        QBInvoicesListEntry.CustomerListID = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.CustomerFullName = QBObject1.InnerText;
                                    }
                                }
                            }

                            // ClassRef, ARAccountRef and TemplateRef each give up only their
                            // FullName child. A ListID under them is not read, so these three
                            // references are recorded by name alone.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.ClassFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // A repeated ARAccountRef, or a repeated FullName inside one,
                            // overwrites the earlier name, so the last one in document order wins.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.ARAccountFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // A TemplateRef without a FullName child leaves TemplateFullName unset
                            // rather than empty.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.TemplateFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses the text using the current
                                    // culture's rules. Text it cannot read as a date throws
                                    // FormatException, which the catch below turns into the
                                    // raw-text fallback.
                                    d1 = Convert.ToDateTime(QBObject.InnerText);
                                    // Dates are written month-first only when the current region's
                                    // English name is exactly "United States"; every other region
                                    // gets day-first. A TxnDate of 2015-03-07 becomes "03/07/2015"
                                    // or "07/03/2015".
                                    if (RegionDispName == "United States")
                                    {
                                        // In a custom format string "/" stands for the current
                                        // culture's date separator, so the output depends on the
                                        // culture as well as on the region branch. Under a culture
                                        // whose separator is ".", 2015-03-07 on the day-first path
                                        // becomes "07.03.2015".
                                        QBInvoicesListEntry.TxnDate = d1.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBInvoicesListEntry.TxnDate = d1.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The catch takes every exception. As a result, TxnDate can
                                    // hold either formatted layout or the unparsed original text,
                                    // and a consumer cannot tell which from the field alone.
                                    QBInvoicesListEntry.TxnDate = QBObject.InnerText;
                                }
                            }
                            // The reference number is stored exactly as received. It is not
                            // compared against FromRefnum or ToRefnum here, so the range is
                            // applied only by the query itself.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                QBInvoicesListEntry.RefNumber = QBObject.InnerText;
                            }
                            // Exactly six children are read from the billing address: Addr1,
                            // Addr2, City, State, PostalCode and Country. Any other address line
                            // or note under BillAddress is ignored.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        QBInvoicesListEntry.Addr1 = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        QBInvoicesListEntry.Addr2 = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        QBInvoicesListEntry.City = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        QBInvoicesListEntry.State = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        QBInvoicesListEntry.PostalCode = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        QBInvoicesListEntry.Country = QBObject1.InnerText;
                                    }
                                }
                            }
                            // The shipping address uses the same six child names, but the values
                            // land in the Ship-prefixed fields. Addr1 goes to shipAddr1, which is
                            // spelled with a lower-case s.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        QBInvoicesListEntry.shipAddr1 = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipAddr2 = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipCity = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipState = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipPostalCode = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipCountry = QBObject1.InnerText;
                                    }
                                }
                            }
                            // Flag elements such as IsPending are stored as their text and are not
                            // converted to bool. Any later check on them therefore compares
                            // strings.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                QBInvoicesListEntry.ISPending = QBObject.InnerText;
                            }
                            // IsFinanceCharge follows the same text-only rule as IsPending.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                QBInvoicesListEntry.IsFinanceCharge = QBObject.InnerText;
                            }
                            // The purchase order number is kept as text, with no length limit
                            // applied here.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                QBInvoicesListEntry.PONumber = QBObject.InnerText;
                            }
                            // Terms, sales rep, ship method, sales tax item, currency, customer
                            // message and customer tax code references are all reduced to their
                            // FullName in the same way.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.TermsFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    d2 = Convert.ToDateTime(QBObject.InnerText);
                                    // Same region rule and raw-text fallback as the transaction
                                    // date.
                                    if (RegionDispName == "United States")
                                    {
                                        QBInvoicesListEntry.DueDate = d2.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBInvoicesListEntry.DueDate = d2.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListEntry.DueDate = QBObject.InnerText;
                                }
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.SalesRepFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as plain text with no conversion.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                QBInvoicesListEntry.FOB = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    d3 = Convert.ToDateTime(QBObject.InnerText);
                                    // Same region rule and raw-text fallback as the transaction
                                    // date.
                                    if (RegionDispName == "United States")
                                    {
                                        QBInvoicesListEntry.ShipDate = d3.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBInvoicesListEntry.ShipDate = d3.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListEntry.ShipDate = QBObject.InnerText;
                                }
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.ShipMethodFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // Memo text is stored whole. InnerText would also include the text of
                            // any nested markup.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                QBInvoicesListEntry.Memo = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.ItemSalesTaxFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // The sales tax percentage stays a string, unlike the amount fields
                            // below. No culture rule applies to it, and a non-numeric value cannot
                            // throw here.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                QBInvoicesListEntry.SalesTaxPercentage = QBObject.InnerText;
                            }
                            // InvariantCulture fixes "." as the decimal point, so "1234.50"
                            // becomes 1234.50 whatever the machine's regional settings are.
                            // Because the number format does not depend on the region, these
                            // values are read consistently even where dates switch layout.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Header amounts use Convert.ToDecimal without a try block, so a
                                // non-numeric value here throws out of the whole load.
                                QBInvoicesListEntry.AppliedAmount = Convert.ToDecimal(QBObject.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // BalanceRemaining uses the same invariant conversion with no try
                            // block as AppliedAmount.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                QBInvoicesListEntry.BalanceRemaining = Convert.ToDecimal(QBObject.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.CurrencyFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate is converted the same way. An invoice with no
                            // ExchangeRate element leaves the field at its initial value rather
                            // than 1.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                QBInvoicesListEntry.ExchangeRate = Convert.ToDecimal(QBObject.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The home-currency balance is converted in the same way.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                QBInvoicesListEntry.BalanceRemainingInHomeCurrency = Convert.ToDecimal(QBObject.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // IsPaid, IsToBePrinted, IsToBeEmailed and IsTaxIncluded are all kept
                            // as text like IsPending.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                QBInvoicesListEntry.IsPaid = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.CustomerMsgFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                QBInvoicesListEntry.IsToBePrinted = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                QBInvoicesListEntry.IsToBeEmailed = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                QBInvoicesListEntry.IsTaxIncluded = QBObject.InnerText;
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListEntry.CustomerSalesTaxCodeFullName = QBObject1.InnerText;
                                    }
                                }
                            }
                            // SuggestedDiscountAmount also converts with no try block, so a bad
                            // value here ends the whole load just as a bad header amount does.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                QBInvoicesListEntry.SuggestedDiscountAmount = Convert.ToDecimal(QBObject.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    d4 = Convert.ToDateTime(QBObject.InnerText);
                                    // Same region rule and raw-text fallback as the transaction
                                    // date.
                                    if (RegionDispName == "United States")
                                    {
                                        QBInvoicesListEntry.SuggestedDiscountDate = d4.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        QBInvoicesListEntry.SuggestedDiscountDate = d4.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListEntry.SuggestedDiscountDate = QBObject.InnerText;
                                }
                            }
                            // Other is a header-level text field, separate from the per-line
                            // Other1 and Other2 arrays.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                QBInvoicesListEntry.Other = QBObject.InnerText;
                            }
                            // When several LinkedTxn elements appear, only the last TxnID read is
                            // kept.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child of each linked transaction is read. Its
                                // type, date and amount children are ignored.
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        QBInvoicesListEntry.LinkTxnID = QBObject1.InnerText;
                                    }

                                }
                            }
                            // Each top-level InvoiceLineRet fills slot cnt of every line array.
                            // For example, two lines put their values at indexes 0 and 1 and leave
                            // cnt at 2, and lines nested inside groups never advance cnt.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    // Remove(36, Length - 36) keeps characters 0 to 35, and Trim
                                    // then strips white space from both ends. A value of exactly
                                    // 36 characters is stored untrimmed, while a 37-character
                                    // value is cut and trimmed, so it may end up shorter than 36.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 and trimmed, so a 40-character value keeps
                                        // characters 0 to 35 only; shorter values are stored
                                        // unchanged.
                                        if (QBObject1.InnerText.Length > 36)
                                            QBInvoicesListEntry.TxnLineID[cnt] = QBObject1.InnerText.Remove(36, QBObject1.InnerText.Length - 36).Trim();
                                        else
                                            QBInvoicesListEntry.TxnLineID[cnt] = QBObject1.InnerText;
                                    }
                                    // Only FullName is kept from the item reference. The item's
                                    // ListID is not read for lines.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            // Trim removes leading as well as trailing white
                                            // space, so a capped name can end up shorter than 159
                                            // characters. Names at or under the cap are never
                                            // trimmed.
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are capped at 159 characters the
                                                // same way: a 200-character name keeps its first 159
                                                // characters, trimmed of trailing spaces.
                                                if (QBObject2.InnerText.Length > 159)
                                                    QBInvoicesListEntry.ItemFullName[cnt] = QBObject2.InnerText.Remove(159, QBObject2.InnerText.Length - 159).Trim();
                                                else
                                                    QBInvoicesListEntry.ItemFullName[cnt] =  QBObject2.InnerText;
                                            }
                                        }
                                    }
                                    // Line descriptions are stored at full length, with no cap
                                    // like the one on item names.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        QBInvoicesListEntry.Desc[cnt] = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // A quantity that does not convert to decimal is skipped
                                        // silently, leaving that array slot at whatever value the
                                        // entry already holds.
                                        try
                                        {
                                            // The invariant culture applies here too, so a
                                            // quantity of "2.5" is read as 2.5 under any regional
                                            // settings.
                                            QBInvoicesListEntry.Quantity[cnt] = Convert.ToDecimal (QBObject1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The unit of measure is kept as text in the UOM array at this
                                    // line's index.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        QBInvoicesListEntry.UOM[cnt] = QBObject1.InnerText;
                                    }
                                    // From the override unit set, only its FullName is stored, in
                                    // OverrideUOMFullName at this line's index.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListEntry.OverrideUOMFullName[cnt] = QBObject2.InnerText;
                                            }
                                        }
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        // Unparseable rates are ignored like quantities.
                                        try
                                        {
                                            QBInvoicesListEntry.Rate[cnt] = Convert.ToDecimal(QBObject1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        // Unparseable amounts are ignored like quantities.
                                        try
                                        {
                                            QBInvoicesListEntry.Amount[cnt] = Convert.ToDecimal(QBObject1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The inventory site is read only for top-level lines; lines
                                    // nested in groups have no site array filled below.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListEntry.InventorySiteRefFullName[cnt] = QBObject2.InnerText;
                                            }
                                        }
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            d5 = Convert.ToDateTime(QBObject1.InnerText);
                                            // Service dates use the same region rule and fallback,
                                            // stored at this line's index.
                                            if (RegionDispName == "United States")
                                            {
                                                QBInvoicesListEntry.ServiceDate[cnt] = d5.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                QBInvoicesListEntry.ServiceDate[cnt] = d5.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            QBInvoicesListEntry.ServiceDate[cnt] = QBObject1.InnerText;
                                        }
                                    }
                                    // The line's sales tax code keeps only its FullName, stored at
                                    // index cnt.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListEntry.SalesTaxCodeFullName[cnt] = QBObject2.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as text into their arrays at
                                    // this line's index.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        QBInvoicesListEntry.Other1[cnt] = QBObject1.InnerText;
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        QBInvoicesListEntry.Other2[cnt] = QBObject1.InnerText;
                                    }
                                }
                                // cnt counts InvoiceLineRet elements within one invoice and is the
                                // index into every per-line array; it advances once per line
                                // element even when that line holds none of the recognised
                                // children, so indexes stay aligned with line order.
                                cnt++;
                            }
                            // Each InvoiceLineGroupRet writes its own fields at slot rowcnt of the
                            // group arrays and appends its nested lines to the GroupLine arrays
                            // starting at the current linecnt.
                            if (QBObject.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // linecnt carries on across the InvoiceLineGroupRet elements of
                                // this invoice and indexes the nested line arrays for all of them.
                                foreach (XmlNode QBObject1 in QBObject.ChildNodes)
                                {
                                    // Group line IDs get the same 36-character cut and trim as
                                    // top-level line IDs.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (QBObject1.InnerText.Length > 36)
                                            QBInvoicesListEntry.GroupTxnLineID[rowcnt] = QBObject1.InnerText.Remove(36, QBObject1.InnerText.Length - 36).Trim();
                                        else
                                            QBInvoicesListEntry.GroupTxnLineID[rowcnt] = QBObject1.InnerText;
                                    }
                                    // Group item names are stored in full. The 159-character cap
                                    // applies only to top-level line items.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListEntry.ItemGroupFullName[rowcnt] = QBObject2.InnerText;
                                            }
                                        }
                                    }
                                    // A group's own description goes to GroupDesc, separate from
                                    // the descriptions of its nested lines.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        QBInvoicesListEntry.GroupDesc[rowcnt] = QBObject1.InnerText;
                                    }
                                    // The group quantity follows the same silent-skip rule as line
                                    // quantities, leaving the slot at its initial value when
                                    // conversion fails.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            QBInvoicesListEntry.GroupQuantity[rowcnt] = Convert.ToDecimal(QBObject1.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        QBInvoicesListEntry.GroupUOM[rowcnt] = QBObject1.InnerText;
                                    }
                                    // IsPrintItemsInGroup is kept as text per group, like the
                                    // header flags.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        QBInvoicesListEntry.IsPrintItemsInGroup[rowcnt] = QBObject1.InnerText;
                                    }


                                    // Lines nested in a group are stored in the GroupLine arrays,
                                    // separate from the invoice's own item lines.
                                    if (QBObject1.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Nested lines read the same children as top-level lines
                                        // except InventorySiteRef, which is not read here. A
                                        // nested line with none of the recognised children still
                                        // takes a slot, because linecnt advances after this loop
                                        // regardless.
                                        foreach (XmlNode QBObject2 in QBObject1.ChildNodes)
                                        {
                                            // Nested line IDs are cut at 36 characters and
                                            // trimmed, matching the other two ID paths.
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                if (QBObject2.InnerText.Length > 36)
                                                    QBInvoicesListEntry.GroupLineTxnLineID[linecnt] = QBObject2.InnerText.Remove(36, QBObject2.InnerText.Length - 36).Trim();
                                                else
                                                    QBInvoicesListEntry.GroupLineTxnLineID[linecnt] = QBObject2.InnerText;
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode QBObject3 in QBObject2.ChildNodes)
                                                {
                                                    if (QBObject3.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Item names on nested lines are not capped, unlike
                                                        // top-level item names.
                                                        QBInvoicesListEntry.GroupLineItemFullName[linecnt] =  QBObject3.InnerText;
                                                    }
                                                }
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                QBInvoicesListEntry.GroupLineDesc[linecnt] = QBObject2.InnerText;
                                            }
                                            // Nested quantities, rates and amounts each use the
                                            // invariant culture inside a try block whose catch is
                                            // empty, so a bad value leaves that slot unchanged.
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    QBInvoicesListEntry.GroupLineQuantity[linecnt] = Convert.ToDecimal(QBObject2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                QBInvoicesListEntry.GroupLineUOM[linecnt] =QBObject2.InnerText;
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode QBObject3 in QBObject2.ChildNodes)
                                                {
                                                    if (QBObject3.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // The override unit name lands in
                                                        // GroupLineOverrideUOM, which has no FullName suffix
                                                        // unlike the top-level OverrideUOMFullName.
                                                        QBInvoicesListEntry.GroupLineOverrideUOM[linecnt] = QBObject3.InnerText;
                                                    }
                                                }
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBInvoicesListEntry.GroupLineRate[linecnt] = Convert.ToDecimal(QBObject2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBInvoicesListEntry.GroupLineAmount[linecnt] = Convert.ToDecimal(QBObject2.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    d6 = Convert.ToDateTime(QBObject2.InnerText);
                                                    // Group line service dates follow the same region
                                                    // rule and fallback, stored at the nested line
                                                    // index.
                                                    if (RegionDispName == "United States")
                                                    {
                                                        QBInvoicesListEntry.GroupLineServiceDate[linecnt] = d6.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        QBInvoicesListEntry.GroupLineServiceDate[linecnt] = d6.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    QBInvoicesListEntry.GroupLineServiceDate[linecnt] = QBObject2.InnerText;
                                                }
                                            }
                                            // The nested line's tax code FullName is stored at
                                            // linecnt, the same slot as the rest of that nested
                                            // line.
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode QBObject3 in QBObject2.ChildNodes)
                                                {
                                                    if (QBObject3.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBInvoicesListEntry.GroupLineSalesTaxCodeFullName[linecnt] = QBObject3.InnerText;
                                                    }
                                                }
                                            }
                                            // Other1 and Other2 on nested lines go to the
                                            // GroupLine-prefixed arrays.
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                QBInvoicesListEntry.GroupLineOther1[linecnt] = QBObject2.InnerText;
                                            }
                                            if (QBObject2.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                QBInvoicesListEntry.GroupLineOther2[linecnt] = QBObject2.InnerText;
                                            }

                                        }
                                        // Records which group this nested line belongs to, using
                                        // the group's current rowcnt. For example, two lines in
                                        // the first group and one in the second give
                                        // GroupLineGroupIndex values 0, 0 and 1 at indexes 0, 1
                                        // and 2.
                                        QBInvoicesListEntry.GroupLineGroupIndex[linecnt] = rowcnt;
                                        // linecnt advances once per nested InvoiceLineRet, after
                                        // its group index is written, so the next nested line in
                                        // any later group of the same invoice takes the next slot.
                                        linecnt += 1;
                                    }
                                }
                                // rowcnt counts groups within one invoice and indexes the
                                // group-level arrays, independent of cnt, so item lines and groups
                                // each fill their arrays from index 0.
                                rowcnt += 1;
                            }
                        }
                        // The entry is added even if none of its fields were recognised.
                        this.Add(QBInvoicesListEntry);
                    }
                    else
                    {
                        // On cancel the method returns null rather than the partly filled
                        // collection, though entries added before the cancel stay in this
                        // instance.
                        return null;
                    }
                }
                // Clears the parsed document once all invoices are read; the returned collection
                // is this instance itself.
                outputXMLDoc.RemoveAll();
            }
            // Returns this instance, so results of earlier calls on the same object remain in it.
            return this;
        }
    }
}
