/*
 * Turns an invoice query reply into InvoicesList records held by this collection.
 * PopulateInvoicesList asks a shared helper for the invoices in a date range and loads the reply
 * into an XmlDocument. It then walks each InvoiceRet element, matching child element names against
 * BriveVel.QBInvoicesList names to fill header fields, detail-line arrays and group arrays. Detail
 * lines, groups and lines nested in groups each have their own counter, reset for every invoice,
 * which picks the array slot. The loop reads the cancel flag of a background worker owned by the
 * open TransactionImporter form, so that form must be open for the whole call.
 */
namespace Streams
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using Streams;

    /// <summary>
    /// A collection of invoice records built from one query response. Each call appends to this
    /// same collection.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        /// <summary>
        /// Queries invoices dated from FromDate to ToDate from the named company file and adds one
        /// InvoicesList per InvoiceRet element. Returns null if the user cancels.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string Result = string.Empty;
            // The request name "InvoiceQueryRq", the company file name and both dates go to
            // QBCommonUtilities.GetListFromQuickBook. The text it returns is the only input parsed
            // below. It must either be XML that LoadXml accepts or be empty, which the check
            // further down treats as nothing to load.
            Result = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate);
            // One variable serves every invoice. A new InvoicesList is assigned to it at the start
            // of each loop pass, so a field that one invoice leaves unset is never filled from the
            // invoice before it. The variable has the same name as its type, which C# allows.
            InvoicesList InvoicesList;
            // The worker is taken from the open TransactionImporter form. If that form is not
            // open, the cast yields null and reading the worker throws.
            TransactionImporter.TransactionImporter ex = (TransactionImporter.TransactionImporter)(System.Windows.Forms.Application.OpenForms["TransactionImporter"]);
            // The worker is fetched before the empty-result check, so the TransactionImporter form
            // must be open even when the query returns nothing. Of the worker, only
            // CancellationPending is read here; this method neither reports progress nor starts or
            // stops the worker.
            BackgroundWorker worker = ex.backgroundWorkerQBItemLoader;
            // A new document is built on each call, so nothing parsed by an earlier call is
            // reused. Only the collection itself keeps the records from earlier calls.
            XmlDocument XMLDocument = new XmlDocument();
            // With no resolver, LoadXml fetches no external DTDs or entities named in the
            // response.
            XMLDocument.XmlResolver = null;
            string regionName = string.Empty;
            // The region is read once per call, so all dates in one load use the same format.
            regionName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // An empty result from the query skips parsing and returns the collection unchanged.
            if (Result != string.Empty)
            {
                // LoadXml throws an XmlException on malformed text. That happens before
                // XmlFileData is assigned and before the loop, so a bad reply leaves both
                // XmlFileData and the collection as they were, and the exception leaves the
                // method.
                XMLDocument.LoadXml(Result);
                // Keeps the raw response text. It is stored before parsing begins.
                XmlFileData = Result;
                // GetElementsByTagName matches InvoiceRet elements at any depth, in document
                // order, so records are added in the order the reply lists them. If no element
                // matches, the loop does not run, nothing is added, and the method still returns
                // this instance.
                System.Xml.XmlNodeList QBInvoiceNodeList = XMLDocument.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());
                // Each pass either adds exactly one record or ends the method with null. No path
                // skips an invoice and goes on to the next one.
                foreach (System.Xml.XmlNode QBInvoiceNode in QBInvoiceNodeList)
                {
                    // Cancellation is checked once per invoice, before any of its fields are read.
                    // The invoice being built when the request arrives is finished and added
                    // first.
                    if (!worker.CancellationPending)
                    {
                        // Count is the slot for the next top-level InvoiceLineRet of this invoice.
                        // It is declared inside the pass, so it starts at 0 for each invoice, to
                        // match the new InvoicesList created just below. Each record's detail
                        // arrays are therefore filled from index 0.
                        int Count = 0;
                        // gCount is the slot for the next InvoiceLineGroupRet of this invoice. The
                        // group's own TxnLineID, item name, description, quantity, unit and print
                        // flag are all written at this one index while that group is read.
                        int gCount = 0;
                        // gLCount is the slot for the next InvoiceLineRet nested inside any group
                        // of this invoice. Like the other two counters, it starts again at 0 for
                        // each new invoice. GroupLineGroupIndex ties each of its slots back to a
                        // group.
                        int gLCount = 0;
                        // Initialize the node collection
                        InvoicesList = new InvoicesList();
                        // Each child element is compared against every field name. Order in the
                        // XML does not matter, and a repeated element overwrites the earlier
                        // value.
                        foreach (System.Xml.XmlNode ReturnNode in QBInvoiceNode.ChildNodes)
                        {
                            // ChildNodes lists only direct children, so this matches the invoice's
                            // own TxnID. The TxnID inside a LinkedTxn element sits one level
                            // deeper and goes to LinkTxnID, so it never overwrites this value.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                InvoicesList.TxnID = ReturnNode.InnerText;
                            }
                            // EndsWith is used here, not Equals, so any element name that ends in
                            // "TxnNumber" also fills this field.
                            if (ReturnNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                // The number is kept as text with no conversion, so leading zeros
                                // and any non-digit characters stay as read.
                                InvoicesList.TxnNumber = ReturnNode.InnerText;
                            }
                            // From the customer reference, only ListID and FullName are read. Any
                            // other child of CustomerRef is ignored. The other references below
                            // keep only their FullName child.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        InvoicesList.CustomerListID = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.CustomerFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // If ClassRef has no FullName child, ClassFullName is not assigned for
                            // this invoice. The same holds for each single-name reference that
                            // follows.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.ClassFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The receivables account is stored by its full name only, like the
                            // class and template references.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.ARAccountFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.TemplateFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // In the format strings, "/" stands for the current culture's date
                            // separator, not a literal slash. A culture whose separator is "."
                            // prints 05.03.2014 on the day-first path.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime reads the text with the current culture.
                                    // Empty or unreadable text throws FormatException, and the
                                    // catch below handles it, so a bad date never stops the load.
                                    DateTime dt = Convert.ToDateTime(ReturnNode.InnerText);
                                    // Dates are rewritten by matching the region's English name
                                    // exactly. "United States" gives month first, e.g. 2014-03-05
                                    // becomes 03/05/2014. Any other region gives day first,
                                    // 05/03/2014. The exact English-name string decides the
                                    // choice.
                                    if (regionName == "United States")
                                        InvoicesList.TxnDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesList.TxnDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The fallback keeps the element's text as read. TxnDate can
                                    // therefore hold either the region layout or the reply's own
                                    // layout, and code reading it cannot assume one form.
                                    InvoicesList.TxnDate = ReturnNode.InnerText;
                                }
                            }
                            // The reference number is stored exactly as read. It gets no trimming
                            // and no length cap, unlike line IDs and item names.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                InvoicesList.RefNumber = ReturnNode.InnerText;
                            }
                            // From the billing address, only Addr1, Addr2, City, State, PostalCode
                            // and Country are read. Any other child of BillAddress is passed over.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesList.Addr1 = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesList.Addr2 = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesList.City = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesList.State = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesList.PostalCode = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesList.Country = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The same six child names as the billing address are matched here,
                            // but they fill the Ship fields. BillAddress and ShipAddress therefore
                            // never write to each other's fields.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvoicesList.shipAddr1 = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvoicesList.ShipAddr2 = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvoicesList.ShipCity = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvoicesList.ShipState = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvoicesList.ShipPostalCode = nodeRet.InnerText;
                                    }
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvoicesList.ShipCountry = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The pending flag is stored as the element's text and is not
                            // converted to a bool. IsFinanceCharge, IsPaid, IsToBePrinted,
                            // IsToBeEmailed and IsTaxIncluded below are handled the same way.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                InvoicesList.ISPending = ReturnNode.InnerText;
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                InvoicesList.IsFinanceCharge = ReturnNode.InnerText;
                            }
                            // The purchase order number is kept as raw text, like RefNumber.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                InvoicesList.PONumber = ReturnNode.InnerText;
                            }
                            // The terms reference keeps only its FullName child.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.TermsFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // Due dates follow the same rule as TxnDate. They are parsed with the
                            // current culture, written month first only when the region is named
                            // "United States", and kept as raw text when parsing throws.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(ReturnNode.InnerText);
                                    if (regionName == "United States")
                                        InvoicesList.DueDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesList.DueDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesList.DueDate = ReturnNode.InnerText;
                                }
                            }
                            // The sales representative is stored by full name only.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.SalesRepFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // FOB is kept as raw text.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                InvoicesList.FOB = ReturnNode.InnerText;
                            }
                            // This follows the same date rule. For example, an empty ShipDate
                            // element throws FormatException in Convert.ToDateTime, and the catch
                            // then sets ShipDate to the empty string.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(ReturnNode.InnerText);
                                    if (regionName == "United States")
                                        InvoicesList.ShipDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesList.ShipDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesList.ShipDate = ReturnNode.InnerText;
                                }
                            }
                            // Only the shipping method's FullName child is read.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.ShipMethodFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The memo's whole InnerText is kept, including any text from nested
                            // elements, joined as InnerText returns it.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                InvoicesList.Memo = ReturnNode.InnerText;
                            }
                            // The sales tax item reference keeps only its FullName child.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.ItemSalesTaxFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The tax percentage stays text, unlike the money fields below, which
                            // go through Convert.ToDecimal. A value such as "7.5" is stored as
                            // those characters.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                InvoicesList.SalesTaxPercentage = ReturnNode.InnerText;
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // Unlike the line-level amounts, this conversion has no try/catch.
                                // Text that is not a decimal throws and ends the whole load. The
                                // same is true for the other header decimals.
                                InvoicesList.AppliedAmount = Convert.ToDecimal(ReturnNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // Parsing with the invariant culture means "1234.50" reads as 1234.50
                            // whatever the user's locale.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                InvoicesList.BalanceRemaining = Convert.ToDecimal(ReturnNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The currency is stored by full name only.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.CurrencyFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The rate is held as a decimal, so a value such as "1.2345" keeps all
                            // four places exactly.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                InvoicesList.ExchangeRate = Convert.ToDecimal(ReturnNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The home-currency balance is stored as the reply gives it. It is not
                            // computed from BalanceRemaining and ExchangeRate.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                InvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(ReturnNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                InvoicesList.IsPaid = ReturnNode.InnerText;
                            }
                            // The customer message reference keeps only its FullName child.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.CustomerMsgFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                InvoicesList.IsToBePrinted = ReturnNode.InnerText;
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                InvoicesList.IsToBeEmailed = ReturnNode.InnerText;
                            }
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                InvoicesList.IsTaxIncluded = ReturnNode.InnerText;
                            }
                            // This is the invoice-level tax code. Each detail line's own code goes
                            // to the SalesTaxCodeFullName array instead.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvoicesList.CustomerSalesTaxCodeFullName = nodeRet.InnerText;
                                    }
                                }
                            }
                            // The suggested discount amount uses the same invariant-culture parse,
                            // with no catch, as the other header amounts.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                InvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(ReturnNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The suggested discount date follows the same parse-then-reformat
                            // rule, with raw text kept on failure.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime dt = Convert.ToDateTime(ReturnNode.InnerText);
                                    if (regionName == "United States")
                                        InvoicesList.SuggestedDiscountDate = dt.ToString("MM/dd/yyyy");
                                    else
                                        InvoicesList.SuggestedDiscountDate = dt.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    InvoicesList.SuggestedDiscountDate = ReturnNode.InnerText;
                                }
                            }
                            // Other holds one header-level text. The line-level Other1 and Other2
                            // are separate arrays.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                InvoicesList.Other = ReturnNode.InnerText;
                            }
                            // Only the TxnID of a linked transaction is kept. When there are
                            // several LinkedTxn elements, the last one wins.
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Within LinkedTxn, only TxnID children are matched. Any other
                                // child, such as an amount or type, is passed over.
                                foreach (System.Xml.XmlNode nodeRet in ReturnNode.ChildNodes)
                                {
                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        InvoicesList.LinkTxnID = nodeRet.InnerText;
                                    }
                                }
                            }
                            //Invoice lines
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Each field of the line is written at index Count. The arrays on
                                // InvoicesList must already be large enough for the number of
                                // lines in the invoice.
                                foreach (System.Xml.XmlNode childInvoiceLinesNode in ReturnNode.ChildNodes)
                                {
                                    if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36, then trimmed. For example, a 40-character ID
                                        // keeps characters 0 to 35. IDs of 36 or fewer characters
                                        // are stored exactly as read.
                                        if (childInvoiceLinesNode.InnerText.Length > 36)
                                            InvoicesList.TxnLineID[Count] = childInvoiceLinesNode.InnerText.Remove(36, childInvoiceLinesNode.InnerText.Length - 36).Trim();
                                        else
                                            InvoicesList.TxnLineID[Count] = childInvoiceLinesNode.InnerText;
                                    }
                                    // This starts an if/else-if chain that is separate from the
                                    // TxnLineID check above. A node named TxnLineID is tested
                                    // against the chain too but matches none of its branches.
                                    if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        // Within ItemRef only FullName is read. Any ListID child
                                        // is ignored, so detail lines carry the item's name and no
                                        // ID.
                                        foreach (System.Xml.XmlNode nodeRet in childInvoiceLinesNode.ChildNodes)
                                        {
                                            if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names longer than 159 characters are cut
                                                // to 159 and trimmed. Shorter names are stored
                                                // unchanged. Only detail lines apply this limit;
                                                // group and group-line item names are stored at full
                                                // length.
                                                if (nodeRet.InnerText.Length > 159)
                                                    InvoicesList.ItemFullName[Count] = nodeRet.InnerText.Remove(159, nodeRet.InnerText.Length - 159).Trim();
                                                else
                                                    InvoicesList.ItemFullName[Count] = nodeRet.InnerText;
                                            }
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        // Descriptions are stored at full length. Only the line ID
                                        // and the item name have length caps.
                                        InvoicesList.Desc[Count] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If the text is not a decimal, the empty catch drops
                                            // the exception and Quantity[Count] is not written.
                                            // The other fields of the line are still read.
                                            InvoicesList.Quantity[Count] = Convert.ToDecimal(childInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        // The UnitOfMeasure element fills the array named UOM,
                                        // stored as text.
                                        InvoicesList.UOM[Count] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode nodeRet in childInvoiceLinesNode.ChildNodes)
                                        {
                                            if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Only the full name of the override unit set is
                                                // kept, at the same slot as the line.
                                                InvoicesList.OverrideUOMFullName[Count] = nodeRet.InnerText;
                                            }
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // A rate that fails to parse is skipped the same way
                                            // as quantity, and the line is still read.
                                            InvoicesList.Rate[Count] = Convert.ToDecimal(childInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Amount is stored as the reply gives it and is not
                                            // computed from Quantity times Rate. For example,
                                            // Quantity 2, Rate 10.00 and Amount 19.00 stores
                                            // 19.00.
                                            InvoicesList.Amount[Count] = Convert.ToDecimal(childInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        // The inventory site is read only for top-level detail
                                        // lines. Lines nested in a group have no matching branch.
                                        foreach (System.Xml.XmlNode nodeRet in childInvoiceLinesNode.ChildNodes)
                                        {
                                            if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.InventorySiteRefFullName[Count] = nodeRet.InnerText;
                                            }
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates use the same region rule as the header
                                            // dates but are written into the array slot for this
                                            // line.
                                            DateTime dt = Convert.ToDateTime(childInvoiceLinesNode.InnerText);
                                            if (regionName == "United States")
                                                InvoicesList.ServiceDate[Count] = dt.ToString("MM/dd/yyyy");
                                            else
                                                InvoicesList.ServiceDate[Count] = dt.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            InvoicesList.ServiceDate[Count] = childInvoiceLinesNode.InnerText;
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode nodeRet in childInvoiceLinesNode.ChildNodes)
                                        {
                                            if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // The line's tax code full name goes to
                                                // SalesTaxCodeFullName at Count, separate from the
                                                // invoice-level CustomerSalesTaxCodeFullName.
                                                InvoicesList.SalesTaxCodeFullName[Count] = nodeRet.InnerText;
                                            }
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        // Other1 and Other2 are kept as raw text at this line's
                                        // slot.
                                        InvoicesList.Other1[Count] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        InvoicesList.Other2[Count] = childInvoiceLinesNode.InnerText;
                                    }
                                }
                                // Count advances once per InvoiceLineRet element, so every field
                                // of one detail line shares the same array slot. It starts at 0
                                // for each invoice, so the first line goes to index 0.
                                Count += 1;
                            }
                            // Invoice group lines
                            if (ReturnNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // gLCount carries on across the groups of this invoice. Lines
                                // inside the second group therefore follow those of the first group
                                // in the GroupLine arrays.
                                // Group-level fields use gCount. Lines nested inside the group use
                                // gLCount.
                                foreach (System.Xml.XmlNode childInvoiceLinesNode in ReturnNode.ChildNodes)
                                {
                                    if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // A group's own line ID follows the same 36-character cut
                                        // as detail lines, but it is written into GroupTxnLineID
                                        // at gCount.
                                        if (childInvoiceLinesNode.InnerText.Length > 36)
                                            InvoicesList.GroupTxnLineID[gCount] = childInvoiceLinesNode.InnerText.Remove(36, childInvoiceLinesNode.InnerText.Length - 36).Trim();
                                        else
                                            InvoicesList.GroupTxnLineID[gCount] = childInvoiceLinesNode.InnerText;
                                    }
                                    // A group's item comes from ItemGroupRef, not ItemRef. An
                                    // ItemRef directly under a group matches no branch in this
                                    // chain and is ignored.
                                    if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode nodeRet in childInvoiceLinesNode.ChildNodes)
                                        {
                                            if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvoicesList.ItemGroupFullName[gCount] = nodeRet.InnerText;
                                            }
                                        }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        // The group description is stored at full length at the
                                        // group's slot.
                                        InvoicesList.GroupDesc[gCount] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that is not a decimal is dropped
                                            // silently, leaving GroupQuantity[gCount] unwritten.
                                            InvoicesList.GroupQuantity[gCount] = Convert.ToDecimal(childInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvoicesList.GroupUOM[gCount] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        // The print flag is kept as text at the group's slot, not
                                        // converted to a bool.
                                        InvoicesList.IsPrintItemsInGroup[gCount] = childInvoiceLinesNode.InnerText;
                                    }
                                    else if (childInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Each nested InvoiceLineRet is read much like a top-level
                                        // detail line, but into the GroupLine arrays at gLCount.
                                        // Count is not touched, so nested lines never take
                                        // detail-line slots.
                                        foreach (System.Xml.XmlNode grandchildInvoiceLinesNode in childInvoiceLinesNode.ChildNodes)
                                        {
                                            // Nested line IDs get the same 36-character cut as
                                            // top-level line IDs.
                                            if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                if (grandchildInvoiceLinesNode.InnerText.Length > 36)
                                                    InvoicesList.GroupLineTxnLineID[gLCount] = grandchildInvoiceLinesNode.InnerText.Remove(36, grandchildInvoiceLinesNode.InnerText.Length - 36).Trim();
                                                else
                                                    InvoicesList.GroupLineTxnLineID[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                            }
                                            // Only FullName is read from a nested line's ItemRef,
                                            // with no length limit.
                                            if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (System.Xml.XmlNode nodeRet in grandchildInvoiceLinesNode.ChildNodes)
                                                {
                                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesList.GroupLineItemFullName[gLCount] = nodeRet.InnerText;
                                                    }
                                                }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                InvoicesList.GroupLineDesc[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that fails to parse leaves its
                                                    // slot unwritten, and reading carries on.
                                                    InvoicesList.GroupLineQuantity[gLCount] = Convert.ToDecimal(grandchildInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                InvoicesList.GroupLineUOM[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                // The override unit set full name of a nested line
                                                // goes to GroupLineOverrideUOM.
                                                foreach (System.Xml.XmlNode nodeRet in grandchildInvoiceLinesNode.ChildNodes)
                                                {
                                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesList.GroupLineOverrideUOM[gLCount] = nodeRet.InnerText;
                                                    }
                                                }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested rate follows the same silent-skip rule on
                                                    // bad text.
                                                    InvoicesList.GroupLineRate[gLCount] = Convert.ToDecimal(grandchildInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    // The nested amount is stored as given, like the
                                                    // top-level Amount, with a failed parse skipped.
                                                    InvoicesList.GroupLineAmount[gLCount] = Convert.ToDecimal(grandchildInvoiceLinesNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates follow the same region-based
                                                    // reformatting, with raw text kept when parsing
                                                    // throws.
                                                    DateTime dt = Convert.ToDateTime(grandchildInvoiceLinesNode.InnerText);
                                                    if (regionName == "United States")
                                                        InvoicesList.GroupLineServiceDate[gLCount] = dt.ToString("MM/dd/yyyy");
                                                    else
                                                        InvoicesList.GroupLineServiceDate[gLCount] = dt.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    InvoicesList.GroupLineServiceDate[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                                }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                // This chain has no InventorySiteRef branch, so an
                                                // inventory site on a line inside a group is not
                                                // stored.
                                                foreach (System.Xml.XmlNode nodeRet in grandchildInvoiceLinesNode.ChildNodes)
                                                {
                                                    if (nodeRet.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvoicesList.GroupLineSalesTaxCodeFullName[gLCount] = nodeRet.InnerText;
                                                    }
                                                }
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                // This write goes to the GroupLine Other1 array at
                                                // gLCount, like the nested line's other fields.
                                                InvoicesList.GroupLineOther1[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                            }
                                            else if (grandchildInvoiceLinesNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                // Other2 of a nested line is kept as raw text at
                                                // gLCount.
                                                InvoicesList.GroupLineOther2[gLCount] = grandchildInvoiceLinesNode.InnerText;
                                            }
                                        }
                                        // This records which group the nested line belongs to. For
                                        // example, if group 0 holds two lines and group 1 holds
                                        // one, GroupLineGroupIndex becomes 0, 0, 1 at slots 0, 1,
                                        // 2. It is written after the line's fields and before
                                        // gLCount advances, so it matches that line's slot.
                                        InvoicesList.GroupLineGroupIndex[gLCount] = gCount;
                                        // gLCount advances once per InvoiceLineRet nested in this
                                        // group. TxnLineID, item, description and the other fields
                                        // of one nested line share one slot.
                                        gLCount++;
                                    }
                                }
                                // gCount advances once per InvoiceLineGroupRet element. It is
                                // independent of Count, so detail lines and groups are numbered
                                // separately, each starting at 0.
                                gCount++;
                            }
                        }
                        // Add the node list to Collection
                        this.Add(InvoicesList);
                    }
                    else
                    {
                        // On cancel the method returns null instead of the partial collection.
                        // Invoices added before the cancel are still held in this instance.
                        return null;
                    }
                }
                // Frees the parsed document once all invoices have been read. This runs only when
                // the loop was not cancelled.
                XMLDocument.RemoveAll();
            }
            // Returns this instance. Records from earlier calls are never cleared, so calling the
            // method again appends to the same collection.
            return this;
        }
    }
}
