/*
 * Fetches an invoice query response for a date range and paid status, parses every InvoiceRet
 * element into a new InvoicesList and appends each one to this collection. Each invoice's direct
 * children are walked once. Header fields go into single-value properties. Top-level lines go into
 * parallel arrays indexed by i, line groups into arrays indexed by j, and lines nested inside
 * groups into arrays indexed by k, each tagged with its group's j. Dates are reformatted to suit
 * the machine's region, and amounts are read with the invariant culture. Before each invoice, a
 * background worker on the open TransactionImporter form is checked so the load can stop early and
 * return null.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Xml;

using BriveVel;
using EDI.Constant;
using Streams;

namespace Streams
{
    /// <summary>
    /// Collection of invoices read from a single query response; PopulateInvoicesList adds to this
    /// same instance, so each call appends to whatever earlier calls already loaded.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
        
        /// <summary>
        /// Runs the invoice query for the date range and paid status and turns each InvoiceRet
        /// element into one InvoicesList. Returns this collection, or null as soon as the
        /// background loader reports a cancel, in which case invoices already added stay in the
        /// collection.
        /// </summary>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName,DateTime FromDate,DateTime ToDate,string PaidStatus)
        {
            // s is replaced by whatever the query helper returns, and the emptiness test further
            // down is the only gate between that result and the XML parser. The helper's result
            // alone therefore decides whether any invoice is parsed in this call.
            string s = string.Empty;
            // An empty response string skips all parsing, so the method returns the collection
            // unchanged rather than null.
            s = QBCommonUtilities.GetListFromQuickBookDatePaid("InvoiceQueryRq", QBFileName, FromDate, ToDate, PaidStatus);
            // One variable is reused for every invoice, but a fresh InvoicesList is assigned to it
            // at the start of each invoice. Without that fresh instance, every Add would put the
            // same object in the collection, and each later invoice would overwrite the fields of
            // the earlier ones.
            InvoicesList inovicelist;

            // The cancel flag is read from the main TransactionImporter form's background worker.
            // The cast and the property access both assume that form is open; if it is not,
            // MainForm is null and the access throws.
            TransactionImporter.TransactionImporter MainForm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // The worker reference is read once, before any parsing starts; after that only its
            // CancellationPending flag is consulted. That flag becomes true once CancelAsync has
            // been called on the worker, so cancelling from the form takes effect at the next
            // invoice boundary below.
            System.ComponentModel.BackgroundWorker backgroundWorkerQBItemLoader = MainForm.backgroundWorkerQBItemLoader;

            // The document object is created even when the response is empty. In that case it is
            // never loaded, nothing is read from it, and the method goes straight to returning the
            // collection.
            XmlDocument doc = new XmlDocument();
            // country is read once per call, so every date field of every invoice and line in this
            // response is formatted with the same layout, even if the region setting changes while
            // the loop runs.
            string country = string.Empty;
            // The region's English name chooses the date layout used for every date field below.
            // Only the exact text "United States" gives month-first output; every other region
            // gets day-first. The text of EnglishName follows only the region setting, so a different
            // display language does not change which branch is taken.
            country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            

            // The test compares only against string.Empty. Text made only of whitespace still
            // passes and is handed to LoadXml like any other response text.
            if (s != string.Empty)
            {
                // LoadXml throws on a malformed response, and nothing here catches it, so the
                // exception reaches the caller.
                doc.LoadXml(s);

                // Keeps the raw response text on the instance; it is overwritten on every call
                // that gets a non-empty response.
                XmlFileData = s;
                // GetElementsByTagName searches at every depth, so any InvoiceRet element in the
                // response becomes an invoice, whatever its parent.
                XmlNodeList nList = doc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

                // Invoices are visited in document order, so the collection receives them in the
                // order the response lists them, after any invoices added by earlier calls.
                foreach (XmlNode node in nList)
                {
                    // Cancellation is checked once per invoice, before that invoice is parsed. An
                    // invoice already being parsed is finished and added before the cancel takes
                    // effect.
                    if (backgroundWorkerQBItemLoader.CancellationPending != true)
                    {
                       
                        // i counts the InvoiceLineRet children of this invoice and is the index
                        // into the detail arrays. j counts the InvoiceLineGroupRet children and is
                        // the index into the group arrays. Both restart at zero for each invoice.
                        int i = 0;
                        // j moves on only after a group has been read in full. Every field of one
                        // group therefore shares the same j slot, including fields that appear
                        // after its nested lines.
                        int j = 0;
                        // k also restarts at zero for each invoice, so nested group lines from
                        // different invoices never share a counter. Within one invoice it counts
                        // the nested lines of all groups together rather than restarting per
                        // group.
                        int k = 0;

                        // Any field that the child loop does not find keeps the value InvoicesList
                        // gives it at construction. An invoice without a ShipAddress element, for
                        // example, simply leaves its ship fields at those defaults.
                        inovicelist = new InvoicesList();

                        // Only the direct children of the InvoiceRet are walked here; deeper
                        // elements are reached by the nested loops inside each branch. The tests
                        // are separate if statements rather than an else chain, so each child is
                        // compared against every name. If a name appears twice in one invoice, the
                        // value from the later occurrence is the one kept.
                        foreach (XmlNode Node in node.ChildNodes)
                        {
                            //For Header Part
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                inovicelist.TxnID = Node.InnerText;
                            }
                            // This is the only header test that uses EndsWith rather than Equals,
                            // so any child whose name ends in the TxnNumber text is matched as
                            // well.
                            if (Node.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                inovicelist.TxnNumber = Node.InnerText;
                            }
                            // From the customer reference, both the list ID and the full name are
                            // kept. For every other reference element read below, only the
                            // FullName child is read, and any ListID inside it is ignored.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode CustomerRef in Node.ChildNodes)
                                {
                                    if (CustomerRef.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        inovicelist.CustomerListID = CustomerRef.InnerText;
                                    }
                                    if (CustomerRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.CustomerFullName = CustomerRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode ClassRef in Node.ChildNodes)
                                {
                                    if (ClassRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.ClassFullName = ClassRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRef in Node.ChildNodes)
                                {
                                    if (ARAccountRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.ARAccountFullName = ARAccountRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode TemplateRef in Node.ChildNodes)
                                {
                                    if (TemplateRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.TemplateFullName = TemplateRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                // Because the parse follows the current culture, an ambiguous text
                                // such as 03/05/2014 is read month-first on one machine and
                                // day-first on another. An ISO text such as 2014-03-05 is read the
                                // same way everywhere. Any time of day in the text is dropped by
                                // the date-only output format.
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. If the
                                    // text cannot be parsed, the catch keeps the raw text, so a
                                    // date field can hold either a reformatted date or the
                                    // original value. For example, 2014-03-05 becomes "03/05/2014"
                                    // in the United States branch and "05/03/2014" otherwise.
                                    DateTime dtTxndate = Convert.ToDateTime(Node.InnerText);
                                    // In these custom format strings, the slash is replaced by the
                                    // current culture's date separator. A culture that uses a dot
                                    // therefore turns 2014-03-05 into 05.03.2014 in the day-first
                                    // branch, not 05/03/2014.
                                    if (country == "United States")
                                        inovicelist.TxnDate = dtTxndate.ToString("MM/dd/yyyy");
                                    else
                                        inovicelist.TxnDate = dtTxndate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // The bare catch takes every exception type, so any failure
                                    // while parsing or formatting falls back to storing the
                                    // element's text exactly as received.
                                    inovicelist.TxnDate = Node.InnerText;
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                inovicelist.RefNumber = Node.InnerText;
                            }
                            // Only six address parts are copied from the billing address: Addr1,
                            // Addr2, City, State, PostalCode and Country. Any other child of
                            // BillAddress is skipped without error.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode BillAddress in Node.ChildNodes)
                                {
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        inovicelist.Addr1 = BillAddress.InnerText;
                                    }
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        inovicelist.Addr2 = BillAddress.InnerText;
                                    }
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        inovicelist.City = BillAddress.InnerText;
                                    }
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        inovicelist.State = BillAddress.InnerText;
                                    }
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        inovicelist.PostalCode = BillAddress.InnerText;
                                    }
                                    if (BillAddress.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        inovicelist.Country = BillAddress.InnerText;
                                    }
                                }
                            }
                            // The ship address uses the same child element names as the billing
                            // address but writes to the Ship-prefixed fields. Billing and shipping
                            // values therefore never overwrite each other, even though each branch
                            // tests the same names.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShipAddress in Node.ChildNodes)
                                {
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        inovicelist.shipAddr1 = ShipAddress.InnerText;
                                    }
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        inovicelist.ShipAddr2 = ShipAddress.InnerText;
                                    }
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        inovicelist.ShipCity = ShipAddress.InnerText;
                                    }
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        inovicelist.ShipState = ShipAddress.InnerText;
                                    }
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        inovicelist.ShipPostalCode = ShipAddress.InnerText;
                                    }
                                    if (ShipAddress.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        inovicelist.ShipCountry = ShipAddress.InnerText;
                                    }
                                }
                            }
                            // IsPending, like the other Is flags in this method, is stored as the
                            // raw element text and never converted to bool. Callers see exactly
                            // the text the response contained.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                inovicelist.ISPending = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                inovicelist.IsFinanceCharge = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                inovicelist.PONumber = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRef in Node.ChildNodes)
                                {
                                    if (TermsRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.TermsFullName = TermsRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    // The same parse, reformat and raw-text fallback as TxnDate is
                                    // used for the due date.
                                    DateTime dtDueDate = Convert.ToDateTime(Node.InnerText);
                                    if (country == "United States")
                                        inovicelist.DueDate = dtDueDate.ToString("MM/dd/yyyy");
                                    else
                                        inovicelist.DueDate = dtDueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    inovicelist.DueDate = Node.InnerText;
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SalesRepRef in Node.ChildNodes)
                                {
                                    if (SalesRepRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.SalesRepFullName = SalesRepRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                inovicelist.FOB = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    // The same parse, reformat and raw-text fallback as TxnDate is
                                    // used for the ship date.
                                    DateTime dtShipDate = Convert.ToDateTime(Node.InnerText);
                                    if (country == "United States")
                                        inovicelist.ShipDate = dtShipDate.ToString("MM/dd/yyyy");
                                    else
                                        inovicelist.ShipDate = dtShipDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    inovicelist.ShipDate = Node.InnerText;
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipMethodRef in Node.ChildNodes)
                                {
                                    if (ShipMethodRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.ShipMethodFullName = ShipMethodRef.InnerText;
                                    }
                                }
                            }
                            // Memo is copied in full. The only fields this method cuts to a length
                            // are the three kinds of line ID and the top-level item full name.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                inovicelist.Memo = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ItemSalesTaxRef in Node.ChildNodes)
                                {
                                    if (ItemSalesTaxRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.ItemSalesTaxFullName = ItemSalesTaxRef.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage is kept as text, unlike the header amounts around
                            // it, so no numeric conversion can fail on this field.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                inovicelist.SalesTaxPercentage = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // The header amount conversions have no try block, so non-numeric
                                // text here throws out of the whole load. This differs from the
                                // line amounts below, where failures are ignored.
                                inovicelist.AppliedAmount = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // With the invariant culture, the decimal point is always a dot
                                // whatever the machine's region, so 1234.50 gives 1234.50m. A
                                // comma is read as a thousands separator, so 1234,50 gives 123450
                                // rather than a decimal value.
                                inovicelist.BalanceRemaining = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRef in Node.ChildNodes)
                                {
                                    if (CurrencyRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.CurrencyFullName = CurrencyRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // An empty ExchangeRate element also throws here, because an empty
                                // string is not a valid decimal. The exception ends the whole
                                // load, and the current invoice is not added.
                                inovicelist.ExchangeRate = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                inovicelist.BalanceRemainingInHomeCurrency = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // IsPaid is stored as raw text. The paid filter is applied by the
                            // query itself, not by anything in this parsing loop.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                inovicelist.IsPaid = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgRef in Node.ChildNodes)
                                {
                                    if (CustomerMsgRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.CustomerMsgFullName = CustomerMsgRef.InnerText;
                                    }
                                }
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                inovicelist.IsToBePrinted = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                inovicelist.IsToBeEmailed = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                inovicelist.IsTaxIncluded = Node.InnerText;
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeRef in Node.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        inovicelist.CustomerSalesTaxCodeFullName = CustomerSalesTaxCodeRef.InnerText;
                                    }
                                }
                            }
                            // The suggested discount amount follows the same invariant-culture
                            // conversion as the other header amounts and has no catch, so
                            // unreadable text stops the load.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                inovicelist.SuggestedDiscountAmount = Convert.ToDecimal(Node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    // The same parse, reformat and raw-text fallback as TxnDate is
                                    // used for the suggested discount date.
                                    DateTime dtSuggestedDiscountDate = Convert.ToDateTime(Node.InnerText);
                                    if (country == "United States")
                                        inovicelist.SuggestedDiscountDate = dtSuggestedDiscountDate.ToString("MM/dd/yyyy");
                                    else
                                        inovicelist.SuggestedDiscountDate = dtSuggestedDiscountDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    inovicelist.SuggestedDiscountDate = Node.InnerText;
                                }
                            }
                            // Other is copied as raw text with no length limit. It is a header
                            // field and is separate from the per-line Other1 and Other2 arrays
                            // further below.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                inovicelist.Other = Node.InnerText;
                            }
                            // Each LinkedTxn element overwrites LinkTxnID, so when an invoice
                            // links to several transactions only the last TxnID is kept.
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                // Only the TxnID child of each LinkedTxn is read. Any other
                                // children it has are ignored.
                                foreach (XmlNode LinkedTxn in Node.ChildNodes)
                                {
                                    if (LinkedTxn.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        inovicelist.LinkTxnID = LinkedTxn.InnerText;
                                    }
                                }
                            }

                            //For Detail Part
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Every child of one InvoiceLineRet writes to slot i of the detail
                                // arrays, so one line's values stay at the same index across the
                                // parallel arrays. For example, TxnLineID[1], ItemFullName[1] and
                                // Amount[1] all describe the invoice's second top-level line.
                                foreach (XmlNode InvoiceLineRef in Node.ChildNodes)
                                {
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Line IDs longer than 36 characters are cut to their
                                        // first 36 characters and trimmed. For example, a
                                        // 40-character ID keeps characters 0 to 35. Shorter IDs
                                        // are stored as they are, without trimming.
                                        if (InvoiceLineRef.InnerText.Length>36)
                                            inovicelist.TxnLineID[i] = InvoiceLineRef.InnerText.Remove(36, InvoiceLineRef.InnerText.Length - 36).Trim();
                                        else
                                            inovicelist.TxnLineID[i] = InvoiceLineRef.InnerText;
                                    }
                                    // Only the item's FullName is kept from ItemRef; its list ID
                                    // is not read. The length cut applied to that name is the one
                                    // described below.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (ItemRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are limited to 159 characters in
                                                // the same way as line IDs: a 200-character name
                                                // keeps characters 0 to 158, then is trimmed.
                                                if (ItemRef.InnerText.Length > 159)
                                                    inovicelist.ItemFullName[i] = ItemRef.InnerText.Remove(159, ItemRef.InnerText.Length - 159).Trim();
                                                else
                                                    inovicelist.ItemFullName[i] = ItemRef.InnerText;
                                            }
                                        }
                                    }
                                    // Line descriptions are stored in full, with no length cut,
                                    // unlike the line ID and item name of the same line.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        inovicelist.Desc[i] = InvoiceLineRef.InnerText;
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // If a quantity, rate or amount does not convert, the
                                            // exception is swallowed and that slot keeps whatever
                                            // value InvoicesList gave it at construction.
                                            inovicelist.Quantity[i] = Convert.ToDecimal(InvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The UnitOfMeasure element is stored in the UOM array at the
                                    // same index as the rest of the line.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        inovicelist.UOM[i] = InvoiceLineRef.InnerText;
                                    }
                                    // From the override unit-of-measure set, only its full name is
                                    // kept, in OverrideUOMFullName at this line's index.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode OverrideUOMSetRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (OverrideUOMSetRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                inovicelist.OverrideUOMFullName[i] = OverrideUOMSetRef.InnerText;
                                            }
                                        }
                                    }
                                    // Rate and Amount are each read from the response as given.
                                    // Nothing here derives one from the other or checks that
                                    // quantity times rate equals amount.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            inovicelist.Rate[i] = Convert.ToDecimal(InvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            inovicelist.Amount[i] = Convert.ToDecimal(InvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site is reduced to its full name, stored at
                                    // this line's index.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (InventorySiteRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                inovicelist.InventorySiteRefFullName[i] = InventorySiteRef.InnerText;
                                            }
                                        }
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            // Service dates get the same culture-based parse,
                                            // region-based layout and raw-text fallback as the
                                            // header dates, but per line.
                                            DateTime ServiceDate = Convert.ToDateTime(InvoiceLineRef.InnerText);
                                            if (country == "United States")
                                                inovicelist.ServiceDate[i] = ServiceDate.ToString("MM/dd/yyyy");
                                            else
                                                inovicelist.ServiceDate[i] = ServiceDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            inovicelist.ServiceDate[i] = InvoiceLineRef.InnerText;
                                        }
                                    }
                                    // Only the full name of the line's sales tax code is kept, in
                                    // SalesTaxCodeFullName at this line's index.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (SalesTaxCodeRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                inovicelist.SalesTaxCodeFullName[i] = SalesTaxCodeRef.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 of a top-level line are copied as raw text
                                    // into the detail arrays at i.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        inovicelist.Other1[i] = InvoiceLineRef.InnerText;
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        inovicelist.Other2[i] = InvoiceLineRef.InnerText;
                                    }
                                }
                                // i advances once per InvoiceLineRet, even if the line had none of
                                // the fields above, so array positions stay aligned with the line
                                // order in the XML.
                                i++;
                            }

                            //For SubDetail Part
                            if (Node.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // k indexes the lines nested inside the groups. It carries on from
                                // the previous group, so the lines of a later group follow those of
                                // an earlier group in the GroupLine slots.
                                foreach (XmlNode InvoiceLineRef in Node.ChildNodes)
                                {
                                    // A group's own line ID gets the same 36-character cut as a
                                    // top-level line ID but is stored at j in the group array, so
                                    // it never occupies a slot in the detail arrays.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (InvoiceLineRef.InnerText.Length>36)
                                            inovicelist.GroupTxnLineID[j] = InvoiceLineRef.InnerText.Remove(36, InvoiceLineRef.InnerText.Length - 36).Trim();
                                        else
                                            inovicelist.GroupTxnLineID[j] = InvoiceLineRef.InnerText;
                                    }
                                    // The group's item full name is stored without any length cut,
                                    // unlike the 159-character limit on top-level item names.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (ItemGroupRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                inovicelist.ItemGroupFullName[j] = ItemGroupRef.InnerText;
                                            }
                                        }
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        inovicelist.GroupDesc[j] = InvoiceLineRef.InnerText;
                                    }
                                    // A group quantity that does not convert is ignored in the
                                    // same way as a line quantity, leaving the slot at j at its
                                    // constructed value.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            inovicelist.GroupQuantity[j] = Convert.ToDecimal(InvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        inovicelist.GroupUOM[j] = InvoiceLineRef.InnerText;
                                    }
                                    // IsPrintItemsInGroup is kept as raw text at the group's
                                    // index, like the header Is flags.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        inovicelist.IsPrintItemsInGroup[j] = InvoiceLineRef.InnerText;
                                    }
                                    // A group carries its member lines as nested InvoiceLineRet
                                    // children. These are parsed into the GroupLine arrays, not
                                    // the detail arrays, and they do not advance i.
                                    if (InvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Every child of one nested line writes to slot k. This
                                        // keeps a nested line's ID, item, amounts and date
                                        // together at one index across the GroupLine arrays.
                                        foreach (XmlNode GroupInvoiceLineRef in InvoiceLineRef.ChildNodes)
                                        {
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs use the same 36-character cut as
                                                // top-level line IDs. Nested item names are stored
                                                // without the 159-character limit.
                                                if (GroupInvoiceLineRef.InnerText.Length>36)
                                                    inovicelist.GroupLineTxnLineID[k] = GroupInvoiceLineRef.InnerText.Remove(36, GroupInvoiceLineRef.InnerText.Length - 36).Trim();
                                                else
                                                    inovicelist.GroupLineTxnLineID[k] = GroupInvoiceLineRef.InnerText;
                                            }
                                            // Only the full name is read from a nested line's
                                            // ItemRef, and it is stored as received.
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode GroupLineItemRef in GroupInvoiceLineRef.ChildNodes)
                                                {
                                                    if (GroupLineItemRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        inovicelist.GroupLineItemFullName[k] = GroupLineItemRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                inovicelist.GroupLineDesc[k] = GroupInvoiceLineRef.InnerText;
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that does not convert is
                                                    // skipped, and slot k keeps its constructed value.
                                                    inovicelist.GroupLineQuantity[k] = Convert.ToDecimal(GroupInvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                inovicelist.GroupLineUOM[k] = GroupInvoiceLineRef.InnerText;
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode GroupLineOverrideUOM in GroupInvoiceLineRef.ChildNodes)
                                                {
                                                    if (GroupLineOverrideUOM.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        inovicelist.GroupLineOverrideUOM[k] = GroupLineOverrideUOM.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested line's rate and amount are read
                                                    // independently, with failures ignored, the same as
                                                    // for top-level lines.
                                                    inovicelist.GroupLineRate[k] = Convert.ToDecimal(GroupInvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }

                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    inovicelist.GroupLineAmount[k] = Convert.ToDecimal(GroupInvoiceLineRef.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    // Nested service dates use the same parse, layout
                                                    // and raw-text fallback as top-level service dates.
                                                    DateTime ServiceDate = Convert.ToDateTime(GroupInvoiceLineRef.InnerText);
                                                    if (country == "United States")
                                                        inovicelist.GroupLineServiceDate[k] = ServiceDate.ToString("MM/dd/yyyy");
                                                    else
                                                        inovicelist.GroupLineServiceDate[k] = ServiceDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    inovicelist.GroupLineServiceDate[k] = GroupInvoiceLineRef.InnerText;
                                                }

                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode GroupLineSalesTaxCodeRef in GroupInvoiceLineRef.ChildNodes)
                                                {
                                                    if (GroupLineSalesTaxCodeRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        // Only the tax code's full name is kept for a nested
                                                        // line, at slot k.
                                                        inovicelist.GroupLineSalesTaxCodeFullName[k] = GroupLineSalesTaxCodeRef.InnerText;
                                                    }
                                                }
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                // Inside a group, Other1 and Other2 are written to the
                                                // GroupLine Other1 and Other2 arrays at k, like the
                                                // nested line's other fields.
                                                inovicelist.GroupLineOther1[k] = GroupInvoiceLineRef.InnerText;
                                            }
                                            if (GroupInvoiceLineRef.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                inovicelist.GroupLineOther2[k] = GroupInvoiceLineRef.InnerText;
                                            }
                                        }
                                        // Each nested line records the j of the group it belongs
                                        // to, so a reader can map the flat GroupLine slots back to
                                        // groups. For example, with two lines in the first group
                                        // and one in the second, slots 0, 1 and 2 get group
                                        // indexes 0, 0 and 1.
                                        inovicelist.GroupLineGroupIndex[k] = j;
                                        // k advances once per nested line, in the order the lines
                                        // appear in the XML.
                                        k++;
                                    }
                                }
                                // j advances once per group, after all of that group's nested
                                // lines have been read.
                                j++;
                            }
                        }

                        // The invoice is added only after all of its children have been read. An
                        // exception thrown part-way through an invoice means that invoice is never
                        // added.
                        Add(inovicelist);
                    }
                    else
                    {
                       
                        // Returning here skips clearing the document. XmlFileData still holds this
                        // call's response text, and the invoices added before the cancel remain in
                        // the collection.
                        return null;
                        
                        }
                    }


                // RemoveAll clears the parsed document. The raw response text is still kept in
                // XmlFileData.
                doc.RemoveAll();
                }
          

            // Returns the same collection instance, which now holds any invoices from earlier
            // calls followed by the ones parsed in this call.
            return this;
            }
    }
}
