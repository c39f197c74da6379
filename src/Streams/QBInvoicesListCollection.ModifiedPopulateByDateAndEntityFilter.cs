/*
 * Fetches an invoice query response as an XML string for a date range and entity filter, turns
 * each InvoiceRet element into a new InvoicesList record, and appends the records to this
 * collection. QBCommonUtilities.ModifiedGetListFromQuickBook supplies the text, which is loaded
 * into an XmlDocument. Every child of an InvoiceRet is matched by name against members of
 * BriveVel.QBInvoicesList: header values go into single properties and line values into per-line
 * arrays. The method relies on shared state: the open TransactionImporter form, whose item-loader
 * BackgroundWorker gives the cancellation flag, and the XmlFileData field, which keeps the raw
 * response. Dates are reformatted by current region, and amounts are parsed with the invariant
 * culture.
 */
#region NameSpaces

using BriveVel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

#endregion

namespace Streams
{
    /// <summary>
    /// Collection of invoice records built from an InvoiceQueryRq response;
    /// ModifiedPopulateInvoicesList fills this same instance and returns it.
    /// </summary>
    public partial class QBInvoicesListCollection : System.Collections.ObjectModel.Collection<InvoicesList>
    {
        #region Public Methods

        /// <summary>
        /// Queries the company file for invoices in the given date range and filter and adds one
        /// InvoicesList per InvoiceRet to this collection. It returns null as soon as cancellation
        /// is seen, which discards any records already added. An empty response adds nothing and
        /// returns this collection unchanged. The flag parameter is not read here.
        /// </summary>
        public System.Collections.ObjectModel.Collection<InvoicesList>
         ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter,bool flag)
        {
            // InvoiceQueryRq is passed first, and the file name, both dates and the entity filter
            // are handed on as given. Nothing here checks them, so a FromDate later than ToDate or
            // an empty filter reaches the helper unchanged. The empty initial value is overwritten
            // at once, so whatever the helper returns, including an empty string, decides whether
            // any parsing happens.
            string outputXMLInvoices = string.Empty;
            outputXMLInvoices = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, entityFilter);

            // One variable serves every invoice. It gets a fresh InvoicesList at the start of each
            // iteration, so values from one invoice cannot carry over into the next.
            InvoicesList InvoicesList;

