/*
 * Turns an invoice query reply into InvoicesList objects appended to this collection.
 * ModifiedPopulateInvoicesList fetches the reply text from QBCommonUtilities for a date range and
 * paid status, loads it into an XmlDocument, and walks each InvoiceRet element. For each invoice
 * it copies header values, bill and ship addresses, and reference names into one new InvoicesList,
 * then adds it once all its children are read. Plain lines, group lines and lines nested inside
 * groups fill three separate sets of indexed fields through the counters i, j and k. Dates are
 * reformatted for the current region, and amounts are parsed with the invariant culture. Between
 * invoices the importer form's loader worker is checked, so a user cancel stops the walk.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using BriveVel;
using TransactionImporter;

namespace Streams
{
    /// <summary>
    /// Collects invoices from an InvoiceQueryRq reply; each InvoiceRet element becomes one
    /// InvoicesList added to this collection.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        /// <summary>
        /// Queries the accounting system for invoices in the date range and paid status, parses the
        /// reply, and returns this collection. Returns null when the user cancels the importer's
        /// background loader mid-parse; invoices already read stay in the collection. An empty
        /// reply adds nothing and returns the collection unchanged.
        /// </summary>
        public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string PaidStatus)
        {
            // Starts empty and is replaced at once by the query result. What comes back is treated
            // as XML text, and an empty string stands for a reply with nothing to read.
            string resXmlOut = string.Empty;
            // The request name, file name, date range and paid status are passed straight through.
            // Any filtering by date or paid status happens in that call, because nothing below
            // compares TxnDate or IsPaid with the arguments.
            resXmlOut = QBCommonUtilities.ModifiedGetListFromQuickBookDatePaid("InvoiceQueryRq", QBFileName, FromDate, ToDate, PaidStatus);
            // The importer form must be open under the name "TransactionImporter"; its item-loader
            // worker is the one whose cancellation flag is checked below.
            TransactionImporter.TransactionImporter importerForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The worker is fetched before parsing so the per-invoice check below can read its
            // CancellationPending flag. This method only reads that flag and never sets it, so the
            // flag turns true only when the worker's CancelAsync is called.
            BackgroundWorker RecCountWorkerinstance = importerForm.backgroundWorkerQBItemLoader;
            // An empty reply skips parsing entirely.
            if (resXmlOut != string.Empty)
            {
                // LoadXml runs before XmlFileData is assigned. A reply that is not well-formed
                // therefore throws XmlException out of the method and leaves XmlFileData holding
                // whatever it held before.
                XmlDocument resXmlDoc = new XmlDocument();
                // The raw reply is kept in XmlFileData as well as parsed.
                resXmlDoc.LoadXml(resXmlOut);XmlFileData = resXmlOut;
                // GetElementsByTagName finds InvoiceRet at any depth in the reply.
                XmlNodeList rootNodeList = resXmlDoc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());
                // Invoices are read in document order. Each one is added only after all its
                // children have been walked, so the order of the collection matches the order of
                // the reply.
                foreach (System.Xml.XmlNode thisNode in rootNodeList)
                {
                    // Cancellation is checked once per invoice, before it is read, so a cancel
                    // never leaves a half-filled invoice in the collection.
                    if (RecCountWorkerinstance.CancellationPending)
                    {
                        // Null is returned instead of the collection, and the RemoveAll cleanup at
                        // the end of the block is skipped. Invoices added before the cancel
                        // remain, so a caller that keeps using the same instance sees a partial
                        // list.
                        return null;
                    }
                    // i counts plain InvoiceLineRet children and j counts InvoiceLineGroupRet
                    // children of this invoice; both index the per-line arrays and restart at zero
                    // for every invoice.
                    int i = 0, j = 0;
                    // k is the slot for the next line nested in any group of this invoice. It
                    // starts at zero for each invoice, and only the nested-line branch advances
                    // it.
                    int k = 0;
                    // A fresh object per invoice means no value from one invoice carries into the
                    // next. A field whose element is absent keeps whatever value InvoicesList
                    // gives it when constructed. Every indexed field written below must accept
                    // slot numbers up to the count of lines of its kind on the invoice.
                    InvoicesList DT_ILToBeAdded = new InvoicesList();
                    
                    // Only direct children of InvoiceRet are visited here. ChildNodes also yields
                    // whitespace text or comment nodes, whose names such as #text match none of
                    // the checks, so they add nothing.
                    foreach (System.Xml.XmlNode thisNode1 in thisNode.ChildNodes)
                    {
                        // Each child element is matched by name against every field below; an
                        // element name that matches none is ignored, and a repeated element
                        // overwrites the earlier value.
                        if (thisNode1.Name.Equals(QBInvoicesList.TxnID.ToString()))
                        {
                            // Only a TxnID directly under InvoiceRet lands here. The TxnID inside
                            // LinkedTxn is one level deeper and is read by its own branch further
                            // down.
                            DT_ILToBeAdded.TxnID = thisNode1.InnerText;
                        }
                        // EndsWith rather than Equals, so any element name ending in TxnNumber is
                        // taken here too.
                        if (thisNode1.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                        {
                            DT_ILToBeAdded.TxnNumber = thisNode1.InnerText;
                        }
                        // For reference elements only the child values named here are copied;
                        // other children are ignored.
                        if (thisNode1.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                        {
                            // CustomerRef is the only header reference from which both ListID and
                            // FullName are copied; every other header reference below keeps just
                            // its FullName.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                // ListID and FullName are checked independently, so either, both
                                // or neither may be present, and a missing one leaves its field
                                // unchanged.
                                if (thisNode2.Name.Equals(QBInvoicesList.ListID.ToString()))
                                {
                                    DT_ILToBeAdded.CustomerListID = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.CustomerFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // The class reference contributes only its FullName, and a ListID child is
                        // passed over.
                        if (thisNode1.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.ClassFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // ARAccountRef follows the same pattern. The loop keeps scanning after a
                        // match, so if FullName appeared twice the later one would be stored.
                        if (thisNode1.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.ARAccountFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // TemplateRef is read the same way, and only its FullName is kept.
                        if (thisNode1.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.TemplateFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // The region name is read again for every child element; only "United
                        // States" selects month-first output, every other region gets day-first.
                        string cultureName = string.Empty;
                        // The region's EnglishName comes from the current thread culture. A
                        // machine set to English (United States) therefore gets month-first dates,
                        // while one set to, for example, English (United Kingdom) gets day-first.
                        cultureName = RegionInfo.CurrentRegion.EnglishName;
                        // TxnDate is the first of several date elements handled with the same
                        // parse-then-format steps; DueDate, ShipDate, SuggestedDiscountDate and
                        // the line ServiceDate values follow it.
                        if (thisNode1.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                        {
                            // A date that parses is reformatted for the region, for example
                            // 2014-03-07 becomes 03/07/2014 in the United States and 07/03/2014
                            // elsewhere. A date that does not parse is stored as the raw text.
                            try
                            {
                                // Convert.ToDateTime parses using the current culture.
                                DateTime dttxnDate = Convert.ToDateTime(thisNode1.InnerText);
                                // In these format strings the slash is the culture's date
                                // separator, not a literal. Under a culture that uses dots, the
                                // non-US branch gives 07.03.2014 rather than 07/03/2014. Any time
                                // part in the source text is dropped.
                                if (cultureName == "United States")
                                {
                                    DT_ILToBeAdded.TxnDate = dttxnDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    DT_ILToBeAdded.TxnDate = dttxnDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                // Reaching here means parsing failed and the text is kept as it
                                // came. An empty element, for instance, stores an empty string
                                // rather than a date.
                                DT_ILToBeAdded.TxnDate = thisNode1.InnerText;
                            }
                        }
                        // RefNumber is stored as text with no length cut, unlike line IDs and
                        // plain-line item names.
                        if (thisNode1.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                        {
                            DT_ILToBeAdded.RefNumber = thisNode1.InnerText;
                        }
                        // Bill-to address parts; Addr1 and Addr2 are the only address lines read.
                        if (thisNode1.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                        {
                            // Each address part is matched by name, so the parts can come in any
                            // order, and a part missing from the reply leaves its field untouched.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                {
                                    DT_ILToBeAdded.Addr1 = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                {
                                    DT_ILToBeAdded.Addr2 = thisNode2.InnerText;
                                }
                                
                                if (thisNode2.Name.Equals(QBInvoicesList.City.ToString()))
                                {
                                    DT_ILToBeAdded.City = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.State.ToString()))
                                {
                                    DT_ILToBeAdded.State = thisNode2.InnerText;
                                }
                                // State and PostalCode are kept as text, so a postal code with
                                // leading zeros such as 02134 keeps them.
                                if (thisNode2.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                {
                                    DT_ILToBeAdded.PostalCode = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Country.ToString()))
                                {
                                    DT_ILToBeAdded.Country = thisNode2.InnerText;
                                }
                                
                            }
                        }
                        // Ship-to address parts go into the Ship-prefixed fields, kept apart from
                        // the billing address.
                        if (thisNode1.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                        {
                            // The child names are the same as under BillAddress. Only the parent
                            // element tells the two apart, which is why this loop writes to
                            // different fields.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                {
                                    DT_ILToBeAdded.shipAddr1 = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                {
                                    DT_ILToBeAdded.ShipAddr2 = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.City.ToString()))
                                {
                                    DT_ILToBeAdded.ShipCity = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.State.ToString()))
                                {
                                    DT_ILToBeAdded.ShipState = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                {
                                    DT_ILToBeAdded.ShipPostalCode = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Country.ToString()))
                                {
                                    DT_ILToBeAdded.ShipCountry = thisNode2.InnerText;
                                }
                                
                            }
                        }
                        // Flag values such as IsPending are stored as the raw element text, for
                        // example true or false, with no conversion, so they cannot throw.
                        if (thisNode1.Name.Equals(QBInvoicesList.IsPending.ToString()))
                        {
                            DT_ILToBeAdded.ISPending = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                        {
                            DT_ILToBeAdded.IsFinanceCharge = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.PONumber.ToString()))
                        {
                            // PONumber is copied as text, so leading zeros and letters are kept
                            // exactly.
                            DT_ILToBeAdded.PONumber = thisNode1.InnerText;
                        }
                        // TermsRef gives only its FullName, as with the other header references.
                        if (thisNode1.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.TermsFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.DueDate.ToString()))
                        {
                            try
                            {
                                // Parsing uses the current culture. ISO text such as 2014-03-07
                                // reads the same in any culture, while slash forms depend on the
                                // culture's day-month order.
                                DateTime dtduedate = Convert.ToDateTime(thisNode1.InnerText);
                                if (cultureName == "United States")
                                {
                                    DT_ILToBeAdded.DueDate = dtduedate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    DT_ILToBeAdded.DueDate = dtduedate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                DT_ILToBeAdded.DueDate = thisNode1.InnerText;
                            }
                        }
                        // SalesRepRef gives only its FullName, and other children are passed over.
                        if (thisNode1.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.SalesRepFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.FOB.ToString()))
                        {
                            DT_ILToBeAdded.FOB = thisNode1.InnerText;
                        }
                        // ShipDate goes through the same region formatting and raw-text fallback.
                        // Unlike the header amounts below, a bad date never aborts the method.
                        if (thisNode1.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                        {
                            try
                            {
                                DateTime dtShipDate = Convert.ToDateTime(thisNode1.InnerText);
                                if (cultureName == "United States")
                                {
                                    DT_ILToBeAdded.ShipDate = dtShipDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    DT_ILToBeAdded.ShipDate = dtShipDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                DT_ILToBeAdded.ShipDate = thisNode1.InnerText;
                            }
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.ShipMethodFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // Memo is copied through InnerText, so any line breaks inside the
                        // element's text are kept.
                        if (thisNode1.Name.Equals(QBInvoicesList.Memo.ToString()))
                        {
                            DT_ILToBeAdded.Memo = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.ItemSalesTaxFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // SalesTaxPercentage stays as text. A value such as 8.25 is not parsed, so
                        // it cannot throw, unlike the decimal fields that follow.
                        if (thisNode1.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                        {
                            DT_ILToBeAdded.SalesTaxPercentage = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                        {
                            // Header amounts are converted without a guard, unlike line amounts,
                            // so a non-numeric AppliedAmount, BalanceRemaining, ExchangeRate or
                            // similar value throws out of the whole method.
                            DT_ILToBeAdded.AppliedAmount = Convert.ToDecimal(thisNode1.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                        {
                            // The invariant culture makes the period always the decimal point, so
                            // 1234.50 reads as 1234.50 even on a machine set to a comma-decimal
                            // culture. A grouped 1,234.50 also reads as 1234.50, because the
                            // number style used allows thousands separators.
                            DT_ILToBeAdded.BalanceRemaining = Convert.ToDecimal(thisNode1.InnerText, CultureInfo.InvariantCulture);
                        }
                        // The currency's FullName is stored as text beside ExchangeRate; no
                        // conversion between currencies happens here.
                        if (thisNode1.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.CurrencyFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // When one of these header conversions throws, the invoice being built is
                        // never added. Invoices added earlier in this call stay in the collection,
                        // and the exception reaches the caller.
                        if (thisNode1.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                        {
                            DT_ILToBeAdded.ExchangeRate = Convert.ToDecimal(thisNode1.InnerText, CultureInfo.InvariantCulture);
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                        {
                            DT_ILToBeAdded.BalanceRemainingInHomeCurrency = Convert.ToDecimal(thisNode1.InnerText, CultureInfo.InvariantCulture);
                        }
                        // IsPaid is kept as text; the PaidStatus argument is never compared with
                        // it here.
                        if (thisNode1.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                        {
                            DT_ILToBeAdded.IsPaid = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.CustomerMsgFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are flags kept as raw
                        // text, like IsPending.
                        if (thisNode1.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                        {
                            DT_ILToBeAdded.IsToBePrinted = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                        {
                            DT_ILToBeAdded.IsToBeEmailed = thisNode1.InnerText;
                        }
                        if (thisNode1.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                        {
                            DT_ILToBeAdded.IsTaxIncluded = thisNode1.InnerText;
                        }
                        // This is the header-level tax code, separate from the per-line
                        // SalesTaxCodeRef that is read into SalesTaxCodeFullName[i].
                        if (thisNode1.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                        {
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                {
                                    DT_ILToBeAdded.CustomerSalesTaxCodeFullName = thisNode2.InnerText;
                                }

                            }
                        }
                        // SuggestedDiscountAmount is parsed with the invariant culture, so 10.5
                        // becomes 10.5 whatever the machine's region, and it has no guard against
                        // bad text.
                        if (thisNode1.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                        {
                            DT_ILToBeAdded.SuggestedDiscountAmount = Convert.ToDecimal(thisNode1.InnerText, CultureInfo.InvariantCulture);
                        }
                        // SuggestedDiscountDate uses the same region-based formatting and raw-text
                        // fallback as TxnDate.
                        if (thisNode1.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                        {
                            try
                            {
                                DateTime dtSuggestedDiscDate = Convert.ToDateTime(thisNode1.InnerText);
                                if (cultureName == "United States")
                                {
                                    DT_ILToBeAdded.SuggestedDiscountDate = dtSuggestedDiscDate.ToString("MM/dd/yyyy");
                                }
                                else
                                {
                                    DT_ILToBeAdded.SuggestedDiscountDate = dtSuggestedDiscDate.ToString("dd/MM/yyyy");
                                }
                            }
                            catch
                            {
                                DT_ILToBeAdded.SuggestedDiscountDate = thisNode1.InnerText;
                            }
                        }
                        // The header Other element is separate from the line-level Other1 and
                        // Other2, which are stored per line.
                        if (thisNode1.Name.Equals(QBInvoicesList.Other.ToString()))
                        {
                            DT_ILToBeAdded.Other = thisNode1.InnerText;
                        }
                        // With several LinkedTxn elements, only the last TxnID is kept.
                        if (thisNode1.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                        {
                            // LinkedTxn children other than TxnID are ignored.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                {
                                    DT_ILToBeAdded.LinkTxnID = thisNode2.InnerText;
                                }
                            }
                        }
                        // A plain invoice line; its fields are written into the per-line arrays at
                        // slot i.
                        if (thisNode1.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                        {
                            // Each field of this line goes to slot i of its own indexed field, so
                            // slot i of TxnLineID, ItemFullName, Desc, Quantity and the rest all
                            // describe one line. A field the line lacks leaves its slot untouched;
                            // for example, a line with no Rate keeps Rate[i] at its earlier value.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                // TxnLineID fills slot i when present. If it is absent the slot is
                                // left as it was, but i still advances after the line.
                                if (thisNode2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                {
                                    // Line IDs longer than 36 characters are cut to the first 36
                                    // and trimmed, so a 40-character ID keeps characters 0 to 35.
                                    // Shorter IDs are kept as they are, untrimmed.
                                    if (thisNode2.InnerText.Length > 36)
                                    {
                                        // Remove(36, length - 36) keeps the first 36 characters,
                                        // the same as Substring(0, 36), and Trim then drops any
                                        // whitespace at either end of what is left.
                                        DT_ILToBeAdded.TxnLineID[i] = thisNode2.InnerText.Remove(36,
                                                                                                 thisNode2.InnerText.
                                                                                                     Length - 36).Trim();
                                    }
                                    else
                                    {
                                        DT_ILToBeAdded.TxnLineID[i] = thisNode2.InnerText;
                                    }
                                }
                                // Only the item's FullName is read from ItemRef; its ListID is not
                                // kept.
                                if (thisNode2.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode thisNode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            // Item full names over 159 characters are cut to the
                                            // first 159 and trimmed; only plain lines get this
                                            // cut, group and group-line item names are stored at
                                            // full length.
                                            if (thisNode3.InnerText.Length > 159)
                                            {
                                                DT_ILToBeAdded.ItemFullName[i] = thisNode3.InnerText.Remove(
                                                    159, thisNode3.InnerText.Length - 159).Trim();
                                            }
                                            else
                                            {
                                                DT_ILToBeAdded.ItemFullName[i] = thisNode3.InnerText;
                                            }
                                        }
                                    }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                {
                                    // Line descriptions are stored whole, with no length cut.
                                    DT_ILToBeAdded.Desc[i] = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                {
                                    // A Quantity, Rate or Amount that will not convert to decimal
                                    // is skipped, leaving that array slot at whatever it held
                                    // before.
                                    try
                                    {
                                        // An empty Quantity element also lands in the catch,
                                        // because converting an empty string throws
                                        // FormatException. The slot keeps its earlier value rather
                                        // than becoming zero.
                                        DT_ILToBeAdded.Quantity[i] =Convert.ToDecimal(thisNode2.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                {
                                    // UnitOfMeasure text goes to UOM[i], kept apart from the
                                    // override set name read next into OverrideUOMFullName[i].
                                    DT_ILToBeAdded.UOM[i] = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode thisnode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisnode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            DT_ILToBeAdded.OverrideUOMFullName[i] = thisnode3.InnerText;
                                        }
                                    }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Rate.ToString()))
                                {
                                    try
                                    {
                                        // Rate, like Quantity, uses the invariant culture, so a
                                        // rate of 19.99 parses the same on every machine.
                                        DT_ILToBeAdded.Rate[i] =  Convert.ToDecimal(thisNode2.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Amount.ToString()))
                                {
                                    try
                                    {
                                        // Amount is taken as given and is not recomputed from
                                        // Quantity times Rate.
                                        DT_ILToBeAdded.Amount[i] =  Convert.ToDecimal(thisNode2.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                }
                                // InventorySiteRef contributes its FullName to slot i, like the
                                // other line references.
                                if (thisNode2.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode thisNode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            DT_ILToBeAdded.InventorySiteRefFullName[i] = thisNode3.InnerText;
                                        }

                                    }
                                }
                                // Line service dates go into ServiceDate[i] by the same region
                                // rule and raw-text fallback as the header dates.
                                if (thisNode2.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime dtServiceDate = Convert.ToDateTime(thisNode2.InnerText);
                                        if (cultureName == "United States")
                                        {
                                            DT_ILToBeAdded.ServiceDate[i] = dtServiceDate.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            DT_ILToBeAdded.ServiceDate[i] = dtServiceDate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        DT_ILToBeAdded.ServiceDate[i] = thisNode2.InnerText;
                                    }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode thisNode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            DT_ILToBeAdded.SalesTaxCodeFullName[i] = thisNode3.InnerText;
                                        }
                                    }
                                }
                                // Other1 and Other2 of a plain line go to slot i.
                                if (thisNode2.Name.Equals(QBInvoicesList.Other1.ToString()))
                                {
                                    DT_ILToBeAdded.Other1[i] = thisNode2.InnerText;
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.Other2.ToString()))
                                {
                                    DT_ILToBeAdded.Other2[i] = thisNode2.InnerText;
                                }
                            }
                            // Advances once per InvoiceLineRet element, even one without a
                            // TxnLineID, so array slots stay aligned with line order.
                            i++;

                        }
                        // A group line; the group's own fields go to slot j, and its nested lines
                        // go to the GroupLine arrays at slot k.
                        if (thisNode1.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                        {
                            // Inside a group, direct children describe the group itself and use
                            // slot j, while InvoiceLineRet children are lines nested in it and use
                            // slot k.
                            foreach (System.Xml.XmlNode thisNode2 in thisNode1.ChildNodes)
                            {
                                if (thisNode2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                {
                                    // Group line IDs are cut to 36 characters the same way as
                                    // plain line IDs.
                                    if (thisNode2.InnerText.Length > 36)
                                    {
                                        DT_ILToBeAdded.GroupTxnLineID[j] = thisNode2.InnerText.Remove(36,
                                                                                                      thisNode2.InnerText.
                                                                                                          Length - 36).
                                            Trim();
                                    }
                                    else
                                    {
                                        DT_ILToBeAdded.GroupTxnLineID[j] = thisNode2.InnerText;
                                    }

                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                {
                                    foreach (System.Xml.XmlNode thisNode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisNode3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            DT_ILToBeAdded.ItemGroupFullName[j] = thisNode3.InnerText;
                                        }
                                    }
                                }
                                // This Desc is the group's own description, a direct child of the
                                // group element. A nested line's Desc is one level deeper and goes
                                // to GroupLineDesc[k] instead.
                                if (thisNode2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                {
                                    DT_ILToBeAdded.GroupDesc[j] = thisNode2.InnerText;
                                }
                                // A group-level Quantity that fails to convert is skipped the same
                                // way as a line Quantity, leaving GroupQuantity[j] as it was.
                                if (thisNode2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                {
                                    try
                                    {
                                        DT_ILToBeAdded.GroupQuantity[j] =  Convert.ToDecimal(thisNode2.InnerText, CultureInfo.InvariantCulture);
                                    }
                                    catch { }
                                }
                                if (thisNode2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                {
                                    DT_ILToBeAdded.GroupUOM[j] = thisNode2.InnerText;
                                }
                                // IsPrintItemsInGroup is kept as raw text, like the header flags.
                                if (thisNode2.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                {
                                    DT_ILToBeAdded.IsPrintItemsInGroup[j] = thisNode2.InnerText;
                                }
                                // Lines nested inside a group, read into the GroupLine arrays.
                                if (thisNode2.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    // A nested line's fields all go to slot k of the GroupLine
                                    // fields. They are complete before GroupLineGroupIndex[k] is
                                    // set and k advances.
                                    foreach (System.Xml.XmlNode thisNode3 in thisNode2.ChildNodes)
                                    {
                                        if (thisNode3.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            // Nested line IDs are cut to 36 characters as well.
                                            if (thisNode3.InnerText.Length > 36)
                                            {
                                                // This writes nested group lines by k, which
                                                // carries on across the InvoiceLineGroupRet
                                                // elements, so lines of a second group follow those
                                                // of the first.
                                                DT_ILToBeAdded.GroupLineTxnLineID[k] = thisNode3.InnerText.Remove(
                                                    36, thisNode3.InnerText.Length - 36).Trim();
                                            }
                                            else
                                            {
                                                DT_ILToBeAdded.GroupLineTxnLineID[k] = thisNode3.InnerText;
                                            }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode thisNode4 in thisNode3.ChildNodes)
                                            {
                                                if (thisNode4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    DT_ILToBeAdded.GroupLineItemFullName[k] = thisNode4.InnerText;
                                                }
                                            }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        {
                                            DT_ILToBeAdded.GroupLineDesc[k] = thisNode3.InnerText;
                                        }
                                        // A nested Quantity, Rate or Amount that will not convert
                                        // is skipped, as with plain lines.
                                        if (thisNode3.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                        {
                                            try
                                            {
                                                DT_ILToBeAdded.GroupLineQuantity[k] =Convert.ToDecimal(thisNode3.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        // Nested UnitOfMeasure text goes to GroupLineUOM[k], and a
                                        // nested OverrideUOMSetRef FullName goes to
                                        // GroupLineOverrideUOM[k].
                                        if (thisNode3.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            DT_ILToBeAdded.GroupLineUOM[k] = thisNode3.InnerText;
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode thisNode4 in thisNode3.ChildNodes)
                                            {
                                                if (thisNode4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    DT_ILToBeAdded.GroupLineOverrideUOM[k] = thisNode4.InnerText;
                                                }
                                            }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.Rate.ToString()))
                                        {
                                            try
                                            {
                                                DT_ILToBeAdded.GroupLineRate[k] = Convert.ToDecimal(thisNode3.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.Amount.ToString()))
                                        {
                                            try
                                            {
                                                DT_ILToBeAdded.GroupLineAmount[k] =Convert.ToDecimal(thisNode3.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            // Nested service dates follow the same regional format
                                            // and raw-text fallback as the header dates.
                                            try
                                            {
                                                DateTime dtGLineServiceDate = Convert.ToDateTime(thisNode3.InnerText);
                                                if (cultureName == "United States")
                                                {
                                                    DT_ILToBeAdded.GroupLineServiceDate[k] = dtGLineServiceDate.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    DT_ILToBeAdded.GroupLineServiceDate[k] = dtGLineServiceDate.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                DT_ILToBeAdded.GroupLineServiceDate[k] = thisNode3.InnerText;
                                            }
                                        }
                                        // Each nested line keeps its own tax code name at slot k,
                                        // separate from any tax code on plain lines.
                                        if (thisNode3.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (System.Xml.XmlNode thisNode4 in thisNode3.ChildNodes)
                                            {
                                                if (thisNode4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    DT_ILToBeAdded.GroupLineSalesTaxCodeFullName[k] =
                                                        thisNode4.InnerText;
                                                }
                                            }
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.Other1.ToString()))
                                        {
                                            // Other1 and Other2 of a line inside a group go to the
                                            // GroupLine arrays at index k, like its other fields.
                                            DT_ILToBeAdded.GroupLineOther1[k] = thisNode3.InnerText;
                                        }
                                        if (thisNode3.Name.Equals(QBInvoicesList.Other2.ToString()))
                                        {
                                            DT_ILToBeAdded.GroupLineOther2[k] = thisNode3.InnerText;
                                        }

                                    }
                                    // Records which group this nested line belongs to, because k
                                    // does not restart for each group. With two groups holding two
                                    // and three lines, slots 0 and 1 get group 0, and slots 2, 3
                                    // and 4 get group 1.
                                    DT_ILToBeAdded.GroupLineGroupIndex[k] = j;
                                    // Counts nested lines across all groups of the invoice.
                                    k++;
                                }

                            }
                            // Advances once per group, after its nested lines, so group fields for
                            // the next group go to the next slot.
                            j++;
                        }


                    }
                    //Add it to the collection
                    this.Add(DT_ILToBeAdded);
                 
                }
                                       
                //Clean up the Doc
                resXmlDoc.RemoveAll();
            }
            // Returns this collection, so repeated calls on the same instance add to what earlier
            // calls collected.
            return this;
        }
    }
}
