/*
 * Sends one invoice query for a date range and a reference-number range, then turns the XML reply
 * into InvoicesList records that are appended to this collection. The reply text is loaded into an
 * XmlDocument, and every InvoiceRet element is visited in document order. Each direct child of an
 * invoice is matched by name against QBInvoicesList values to fill header fields, per-line arrays
 * and group arrays. Three counters, reset for each invoice, decide which array slot a line or
 * group lands in. A background worker taken from the open TransactionImporter form is polled
 * between invoices so the user can cancel, dates are reformatted by region, and amounts are parsed
 * with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using EDI.Constant;
using Streams;
using BriveVel;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Streams
{
    /// <summary>
    /// This collection holds one InvoicesList per InvoiceRet element returned by the invoice query.
    /// The method fills the collection and returns it.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {
		/// <summary>
		/// Sends an InvoiceQueryRq for the given date and reference-number range, then builds one
		/// record per returned invoice. It returns null if the user cancels the background worker
		/// partway through.
		/// </summary>
		public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, System.DateTime FromDate, System.DateTime ToDate, string FromRefnum, 
		string ToRefnum)
        {
            // The reply is compared against the empty string below. A reply with no characters
            // skips all parsing, and any other reply goes to LoadXml.
            string resp = string.Empty;
            // The request name, file name and both ranges are passed on unchanged. The string that
            // comes back is the only data the rest of the method reads.
            resp = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // One variable is reused across the loop, but it is given a new object for every
            // invoice. Each call to Add therefore receives a distinct record, and no invoice's
            // fields are shared with another's.
            InvoicesList objInvoicesList; //Create an instance of InvoicesList object
            // The background worker is taken from the open TransactionImporter form. This lookup
            // assumes that form is open; the cast and the field access depend on it.
            TransactionImporter.TransactionImporter Frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only the worker reference is taken from the form. Its CancellationPending flag is
            // the single cancellation signal the invoice loop reads.
            BackgroundWorker worker = Frm.backgroundWorkerQBItemLoader;
            // The document is created even when the reply is empty. It is loaded only inside the
            // non-empty branch.
            XmlDocument outputXMLDoc = new XmlDocument();// create a xml document
            // The region name starts empty and is filled on the next line. Every date comparison
            // in the method uses this one captured value, so a region change during the run has no
            // effect on it.
            string CurrentRegion = string.Empty;
            // The region's English name is read once, before the loop. All date fields in this call
            // are formatted by that one value.
            CurrentRegion = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // An empty response skips all parsing, and the method returns this collection
            // unchanged.
            if (resp != string.Empty)
            {
                // LoadXml throws XmlException for text that is not well-formed XML. The exception
                // is not caught here, so it leaves the method before XmlFileData is set and before
                // any record is added.
                outputXMLDoc.LoadXml(resp);// load response string into xml document
                // The raw response text is kept in XmlFileData after it loads successfully as XML.
                XmlFileData = resp; // assign xml data string in xmlFileData public variable
                // GetElementsByTagName searches the whole document, so every InvoiceRet element at
                // any depth becomes one record, in document order.
                XmlNodeList nodeListCustomerRet = outputXMLDoc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString()); // create a nodelist from xml doc
                // The node list is live, but the document is not changed until the loop ends, so
                // the iteration sees the same InvoiceRet elements from start to finish. When there
                // are no matches, no records are added and the collection is returned as it was.
                foreach (XmlNode nodeCustomerRet in nodeListCustomerRet)
                {
                    // Cancellation is checked only between invoices, not while one invoice is
                    // being read. Once the user cancels, the method returns null instead of the
                    // collection. Invoices already added stay in this collection, but the caller
                    // does not receive it.
                    if (!worker.CancellationPending)
                    {
                        // Both counters are reset for each invoice, so every InvoicesList record
                        // indexes its own line and group arrays from zero.
                        int txnLineCounter = 0; int txnGroupCounter = 0;
                        // This third counter indexes lines nested inside groups. It is reset for
                        // each invoice, like the other two counters.
                        int txnLineCounter2 = 0;
                        // Every field the loop below does not find keeps the value the new record
                        // starts with. Nothing in this method clears or defaults a field that is
                        // missing from the reply.
                        objInvoicesList = new InvoicesList();//create instance in memory to hold the data each time you iterate to new record
                        // Each child is tested against every field name in turn. When a name
                        // repeats, the last occurrence wins for single-value fields.
                        foreach (XmlNode nodeDataExt1 in nodeCustomerRet.ChildNodes)// read data from xml node
                        {
                            #region TxnID
							// Only direct children of InvoiceRet are compared here. The TxnID
							// inside a LinkedTxn element is one level deeper, so it never reaches
							// this test and cannot overwrite the invoice's own ID.
							if (nodeDataExt1.Name.Equals(QBInvoicesList.TxnID.ToString()))
                            {
                                // InnerText joins the text of all descendants, so a leaf element
                                // yields its text as it is. An empty element yields an empty
                                // string rather than null.
                                objInvoicesList.TxnID = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region TxnNumber
                            // This match uses EndsWith, not Equals. Any child whose name ends in
                            // the TxnNumber text is taken, and a later match overwrites an earlier
                            // one.
                            if (nodeDataExt1.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                            {
                                // The transaction number is kept as text with no numeric
                                // conversion, so any formatting in the reply, such as leading
                                // zeros, is kept.
                                objInvoicesList.TxnNumber = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region CustomerReferance
                            // The customer reference is the only header reference that keeps its
                            // ListID as well as its FullName. The other header references below
                            // copy only FullName.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                            {
                                // Within a reference element, only the ListID and FullName
                                // children are copied, and a later duplicate overwrites an earlier
                                // one.
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    // ListID and FullName are tested separately, so a reference
                                    // that holds both fills both fields in one pass over its
                                    // children.
                                    if (nodeListID.Name.Equals(QBInvoicesList.ListID.ToString()))
                                    {
                                        objInvoicesList.CustomerListID = nodeListID.InnerText;
                                    }
                                    // A FullName without a ListID still fills CustomerFullName,
                                    // and CustomerListID then keeps its starting value.
                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.CustomerFullName = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region ClassReference
                            // Only the class FullName is copied, and a ListID child of this
                            // reference is ignored.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                            {
                                foreach (XmlNode nodeClassFullName in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeClassFullName.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.ClassFullName = nodeClassFullName.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region ARAccountReference
                            // The receivables account is taken by FullName only, in the same way
                            // as the class reference above.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                            {
                                foreach (XmlNode nodeARAccountFullName in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeARAccountFullName.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.ARAccountFullName = nodeARAccountFullName.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region TemplateReference
                            // The template is also read by FullName only. If the reference has no
                            // FullName child, TemplateFullName keeps the value the new record
                            // started with.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                            {
                                foreach (XmlNode nodeTemplateFullName in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeTemplateFullName.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.TemplateFullName = nodeTemplateFullName.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region Txndate
                            // The transaction date is one of several date fields. Each of them
                            // uses the same steps: parse the text, format it by region, and fall
                            // back to the raw text.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime reads the text under the current thread
                                    // culture. Text in year-month-day form with dashes parses to
                                    // the same date under common cultures, while other numeric
                                    // forms are read in the current culture's order.
                                    DateTime TransDate = Convert.ToDateTime(nodeDataExt1.InnerText);
                                    // The date text is parsed with Convert.ToDateTime under the
                                    // current culture. It is then written month-first only when
                                    // the region's English name is exactly "United States", and
                                    // day-first for every other region. A parse failure keeps the
                                    // raw text instead, so the field is never left empty because
                                    // of a bad date.
                                    if (CurrentRegion == "United States")
                                        objInvoicesList.TxnDate = TransDate.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.TxnDate = TransDate.ToString("dd/MM/yyyy");

                                }
                                catch
                                {
                                    // The raw text is kept when the date cannot be parsed, so the
                                    // record still carries the value that was read.
                                    objInvoicesList.TxnDate = nodeDataExt1.InnerText;
                                }
                            }
                            #endregion
                            #region RefNumber
                            // The reference number is copied as text with no trimming or length
                            // limit, unlike the line IDs and item names further down.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                            {
                                objInvoicesList.RefNumber = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region BILLING ADDRESS
                            // The billing address takes only the Addr1, Addr2, City, State,
                            // PostalCode and Country children. Any other address lines are
                            // ignored.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                            {
                                // An address child that is not present leaves the matching field
                                // as the new record had it. Nothing here clears or defaults an
                                // address field.
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeListID.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        objInvoicesList.Addr1 = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        objInvoicesList.Addr2 = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        objInvoicesList.City = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        objInvoicesList.State = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        objInvoicesList.PostalCode = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        objInvoicesList.Country = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region Ship ADDRESS
                            // The shipping address reads the same child names as the billing
                            // address and stores them in the Ship fields.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                            {
                                // Ship lines fill their own fields, so an invoice with both
                                // addresses keeps them apart. The billing fields are never touched
                                // in this branch.
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeListID.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                    {
                                        objInvoicesList.shipAddr1 = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                    {
                                        objInvoicesList.ShipAddr2 = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.City.ToString()))
                                    {
                                        objInvoicesList.ShipCity = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.State.ToString()))
                                    {
                                        objInvoicesList.ShipState = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                    {
                                        objInvoicesList.ShipPostalCode = nodeListID.InnerText;
                                    }
                                    if (nodeListID.Name.Equals(QBInvoicesList.Country.ToString()))
                                    {
                                        objInvoicesList.ShipCountry = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region IsPending
                            // Flag values such as IsPending are stored as the reply's text, for
                            // example true or false, with no conversion to bool.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsPending.ToString()))
                            {
                                objInvoicesList.ISPending = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region IsFinanceCharge
                            // IsFinanceCharge is also kept as text, so code that compares it must
                            // match the reply's exact spelling and case.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                            {
                                objInvoicesList.IsFinanceCharge = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region PONumber
                            // The purchase order number is copied as text, with no length check.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.PONumber.ToString()))
                            {
                                objInvoicesList.PONumber = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region Terms
                            // The terms reference contributes only its FullName, and any ListID
                            // inside it is ignored.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                            {
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.TermsFullName = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region DueDate
                            // The due date is parsed and formatted separately from the transaction
                            // date, so a bad due date has no effect on TxnDate.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.DueDate.ToString()))
                            {
                                try
                                {
                                    DateTime dueDate = Convert.ToDateTime(nodeDataExt1.InnerText);
                                    // The due date follows the same region rule as the transaction
                                    // date. For example, the 5th of March becomes 03/05/yyyy in
                                    // the United States and 05/03/yyyy elsewhere.
                                    if (CurrentRegion == "United States")
                                        objInvoicesList.DueDate = dueDate.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.DueDate = dueDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // Unparsable due-date text is stored as it was read. DueDate
                                    // can therefore hold either the region format or the reply's
                                    // own format.
                                    objInvoicesList.DueDate = nodeDataExt1.InnerText;
                                }
                            }
                            #endregion
                            #region SalesRep
                            // The sales rep is kept by FullName only.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                            {
                                foreach (XmlNode nodeSalesRep in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeSalesRep.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.SalesRepFullName = nodeSalesRep.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region FOB
                            // FOB is stored as plain text, exactly as returned.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.FOB.ToString()))
                            {
                                objInvoicesList.FOB = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region Shipdate
                            // The ship date is handled separately from the other dates, so its
                            // parse failure affects only ShipDate.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                            {
                                try
                                {
                                    DateTime shipDate = Convert.ToDateTime(nodeDataExt1.InnerText);
                                    // The ship date uses the same region-dependent format, with
                                    // the raw text kept if parsing fails.
                                    if (CurrentRegion == "United States")
                                        objInvoicesList.ShipDate = shipDate.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.ShipDate = shipDate.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // As with the other dates, the fallback stores the exact text.
                                    // For an empty element that is an empty string, because
                                    // Convert.ToDateTime rejects empty text and the catch runs.
                                    objInvoicesList.ShipDate = nodeDataExt1.InnerText;
                                }
                            }
                            #endregion
                            #region ShipMethod
                            // The shipping method is read by FullName only.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                            {
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.ShipMethodFullName = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region Memo
                            // The memo keeps the whole InnerText, including any line breaks it
                            // contains.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.Memo.ToString()))
                            {
                                objInvoicesList.Memo = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region ItemSalesTax
                            // The sales tax item is taken by FullName only.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                            {
                                foreach (XmlNode nodeListID in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.ItemSalesTaxFullName = nodeListID.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region SalesTaxPercentage
                            // The sales tax percentage stays text, unlike the amount fields below,
                            // so a value that is not a number never stops the load here.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                            {
                                objInvoicesList.SalesTaxPercentage = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region AppliedAmount
                            // AppliedAmount is the first of five header amounts converted to
                            // decimal. The others are BalanceRemaining, ExchangeRate,
                            // BalanceRemainingInHomeCurrency and SuggestedDiscountAmount.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                            {
                                // These header amounts are converted with Convert.ToDecimal
                                // outside any try block. Text that is not a number under the
                                // invariant culture throws out of the whole method, and no further
                                // invoices are read.
                                objInvoicesList.AppliedAmount = Convert.ToDecimal(nodeDataExt1.InnerText, CultureInfo.InvariantCulture);
                            }
                            #endregion
                            #region BalanceRemaining
                            // An empty BalanceRemaining element gives an empty InnerText, which
                            // Convert.ToDecimal rejects with a FormatException. That exception
                            // leaves the method, and the current invoice is never added.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                            {
                                // Under the invariant culture a period is always the decimal
                                // point, so the text 1500.75 becomes 1500.75m on any machine.
                                objInvoicesList.BalanceRemaining = Convert.ToDecimal(nodeDataExt1.InnerText, CultureInfo.InvariantCulture);
                            }
                            #endregion
                            #region CurrencyReference
                            // The currency reference keeps FullName only.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                            {
                                foreach (XmlNode nodeCurrencyRef in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeCurrencyRef.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.CurrencyFullName = nodeCurrencyRef.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region ExchangeRate
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                            {
                                // The exchange rate is converted without a try block, so
                                // unparsable text stops the load.
                                objInvoicesList.ExchangeRate = Convert.ToDecimal(nodeDataExt1.InnerText, CultureInfo.InvariantCulture);
                            }
                            #endregion
                            #region BalanceRemainingInHomeCurrenct
                            // The home-currency balance uses the same invariant parse. It is
                            // copied from the reply, not computed here from BalanceRemaining and
                            // ExchangeRate.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                            {
                                objInvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(nodeDataExt1.InnerText, CultureInfo.InvariantCulture);
                            }
                            #endregion
                            #region IsPaid 
                            // IsPaid is stored as the reply's text.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                            {
                                objInvoicesList.IsPaid = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region CustomerMessageRefrence
                            // The customer message is taken by FullName only.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                            {
                                foreach (XmlNode nodeCustomerMsg in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeCustomerMsg.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.CustomerMsgFullName = nodeCustomerMsg.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region IsToBePrinted
                            // The print flag is kept as text.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                            {
                                objInvoicesList.IsToBePrinted = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region IsToBeEmailed
                            // The email flag is kept as text.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                            {
                                objInvoicesList.IsToBeEmailed = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region IsTaxIncluded
                            // The tax-included flag is kept as text.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                            {
                                objInvoicesList.IsTaxIncluded = nodeDataExt1.InnerText;
                            }
                            #endregion
                            #region CustomerSalesTaxCodeRef
                            // The customer's sales tax code is read by FullName only. The per-line
                            // tax codes are stored separately, in the line arrays.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode nodeSalesTaxCodeFullName in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeSalesTaxCodeFullName.Name.Equals(QBInvoicesList.FullName.ToString()))
                                    {
                                        objInvoicesList.CustomerSalesTaxCodeFullName = nodeSalesTaxCodeFullName.InnerText;
                                    }
                                }
                            }
                            #endregion
                            #region SuggestedDiscountAmount
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                            {
                                // The suggested discount amount uses the same invariant decimal
                                // parse, with no try block.
                                objInvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(nodeDataExt1.InnerText, CultureInfo.InvariantCulture);
                            }
                            #endregion
                            #region SuggestedDiscountDate
                            // The suggested discount date follows the same region-dependent format
                            // as the other header dates.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                            {
                                try
                                {
                                    DateTime suggestedDiscountDateTime = Convert.ToDateTime(nodeDataExt1.InnerText);
                                    // The suggested discount date uses the same region-dependent
                                    // format, with the raw text kept if parsing fails.
                                    if (CurrentRegion == "United States")
                                        objInvoicesList.SuggestedDiscountDate = suggestedDiscountDateTime.ToString("MM/dd/yyyy");
                                    else
                                        objInvoicesList.SuggestedDiscountDate = suggestedDiscountDateTime.ToString("dd/MM/yyyy");
                                }
                                catch
                                {
                                    // An unparsable suggested discount date is stored as raw text.
                                    objInvoicesList.SuggestedDiscountDate = nodeDataExt1.InnerText;
                                }
                            }
                            #endregion
                            #region Other
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.Other.ToString()))
                            {
                                // The Other field keeps the whole InnerText as given.
                                objInvoicesList.Other = nodeDataExt1.InnerText;
                            }
                            #endregion

                            #region LinkedTxn
                            // Only the TxnID of a linked transaction is kept. With several
                            // LinkedTxn elements, the last one's ID remains.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                            {
                                foreach (XmlNode nodeLinkTxn in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeLinkTxn.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                    {
                                        // This TxnID belongs to the linked transaction, not to the
                                        // invoice. It goes to LinkTxnID, so the invoice's own
                                        // TxnID stays as read above.
                                        objInvoicesList.LinkTxnID = nodeLinkTxn.InnerText;
                                    }
                                }
                            }
                            #endregion

                            #region InvoiceLine
                            // A top-level InvoiceLineRet is a direct child of InvoiceRet. Lines
                            // nested in a group are reached only through the group branch below,
                            // so they never move txnLineCounter.
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                            {
                                // Each child of the line is compared with every line field name,
                                // and each match writes into slot txnLineCounter of its own array.
                                foreach (XmlNode nodeInvoiceLine in nodeDataExt1.ChildNodes)
                                {
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                       // Line IDs longer than 36 characters are cut to their first
                                       // 36 characters and then trimmed. For example, a
                                       // 40-character value keeps characters 0 through 35. Values
                                       // of 36 characters or fewer are stored as they are,
                                       // untrimmed.
                                       if (nodeInvoiceLine.InnerText.Length > 36)
                                            objInvoicesList.TxnLineID[txnLineCounter] = nodeInvoiceLine.InnerText.Remove(36, nodeInvoiceLine.InnerText.Length - 36).Trim();
                                        else
                                            objInvoicesList.TxnLineID[txnLineCounter] = nodeInvoiceLine.InnerText;
                                    }
                                    // Only the FullName of the line's item reference is copied,
                                    // and the item's ListID is not stored for lines.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                    {
                                        foreach (XmlNode nodeListID in nodeInvoiceLine.ChildNodes)
                                        {
                                            // Remove with a start of 159 and a count equal to the
                                            // rest of the string keeps the same text as the first
                                            // 159 characters. Trim then removes whitespace from
                                            // both ends of that part.
                                            if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                // Item full names longer than 159 characters keep
                                                // only their first 159 characters, with trailing
                                                // spaces trimmed. A 200-character name loses its
                                                // last 41 characters.
                                                if (nodeListID.InnerText.Length > 159)
                                                    objInvoicesList.ItemFullName[txnLineCounter] = nodeListID.InnerText.Remove(159, nodeListID.InnerText.Length - 159).Trim();
                                                else
                                                    objInvoicesList.ItemFullName[txnLineCounter] = nodeListID.InnerText;
                                            }
                                        }
                                    }

                                    // The line description is copied whole, with no length cut,
                                    // unlike the line ID and item name.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        objInvoicesList.Desc[txnLineCounter] = nodeInvoiceLine.InnerText;
                                    }
                                    // The quantity is parsed with the invariant culture, so the
                                    // text 2.5 becomes 2.5m whatever the machine's culture.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // Line numbers are converted inside an empty catch.
                                            // Unparsable text leaves the slot at whatever value it
                                            // already held, and reading goes on.
                                            objInvoicesList.Quantity[txnLineCounter] = Convert.ToDecimal(nodeInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The unit of measure is copied as text into the UOM array at
                                    // this line's slot.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        objInvoicesList.UOM[txnLineCounter] = nodeInvoiceLine.InnerText;
                                    }
                                    // The override unit-of-measure set contributes only its
                                    // FullName.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                    {
                                        foreach (XmlNode nodeListID in nodeInvoiceLine.ChildNodes)
                                        {
                                            if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                objInvoicesList.OverrideUOMFullName[txnLineCounter] = nodeListID.InnerText;
                                            }
                                        }
                                    }
                                    // The rate is parsed in the same invariant way as the
                                    // quantity.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // A rate that fails to convert is skipped silently,
                                            // leaving the slot unchanged.
                                            objInvoicesList.Rate[txnLineCounter] = Convert.ToDecimal(nodeInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The amount is taken from the reply as it is. It is not
                                    // checked against quantity times rate.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Amount.ToString()))
                                    {
                                        try
                                        {
                                            objInvoicesList.Amount[txnLineCounter] = Convert.ToDecimal(nodeInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The inventory site is stored per line by FullName only.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                    {
                                        foreach (XmlNode nodeListID in nodeInvoiceLine.ChildNodes)
                                        {
                                            if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                objInvoicesList.InventorySiteRefFullName[txnLineCounter] = nodeListID.InnerText;
                                            }
                                        }
                                    }
                                    // Each line's service date is independent, so one line's bad
                                    // date does not affect another line.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                    {
                                        try
                                        {
                                            DateTime serviceDate = Convert.ToDateTime(nodeInvoiceLine.InnerText);
                                            // A line's service date is formatted the same way and
                                            // stored in the slot of the current line.
                                            if (CurrentRegion == "United States")
                                                objInvoicesList.ServiceDate[txnLineCounter] = serviceDate.ToString("MM/dd/yyyy");
                                            else
                                                objInvoicesList.ServiceDate[txnLineCounter] = serviceDate.ToString("dd/MM/yyyy");
                                        }
                                        catch
                                        {
                                            // An empty or unparsable service date stores the raw
                                            // text in this line's slot.
                                            objInvoicesList.ServiceDate[txnLineCounter] = nodeInvoiceLine.InnerText;
                                        }
                                    }
                                    // The line's sales tax code is read by FullName only,
                                    // separately from the customer-level tax code.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                    {
                                        foreach (XmlNode nodeListID in nodeInvoiceLine.ChildNodes)
                                        {
                                            if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                objInvoicesList.SalesTaxCodeFullName[txnLineCounter] = nodeListID.InnerText;
                                            }
                                        }
                                    }
                                    // Other1 and Other2 are copied whole as text into this line's
                                    // slot.
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Other1.ToString()))
                                    {
                                        objInvoicesList.Other1[txnLineCounter] = nodeInvoiceLine.InnerText;
                                    }
                                    if (nodeInvoiceLine.Name.Equals(QBInvoicesList.Other2.ToString()))
                                    {
                                        objInvoicesList.Other2[txnLineCounter] = nodeInvoiceLine.InnerText;
                                    }
                                }
                                // The line index advances once per top-level InvoiceLineRet
                                // element, so each line's fields share one slot across TxnLineID,
                                // ItemFullName, Desc, Quantity and the other per-line arrays. A
                                // line that lacks a field leaves that slot of that array
                                // untouched.
                                txnLineCounter++;
                            }
                            #endregion
                            #region InvoiceLineGroup
                            if (nodeDataExt1.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
                            {
                                // The group line index carries on across the InvoiceLineGroupRet
                                // elements. Lines nested in the first group land in the GroupLine
                                // arrays from slot 0 upward, and each new group follows on after
                                // them.
                                foreach (XmlNode nodeInvoiceLineGroup in nodeDataExt1.ChildNodes)
                                {
                                    // A TxnLineID that is a direct child of the group is the
                                    // group's own ID and goes to GroupTxnLineID. The IDs of lines
                                    // inside the group sit one level deeper and are handled in the
                                    // nested branch.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                    {
                                        // Group line IDs follow the same 36-character cut as
                                        // top-level line IDs.
                                        if (nodeInvoiceLineGroup.InnerText.Length > 36)
                                            objInvoicesList.GroupTxnLineID[txnGroupCounter] = nodeInvoiceLineGroup.InnerText.Remove(36, nodeInvoiceLineGroup.InnerText.Length - 36).Trim();
                                        else
                                            objInvoicesList.GroupTxnLineID[txnGroupCounter] = nodeInvoiceLineGroup.InnerText;
                                    }
                                    // The group's item is read from ItemGroupRef by FullName, with
                                    // no length cut.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                    {
                                        foreach (XmlNode nodeListID in nodeInvoiceLineGroup.ChildNodes)
                                        {
                                            if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                            {
                                                objInvoicesList.ItemGroupFullName[txnGroupCounter] = nodeListID.InnerText;
                                            }
                                        }
                                    }
                                    // The group's own description goes to GroupDesc, while
                                    // descriptions of nested lines go to GroupLineDesc.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.Desc.ToString()))
                                    {
                                        objInvoicesList.GroupDesc[txnGroupCounter] = nodeInvoiceLineGroup.InnerText;
                                    }
                                    // The group-level quantity uses the same invariant parse as
                                    // line quantities.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                    {
                                        try
                                        {
                                            // A group quantity that fails to convert leaves that
                                            // group's slot unchanged.
                                            objInvoicesList.GroupQuantity[txnGroupCounter] = Convert.ToDecimal(nodeInvoiceLineGroup.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch { }
                                    }
                                    // The group's unit of measure is stored as text in the group's
                                    // slot.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                    {
                                        objInvoicesList.GroupUOM[txnGroupCounter] = nodeInvoiceLineGroup.InnerText;
                                    }
                                    // IsPrintItemsInGroup is stored as text in the group's slot.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                    {
                                        objInvoicesList.IsPrintItemsInGroup[txnGroupCounter] = nodeInvoiceLineGroup.InnerText;
                                    }


                                    #region GroupInvoiceLine
                                    // Lines nested in a group are indexed by the nested line
                                    // counter, separately from the top-level line counter.
                                    if (nodeInvoiceLineGroup.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                    {
                                        // Each nested line's children are matched against the same
                                        // field names as a top-level line, but they write into the
                                        // GroupLine arrays at slot txnLineCounter2.
                                        foreach (XmlNode nodeGroupInvoiceLine in nodeInvoiceLineGroup.ChildNodes)
                                        {
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                            {
                                                // Line IDs nested inside a group are also cut to 36
                                                // characters.
                                                if (nodeGroupInvoiceLine.InnerText.Length > 36)
                                                    objInvoicesList.GroupLineTxnLineID[txnLineCounter2] = nodeGroupInvoiceLine.InnerText.Remove(36, nodeGroupInvoiceLine.InnerText.Length - 36).Trim();
                                                else
                                                    objInvoicesList.GroupLineTxnLineID[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                            }
                                            // Nested item names are copied whole. Unlike top-level
                                            // item names, they are not cut to a maximum length.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                            {
                                                foreach (XmlNode nodeListID in nodeGroupInvoiceLine.ChildNodes)
                                                {
                                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        objInvoicesList.GroupLineItemFullName[txnLineCounter2] = nodeListID.InnerText;
                                                    }
                                                }
                                            }

                                            // The nested line's description goes to its own slot
                                            // in GroupLineDesc.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Desc.ToString()))
                                            {
                                                objInvoicesList.GroupLineDesc[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                            }
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                            {
                                                try
                                                {
                                                    // A nested quantity that fails to convert leaves the
                                                    // nested slot unchanged.
                                                    objInvoicesList.GroupLineQuantity[txnLineCounter2] = Convert.ToDecimal(nodeGroupInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // The nested unit of measure is copied as text.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                            {
                                                objInvoicesList.GroupLineUOM[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                            }
                                            // Only FullName is taken from a nested line's override
                                            // unit-of-measure set.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                            {
                                                foreach (XmlNode nodeListID in nodeGroupInvoiceLine.ChildNodes)
                                                {
                                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        objInvoicesList.GroupLineOverrideUOM[txnLineCounter2] = nodeListID.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested rates use the invariant parse, and a failure
                                            // leaves the slot as it was.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Rate.ToString()))
                                            {
                                                try
                                                {
                                                    objInvoicesList.GroupLineRate[txnLineCounter2] = Convert.ToDecimal(nodeGroupInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Nested amounts follow the same rule as nested rates.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Amount.ToString()))
                                            {
                                                try
                                                {
                                                    objInvoicesList.GroupLineAmount[txnLineCounter2] = Convert.ToDecimal(nodeGroupInvoiceLine.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                catch { }
                                            }
                                            // Each nested service date is parsed and formatted by
                                            // itself, so a failure affects only that slot.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                            {
                                                try
                                                {
                                                    DateTime serviceDate = Convert.ToDateTime(nodeGroupInvoiceLine.InnerText);
                                                    // A nested group line's service date is formatted
                                                    // the same way and stored in that nested line's
                                                    // slot.
                                                    if (CurrentRegion == "United States")
                                                        objInvoicesList.GroupLineServiceDate[txnLineCounter2] = serviceDate.ToString("MM/dd/yyyy");
                                                    else
                                                        objInvoicesList.GroupLineServiceDate[txnLineCounter2] = serviceDate.ToString("dd/MM/yyyy");
                                                }
                                                catch
                                                {
                                                    // An unparsable nested service date is kept as raw
                                                    // text.
                                                    objInvoicesList.GroupLineServiceDate[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                                }
                                            }
                                            // The nested line's tax code is stored by FullName in
                                            // its nested slot.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                            {
                                                foreach (XmlNode nodeListID in nodeGroupInvoiceLine.ChildNodes)
                                                {
                                                    if (nodeListID.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                    {
                                                        objInvoicesList.GroupLineSalesTaxCodeFullName[txnLineCounter2] = nodeListID.InnerText;
                                                    }
                                                }
                                            }
                                            // Nested Other1 and Other2 values are copied whole as
                                            // text.
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Other1.ToString()))
                                            {
                                                objInvoicesList.GroupLineOther1[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                            }
                                            if (nodeGroupInvoiceLine.Name.Equals(QBInvoicesList.Other2.ToString()))
                                            {
                                                objInvoicesList.GroupLineOther2[txnLineCounter2] = nodeGroupInvoiceLine.InnerText;
                                            }
                                        }
                                        // Each nested line records the slot of the group it
                                        // belongs to, because txnGroupCounter is advanced only
                                        // after all of the group's children are read. With two
                                        // lines in the first group and one in the second,
                                        // GroupLineGroupIndex gets 0, 0 and 1 in slots 0, 1 and 2.
                                        objInvoicesList.GroupLineGroupIndex[txnLineCounter2] = txnGroupCounter;
                                        // The nested line index advances once for each
                                        // InvoiceLineRet child of the group. Other children such as
                                        // Desc or Quantity leave it unchanged. For a first group
                                        // with three nested lines, slots 0, 1 and 2 are filled and
                                        // the counter ends at 3, where the next group's lines
                                        // start.
                                        txnLineCounter2++;
                                    }
                                    #endregion
                                }
                                // The group index advances once per InvoiceLineGroupRet element,
                                // whatever it contains. The first group fills slot 0 of the Group
                                // arrays, the second fills slot 1, and so on.
                                txnGroupCounter++;
                            }
                            #endregion
                        }
                        // The record is added only after all of its child elements have been read,
                        // so a cancelled run never adds a half-filled invoice.
                        this.Add(objInvoicesList);  // add the data in objInvoicesList instance to the list
                    }
                    else
                        return null;
                }
                // The document's nodes are cleared once every invoice has been read. The parsed
                // values now live only in the records.
                outputXMLDoc.RemoveAll();
            }
            // The collection is returned, including invoices added by any earlier call on this
            // instance, because it is never cleared here.
            return this;
        }
    }
}