            // The main form has to be open under the name "TransactionImporter", because the cast
            // result is dereferenced on the next line with no null check. Its item-loader worker
            // is the source of the cancellation flag.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker reference is read once, before parsing, and the same reference is polled
            // for every invoice. A cancel request therefore takes effect only at the next invoice
            // boundary. If the form is open but this field is null, the first CancellationPending
            // read throws, and that read happens only when the response contains at least one
            // InvoiceRet.
            BackgroundWorker worker = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty response skips parsing and returns the collection as it stands. Any
            // non-empty response has to be well-formed XML, or LoadXml throws and nothing after it
            // runs.
            if (outputXMLInvoices != string.Empty)
            {
                // A new XmlDocument is made on each call, so no parsed state carries over from one
                // call to the next apart from the XmlFileData text.
                XmlDocument outputXMLDocInvoices = new XmlDocument();
                // LoadXml builds the whole response in memory at once, so the DOM for every
                // invoice in the range is held until the RemoveAll at the end of this block.
                outputXMLDocInvoices.LoadXml(outputXMLInvoices);

                // The raw response text is held in a field, so this instance keeps a copy of the
                // last response it parsed.
                XmlFileData = outputXMLInvoices;
                // GetElementsByTagName matches InvoiceRet elements at any depth, in document
                // order, and compares names case-sensitively. If the response has no InvoiceRet at
                // all, the loop body never runs, and the document is still cleared before this
                // collection is returned as it was.
                XmlNodeList QBInvoicesInfoList = outputXMLDocInvoices.GetElementsByTagName(((BriveVel.QBInvoicesList.InvoiceRet)).ToString());
                // Each InvoiceRet gives one record unless cancellation or an exception intervenes.
                // Nothing in this method clears the collection first, so records are appended
                // after whatever it already holds. Calling the method twice on one instance leaves
                // both result sets in it, one after the other.
                foreach (XmlNode QBInvoicesInfoNodes in QBInvoicesInfoList)
                {

                    // Cancellation is checked once per invoice, before that invoice is parsed. An
                    // invoice already in progress always finishes before the check is made again.
                    if (!worker.CancellationPending)
                    {
                        // Count indexes plain InvoiceLineRet entries and Count1 indexes
                        // InvoiceLineGroupRet entries, and both restart at zero for every invoice.
                        // The per-line arrays on InvoicesList need to be allocated large enough
                        // for the number of lines; an invoice with more lines than that overflows
                        // the index and throws.
                        int Count = 0, Count1 = 0;
                        // i, like Count and Count1, starts at zero for every invoice, so each
                        // InvoicesList numbers all of its line arrays from zero.
                        int i = 0;
                        // A tag that is missing from this InvoiceRet leaves its property at
                        // whatever a new InvoicesList starts with, never at the value from the
                        // previous invoice.
                        InvoicesList = new InvoicesList();
                        // The empty starting value is replaced at once. Region is used only by the
                        // date branches below, which compare it with the literal "United States".
                        string region = string.Empty;
                         // The region is read again for each invoice. Only the exact English name
                         // "United States" gets month-first dates; every other region
                         // gets day-first dates.
                         region = RegionInfo.CurrentRegion.EnglishName;

                        // Only the direct children of the InvoiceRet are walked here; references,
                        // addresses and lines are entered by the nested loops inside their own
                        // branches. Each child is tested against every tag with separate if
                        // statements rather than else-if. Whitespace, text and comment nodes carry
                        // names such as #text that match no tag, so they and any unknown element
                        // are ignored without error.
                        foreach (XmlNode QBIvoicesNodeInfo in QBInvoicesInfoNodes.ChildNodes)
                        {
                            // Header names are compared with ordinal, case-sensitive equality
                            // against the text returned by the ToString of each QBInvoicesList
                            // member. XmlNode.Name includes any namespace prefix, so a prefixed or
                            // differently cased element matches nothing. If TxnID appears more
                            // than once, the last one read is kept.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.TxnID)).ToString()))
                            {
                                InvoicesList.TxnID = QBIvoicesNodeInfo.InnerText;
                            }

                            // This check uses EndsWith, not Equals like the other header fields,
                            // so any child whose name ends with the TxnNumber tag also lands here.
                            // When several match, the last one in document order is kept.
                            if (QBIvoicesNodeInfo.Name.EndsWith(((BriveVel.QBInvoicesList.TxnNumber)).ToString()))
                            {
                                InvoicesList.TxnNumber = QBIvoicesNodeInfo.InnerText;

                            }

                            // CustomerRef is the only header reference whose ListID is kept as
                            // well as its FullName. Both come from its direct children, and if
                            // either is missing, the matching property is left untouched.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.CustomerRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.ListID)).ToString()))
                                    {
                                        InvoicesList.CustomerListID = QBIvoicesNodeInfo2.InnerText;
                                    }

                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.CustomerFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }
                            // ClassRef and the header reference blocks that follow share one
                            // shape: they look through the reference's direct children and copy
                            // the text of FullName, ignoring ListID and any other child. A
                            // reference with no FullName child leaves its property unset.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ClassRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.ClassFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // ARAccountRef fills only ARAccountFullName. If FullName appears twice
                            // inside one reference, the later one overwrites the earlier.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ARAccountRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.ARAccountFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // TemplateRef follows the same FullName-only pattern and fills
                            // TemplateFullName.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.TemplateRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.TemplateFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }
                            // TxnDate is the first of several dates (DueDate, ShipDate,
                            // SuggestedDiscountDate and the line service dates) that go through
                            // the same parse, region check and raw-text fallback.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.TxnDate)).ToString()))
                            {
                                // Because parsing follows the current culture, an ambiguous text
                                // such as 05/09/2015 is read month-first or day-first depending on
                                // that culture. An ISO form such as 2015-09-05 is read the same
                                // way under any culture.
                                try
                                {
                                    // Convert.ToDateTime parses the text using the current
                                    // culture. When parsing fails, the raw text is stored instead
                                    // of a formatted date, so this field can hold either form. For
                                    // example, 2015-09-05 becomes 09/05/2015 under "United States"
                                    // and 05/09/2015 everywhere else.
                                    DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo.InnerText);
                                    // The region name is compared with ordinal equality. Any
                                    // English name that is not exactly this string, even one
                                    // naming the same country differently, takes the day-first
                                    // branch.
                                    if (region == "United States")
                                    {
                                        // In a custom format string, "/" stands for the current
                                        // culture's date separator, not a literal slash. The
                                        // stored text therefore uses that culture's separator;
                                        // where it is ".", the day-first branch gives 05.09.2015.
                                        InvoicesList.TxnDate = date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.TxnDate = date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The bare catch takes every exception from the conversion,
                                    // not only format errors. An empty TxnDate element makes
                                    // Convert.ToDateTime throw, so the property ends up holding an
                                    // empty string.
                                    InvoicesList.TxnDate = QBIvoicesNodeInfo.InnerText;
                                }
                            }
                            // RefNumber is copied as text, with no trimming and no length limit,
                            // unlike the line IDs further down.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.RefNumber)).ToString()))
                            {
                                InvoicesList.RefNumber = QBIvoicesNodeInfo.InnerText;
                            }

                            //--------- Bill Address Tag -------------------------
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.BillAddress)).ToString()))
                            {
                                // Only Addr1, Addr2, City, State, PostalCode and Country are read
                                // from the billing address; any other child is skipped without
                                // error. Each value is the element's InnerText, so any nested
                                // markup would be flattened into one string.
                                foreach (XmlNode QBIvoicesNodeInfo1 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Addr1)).ToString()))
                                    {
                                        InvoicesList.Addr1 = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Addr2)).ToString()))
                                    {
                                        InvoicesList.Addr2 = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.City)).ToString()))
                                    {
                                        InvoicesList.City = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.State)).ToString()))
                                    {
                                        InvoicesList.State = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.PostalCode)).ToString()))
                                    {
                                        InvoicesList.PostalCode = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Country)).ToString()))
                                    {
                                        InvoicesList.Country = QBIvoicesNodeInfo1.InnerText;
                                    }



                                }
                            }

                            //--------- End of Billing Address Tag ---------------

                            //--------- Ship Address Tag -------------------------

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ShipAddress)).ToString()))
                            {
                                // The shipping address is matched with the same tag names as the
                                // billing address but writes to the Ship-prefixed properties. Its
                                // first line goes to the property spelled shipAddr1.
                                foreach (XmlNode QBIvoicesNodeInfo1 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Addr1)).ToString()))
                                    {
                                        InvoicesList.shipAddr1 = QBIvoicesNodeInfo1.InnerText;

                                    }

                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Addr2)).ToString()))
                                    {
                                        InvoicesList.ShipAddr2 = QBIvoicesNodeInfo1.InnerText;
                                    }

                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.City)).ToString()))
                                    {
                                        InvoicesList.ShipCity = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.State)).ToString()))
                                    {
                                        InvoicesList.ShipState = QBIvoicesNodeInfo1.InnerText;
                                    }

                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.PostalCode)).ToString()))
                                    {
                                        InvoicesList.ShipPostalCode = QBIvoicesNodeInfo1.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo1.Name.Equals(((BriveVel.QBInvoicesList.Country)).ToString()))
                                    {
                                        InvoicesList.ShipCountry = QBIvoicesNodeInfo1.InnerText;
                                    }
                                }
                            }
                            //--------- End of Ship Address Tag ---------------

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsPending)).ToString()))
                            {
                                // Flags such as IsPending are stored as the raw text of the
                                // element, not converted to bool, so callers get whatever string
                                // the response held. An absent flag leaves the property unset.
                                InvoicesList.ISPending = QBIvoicesNodeInfo.InnerText;
                            }

                            // IsFinanceCharge is likewise kept as text, so no parse failure can
                            // come from it.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsFinanceCharge)).ToString()))
                            {
                                InvoicesList.IsFinanceCharge = QBIvoicesNodeInfo.InnerText;
                            }


                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.PONumber)).ToString()))
                            {
                                InvoicesList.PONumber = QBIvoicesNodeInfo.InnerText;
                            }

                            // TermsRef contributes only its FullName, to TermsFullName.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.TermsRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.TermsFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // DueDate goes through the same parse-and-reformat step as TxnDate,
                            // with the same region choice and the same fallback. It may therefore
                            // hold either a reformatted date or the original text.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.DueDate)).ToString()))
                            {

                                try
                                {
                                    DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo.InnerText);
                                    if (region == "United States")
                                    {
                                        InvoicesList.DueDate = date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.DueDate = date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.DueDate = QBIvoicesNodeInfo.InnerText;
                                }
                            }

                            // SalesRepRef fills only SalesRepFullName from its FullName child.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.SalesRepRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.SalesRepFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // FOB is copied as plain text.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.FOB)).ToString()))
                            {
                                InvoicesList.FOB = QBIvoicesNodeInfo.InnerText;
                            }

                            // ShipDate is handled like TxnDate and DueDate. An unparseable or
                            // empty value is stored as it was received.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ShipDate)).ToString()))
                            {

                                try
                                {
                                    DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo.InnerText);
                                    if (region == "United States")
                                    {
                                        InvoicesList.ShipDate = date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.ShipDate = date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.ShipDate = QBIvoicesNodeInfo.InnerText;
                                }
                            }

                            // ShipMethodRef keeps only its FullName, in ShipMethodFullName.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ShipMethodRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.ShipMethodFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // Memo is stored in full, with no length cut.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.Memo)).ToString()))
                            {
                                InvoicesList.Memo = QBIvoicesNodeInfo.InnerText;
                            }


                            // The invoice-level sales tax item keeps only its FullName. The
                            // per-line tax codes are read separately inside each line.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ItemSalesTaxRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.ItemSalesTaxFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // SalesTaxPercentage stays a string, while the money fields just below
                            // are parsed to decimal. No parse failure can come from this field.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.SalesTaxPercentage)).ToString()))
                            {
                                InvoicesList.SalesTaxPercentage = QBIvoicesNodeInfo.InnerText;
                            }

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.AppliedAmount)).ToString()))
                            {
                                // Unlike the line amounts below, this conversion has no try/catch.
                                // Text that is not a valid decimal throws out of the whole method,
                                // and so do BalanceRemaining, ExchangeRate,
                                // BalanceRemainingInHomeCurrency and SuggestedDiscountAmount.
                                InvoicesList.AppliedAmount = Convert.ToDecimal(QBIvoicesNodeInfo.InnerText, CultureInfo.InvariantCulture);
                            }

                            // The invariant culture makes "." the decimal mark and "," a group
                            // separator, so 1,234.50 becomes 1234.50 whatever the machine's
                            // culture.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.BalanceRemaining)).ToString()))
                            {
                                InvoicesList.BalanceRemaining = Convert.ToDecimal(QBIvoicesNodeInfo.InnerText, CultureInfo.InvariantCulture);
                            }

                            // CurrencyRef contributes only its FullName, to CurrencyFullName.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.CurrencyRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.CurrencyFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.ExchangeRate)).ToString()))
                            {
                                // The rate is stored as parsed, with no rounding. Decimal parsing
                                // keeps the scale, so 1.2345 keeps all four decimal places.
                                InvoicesList.ExchangeRate = ((Convert.ToDecimal(QBIvoicesNodeInfo.InnerText, CultureInfo.InvariantCulture)));
                            }

                            // No arithmetic links this value to BalanceRemaining or ExchangeRate
                            // here; each of the three is read from its own element.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency)).ToString()))
                            {
                                InvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(QBIvoicesNodeInfo.InnerText, CultureInfo.InvariantCulture);
                            }

                            // IsPaid is kept as text, like the other flags.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsPaid)).ToString()))
                            {
                                InvoicesList.IsPaid = QBIvoicesNodeInfo.InnerText;
                            }

                            // CustomerMsgRef contributes only its FullName.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.CustomerMsgRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.CustomerMsgFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are all stored as raw
                            // text, like the other flags.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsToBePrinted)).ToString()))
                            {
                                InvoicesList.IsToBePrinted = QBIvoicesNodeInfo.InnerText;
                            }

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsToBeEmailed)).ToString()))
                            {
                                InvoicesList.IsToBeEmailed = QBIvoicesNodeInfo.InnerText;
                            }

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.IsTaxIncluded)).ToString()))
                            {
                                InvoicesList.IsTaxIncluded = QBIvoicesNodeInfo.InnerText;
                            }

                            // The customer-level tax code goes to one property. It is kept apart
                            // from the per-line SalesTaxCodeFullName array, which each line fills
                            // from its own SalesTaxCodeRef.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef)).ToString()))
                            {
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.FullName)).ToString()))
                                    {
                                        InvoicesList.CustomerSalesTaxCodeFullName = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.SuggestedDiscountAmount)).ToString()))
                            {
                                InvoicesList.SuggestedDiscountAmount = ((Convert.ToDecimal(QBIvoicesNodeInfo.InnerText, CultureInfo.InvariantCulture)));
                            }

                            // SuggestedDiscountDate uses the same date handling as TxnDate,
                            // including the raw-text fallback.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.SuggestedDiscountDate)).ToString()))
                            {

                                try
                                {
                                    DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo.InnerText);
                                    if (region == "United States")
                                    {
                                        InvoicesList.SuggestedDiscountDate = date.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvoicesList.SuggestedDiscountDate = date.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvoicesList.SuggestedDiscountDate = QBIvoicesNodeInfo.InnerText;
                                }
                            }

                            // Other is copied as plain text.
                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.Other)).ToString()))
                            {
                                InvoicesList.Other = QBIvoicesNodeInfo.InnerText;
                            }

                            if (QBIvoicesNodeInfo.Name.Equals(((BriveVel.QBInvoicesList.LinkedTxn)).ToString()))
                            {
                                // Only TxnID is read from a LinkedTxn; every other child of that
                                // element is ignored.
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name.Equals(((BriveVel.QBInvoicesList.TxnID)).ToString()))
                                    {
                                        // When an invoice has several LinkedTxn elements, each one
                                        // overwrites this value, so only the last TxnID is kept.
                                        InvoicesList.LinkTxnID = QBIvoicesNodeInfo2.InnerText;
                                    }
                                }
                            }

                            // Each InvoiceLineRet fills slot Count of the line arrays, and Count
                            // advances only after the whole line has been read. Fields missing
                            // from a line leave that slot at its previous value.
                            if (QBIvoicesNodeInfo.Name == BriveVel.QBInvoicesList.InvoiceLineRet.ToString())
                            {
                                // Line children are matched with the == operator on strings, which
                                // compares the same ordinal way as the Equals calls in the header.
                                // Every child of this line writes into the same slot, Count.
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.TxnLineID.ToString())
                                    {
                                        // A line ID longer than 36 characters is cut to its first
                                        // 36 characters and then trimmed. For example, a
                                        // 40-character ID keeps characters 0 through 35. IDs of 36
                                        // characters or fewer are stored as they are, without
                                        // trimming.
                                        if (QBIvoicesNodeInfo2.InnerText.Length > 36)
                                        {
                                            InvoicesList.TxnLineID[Count] =
                                                QBIvoicesNodeInfo2.InnerText.Remove(36,
                                                    (QBIvoicesNodeInfo2.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            InvoicesList.TxnLineID[Count] = QBIvoicesNodeInfo2.InnerText;
                                        }
                                    }

                                    // Only FullName is read from ItemRef, so the item's ListID is
                                    // not kept for the line.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.ItemRef.ToString())
                                    {
                                        // A foreach over the XmlNode itself walks its child nodes,
                                        // the same as iterating ChildNodes.
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.FullName.ToString())
                                            {
                                                // Item names are limited to 159 characters in the
                                                // same way: Remove(159, len-159) keeps the first 159
                                                // characters and then trims the result.
                                                if (QBIvoicesNodeInfo3.InnerText.Length > 159)
                                                {
                                                    // Trim removes whitespace at both ends, so the
                                                    // stored name can be shorter than 159 characters.
                                                    // For example, a 170-character name loses its last
                                                    // 11 characters, and a trailing space left at the
                                                    // cut is removed as well.
                                                    InvoicesList.ItemFullName[Count] =
                                                        QBIvoicesNodeInfo3.InnerText.Remove(159,
                                                            (QBIvoicesNodeInfo3.InnerText.Length - 159)).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesList.ItemFullName[Count] = QBIvoicesNodeInfo3.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    // Desc is stored in full, with no length cut, unlike the line
                                    // ID and the item name.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Desc.ToString())
                                    {
                                        InvoicesList.Desc[Count] = QBIvoicesNodeInfo2.InnerText;
                                    }
                                    // Quantity is parsed with the invariant culture, so "." is the
                                    // decimal mark it expects: 2.5 reads as two and a half.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Quantity.ToString())
                                    {
                                        try
                                        {
                                            // A quantity, rate or amount that cannot be parsed is
                                            // skipped silently, which leaves the slot at its
                                            // default or earlier value instead of stopping the
                                            // load.
                                            InvoicesList.Quantity[Count] =
                                                (Convert.ToDecimal(QBIvoicesNodeInfo2.InnerText, CultureInfo.InvariantCulture));
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is copied as text into UOM at this
                                    // line's slot.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.UnitOfMeasure.ToString())
                                    {
                                        InvoicesList.UOM[Count] = QBIvoicesNodeInfo2.InnerText;
                                    }
                                    // OverrideUOMSetRef keeps only its FullName, in
                                    // OverrideUOMFullName at this slot.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.OverrideUOMSetRef.ToString())
                                    {
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.FullName.ToString())
                                            {
                                                InvoicesList.OverrideUOMFullName[Count] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount are read independently. Nothing here checks
                                    // that Amount equals Quantity times Rate, so each array holds
                                    // exactly what the response gave.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Rate.ToString())
                                    {
                                        try
                                        {
                                            InvoicesList.Rate[Count] = (Convert.ToDecimal(QBIvoicesNodeInfo2.InnerText, CultureInfo.InvariantCulture));
                                        }
                                        catch { }
                                    }
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Amount.ToString())
                                    {
                                        try
                                        {
                                            InvoicesList.Amount[Count] =
                                                (Convert.ToDecimal(QBIvoicesNodeInfo2.InnerText, CultureInfo.InvariantCulture));
                                        }
                                        catch { }
                                    }

                                    // InventorySiteRef keeps only its FullName, in
                                    // InventorySiteRefFullName at this slot.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.InventorySiteRef.ToString())
                                    {
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.FullName.ToString())
                                            {
                                                InvoicesList.InventorySiteRefFullName[Count] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                        }
                                    }

                                    // Line service dates use the same region-based reformat as the
                                    // header dates and write into this line's ServiceDate slot. An
                                    // unparseable value stores the raw text there.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.ServiceDate.ToString())
                                    {

                                        try
                                        {
                                            DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo2.InnerText);
                                            if (region == "United States")
                                            {
                                                InvoicesList.ServiceDate[Count] = date.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                InvoicesList.ServiceDate[Count] = date.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            InvoicesList.ServiceDate[Count] = QBIvoicesNodeInfo2.InnerText;
                                        }
                                    }
                                    // SalesTaxCodeRef keeps only its FullName, at this line's
                                    // slot.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.SalesTaxCodeRef.ToString())
                                    {
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.FullName.ToString())
                                            {
                                                InvoicesList.SalesTaxCodeFullName[Count] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                        }
                                    }


                                    // Other1 and Other2 are copied as text into this line's slots.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Other1.ToString())
                                    {
                                        InvoicesList.Other1[Count] = QBIvoicesNodeInfo2.InnerText;
                                    }
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Other2.ToString())
                                    {
                                        InvoicesList.Other2[Count] = QBIvoicesNodeInfo2.InnerText;
                                    }

                                }
                                // Count goes up by one for every InvoiceLineRet, even one with
                                // none of the recognised children, so an empty line still takes a
                                // slot. For an invoice with three plain lines, slots 0, 1 and 2
                                // are used and Count ends at 3.
                                Count++;
                            }
                            // Group lines use their own index, Count1, kept separate from Count,
                            // so group slots and plain-line slots are numbered independently.
                            if (QBIvoicesNodeInfo.Name == BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString())
                            {
                                // i numbers the InvoiceLineRet children of the groups. It carries
                                // on across the groups of this invoice, so each group's sub-lines
                                // follow those of the earlier groups in the GroupLine arrays.
                                foreach (XmlNode QBIvoicesNodeInfo2 in QBIvoicesNodeInfo.ChildNodes)
                                {
                                    // The group's own TxnLineID is cut to 36 characters in the
                                    // same way as a plain line's, into GroupTxnLineID at slot
                                    // Count1.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.TxnLineID.ToString())
                                    {
                                        if (QBIvoicesNodeInfo2.InnerText.Length > 36)
                                        {
                                            InvoicesList.GroupTxnLineID[Count1] =
                                                QBIvoicesNodeInfo2.InnerText.Remove(36,
                                                    (QBIvoicesNodeInfo2.InnerText.Length - 36)).Trim();
                                        }
                                        else
                                        {
                                            InvoicesList.GroupTxnLineID[Count1] = QBIvoicesNodeInfo2.InnerText;
                                        }
                                    }

                                    // The group item name from ItemGroupRef is stored without the
                                    // 159-character cut that plain item names get.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.ItemGroupRef.ToString())
                                    {
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.FullName.ToString())
                                            {
                                                InvoicesList.ItemGroupFullName[Count1] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                        }
                                    }

                                    // GroupDesc holds the group's own description, separate from
                                    // the descriptions of its nested lines.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Desc.ToString())
                                    {
                                        InvoicesList.GroupDesc[Count1] = QBIvoicesNodeInfo2.InnerText;
                                    }
                                    // Group quantity is parsed like a line quantity. A value that
                                    // cannot be parsed is skipped and leaves the slot as it was.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.Quantity.ToString())
                                    {
                                        try
                                        {
                                            InvoicesList.GroupQuantity[Count1] =
                                                (Convert.ToDecimal(QBIvoicesNodeInfo2.InnerText, CultureInfo.InvariantCulture));
                                        }
                                        catch { }
                                    }
                                    // The group's unit of measure is kept as text in GroupUOM.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.UnitOfMeasure.ToString())
                                    {
                                        InvoicesList.GroupUOM[Count1] = QBIvoicesNodeInfo2.InnerText;
                                    }

                                    // IsPrintItemsInGroup is kept as raw text at the group's slot,
                                    // like the header flags.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.IsPrintItemsInGroup.ToString())
                                    {
                                        InvoicesList.IsPrintItemsInGroup[Count1] = QBIvoicesNodeInfo2.InnerText;
                                    }
                                    // Each nested InvoiceLineRet fills slot i of the GroupLine
                                    // arrays, and i advances once per nested line after all of
                                    // that line's children have been read.
                                    if (QBIvoicesNodeInfo2.Name == QBInvoicesList.InvoiceLineRet.ToString())
                                    {



                                        // The nested line's children are read here. The set of
                                        // fields matches plain lines, except that InventorySiteRef
                                        // is not read for group sub-lines.
                                        foreach (XmlNode QBIvoicesNodeInfo3 in QBIvoicesNodeInfo2)
                                        {

                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.TxnLineID.ToString())
                                            {
                                                if (QBIvoicesNodeInfo3.InnerText.Length > 36)
                                                {
                                                    InvoicesList.GroupLineTxnLineID[i] =
                                                        QBIvoicesNodeInfo3.InnerText.Remove(36,
                                                            (QBIvoicesNodeInfo3.InnerText.Length - 36)).Trim();
                                                }
                                                else
                                                {
                                                    InvoicesList.GroupLineTxnLineID[i] = QBIvoicesNodeInfo3.InnerText;
                                                }
                                            }

                                            // Sub-line item names are stored without the
                                            // 159-character cut applied to plain lines.
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.ItemRef.ToString())
                                            {
                                                foreach (XmlNode QBIvoicesNodeInfo4 in QBIvoicesNodeInfo3)
                                                {
                                                    if (QBIvoicesNodeInfo4.Name == QBInvoicesList.FullName.ToString())
                                                    {
                                                        InvoicesList.GroupLineItemFullName[i] = QBIvoicesNodeInfo4.InnerText;
                                                    }
                                                }
                                            }

                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Desc.ToString())
                                            {
                                                InvoicesList.GroupLineDesc[i] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Quantity.ToString())
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineQuantity[i] =
                                                        (Convert.ToDecimal(QBIvoicesNodeInfo3.InnerText, CultureInfo.InvariantCulture));
                                                }
                                                catch { }
                                            }
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.UnitOfMeasure.ToString())
                                            {
                                                InvoicesList.GroupLineUOM[i] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                            // The override unit of measure on a sub-line keeps
                                            // only its FullName, in GroupLineOverrideUOM.
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.OverrideUOMSetRef.ToString())
                                            {
                                                foreach (XmlNode QBIvoicesNodeInfo4 in QBIvoicesNodeInfo3)
                                                {
                                                    if (QBIvoicesNodeInfo4.Name == QBInvoicesList.FullName.ToString())
                                                    {
                                                        InvoicesList.GroupLineOverrideUOM[i] = QBIvoicesNodeInfo4.InnerText;
                                                    }
                                                }
                                            }
                                            // Sub-line rate and amount follow the plain-line
                                            // rules: invariant-culture parsing, with failures
                                            // skipped.
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Rate.ToString())
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineRate[i] = (Convert.ToDecimal(QBIvoicesNodeInfo3.InnerText, CultureInfo.InvariantCulture));
                                                }
                                                catch { }
                                            }
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Amount.ToString())
                                            {
                                                try
                                                {
                                                    InvoicesList.GroupLineAmount[i] =
                                                        (Convert.ToDecimal(QBIvoicesNodeInfo3.InnerText, CultureInfo.InvariantCulture));
                                                }
                                                catch { }
                                            }


                                            // Sub-line service dates use the same region-based
                                            // reformat and raw-text fallback as every other date
                                            // in this method.
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.ServiceDate.ToString())
                                            {

                                                try
                                                {
                                                    DateTime date = Convert.ToDateTime(QBIvoicesNodeInfo3.InnerText);
                                                    if (region == "United States")
                                                    {
                                                        InvoicesList.GroupLineServiceDate[i] = date.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        InvoicesList.GroupLineServiceDate[i] = date.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    InvoicesList.GroupLineServiceDate[i] = QBIvoicesNodeInfo3.InnerText;
                                                }
                                            }
                                            // The sub-line tax code keeps only its FullName, at
                                            // slot i.
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.SalesTaxCodeRef.ToString())
                                            {
                                                foreach (XmlNode QBIvoicesNodeInfo4 in QBIvoicesNodeInfo3)
                                                {
                                                    if (QBIvoicesNodeInfo4.Name == QBInvoicesList.FullName.ToString())
                                                    {
                                                        InvoicesList.GroupLineSalesTaxCodeFullName[i] = QBIvoicesNodeInfo4.InnerText;
                                                    }
                                                }
                                            }


                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Other1.ToString())
                                            {
                                                // Other1 and Other2 on nested group lines go to the
                                                // GroupLine arrays at slot i, like the line's other
                                                // fields.
                                                InvoicesList.GroupLineOther1[i] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                            if (QBIvoicesNodeInfo3.Name == QBInvoicesList.Other2.ToString())
                                            {
                                                InvoicesList.GroupLineOther2[i] = QBIvoicesNodeInfo3.InnerText;
                                            }
                                        }
                                        // This link from a sub-line to its group is written after
                                        // all of the sub-line's children are read. For example, if
                                        // group 0 has two sub-lines and group 1 has one, slots 0
                                        // and 1 get 0 and slot 2 gets 1.
                                        InvoicesList.GroupLineGroupIndex[i] = Count1;
                                        i++;
                                    }

                                }
                                // Count1 goes up once per group, after the group and all of its
                                // nested lines have been read. The GroupLineGroupIndex values
                                // written inside the group therefore equal this group's slot.
                                Count1++;

                            }
                        }
                        // The invoice is added only after all of its children have been read, so
                        // no partly parsed record is ever added, short of an exception.
                        Add(InvoicesList);//This function adds an item to a collection.
                    }
                    else
                    {
                        // Records added before cancellation stay in this instance, because nothing
                        // removes them; only the return value is null. Both the DOM and
                        // XmlFileData are left as they were at that moment.
                        return null;
                    }
                }
                // RemoveAll clears the parsed DOM once every invoice has been read. This step is
                // never reached when the method returns null on cancellation.
                outputXMLDocInvoices.RemoveAll();
            }
            // The same instance the method was called on is returned, typed as the base
            // Collection, so a caller that needs QBInvoicesListCollection has to cast it back.
            return this;
        }
        #endregion
    }
}
