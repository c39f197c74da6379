/*
 * Asks QuickBooks for invoices modified between two dates with a given paid status, parses the XML
 * reply and appends one InvoicesList record per InvoiceRet element to this same collection. The
 * reply text comes from QBCommonUtilities, is copied into XmlFileData, and is loaded into an
 * XmlDocument whose InvoiceRet children are matched by element name against the
 * BriveVel.QBInvoicesList tokens. Header values go into single fields. Plain lines, line groups
 * and the lines nested in groups fill separate parallel arrays, indexed by counters that restart
 * for every invoice. Between invoices the loader background worker of the open TransactionImporter
 * form is polled, so a cancel stops the read. Dates are rewritten in a region-dependent order, and
 * numbers are parsed with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace Streams
{
    /// <summary>
    /// Type: QBInvoicesListCollection Is a Collection of QuickBoks Invoices List Records
    /// A Collection is a result of quering the Query Rq Response XML 
    /// It inherits Collection to Create List of Invoices
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Populates the Collection based on Filters
        /// </summary>
        /// <param name="QBFileName"> QuickBooks FileName</param>
        /// <param name="FromDate">Start Modified Date Filter </param>
        /// <param name="ToDate">End Modified Date Filter </param>
        /// <param name="PaidStatus">Paid Status Filter</param>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus, string entityFilter, bool flag)
        {
            // The reply is requested before the main form is looked up. If that lookup then fails,
            // the QuickBooks request has already been made. The request name passed is the string
            // form of QueryRequestTypes.InvoiceQueryRq, followed by the file name, both dates and
            // the paid status, in that order.
            string result = string.Empty;
            // The request asks for invoices by modified-date range and paid status. An empty
            // string back means nothing was returned to parse.
            result = QBCommonUtilities.ModifiedGetListFromQuickBookDatePaid(QueryRequestTypes.InvoiceQueryRq.ToString(),
             QBFileName, FromDate, ToDate, PaidStatus);

            // Declared once but given a new InvoicesList on every pass of the invoice loop. Each
            // Add therefore stores a separate object, and later assignments in the loop cannot
            // alter a record that has already been added.
            InvoicesList newInvoice;
            // The main form is looked up by its name among the open forms. It must be open under
            // "TransactionImporter", because its background worker is needed for the cancellation
            // checks below.
            TransactionImporter.TransactionImporter MainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The OpenForms indexer returns null when no open form has that name. The cast then
            // gives null, and reading backgroundWorkerQBItemLoader throws a NullReferenceException
            // before any of the reply is parsed.
            System.ComponentModel.BackgroundWorker _refWorker = MainForm.backgroundWorkerQBItemLoader;
            // An empty reply skips parsing entirely and returns this collection as it stands,
            // including any invoices left from an earlier call on the same object.
            if (result != string.Empty)
            {
                // The document is local to this call. It exists only while the reply is parsed and
                // is emptied once the invoice loop ends normally.
                XmlDocument invoices = new XmlDocument();
                // The region name is read once per call, before parsing starts. Every date in this
                // reply is therefore formatted by the same rule, even if the region setting
                // changes while the loop runs.
                string shortDateFormat = string.Empty;
                // The region's English name is kept in a variable named as a date format. Every date
                // below is written as MM/dd/yyyy only when this name equals the exact string
                // "United States", and as dd/MM/yyyy for every other region. For 1 Aug 2011 that
                // gives "08/01/2011" or "01/08/2011".
                shortDateFormat = RegionInfo.CurrentRegion.EnglishName;
                // LoadXml throws an XmlException when the reply is not well-formed XML. Because
                // that happens before XmlFileData is assigned, a failed load leaves XmlFileData
                // with whatever an earlier call stored, and the exception leaves this method.
                invoices.LoadXml(result);
                // The raw reply is kept in XmlFileData before any parsing, so it stays available
                // even if reading an invoice throws partway.
                XmlFileData = result;
                // Only InvoiceRet elements are read. Every other part of the reply, including any
                // status element, is ignored here.
                XmlNodeList invoicesList = invoices.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                // GetElementsByTagName matches InvoiceRet at any depth, in document order, so
                // invoices are added in the order the reply lists them. A reply with no InvoiceRet
                // skips the loop and returns this collection unchanged.
                foreach (XmlNode oNode in invoicesList)
                {
                    // Cancellation is checked once per InvoiceRet, before any of its children are
                    // read. An invoice that has started parsing is always finished and added
                    // before the next check.
                    if (!_refWorker.CancellationPending)
                    {
                        // groupCount indexes the per-line arrays for plain InvoiceLineRet entries,
                        // and grpGCount indexes the per-group arrays for InvoiceLineGroupRet
                        // entries. Both start at zero for each invoice, and the arrays in
                        // InvoicesList need a slot for every line or group the reply holds.
                        int groupCount = 0;
                        int grpGCount = 0;
                        // i counts lines nested in groups, while grpGCount counts the groups
                        // themselves. For an invoice holding a group of two lines and then a group
                        // of three, i ends at 5 and grpGCount at 2.
                        int i = 0;
                        // A fresh record is made for each invoice, so no field carries over from
                        // the previous one. Fields missing from the reply keep the defaults
                        // InvoicesList gives them.
                        newInvoice = new InvoicesList();

                        // Each element name is tested by an independent if, not else-if. When the
                        // same element appears more than once, the last occurrence wins; with
                        // several LinkedTxn blocks, only the last TxnID is kept in LinkTxnID.
                        foreach (XmlNode subNode in oNode.ChildNodes)
                        {
                            // String.Equals here is ordinal and case-sensitive. A reply element is
                            // recognised only when its name matches the enum member's name
                            // exactly. A name differing only in letter case is ignored, and its
                            // field keeps its default.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // The transaction id is stored as received. Unlike the line ids
                                // further on, it is neither shortened nor trimmed.
                                newInvoice.TxnID = subNode.InnerText;
                            }

                            // This test uses EndsWith where the others use Equals. Any child whose
                            // name ends in the TxnNumber token sets TxnNumber, and a later match
                            // overwrites an earlier one.
                            if (subNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                // TxnNumber is kept as text and not converted to a number, so
                                // leading zeros or non-digit characters in the reply are
                                // preserved.
                                newInvoice.TxnNumber = subNode.InnerText;
                            }

                            // Customer references keep both ListID and FullName. The other
                            // references below keep only FullName.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    // ListID and FullName are tested by separate ifs inside the
                                    // reference. A CustomerRef that carries only one of them fills
                                    // that one field, and the other keeps the InvoicesList
                                    // default.
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        newInvoice.CustomerListID = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.CustomerFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            // Any ListID inside ClassRef is not read. The class is known to
                            // callers only by its full name.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.ClassFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.ARAccountFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.TemplateFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If
                                    // parsing fails, the catch below stores the raw reply text, so
                                    // TxnDate may hold either the reformatted date or the value
                                    // exactly as received.
                                    DateTime txnDate = Convert.ToDateTime(subNode.InnerText);
                                    if (shortDateFormat == "United States")
                                    {
                                        // In a custom format string, "/" stands for the current
                                        // culture's date separator. Where that separator is ".", 1
                                        // Aug 2011 comes out as "08.01.2011" here, not
                                        // "08/01/2011".
                                        newInvoice.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // This branch covers every region name other than the
                                        // exact "United States", so day comes before month. A
                                        // reply value of "2011-08-15" becomes "15/08/2011" here,
                                        // or "08/15/2011" in the branch above.
                                        newInvoice.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch (Exception e)
                                {
                                    // This is the fallback for unparsable dates. The field is
                                    // still filled, never left empty, but in the reply's own
                                    // format.
                                    newInvoice.TxnDate = subNode.InnerText;
                                }

                            }

                            // The reference number is copied as text with no length limit or
                            // trimming, unlike line ids and plain line item names.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                newInvoice.RefNumber = subNode.InnerText;
                            }

                            // The billing and shipping address blocks use the same child names and
                            // are told apart only by their parent element. Each writes to its own
                            // set of fields.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    // Inside BillAddress, only Addr1, Addr2, City, State,
                                    // PostalCode and Country are tested. Any other child element
                                    // of the address is skipped.
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        newInvoice.Addr1 = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        newInvoice.Addr2 = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        newInvoice.City = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        newInvoice.State = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        newInvoice.PostalCode = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        newInvoice.Country = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                // The shipping block reads the same six child names as the billing
                                // block. Here they fill the Ship-prefixed fields, so a reply can
                                // carry both addresses without one overwriting the other.
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        newInvoice.shipAddr1 = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        newInvoice.ShipAddr2 = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        newInvoice.ShipCity = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        newInvoice.ShipState = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        newInvoice.ShipPostalCode = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        newInvoice.ShipCountry = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                // The flag is stored as the reply's text, not converted to a
                                // Boolean. Code reading ISPending compares strings.
                                newInvoice.ISPending = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                newInvoice.IsFinanceCharge = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                newInvoice.PONumber = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.TermsFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            // DueDate follows the same parse, reformat and raw-text fallback steps
                            // as TxnDate. For example, "2011-08-15" becomes "08/15/2011" when the
                            // region is the United States.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(subNode.InnerText);

                                    if (shortDateFormat == "United States")
                                    {
                                        newInvoice.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        newInvoice.DueDate = dueDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch (Exception e)
                                {
                                    // When the text cannot be read as a date, DueDate holds
                                    // exactly what the reply sent, so its format may differ from
                                    // the reformatted dates of other invoices.
                                    newInvoice.DueDate = subNode.InnerText;
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.SalesRepFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                newInvoice.FOB = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // ShipDate is parsed by Convert.ToDateTime with the current
                                    // culture before being reformatted. An ambiguous text such as
                                    // "03/04/2011" is read day-first or month-first depending on
                                    // that culture.
                                    DateTime ShipDate = Convert.ToDateTime(subNode.InnerText);

                                    if (shortDateFormat == "United States")
                                    {
                                        newInvoice.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        newInvoice.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch (Exception e)
                                {
                                    newInvoice.ShipDate = subNode.InnerText;
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.ShipMethodFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                newInvoice.Memo = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.ItemSalesTaxFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            // The tax percentage is kept as text. A non-numeric value here does
                            // not throw, unlike the decimal header amounts parsed a few fields
                            // later.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                newInvoice.SalesTaxPercentage = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Header amounts are converted without a try. A non-numeric
                                // AppliedAmount, BalanceRemaining, ExchangeRate,
                                // BalanceRemainingInHomeCurrency or SuggestedDiscountAmount throws
                                // out of this method, and no further invoices are read.
                                newInvoice.AppliedAmount = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // With the invariant culture, "." is the decimal point whatever
                                // the user's region. "1234.50" becomes 1234.50 on every machine,
                                // and an empty element throws a FormatException out of the method.
                                newInvoice.BalanceRemaining = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.CurrencyFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // ExchangeRate gets the same invariant-culture conversion, so a
                                // rate such as "1.25" becomes 1.25 even in regions that write
                                // decimals with a comma.
                                newInvoice.ExchangeRate = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                newInvoice.BalanceRemainingInHomeCurrency = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                // The paid flag is stored as text, just as it arrived in the
                                // reply.
                                newInvoice.IsPaid = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.CustomerMsgFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                // The print and email flags are copied as text. No check is made
                                // that they hold a recognised value.
                                newInvoice.IsToBePrinted = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                newInvoice.IsToBeEmailed = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                newInvoice.IsTaxIncluded = subNode.InnerText;
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        newInvoice.CustomerSalesTaxCodeFullName = rSubNode.InnerText;
                                    }
                                }
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                // The suggested discount is converted just like the other header
                                // amounts. A value such as "10.00" becomes 10.00m.
                                newInvoice.SuggestedDiscountAmount = Convert.ToDecimal(subNode.InnerText, CultureInfo.InvariantCulture);
                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    // SuggestedDiscountDate uses the same culture-dependent parse,
                                    // region-based output order and raw-text fallback as the other
                                    // header dates.
                                    DateTime suggestedDiscountDate = Convert.ToDateTime(subNode.InnerText);
                                    if (shortDateFormat == "United States")
                                    {
                                        newInvoice.SuggestedDiscountDate = suggestedDiscountDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        newInvoice.SuggestedDiscountDate = suggestedDiscountDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch (Exception e)
                                {
                                    newInvoice.SuggestedDiscountDate = subNode.InnerText;
                                }

                            }

                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                // Other is a single header value copied as text. It is separate
                                // from the per-line Other1 and Other2 arrays.
                                newInvoice.Other = subNode.InnerText;
                            }

                            // Only the TxnID of a linked transaction is read. Its other children
                            // are ignored.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        newInvoice.LinkTxnID = rSubNode.InnerText;
                                    }
                                }
                            }


                            // Each InvoiceLineRet at this level fills slot groupCount of every
                            // plain-line array. An invoice with three such lines uses slots 0, 1
                            // and 2, and those fills stay in step with each other by index.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // TxnLineID values longer than 36 characters are cut to
                                        // their first 36 and then trimmed. A 40-character id keeps
                                        // characters 0 to 35, and any trailing spaces in that
                                        // prefix are removed. Shorter values are stored as
                                        // received, untrimmed.
                                        if (rSubNode.InnerText.Length > 36)
                                        {
                                            // Remove(36, length - 36) keeps the same text as
                                            // taking the first 36 characters. Trim then removes
                                            // whitespace from both ends of that prefix, so a
                                            // leading space is dropped as well.
                                            newInvoice.TxnLineID[groupCount] = rSubNode.InnerText.Remove(36, rSubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            // The length test is strictly greater than 36. An id
                                            // of exactly 36 characters takes this branch and is
                                            // stored unchanged, including any whitespace around
                                            // it.
                                            newInvoice.TxnLineID[groupCount] = rSubNode.InnerText;
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are capped at 159 characters in
                                                // the same way: the first 159 are kept and trimmed,
                                                // and anything shorter is copied unchanged.
                                                if (rrSubNode.InnerText.Length > 159)
                                                {
                                                    // A 200-character item name keeps characters 0 to
                                                    // 158 and is then trimmed, so the stored name may be
                                                    // shorter than 159.
                                                    newInvoice.ItemFullName[groupCount] = rrSubNode.InnerText.Remove(159, rrSubNode.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    newInvoice.ItemFullName[groupCount] = rrSubNode.InnerText;
                                                }
                                            }
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        // Line descriptions are copied without any length limit,
                                        // unlike line ids and plain item names.
                                        newInvoice.Desc[groupCount] = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // Quantity, Rate and Amount on lines are parsed inside
                                        // their own try blocks. A value that fails to convert
                                        // leaves that slot at whatever InvoicesList put there, and
                                        // reading goes on with the next field.
                                        try
                                        {
                                            // The catch accepts every exception. If groupCount
                                            // runs past the end of the Quantity array, that error
                                            // is swallowed here as well, while the uncaught string
                                            // assignments for the same line would throw.
                                            newInvoice.Quantity[groupCount] = Convert.ToDecimal(rSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception exp)
                                        {
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        // The unit of measure is copied as text into the same slot
                                        // as the line's other values.
                                        newInvoice.UOM[groupCount] = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Only FullName inside OverrideUOMSetRef is read,
                                                // and it goes into the slot of the current line.
                                                newInvoice.OverrideUOMFullName[groupCount] = rrSubNode.InnerText;
                                            }
                                        }
                                    }


                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // A rate such as "19.99" is stored as 19.99m. An
                                            // unreadable rate leaves that slot untouched and does
                                            // not stop reading the line.
                                            newInvoice.Rate[groupCount] = Convert.ToDecimal(rSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception exp)
                                        {
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount is parsed on its own and not checked against
                                            // Quantity times Rate, so the stored values may not
                                            // agree with each other.
                                            newInvoice.Amount[groupCount] = Convert.ToDecimal(rSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception exp)
                                        {
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // The inventory site name for a line is stored at
                                                // the same index as that line's item and amount.
                                                newInvoice.InventorySiteRefFullName[groupCount] = rrSubNode.InnerText;
                                            }
                                        }
                                    }
                                    
                                    // Service dates on lines use the same region rule and raw-text
                                    // fallback as the header dates.
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates are parsed with the current culture
                                            // before being reformatted, so a text such as
                                            // "03/04/2011" is read by that culture's rules.
                                            DateTime serviceDate = Convert.ToDateTime(rSubNode.InnerText);

                                            if (shortDateFormat == "United States")
                                            {
                                                newInvoice.ServiceDate[groupCount] = serviceDate.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                newInvoice.ServiceDate[groupCount] = serviceDate.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // When parsing fails, the slot holds the reply text
                                            // unchanged, so one ServiceDate array can mix
                                            // reformatted and raw dates.
                                            newInvoice.ServiceDate[groupCount] = rSubNode.InnerText;
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // The sales tax code for a line keeps only FullName
                                                // and is stored at the line's own index.
                                                newInvoice.SalesTaxCodeFullName[groupCount] = rrSubNode.InnerText;
                                            }
                                        }
                                    }


                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 of plain lines fill the per-line
                                        // arrays at groupCount, kept apart from the header's
                                        // single Other value.
                                        newInvoice.Other1[groupCount] = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        newInvoice.Other2[groupCount] = rSubNode.InnerText;
                                    }
                                }

                                // groupCount advances after every InvoiceLineRet, even one with no
                                // recognised children. Each line therefore keeps its own slot, and
                                // line order in the arrays follows the reply's order.
                                ++groupCount;
                            }

                            // A group line holds its own TxnLineID, ItemGroupRef, description,
                            // quantity and UOM. Its nested InvoiceLineRet entries are stored in
                            // the separate GroupLine arrays, not in the plain line arrays.
                            if (subNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // i counts lines inside the groups and carries on from the previous
                                // InvoiceLineGroupRet. Lines of a later group follow the earlier
                                // groups' lines in the GroupLine slots.

                                foreach (XmlNode rSubNode in subNode.ChildNodes)
                                {
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Group TxnLineIDs are cut to 36 characters and trimmed,
                                        // just as plain line ids are.
                                        if (rSubNode.InnerText.Length > 36)
                                        {
                                            // A group's id is written at grpGCount, which indexes
                                            // the per-group arrays, not the plain-line or
                                            // nested-line arrays.
                                            newInvoice.GroupTxnLineID[grpGCount] = rSubNode.InnerText.Remove(36, rSubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            newInvoice.GroupTxnLineID[grpGCount] = rSubNode.InnerText;
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Only FullName inside ItemGroupRef is read. It is
                                                // stored at the same group index as the group's id
                                                // and description.
                                                newInvoice.ItemGroupFullName[grpGCount] = rrSubNode.InnerText;
                                            }
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        // A group's own description goes to GroupDesc.
                                        // Descriptions of lines inside the group go to
                                        // GroupLineDesc.
                                        newInvoice.GroupDesc[grpGCount] = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // The group's quantity uses the same invariant-culture
                                            // conversion as line quantities, and a failed parse
                                            // leaves the slot at its default.
                                            newInvoice.GroupQuantity[grpGCount] = Convert.ToDecimal(rSubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception exp)
                                        {
                                        }
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        newInvoice.GroupUOM[grpGCount] = rSubNode.InnerText;
                                    }

                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // The print-items flag is stored per group as text, at the
                                        // group's grpGCount slot.
                                        newInvoice.IsPrintItemsInGroup[grpGCount] = rSubNode.InnerText;
                                    }

                                    // A nested InvoiceLineRet is only seen here, as a child of the
                                    // group. It fills the GroupLine arrays at i and never advances
                                    // groupCount, so plain-line slots are not used up by grouped
                                    // lines.
                                    if (rSubNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode rrSubNode in rSubNode.ChildNodes)
                                        {
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Lines nested in a group are also cut to 36
                                                // characters for TxnLineID. Their item full names
                                                // are not capped.
                                                if (rrSubNode.InnerText.Length > 36)
                                                {
                                                    // For example, a 40-character nested id keeps its
                                                    // first 36 characters, with surrounding whitespace
                                                    // trimmed, just as a plain line id does.
                                                    newInvoice.GroupLineTxnLineID[i] = rrSubNode.InnerText.Remove(36, rrSubNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    newInvoice.GroupLineTxnLineID[i] = rrSubNode.InnerText;
                                                }
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode rrrSubNode in rrSubNode.ChildNodes)
                                                {
                                                    if (rrrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // The nested item name is stored whole. A
                                                        // 200-character name fits here in full but would be
                                                        // cut to 159 characters if it appeared on a plain
                                                        // line.
                                                        newInvoice.GroupLineItemFullName[i] = rrrSubNode.InnerText;
                                                    }
                                                }
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                newInvoice.GroupLineDesc[i] = rrSubNode.InnerText;
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A failed quantity parse leaves
                                                    // GroupLineQuantity[i] at its default, and the
                                                    // remaining fields of the nested line are still
                                                    // read.
                                                    newInvoice.GroupLineQuantity[i] = Convert.ToDecimal(rrSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception exp)
                                                {
                                                }
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                // The nested line's unit of measure goes to the same
                                                // i slot as its other fields.
                                                newInvoice.GroupLineUOM[i] = rrSubNode.InnerText;
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode rrrSubNode in rrSubNode.ChildNodes)
                                                {
                                                    if (rrrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Only FullName inside OverrideUOMSetRef is kept for
                                                        // a nested line, stored at index i.
                                                        newInvoice.GroupLineOverrideUOM[i] = rrrSubNode.InnerText;
                                                    }
                                                }
                                            }


                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested rate is parsed with the invariant
                                                    // culture, so "19.99" becomes 19.99m whatever the
                                                    // region.
                                                    newInvoice.GroupLineRate[i] = Convert.ToDecimal(rrSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception exp)
                                                {
                                                }
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested amount is parsed separately from its
                                                    // rate and quantity, and no total is worked out
                                                    // here.
                                                    newInvoice.GroupLineAmount[i] = Convert.ToDecimal(rrSubNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception exp)
                                                {
                                                }
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates are parsed with the current
                                                    // culture and then reformatted by the same region
                                                    // test as every other date.
                                                    DateTime serviceDate = Convert.ToDateTime(rrSubNode.InnerText);

                                                    if (shortDateFormat == "United States")
                                                    {
                                                        newInvoice.GroupLineServiceDate[i] = serviceDate.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        newInvoice.GroupLineServiceDate[i] = serviceDate.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    // An unreadable nested service date is stored as the
                                                    // raw reply text at index i.
                                                    newInvoice.GroupLineServiceDate[i] = rrSubNode.InnerText;
                                                }

                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode rrrSubNode in rrSubNode.ChildNodes)
                                                {
                                                    if (rrrSubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // The nested line's tax code keeps only its
                                                        // FullName, at index i.
                                                        newInvoice.GroupLineSalesTaxCodeFullName[i] = rrrSubNode.InnerText;
                                                    }
                                                }
                                            }

                                            // Inside a group line, Other1 and Other2 go to the
                                            // GroupLine arrays at i, like its other fields.
                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                newInvoice.GroupLineOther1[i] = rrSubNode.InnerText;
                                            }

                                            if (rrSubNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                newInvoice.GroupLineOther2[i] = rrSubNode.InnerText;
                                            }
                                        }

                                        // This records which group each nested line belongs to.
                                        // With a first group of two lines and a second of three,
                                        // slots 0 and 1 get 0, and slots 2, 3 and 4 get 1. The
                                        // value is the group's grpGCount, which is raised only
                                        // after the group's children are read.
                                        newInvoice.GroupLineGroupIndex[i] = grpGCount;
                                        // i advances once per nested InvoiceLineRet inside the
                                        // group, whatever fields that line carried.
                                        ++i;
                                    }
                                }

                                // grpGCount advances once per group after all of its children are
                                // read, so group-level fields and their nested lines are tied to
                                // the same group pass.
                                ++grpGCount;

                            }
                        }

                        // The invoice is added only after all its children are read, so a record
                        // is never in the collection half-filled by this loop.
                        Add(newInvoice);
                    }
                    else
                    {
                        // Cancellation returns null rather than the partial list. Invoices already
                        // added stay in this collection, so the caller must treat null as
                        // "stopped" and not read this object as a finished result.
                        return null;
                    }
                }

                // The parsed document is emptied once all invoices are read. The raw text stays in
                // XmlFileData.
                invoices.RemoveAll();

            }

            // On a normal finish the method returns this same collection instance, now holding the
            // newly read invoices.
            return this;
        }
    }
}
