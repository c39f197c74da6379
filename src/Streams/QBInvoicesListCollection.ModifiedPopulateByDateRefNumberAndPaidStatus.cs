/*
 * Runs one invoice query for a date range, a reference-number range and a paid status, reads every
 * InvoiceRet element of the XML reply into a new InvoicesList record, and appends those records to
 * this collection. A single pass walks each invoice's child elements. Header values are copied as
 * text, dates are rewritten in an order chosen by the current region, and amounts are converted
 * with the invariant culture. Plain lines, groups and lines nested in groups are written into the
 * record's arrays through three running counters that start at zero for each invoice. Before each
 * invoice the background worker of the open TransactionImporter form is checked, and a pending
 * cancellation ends the run with null; otherwise the reply text is kept in XmlFileData and the
 * collection itself is returned.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

namespace Streams
{
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Sends an InvoiceQueryRq for the date range, reference range and paid status, and turns
        /// each InvoiceRet in the reply into an InvoicesList added to this collection. The
        /// collection is never cleared here, so records from earlier calls stay ahead of the new
        /// ones.
        /// </summary>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string PaidStatus)
        {
            string outputXMLString = string.Empty;
            // The reply is compared only with string.Empty further down, so any other text, even
            // white space alone, is handed to LoadXml and must be well-formed XML or LoadXml
            // throws. PaidStatus and both ranges are used only here; nothing below filters the
            // parsed records against them.
            outputXMLString = QBCommonUtilities.ModifiedGetListFromQuickBookPaidStatus("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus);
            // Declared once, but a new record is created for each invoice before its children are
            // read, so no field value carries over from one invoice to the next.
            InvoicesList QBInvoicesListInfo;
            // The form is found by its name among the open forms. If no form named
            // "TransactionImporter" is open, the cast gives null and reading its worker throws
            // before any invoice is parsed.
            TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)(Application.OpenForms["TransactionImporter"]);
            // The worker is read before the reply is checked for content, so the form has to be
            // open even when the reply turns out to be empty and nothing would be parsed.
            BackgroundWorker worker = objTransactionImporter.backgroundWorkerQBItemLoader;

            // An empty reply skips all parsing, so the collection is returned unchanged.
            if (outputXMLString != string.Empty)
            {
                // A new document is built on each call and holds the whole reply in memory while
                // the invoices are read.
                XmlDocument Doc = new XmlDocument();
                // Read once per call, so every date in one reply is written in the same day and
                // month order.
                string DatePattern = string.Empty;
                // The region's English name is compared as plain text further down. Only a name
                // exactly equal to "United States" gives month-first dates; every other region
                // gets day-first dates.
                DatePattern = RegionInfo.CurrentRegion.EnglishName;
                // LoadXml runs before XmlFileData is set, so a reply that is not well-formed
                // throws here and XmlFileData keeps whatever value it had from an earlier call.
                Doc.LoadXml(outputXMLString);
                // Keeps the raw reply XML on the collection, alongside the parsed records.
                XmlFileData = outputXMLString;
                // GetElementsByTagName searches the whole document, so an InvoiceRet at any depth
                // is read as an invoice.
                XmlNodeList InvoicesRetNodeList = Doc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                // Invoices are read in document order, so records are appended in the order the
                // reply lists them. For example, a reply with three InvoiceRet elements adds three
                // records after any existing ones, unless a cancellation is seen before one of
                // them.
                foreach (XmlNode InvoicesRetNodeLists in InvoicesRetNodeList)
                {
                    // Cancellation is checked once per invoice, before it is parsed. An invoice
                    // that is already being read is finished and added before the next check.
                    if (!worker.CancellationPending)
                    {
                        // Both counters start again at zero for each invoice. They are the slot
                        // indexes into the record's per-line arrays, so slot 0 always holds that
                        // invoice's first line.
                        int LineRetCount = 0;
                        // Counts the groups read so far for this invoice. It is the slot into the
                        // Group arrays, and its value is stored with each nested line as that
                        // line's group index.
                        int GroupLineRetCount = 0;
                        // Counts nested lines across all groups of this invoice, unlike the group
                        // counter, which counts the groups themselves; it is the slot into the
                        // GroupLine arrays.
                        int GroupLineCount = 0;
                        // Nothing below creates or sizes any of the record's arrays. Every slot
                        // write relies on the arrays that the new record already holds.
                        QBInvoicesListInfo = new InvoicesList();

                        // Every child element is tested against every name in a chain of
                        // independent ifs. Elements matching no name are ignored, and when an
                        // element repeats, the last one read wins.
                        foreach (XmlNode node in InvoicesRetNodeLists.ChildNodes)
                        {
                            //For fetching TxnID
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                // Only a direct child named TxnID sets the invoice ID. TxnID
                                // elements inside LinkedTxn are read separately below and stored
                                // as LinkTxnID.
                                QBInvoicesListInfo.TxnID = node.InnerText;
                            }

                            //For fetching TxnNumber
                            if (node.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                // This test uses EndsWith rather than Equals, so any direct child
                                // whose name ends with the TxnNumber text also matches, and its
                                // text is stored here.
                                QBInvoicesListInfo.TxnNumber = node.InnerText;
                            }

                            //For fetching CustomerRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Only ListID and FullName are taken from the customer reference;
                                // other children are skipped.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    // ListID and FullName are tested independently, so both are
                                    // stored when both are present, whatever their order inside
                                    // the reference.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        QBInvoicesListInfo.CustomerListID = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.CustomerFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            //For fetching ClassRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                // Only FullName is taken from the class reference. Any ListID
                                // inside it is not stored on the record.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.ClassFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            //For fetching ARAccountRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                // Only FullName is taken from the receivables account reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.ARAccountFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            //For fetching TemplateRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                // Only FullName is taken from the template reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.TemplateFullName = SubNode.InnerText;
                                    }
                                }
                            }

                            // Dates arrive as text and are stored back as text. Only their day and
                            // month order is changed, and TxnDate never holds a DateTime value.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                // The catch takes any exception from the conversion, not just
                                // format errors, so a bad date never stops the invoice from being
                                // read.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. In the
                                    // custom formats used below, "/" becomes the culture's date
                                    // separator, so the output is not always slash-separated.
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // If the reply gives 2010-04-05 and it parses as 5 April 2010,
                                    // a region named United States stores 04/05/2010 and any other
                                    // region stores 05/04/2010, with the culture's separator in
                                    // place of each slash.
                                    if (DatePattern == "United States")
                                    {
                                        QBInvoicesListInfo.TxnDate = txnDate.ToString("MM/dd/yyyy");//04/05/2010
                                    }
                                    else
                                    {
                                        QBInvoicesListInfo.TxnDate = txnDate.ToString("dd/MM/yyyy");//05/04/2010
                                    }
                                }
                                catch
                                {
                                    // The reply's own text is stored unchanged, so this field can
                                    // hold either a rewritten date or the raw text, and later code
                                    // cannot assume one fixed format.
                                    QBInvoicesListInfo.TxnDate = node.InnerText;
                                }
                            }

                            // The reference number is kept as text, with no trim and no length
                            // cut, unlike line IDs and item names.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                QBInvoicesListInfo.RefNumber = node.InnerText;
                            }

                            //For fetching BillAddress
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                // The six address parts below go to the header bill-address
                                // fields. Any other child of BillAddress is ignored.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        QBInvoicesListInfo.Addr1 = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        QBInvoicesListInfo.Addr2 = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        QBInvoicesListInfo.City = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        QBInvoicesListInfo.State = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        QBInvoicesListInfo.PostalCode = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        QBInvoicesListInfo.Country = SubNode.InnerText;
                                    }
                                }
                            }

                            //For fetching ShipAddress
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                // The same six parts as the bill address are read here, but
                                // written to the ship fields, so both addresses can be held on one
                                // record.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        // The first ship-address line goes to shipAddr1, which
                                        // begins with a lower-case s, unlike the other ship
                                        // fields.
                                        QBInvoicesListInfo.shipAddr1 = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipAddr2 = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipCity = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipState = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipPostalCode = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipCountry = SubNode.InnerText;
                                    }
                                }
                            }

                            // Flags such as this one are copied as the reply's text and not
                            // converted to bool, so the record holds whatever spelling the reply
                            // uses.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                QBInvoicesListInfo.ISPending = node.InnerText;
                            }
                            // Stored as text in the same way as IsPending.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                QBInvoicesListInfo.IsFinanceCharge = node.InnerText;
                            }
                            // The purchase order number is kept as plain text with no length cut.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                QBInvoicesListInfo.PONumber = node.InnerText;
                            }

                            //For fetching TermsRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                // Only FullName is taken from the terms reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.TermsFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            if (node.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    // Same rule as the transaction date: the format follows the
                                    // region name, and text that does not parse is kept as it is.
                                    DateTime DueDate = Convert.ToDateTime(node.InnerText);
                                    if (DatePattern == "United States")
                                    {
                                        QBInvoicesListInfo.DueDate = DueDate.ToString("MM/dd/yyyy");//04/05/2010
                                    }
                                    else
                                    {
                                        QBInvoicesListInfo.DueDate = DueDate.ToString("dd/MM/yyyy");//05/04/2010
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListInfo.DueDate = node.InnerText;
                                }
                            }

                            //For fetching SalesRepRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                // Only FullName is taken from the sales rep reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.SalesRepFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            //For fetching FOB
                            if (node.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                // FOB is copied as plain text.
                                QBInvoicesListInfo.FOB = node.InnerText;
                            }

                            // This is the invoice-level ship date. Service dates on lines are read
                            // separately below and stored per slot.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // Same rule as the transaction date: the format follows the
                                    // region name, and text that does not parse is kept as it is.
                                    DateTime ShipDate = Convert.ToDateTime(node.InnerText);
                                    if (DatePattern == "United States")
                                    {
                                        QBInvoicesListInfo.ShipDate = ShipDate.ToString("MM/dd/yyyy");//04/05/2010
                                    }
                                    else
                                    {
                                        QBInvoicesListInfo.ShipDate = ShipDate.ToString("dd/MM/yyyy");//05/04/2010
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListInfo.ShipDate = node.InnerText;
                                }
                            }

                            //For fetching ShipMethodRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                // Only FullName is taken from the ship method reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.ShipMethodFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            //For fetching Memo
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                // The memo is kept whole, with no length cut.
                                QBInvoicesListInfo.Memo = node.InnerText;
                            }

                            // For fetching ItemSalesTaxRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                // Only FullName is taken from the sales tax item reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.ItemSalesTaxFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            // For fetching SalesTaxPercentage
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                // The percentage is stored as text, so unlike the amount fields
                                // below, no numeric conversion can fail here.
                                QBInvoicesListInfo.SalesTaxPercentage = node.InnerText;
                            }
                            // For fetching AppliedAmount
                            if (node.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // This conversion has no try block, unlike the line amounts. Text
                                // that is not a number throws out of the whole method, and the
                                // records added so far stay in the collection.
                                QBInvoicesListInfo.AppliedAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // For fetching Balance Remaining
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // No try block here either, so text that is not a number ends the
                                // method with an exception.
                                QBInvoicesListInfo.BalanceRemaining = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }

                            // For fetching CurrencyRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                // Only FullName is taken from the currency reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.CurrencyFullName = SubNode.InnerText;
                                    }
                                }

                            }
                            // For fetching ExchangeRate
                            if (node.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // No try block here either, so text that is not a number ends the
                                // method with an exception.
                                QBInvoicesListInfo.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // For fetching BalanceRemainingInHomeCurrency
                            if (node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                // No try block here either, so text that is not a number ends the
                                // method with an exception.
                                QBInvoicesListInfo.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }
                            // For fetching IsPaid
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                // IsPaid is copied as the reply gives it. The PaidStatus argument
                                // is not compared with it here, so the reply alone decides which
                                // paid states appear.
                                QBInvoicesListInfo.IsPaid = node.InnerText;
                            }

                            //For fetching CustomerMsgRef
                            if (node.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                // Only FullName is taken from the customer message reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.CustomerMsgFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            // For fetching IsToBePrinted
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                // Stored as text, like the other flags.
                                QBInvoicesListInfo.IsToBePrinted = node.InnerText;
                            }

                            // For fetching IsToBeEmailed
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                // Stored as text, like the other flags.
                                QBInvoicesListInfo.IsToBeEmailed = node.InnerText;
                            }

                            // For fetching IsTaxIncluded
                            if (node.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                // Stored as text, like the other flags.
                                QBInvoicesListInfo.IsTaxIncluded = node.InnerText;
                            }

                            //For fetching CustomerSalesTaxCodeRef
                            if (node.Name.Equals((BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString())))
                            {
                                // Only FullName is taken from the customer tax code reference.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        QBInvoicesListInfo.CustomerSalesTaxCodeFullName = SubNode.InnerText;
                                    }
                                }

                            }

                            // For fetching SuggestedDiscountAmount
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                // No try block here either, so text that is not a number ends the
                                // method with an exception.
                                QBInvoicesListInfo.SuggestedDiscountAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
                            }

                            // For fetching SuggestedDiscountDate
                            if (node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    // Same rule as the other header dates: the format follows the
                                    // region name, and text that does not parse is kept as it is.
                                    DateTime SuggestedDiscountDate = Convert.ToDateTime(node.InnerText);
                                    if (DatePattern == "United States")
                                    {
                                        QBInvoicesListInfo.SuggestedDiscountDate = SuggestedDiscountDate.ToString("MM/dd/yyyy");//04/05/2010
                                    }
                                    else
                                    {
                                        QBInvoicesListInfo.SuggestedDiscountDate = SuggestedDiscountDate.ToString("dd/MM/yyyy");//05/04/2010
                                    }
                                }
                                catch
                                {
                                    QBInvoicesListInfo.SuggestedDiscountDate = node.InnerText;
                                }
                            }

                            // For fetching Other
                            if (node.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                // Other is copied as plain text.
                                QBInvoicesListInfo.Other = node.InnerText;
                            }

                            // Fetching LinkedTxn
                            if (node.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Each TxnID overwrites the last one, so when an invoice has
                                // several LinkedTxn elements, only the last one's ID is kept.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        QBInvoicesListInfo.LinkTxnID = SubNode.InnerText;
                                    }
                                }
                            }

                            // For fetching Regular line.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Every field in this block is written at slot LineRetCount. The
                                // record's line arrays must be longer than the invoice's number of
                                // plain lines, or the write throws IndexOutOfRangeException.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    // Inside a line, each child is tested against every name, so a
                                    // repeated child writes the same slot again and the last one
                                    // wins.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters are cut to their first 36
                                        // and then trimmed. A 40-character ID keeps characters 0
                                        // to 35; an ID of 36 characters or fewer is kept
                                        // untouched.
                                        if (SubNode.InnerText.Length > 36)
                                        {
                                            // Remove drops every character from index 36 on, and
                                            // Trim then strips leading and trailing white space,
                                            // so the stored ID can be shorter than 36 characters.
                                            // The branch for shorter IDs does no trimming, so
                                            // spaces around a short ID are kept.
                                            QBInvoicesListInfo.TxnLineID[LineRetCount] = SubNode.InnerText.Remove(36, SubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBInvoicesListInfo.TxnLineID[LineRetCount] = SubNode.InnerText;
                                        }
                                    }
                                    // Only the item's FullName is stored for the line; the item's
                                    // ListID is not.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item names are cut to 159 characters the same way.
                                                // A 200-character name keeps its first 159
                                                // characters, less any trailing spaces.
                                                if (SubItemNode.InnerText.Length > 159)
                                                {
                                                    QBInvoicesListInfo.ItemFullName[LineRetCount] = SubItemNode.InnerText.Remove(159, SubItemNode.InnerText.Length - 159).Trim();
                                                }
                                                else
                                                {
                                                    // Names of 159 characters or fewer are stored
                                                    // exactly as given, without a trim.
                                                    QBInvoicesListInfo.ItemFullName[LineRetCount] = SubItemNode.InnerText;
                                                }
                                            }
                                        }
                                    }
                                    // Plain-line descriptions are stored whole, with no length
                                    // cut.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        QBInvoicesListInfo.Desc[LineRetCount] = SubNode.InnerText;
                                    }
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // When the conversion fails, the empty catch leaves
                                            // the slot at whatever value the record already held
                                            // there. The line is still counted.
                                            QBInvoicesListInfo.Quantity[LineRetCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The unit of measure goes to the UOM array at the same slot
                                    // as the line's other fields.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        QBInvoicesListInfo.UOM[LineRetCount] = SubNode.InnerText;
                                    }

                                    //For fetching OverrideUOMSetRef
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        // Only FullName is taken from the override unit set,
                                        // stored at this line's slot.
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListInfo.OverrideUOMFullName[LineRetCount] = SubItemNode.InnerText;
                                            }
                                        }

                                    }

                                    // Rate and amount use the invariant culture, so the reply's
                                    // numbers must use a dot as the decimal point whatever culture
                                    // the machine runs under. For example, 12.50 reads as 12.50
                                    // everywhere.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // When the conversion fails, the slot keeps its
                                            // earlier value.
                                            QBInvoicesListInfo.Rate[LineRetCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The amount is taken from the reply as given; it is not
                                    // worked out from the line's quantity and rate.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // When the conversion fails, the slot keeps its
                                            // earlier value.
                                            QBInvoicesListInfo.Amount[LineRetCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    //For fetching InventorySiteRef
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        // Only FullName is taken from the site reference, stored
                                        // at this line's slot.
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListInfo.InventorySiteRefFullName[LineRetCount] = SubItemNode.InnerText;
                                            }
                                        }

                                    }
                                    // Service dates are rewritten by the same region rule as the
                                    // header dates, but stored per line slot.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Same rule as the header dates: month-first only for
                                            // the US region name, and the raw text when it does
                                            // not parse.
                                            DateTime ServiceDate = Convert.ToDateTime(SubNode.InnerText);
                                            if (DatePattern == "United States")
                                            {
                                                QBInvoicesListInfo.ServiceDate[LineRetCount] = ServiceDate.ToString("MM/dd/yyyy");//04/05/2010
                                            }
                                            else
                                            {
                                                QBInvoicesListInfo.ServiceDate[LineRetCount] = ServiceDate.ToString("dd/MM/yyyy");//05/04/2010
                                            }
                                        }
                                        catch
                                        {
                                            // The raw text lands in the same slot as a rewritten
                                            // date would, so one ServiceDate array can hold
                                            // rewritten dates for some lines and raw text for
                                            // others.
                                            QBInvoicesListInfo.ServiceDate[LineRetCount] = SubNode.InnerText;
                                        }
                                    }
                                    //For fetching SalesTaxCodeRef
                                    if (SubNode.Name.Equals((BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString())))
                                    {
                                        // Only FullName is taken from the line's tax code
                                        // reference.
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListInfo.SalesTaxCodeFullName[LineRetCount] = SubItemNode.InnerText;
                                            }
                                        }

                                    }

                                    //For fetching Other1
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        // Copied as plain text into this line's slot.
                                        QBInvoicesListInfo.Other1[LineRetCount] = SubNode.InnerText;
                                    }

                                    //For fetching Other2
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        // Copied as plain text into this line's slot.
                                        QBInvoicesListInfo.Other2[LineRetCount] = SubNode.InnerText;

                                    }

                                }

                                // The counter moves on once per plain line, even if that line had
                                // no fields that were read. This keeps the slot numbers in every
                                // line array matched to the same line.
                                LineRetCount++;
                            }

                            // For fetching group lines.
                            if (node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // GroupLineCount carries on across the groups. The child lines of a
                                // later group are stored after those of the earlier groups in the
                                // GroupLine arrays.
                                foreach (XmlNode SubNode in node.ChildNodes)
                                {
                                    // A group's own line ID goes to the Group arrays at the
                                    // group's slot, apart from the IDs of the lines inside it,
                                    // which are read in the inner loop below.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (SubNode.InnerText.Length > 36)
                                        {
                                            // Group line IDs follow the same 36-character cut as
                                            // plain line IDs.
                                            QBInvoicesListInfo.GroupTxnLineID[GroupLineRetCount] = SubNode.InnerText.Remove(36, SubNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            QBInvoicesListInfo.GroupTxnLineID[GroupLineRetCount] = SubNode.InnerText;
                                        }
                                    }
                                    // For a group, the item reference is ItemGroupRef rather than
                                    // ItemRef. Only its FullName is kept, and it gets no
                                    // 159-character cut, unlike plain item names.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                QBInvoicesListInfo.ItemGroupFullName[GroupLineRetCount] = SubItemNode.InnerText;
                                            }
                                        }
                                    }
                                    // A Desc directly under the group is the group's own
                                    // description. A Desc inside a nested line is read by the
                                    // inner loop and goes to GroupLineDesc instead.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        QBInvoicesListInfo.GroupDesc[GroupLineRetCount] = SubNode.InnerText;
                                    }
                                    // The group's quantity goes to the Group arrays; a value that
                                    // does not convert leaves the slot as it was.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // When the conversion fails, the slot keeps its
                                            // earlier value.
                                            QBInvoicesListInfo.GroupQuantity[GroupLineRetCount] = Convert.ToDecimal(SubNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The group's unit of measure goes to the Group arrays at the
                                    // group's slot.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        QBInvoicesListInfo.GroupUOM[GroupLineRetCount] = SubNode.InnerText;
                                    }
                                    // Stored as text per group slot, like the other flags.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        QBInvoicesListInfo.IsPrintItemsInGroup[GroupLineRetCount] = SubNode.InnerText;
                                    }

                                    // Each line nested in a group goes to the GroupLine arrays at
                                    // slot GroupLineCount. Group-level fields go to the Group
                                    // arrays at slot GroupLineRetCount.
                                    if (SubNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // The nested line's fields are read by an inner loop over
                                        // its own children. Names that also appear at group level,
                                        // such as Desc and Quantity, therefore go to the GroupLine
                                        // arrays when found here.
                                        foreach (XmlNode SubItemNode in SubNode.ChildNodes)
                                        {
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                if (SubItemNode.InnerText.Length > 36)
                                                {
                                                    // Nested line IDs follow the same 36-character cut
                                                    // as plain line IDs.
                                                    QBInvoicesListInfo.GroupLineTxnLineID[GroupLineCount] = SubItemNode.InnerText.Remove(36, SubItemNode.InnerText.Length - 36).Trim();
                                                }
                                                else
                                                {
                                                    QBInvoicesListInfo.GroupLineTxnLineID[GroupLineCount] = SubItemNode.InnerText;
                                                }
                                            }
                                            // Nested item names are stored whole, with no
                                            // 159-character cut, unlike the names on plain lines.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode SubItemRefNode in SubItemNode.ChildNodes)
                                                {
                                                    if (SubItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBInvoicesListInfo.GroupLineItemFullName[GroupLineCount] = SubItemRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested-line descriptions are stored whole, with no
                                            // length cut.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                QBInvoicesListInfo.GroupLineDesc[GroupLineCount] = SubItemNode.InnerText;
                                            }
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // When the conversion fails, the slot keeps its
                                                    // earlier value.
                                                    QBInvoicesListInfo.GroupLineQuantity[GroupLineCount] = Convert.ToDecimal(SubItemNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // The nested line's unit of measure goes to the
                                            // GroupLine arrays at the nested slot.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                QBInvoicesListInfo.GroupLineUOM[GroupLineCount] = SubItemNode.InnerText;
                                            }

                                            //For fetching OverrideUOMSetRef
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                // Only FullName is taken from the nested line's
                                                // override unit set.
                                                foreach (XmlNode SubItemRefNode in SubItemNode.ChildNodes)
                                                {
                                                    if (SubItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBInvoicesListInfo.GroupLineOverrideUOM[GroupLineCount] = SubItemRefNode.InnerText;
                                                    }
                                                }

                                            }
                                            // A nested line's rate follows the plain-line rule:
                                            // text that does not convert leaves the slot as it
                                            // was, and the line is still counted.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    QBInvoicesListInfo.GroupLineRate[GroupLineCount] = Convert.ToDecimal(SubItemNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // A nested line's amount also keeps its earlier slot
                                            // value when the text does not convert.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    QBInvoicesListInfo.GroupLineAmount[GroupLineCount] = Convert.ToDecimal(SubItemNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Nested service dates follow the header date rule,
                                            // stored at the nested slot.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Same rule as the header dates: month-first only
                                                    // for the US region name, and the raw text when it
                                                    // does not parse.
                                                    DateTime QBGroupLineServiceDate = Convert.ToDateTime(SubItemNode.InnerText);
                                                    if (DatePattern == "United States")
                                                    {
                                                        QBInvoicesListInfo.GroupLineServiceDate[GroupLineCount] = QBGroupLineServiceDate.ToString("MM/dd/yyyy");//04/05/2010
                                                    }
                                                    else
                                                    {
                                                        QBInvoicesListInfo.GroupLineServiceDate[GroupLineCount] = QBGroupLineServiceDate.ToString("dd/MM/yyyy");//05/04/2010
                                                    }
                                                }
                                                catch
                                                {
                                                    QBInvoicesListInfo.GroupLineServiceDate[GroupLineCount] = SubItemNode.InnerText;
                                                }
                                            }

                                            // Only FullName is taken from the nested line's tax
                                            // code reference.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SubItemRefNode in SubItemNode.ChildNodes)
                                                {
                                                    if (SubItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        QBInvoicesListInfo.GroupLineSalesTaxCodeFullName[GroupLineCount] = SubItemRefNode.InnerText;
                                                    }
                                                }

                                            }

                                            // Copied as plain text into the nested slot.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                QBInvoicesListInfo.GroupLineOther1[GroupLineCount] = SubItemNode.InnerText;
                                            }
                                            // Copied as plain text into the nested slot.
                                            if (SubItemNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                QBInvoicesListInfo.GroupLineOther2[GroupLineCount] = SubItemNode.InnerText;

                                            }
                                        }
                                        // Links each nested line to its group. For example, if
                                        // group A holds two lines and group B holds one, the
                                        // nested slots 0, 1 and 2 get group indexes 0, 0 and 1,
                                        // because the group counter only rises after all of a
                                        // group's children have been read.
                                        QBInvoicesListInfo.GroupLineGroupIndex[GroupLineCount] = GroupLineRetCount;
                                        // The counter moves on once per nested line, whether or
                                        // not any of its fields were read.
                                        GroupLineCount++;
                                    }
                                }
                                // The counter moves on once per group, so group slot n holds the
                                // invoice's (n+1)th group.
                                GroupLineRetCount++;
                            }
                        }
                        // The record is added only after all of its child elements have been read.
                        Add(QBInvoicesListInfo);
                    }
                    else
                    {
                        // When a cancellation is pending, the method returns null at once instead
                        // of this collection. Records already added for earlier invoices stay in
                        // the collection, and the document is not emptied.
                        return null;
                    }
                }

                // Empties the document once parsing ends. The raw text is still kept in
                // XmlFileData.
                Doc.RemoveAll();
            }

            // Returns the collection itself, the same instance the caller used, with the new
            // records placed after any records already in it.
            return this;
        }
    }
}
