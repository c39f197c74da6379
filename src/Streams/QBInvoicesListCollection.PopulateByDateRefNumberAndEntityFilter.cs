/*
 * Fetches invoices from QuickBooks with an InvoiceQueryRq limited by a date range, a
 * reference-number range and an entity filter. Each InvoiceRet element of the XML reply becomes
 * one InvoicesList appended to this collection. The single method walks each invoice's children
 * and copies into the item the header fields, the bill and ship addresses, the plain lines and the
 * grouped lines. Line data lands in parallel per-field arrays on the item, indexed by three
 * counters that restart for each invoice. Between invoices it polls a BackgroundWorker owned by
 * the open TransactionImporter form, and a cancel request makes it return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveVel;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Streams
{
    #region InvoicesList

    /// <summary>
    /// This class encapsulates the Invoices fetched from QuickBooks. 
    /// </summary>
    /// <remarks>
    /// Represents the InvoiceRet aggregate of QBXML.
    /// </remarks>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        /// <summary>
        /// Get data from QuickBooks by qbXmlMsgType and store into QBInvoicesListCollection
        /// </summary>
        /// <param name="QBFileName">QuickBooks File Name in which data are stored</param>
        /// <param name="FromDate">Starting date by which data are retrived</param>
        /// <param name="ToDate">End date by which data are retrived</param>
        /// <param name="FromRefnum">Start Ref number by which data are retrived</param>
        /// <param name="ToRefnum">End ref number by which data are retrived</param>
        /// <param name="entityFilter">Filetr of accounts ,name range by which data are retrived</param>
        /// <returns>InvoicesListCollection </returns>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum,
                                                            string entityFilter, bool flag)
        {
            // The reply is the raw QBXML text as one string. An empty string, tested below, means
            // nothing is parsed and this collection is returned unchanged.
            string resXmlOut = string.Empty;
            //If connection to QuickBooks is success then proceed ahead otherwise return NULL InvoicesListCollection
            resXmlOut = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, entityFilter);

            // Reassigned to a fresh object for each InvoiceRet, so no field value carries over
            // from one invoice into the next.
            InvoicesList InvItem;
            // Looks up the open form by the name TransactionImporter through
            // Application.OpenForms. The string indexer yields null when no open form has that
            // name, so the member access on the next line needs that form to be open while this
            // runs.
            TransactionImporter.TransactionImporter transImporter = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            // Only CancellationPending of this worker is read here. The method reports no progress
            // and does nothing else with it, so a cancel has to be requested on the worker by
            // other code.
            BackgroundWorker workerQBLoader = transImporter.backgroundWorkerQBItemLoader;


            // One document holds the whole reply. All invoices are read from it, and it is emptied
            // at the end.
            XmlDocument outputXMLDoc = new XmlDocument();
            string regionName = string.Empty;
            // Read once per call, so every date in one result is formatted the same way.
            // RegionInfo.CurrentRegion follows the thread's current culture, and its English name
            // is compared with the literal United States at each date field below.
            regionName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // On an empty reply nothing is parsed. Control falls through to return this, which
            // keeps whatever the collection already held.
            if (resXmlOut != string.Empty)
            {
                // LoadXml throws on text that is not well-formed XML. There is no catch here, so
                // such an error leaves the method before XmlFileData is set or any invoice is
                // added.
                outputXMLDoc.LoadXml(resXmlOut);
                // Set after a successful load and before any invoice is read, so XmlFileData holds
                // this reply even if a later step throws or the run is cancelled.
                XmlFileData = resXmlOut;
                // GetElementsByTagName searches the whole document at any depth. Every element
                // whose name equals the InvoiceRet value's string is taken, wherever it sits in
                // the reply.
                XmlNodeList InvoiceListXMLList = outputXMLDoc.GetElementsByTagName
                                          (BriveVel.QBInvoicesList.InvoiceRet.ToString());

                // Invoices are read in document order and each one yields one item, so the
                // collection order follows the reply.
                foreach (XmlNode InvoiceNode in InvoiceListXMLList)
                {
                    // Cancellation is checked once per invoice, before any of its fields are read.
                    // An invoice is therefore either fully parsed and added, or not touched at
                    // all.
                    if (!workerQBLoader.CancellationPending)
                    {
                        // count indexes plain InvoiceLineRet lines, groupCount indexes
                        // InvoiceLineGroupRet groups and lineCount indexes lines nested inside
                        // groups. All three restart at zero for each invoice, so slot 0 of every
                        // line array is the first such line of this invoice.
                        int count = 0;
                        int groupCount = 0;
                        int lineCount = 0;
                        // The per-line arrays written below belong to InvoicesList. A slot index
                        // past an array's length throws IndexOutOfRangeException. Outside the try
                        // blocks that throw leaves the method, while inside them the empty catches
                        // swallow it.
                        InvItem = new InvoicesList();
                        //This section is to get value of each attribute
                        foreach (XmlNode childNode in InvoiceNode.ChildNodes)
                        {
                            // Each child is tested against every field name with separate if
                            // statements, not else-if. A child that matches none of them is
                            // skipped. When the same element appears twice, the later value
                            // overwrites the earlier one.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                            {
                                InvItem.TxnID = childNode.InnerText;
                            }
                            // TxnNumber is matched with EndsWith, while the other header fields
                            // use Equals, so any child whose name ends in that text is stored as
                            // the transaction number.
                            if (childNode.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
                            {
                                InvItem.TxnNumber = childNode.InnerText;
                            }
                            // Reference elements are read through their own children. From
                            // CustomerRef both ListID and FullName are kept, and any other child
                            // is ignored. The other ref blocks below keep FullName only.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
                            {
                                foreach (XmlNode custRefNode in childNode.ChildNodes)
                                {
                                    if (custRefNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
                                    {
                                        InvItem.CustomerListID = custRefNode.InnerText;
                                    }

                                    if (custRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.CustomerFullName = custRefNode.InnerText;
                                    }
                                }
                            }
                            // ClassRef, ARAccountRef and TemplateRef follow the same pattern. Only
                            // the FullName child is copied, into a single string field for each
                            // ref.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode classRefNode in childNode.ChildNodes)
                                {


                                    if (classRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.ClassFullName = classRefNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode ARAccountRefNode in childNode.ChildNodes)
                                {
                                    if (ARAccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.ARAccountFullName = ARAccountRefNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode TemplateRefNode in childNode.ChildNodes)
                                {
                                    if (TemplateRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.TemplateFullName = TemplateRefNode.InnerText;
                                    }
                                }
                            }
                            // TxnDate is reformatted rather than copied, so the stored string
                            // depends on the region read at the start of the call.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. Text
                                    // that cannot be parsed throws and is caught below, so an odd
                                    // date never aborts the invoice.
                                    DateTime dtTaxDue = Convert.ToDateTime(childNode.InnerText);
                                    // Only a region English name exactly equal to "United States"
                                    // gives month-first output. Every other region
                                    // gets day-first. For example,
                                    // 5 March 2014 becomes "03/05/2014" in the first case and
                                    // "05/03/2014" otherwise.
                                    if (regionName == "United States")
                                    {
                                        InvItem.TxnDate = dtTaxDue.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvItem.TxnDate = dtTaxDue.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // The fallback keeps the element text exactly as received, so
                                    // TxnDate may hold either a reformatted date or the reply's
                                    // own text.
                                    InvItem.TxnDate = childNode.InnerText;
                                }
                            }
                            // RefNumber is copied as plain text, with no trimming or length limit.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
                            {
                                InvItem.RefNumber = childNode.InnerText;
                            }
                            // Bill address parts go into the plain fields Addr1, Addr2, City,
                            // State, PostalCode and Country. Any other child of BillAddress
                            // matches no branch and is dropped.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
                            {
                                foreach (XmlNode BillAddressNode in childNode.ChildNodes)
                                {
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvItem.Addr1 = BillAddressNode.InnerText;
                                    }
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvItem.Addr2 = BillAddressNode.InnerText;
                                    }
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvItem.City = BillAddressNode.InnerText;
                                    }
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvItem.State = BillAddressNode.InnerText;
                                    }
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvItem.PostalCode = BillAddressNode.InnerText;
                                    }
                                    if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvItem.Country = BillAddressNode.InnerText;
                                    }
                                }
                            }

                            // Uses the same child names as the bill address but writes to the
                            // Ship-prefixed fields, so the two addresses stay apart even though
                            // they share tag names.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
                            {
                                foreach (XmlNode ShipAddressNode in childNode.ChildNodes)
                                {
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
                                    {
                                        InvItem.shipAddr1 = ShipAddressNode.InnerText;
                                    }
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
                                    {
                                        InvItem.ShipAddr2 = ShipAddressNode.InnerText;
                                    }
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
                                    {
                                        InvItem.ShipCity = ShipAddressNode.InnerText;
                                    }
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
                                    {
                                        InvItem.ShipState = ShipAddressNode.InnerText;
                                    }
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
                                    {
                                        InvItem.ShipPostalCode = ShipAddressNode.InnerText;
                                    }
                                    if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
                                    {
                                        InvItem.ShipCountry = ShipAddressNode.InnerText;
                                    }
                                }
                            }

                            // Flags such as IsPending and IsFinanceCharge are kept as the raw
                            // element text, not turned into bool. Callers see whatever text the
                            // reply holds.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
                            {
                                InvItem.ISPending = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                InvItem.IsFinanceCharge = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
                            {
                                InvItem.PONumber = childNode.InnerText;
                            }
                            // Only FullName of the terms reference is kept. No ListID is stored
                            // for terms.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode TermsRefNode in childNode.ChildNodes)
                                {
                                    if (TermsRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.TermsFullName = TermsRefNode.InnerText;
                                    }
                                }
                            }
                            // DueDate uses the same region rule and raw-text fallback as TxnDate.
                            // ShipDate, SuggestedDiscountDate and the per-line service dates below
                            // do the same.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtTaxDue = Convert.ToDateTime(childNode.InnerText);
                                    if (regionName == "United States")
                                    {
                                        InvItem.DueDate = dtTaxDue.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvItem.DueDate = dtTaxDue.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvItem.DueDate = childNode.InnerText;
                                }
                            }
                            // The sales rep is stored by FullName only, like the other single-name
                            // references.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode SalesRepRef in childNode.ChildNodes)
                                {
                                    if (SalesRepRef.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.SalesRepFullName = SalesRepRef.InnerText;
                                    }
                                }
                            }

                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
                            {
                                InvItem.FOB = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtTaxDue = Convert.ToDateTime(childNode.InnerText);
                                    if (regionName == "United States")
                                    {
                                        InvItem.ShipDate = dtTaxDue.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvItem.ShipDate = dtTaxDue.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvItem.ShipDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode ShipMethodRefNode in childNode.ChildNodes)
                                {
                                    if (ShipMethodRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.ShipMethodFullName = ShipMethodRefNode.InnerText;
                                    }
                                }
                            }

                            // Memo is copied as plain text.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
                            {
                                InvItem.Memo = childNode.InnerText;
                            }
                            // ItemSalesTaxRef keeps its FullName only.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode ItemSalesTaxRefNode in childNode.ChildNodes)
                                {
                                    if (ItemSalesTaxRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.ItemSalesTaxFullName = ItemSalesTaxRefNode.InnerText;
                                    }
                                }
                            }
                            // SalesTaxPercentage stays a string, while the money fields after it
                            // are parsed into decimal values.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                InvItem.SalesTaxPercentage = childNode.InnerText;
                            }

                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // There is no try here, unlike the line amounts. A value that
                                // Convert.ToDecimal cannot parse with the invariant culture throws
                                // out of the whole method, and the invoices parsed so far are not
                                // returned.
                                InvItem.AppliedAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // BalanceRemaining, ExchangeRate, BalanceRemainingInHomeCurrency and
                            // SuggestedDiscountAmount are parsed like AppliedAmount, with the
                            // invariant culture and no try. A dot is taken as the decimal
                            // separator whatever the machine locale, so the text 1234.50 gives
                            // 1234.50m.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                InvItem.BalanceRemaining = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // CurrencyRef keeps its FullName only.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode CurrencyRefNode in childNode.ChildNodes)
                                {
                                    if (CurrencyRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.CurrencyFullName = CurrencyRefNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
                            {
                                InvItem.ExchangeRate = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                InvItem.BalanceRemainingInHomeCurrency = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // IsPaid, like the other flags, stays text.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
                            {
                                InvItem.IsPaid = childNode.InnerText;
                            }
                            // Only the FullName of the customer message reference is copied.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode CustomerMsgRefNode in childNode.ChildNodes)
                                {
                                    if (CustomerMsgRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.CustomerMsgFullName = CustomerMsgRefNode.InnerText;
                                    }
                                }
                            }
                            // IsToBePrinted, IsToBeEmailed and IsTaxIncluded are stored as raw
                            // text, with no conversion.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                InvItem.IsToBePrinted = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                InvItem.IsToBeEmailed = childNode.InnerText;
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                InvItem.IsTaxIncluded = childNode.InnerText;
                            }
                            // The customer sales tax code is stored by FullName. The per-line tax
                            // codes are kept separately in the line arrays.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode CustomerSalesTaxCodeRefNode in childNode.ChildNodes)
                                {
                                    if (CustomerSalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                    {
                                        InvItem.CustomerSalesTaxCodeFullName = CustomerSalesTaxCodeRefNode.InnerText;
                                    }
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                InvItem.SuggestedDiscountAmount = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            }
                            // Same region-dependent formatting and raw-text fallback as TxnDate.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime dtTaxDue = Convert.ToDateTime(childNode.InnerText);
                                    if (regionName == "United States")
                                    {
                                        InvItem.SuggestedDiscountDate = dtTaxDue.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        InvItem.SuggestedDiscountDate = dtTaxDue.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    InvItem.SuggestedDiscountDate = childNode.InnerText;
                                }
                            }
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
                            {
                                InvItem.Other = childNode.InnerText;
                            }
                            // Each LinkedTxn element overwrites LinkTxnID. An invoice with several
                            // linked transactions keeps only the TxnID of the last one in the
                            // reply.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode LinkedTxnNode in childNode.ChildNodes)
                                {
                                    if (LinkedTxnNode.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
                                    {
                                        InvItem.LinkTxnID = LinkedTxnNode.InnerText;
                                    }
                                }
                            }
                            #region INVOICE LINE DETAIL
                            // Each InvoiceLineRet writes into slot count of the per-line arrays. A
                            // field missing from a line leaves that slot as InvoicesList set it.
                            // Since count moves once per line, equal indexes across the arrays
                            // always belong to the same line.
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))//For Line details
                            {
                                foreach (XmlNode InvoiceLineRetNode in childNode.ChildNodes)
                                {
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // An ID longer than 36 characters keeps its first 36,
                                        // which are then trimmed of surrounding white space. A
                                        // 40-character value yields its first 36 characters, while
                                        // one of 36 or fewer is stored as is, untrimmed.
                                        if (InvoiceLineRetNode.InnerText.Length > 36)
                                            InvItem.TxnLineID[count] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                        else
                                            InvItem.TxnLineID[count] = InvoiceLineRetNode.InnerText;
                                    }
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                        {
                                            if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names are cut the same way at 159
                                                // characters. A 200-character name keeps characters
                                                // 0 to 158 and is then trimmed, and shorter names
                                                // are stored unchanged.
                                                if (ItemRefNode.InnerText.Length > 159)
                                                    InvItem.ItemFullName[count] = ItemRefNode.InnerText.Remove(159, ItemRefNode.InnerText.Length - 159).Trim();
                                                else
                                                    InvItem.ItemFullName[count] = ItemRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // The line description is stored with no length limit, unlike
                                    // the ID and item name above.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvItem.Desc[count] = InvoiceLineRetNode.InnerText;
                                    }
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        // A quantity that does not parse is swallowed by the empty
                                        // catch, so that slot is not written. Rate and Amount
                                        // below act the same way, unlike the header amounts.
                                        try
                                        {
                                            InvItem.Quantity[count] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The unit of measure is copied as text into the UOM array at
                                    // the line's slot.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvItem.UOM[count] = InvoiceLineRetNode.InnerText;
                                    }
                                    // Only FullName of the override unit set is copied, into
                                    // OverrideUOMFullName at the same slot.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode OverrideUOMSetRefNode in InvoiceLineRetNode.ChildNodes)
                                        {
                                            if (OverrideUOMSetRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvItem.OverrideUOMFullName[count] = OverrideUOMSetRefNode.InnerText;
                                            }
                                        }
                                    }
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            InvItem.Rate[count] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            InvItem.Amount[count] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    // The inventory site is stored by FullName in its own per-line
                                    // array.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode InventorySiteRefNode in InvoiceLineRetNode.ChildNodes)
                                        {
                                            if (InventorySiteRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvItem.InventorySiteRefFullName[count] = InventorySiteRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // The per-line service date follows the TxnDate rule, stored
                                    // at slot count. An unparsable value keeps its raw text.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime dtTaxDue = Convert.ToDateTime(InvoiceLineRetNode.InnerText);
                                            if (regionName == "United States")
                                            {
                                                InvItem.ServiceDate[count] = dtTaxDue.ToString("MM/dd/yyyy");
                                            }
                                            else
                                            {
                                                InvItem.ServiceDate[count] = dtTaxDue.ToString("dd/MM/yyyy");
                                            }
                                        }
                                        catch
                                        {
                                            InvItem.ServiceDate[count] = InvoiceLineRetNode.InnerText;
                                        }
                                    }
                                    // The line's tax code goes to SalesTaxCodeFullName at the
                                    // line's slot. The invoice-level customer code above is
                                    // separate.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineRetNode.ChildNodes)
                                        {
                                            if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvItem.SalesTaxCodeFullName[count] = SalesTaxCodeRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied as text per line.
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                    {
                                        InvItem.Other1[count] = InvoiceLineRetNode.InnerText;
                                    }
                                    if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                    {
                                        InvItem.Other2[count] = InvoiceLineRetNode.InnerText;
                                    }
                                }
                                // count moves once per InvoiceLineRet, whether or not any of its
                                // children matched, so the next plain line always uses the next
                                // slot.
                                count++;
                            }
                            #endregion
                            #region INVOICE LINE GROUPED DETAILS
                            if (childNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))//For Line Group details
                            {
                                // lineCount carries on across the InvoiceLineGroupRet elements of
                                // this invoice. Each group's nested lines therefore follow those of
                                // the earlier groups in the GroupLine arrays.
                                foreach (XmlNode InvoiceLineGroupRetNode in childNode.ChildNodes)
                                {
                                    // Group header fields go to the Group arrays at groupCount.
                                    // The 36-character cut on IDs matches the one used for plain
                                    // lines.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        if (InvoiceLineGroupRetNode.InnerText.Length > 36)
                                            InvItem.GroupTxnLineID[groupCount] = InvoiceLineGroupRetNode.InnerText.Remove(36, InvoiceLineGroupRetNode.InnerText.Length - 36).Trim();
                                        else
                                            InvItem.GroupTxnLineID[groupCount] = InvoiceLineGroupRetNode.InnerText;
                                    }
                                    // The group item's full name is stored without the
                                    // 159-character cut that plain item names get.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode ItemGroupRefNode in InvoiceLineGroupRetNode.ChildNodes)
                                        {
                                            if (ItemGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                            {
                                                InvItem.ItemGroupFullName[groupCount] = ItemGroupRefNode.InnerText;
                                            }
                                        }
                                    }
                                    // The group's own description goes to GroupDesc. Its nested
                                    // lines' descriptions go to GroupLineDesc below.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                    {
                                        InvItem.GroupDesc[groupCount] = InvoiceLineGroupRetNode.InnerText;
                                    }
                                    // As with plain lines, a quantity that does not parse is
                                    // dropped silently and the slot is not written.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            InvItem.GroupQuantity[groupCount] = Convert.ToDecimal(InvoiceLineGroupRetNode.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        InvItem.GroupUOM[groupCount] = InvoiceLineGroupRetNode.InnerText;
                                    }
                                    // IsPrintItemsInGroup is kept per group as raw text.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        InvItem.IsPrintItemsInGroup[groupCount] = InvoiceLineGroupRetNode.InnerText;
                                    }
                                    // A line nested in a group is written to the GroupLine arrays
                                    // at lineCount, never to the plain-line arrays, so plain and
                                    // grouped lines do not share slots.
                                    if (InvoiceLineGroupRetNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))//For Line Group details
                                    {
                                        foreach (XmlNode InvoiceLineRetNode in InvoiceLineGroupRetNode.ChildNodes)
                                        {
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Nested line IDs get the 36-character cut, but
                                                // nested item full names below are stored uncut.
                                                if (InvoiceLineRetNode.InnerText.Length > 36)
                                                    InvItem.GroupLineTxnLineID[lineCount] = InvoiceLineRetNode.InnerText.Remove(36, InvoiceLineRetNode.InnerText.Length - 36).Trim();
                                                else
                                                    InvItem.GroupLineTxnLineID[lineCount] = InvoiceLineRetNode.InnerText;
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode ItemRefNode in InvoiceLineRetNode.ChildNodes)
                                                {
                                                    if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvItem.GroupLineItemFullName[lineCount] = ItemRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
                                            {
                                                InvItem.GroupLineDesc[lineCount] = InvoiceLineRetNode.InnerText;
                                            }
                                            // Quantity, Rate and Amount of nested lines use
                                            // invariant-culture parsing, with empty catches that
                                            // leave the slot unwritten on failure.
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    InvItem.GroupLineQuantity[lineCount] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                InvItem.GroupLineUOM[lineCount] = InvoiceLineRetNode.InnerText;
                                            }
                                            // Only the FullName of the override unit set is kept
                                            // for a nested line.
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode OverrideUOMSetRefNode in InvoiceLineRetNode.ChildNodes)
                                                {
                                                    if (OverrideUOMSetRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvItem.GroupLineOverrideUOM[lineCount] = OverrideUOMSetRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    InvItem.GroupLineRate[lineCount] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    InvItem.GroupLineAmount[lineCount] = Convert.ToDecimal(InvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            // Nested service dates follow the TxnDate rule, stored
                                            // at lineCount.
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime dtTaxDue = Convert.ToDateTime(InvoiceLineRetNode.InnerText);
                                                    if (regionName == "United States")
                                                    {
                                                        InvItem.GroupLineServiceDate[lineCount] = dtTaxDue.ToString("MM/dd/yyyy");
                                                    }
                                                    else
                                                    {
                                                        InvItem.GroupLineServiceDate[lineCount] = dtTaxDue.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                                catch
                                                {
                                                    InvItem.GroupLineServiceDate[lineCount] = InvoiceLineRetNode.InnerText;
                                                }
                                            }
                                            // The nested line's tax code is stored by FullName at
                                            // lineCount.
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineRetNode.ChildNodes)
                                                {
                                                    if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
                                                    {
                                                        InvItem.GroupLineSalesTaxCodeFullName[lineCount] = SalesTaxCodeRefNode.InnerText;
                                                    }
                                                }
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
                                            {
                                                // This writes into the GroupLine Other1 array at
                                                // lineCount, like the nested line's other fields.
                                                InvItem.GroupLineOther1[lineCount] = InvoiceLineRetNode.InnerText;
                                            }
                                            if (InvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
                                            {
                                                // Like Other1 above, this uses lineCount.
                                                InvItem.GroupLineOther2[lineCount] = InvoiceLineRetNode.InnerText;
                                            }
                                        }
                                        // Records which group the nested line belongs to. If group
                                        // 0 holds two lines and group 1 holds one,
                                        // GroupLineGroupIndex gets 0, 0 and 1 in slots 0 to 2,
                                        // lineCount ends at 3 and groupCount at 2.
                                        InvItem.GroupLineGroupIndex[lineCount] = groupCount;
                                        // lineCount advances per nested line, across all groups of
                                        // the invoice.
                                        lineCount++;
                                    }
                                }
                                // groupCount moves only after all children of a group are read.
                                // Every nested line tagged above carries this group's index, and
                                // the next group gets the next one.
                                groupCount++;
                            }
                            #endregion
                        }
                        // Appended to this collection. Nothing here clears it first, so a second
                        // call on the same instance adds to the invoices it already holds.
                        this.Add(InvItem);
                    }
                    else
                    {
                        // On cancel the method returns null at once. Invoices added before the
                        // check stay in this collection, and the RemoveAll call below is skipped.
                        return null;
                    }
                }
                // Drops all loaded nodes from the document once every invoice has been copied into
                // its item.
                outputXMLDoc.RemoveAll();
            }
            // Returns this same instance, not a new collection. It holds both earlier contents and
            // the invoices added in this call.
            return this;
        }
    }
    #endregion
}
