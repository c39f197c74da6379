/*
 * Fetches invoices with a chosen paid status from the company file as XML and turns each
 * InvoiceRet element into an InvoicesList record that is appended to this collection.
 * PopulateInvoicesList gets the response text from QBCommonUtilities, keeps a copy in XmlFileData,
 * loads it into an XmlDocument and walks the invoices in document order. For each invoice it
 * matches child element names against the BriveVel.QBInvoicesList tag names. It copies header
 * text, reference names, addresses and region-ordered dates into fields, and it fills per-line and
 * per-group arrays through running indexes. Between invoices it checks the background worker of
 * the open TransactionImporter form, so that form must be open before the call, and a pending
 * cancel ends the method with null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Streams
{
    /// <summary>
    /// Collects one InvoicesList record per invoice returned by the company file. Records are
    /// appended to this collection itself, so calling PopulateInvoicesList again on the same
    /// instance adds to the records already held rather than replacing them.
    /// </summary>
    public partial class QBInvoicesListCollection : System.Collections.ObjectModel.Collection<InvoicesList>
    {
        /// <summary>
        /// Queries the company file for invoices with the given paid status and parses each
        /// InvoiceRet element into an InvoicesList. It returns this collection when it finishes, or
        /// null if the user cancels the background load partway through. Records already added
        /// before the cancel stay in the collection even though null is returned.
        /// </summary>
        public System.Collections.ObjectModel.Collection<InvoicesList> PopulateInvoicesList(string QBFileName, string PaidStatus)
            {
                //Initialize local variables
                string outPutXMLFileContent = string.Empty;

                // Sends an InvoiceQueryRq filtered by PaidStatus. An empty string here means there
                // is nothing to parse, and the method then returns the collection with nothing
                // added.
                outPutXMLFileContent = QBCommonUtilities.GetListFromQuickBookPaidStatus("InvoiceQueryRq", QBFileName, PaidStatus);

                // The form reference is used for one thing only: reaching its
                // backgroundWorkerQBItemLoader field. This method reads that worker's cancel flag
                // but never starts, stops or reports progress on it.
                TransactionImporter.TransactionImporter objTransactionImporter;
                // The TransactionImporter form must already be open. Without it the cast yields
                // null and the next line throws, because the background worker is read from that
                // form.
                objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
                // This worker's CancellationPending flag is checked once per invoice, so a cancel
                // takes effect only between invoices, never partway through one.
                BackgroundWorker bgWorker = (objTransactionImporter).backgroundWorkerQBItemLoader;

                // A new document is created on every call, so nodes from an earlier response never
                // mix with this one. It is loaded only when the response text is non-empty, and it
                // is left empty otherwise.
                XmlDocument xmlDocument = new XmlDocument();

                // Holds the region's English name, which each date conversion below compares with
                // the literal "United States". It is read once per call, so every date written
                // during one load follows the same day and month order, even if the machine's
                // region changes while invoices are being parsed.
                string DateFormat = string.Empty;
                // EnglishName is the region's name in English. Only an exact
                // match with "United States" selects month-first dates; every other value
                // gets day-first
                // dates.
                DateFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

                //Parse the response
                if (outPutXMLFileContent != string.Empty)
                {
                    // LoadXml throws on malformed XML, and nothing in this method catches that.
                    xmlDocument.LoadXml(outPutXMLFileContent);
                    // Assigned before any invoice is parsed. It therefore holds this call's
                    // response even when a later cancel makes the method return null, and also
                    // when a header amount fails to convert and the method throws partway through.
                    XmlFileData = outPutXMLFileContent;
                    // Every InvoiceRet element anywhere in the document is processed, in document
                    // order.
                    XmlNodeList SetNodeList = xmlDocument.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                    // When the response holds no InvoiceRet elements, the loop body never runs.
                    // The method then clears the document and returns this collection with no
                    // records added, which a caller cannot tell apart from a query that matched
                    // nothing.
                    foreach (XmlNode invoicesReturnNode in SetNodeList)
                    {
                        // When a cancel is requested, the loop stops at the next invoice and the
                        // method returns null. Because of that early return, the XML document is
                        // not cleared on this path.
                        if (!bgWorker.CancellationPending)
                        {
                            // lineIndex counts the InvoiceLineRet children of this invoice. It
                            // selects the slot in the per-line arrays and restarts at zero for
                            // each invoice.
                            int lineIndex = 0;
                            // grouplineIndex counts the InvoiceLineGroupRet children of this
                            // invoice and selects the slot in the group-header arrays.
                            int grouplineIndex = 0;
                            // grouplineIndex1 counts the InvoiceLineRet elements nested inside
                            // this invoice's InvoiceLineGroupRet children and selects the slot in
                            // the GroupLine-prefixed arrays. Like the other two counters, it is
                            // declared inside the invoice loop and so starts again from zero for
                            // each invoice.
                            int grouplineIndex1 = 0;

                            //Initialize InvoicesList class object
                            InvoicesList indInvoicesList = new InvoicesList();
                            // Each child is tested against every tag name in turn rather than with
                            // else-if. A tag that appears more than once therefore overwrites the
                            // earlier value, except for line and group elements, which advance
                            // their own index.
                            foreach (XmlNode propListNode in invoicesReturnNode.ChildNodes)
                            {
                                // Only a direct child named TxnID sets the invoice's own TxnID.
                                // The TxnID inside a LinkedTxn element sits one level deeper, is
                                // never seen by this check, and is stored in LinkTxnID further
                                // down instead.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                {
                                    // InnerText is stored as received, with no trimming or length
                                    // cut, so any whitespace inside the element stays part of the
                                    // stored ID.
                                    indInvoicesList.TxnID = propListNode.InnerText;
                                }
                                // EndsWith, unlike the Equals checks around it, accepts any child
                                // whose name ends in TxnNumber.
                                if (propListNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                                {
                                    // The number is kept as text and never checked to be numeric,
                                    // so a value with letters or leading zeros is stored exactly
                                    // as it arrived.
                                    indInvoicesList.TxnNumber = propListNode.InnerText;
                                }
                                // From each reference element only the ListID and FullName
                                // children are read. Any other children are ignored.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                                {
                                    // ListID and FullName are stored in separate fields. A
                                    // CustomerRef that lacks one of them leaves the matching field
                                    // untouched by this method, and the other field is still
                                    // filled.
                                    foreach (XmlNode CustomerRefNode in propListNode.ChildNodes)
                                    {
                                        if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                        {
                                            // This is the only ListID this method stores from any
                                            // reference element. Every other reference below
                                            // contributes its FullName alone.
                                            indInvoicesList.CustomerListID = CustomerRefNode.InnerText;
                                        }
                                        if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.CustomerFullName = CustomerRefNode.InnerText;
                                        }
                                    }
                                }
                                // Unlike CustomerRef, ClassRef is read for its FullName only. Any
                                // ListID child under it is passed over.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode ClassRefNode in propListNode.ChildNodes)
                                    {

                                        if (ClassRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.ClassFullName = ClassRefNode.InnerText;
                                        }
                                    }
                                }
                                // ARAccountRef is read with the same FullName-only pattern that
                                // TemplateRef, TermsRef, SalesRepRef, ShipMethodRef,
                                // ItemSalesTaxRef, CurrencyRef, CustomerMsgRef and
                                // CustomerSalesTaxCodeRef use below. Each of them writes to its
                                // own FullName-suffixed field on the record.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                                {
                                    foreach (XmlNode ARAccountRefNode in propListNode.ChildNodes)
                                    {

                                        if (ARAccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.ARAccountFullName = ARAccountRefNode.InnerText;
                                        }
                                    }
                                }
                                // An empty FullName element gives InnerText as an empty string. In
                                // that case the field is set to empty text rather than left as it
                                // was.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                                {
                                    foreach (XmlNode TemplateRefNode in propListNode.ChildNodes)
                                    {

                                        if (TemplateRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.TemplateFullName = TemplateRefNode.InnerText;
                                        }
                                    }
                                }
                                // Dates are converted with the current culture and then rewritten
                                // in the region's order. For example, 2015-03-07 becomes
                                // "03/07/2015" for the United States and "07/03/2015" elsewhere.
                                // If the text cannot be parsed, it is stored unchanged.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                                {
                                    // The bare catch takes any exception from the conversion
                                    // below, such as a FormatException raised for empty or
                                    // non-date text. The element's text is then kept instead of a
                                    // formatted date, so a bad date never stops the load.
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture. Any
                                        // time-of-day part it reads is dropped, because both
                                        // output formats contain only day, month and year.
                                        DateTime objDateTime = Convert.ToDateTime(propListNode.InnerText);
                                        // The same region test and the same two format strings are
                                        // repeated for every date field below. Changing one of
                                        // them means changing all of them so the exported dates
                                        // stay consistent.
                                        if (DateFormat == "United States")
                                        {
                                            // MM and dd pad to two digits, so the seventh of March
                                            // 2015 is written with 03 for the month and 07 for the
                                            // day.
                                            indInvoicesList.TxnDate = objDateTime.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            // In a .NET custom format the slash stands for the
                                            // current culture's date separator. A culture whose
                                            // separator is a dot therefore writes 07.03.2015 here,
                                            // and the same applies to every other date conversion
                                            // in this method.
                                            indInvoicesList.TxnDate = objDateTime.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        // After a failed parse, TxnDate can hold either a
                                        // reformatted date or raw response text. Code that reads
                                        // the field cannot tell which from the record alone.
                                        indInvoicesList.TxnDate = propListNode.InnerText;
                                    }
                                }
                                // RefNumber is copied as plain text with no length cut, unlike the
                                // line IDs and item names further down.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                                {
                                    indInvoicesList.RefNumber = propListNode.InnerText;
                                }
                                // Billing address parts go into the unprefixed fields, while
                                // shipping address parts further down go into the Ship-prefixed
                                // fields.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                                {
                                    // Only Addr1, Addr2, City, State, PostalCode and Country are
                                    // matched. Any other child of the billing address is ignored,
                                    // and a child that appears twice leaves the later value in
                                    // place.
                                    foreach (XmlNode BillAddressNode in propListNode.ChildNodes)
                                    {
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        {
                                            indInvoicesList.Addr1 = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        {
                                            indInvoicesList.Addr2 = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        {
                                            indInvoicesList.City = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        {
                                            indInvoicesList.State = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        {
                                            indInvoicesList.PostalCode = BillAddressNode.InnerText;
                                        }
                                        if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        {
                                            indInvoicesList.Country = BillAddressNode.InnerText;
                                        }
                                    }
                                }
                                // The same six child names are matched as for the billing address.
                                // A ShipAddress element that is missing from the invoice leaves
                                // all six shipping fields untouched for this record.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                                {
                                    foreach (XmlNode ShipAddressNode in propListNode.ChildNodes)
                                    {
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                        {
                                            indInvoicesList.shipAddr1 = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                        {
                                            indInvoicesList.ShipAddr2 = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                        {
                                            indInvoicesList.ShipCity = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                        {
                                            indInvoicesList.ShipState = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                        {
                                            indInvoicesList.ShipPostalCode = ShipAddressNode.InnerText;
                                        }
                                        if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                        {
                                            indInvoicesList.ShipCountry = ShipAddressNode.InnerText;
                                        }
                                    }
                                }
                                // IsPending and the other flag elements (IsFinanceCharge, IsPaid,
                                // IsToBePrinted, IsToBeEmailed and IsTaxIncluded) are kept as
                                // their raw text and never converted to bool. No parse error can
                                // come from them.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                                {
                                    indInvoicesList.ISPending = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                                {
                                    indInvoicesList.IsFinanceCharge = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                                {
                                    indInvoicesList.PONumber = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                                {
                                    foreach (XmlNode TermsRefNode in propListNode.ChildNodes)
                                    {
                                        if (TermsRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.TermsFullName = TermsRefNode.InnerText;
                                        }
                                    }
                                }
                                // DueDate goes through the same parse, region order and raw-text
                                // fallback as TxnDate. A failure here affects only DueDate and
                                // leaves the other dates of the invoice as they were converted.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime objDateTime = Convert.ToDateTime(propListNode.InnerText);
                                        // Compares against the region name captured once before
                                        // the loop, not against anything read from this invoice.
                                        if (DateFormat == "United States")
                                        {
                                            // For example, a due date of 2015-04-06 becomes month
                                            // 04, day 06 and year 2015 in this order, joined by
                                            // the culture's date separator.
                                            indInvoicesList.DueDate = objDateTime.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            indInvoicesList.DueDate = objDateTime.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        // The raw fallback text may differ in layout from the
                                        // converted dates held in other fields of the same record.
                                        indInvoicesList.DueDate = propListNode.InnerText;
                                    }
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                                {
                                    foreach (XmlNode SalesRepNode in propListNode.ChildNodes)
                                    {
                                        if (SalesRepNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.SalesRepFullName = SalesRepNode.InnerText;
                                        }
                                    }
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                                {
                                    indInvoicesList.FOB = propListNode.InnerText;
                                }
                                // ShipDate uses the same parse, reorder and fallback steps as
                                // TxnDate and DueDate.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                                {
                                    try
                                    {
                                        DateTime objDateTime = Convert.ToDateTime(propListNode.InnerText);
                                        // A US region writes the month first here, in the same way
                                        // as the other date fields.
                                        if (DateFormat == "United States")
                                        {
                                            indInvoicesList.ShipDate = objDateTime.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            indInvoicesList.ShipDate = objDateTime.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        indInvoicesList.ShipDate = propListNode.InnerText;
                                    }
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                                {
                                    foreach (XmlNode ShipMethodRefNode in propListNode.ChildNodes)
                                    {
                                        if (ShipMethodRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.ShipMethodFullName = ShipMethodRefNode.InnerText;
                                        }
                                    }
                                }
                                // InnerText returns unescaped text, so an entity such as &amp; in
                                // the memo arrives as a plain ampersand. Line breaks inside the
                                // memo are kept.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                                {
                                    indInvoicesList.Memo = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                                {
                                    foreach (XmlNode ItemSalesTaxRefNode in propListNode.ChildNodes)
                                    {
                                        if (ItemSalesTaxRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.ItemSalesTaxFullName = ItemSalesTaxRefNode.InnerText;
                                        }
                                    }
                                }
                                // The percentage is stored as text and not converted like the
                                // amounts below, so an unusual value here cannot stop the load.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                                {
                                    indInvoicesList.SalesTaxPercentage = propListNode.InnerText;
                                }
                                // Header amounts are converted with no try/catch, unlike the line
                                // amounts. Text that is not a valid decimal for the invariant
                                // culture makes the whole method throw and loses the load.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                                {
                                    // The invariant culture always uses a dot as the decimal
                                    // separator. For example, 1234.50 converts to 1234.50 on any
                                    // machine, including machines whose own region writes decimals
                                    // with a comma.
                                    indInvoicesList.AppliedAmount = Convert.ToDecimal(propListNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                // An empty BalanceRemaining element reaches Convert.ToDecimal as
                                // an empty string, which raises a FormatException. Nothing here
                                // catches that exception.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                                {
                                    indInvoicesList.BalanceRemaining = Convert.ToDecimal(propListNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode CurrencyRefNode in propListNode.ChildNodes)
                                    {
                                        if (CurrencyRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.CurrencyFullName = CurrencyRefNode.InnerText;
                                        }
                                    }
                                }
                                // ExchangeRate goes through the same invariant conversion. A rate
                                // such as 1.2345 keeps all four decimal places because the target
                                // is a decimal.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                                {
                                    indInvoicesList.ExchangeRate = Convert.ToDecimal(propListNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                                {
                                    indInvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(propListNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                // IsPaid is read back from each returned invoice as text. This
                                // method never compares it with the PaidStatus argument, because
                                // that filter was already passed to the query.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                                {
                                    indInvoicesList.IsPaid = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                                {
                                    foreach (XmlNode CustomerMsgRefNode in propListNode.ChildNodes)
                                    {
                                        if (CustomerMsgRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.CustomerMsgFullName = CustomerMsgRefNode.InnerText;
                                        }
                                    }
                                }
                                // IsToBePrinted, IsToBeEmailed and IsTaxIncluded below are plain
                                // text copies, handled like the other flags.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                                {
                                    indInvoicesList.IsToBePrinted = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                                {
                                    indInvoicesList.IsToBeEmailed = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                                {
                                    indInvoicesList.IsTaxIncluded = propListNode.InnerText;
                                }
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode CustomerSalesTaxCodeRefNode in propListNode.ChildNodes)
                                    {
                                        if (CustomerSalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                        {
                                            indInvoicesList.CustomerSalesTaxCodeFullName = CustomerSalesTaxCodeRefNode.InnerText;
                                        }
                                    }
                                }
                                // SuggestedDiscountAmount has no try/catch, so it follows the same
                                // throw-on-bad-text rule as the other header amounts.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                                {
                                    indInvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(propListNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                // SuggestedDiscountDate is the last header date and follows the
                                // same region order and raw-text fallback as the others.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                                {
                                    try
                                    {
                                        // Parsed with the current culture. Text it cannot read
                                        // falls through to the catch below, which stores the
                                        // element text unchanged.
                                        DateTime objDateTime = Convert.ToDateTime(propListNode.InnerText);

                                        if (DateFormat == "United States")
                                        {
                                            indInvoicesList.SuggestedDiscountDate = objDateTime.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            indInvoicesList.SuggestedDiscountDate = objDateTime.ToString("dd/MM/yyyy");
                                        }

                                    }
                                    catch
                                    {
                                        indInvoicesList.SuggestedDiscountDate = propListNode.InnerText;
                                    }
                                }
                                // At header level the Other element fills Other. Other1 and Other2
                                // are read only inside line elements, where they are stored per
                                // line.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                                {
                                    indInvoicesList.Other = propListNode.InnerText;
                                }
                                // Only the TxnID of a linked transaction is kept. If several
                                // LinkedTxn elements are present, the last one wins.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                                {
                                    foreach (XmlNode LinkedTxnNode in propListNode.ChildNodes)
                                    {
                                        if (LinkedTxnNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                        {
                                            // LinkTxnID holds the ID taken from the linked
                                            // element, not this invoice's own TxnID, which was
                                            // stored separately above.
                                            indInvoicesList.LinkTxnID = LinkedTxnNode.InnerText;
                                        }
                                    }
                                }
                                //New function added for Invoice Line
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    // All fields of one InvoiceLineRet are written to the same
                                    // slot, lineIndex, across the parallel per-line arrays.
                                    // Indexing past an array's length throws.
                                    foreach (XmlNode InvoiceLineRetNode in propListNode.ChildNodes)
                                    {
                                        // Every child of one InvoiceLineRet is written at the same
                                        // lineIndex, which moves only after this loop ends. As a
                                        // result one line's ID, item, quantity, rate, amount and
                                        // dates share one slot across the arrays.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            // Line IDs longer than 36 characters keep only their
                                            // first 36 and are then trimmed. For example, a
                                            // 40-character value keeps characters 0 to 35. Values
                                            // of 36 characters or fewer are stored as they are,
                                            // without trimming.
                                            if (InvoiceLineRetNode.InnerText.Length > 36)
                                            {
                                                // Remove drops everything from index 36 onward, and
                                                // Trim then strips whitespace at both ends of the
                                                // kept part. For example, a 40-character ID whose
                                                // character at index 35 is a space ends up with 35
                                                // characters.
                                                indInvoicesList.TxnLineID[lineIndex] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                                indInvoicesList.TxnLineID[lineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        // For each line, only the item's FullName is kept. The
                                        // item's ListID is not read.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                // If ItemRef holds more than one FullName child, the
                                                // last one in document order fills this line's slot.
                                                if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Item names longer than 159 characters keep the
                                                    // first 159 and are then trimmed. Shorter names are
                                                    // stored untrimmed.
                                                    if (ItemRefNode.InnerText.Length > 159)
                                                    {
                                                        // For example, a 170-character name keeps characters
                                                        // 0 to 158, and any spaces at either end of that
                                                        // piece are then removed.
                                                        indInvoicesList.ItemFullName[lineIndex] = ItemRefNode.InnerText.Remove(159, ItemRefNode.InnerText.Length - 159).Trim();
                                                    }
                                                    else
                                                        indInvoicesList.ItemFullName[lineIndex] = ItemRefNode.InnerText;
                                                }
                                            }
                                        }
                                        // Line descriptions are stored in full, with no length cut
                                        // and no trimming.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                        {
                                            indInvoicesList.Desc[lineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                        {
                                            // A quantity that fails to convert is skipped
                                            // silently, so that slot keeps whatever value it
                                            // already held.
                                            try
                                            {
                                                // On success the decimal goes into this line's slot
                                                // in Quantity. A line with no Quantity element also
                                                // leaves its slot as it was.
                                                indInvoicesList.Quantity[lineIndex] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        // The unit text is stored in UOM at the same slot as the
                                        // line's quantity, so the two can be read together by
                                        // index.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            indInvoicesList.UOM[lineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Only the FullName of OverrideUOMSetRef is stored.
                                                    // A line can therefore carry both its own unit text
                                                    // and an override set name in parallel slots.
                                                    indInvoicesList.OverrideUOMFullName[lineIndex] = ItemRefNode.InnerText;
                                                }
                                            }
                                        }
                                        // Rate and Amount follow the same rule: a conversion
                                        // failure leaves the slot unchanged instead of stopping
                                        // the load.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                        {
                                            try
                                            {
                                                // Uses the same invariant conversion as the header
                                                // amounts, but here a failure is swallowed by the
                                                // empty catch.
                                                indInvoicesList.Rate[lineIndex] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                        {
                                            try
                                            {
                                                // Amount is converted separately from Rate and
                                                // Quantity. One of the three can fail while the
                                                // others are still stored for the same line.
                                                indInvoicesList.Amount[lineIndex] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        // The inventory site is kept per line, so two lines of one
                                        // invoice can carry different sites in their slots.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                        {
                                            foreach (XmlNode InventorySiteRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (InventorySiteRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    indInvoicesList.InventorySiteRefFullName[lineIndex] = InventorySiteRefNode.InnerText;
                                                }
                                            }
                                        }
                                        // Service dates use the same region-based format as the
                                        // header dates and fall back to the raw text when parsing
                                        // fails.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            try
                                            {
                                                // Parsed with the current culture, as for the header
                                                // dates.
                                                DateTime objDateTime = Convert.ToDateTime(InvoiceLineRetNode.InnerText);
                                                if (DateFormat == "United States")
                                                {
                                                    // A US region writes month first into this line's
                                                    // ServiceDate slot.
                                                    indInvoicesList.ServiceDate[lineIndex] = objDateTime.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    indInvoicesList.ServiceDate[lineIndex] = objDateTime.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                // After a failed parse this slot holds the raw text
                                                // of the service date.
                                                indInvoicesList.ServiceDate[lineIndex] = InvoiceLineRetNode.InnerText;
                                            }
                                        }
                                        // This line-level SalesTaxCodeRef is distinct from the
                                        // header's CustomerSalesTaxCodeRef. Its FullName goes into
                                        // SalesTaxCodeFullName at lineIndex.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    indInvoicesList.SalesTaxCodeFullName[lineIndex] = SalesTaxCodeRefNode.InnerText;
                                                }
                                            }
                                        }
                                        // Other1 and Other2 are copied as plain text into this
                                        // line's slot, with no conversion.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                        {
                                            indInvoicesList.Other1[lineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                        {
                                            indInvoicesList.Other2[lineIndex] = InvoiceLineRetNode.InnerText;
                                        }

                                    }
                                    //Increment the index variable
                                    lineIndex++;
                                }

                                // A group element fills the Group-prefixed header arrays at
                                // grouplineIndex. Its nested InvoiceLineRet children fill the
                                // GroupLine-prefixed arrays.
                                if (propListNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                                {
                                    // grouplineIndex1 carries on across the groups of this invoice,
                                    // so nested lines are numbered across all of its groups.
                                    foreach (XmlNode InvoiceLineRetNode in propListNode.ChildNodes)
                                    {
                                        // These children belong to the group element itself. The
                                        // ID, item group, description, quantity, unit and print
                                        // flag read here describe the group header and all go into
                                        // slot grouplineIndex.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            // Group line IDs are cut to 36 characters in the same
                                            // way as ordinary line IDs.
                                            if (InvoiceLineRetNode.InnerText.Length > 36)
                                            {
                                                indInvoicesList.GroupTxnLineID[grouplineIndex] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                            }
                                            else
                                                indInvoicesList.GroupTxnLineID[grouplineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        // A group takes its name from ItemGroupRef rather than
                                        // ItemRef, and that name is stored without the
                                        // 159-character cut applied to ordinary line items.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                {
                                                    // ItemGroupFullName at this slot pairs with
                                                    // GroupTxnLineID and GroupDesc at the same slot for
                                                    // the same group.
                                                    indInvoicesList.ItemGroupFullName[grouplineIndex] = ItemRefNode.InnerText;
                                                }
                                            }
                                        }
                                        // This loop sees only the group's direct children, so this
                                        // Desc is the group's own description. A Desc inside a
                                        // nested line is handled further down and goes to
                                        // GroupLineDesc instead.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                        {
                                            indInvoicesList.GroupDesc[grouplineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        // Group quantity uses the same silent skip on a failed
                                        // conversion as line quantity.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                        {
                                            try
                                            {
                                                indInvoicesList.GroupQuantity[grouplineIndex] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            indInvoicesList.GroupUOM[grouplineIndex] = InvoiceLineRetNode.InnerText;
                                        }
                                        // The print flag is kept as text, with one entry per
                                        // group.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                        {
                                            indInvoicesList.IsPrintItemsInGroup[grouplineIndex] = InvoiceLineRetNode.InnerText;
                                        }

                                        // Each nested InvoiceLineRet inside the group takes one
                                        // slot in the GroupLine arrays. The group's own header
                                        // fields are read from the sibling elements above.
                                        if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                        {
                                            // Nested lines read every tag that a top-level line
                                            // reads except InventorySiteRef. Their item names are
                                            // stored without the 159-character cut.
                                            foreach (XmlNode InvoicelineNode in InvoiceLineRetNode.ChildNodes)
                                            {
                                                // Every value read in this innermost loop lands at
                                                // the same grouplineIndex1 slot, which moves only
                                                // after the nested line is finished.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                                {
                                                    // Nested line IDs follow the same 36-character
                                                    // cut-and-trim rule.
                                                    if (InvoicelineNode.InnerText.Length > 36)
                                                    {
                                                        indInvoicesList.GroupLineTxnLineID[grouplineIndex1] = InvoicelineNode.InnerText.Remove(36, InvoicelineNode.InnerText.Length - 36).Trim();
                                                    }
                                                    else
                                                        indInvoicesList.GroupLineTxnLineID[grouplineIndex1] = InvoicelineNode.InnerText;
                                                }
                                                // As with top-level lines, only the item's FullName
                                                // is kept for a nested line.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemRefNode in InvoicelineNode.ChildNodes)
                                                    {
                                                        if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            indInvoicesList.GroupLineItemFullName[grouplineIndex1] = ItemRefNode.InnerText;
                                                        }
                                                    }
                                                }
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                                {
                                                    indInvoicesList.GroupLineDesc[grouplineIndex1] = InvoicelineNode.InnerText;
                                                }
                                                // As with ordinary lines, a nested quantity, rate or
                                                // amount that does not convert is skipped silently.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                                {
                                                    try
                                                    {
                                                        // A nested quantity that converts successfully goes
                                                        // into GroupLineQuantity at this nested line's slot.
                                                        indInvoicesList.GroupLineQuantity[grouplineIndex1] = Convert.ToDecimal(InvoicelineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                                {
                                                    indInvoicesList.GroupLineUOM[grouplineIndex1] = InvoicelineNode.InnerText;
                                                }
                                                // From the override reference only FullName is
                                                // stored, in GroupLineOverrideUOM.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemRefNode in InvoicelineNode.ChildNodes)
                                                    {
                                                        if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            indInvoicesList.GroupLineOverrideUOM[grouplineIndex1] = ItemRefNode.InnerText;
                                                        }
                                                    }
                                                }
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                                {
                                                    try
                                                    {
                                                        indInvoicesList.GroupLineRate[grouplineIndex1] = Convert.ToDecimal(InvoicelineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                                {
                                                    try
                                                    {
                                                        indInvoicesList.GroupLineAmount[grouplineIndex1] = Convert.ToDecimal(InvoicelineNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }

                                                // Nested service dates use the same region-based
                                                // format and the same raw-text fallback.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                                {
                                                    try
                                                    {
                                                        // Parsed with the current culture, exactly as for
                                                        // the other dates.
                                                        DateTime objDateTime = Convert.ToDateTime(InvoicelineNode.InnerText);
                                                        if (DateFormat == "United States")
                                                        {
                                                            indInvoicesList.GroupLineServiceDate[grouplineIndex1] = objDateTime.ToString("MM/dd/yyyy");
                                                        }
                                                        else
                                                        {
                                                            indInvoicesList.GroupLineServiceDate[grouplineIndex1] = objDateTime.ToString("dd/MM/yyyy");
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        indInvoicesList.GroupLineServiceDate[grouplineIndex1] = InvoicelineNode.InnerText;
                                                    }
                                                }
                                                // The nested line's tax code FullName goes into
                                                // GroupLineSalesTaxCodeFullName, separate from the
                                                // top-level SalesTaxCodeFullName array.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode ItemRefNode in InvoicelineNode.ChildNodes)
                                                    {
                                                        if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                        {
                                                            indInvoicesList.GroupLineSalesTaxCodeFullName[grouplineIndex1] = ItemRefNode.InnerText;
                                                        }
                                                    }
                                                }
                                                // Other1 and Other2 from nested lines are written to
                                                // the GroupLine arrays at grouplineIndex1.
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                                {
                                                    indInvoicesList.GroupLineOther1[grouplineIndex1] = InvoicelineNode.InnerText;
                                                }
                                                if (InvoicelineNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                                {
                                                    indInvoicesList.GroupLineOther2[grouplineIndex1] = InvoicelineNode.InnerText;
                                                }
                                            }
                                            // Records which group this nested line belongs to.
                                            // grouplineIndex has not advanced yet for the current
                                            // group, so lines of the first group get 0 and lines
                                            // of the second get 1. For example, a group with two
                                            // lines followed by a group with one line fills slots
                                            // 0, 1 and 2 with group numbers 0, 0 and 1.
                                            indInvoicesList.GroupLineGroupIndex[grouplineIndex1] = grouplineIndex;
                                            //Increment the index variable
                                            grouplineIndex1++;
                                        }

                                    }
                                    // The index advances once per group element, after all of that
                                    // group's nested lines have been read.
                                    grouplineIndex++;
                                }

                            }
                            // The record is added only after all of the invoice's children have
                            // been read. A cancel can therefore never leave a partly filled
                            // invoice in the collection.
                            this.Add(indInvoicesList);
                        }
                        else
                        {
                            // Returning here leaves both loops at once. Invoices added earlier
                            // stay in this collection, and XmlFileData keeps the response text.
                            return null;
                        }
                    }
                    // Clears the parsed document once every invoice has been read. XmlFileData
                    // still holds the raw text.
                    xmlDocument.RemoveAll();
                }

                // Returns the same instance that was filled, including any records from earlier
                // calls.
                return this;
            }
    }
}
