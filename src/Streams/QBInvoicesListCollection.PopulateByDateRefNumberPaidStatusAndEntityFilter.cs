/*
 * Queries QuickBooks for invoices that match a date range, a reference-number range, a paid status
 * and an entity filter, and turns each InvoiceRet element of the XML response into one
 * InvoicesList object added to this collection. Control passes from the shared query helper to one
 * parse of the whole response, then to a pass over every InvoiceRet's child elements. Header
 * elements fill single properties, while line elements fill indexed arrays whose slots come from
 * three counters that reset for each invoice. A background worker on the main form is polled
 * before each invoice, so a cancelled load stops early and returns null. Dates are reformatted
 * according to the current region, and amounts are parsed with the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using BriveVel;
using TransactionImporter;
using System.Globalization;



namespace Streams
{
    /// <summary>
    /// The Collection class that will be used as the Data Source object.
    /// </summary>
    public partial class QBInvoicesListCollection : Collection<InvoicesList>
    {

        #region Private Members
        /// <summary>
        /// We need to store the XML data of the Query, to Display in Invalid Nodes.
        /// </summary>


        #endregion

        #region Public Methods

        /// <summary>
        /// This method is used to Populate the Invoices List collection.
        /// </summary>
        /// <param name="QBFileName">The Name of the QuickBooks File connected.</param>
        public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum, string PaidStatus, string entityFilter)
        {
            string resXmlOut = string.Empty;
            // The request name and all six filter arguments go to the shared helper unchanged, and
            // it returns the response as XML text. When that text is empty, all parsing below is
            // skipped and the method returns this collection as it was, with no invoice added.
            resXmlOut = QBCommonUtilities.GetListFromQuickBookPaidStatus("InvoiceQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum, PaidStatus, entityFilter);
           
            // This local has the same name as its type. Inside the loop, new InvoicesList() still
            // names the type, while the local holds the invoice currently being built.
            InvoicesList InvoicesList;
            //This is a reference to the main form (MDI Parent Form).
            TransactionImporter.TransactionImporter MainForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // The main form must be open under the name TransactionImporter, because its worker is
            // read here. If the form is not open, this access throws before any query result is
            // parsed. Only the worker's CancellationPending flag is used from here on.
            BackgroundWorker m_QBItemLoader = MainForm.backgroundWorkerQBItemLoader;
            // One document is created per call. It is emptied with RemoveAll after a full pass
            // over the invoices, but that step is not reached when the load is cancelled.
            XmlDocument Doc = new XmlDocument();

            // Used to get CurrentRegion to remain compatible with
            // Other systems while parsing QBTimeZone Date
            string CURRENTREGION_LIBRARY_STRING = string.Empty;
            // EnglishName gives the region's English display name, not a short code. That is why
            // the date branches below compare against a whole name.
            CURRENTREGION_LIBRARY_STRING = System.Globalization.RegionInfo.CurrentRegion.EnglishName;

            // Only an exactly empty string skips the parse. Any other text, whitespace included,
            // goes to LoadXml, which throws if the text is not well-formed XML.
            if (resXmlOut != string.Empty)
            {
                // The whole response is loaded into memory at once, so every invoice and all of
                // its lines are present as nodes before the first one is read.
                Doc.LoadXml(resXmlOut);
                // The raw response is kept in XmlFileData before any invoice is parsed. It is
                // therefore set even when a later invoice throws or the load is cancelled partway.
                XmlFileData = resXmlOut;
               
                // GetElementsByTagName matches the name at any depth and returns elements in
                // document order. Invoices are therefore added in the order the response lists
                // them.
                XmlNodeList Nodes = Doc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());
                // Cancellation is checked once per invoice, before that invoice is built. A cancel
                // request therefore takes effect at the next invoice boundary, never halfway
                // through one.
                foreach (XmlNode Node in Nodes)
                {
                    
                    // Outer for each loop, This for each loop is use to add your desired fields you only want to read to datagridsource.

                        if (m_QBItemLoader.CancellationPending == false)
                        {


                            // This is the slot for the next direct line. It starts at 0 for each
                            // invoice, so the first InvoiceLineRet fills slot 0 of every per-line
                            // array.
                            int QBInvoicesLineCount = 0;
                            // This is the slot for the current line group. It is advanced once per
                            // InvoiceLineGroupRet, and both the group's own fields and its nested
                            // lines' group links use it.
                            int QBInvoicesGroupLineCount = 0;
                            // This is the slot for the next line nested inside any group of this
                            // invoice. It is not reset between groups, only between invoices.
                            int GroupLineCount = 0;
                            // A fresh object is made for each invoice, so no value carries over
                            // from the previous one. Properties whose elements are absent from the
                            // XML keep whatever defaults InvoicesList gives them.
                            InvoicesList = new InvoicesList();

                            // Every child is tested against every field name with independent ifs
                            // rather than else-if chains. When a scalar element appears more than
                            // once in an invoice, the last occurrence overwrites the earlier ones.
                            foreach (XmlNode Node1 in Node.ChildNodes)
                            {


                                // This matches only a TxnID that is a direct child of InvoiceRet.
                                // A TxnID inside LinkedTxn is a grandchild and is read in its own
                                // block further down, so the two do not overwrite each other.
                                if (Node1.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                {
                                    InvoicesList.TxnID = Node1.InnerText;
                                }

                                // Unlike the other header tests, this one uses EndsWith. Any child
                                // whose name ends with the TxnNumber text is taken, and the last
                                // such child in document order wins.
                                if (Node1.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
                                {
                                    InvoicesList.TxnNumber = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
                                {
                                    // Only the ListID and FullName children of the customer
                                    // reference are copied. Any other child of CustomerRef is
                                    // ignored.
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        if (Node2.Name.Equals(QBInvoicesList.ListID.ToString()))
                                        {
                                            InvoicesList.CustomerListID = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.CustomerFullName = Node2.InnerText;
                                        }
                                    }
                                }

                                // For this reference and the other single-name references below,
                                // only the FullName child is copied. The reference's ListID is not
                                // kept.
                                if (Node1.Name.Equals(QBInvoicesList.ClassRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.ClassFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                // The accounts-receivable account is recorded by its full name
                                // only.
                                if (Node1.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        
                                        if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.ARAccountFullName = Node2.InnerText;
                                        }
                                    }
                                }

                                // The template is likewise kept only by full name.
                                if (Node1.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.TemplateFullName = Node2.InnerText;
                                        }
                                    }
                                }

                                if (Node1.Name.Equals(QBInvoicesList.TxnDate.ToString()))
                                {
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture. Text
                                        // it cannot read raises an exception, and the catch then
                                        // keeps the raw text, so TxnDate is filled whenever the
                                        // element exists.
                                        DateTime dt = Convert.ToDateTime(Node1.InnerText);
                                        // Dates are re-emitted month-first only when the current
                                        // region's English name equals this exact string, and
                                        // day-first otherwise. The region is read once per load,
                                        // so all date fields of one load share one format.
                                        if (CURRENTREGION_LIBRARY_STRING == "United States")
                                        {
                                            // The slashes in these custom formats stand for the
                                            // culture's date separator, so a culture with another
                                            // separator prints that one instead. For day 5 of
                                            // month 3, this branch gives 03/05 followed by the
                                            // year, and the other branch gives 05/03 followed by
                                            // the year.
                                            InvoicesList.TxnDate = dt.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            InvoicesList.TxnDate = dt.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        // A value kept here is not reformatted. The TxnDate values
                                        // of one load can therefore mix reformatted and raw
                                        // strings across invoices.
                                        InvoicesList.TxnDate = Node1.InnerText;
                                    }
                                }

                                // The reference number is copied as text, with no length cut and
                                // no trimming.
                                if (Node1.Name.Equals(QBInvoicesList.RefNumber.ToString()))
                                {
                                    InvoicesList.RefNumber = Node1.InnerText;
                                }

                                // The billing address fills the unprefixed Addr1 through Country
                                // properties. Children with any name other than these six are
                                // skipped.
                                if (Node1.Name.Equals(QBInvoicesList.BillAddress.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        
                                        if (Node2.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        {
                                            InvoicesList.Addr1 = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        {
                                            InvoicesList.Addr2 = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.City.ToString()))
                                        {
                                            InvoicesList.City = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.State.ToString()))
                                        {
                                            InvoicesList.State = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        {
                                            InvoicesList.PostalCode = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.Country.ToString()))
                                        {
                                            InvoicesList.Country = Node2.InnerText;
                                        }
                                    }
                                }

                                // The same six child names as the billing address are read here,
                                // but they go to the shipping properties. The first of these is
                                // spelled shipAddr1 on InvoicesList.
                                if (Node1.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {

                                        if (Node2.Name.Equals(QBInvoicesList.Addr1.ToString()))
                                        {
                                            InvoicesList.shipAddr1 = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.Addr2.ToString()))
                                        {
                                            InvoicesList.ShipAddr2 = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.City.ToString()))
                                        {
                                            InvoicesList.ShipCity = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.State.ToString()))
                                        {
                                            InvoicesList.ShipState = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.PostalCode.ToString()))
                                        {
                                            InvoicesList.ShipPostalCode = Node2.InnerText;
                                        }
                                        if (Node2.Name.Equals(QBInvoicesList.Country.ToString()))
                                        {
                                            InvoicesList.ShipCountry = Node2.InnerText;
                                        }
                                    }
                                }

                                // Flag elements such as IsPending are stored as their raw text and
                                // are not converted to bool. Whatever the response holds, such as
                                // true or false, is what the grid shows.
                                if (Node1.Name.Equals(QBInvoicesList.IsPending.ToString()))
                                {
                                    InvoicesList.ISPending = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
                                {
                                    InvoicesList.IsFinanceCharge = Node1.InnerText;
                                }

                                // The purchase order number is copied verbatim.
                                if (Node1.Name.Equals(QBInvoicesList.PONumber.ToString()))
                                {
                                    InvoicesList.PONumber = Node1.InnerText;
                                }

                                // The terms are kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.TermsRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.TermsFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                if (Node1.Name.Equals(QBInvoicesList.DueDate.ToString()))
                                {
                                    try
                                    {
                                        // This uses the same parse-and-reformat step as TxnDate,
                                        // with the region name read once before the loop. If
                                        // parsing fails, the raw text is stored instead.
                                        DateTime dt = Convert.ToDateTime(Node1.InnerText);
                                        if (CURRENTREGION_LIBRARY_STRING == "United States")
                                        {
                                            InvoicesList.DueDate = dt.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            InvoicesList.DueDate = dt.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        InvoicesList.DueDate = Node1.InnerText;
                                    }
                                }

                                // The sales representative is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.SalesRepFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                if (Node1.Name.Equals(QBInvoicesList.FOB.ToString()))
                                {
                                    InvoicesList.FOB = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.ShipDate.ToString()))
                                {
                                    try
                                    {
                                        // The ship date follows the same rule: it is reformatted
                                        // by region when it parses and stored as raw text when it
                                        // does not.
                                        DateTime dt = Convert.ToDateTime(Node1.InnerText);
                                        if (CURRENTREGION_LIBRARY_STRING == "United States")
                                        {
                                            InvoicesList.ShipDate = dt.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            InvoicesList.ShipDate = dt.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        InvoicesList.ShipDate = Node1.InnerText;
                                    }
                                }

                                // The shipping method is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.ShipMethodFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                // The memo is copied verbatim, including any line breaks inside
                                // the element's text.
                                if (Node1.Name.Equals(QBInvoicesList.Memo.ToString()))
                                {
                                    InvoicesList.Memo = Node1.InnerText;
                                }

                                // The sales tax item is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        
                                        if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.ItemSalesTaxFullName = Node2.InnerText;
                                        }
                                    }
                                }

                                // The percentage is kept as text, unlike the amounts that follow,
                                // which are converted to decimal.
                                if (Node1.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
                                {
                                    InvoicesList.SalesTaxPercentage = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
                                {
                                    // Header amounts are parsed with the invariant culture, so a
                                    // period is the decimal point whatever the machine's culture.
                                    // For example, 1234.50 gives 1234.50 even where a comma is the
                                    // local decimal mark. These conversions are not inside a try,
                                    // so a value that does not parse throws out of the whole
                                    // method, after earlier invoices have already been added.
                                    InvoicesList.AppliedAmount = Convert.ToDecimal(Node1.InnerText, CultureInfo.InvariantCulture);
                                }

                                if (Node1.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
                                {
                                    // The remaining balance uses the same invariant parse and the
                                    // same lack of a catch as the applied amount.
                                    InvoicesList.BalanceRemaining = Convert.ToDecimal(Node1.InnerText, CultureInfo.InvariantCulture);
                                }

                                // The currency is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        
                                        if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.CurrencyFullName = Node2.InnerText;
                                        }
                                    }
                                }

                                if (Node1.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
                                {
                                    // The exchange rate is parsed the same way. For example, 1.25
                                    // stays 1.25 on any machine, and an empty element throws out
                                    // of the method.
                                    InvoicesList.ExchangeRate = Convert.ToDecimal(Node1.InnerText, CultureInfo.InvariantCulture);
                                }

                                if (Node1.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
                                {
                                    // The home-currency balance follows the same invariant,
                                    // unguarded parse.
                                    InvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(Node1.InnerText, CultureInfo.InvariantCulture);
                                }

                                // The paid flag is kept as raw text. The paid-status filter was
                                // already applied by the query helper, not here.
                                if (Node1.Name.Equals(QBInvoicesList.IsPaid.ToString()))
                                {
                                    InvoicesList.IsPaid = Node1.InnerText;
                                }

                                // The customer message is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.CustomerMsgFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                // The print and email flags below are stored as raw text, like
                                // IsPending.
                                if (Node1.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
                                {
                                    InvoicesList.IsToBePrinted = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
                                {
                                    InvoicesList.IsToBeEmailed = Node1.InnerText;
                                }

                                if (Node1.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
                                {
                                    InvoicesList.IsTaxIncluded = Node1.InnerText;
                                }

                                // The customer's sales tax code is kept by full name only.
                                if (Node1.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                         if (Node2.Name.Equals(QBInvoicesList.FullName.ToString()))
                                        {
                                            InvoicesList.CustomerSalesTaxCodeFullName = Node2.InnerText;
                                        }
                                    } 
                                }

                                if (Node1.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
                                {
                                    // The suggested discount amount uses the same invariant parse
                                    // with no catch.
                                    InvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(Node1.InnerText, CultureInfo.InvariantCulture);
                                }

                                if (Node1.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
                                {
                                    try
                                    {
                                        // The suggested discount date is parsed and reformatted
                                        // like the other header dates, with the same fallback to
                                        // raw text.
                                        DateTime dt = Convert.ToDateTime(Node1.InnerText);
                                        if (CURRENTREGION_LIBRARY_STRING == "United States")
                                        {
                                            InvoicesList.SuggestedDiscountDate = dt.ToString("MM/dd/yyyy");
                                        }
                                        else
                                        {
                                            InvoicesList.SuggestedDiscountDate = dt.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    catch
                                    {
                                        InvoicesList.SuggestedDiscountDate = Node1.InnerText;
                                    }
                                }

                                // Other is copied verbatim as text.
                                if (Node1.Name.Equals(QBInvoicesList.Other.ToString()))
                                {
                                    InvoicesList.Other = Node1.InnerText;
                                }

                                // Only the TxnID of a linked transaction is kept, in one property.
                                // When an invoice has several LinkedTxn elements, the ID from the
                                // last one remains.
                                if (Node1.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
                                {
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        if (Node2.Name.Equals(QBInvoicesList.TxnID.ToString()))
                                        {
                                            InvoicesList.LinkTxnID = Node2.InnerText;
                                        }
                                    }
                                }


                               
                                //Invoice Line Nodes.
                                if (Node1.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                {
                                    // Each InvoiceLineRet directly under InvoiceRet is one direct
                                    // line, and all of its values go to slot QBInvoicesLineCount
                                    // of the per-line arrays. Those arrays must already be
                                    // allocated by InvoicesList with enough slots, or the indexing
                                    // throws.
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        if (Node2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            // An identifier longer than 36 characters keeps only
                                            // its first 36 and is then trimmed. For a 40-character
                                            // ID, Remove(36, 4) drops the last 4 characters. An ID
                                            // of 36 characters or fewer is stored as is, without
                                            // trimming.
                                            if(Node2.InnerText.Length > 36)
                                            {
                                                InvoicesList.TxnLineID[QBInvoicesLineCount] = Node2.InnerText.Remove(36, (Node2.InnerText.Length) - 36).Trim();
                                            }
                                            else
                                            {
                                                InvoicesList.TxnLineID[QBInvoicesLineCount] = Node2.InnerText;
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                
                                                if (Node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    // Item names longer than 159 characters are cut. A
                                                    // 170-character name goes through Remove(159, 11)
                                                    // and is then trimmed, so the result can be shorter
                                                    // than 159 if spaces border the cut.
                                                    if(Node3.InnerText.Length > 159)
                                                    {
                                                        InvoicesList.ItemFullName[QBInvoicesLineCount] = Node3.InnerText.Remove(159, (Node3.InnerText.Length) - 159).Trim();
                                                    }
                                                    else
                                                    {
                                                        InvoicesList.ItemFullName[QBInvoicesLineCount] = Node3.InnerText;
                                                    }
                                                }
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        {
                                            // The line description is stored whole, with no length
                                            // cut, unlike the ID and item name above.
                                            InvoicesList.Desc[QBInvoicesLineCount] = Node2.InnerText;
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                        {
                                            try
                                            {
                                                // Line-level numbers sit in a try with an empty
                                                // catch. A value that does not parse leaves the slot
                                                // as it was and the load goes on, which is unlike
                                                // the header amounts.
                                                InvoicesList.Quantity[QBInvoicesLineCount] = Convert.ToDecimal(Node2.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            // The UnitOfMeasure element is stored in the UOM
                                            // array.
                                            InvoicesList.UOM[QBInvoicesLineCount] = Node2.InnerText;
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                
                                                if (Node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    // For an override unit-of-measure set, only its full
                                                    // name is kept in this line's slot.
                                                    InvoicesList.OverrideUOMFullName[QBInvoicesLineCount] = Node3.InnerText;
                                                }
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Rate.ToString()))
                                        {
                                            try
                                            {
                                                // The rate is parsed with the invariant culture, and
                                                // a parse failure is silently skipped.
                                                InvoicesList.Rate[QBInvoicesLineCount] = Convert.ToDecimal(Node2.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Amount.ToString()))
                                        {
                                            try
                                            {
                                                // The line amount is handled the same way as the
                                                // rate.
                                                InvoicesList.Amount[QBInvoicesLineCount] = Convert.ToDecimal(Node2.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                
                                                if (Node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    // The inventory site is kept by full name in this
                                                    // line's slot.
                                                    InvoicesList.InventorySiteRefFullName[QBInvoicesLineCount] = Node3.InnerText;
                                                }
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                        {
                                            try
                                            {
                                                // The service date is reformatted by region like the
                                                // header dates, but it is written into this line's
                                                // slot. The raw text is kept when parsing fails.
                                                DateTime dt = Convert.ToDateTime(Node2.InnerText);
                                                if (CURRENTREGION_LIBRARY_STRING == "United States")
                                                {
                                                    InvoicesList.ServiceDate[QBInvoicesLineCount] = dt.ToString("MM/dd/yyyy");
                                                }
                                                else
                                                {
                                                    InvoicesList.ServiceDate[QBInvoicesLineCount] = dt.ToString("dd/MM/yyyy");
                                                }
                                            }
                                            catch
                                            {
                                                InvoicesList.ServiceDate[QBInvoicesLineCount] = Node2.InnerText;
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                
                                                if (Node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    // The line's sales tax code is kept by full name
                                                    // only.
                                                    InvoicesList.SalesTaxCodeFullName[QBInvoicesLineCount] = Node3.InnerText;
                                                }
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Other1.ToString()))
                                        {
                                            // Other1 and Other2 are copied as raw text into this
                                            // line's slot.
                                            InvoicesList.Other1[QBInvoicesLineCount] = Node2.InnerText;
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Other2.ToString()))
                                        {
                                            InvoicesList.Other2[QBInvoicesLineCount] = Node2.InnerText;
                                        }
                                    }

                                    // The counter advances once per InvoiceLineRet, whether or not
                                    // any child matched, so the slots follow line order. For lines
                                    // A, a group G and then a line B, A goes to slot 0 and B to
                                    // slot 1, because group elements never touch this counter.
                                    QBInvoicesLineCount++;

                                }

                                // Each InvoiceLineGroupRet is one group, and its own direct fields
                                // use slot QBInvoicesGroupLineCount of the Group-prefixed arrays.
                                if ((Node1.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString())))
                                {
                                   
                                    // The counter for lines nested in a group carries on across the
                                    // InvoiceLineGroupRet elements. The GroupLine* arrays are
                                    // therefore indexed across all groups of the invoice, not by
                                    // position within a group.
                                    foreach (XmlNode Node2 in Node1.ChildNodes)
                                    {
                                        // The group's own line ID follows the same rule of cutting
                                        // to 36 characters and then trimming as direct lines.
                                        if (Node2.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                        {
                                            if(Node2.InnerText.Length > 36)
                                            {
                                                InvoicesList.GroupTxnLineID[QBInvoicesGroupLineCount] = Node2.InnerText.Remove(36, (Node2.InnerText.Length) - 36).Trim();
                                            }
                                            else
                                            {
                                                InvoicesList.GroupTxnLineID[QBInvoicesGroupLineCount] = Node2.InnerText;
                                            }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                
                                                if (Node3.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                {
                                                    // The group item name is stored whole. No
                                                    // 159-character cut is applied here.
                                                    InvoicesList.ItemGroupFullName[QBInvoicesGroupLineCount] = Node3.InnerText;
                                                }
                                            }
                                        }

                                        // Desc, Quantity and UnitOfMeasure here are the group's
                                        // own direct children and go to the Group-prefixed arrays.
                                        // The same names inside a nested InvoiceLineRet are
                                        // handled below and go to the GroupLine-prefixed arrays.
                                        if (Node2.Name.Equals(QBInvoicesList.Desc.ToString()))
                                        {
                                            InvoicesList.GroupDesc[QBInvoicesGroupLineCount] = Node2.InnerText;
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                        {
                                            try
                                            {
                                                // An unparsable group quantity is skipped in the
                                                // same way as a line quantity.
                                                InvoicesList.GroupQuantity[QBInvoicesGroupLineCount] = Convert.ToDecimal(Node2.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            catch { }
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                        {
                                            InvoicesList.GroupUOM[QBInvoicesGroupLineCount] = Node2.InnerText;
                                        }

                                        if (Node2.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
                                        {
                                            // The print-items flag is kept as raw text per group.
                                            InvoicesList.IsPrintItemsInGroup[QBInvoicesGroupLineCount] = Node2.InnerText;
                                        }

                                        // This is a line nested inside the group. Its values go to
                                        // slot GroupLineCount of the GroupLine-prefixed arrays,
                                        // which are shared by every group of the invoice.
                                        if (Node2.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
                                        {
                                            foreach (XmlNode Node3 in Node2.ChildNodes)
                                            {
                                                if (Node3.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
                                                {
                                                    if(Node3.InnerText.Length > 36)
                                                    {
                                                        // The nested line ID is cut to 36 characters and
                                                        // then trimmed, in the same way as direct lines.
                                                        InvoicesList.GroupLineTxnLineID[GroupLineCount] = Node3.InnerText.Remove(36, (Node3.InnerText.Length) - 36).Trim();
                                                    }
                                                    else
                                                    {
                                                        InvoicesList.GroupLineTxnLineID[GroupLineCount] = Node3.InnerText;
                                                    }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.ItemRef.ToString()))
                                                {
                                                    foreach (XmlNode Node4 in Node3.ChildNodes)
                                                    {
                                                        if (Node4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        {
                                                            // The nested item name is stored whole, without the
                                                            // 159-character cut that direct lines get.
                                                            InvoicesList.GroupLineItemFullName[GroupLineCount] = Node4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.Desc.ToString()))
                                                {
                                                    InvoicesList.GroupLineDesc[GroupLineCount] = Node3.InnerText;
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.Quantity.ToString()))
                                                {
                                                    try
                                                    {
                                                        // Nested numbers also use an empty catch, so a bad
                                                        // value leaves the slot unchanged.
                                                        InvoicesList.GroupLineQuantity[GroupLineCount] = Convert.ToDecimal(Node3.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
                                                {
                                                    InvoicesList.GroupLineUOM[GroupLineCount] = Node3.InnerText;
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
                                                {
                                                    foreach (XmlNode Node4 in Node3.ChildNodes)
                                                    {
                                                        if (Node4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        {
                                                            // For an override unit-of-measure set on a nested
                                                            // line, only its full name is kept.
                                                            InvoicesList.GroupLineOverrideUOM[GroupLineCount] = Node4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.Rate.ToString()))
                                                {
                                                    try
                                                    {
                                                        // The nested rate is parsed with the invariant
                                                        // culture, and a failure is skipped.
                                                        InvoicesList.GroupLineRate[GroupLineCount] = Convert.ToDecimal(Node3.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.Amount.ToString()))
                                                {
                                                    try
                                                    {
                                                        // The nested amount is handled the same way as the
                                                        // nested rate.
                                                        InvoicesList.GroupLineAmount[GroupLineCount] = Convert.ToDecimal(Node3.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    catch { }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
                                                {
                                                    try
                                                    {
                                                        // The nested service date is reformatted by region,
                                                        // with the raw text kept when parsing fails.
                                                        DateTime dt = Convert.ToDateTime(Node3.InnerText);
                                                        if (CURRENTREGION_LIBRARY_STRING == "United States")
                                                        {
                                                            InvoicesList.GroupLineServiceDate[GroupLineCount] = dt.ToString("MM/dd/yyyy");
                                                        }
                                                        else
                                                        {
                                                            InvoicesList.GroupLineServiceDate[GroupLineCount] = dt.ToString("dd/MM/yyyy");
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        InvoicesList.GroupLineServiceDate[GroupLineCount] = Node3.InnerText;
                                                    }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
                                                {
                                                    foreach (XmlNode Node4 in Node3.ChildNodes)
                                                    {
                                                        
                                                        if (Node4.Name.Equals(QBInvoicesList.FullName.ToString()))
                                                        {
                                                            // The nested line's sales tax code is kept by full
                                                            // name.
                                                            InvoicesList.GroupLineSalesTaxCodeFullName[GroupLineCount] = Node4.InnerText;
                                                        }
                                                    }
                                                }
                                                if (Node3.Name.Equals(QBInvoicesList.Other1.ToString()))
                                                {
                                                    // Other1 and Other2 of nested lines are copied as
                                                    // raw text.
                                                    InvoicesList.GroupLineOther1[GroupLineCount] = Node3.InnerText;
                                                }

                                                if (Node3.Name.Equals(QBInvoicesList.Other2.ToString()))
                                                {
                                                    InvoicesList.GroupLineOther2[GroupLineCount] = Node3.InnerText;
                                                }
                                            }
                                            // This links each nested line back to its group. With
                                            // a first group of two lines and a second group of
                                            // one, nested slots 0 and 1 record group 0 and slot 2
                                            // records group 1.
                                            InvoicesList.GroupLineGroupIndex[GroupLineCount] = QBInvoicesGroupLineCount;
                                            // The counter advances after the group link is
                                            // recorded, once per nested line, including lines with
                                            // no matching children.
                                            GroupLineCount++;
                                        }
                                    }
                                    // The group counter advances only after all of the group's
                                    // children have been read. The group's own fields and its
                                    // nested lines' GroupLineGroupIndex values therefore share one
                                    // index.
                                    QBInvoicesGroupLineCount++;
                                }
                                
                            }
                            //Add the List to Collection.
                            Add(InvoicesList);
  
                        }
                        else
                        {
                            // A cancel request ends the method with null instead of the
                            // collection. Invoices already added stay in this collection, and the
                            // document is not cleared on this path.
                            return null;
                        }

                }

                //Lets clear the Xml Document.
                Doc.RemoveAll();


            }
            //Return the Populated Collection.
            return this;

        }
        #endregion
    }

}
