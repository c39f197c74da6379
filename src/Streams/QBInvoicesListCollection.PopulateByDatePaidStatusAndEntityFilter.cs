/*
 * Loads the invoices returned by one filtered invoice query into this collection, making one
 * record for each invoice element found in the response text. The response is parsed as XML. Each
 * invoice's child elements are matched by name and copied into four places: header fields,
 * per-line arrays for plain lines, per-group arrays for line groups, and separate arrays for the
 * lines inside those groups. Dates are reformatted by region with a raw-text fallback, amounts are
 * parsed with the invariant culture, and some line IDs and item names are shortened. Between
 * invoices the main form's background worker is checked, and a cancel returns null while keeping
 * every record already added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Fills this collection from one invoice query and returns the collection itself, not a
        /// copy. Items are only ever added here, so a second call on the same instance appends to
        /// the records of the first. An empty response returns the collection unchanged.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus, string entityFilter, bool flag)
        {
            // Holds the whole response as one string. The empty-string check further down decides
            // whether any parsing happens at all, so this text is the only input the loop reads.
            string responseData = string.Empty;
            // All filtering by date range, paid status and entity happens in this request. Nothing
            // below filters the returned invoices again.
            responseData = QBCommonUtilities.GetListFromQuickBookDatePaid("InvoiceQueryRq", QBFileName, FromDate, ToDate, PaidStatus, entityFilter);
           
            // Declared once outside the loop but given a fresh record for each invoice further
            // down, so at any point it refers only to the invoice currently being read.
            InvoicesList InvoicesListObject;
            // Needs the main form to be open under this name. Its background worker is the only
            // source of the cancel signal checked below.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The form lookup runs after the query above has already been sent. If no form is open
            // under that name, the lookup yields null, the cast passes it through, and reading the
            // worker here throws, so no records are added for this call.
            BackgroundWorker bgworkerfrQBDataLoader = TransactionImporterObj.backgroundWorkerQBItemLoader;

            // Only loaded when the response text is not empty. Its nodes are cleared once every
            // invoice has been read, but not when the loop is cancelled.
            XmlDocument outputXMLDoc = new XmlDocument();

            // Holds the English name of the current region. Every date conversion below compares
            // against it to choose between month-first and day-first output.
            string strCountryName = string.Empty;
            // Read once per call, so every date in this load uses the same format even if the
            // region changes during the loop.
            strCountryName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // Only an exactly empty string skips parsing. In that case nothing is added and the
            // method returns this collection as it was, with any earlier records still in it.
            if (responseData != string.Empty)
            {
                // Malformed response text makes LoadXml throw. No records are added for that
                // response.
                outputXMLDoc.LoadXml(responseData);
                // Keeps the raw response text after the parsed document is cleared below.
                XmlFileData = responseData;

                // GetElementsByTagName matches at any depth, so each invoice record is found
                // wherever it sits in the response.
                XmlNodeList invoiceRetNodeList = outputXMLDoc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                
                // Invoices are read in document order, so records are appended in the same order
                // the response lists them. On a cancel the method returns null at once. Invoices
                // read before the cancel stay in the collection, and the parsed document is left
                // as it is.
                foreach (XmlNode invoiceRetNode in invoiceRetNodeList)
                {
                    // Cancellation is checked only between invoices. An invoice already being read
                    // is always finished and added before the next check.
                    if (bgworkerfrQBDataLoader.CancellationPending != true)
                    {
                        // x indexes plain invoice lines and y indexes line groups. Both restart at
                        // zero for each invoice, so slot 0 of every per-line array belongs to that
                        // invoice's first line or group.
                        int x = 0;
                        int y = 0;
                        // Starts at zero for each invoice. It indexes the GroupLine* arrays, and
                        // each slot is tied back to its group through GroupLineGroupIndex, which
                        // is set at the end of every inner line.
                        int l = 0;
                        // A new record for each invoice, so a field that one invoice's response
                        // lacks is never filled with a value left over from the previous invoice.
                        InvoicesListObject = new InvoicesList();
                        // Each child is tested against every known name by separate if statements,
                        // not else-if, so every test runs for every child. The order of header
                        // children does not matter, but if the same element appears twice, the
                        // later value overwrites the earlier one.
                        foreach (XmlNode node in invoiceRetNode.ChildNodes)
                        {

                            // Names are compared with string.Equals against the enum member's name
                            // as text. That comparison is ordinal and case-sensitive, so an
                            // element whose name differs from a member name only in letter case is
                            // ignored.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // Stored exactly as received, with no length cut, unlike the line
                                // IDs further down that are shortened to 36 characters.
                                InvoicesListObject.TxnID = node.InnerText;
                            }
                            // This test uses EndsWith, not Equals like the others. Any child
                            // element whose name ends in the same text also lands in TxnNumber.
                            if (node.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                InvoicesListObject.TxnNumber = node.InnerText;
                            }
                            // A reference element holds child elements rather than text, so its
                            // values are read one level down.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are read from the reference. Other
                                // children are ignored.
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    // The list ID and the full name are the only two values read
                                    // from any reference in this method. Every other reference
                                    // below keeps just its full name.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        InvoicesListObject.CustomerListID = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.CustomerFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // Only the class's full name is kept. Any list ID under this reference
                            // is not read, and the same holds for every reference that follows
                            // except the customer.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.ClassFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // Read the same way as the class reference: the account's full name
                            // goes into the record and its list ID is skipped.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.ARAccountFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // Template reference, read the same way as the class reference, full
                            // name only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.TemplateFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // Convert.ToDateTime parses with the current culture. If the text will
                            // not parse, the raw text is stored, so this field may hold either the
                            // reformatted date or the text as received.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                // The try covers both the parse and the formatting, so a failure
                                // in either step goes to the catch below.
                                try
                                {
                                    // For example, the text 2020-03-07 parses as year 2020, month
                                    // 3, day 7 under any current culture, because a year-month-day
                                    // pattern is read the same way everywhere.
                                    DateTime Txndate = Convert.ToDateTime(node.InnerText);
                                    // The comparison is exact and case-sensitive. Only an English
                                    // name equal to this text gets month-first order; every other
                                    // region gets day-first. For example, year 2020, month 3, day
                                    // 7 becomes 03/07/2020 for that name and 07/03/2020 otherwise.
                                    // The "/" in a custom format is replaced by the current
                                    // culture's date separator, so the separator can differ.
                                    if (strCountryName == "United States")
                                        InvoicesListObject.TxnDate = Txndate.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesListObject.TxnDate = Txndate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The bare catch takes any exception, so the invoice is still
                                    // added with this field as raw text and the load does not
                                    // stop.
                                    InvoicesListObject.TxnDate = node.InnerText;
                                }
                            }
                            // Reference number, copied as text without any length cut.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                InvoicesListObject.RefNumber = node.InnerText;
                            }
                            // Only these six address parts are copied. Any other address line is
                            // dropped.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                // Each matching child overwrites its field, so if an address part
                                // were repeated, only its last value would be kept.
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListObject.Addr1 = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListObject.Addr2 = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListObject.City = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListObject.State = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListObject.PostalCode = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListObject.Country = resultNode.InnerText;
                                    }
                                }
                            }
                            // The shipping address uses the same child element names as the
                            // billing address but fills the Ship* fields.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesListObject.shipAddr1 = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesListObject.ShipAddr2 = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesListObject.ShipCity = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesListObject.ShipState = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesListObject.ShipPostalCode = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesListObject.ShipCountry = resultNode.InnerText;
                                    }
                                }
                            }
                            // Flags such as this one are kept as the text received and are not
                            // converted to booleans, so later code compares them as strings.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                InvoicesListObject.ISPending = node.InnerText;
                            }
                            // Another flag kept as received text, like the pending flag above.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                InvoicesListObject.IsFinanceCharge = node.InnerText;
                            }
                            // Purchase order number, copied as text without any length cut.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                InvoicesListObject.PONumber = node.InnerText;
                            }
                            // Terms reference, read the same way as the class reference, full name
                            // only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.TermsFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // Same parse, format and raw-text fallback as the transaction date.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                // Each date field is parsed on its own, so a bad due date falls
                                // back to raw text without affecting the other dates of the same
                                // invoice.
                                try
                                {
                                    DateTime Duedate = Convert.ToDateTime(node.InnerText);
                                    // Uses the region name read once at the top, so this date is
                                    // formatted the same way as the transaction date.
                                    if (strCountryName == "United States")
                                        InvoicesListObject.DueDate = Duedate.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesListObject.DueDate = Duedate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesListObject.DueDate = node.InnerText;
                                }
                            }
                            // Sales rep reference, read the same way as the class reference, full
                            // name only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesListObject.SalesRepFullName = resultNode.InnerText;
                                    }
                                }
                            }
                            // FOB is copied as plain text.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                InvoicesListObject.FOB = node.InnerText;
                            }
                            // Same parse, format and raw-text fallback as the transaction date.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // The local variable has the same name as the field it fills,
                                    // but it holds a DateTime, while the field receives the
                                    // formatted string.
                                    DateTime ShipDate = Convert.ToDateTime(node.InnerText);
                                    if (strCountryName == "United States")
                                        InvoicesListObject.ShipDate = ShipDate.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesListObject.ShipDate = ShipDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesListObject.ShipDate = node.InnerText;
                                }
                            }
                            // Ship method reference, full name only. It is matched by an if with
                            // no braces, which has the same effect as the braced blocks above.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        InvoicesListObject.ShipMethodFullName = resultNode.InnerText;
                                }
                            }
                            // The memo is copied as text with no length cut, whatever its size.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                InvoicesListObject.Memo = node.InnerText;
                            }
                            // Sales tax item reference, full name only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        InvoicesListObject.ItemSalesTaxFullName = resultNode.InnerText;
                                }
                            }
                            // The percentage is stored as the text received, whereas the amounts
                            // next to it are converted to decimals.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                InvoicesListObject.SalesTaxPercentage = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Unlike the line amounts, this conversion has no try block. Text
                                // that does not parse as a decimal under the invariant culture
                                // throws and ends the whole load, not just this invoice.
                                InvoicesListObject.AppliedAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Stored as a decimal parsed under the invariant culture, the same way
                            // as the applied amount.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // Throws on text that does not parse, as the applied amount does.
                                InvoicesListObject.BalanceRemaining = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Currency reference, full name only. Its list ID is not read.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        InvoicesListObject.CurrencyFullName = resultNode.InnerText;
                                }
                            }
                            // For example, the text 1.25 gives 1.25 in every region, because the
                            // invariant culture always uses a period as the decimal point.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // Throws on text that does not parse, as the applied amount does.
                                InvoicesListObject.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                // Throws on text that does not parse, as the applied amount does.
                                InvoicesListObject.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Kept as text. The paid-status choice was already applied to the
                            // request, so this value is copied and not checked again.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                InvoicesListObject.IsPaid = node.InnerText;
                            }
                            // Customer message reference, full name only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        InvoicesListObject.CustomerMsgFullName = resultNode.InnerText;
                                }
                            }
                            // Print flag, kept as the text received.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                InvoicesListObject.IsToBePrinted = node.InnerText;
                            }
                            // Email flag, kept as the text received.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                InvoicesListObject.IsToBeEmailed = node.InnerText;
                            }
                            // Tax-included flag, kept as the text received and not turned into a
                            // boolean.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                InvoicesListObject.IsTaxIncluded = node.InnerText;
                            }
                            // Customer sales tax code reference, full name only.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        InvoicesListObject.CustomerSalesTaxCodeFullName = resultNode.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                // Throws on text that does not parse, as the applied amount does.
                                InvoicesListObject.SuggestedDiscountAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Same parse, format and raw-text fallback as the transaction date.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                // Same pattern as the other header dates. A failure here leaves
                                // only this field as raw text.
                                try
                                {
                                    DateTime SuggestedDate = Convert.ToDateTime(node.InnerText);
                                    if (strCountryName == "United States")
                                        InvoicesListObject.SuggestedDiscountDate = SuggestedDate.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesListObject.SuggestedDiscountDate = SuggestedDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesListObject.SuggestedDiscountDate = node.InnerText;
                                }
                            }
                            // Copied as plain text into the record's single Other field, separate
                            // from the per-line Other1 and Other2 arrays.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                InvoicesListObject.Other = node.InnerText;
                            }
                            // An invoice can have several linked transactions. Each one overwrites
                            // LinkTxnID, so only the last one's ID is kept.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child of each linked transaction is read. Its
                                // other children are ignored.
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        InvoicesListObject.LinkTxnID = resultNode.InnerText;
                                    }

                                }
                            }
                            // Each plain invoice line fills slot x of the per-line arrays. The
                            // arrays belong to the record, and their sizes are set outside this
                            // method.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Every child of one line element writes to the same slot x, so x
                                // stays fixed until this inner loop ends. If x runs past an
                                // array's length, an assignment outside the try blocks throws and
                                // ends the whole load.
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    // The line's own ID fills slot x. IDs of 36 characters or
                                    // fewer are stored untouched, without trimming.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Keeps the first 36 characters and trims them. For
                                        // example, a 40-character ID keeps characters 0 to 35, and
                                        // any trailing spaces within those are removed.
                                        if (resultNode.InnerText.Length > 36)
                                            InvoicesListObject.TxnLineID[x] = resultNode.InnerText.Remove(36, resultNode.InnerText.Length - 36).Trim();
                                        else
                                            InvoicesListObject.TxnLineID[x] = resultNode.InnerText;
                                    }
                                    // Only the item's full name is read from this reference, and
                                    // it goes into slot x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode resultNode1 in resultNode.ChildNodes)
                                        {
                                            if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Keeps the first 159 characters, then trims them,
                                                // as the line ID is cut at 36.
                                                if (resultNode1.InnerText.Length > 159)
                                                    InvoicesListObject.ItemFullName[x] = resultNode1.InnerText.Remove(159, resultNode1.InnerText.Length - 159).Trim();
                                                else
                                                    InvoicesListObject.ItemFullName[x] = resultNode1.InnerText;
                                            }
                                        }
                                    }
                                    // The description has no length cut, unlike the line ID and
                                    // the item name.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListObject.Desc[x] = resultNode.InnerText;
                                    }
                                    // Quantity, rate and amount are parsed under the invariant
                                    // culture. For example, the text 2.5 becomes 2.5 whatever the
                                    // region.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // If the quantity will not parse, the exception is
                                        // swallowed and the slot keeps whatever value it already
                                        // had.
                                        try
                                        {
                                            InvoicesListObject.Quantity[x] = Convert.ToDecimal(resultNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // The unit of measure is stored as text in slot x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesListObject.UOM[x] = resultNode.InnerText;
                                    }
                                    // Override unit-of-measure reference, full name only, stored
                                    // in slot x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode resultNode1 in resultNode.ChildNodes)
                                        {
                                            if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObject.OverrideUOMFullName[x] = resultNode1.InnerText;
                                            }
                                        }
                                    }
                                    // A rate that does not parse is skipped in the same way as the
                                    // quantity, leaving slot x as it was.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListObject.Rate[x] = Convert.ToDecimal(resultNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // A line amount that does not parse is also skipped, while an
                                    // unparsable header amount ends the load.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListObject.Amount[x] = Convert.ToDecimal(resultNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // Same parse, format and raw-text fallback as the header
                                    // dates, stored per line.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime ServiceDate = Convert.ToDateTime(resultNode.InnerText);
                                            // Uses the region name read once at the top, the same
                                            // choice as for every header date.
                                            if (strCountryName == "United States")
                                                InvoicesListObject.ServiceDate[x] = ServiceDate.ToString("MM/dd/yyyy");
                                            else
                                                InvoicesListObject.ServiceDate[x] = ServiceDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            // Raw text is stored in slot x when the service date
                                            // will not parse or format.
                                            InvoicesListObject.ServiceDate[x] = resultNode.InnerText;
                                        }
                                    }
                                    // Sales tax code reference for this line, full name only,
                                    // stored in slot x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode resultNode1 in resultNode.ChildNodes)
                                        {
                                            if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                InvoicesListObject.SalesTaxCodeFullName[x] = resultNode1.InnerText;
                                        }
                                    }
                                    // Both custom fields are copied as text into slot x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        InvoicesListObject.Other1[x] = resultNode.InnerText;
                                    }
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        InvoicesListObject.Other2[x] = resultNode.InnerText;
                                    }
                                }
                                // Advances once per line element, whether or not any known child
                                // was found. Line positions therefore stay aligned with the order
                                // of lines in the response.
                                x++;
                            }
                            // A line group fills slot y of the group arrays. The lines inside the
                            // group go to separate GroupLine* arrays, not the plain line arrays.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // l counts the lines inside the groups of this invoice and carries
                                // on from the previous group.
                                foreach (XmlNode resultNode in node.ChildNodes)
                                {
                                    // The group's own line ID fills slot y, with the same cut rule
                                    // as other IDs.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Same 36-character cut as plain line IDs.
                                        if (resultNode.InnerText.Length > 36)
                                            InvoicesListObject.GroupTxnLineID[y] = resultNode.InnerText.Remove(36, resultNode.InnerText.Length - 36).Trim();
                                        else
                                            InvoicesListObject.GroupTxnLineID[y] = resultNode.InnerText;
                                    }
                                    // Only the full name of the item group is read, and it goes
                                    // into slot y.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode resultNode1 in resultNode.ChildNodes)
                                        {
                                            if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesListObject.ItemGroupFullName[y] = resultNode1.InnerText;
                                            }
                                        }
                                    }
                                    // The element names at this level are the same as on a plain
                                    // line, but here they fill the group arrays at slot y, because
                                    // the match happens inside the group element.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvoicesListObject.GroupDesc[y] = resultNode.InnerText;
                                    }
                                    // A group quantity that does not parse is skipped, leaving
                                    // slot y unchanged.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InvoicesListObject.GroupQuantity[y] = Convert.ToDecimal(resultNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // Group unit of measure, stored as text in slot y.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesListObject.GroupUOM[y] = resultNode.InnerText;
                                    }
                                    // Print-items flag for the group, kept as the text received.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        InvoicesListObject.IsPrintItemsInGroup[y] = resultNode.InnerText;
                                    }
                                    // An inner line has the same element name as a plain line.
                                    // Because it is matched here, one level down, it fills the
                                    // GroupLine* arrays at slot l and never advances x.
                                    if (resultNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        foreach (XmlNode resultNode2 in resultNode.ChildNodes)
                                        {
                                            // The inner line ID fills slot l.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Same 36-character cut as plain line IDs.
                                                if (resultNode2.InnerText.Length > 36)
                                                    InvoicesListObject.GroupLineTxnLineID[l] = resultNode2.InnerText.Remove(36, resultNode2.InnerText.Length - 36).Trim();
                                                else
                                                    InvoicesListObject.GroupLineTxnLineID[l] = resultNode2.InnerText;
                                            }
                                            // Unlike plain line item names, this full name is
                                            // stored without the 159-character cut.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode resultNode1 in resultNode2.ChildNodes)
                                                {
                                                    if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListObject.GroupLineItemFullName[l] = resultNode1.InnerText;
                                                    }
                                                }
                                            }
                                            // Inner line description, stored in slot l with no
                                            // length cut.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                InvoicesListObject.GroupLineDesc[l] = resultNode2.InnerText;
                                            }
                                            // Parsed under the invariant culture. Failure leaves
                                            // slot l as it was.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObject.GroupLineQuantity[l] = Convert.ToDecimal(resultNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // Inner line unit of measure, stored as text in slot
                                            // l.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                InvoicesListObject.GroupLineUOM[l] = resultNode2.InnerText;
                                            }
                                            // Override unit-of-measure reference for the inner
                                            // line, full name only.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode resultNode1 in resultNode2.ChildNodes)
                                                {
                                                    if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesListObject.GroupLineOverrideUOM[l] = resultNode1.InnerText;
                                                    }
                                                }
                                            }
                                            // Inner line rate. A value that does not parse is
                                            // skipped.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObject.GroupLineRate[l] = Convert.ToDecimal(resultNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // Inner line amount. A value that does not parse is
                                            // skipped.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    InvoicesListObject.GroupLineAmount[l] = Convert.ToDecimal(resultNode2.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                { }
                                            }
                                            // Same parse, format and raw-text fallback as the
                                            // other dates.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime ServiceDate = Convert.ToDateTime(resultNode2.InnerText);
                                                    // Same region choice as every other date, so a whole
                                                    // invoice shares one date order.
                                                    if (strCountryName == "United States")
                                                        InvoicesListObject.GroupLineServiceDate[l] = ServiceDate.ToString("MM/dd/yyyy");
                                                    else
                                                        InvoicesListObject.GroupLineServiceDate[l] = ServiceDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    // Raw text is stored in slot l when the date will
                                                    // not parse or format.
                                                    InvoicesListObject.GroupLineServiceDate[l] = resultNode2.InnerText;
                                                }
                                            }
                                            // Sales tax code reference for the inner line, full
                                            // name only.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode resultNode1 in resultNode2.ChildNodes)
                                                {
                                                    if (resultNode1.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        InvoicesListObject.GroupLineSalesTaxCodeFullName[l] = resultNode1.InnerText;
                                                }
                                            }
                                            // Both custom fields are copied as text into slot l.
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                InvoicesListObject.GroupLineOther1[l] = resultNode2.InnerText;
                                            }
                                            if (resultNode2.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                InvoicesListObject.GroupLineOther2[l] = resultNode2.InnerText;
                                            }
                                        }
                                        // For example, group 0 with two inner lines and group 1
                                        // with one inner line give l = 0 and l = 1 tagged with y =
                                        // 0, then l = 2 tagged with y = 1. The tag is written
                                        // after the inner line's children are read and before l
                                        // advances.
                                        InvoicesListObject.GroupLineGroupIndex[l] = y;
                                        // Advances once per line inside the group.
                                        l++;
                                    }
                                }
                                // Advances once per group, after all of its inner lines.
                                y++;
                            }
                        }
                        // The record is added only after every child of the invoice has been read.
                        // A cancel never leaves a half-filled record in the collection.
                        this.Add(InvoicesListObject);
                    }
                    else
                        return null;
                }
                // Clears the parsed tree once every invoice has been read. The raw text stays in
                // XmlFileData.
                outputXMLDoc.RemoveAll();

            }
            // Returns the same instance the caller already holds. After an empty response it comes
            // back with nothing added.
            return this;
        }
    }
}
